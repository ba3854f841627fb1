/*
 * Saves only instrument state. It reports State as both register type and file kind, and takes its
 * name from the state resource. Saving calls the service's state save with true as the flag, logs
 * any exception under the target file name, and then closes the dialog. Only an exact instance
 * initializes in the constructor, so a subclass must call Initialize itself.
 */
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.InstInterfaces;
using Agilent.SA.SystemInternal;
using Agilent.SA.Types;
using Keysight.XFramework.Common;
using Keysight.XFramework.Model;
using Keysight.XFramework.Presentation;
using System;
using System.Diagnostics;

namespace Xsa.Presentation.SaveRecall
{
    // this ViewModel supports Saving only state.
    public class SaveStateViewModel : SaveStateBaseViewModel
    {

		public SaveStateViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
          : base(model, parent, viewLocator, serviceContext)
        {
            if (GetType() == typeof(SaveStateViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            Name.GetFunction = SoftpanelResources.Methods.State;
        }

        protected override RegisterTypeEnum RegisterType { get { return RegisterTypeEnum.State; } }
        protected override SaveRecallKind FileKind { get { return SaveRecallKind.State; } }

        protected override void SaveFile(string fullFileName)
        {
            try
            {
                // The file name is passed by ref, so a name written back by the service appears in
                // the log on failure.
                _saveRecallServiceWpf.SaveStateToFile(ref fullFileName, true);
            }
            catch (Exception e)
            {
                MessageLogger.Instance.PublishException("Error saving " + fullFileName, e, EventLogEntryType.Error);
            }
            Close();
        }
    }
}
