/*
 * Base view model for dialog pages that turns data-dictionary parameters into page values. It can
 * be built from a measurement, from view data or from a bare data dictionary. Each form sets
 * Measurement and Data differently, and only the view-data form sets ViewData. Initialize runs the
 * base setup and then binds the parent's Undo and Redo action values to the undo/redo manager
 * service, keeping their read-only state and tooltips in step with its lists. The Add helpers
 * build enum, on/off, auto/manual, numeric, action and clone values for keys and register each one
 * through AddValue.
 */
using System;
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.SA.Data;
using Keysight.XFramework.Presentation;
using System.Linq;

namespace Xsa.Presentation
{
    public class DialogPageViewModelEx : DialogPageViewModel    
    {
        /// <summary>
        /// Set only by the view-data constructor. It stays null when the page is built from a
        /// measurement or from a data dictionary.
        /// </summary>
        protected IViewDataEx ViewData { get; private set; }

        public DialogPageViewModelEx(
            IMeasurementEx meas,
            IViewModel parent,
            Locator viewLocator,
            ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
            this.Measurement = meas;
            this.Data = Measurement.DataDictionary;

            // Initialize runs here only for an exact instance of this class. A derived page must
            // call Initialize itself once its own constructor has finished.
            if (this.GetType() == typeof(DialogPageViewModelEx))
                Initialize();
        }

        public DialogPageViewModelEx(
            IViewDataEx viewData,
            IViewModel parent,
            Locator viewLocator,
            ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            // With null view data the constructor returns before setting Measurement or Data, and
            // without calling Initialize.
            if (viewData == null)
                return;
            this.ViewData = viewData as ViewData;
            // Measurement and Data are taken from the view data rather than passed in separately.
            this.Measurement = this.ViewData.Measurement;
            this.Data = this.ViewData.Data;

            if (this.GetType() == typeof(DialogPageViewModelEx))
                Initialize();
        }

        public DialogPageViewModelEx(
            IDataDictionary data,
            IViewModel parent,
            Locator viewLocator,
            ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
            // This form has no measurement, so Measurement stays null.
            this.Data = data;

            if (this.GetType() == typeof(DialogPageViewModelEx))
                Initialize();
        }

        public IMeasurementEx Measurement
        {
            get;
            private set;
        }

        protected IDataDictionary Data
        {
            get;
            private set;
        }

        bool isHintsVisible;

