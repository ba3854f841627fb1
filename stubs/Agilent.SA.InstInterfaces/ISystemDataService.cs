// Stand-in for the instrument's system data: the system-wide parameters (DisplayEnable, Locale, ...).
namespace Agilent.SA.InstInterfaces
{
    public interface ISystemDataService
    {
        IDataDictionary DataDictionary { get; }

        /// <summary>The system item under the key, or null.</summary>
        object this[string key] { get; }
    }
}
