using System;
using System.Globalization;
using Microsoft.Win32;

namespace Xsa.InstConfiguration
{
    /// <summary>
    /// Reads the instrument's configuration values from the Windows registry. Where there is no
    /// registry, or the value is missing or not of the asked type, no value is found.
    /// </summary>
    public static class RegHelper
    {
        private const string BasePath = @"SOFTWARE\Xsa\";

        public static bool TryGetKeyValue<T>(RegistryKeys key, string valueName, out T value)
        {
            value = default(T);
            if (!OperatingSystem.IsWindows())
            {
                return false;
            }

            object raw;
            using (var registryKey = Registry.LocalMachine.OpenSubKey(BasePath + key))
            {
                // A missing subkey yields null, which is reported as no value.
                raw = registryKey?.GetValue(valueName);
            }
            if (raw == null)
            {
                return false;
            }

            try
            {
                // InvariantCulture makes string values parse alike under any locale; a T that is
                // not IConvertible, such as an enum, gives InvalidCastException and so false.
                value = (T)Convert.ChangeType(raw, typeof(T), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                return false;
            }
        }
    }
}
