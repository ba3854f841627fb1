/*
 * Presents one numeric instrument parameter to a numeric view. It reads and writes the value as a
 * double or as formatted text, steps it from keys or a rotary knob, and tracks amplitude units.
 * Every write reaches Parameter, and is wrapped in an undo transaction when Undoable is set. Text
 * entered without a Converter is then checked against the parameter's limits, and an advisory is
 * posted when the entry lies outside them. Attach and detach notifications hook and unhook the
 * amplitude-unit and impedance events. The unit handler refreshes Units before asking for a view
 * update.
 */
using System;
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Controls.Infrastructure;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    public class NumericParamValue : ParamValue, INumericViewValue
    {
        #region Fields

        /// <summary>
        /// Knob ticks carried over between Step calls. The modulo in Step keeps its magnitude below
        /// one step size. The copy constructor does not copy it, so a clone starts from zero.
        /// </summary>
        private double _rpgAccumulator;
        /// <summary>
        /// Composite format used by ValueAsString when no Converter is set; null means the
        /// parameter's own FormattedValue is shown.
        /// </summary>
        private string _formatString;
        /// <summary>
        /// When true, both clipping checks return before parsing or comparing anything.
        /// </summary>
        private bool _ignoreClippingMessage;
        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is needed for serialization of this object to undo,
        /// when this object is used to reference shadow parameter without underlying owner parameter.
        /// </summary>
        /// <remarks>
        /// Can also be used as opaque base class for further derivation.
        /// </remarks>
        protected NumericParamValue()
        {
        }

        /// <summary>
        /// Each public constructor hands its parameter source to the matching base constructor and
        /// adds only the amplitude-unit choice. That choice is fixed after construction, because
        /// IsAutoAmplitudeUnit has a private setter.
        /// </summary>
        public NumericParamValue(IDataDictionary data, string key, IDictionary<string, string> map = null, bool isAutoAmplitudeUnits = true)
            : base(data, key, map)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        public NumericParamValue(IParameter param, string mapKey = null, bool isAutoAmplitudeUnits = true)
            : base(param, mapKey)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        public NumericParamValue(IParameterArray paramArray, int activeIndex, string mapKey=null, bool isAutoAmplitudeUnits = true)
            : base(paramArray, activeIndex, mapKey)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        public NumericParamValue(IParameterArray paramArray, IParameter indexParam, string mapKey=null, bool isAutoAmplitudeUnits = true)
            : base(paramArray, indexParam, mapKey)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }
        public NumericParamValue(IDataDictionary data, string key, int activeIndex, IDictionary<string, string> map=null, bool isAutoAmplitudeUnits = true)
            : base(data, key, activeIndex, map)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        public NumericParamValue(IDataDictionary data, string key, IParameter indexParam, IDictionary<string, string> map=null, bool isAutoAmplitudeUnits = true)
            : base(data, key, indexParam, map)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        public NumericParamValue(IDataDictionary data, string key, IUiDataProvider<int> indexer, IDictionary<string, string> map = null, bool isAutoAmplitudeUnits = true)
            : base(data, key, indexer, map)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }
        
        public NumericParamValue(ListParameter listParam, int activeIndex,
            IParameter parameter, string mapKey = null, bool isAutoAmplitudeUnits = true)
            : base(listParam, activeIndex, parameter, mapKey)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        public NumericParamValue(IUiDataProvider<IDataDictionary> data, string key, IDictionary<string, string> map = null, bool isAutoAmplitudeUnits = true)
            : base(data, key, map)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        public NumericParamValue(IUiDataProvider<IDataDictionary> data, string key, int index, IDictionary<string, string> map = null, bool isAutoAmplitudeUnits = true)
            : base(data, key, index, map)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        public NumericParamValue(IUiDataProvider<IDataDictionary> data, string key, IUiDataProvider<int> indexer, IDictionary<string, string> map = null, bool isAutoAmplitudeUnits = true)
            : base(data, key, indexer, map)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        public NumericParamValue(IUiDataProvider<IDataDictionary> data, string key, string defaultKey, IUiDataProvider<int> indexer, IDictionary<string, string> map=null, bool isAutoAmplitudeUnits = true)
            : base(data, key, defaultKey, indexer, map)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }
        
        public NumericParamValue(IUiDataProvider<IDataDictionary> data, string key,
            IUiDataProvider<ITwoDimIndex> indexer, IParameter shadowParam,
            IDictionary<string, string> map = null, bool isAutoAmplitudeUnits = true)
            : base( data, key, indexer, shadowParam, map)
        {
            IsAutoAmplitudeUnit = isAutoAmplitudeUnits;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="another"></param>
        protected NumericParamValue(NumericParamValue another)
            : base(another)
        {
            // Assigned through the property setter, so OnMetadataChanged fires here whenever the
            // source has a non-null format.
            FormatString = another.FormatString;
            Units = another.Units;
            IsAutoAmplitudeUnit = another.IsAutoAmplitudeUnit;
        }

        #endregion

        #region Properties

        public string FormatString
        {
            get { return _formatString; }
            set
            {
                // Only a different string is stored, and only then is OnMetadataChanged raised;
                // the same check guards IgnoreClippingMessage below.
                if (value != _formatString)
                {
                    _formatString = value;
                    OnMetadataChanged();
                }
            }
        }

        public bool IsAutoAmplitudeUnit { get; private set; }

        public bool IgnoreClippingMessage
        {
            get { return _ignoreClippingMessage; }
            set 
            {
                if (value != _ignoreClippingMessage)
                {
                    _ignoreClippingMessage = value;
                    OnMetadataChanged();
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Narrows the base parameter by a cast, so a non-null base parameter that is not an
        /// INumericParameter makes every member here that reads it throw InvalidCastException.
        /// </summary>
        public INumericParameter Parameter
        {
            get { return (INumericParameter)base.Parameter; }
        }

        /// <summary>
        /// Text comes from one of three sources in priority order. A Converter formats the double
        /// Value; otherwise a null FormatString yields the parameter's own FormattedValue;
        /// otherwise the parameter formats itself with FormatString.
        /// </summary>
        public override string ValueAsString
        {
            get
            {
                if (Converter != null)
                {
                    return ValueUtilities.GetFormattedValue(Value, Converter, null);
                }
                if (FormatString == null)
                {
                    return Parameter.FormattedValue;
                }
                return Parameter.FormatValue(FormatString);
            }
            set
            {
                // With a Converter, the text is parsed to a double and written through Value,
                // which does its own undo handling; this path returns before the clipping check.
                if (Converter != null)
                {
                    Value = ValueUtilities.Parse<double>(value, Converter, FormatString);
                    return;
                }

                // The text is written to the parameter's FormattedValue, inside an undo
                // transaction given LabelFunc when Undoable is set.
                if (Undoable)
                    _urm.TransactChange(Parameter, LabelFunc,
                        () => { Parameter.FormattedValue = value; }, !RecordDependentChanges);
                else
                    Parameter.FormattedValue = value;

                // The check parses the entered text rather than reading the parameter back, so the
                // comparison uses what was typed.
                CheckIfClippedAndPostMsg(Parameter, value);
            }
        }

        public double Value
        {
            get { return Convert.ToDouble(Parameter.Value); }
            set
            {
                if (Undoable)
                    _urm.TransactChange(Parameter, LabelFunc, () =>
                    {
                        Parameter.Value = value;
                    }, !RecordDependentChanges);
                else
                    Parameter.Value = value;
            }
        }

        public override Type Type
        {
            get { return Parameter.Value.GetType(); }
        }

        #region Clipping message handling
        /// <summary>
        /// Checks if the value entered by the user is going to be clipped upon ReAcquire. 
        /// If it is going to be clipped then it posts the message.
        /// Not using IParameter.Min for checking the limits because the unit info is not present.
        /// </summary>
        /// <param name="param">Parameter</param>
        /// <param name="value">Entered value as string</param>
        private void CheckIfClippedAndPostMsg(INumericParameter param, string value)
        {
            if (IgnoreClippingMessage)
                return;

            double result;
            double multiplier = 1;
            string unitString;
            // Splits the entry into a number and an optional unit suffix using invariant culture,
            // then scales the number by the SI prefix that begins the unit. For "10 MHz" the
            // prefix "M" scales 10 to 10×10^6 before the limit check. A unit beginning with "dB"
            // keeps a multiplier of 1, because its leading "d" is also the SI prefix for deci.
            NumericParser.Parse(value, ValueConverterCulture.InvariantCulture, out result, out unitString);
            if (!string.IsNullOrEmpty(unitString))
            {
                //we dont have a unit called 'dB'
                if (!unitString.StartsWith("dB"))
                    Unit.SIPrefixToMultiplier(unitString[0].ToString(), false, out multiplier);
            }

            CheckIfClippedAndPostMsg(param, result * multiplier, value);
        }

        private void CheckIfClippedAndPostMsg(INumericParameter param, double value, string enteredValue)
        {
            if (IgnoreClippingMessage)
                return;

            // Only entries strictly outside MinValue and MaxValue post a message; a value equal to
            // either limit passes silently.
            if (value > param.MaxValue || value < param.MinValue)
            {
                var msgSvc = InstrumentServiceProvider.GetService<IMessageService>();
                var label = param.DisplayName;

                // The label prefers LabelFunc, then Label, and falls back to the parameter's
                // DisplayName when the chosen one is null or empty.
                var dynamicLabel = LabelFunc != null ? LabelFunc() : Label;
                if (!string.IsNullOrEmpty(dynamicLabel))
                    label = dynamicLabel;

                // The message shows the parameter's current value, formatted with {0:I4} plus
                // whatever follows the first closing brace of its FormatString. For example,
                // "{0:F2} Hz" gives "{0:I4} Hz", and a null FormatString leaves just "{0:I4}".
                string clippedMsg = string.Format(
                    Agilent.SA.Application.ResourceCatalog.SoftpanelResources.ClippedTo,
                    label, param.FormatValue(@"{0:I4}" + param.FormatString?.Split('}')[1]));

                msgSvc.PostAdvisoryMsg(clippedMsg);
            }            
        }

        #endregion

        protected override void NotifyParamAttach()
        {
            base.NotifyParamAttach();

            var ampParam = Parameter as IAmplitudeParameter;
            // Units are tracked only for amplitude parameters built with automatic amplitude
            // units.
            if (ampParam != null && IsAutoAmplitudeUnit)
            {
                if (ampParam.AmplitudeUnit != null)
                {
                    ampParam.AmplitudeUnit.AfterValueChanged += AmplitudeUnitValueChangedHandler;
                    // Called once directly, so Units matches the current amplitude unit without
                    // waiting for the first change event.
                    AmplitudeUnitValueChangedHandler(ampParam, EventArgs.Empty);
                }

                if (ampParam.Impedance != null)
                {
                    ampParam.Impedance.AfterValueChanged += ImpedanceChangedHandler;
                }
            }
        }

        protected override void NotifyParamDetach()
        {
            base.NotifyParamDetach();

            // Removal does not test IsAutoAmplitudeUnit, so it covers every case in which
            // NotifyParamAttach could have hooked the handlers.
            var ampParam = Parameter as IAmplitudeParameter;
            if (ampParam != null)
            {
                if (ampParam.AmplitudeUnit != null)
                {
                    ampParam.AmplitudeUnit.AfterValueChanged -= AmplitudeUnitValueChangedHandler;
                }
                if (ampParam.Impedance != null)
                {
                    ampParam.Impedance.AfterValueChanged -= ImpedanceChangedHandler;
                }
            }
        }

        private void AmplitudeUnitValueChangedHandler(object sender, EventArgs e)
        {
            // While StopUpdate is set, both the Units refresh and the change notification are
            // skipped.
            if (StopUpdate)
                return;

            // The current amplitude unit is mapped through AntennaAmpUnitTable to the Units shown
            // with the value; the debug assertion flags a unit missing from that table.
            var antennaUnit = ((IAmplitudeParameter)Parameter).AmplitudeUnit.Value;
            AssertUtil.DebugAssert("Not supported unit:" + antennaUnit,
                UnitTerminations.AntennaAmpUnitTable.ContainsKey(antennaUnit));
            Units = UnitTerminations.AntennaAmpUnitTable[antennaUnit];

            NotifyParamChange();
        }

        /// <summary>
        /// Impedance changes alter no state here; they only request a refresh through
        /// NotifyParamChange.
        /// </summary>
        private void ImpedanceChangedHandler(object sender, EventArgs e)
        {
            if (!StopUpdate)
                NotifyParamChange();
        }

        public override ParamValue Clone()
        {
            return new NumericParamValue(this);
        }

        /// <summary>
        /// Public setter. It is also written by AmplitudeUnitValueChangedHandler and by the copy
        /// constructor.
        /// </summary>
        public Units Units { get; set; }

        public void GetValueAsString(out string valueAsString, out string unitAsString)
        {
            // Splits the formatted text at its first space only. "1.5 GHz" gives "1.5" and "GHz",
            // "1 k Hz" gives "1" and "k Hz", and text without a space gives a null unit.
            string[] strings = ValueAsString.Split(new[] { ' ' }, 2);
            valueAsString = strings[0];
            unitAsString = strings.Length > 1 ? strings[1] : null;
        }

        public void Step(int steps)
        {
            // Every stepping method does nothing on a read-only value, while StopUpdate is set, or
            // when the parameter lacks the matching provider.
            if (IsReadOnly)
                return;

            if (StopUpdate)
                return;

            if (Parameter.RpgProvider == null)
                return;

            // this is the minimum steps size in method below.
            var stepSize = 240.0 / Parameter.RpgTicksPerRevolution;
            int actualSteps = 0;
            // Moves smaller than one step add to the accumulator and apply only once it reaches a
            // full step. With 120 ticks per revolution, stepSize is 2, so two calls of 1 tick give
            // an accumulator of 2, one step, and a remainder of 0.
            if (Math.Abs(steps) < stepSize)
            {
                _rpgAccumulator += steps;
                if (Math.Abs(_rpgAccumulator) < stepSize)
                {
                    return;
                }

                // The integer cast truncates toward zero, and C# % keeps the sign of the dividend.
                // So an accumulator of -3 with stepSize 2 gives -1 step and keeps -1.
                actualSteps = (int)(_rpgAccumulator / stepSize);
                _rpgAccumulator %= stepSize;
            }
            else
            {
                // A move of at least one step is applied at once, and its remainder replaces the
                // accumulator. With stepSize 2, 5 ticks give 2 steps and leave 1. With 480 ticks
                // per revolution, stepSize is 0.5, so 1 tick becomes 2 steps.
                actualSteps = (int)(steps / stepSize);
                _rpgAccumulator = steps % stepSize;
            }

            if (Undoable)
                _urm.TransactChange(Parameter, LabelFunc,
                    () => { Parameter.RpgStep(actualSteps); }, !RecordDependentChanges);
            else
                Parameter.RpgStep(actualSteps);
        }

        public void StepUp()
        {
            if (IsReadOnly)
                return;

            if (StopUpdate)
                return;

            // Up and down keys need a StepProvider instead of the knob provider, and each call
            // moves exactly one step with no accumulation.
            if (Parameter.StepProvider == null)
                return;

            if (Undoable)
                _urm.TransactChange(Parameter, LabelFunc, () => { Parameter.StepUp(); }, !RecordDependentChanges);
            else
                Parameter.StepUp();
        }

        public void StepDown()
        {
            if (IsReadOnly)
                return;

            if (StopUpdate)
                return;

            if (Parameter.StepProvider == null)
                return;

            if (Undoable)
                _urm.TransactChange(Parameter, LabelFunc, () => { Parameter.StepDown(); }, !RecordDependentChanges);
            else
                Parameter.StepDown();
        }

        public void StepRight()
        {
            if (IsReadOnly)
                return;

            if (StopUpdate)
                return;

            // Right and left move one knob step each, bypassing the accumulator that Step uses.
            if (Parameter.RpgProvider == null)
                return;

            if (Undoable)
                _urm.TransactChange(Parameter, LabelFunc,
                    () => { Parameter.RpgStep(1); }, !RecordDependentChanges);
            else
                Parameter.RpgStep(1);
        }

        public void StepLeft()
        {
            if (IsReadOnly)
                return;

            if (StopUpdate)
                return;

            if (Parameter.RpgProvider == null)
                return;

            if (Undoable)
                _urm.TransactChange(Parameter, LabelFunc,
                    () => { Parameter.RpgStep(-1); }, !RecordDependentChanges);
            else
                Parameter.RpgStep(-1);
        }
    }
}