        public bool IsHintsVisible
        {
            get
            {
                return this.isHintsVisible;
            }
            set
            {
                // The notification is raised only on a real change, so assigning the same value
                // again raises nothing.
                if (this.isHintsVisible != value)
                {
                    this.isHintsVisible = value;
                    NotifyOfPropertyChange(() => IsHintsVisible);
                }
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            // Each call subscribes to the manager's list-changed event once more. Dispose removes
            // a single subscription.
            AddUndoRedo();
        }
        // Undo Redo
        LocalActionValue _undo;
        LocalActionValue _redo;
        IUndoRedoManager _undoRedoManager;
        private void AddUndoRedo()
        {
            // The manager comes from the instrument service provider. The subscription made here
            // is removed in Dispose.
            _undoRedoManager = InstrumentServiceProvider.GetService<IUndoRedoManager>();
            _undoRedoManager.UndoRedoListsChanged += OnUndoRedoListsChanged;

            // The Undo and Redo values are looked up on the parent by name. If either one is
            // missing or is not a LocalActionValue, it is left untouched and skipped in later
            // updates.
            _undo = Parent.Values["Undo"] as LocalActionValue;
            if (_undo != null)
            {
                _undo.Action = () =>
                {
                    // Peeking first makes the action do nothing when the undo list is empty. The
                    // redo action below follows the same rule.
                    if (_undoRedoManager.PeekUndo() != null)
                        _undoRedoManager.Undo();
                };
            }

            _redo = Parent.Values["Redo"] as LocalActionValue;
            if (_redo != null)
            {
                _redo.Action = () =>
                {
                    if (_undoRedoManager.PeekRedo() != null)
                        _undoRedoManager.Redo();
                };
            }
            // Called once directly, so the buttons reflect the manager's current lists before any
            // change event arrives.
            OnUndoRedoListsChanged(this, null);
        }

        private void OnUndoRedoListsChanged(object sender, EventArgs e)
        {
            // When QueueIfOffUiThread returns true, this handler and its arguments have been
            // handed to it and this call stops. Otherwise the updates below run right away.
            if (UiDispatch.QueueIfOffUiThread(this, (Action<object, EventArgs>)OnUndoRedoListsChanged, sender, e))
            {
                return;
            }
            if (_undo != null)
            {
                // A missing manager counts as nothing to undo, so the button becomes read-only.
                // The tooltip comes from the undo item's label function and is null when there is
                // no item.
                _undo.IsReadOnly = !(_undoRedoManager?.CanUndo ?? false);
                _undo.ToolTipFunc = _undoRedoManager?.UndoItem?.LabelFunc;
            }
            if (_redo != null)
            {
                _redo.IsReadOnly = !(_undoRedoManager?.CanRedo ?? false);
                _redo.ToolTipFunc = _undoRedoManager?.RedoItem?.LabelFunc;
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            // Unsubscribes only when disposing managed state, and only if AddUndoRedo ran, because
            // the manager field is set there.
            if (isDisposing && _undoRedoManager != null)
            {
                _undoRedoManager.UndoRedoListsChanged -= OnUndoRedoListsChanged;
            }
            base.Dispose(isDisposing);
        }

        #region Add values

        /// <summary>
        /// A call that passes only a key and a label binds to the two-parameter overload below,
        /// since C# prefers the candidate that needs no default filled in. This overload is
        /// therefore reached only when info is passed. Info sets visibility here, but the enum
        /// value gets no key map.
        /// </summary>
        protected void AddEnumValue(string key, Func<string> labelFunc, ValuesInfo info = null)
        {
            AddValue(new EnumParamValue(Data.SafeGet<IEnumParameter>(key), null, null)
            {
                LabelFunc = labelFunc,
                IsVisible = ValueUtils.IsKeyVisible(key, info)
            });
        }

        protected void AddEnumValue(string key, Func<string> labelFunc = null)
        {
            AddValue(new EnumParamValue(Data.SafeGet<IEnumParameter>(key), null, null)
            {
                LabelFunc = labelFunc
            });
        }

        /// <summary>
        /// Adds a EnumValue for an indexed parameter from a parameter array.
        /// </summary>
        /// <param name="pa">ParameterArray of interest</param>
        /// <param name="index">Index into the array of interest</param>
        /// <param name="enumType">Type for the interpretation if parameter is not an enum command.</param>
        public void AddEnumValue(IParameterArray pa, int index, Type enumType,
            Func<string> labelFunc = null, Func<string> labelNotesFunc = null )
        {
            AddValue(new EnumParamValue(pa, index, enumType, null)
            {
                LabelFunc = labelFunc,
                LabelNoteFunc = labelNotesFunc
            });
        }

        protected void AddOnOffValue(string key, Func<string> labelFunc = null)
        {
            // The value is created with no label type, and the initializer then sets InitLabelType
            // to OnOff. The auto/manual helper differs only in using AutoMan.
            AddValue(new BooleanParamValue(Data, key, null, BoolLabelType.None)
            {
                InitLabelType = BoolLabelType.OnOff,
                LabelFunc = labelFunc
            });
        }

        protected void AddOnOffValue(string key, Func<string> labelFunc, ValuesInfo info = null)
        {
            // Unlike the enum helper, this form also passes a key map built from info into the
            // value. A call without info binds to the overload above.
            AddValue(new BooleanParamValue(Data, key, ValueUtils.KeyMap(info), BoolLabelType.None)
            {
                InitLabelType = BoolLabelType.OnOff,
                LabelFunc = labelFunc,
                IsVisible = ValueUtils.IsKeyVisible(key, info)
            });
        }

        protected void AddNumericValue(string key, Func<string> labelFunc = null)
        {
            // The key-based numeric forms pass Data and the key. Units stay unset unless the Units
            // overload is used.
            AddValue(new NumericParamValue(Data, key, null, true)
            {
                LabelFunc = labelFunc
            });
        }

        protected void AddNumericValue(string key, Units units, Func<string> labelFunc = null)
        {
            AddValue(new NumericParamValue(Data, key, null, true)
            {
                LabelFunc = labelFunc,
                Units = units
            });
        }


        /// <summary>
        /// Adds a NumericValue for an indexed parameter from a parameter array.
        /// </summary>
        /// <param name="pa">ParameterArray of interest</param>
        /// <param name="index">Index into the array of interest</param>
        /// <param name="units">Units for the interpretation of this numeric parameter.</param>
        public void AddNumericValue(IParameterArray pa, int index, Units units,
            Func<string> labelFunc = null, Func<string> labelNotesFunc = null, string mapKey = null)
        {
            // mapKey takes the place of the key map that the key-based forms pass; it is null by
            // default.
            AddValue(new NumericParamValue(pa, index, mapKey, true)
            {
                LabelFunc = labelFunc,
                LabelNoteFunc = labelNotesFunc,
                Units = units
            });
        }

        protected void AddNumericValue(string key, Func<string> labelFunc, ValuesInfo info = null)
        {
            AddValue(new NumericParamValue(Data, key, ValueUtils.KeyMap(info), true)
            {
                LabelFunc = labelFunc,
                IsVisible = ValueUtils.IsKeyVisible(key, info)
            });
        }

        protected void AddImmediateActionValue(string key, Func<string> labelFunc = null)
        {
            // The action value gets its command from the data dictionary's ImmediateAction entry
            // stored under the same key.
            AddValue(new ActionValue(key, null)
            {
                ImmediateAction = Data.SafeGet<ImmediateAction>(key),
                LabelFunc = labelFunc,
            });
        }

        protected void AddAutoManualValue(string key, Func<string> labelFunc = null)
        {
            AddValue(new BooleanParamValue(Data, key, null, BoolLabelType.None)
            {
                InitLabelType = BoolLabelType.AutoMan,
                LabelFunc = labelFunc
            });
        }

        protected ParamValue AddCloneValue(string key, Func<string> labelFunc, List<string> excludeKeys)
        {
            // Relies on ViewData, which is null unless the view-data constructor was used.
            return ViewModelUtils.AddCloneValue(this, ViewData, key, labelFunc, excludeKeys);
        }
        #endregion
    }

    /// <summary>
    /// Typed view-data page. Its constructor does not call Initialize, because the base check fails
    /// for this generic type, so a concrete subclass must call it.
    /// </summary>
    public class DialogPageViewModelEx<T> : DialogPageViewModelEx where T : IViewDataEx
    {
        public DialogPageViewModelEx(
            T viewData,
            IViewModel parent,
            Locator viewLocator,
            ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
        }
    }

    /// <summary>
    /// Holds three per-key dictionaries: string to string, string to label function, and string to
    /// units. All three are created empty, so callers can add entries without checking for null.
    /// </summary>
    public class SettingsTraceResultInfo
    {
        public SettingsTraceResultInfo()
        {
            KeyMap = new Dictionary<string, string>();
            LabelFuncs = new Dictionary<string, Func<string>>();
            Units = new Dictionary<string, Units>();
        }

        public Dictionary<string, string> KeyMap { get; set; }
        public Dictionary<string, Func<string>> LabelFuncs { get; set; }
        public Dictionary<string, Units> Units { get; set; }
    }
}
