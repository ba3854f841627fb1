// Stand-in for the framework's result view model: one window of a result set, with its window number
// and its window title ("<number>  <title>"; the title alone when it has no number).
using System;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class ResultViewModel : UndockablePaneViewModel
    {
        private int _resultNumber;

        public ResultViewModel(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
        }

        public int ResultNumber
        {
            get { return _resultNumber; }
            set
            {
                _resultNumber = value;
                NotifyOfPropertyChange(() => ResultNumber);
                WindowTitle?.RefreshMetadata();
            }
        }

        public LocalLabel WindowTitle
        {
            get { return Values["WindowTitle"] as LocalLabel; }
        }

        protected new void Initialize()
        {
            base.Initialize();
            AddValue(new LocalLabel("WindowTitle") { LabelFunc = () => GetWindowTitle(Name.Value) });
        }

        protected string GetWindowTitle(string title)
        {
            return ResultNumber > 0 ? string.Format("{0}  {1}", ResultNumber, title) : title;
        }

        protected string GetWindowTitle(Func<string> titleFunc)
        {
            return GetWindowTitle(titleFunc != null ? titleFunc() : Name.Value);
        }
    }
}
