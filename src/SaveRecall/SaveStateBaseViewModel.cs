using Agilent.SA.InstInterfaces;
using Agilent.SA.SystemInternal;
using Agilent.SA.Types;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System.Diagnostics;
using Agilent.SA.Application.ResourceCatalog;

namespace Xsa.Presentation.SaveRecall
{
    // this is the default SaveState view, it supports save/restore state, and save trace
    [View(typeof(SaveStateBaseView))]
    public class SaveStateBaseViewModel : SaveRecallRegisterBaseViewModel
    {
        public SaveStateBaseViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
          : base(viewData, parent, viewLocator, serviceContext)
        {
            // Subclasses must call Initialize themselves, so the virtual InitializeFromTrace never
            // runs before a derived constructor has finished.
            if (GetType() == typeof(SaveStateBaseViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();

            InitializeSaveRecallPanel("SaveStateSaveRecallPanel", "SaveStateSaveToFile", SoftpanelResources.Methods.SaveToFile);
            // Runs last so an override can change or hide controls of the panel set up just above.
            InitializeFromTrace();
        }

        // allow view model to change and hide some controls that may be associated with Trace misc
        protected virtual void InitializeFromTrace() { }

        protected override bool IsSave { get { return true; } }

        protected override RegisterTypeEnum RegisterType { get { return RegisterTypeEnum.State; } }
    }
}
