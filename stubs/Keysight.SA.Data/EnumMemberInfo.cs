// Stand-in for the instrument's enum member: one choice of an enum parameter with its enabled state.
using System;

namespace Keysight.SA.Data
{
    public class EnumMemberInfo
    {
        private bool _enabled;

        public EnumMemberInfo(object enumValue, bool enabled = true, string disabledErrorMessage = null)
        {
            EnumValue = enumValue;
            _enabled = enabled;
            DisabledErrorMessage = disabledErrorMessage;
        }

        public object EnumValue { get; private set; }

        public string DisplayName
        {
            get { return Convert.ToString(EnumValue); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                EnabledChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string DisabledErrorMessage { get; set; }

        public event EventHandler EnabledChanged;
    }
}
