/*
 * Supplies an empty settings panel. The view model adds nothing beyond the base setup, which its
 * constructor runs at once. The view only loads its markup and is linked to the view model by the
 * View attribute.
 */
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Agilent.SA.InstInterfaces;
namespace Xsa.Presentation
{
    [View(typeof(BlankSettingsPanelView))]
    class BlankSettingsPanelViewModel : SettingsPanelViewModelEx
    {
        #region Constructor(s)
        public BlankSettingsPanelViewModel(IMeasurementEx meas, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(meas, parent, viewLocator, serviceContext)
        {
            this.Initialize();
        }
        #endregion
        /// <summary>
        /// Use this shared method to store shared code between the constructors.
        /// </summary>
        protected void Initialize()
        {
            base.Initialize();
        }
    }

    public partial class BlankSettingsPanelView : Keysight.XFramework.Controls.View
    {
        public BlankSettingsPanelView()
        {
            InitializeComponent();
        }
    }
}
