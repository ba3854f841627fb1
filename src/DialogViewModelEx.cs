/*
 * Extends the framework dialog view model with Undo and Redo actions driven by the instrument's
 * undo/redo manager. Construction records the measurement, its data dictionary and, when
 * available, the view data, then calls Initialize only for this exact type. Initialize runs
 * base.Initialize and then wires the "Undo" and "Redo" values to the manager. The manager's
 * list-changed event keeps their read-only state and tooltips current, and Dispose removes that
 * subscription.
 */
using System;
using System.Windows;
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Controls;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
    public class DialogViewModelEx : DialogViewModel
    {
        private LocalActionValue _undo;
        private LocalActionValue _redo;
        private IUndoRedoManager _undoRedoManager;

        protected IViewDataEx ViewData { get; private set; }
        public IMeasurementEx Measurement { get; private set; }
        protected IDataDictionary Data { get; private set; }

        public DialogViewModelEx(IMeasurementEx meas, IViewModel parent, Locator viewLocator,
            ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
            Measurement = meas;
            Data = Measurement.DataDictionary;
            // Subclasses run their own Initialize, and this check keeps initialization from
            // running twice.
            if (GetType() == typeof(DialogViewModelEx))
            {
                Initialize();
            }
        }

        public DialogViewModelEx(IViewDataEx viewData, IViewModel parent, Locator viewLocator,
            ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            // When viewData is null, nothing is set and Initialize is skipped, so the undo/redo
            // wiring never happens.
            if (viewData != null)
            {
                ViewData = viewData as ViewData; // Allow subtype.
                Measurement = ViewData.Measurement;
                Data = ViewData.Data;
                if (GetType() == typeof(DialogViewModelEx))
                {
                    Initialize();
                }
            }
        }

        protected new void Initialize()
        {
            base.Initialize();
            AddUndoRedo();
        }

        private void AddUndoRedo()
        {
            // The manager's UndoRedoListsChanged event holds a reference to this view model until
            // Dispose unsubscribes.
            _undoRedoManager = InstrumentServiceProvider.GetService<IUndoRedoManager>();
            _undoRedoManager.UndoRedoListsChanged += OnUndoRedoListsChanged;
            // This reads existing "Undo" and "Redo" entries from Values, so it must run after
            // base.Initialize.
            _undo = Values["Undo"] as LocalActionValue;
            _undo.Action = () =>
            {
                // PeekUndo() may return null, so check before undoing.
                var item = _undoRedoManager?.PeekUndo();
                if (item != null)
                {
                    _undoRedoManager.Undo();
                }
            };
            _redo = Values["Redo"] as LocalActionValue;
            _redo.Action = () =>
            {
                // PeekRedo() may return null, so check before redoing.
                var item = _undoRedoManager?.PeekRedo();
                if (item != null)
                {
                    _undoRedoManager.Redo();
                }
            };
            // Called once directly so the buttons show the manager's current state before any
            // change event arrives.
            OnUndoRedoListsChanged(this, null);
        }

        private void OnUndoRedoListsChanged(object sender, EventArgs e)
        {
            // When called off the UI thread, the handler re-queues itself with the same arguments
            // and returns, so the property updates below run only on the UI thread.
            if (UiDispatch.QueueIfOffUiThread(this, new Action<object, EventArgs>(OnUndoRedoListsChanged), sender, e))
            {
                return;
            }

            if (_undo != null)
            {
                // With no manager, the null-coalescing default of false makes both actions
                // read-only.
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
            // Unsubscribing releases the reference the manager's event holds to this view model.
            if (isDisposing && _undoRedoManager != null)
            {
                _undoRedoManager.UndoRedoListsChanged -= OnUndoRedoListsChanged;
            }

            base.Dispose(isDisposing);
        }
    }

    public class DialogViewModelEx<T> : DialogViewModelEx where T : IViewDataEx
    {
        public DialogViewModelEx(T viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            :
                base(viewData, parent, viewLocator, serviceContext)
        {
        }
    }
}
