/*
 * Builds the recall dialog's base, and its constructor runs Initialize only when the object is
 * exactly this type, so derived dialogs skip that call here.
 */
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// Base of the recall dialog.
	/// </summary>
	public class RecallBaseViewModel : SaveRecallDialogBaseViewModel
	{
		public RecallBaseViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
			: base(viewData, parent, viewLocator, serviceContext)
		{
			if (GetType() == typeof(RecallBaseViewModel))
			{
				Initialize();
			}
		}
	}
}
