/*
 * Builds editable table cells whose values are elements of a numeric list parameter. For each row,
 * CreateCellViewValue makes a fresh numeric parameter through ParameterCreateAction and copies
 * limits, step and knob settings from the list's element type. It adds amplitude settings when the
 * parameter is an amplitude and wraps the parameter in a ListElementNumericParamValue bound to
 * that row. The list is either held directly or looked up by key in a UI data provider's
 * dictionary on each use.
 */
using System;

using Agilent.SA.InstInterfaces;

using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// For the list parameter, setting the minmax is not allowed since it's value is configured by local setting only.
    /// Also, the setter is always applied in ANY mode to keep the value correct when mode switched and recall.
    /// </summary>
    public class TableListNumericParameterColumn : ViewValueWrapperColumnBase
    {
        protected readonly IDataDictionary _dataDictionary;
        private readonly IListParameter _listParameter;
        protected readonly IUiDataProvider<IDataDictionary> _uiDataProvider;
        /// <summary>
        /// _listParamKey and _uiDataProvider are set only by the provider constructor; when
        /// _uiDataProvider is set, the list is found by this key instead of through _listParameter.
        /// </summary>
        protected readonly string _listParamKey;

        public TableListNumericParameterColumn(string name, IDataDictionary dataDictionary,
            IListParameter listParameter, Func<INumericParameter> parameterCreateAction)
            : this(name, dataDictionary, listParameter)
        {
            ParameterCreateAction = parameterCreateAction;
        }

        /// <summary>
        /// Passed to each NumericParamValue made for a local add; per-row list cells do not use it.
        /// </summary>
        public bool IsAutoAmplitudeUnit { get; set; } = true;

        public TableListNumericParameterColumn(string name, IDataDictionary dataDictionary,
            IListParameter listParameter)
            : base(name)
        {
            _dataDictionary = dataDictionary;
            _listParameter = listParameter;
        }

        public TableListNumericParameterColumn(string name, IDataDictionary dataDictionary,
            IUiDataProvider<IDataDictionary> uiDataProvider, string paramKey, Func<INumericParameter> parameterCreateAction)
            : this (name, dataDictionary, (IListParameter)null)
        {
            ParameterCreateAction = parameterCreateAction;
            _listParamKey = paramKey;
            _uiDataProvider = uiDataProvider;
        }

        /// <summary>
        /// Must be set before any cell is created, because CreateNumericParameter invokes it
        /// directly; a null parameter it returns is passed through.
        /// </summary>
        public Func<INumericParameter> ParameterCreateAction { get; set; }

        public override bool AllowAdd => true;

        public string FormatString { get; set; }

        public Units Units { get; set; }

        protected override CellViewValue CreateCellViewValue(int rowIndex)
        {
            ListElementNumericParamValue wrappedViewValue;
            // A directly supplied list parameter takes priority; otherwise the element is
            // addressed by provider and key.
            if (_listParameter != null)
            {
                wrappedViewValue = new ListElementNumericParamValue(Name,
                    _listParameter, rowIndex, CreateNumericParameter())
                {
                    Units = Units,
                    FormatString = FormatString,
                    LabelFunc = LabelFunction,
                    Converter = Converter,
                };
            }
            else
            {
                wrappedViewValue = new ListElementNumericParamValue(_uiDataProvider,
                    _listParamKey, rowIndex, CreateNumericParameter())
                {
                    Units = Units,
                    FormatString = FormatString,
                    LabelFunc = LabelFunction,
                    Converter = Converter,
                };
            }

            // For amplitude cells, the modifier's action writes the dictionary's Impedance value
            // into the cell's own impedance parameter; impedanceParam is also given to the
            // ValueModifier as its second argument.
            if (wrappedViewValue.Parameter is IAmplitudeParameter)
            {
                var impedanceParam = _dataDictionary.SafeGet<IImpedanceParameter>("Impedance");
                wrappedViewValue.Modifier = new ValueModifier<ParamValue>(value =>
                {
                    ((IAmplitudeParameter)value.Parameter).Impedance.Value = impedanceParam.Value;
                }, impedanceParam);
            }

            return new NumericCellViewValue(this, wrappedViewValue);
        }

        private INumericParameter CreateNumericParameter()
        {
            var resultParameter = ParameterCreateAction();
            if (resultParameter == null)
            {
                return null;
            }

            // Every cell parameter is keyed by the column name and saved as local persistent
            // state.
            resultParameter.Key = Name;
            resultParameter.SaveRecallType = SaveRecallTypes.LocalPersistent;

            // Limits are copied before the amplitude step, which only sets unit, impedance and
            // format and leaves the limits alone.
            SetupNumericParameterAttributes(resultParameter);
            SetupAmplitudeParameterAttributes(resultParameter);

            return resultParameter;
        }

        private void SetupAmplitudeParameterAttributes(INumericParameter resultParameter)
        {
            if (resultParameter is IAmplitudeParameter amplitudeParam)
            {
                var yUnitParam = _dataDictionary.SafeGet<IAmplitudeUnitParameter>("Y Axis Unit");
                // The amplitude unit is the dictionary's shared Y Axis Unit parameter itself,
                // while each cell gets its own new impedance parameter for the modifier to fill.
                amplitudeParam.AmplitudeUnit = yUnitParam;
                amplitudeParam.Impedance = new ImpedanceParameter();
                amplitudeParam.FormatString = @"{0:A5}dBm";
            }
        }

        private void SetupNumericParameterAttributes(INumericParameter parameter)
        {
            // Copies max, min, step provider and knob settings from the list's element type, so
            // each cell keeps the list's range and increments; nothing is copied when the element
            // type is not numeric.
            if (GetListParameter().ElementType is INumericParameter listElementParam && parameter != null)
            {
                parameter.MaxValue = listElementParam.MaxValue;
                parameter.MinValue = listElementParam.MinValue;
                parameter.StepProvider = listElementParam.StepProvider;
                parameter.RpgProvider = listElementParam.RpgProvider;
                parameter.RpgTicksPerRevolution = listElementParam.RpgTicksPerRevolution;
            }
        }
        /// <summary>
        /// A locally added row gets a standalone NumericParamValue with no list binding, built from
        /// the same parameter factory and display settings as list-bound cells.
        /// </summary>
        public override IViewValue CreateCellForLocalAdd() => new NumericParamValue(CreateNumericParameter(), null, IsAutoAmplitudeUnit)
        {
            Units = Units,
            FormatString = FormatString,
            LabelFunc = LabelFunction,
            Converter = Converter,
        };

        private IListParameter GetListParameter()
        {
            // With a provider, the list is looked up again in the provider's current Data on each
            // call rather than cached.
            return _uiDataProvider == null ? _listParameter : _uiDataProvider.Data.SafeGet<IListParameter>(_listParamKey);
        }
    }
}
