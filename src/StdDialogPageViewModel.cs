using Keysight.SA.Data;
using Keysight.XFramework.Controls;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Xsa.Presentation
{
    /// <summary>
    /// A base class for almost all atomic settings pages. 
    /// A page is basically a set of controls or other attributes
    /// that a view will use to populate the 3 main sections of a diaog, the side, the bottom,
    /// and the main area of the dialog.  This pagevmodel is for atomic displays, and
    /// will usually be just be a single group of controls for a single instrument setting.
    /// 
    /// You must specify the View when you construct this object by specifying the view as
    /// the type of this class.
    /// </summary>
    public sealed class StdDialogPageViewModel<T> : DialogPageViewModelEx where T : View
    {
        private readonly Type _viewType;

        public StdDialogPageViewModel(IViewDataEx viewData, IViewModel parent, Locator locator, ServiceContext serviceContext) :
            base(viewData, parent, locator, serviceContext)
        {
            // The view is chosen by the type argument alone, so every page of a given T shares one
            // view type.
            _viewType = typeof(T);
            // The class is sealed, so Initialize runs unconditionally and before the viewData
            // values are added by name.
            Initialize();
            ValueUtils.AddValuesByName(this, viewData, null, null);
        }

        protected override Type ViewType => _viewType;
    }
}
