/*
 * Shows an empty result window: the view model labels its window title and name with the no-data
 * resource text, and the paired view only loads its markup.
 */
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Agilent.SA.Application.ResourceCatalog;


namespace Xsa.Presentation
{
    [View(typeof(BlankResultView))]
	public class BlankResultViewModel : ResultViewModelEx
	{
		#region Constructor

		public BlankResultViewModel(IViewDataEx viewData, IViewModel parent, Locator locator, ServiceContext serviceContext)
			: base(viewData, parent, locator, serviceContext)
		
		{
			// The exact-type check keeps a derived view model from running this setup during base
			// construction.
			if (this.GetType() == typeof(BlankResultViewModel))
			{
				this.Initialize();
			}
		}
		#endregion

		#region Private Methods

		private void Initialize()
		{
			//	BlankResultViewModel defined values.

			base.Initialize();

			(this.WindowTitle as ValueMetadataBase).LabelFunc = () => { return base.GetWindowTitle(SoftpanelResources.NoData); };

			this.Name.Value = SoftpanelResources.NoData;
		}

		#endregion Private Methods
	}

	public partial class BlankResultView : Keysight.XFramework.Controls.View
	{
		public BlankResultView()
		{
			InitializeComponent();
		}
	}
}
