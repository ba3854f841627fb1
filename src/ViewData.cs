using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Common.Transactions;
using Keysight.XFramework.Model.Data;
using Keysight.XFramework.Presentation.Generic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// Holds the view values built over one data dictionary. Child ViewData objects in
    /// ViewDataCollection are searched when a name is not found locally.
    /// </summary>
    public class ViewData : IViewDataEx
    {
        public ServiceContext ServiceContext { get; set; }
        public List<IViewDataEx> ViewDataCollection { get; private set; }

        /// <summary>
        /// This is resolved from ServiceContext on every access, so ServiceContext must be set
        /// first.
        /// </summary>
        protected Dispatcher Dispatcher
        {
            get
            {
                return this.ServiceContext.Get<Dispatcher>();
            }
        }

        #region Construction

        /// <summary>
        /// Without a measurement, values are backed by the system-wide data dictionary, and
        /// ValuesInfo starts empty instead of null.
        /// </summary>
        public ViewData(ServiceContext serviceContext)
        {
            Measurement = null;

            // ServiceContext must be assigned before _Values is created, because the collection is
            // given the ServiceContext property's current value.
            this.ServiceContext = serviceContext;

            Data = InstrumentServiceProvider.GetService<ISystemDataService>().DataDictionary;

            _Values = new ViewValueCollection(this, ServiceContext);

            ViewDataCollection = new List<IViewDataEx>();
            ValuesInfo = new ValuesInfo();
        }

        /// <summary>
        /// This is an override point for adding values. GetInitialized runs it at most once per
        /// instance.
        /// </summary>
        protected virtual internal void Initialize()
        {
        }

        /// <summary>
        /// 0 means Initialize has not been claimed, and 1 means it has. Only the caller that swaps
        /// 0 to 1 runs Initialize. A concurrent caller can get the instance back before that
        /// Initialize finishes.
        /// </summary>
        int _initialized = 0;
        public ViewData GetInitialized()
        {
            return GetInitialized<ViewData>();
        }

        public T GetInitialized<T>() where T : ViewData
        {
            if (System.Threading.Interlocked.CompareExchange(ref _initialized, 1, 0) == 0)
            {
                this.Initialize();
            }
            // This throws InvalidCastException if the instance is not a T.
            return (T)this;
        }

        /// <param name="meas">The measurement whose data dictionary backs the values</param>
        /// <param name="info">Key mapping and exclusion information</param>
        /// <param name="serviceContext">The service context</param>
        public ViewData(IMeasurementEx meas, ValuesInfo info, ServiceContext serviceContext)
        {
            // meas must not be null, because its DataDictionary backs Data.
            Measurement = meas;

            Data = Measurement.DataDictionary;

            this.ServiceContext = serviceContext;

            _Values = new ViewValueCollection(this, ServiceContext);
            ViewDataCollection = new List<IViewDataEx>();
            // info is stored as given. Pass ValuesInfo.Empty rather than null, because
            // GetParameter reads ValuesInfo.KeyMap without a null check.
            ValuesInfo = info;
        }

        /// <summary>
        /// Detaches own values, then each child recursively. Every child must be a ViewData, or the
        /// cast throws.
        /// </summary>
        public virtual void Detach()
        {
            _Values.Detach();
            foreach (IViewDataEx d in ViewDataCollection)
            {
                ((ViewData)d).Detach();
            }
        }
        #endregion

        #region Properties

        public IMeasurementEx Measurement { get; protected set; }
        public IDataDictionary Data { get; protected set; }

        /// <summary>
        /// Get ViewValue
        /// </summary>
        public virtual IViewValue this[string name]
        {
            get
            {
                // Own values win. Children are asked only when this returns null, in list order,
                // and the first non-null answer is returned.
                IViewValue result = Values[name];
                if (result == null)
                {
                    foreach (IViewDataEx d in ViewDataCollection)
                    {
                        result = d[name];
                        if (result != null)
                        {
                            return result;
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// A wrapper around this[] that provides slightly better diagnostics.
        /// Throws InvalidCastException.
        /// </summary>
        public T SafeGetValue<T>(string name) where T : class
        {
            // A missing name asserts and returns null. A value of the wrong type asserts and then
            // rethrows the cast failure.
            T result = null;

            var val = this[name];
            if (val != null)
            {
                try
                {
                    result = (T)val;
                }
                catch (InvalidCastException ice)
                {
                    AssertUtil.DebugAssert($"ViewData.SafeGetValue<{typeof(T).ToString()}>({name})", false,
                        $"Cast failed from {val.GetType().ToString()} to {typeof(T)}", string.Empty, ice);
                    throw;
                }
            }
            else
            {
                AssertUtil.DebugAssert($"ViewData.SafeGetValue<{typeof(T).ToString()}>({name})", false,
                    $"this[{name}] is null", string.Empty);
            }

            return result;
        }


        /// <summary>
        /// A wrapper around this[] that provides slightly better diagnostics.
        /// </summary>
        /// <returns>true if result has been successfully set</returns>
        public bool TrySafeGetValue<T>(string name, out T result) where T : class
        {
            // Both a missing name and a wrong type yield false with result null; no exception
            // escapes.
            result = null;
            var success = false;

            var val = this[name];
            if (val != null)
            {
                try
                {
                    result = (T)val;
                    success = true;
                }
                catch (InvalidCastException)
                {
                }
            }
            return success;
        }


        /// <summary>
        /// A wrapper around this[...] that provides slightly better diagnostics.
        /// Returns a clone of the item that can be expected to be a T
        /// Throws InvalidCastException.
        /// </summary>
        public T SafeGetCopy<T>(string name) where T : ParamValue
        {
            // A missing name has already asserted in SafeGetValue. The ?. then yields null, and
            // the cast of null to T succeeds.
            var val = SafeGetValue<ParamValue>(name);

            T result = null;
            try
            {
                // The cast applies to the clone, so the clone's runtime type must be a T.
                result = (T)val?.Clone();
            }
            catch (InvalidCastException ice)
            {
                AssertUtil.DebugAssert($"ViewData.SafeGetCopy<{typeof(T).ToString()}>({name})", false,
                        $"Cast failed from {val.GetType().ToString()} to {typeof(T)}", string.Empty, ice);
                throw;
            }
            return result;
        }

        /// <summary>
        /// A wrapper around this[...] that provides slightly better diagnostics.
        /// Returns a clone of the item that can be expected to be a T in result.
        /// </summary>
        /// <returns>true if result has been successfully set</returns>
        public bool TrySafeGetCopy<T>(string name, out T result) where T : ParamValue
        {
            result = null;
            ParamValue val = null;
            // A missing name or a value that is not a ParamValue returns false before any clone is
            // made.
            if (!this.TrySafeGetValue<ParamValue>(name, out val)) { return false; }

            if (val != null)
            {
                try
                {
                    result = (T)val.Clone();
                }
                catch (InvalidCastException)
                {
                    result = null;
                }
            }

            // Success means a clone of type T was produced.
            return result != null;
        }

        /// <summary>
        /// A wrapper around this[...] that provides slightly better diagnostics.
        /// Throws InvalidCastException.
        /// </summary>
        public T SafeGetParameter<T>(string name) where T : class
        {
            T result = null;
            var val = this[name];
            if (val != null)
            {
                try
                {
                    // A value that is not a ParamValue fails this cast and lands in the outer
                    // catch, which asserts and rethrows.
                    ParamValue paramValue = (ParamValue)val;
                    // A null Parameter asserts and leaves result null, without throwing.
                    if (paramValue != null && paramValue.Parameter != null)
                    {
                        try
                        {
                            object param = paramValue.Parameter;
                            result = (T)param;
                        }
                        catch (InvalidCastException ice)
                        {
                            AssertUtil.DebugAssert($"ViewData.SafeGetParameter<{typeof(T).ToString()}>({name})", false,
                                $"Cast failed from {val.GetType().ToString()} to {typeof(T)}", string.Empty, ice);
                            throw;
                        }
                    }
                    else
                    {
                        AssertUtil.DebugAssert($"ViewData(SafeGetParameter<{typeof(T).ToString()}>({name})", false,
                            $"this[{name}] is null", string.Empty);
                    }
                }
                catch (InvalidCastException ice)
                {
                    AssertUtil.DebugAssert($"ViewData(SafeGetParameter<{typeof(T).ToString()}>({name})", false,
                        $"Cast failed from {val.GetType().ToString()} to {typeof(T)}", string.Empty, ice);
                    throw;
                }
            }
            else
            {
                AssertUtil.DebugAssert($"ViewData(SafeGetParameter<{typeof(T).ToString()}>({name})", false,
                    $"this[{name}] is null", string.Empty);
            }

            return result;
        }

        /// <summary>
        /// A wrapper around this[...] that provides slightly better diagnostics.
        /// </summary>
        /// <returns>true if result has been successfully set</returns>
        public bool TrySafeGetParameter<T>(string name, out T result) where T : class
        {
            result = null;
            var success = false;

            var val = this[name];
            if (val != null)
            {
                // Unlike SafeGetParameter, a value that is not a ParamValue gives false here
                // instead of throwing.
                ParamValue paramValue = val as ParamValue;
                if (paramValue != null && paramValue.Parameter != null)
                {
                    try
                    {
                        object param = paramValue.Parameter;
                        result = (T)param;
                        success = true;
                    }
                    catch (InvalidCastException)
                    {
                    }
                }
            }

            return success;
        }

        private IViewValue GetSettingFallback(string settingName)
        {
            throw new InvalidOperationException($"Could not obtain setting '{settingName}'.");
        }

        /// <summary>
        /// Exposes the same collection that AddValue fills and Detach detaches.
        /// </summary>
        public IViewValueCollection Values
        {
            get
            {
                return _Values;
            }
        }

        protected ViewValueCollection _Values;

        #endregion

        #region Methods

        /// <summary>
        /// Edits are never wrapped: this always returns Transaction.Empty, and description is
        /// ignored.
        /// </summary>
        public Transaction BeginEdit(string description = null)
        {
            return Transaction.Empty;
        }

        public Transaction BeginRead()
        {
            return Transaction.Empty;
        }

        /// <summary>
        /// Subscriptions are discarded, so ModelChanged is never raised to a handler.
        /// </summary>
        event PropertyChangedEventHandler IViewData.ModelChanged
        {
            add { }
            remove { }
        }

        IViewValueCollection IViewData.Settings
        {
            // Callers must use Values. The explicit Settings member always throws.
            get { throw new NotSupportedException(); }
        }
        #endregion

        public void AddValue(IViewValue val)
        {
            // Null values are silently skipped.
            if (val != null)
            {
                _Values.Add(val);
            }
        }

        protected void AddValue(string key, IViewValue val)
        {
            if (val != null)
            {
                _Values.Add(key, val);
            }
        }

        public ValuesInfo ValuesInfo { get; private set; }

        protected bool ValuesInfoExcludes(string key)
        {
            // A null ValuesInfo asserts and treats the key as not excluded.
            if (ValuesInfo == null) { AssertUtil.DebugAssert(typeof(ViewData).ToString(), false, "ValuesInfo must not be null. Use ValuesInfo.Empty instead", string.Empty); return false; }
            return ValuesInfo.ExcludeKeys.Contains(key);
        }

        protected bool ValuesInfoKeymapContains(string key)
        {
            // A null ValuesInfo asserts and treats the key as unmapped.
            if (ValuesInfo == null) { AssertUtil.DebugAssert(typeof(ViewData).ToString(), false, "ValuesInfo must not be null. Use ValuesInfo.Empty instead", string.Empty); return false; }
            return ValuesInfo.KeyMap.ContainsKey(key);
        }

        /// <summary>
        /// Copies the values of another ViewData into this one.
        /// </summary>
        public void Merge(ViewData incoming, List<string> excludeKeys = null, List<string> includeOnly = null)
        {
            // GetInitialized runs the incoming object's Initialize first, so its values exist
            // before they are enumerated.
            foreach (var curr in incoming.GetInitialized().Values)
            {
                // excludeKeys takes priority over includeOnly.
                if (excludeKeys != null && excludeKeys.Contains(curr.Name)) { continue; }
                // A non-null includeOnly restricts the merge to its names, so an empty list adds
                // nothing. A null list adds everything not excluded.
                if (includeOnly != null)
                {
                    if (includeOnly.Contains(curr.Name)) { AddValue(curr); }
                    continue;
                }
                AddValue(curr);
            }
        }

        #region Value helpers

        public T GetParameter<T>(string name) where T : class
        {
            // ValuesInfo is read before the name check, so a null ValuesInfo throws here.
            IDictionary<string, string> map = ValuesInfo.KeyMap;
            if (string.IsNullOrEmpty(name))
            {
                // A null or empty name is rejected with a plain Exception.
                throw new Exception("Check your parameter name!!!");
            }
            T result = null;
            if (map != null && map.ContainsKey(name))
            {
                // A mapped name is looked up under its mapped key via SafeGet.
                result = Data.SafeGet<T>(map[name]);
            }
            else
            {
                // An unmapped name of the wrong type yields null instead of throwing.
                result = Data[name] as T;
            }

            return result;
        }


        /// <summary>
        /// Create an "EnumParamValue" for the given parameter and add it to the Values property.
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="enumType">The values for the enum</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        /// <param name="labelNoteFunc">A closure that creates a LabelNote for this ParamValue</param>
        public void AddEnumValue(string key, Type enumType, Func<string> labelFunc = null, Func<string> labelNoteFunc = null, ValuesInfo info = null)
        {
            // If the key is missing or is not an enum parameter, nothing is added.
            IEnumParameter parameter = Data[key] as IEnumParameter;

            if (parameter != null)
            {
                EnumParamValue val = new EnumParamValue(parameter, null)
                {
                    LabelFunc = labelFunc,
                    LabelNoteFunc = labelNoteFunc,
                    IsVisible = ValueUtils.IsKeyVisible(key, info)
                };

                AddValue(val);
            }
        }

        [SuppressMessage("Microsoft.Structure", "CA1023: IndexersShouldNotBeMultidimensional", Justification = "These are 2D arrays")]
        public void AddEnumValue(IParameterArray pa, int index, Type enumType,
            Func<string> labelFunc = null, Func<string> labelNoteFunc = null, string mapKey = null)
        {
            var val = new EnumParamValue(pa, index, enumType, mapKey)
            {
                LabelFunc = labelFunc,
                LabelNoteFunc = labelNoteFunc
            };
            AddValue(val);
        }

        [SuppressMessage("Microsoft.Structure", "CA1023: IndexersShouldNotBeMultidimensional", Justification = "These are 2D arrays")]
        public void AddEnumValue(IParameterArray pa, int index, Type enumType,
            Dictionary<object, LabelProvider> labels,
            Func<string> labelFunc = null, Func<string> labelNoteFunc = null)
        {
            var val = new EnumParamValue(pa, index, enumType, labels)
            {
                LabelFunc = labelFunc,
                LabelNoteFunc = labelNoteFunc
            };
            AddValue(val);
        }

        /// <summary>
        /// Create an "ActionValue" for the given enum to enable making a series of options. It will add comtinuous undo/redo
        /// the ability and the further action as well.
        /// </summary>
        /// <param name="enumParm">enum parameter</param>
        /// <param name="actionName">Name of actionvalue</param>
        /// <param name="enumType">enum type of the parameter</param>
        /// <param name="enumValue">enum value of the ActionValue</param>
        /// <param name="labelFunc">Label Func</param>
        /// <param name="labelNoteFunc">LabelNote Func</param>
        /// <param name="furtherAction">further action that might want to do after set the enum value of the parameter</param>
        public void AddEnumActionValue(IEnumParameter enumParm, string actionName, Type enumType, object enumValue,
            Func<string> labelFunc = null, Func<string> labelNoteFunc = null, Action furtherAction = null, bool undoable = true)
        {
            // Adds a button-like value that sets enumParm to enumValue when invoked.
            AddValue(new ActionValue(actionName)
            {
                LabelFunc = labelFunc,
                LabelNoteFunc = labelNoteFunc,
                Action = () =>
                    {
                        // The undo manager is resolved each time the action runs, not when the
                        // value is added.
                        IUndoRedoManager undo = InstrumentServiceProvider.GetService<IUndoRedoManager>();

                        var changingAction = new Action(() =>
                        {
                            (enumParm as IDataObject).Value = enumValue;
                        });

                        // With undo available and undoable true, the change is recorded as an undo
                        // item. Otherwise it runs directly.
                        if (undo != null && undoable)
                        {
                            // Measurement is passed through an as-cast, so a measurement of
                            // another type is passed as null. labelFunc is invoked on each run for
                            // the description, and a null labelFunc gives a null description.
                            undo.TransactChange(new ActionUndoRedoItem(Measurement as Agilent.SA.Application.IMeasurement, labelFunc?.Invoke(),
                                labelFunc, changingAction), changingAction);
                        }
                        else
                        {
                            changingAction();
                        }

                        // furtherAction is recorded as a separate undo item after the enum change,
                        // not merged into it.
                        if (furtherAction != null)
                        {
                            if (undo != null && undoable)
                            {
                                undo.TransactChange(new ActionUndoRedoItem(Measurement as Agilent.SA.Application.IMeasurement, labelFunc?.Invoke(), labelFunc, furtherAction), furtherAction);
                            }
                            else
                            {
                                furtherAction();
                            }
                        }
                    }
            });
        }

        /// <summary>
        /// Add On/Off value
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        /// <param name="labelNoteFunc">A closure that creates a LabelNote for this ParamValue</param>
        /// <param name="valuesInfo">ValuesInfo</param>
        public void AddOnOffValue(string key, Func<string> labelFunc = null, Func<string> labelNoteFunc = null, ValuesInfo valuesInfo = null)
        {
            IBooleanParameter parameter = Data[key] as IBooleanParameter;

            if (parameter != null)
            {
                // Unlike AddAutoManualValue, this path passes the key map from valuesInfo, so a
                // mapped key is honoured.
                var val = new BooleanParamValue(Data, key, ValueUtils.KeyMap(valuesInfo), BoolLabelType.None)
                {
                    InitLabelType = BoolLabelType.OnOff,
                    LabelFunc = labelFunc,
                    LabelNoteFunc = labelNoteFunc
                };

                AddValue(val);
            }
        }

        public void AddOnOffValue(IParameterArray pa, int index, Func<string> labelFunc = null, Func<string> labelNoteFunc = null, string mapKey=null)
        {
            var val = new BooleanParamValue(pa, index, mapKey, BoolLabelType.None)
            {
                InitLabelType = BoolLabelType.OnOff,
                LabelFunc = labelFunc,
                LabelNoteFunc = labelNoteFunc
            };
            AddValue(val);
        }

        /// <summary>
        /// Add an Auto/Manual ParamValue.
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        public void AddAutoManualValue(string key, Func<string> labelFunc = null)
        {
            IBooleanParameter parameter = Data[key] as IBooleanParameter;

            if (parameter != null)
            {
                // No key map is passed, so the key is used as is.
                var val = new BooleanParamValue(Data, key, null, BoolLabelType.None)
                {
                    InitLabelType = BoolLabelType.AutoMan,
                    LabelFunc = labelFunc
                };
                AddValue(val);
            }
        }

        public void AddAutoManualValue(IBooleanParameter p, Func<string> labelFunc = null)
        {
            // Wraps the given parameter directly, with no lookup in Data.
            var val = new BooleanParamValue(p, null, BoolLabelType.None)
            {
                InitLabelType = BoolLabelType.AutoMan,
                LabelFunc = labelFunc
            };
            AddValue(val);
        }

        [SuppressMessage("Microsoft.Structure", "CA1023: IndexersShouldNotBeMultidimensional", Justification = "These are 2D arrays")]
        public void AddAutoManualValue(IParameterArray pa, int index, Func<string> labelFunc = null, string mapKey = null)
        {
            var val = new BooleanParamValue(pa, index, mapKey, BoolLabelType.None)
            {
                InitLabelType = BoolLabelType.AutoMan,
                LabelFunc = labelFunc
            };
            AddValue(val);
        }

        /// <summary>
        /// Add a Boolean ParamValue.
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        public void AddBooleanValue(string key, Func<string> labelFunc = null, Func<string> trueLabel = null, Func<string> falseLabel = null)
        {
            IBooleanParameter parameter = Data[key] as IBooleanParameter;

            if (parameter != null)
            {
                // The true and false label closures override the default boolean labels when
                // supplied.
                var val = new BooleanParamValue(Data, key, null, BoolLabelType.None)
                {
                    LabelFunc = labelFunc,
                    TrueLabelFunc = trueLabel,
                    FalseLabelFunc = falseLabel
                };
                AddValue(val);
            }
        }

        /// <summary>
        /// Adds a numeric value from the Data dictionary to the list of container values.
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="units">The units class to use to format the parameter</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        /// <param name="labelNoteFunc">A closure that creates a LabelNote for this ParamValue</param>
        public void AddNumericValue(string key, Units units, Func<string> labelFunc = null,
                Func<string> labelNoteFunc = null, ValuesInfo valuesInfo = null, ValueConverter converter = null)
        {
            // If the key is missing or not numeric, nothing is added.
            INumericParameter parameter = Data[key] as INumericParameter;

            if (parameter != null)
            {
                var val = new NumericParamValue(Data, key, ValueUtils.KeyMap(valuesInfo), true)
                {
                    LabelFunc = labelFunc,
                    LabelNoteFunc = labelNoteFunc,
                    Units = units,
                    Converter = converter
                };

                AddValue(val);
            }
        }

        [SuppressMessage("Microsoft.Structure", "CA1023: IndexersShouldNotBeMultidimensional", Justification = "These are 2D arrays")]
        public void AddNumericValue(IParameterArray pa, int index, Units units,
            Func<string> labelFunc = null, Func<string> labelNoteFunc = null, string mapKey = null)
        {
            var val = new NumericParamValue(pa, index, mapKey, true)
            {
                LabelFunc = labelFunc,
                LabelNoteFunc = labelNoteFunc,
                Units = units
            };
            AddValue(val);
        }

        /// <summary>
        /// Adds an ImmediateAction value from the Data dictionary to the list of values.
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        protected void AddImmediateActionValue(string key, Func<string> labelFunc = null, Func<string> labelNoteFunc = null, ValuesInfo valuesInfo = null)
        {
            string mapKey = key;
            // The key map is consulted only when it has a non-null entry for key. Example: key k
            // mapped to m reads Data[m], but the value is still named k.
            if (valuesInfo != null && ValueUtils.KeyMap(valuesInfo).ContainsKey(key) && ValueUtils.KeyMap(valuesInfo)[key] != null)
            {
                mapKey = ValueUtils.KeyMap(valuesInfo)[key];
            }
            ImmediateAction action = Data[mapKey] as ImmediateAction;

            if (action != null)
            {
                // The value keeps the unmapped key as its name, so lookups through this[] use the
                // caller's key.
                var val = new ActionValue(key)
                {
                    ImmediateAction = action,
                    LabelFunc = labelFunc,
                    LabelNoteFunc = labelNoteFunc
                };

                AddValue(val);
            }
        }

        /// <summary>
        /// Adds an ImmediateAction value from the Data dictionary to the list of values.
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        protected void AddUndoRedoActionValue(string key, Func<string> labelFunc = null, Func<string> labelNoteFunc = null, ValuesInfo valuesInfo = null)
        {
            string mapKey = key;
            if (valuesInfo != null && ValueUtils.KeyMap(valuesInfo).ContainsKey(key) && ValueUtils.KeyMap(valuesInfo)[key] != null)
            {
                mapKey = ValueUtils.KeyMap(valuesInfo)[key];
            }
            ImmediateAction action = Data[mapKey] as ImmediateAction;

            if (action != null)
            {
                var val = new ActionValue(key)
                {
                    ImmediateAction = action,
                    LabelFunc = labelFunc,
                    LabelNoteFunc = labelNoteFunc,
                    Undoable = true
                };

                AddValue(val);
            }
        }

        /// <summary>
        /// Adds an Array of Numeric values from the Data dictionary to the list of values.
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="units">The units to use when formatting the parameter</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        public void AddNumericArrayValues(IDataDictionary data, string key, Units units,
            Func<string> labelFunc = null, Func<string> labelNoteFunc = null)
        {
            // Reads from the data argument, which may differ from this.Data.
            IParameterArray parameter = data[key] as IParameterArray;

            if (parameter != null)
            {
                // Example: an array with Key P and Size 3 adds values mapped as P0, P1 and P2. A
                // size of 0 adds nothing.
                for (int i = 0; i < parameter.Size; ++i)
                {
                    string mapKey = parameter.Key + i.ToString(CultureInfo.CurrentUICulture);
                    AddNumericValue(parameter, i, units, labelFunc, labelNoteFunc, mapKey);
                }
            }
        }


        /// <summary>
        /// Adds an Array of Boolean values from the Data dictionary to the list of values.
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        public void AddBooleanArrayValues(IDataDictionary data, string key, Func<string> labelFunc = null,
            Func<string> labelNoteFunc = null)
        {
            IBooleanParameterArray parameter = data[key] as IBooleanParameterArray;
            if (parameter != null)
            {
                for (var i = 0; i < parameter.Size; ++i)
                {
                    string mapKey = parameter.Key + i.ToString(CultureInfo.CurrentUICulture);
                    // This binds the element parameter[i] itself, rather than the array and index
                    // as the on/off and numeric overloads do.
                    var val = new BooleanParamValue(parameter[i], mapKey, BoolLabelType.None)
                    {
                        LabelFunc = labelFunc,
                        LabelNoteFunc = labelNoteFunc
                    };
                    AddValue(val);
                }
            }
        }

        public void AddOnOffArrayValues(IDataDictionary data, string key, Func<string> labelFunc = null,
            Func<string> labelNoteFunc = null)
        {
            IBooleanParameterArray pa = data[key] as IBooleanParameterArray;
            if (pa != null)
            {
                for (var i = 0; i < pa.Size; ++i)
                {
                    string mapKey = pa.Key + i.ToString(CultureInfo.CurrentUICulture);
                    AddOnOffValue(pa, i, labelFunc, labelNoteFunc, mapKey);
                }
            }
        }

        public void AddAutoManArrayValues(IDataDictionary data, string key, Func<string> labelFunc = null,
            Func<string> labelNoteFunc = null)
        {
            IBooleanParameterArray pa = data[key] as IBooleanParameterArray;
            if (pa != null)
            {
                for (var i = 0; i < pa.Size; ++i)
                {
                    string mapKey = pa.Key + i.ToString(CultureInfo.CurrentUICulture);
                    // Each element gets the Auto/Man labels, using the same key-plus-index naming
                    // as the other array adders.
                    var val = new BooleanParamValue(pa[i], mapKey, BoolLabelType.None)
                    {
                        InitLabelType = BoolLabelType.AutoMan,
                        LabelFunc = labelFunc,
                        LabelNoteFunc = labelNoteFunc
                    };
                    AddValue(val);
                }
            }
        }

        /// <summary>
        /// Adds an Array of Enum values from the Data dictionary to the list of values.
        /// </summary>
        /// <param name="key">The unique identifier</param>
        /// <param name="enumType">The enum type to use when parsing the value</param>
        /// <param name="labelFunc">A closure that creates a Label for this ParamValue</param>
        public void AddEnumArrayValues(IDataDictionary data, string key, Type enumType, Func<string> labelFunc = null, Func<string> labelNoteFunc = null)
        {
            // If the key is missing or is not an enum array, nothing is added.
            IEnumParameterArray parameter = data[key] as IEnumParameterArray;

            if (parameter != null)
            {
                for (int i = 0; i < parameter.Size; ++i)
                {
                    string mapKey = parameter.Key + i.ToString(CultureInfo.CurrentUICulture);
                    AddEnumValue(parameter, i, enumType, labelFunc, labelNoteFunc, mapKey);
                }
            }
        }
        #endregion
    }
}
