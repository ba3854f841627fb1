/*
 * Shows whichever result view model SelectFunc currently picks, publishing it through a
 * "ViewModelValue" entry for ProxyResultView.
 */
using System;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    [View(typeof(ProxyResultView))]
    public class ProxyResultViewModel : ResultViewModelEx
    {
        public ProxyResultViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
                    : base(viewData, parent, viewLocator, serviceContext)
        {
            Initialize();
            AddValue(new ViewModelValue<ResultViewModel>("ViewModelValue"));
        }

        public Func<ResultViewModel> SelectFunc { get; set; }

        public void UpdateViewModel()
        {
            var vmLocal = SelectFunc?.Invoke();
            // A selected model without a "WindowTitle" value is still published, just without the
            // title and result-number rebinding.
            if (vmLocal != null && vmLocal.Values.ContainsKey("WindowTitle"))
            {
                vmLocal.ResultNumber = ResultNumber;
                if (vmLocal.Values["WindowTitle"] is LocalLabel localLabel)
                {
                    // The chosen model's title label is rebound to this proxy's window title, so
                    // it shows the proxy's name.
                    localLabel.LabelFunc = () => GetWindowTitle(Name.GetFunction);
                    localLabel.RefreshMetadata();
                }
            }

            // A null selection, including a missing SelectFunc, clears the published value.
            ViewModelValue.Value = vmLocal;
        }

        public ViewModelValue<ResultViewModel> ViewModelValue => (ViewModelValue<ResultViewModel>)Values["ViewModelValue"];
    }
}
