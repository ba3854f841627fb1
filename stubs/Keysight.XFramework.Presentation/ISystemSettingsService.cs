// Stand-in for the framework's system settings: named values kept across sessions, with a change event.
using System;

namespace Keysight.XFramework.Presentation
{
    public interface ISystemSettingsService
    {
        T GetSetting<T>(string name, T defaultValue);
        void SetSetting<T>(string name, T value);

        /// <summary>Raised with the setting's name after it was set.</summary>
        event Action<string> Changed;
    }
}
