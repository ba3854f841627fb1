// Stand-in for the framework's choice of a choice view value, with its enabled state.
namespace Keysight.XFramework.Common
{
    public class EnumMemberInfo
    {
        public EnumMemberInfo(object value, bool isVisible, bool isEnabled, string disabledMessage = "")
        {
            Value = value;
            IsVisible = isVisible;
            IsEnabled = isEnabled;
            DisabledMessage = disabledMessage;
        }

        public object Value { get; private set; }
        public bool IsVisible { get; set; }
        public bool IsEnabled { get; set; }
        public string DisabledMessage { get; set; }

        public override string ToString()
        {
            return string.Format("{0}{1}", Value, IsEnabled ? "" : " (disabled)");
        }
    }
}
