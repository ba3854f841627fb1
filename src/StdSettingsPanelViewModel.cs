using Keysight.SA.Data;
using Keysight.XFramework.Controls;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Xsa.Presentation
{
    /// <summary>
    /// A base class for almost all atomic settings panels. 
    /// A page is basically a set of controls that are populated
    /// in the bottom area of a dialog.
    /// </summary>
    public class StdSettingsPanelViewModel<T> : SettingsPanelViewModelEx where T : View
    {
        private readonly Type _viewType;

        public StdSettingsPanelViewModel(IViewDataEx viewData, IViewModel parent, Locator locator, ServiceContext serviceContext):
            base(viewData, parent, locator, serviceContext)
        {
            // This is assigned before Initialize, so ViewType already returns T while Initialize
            // runs.
            _viewType = typeof(T);
            // Derived panels skip this so they can finish their own setup and then call Initialize
            // themselves.
            if (GetType() == typeof(StdSettingsPanelViewModel<T>))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();
            ValueUtils.AddValuesByName(this, ViewData, null, null);
        }

        protected override Type ViewType => _viewType;
    }
}
