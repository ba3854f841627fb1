// Stand-in for the framework's system settings, kept in memory.
using System;
using System.Collections.Concurrent;

namespace Keysight.XFramework.Presentation
{
    public class SystemSettingsService : ISystemSettingsService
    {
        private readonly ConcurrentDictionary<string, object> _settings = new ConcurrentDictionary<string, object>();

        public event Action<string> Changed;

        public T GetSetting<T>(string name, T defaultValue)
        {
            object value;
            return _settings.TryGetValue(name, out value) && value is T ? (T)value : defaultValue;
        }

        public void SetSetting<T>(string name, T value)
        {
            _settings[name] = value;
            Changed?.Invoke(name);
        }
    }
}
