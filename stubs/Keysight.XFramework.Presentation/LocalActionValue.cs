// Stand-in for the framework's local action value: a button of the view layer that runs its Action
// when pressed, unless it is read-only; its tool tip may be computed.
using System;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class LocalActionValue : LocalValue<object>, IActionViewValue, IViewValue
    {
        private Func<string> _toolTipFunc;

        public LocalActionValue(string name)
            : base(name)
        {
        }

        public Action Action { get; set; }

        public Func<string> ToolTipFunc
        {
            get { return _toolTipFunc; }
            set
            {
                _toolTipFunc = value;
                OnMetadataChanged();
            }
        }

        public new string ToolTip
        {
            get { return _toolTipFunc != null ? _toolTipFunc() : base.ToolTip; }
        }

        public void Invoke()
        {
            if (!IsReadOnly && Action != null)
                Action();
        }
    }
}
