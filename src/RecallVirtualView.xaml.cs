/*
 * View model that lets the user pick a file and recall a screen configuration from it.
 * Initialization adds the save/recall panel, a file browser and a balloon text value. Choosing a
 * file closes the view and starts the recall on a background task.
 */
using System.Media;
using System.Windows;
using System.Windows.Controls;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using InstrumentServiceProvider = Agilent.SA.InstInterfaces.InstrumentServiceProvider;

namespace Xsa.Presentation
{
    [View(typeof(RecallVirtualView))]
    internal class RecallVirtualViewVM : SaveRecallVirtualViewVM
    {
        public RecallVirtualViewVM(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
            // Only an exact RecallVirtualViewVM initializes here. A derived type does not get
            // Initialize from this constructor.
            if (GetType() == typeof(RecallVirtualViewVM))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();

            InitializeSaveRecallPanel("VirtualViewSaveRecallPanel",
                "RecallVirtualViewsFromFile",
                () => SoftpanelResources.Methods.RecallFromFile());

            FileBrowser = AddChild<FileBrowserViewModel>("");
            var recallScreenConfigBalloonValue = new LocalStringValue("ScreenConfigBalloon") { Value = SoftpanelResources.RecallScreenConfigBalloon };
            AddValue(recallScreenConfigBalloonValue);
        }

        protected override bool IsSave
        {
            get { return false; }
        }

        /// <summary>
        /// The view is closed before the recall starts. The recall runs only when the service also
        /// implements ISaveRecallServiceWpf; otherwise nothing is recalled.
        /// </summary>
        protected override void RecallFile(string fullFileName)
        {
            Close();
            ISaveRecallService srs = InstrumentServiceProvider.GetService<ISaveRecallService>();
            var srsWpf = srs as ISaveRecallServiceWpf;
            if (srsWpf != null)
            {
                System.Threading.Tasks.Task.Factory.StartNew(() => srsWpf.RecallScreenConfigFromFile(fullFileName));
            }
        }
    }
}
