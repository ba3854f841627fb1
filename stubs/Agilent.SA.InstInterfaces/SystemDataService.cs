// Stand-in for the instrument's system data, over a dictionary that the host fills.
namespace Agilent.SA.InstInterfaces
{
    public class SystemDataService : ISystemDataService
    {
        public SystemDataService(IDataDictionary dataDictionary)
        {
            DataDictionary = dataDictionary;
        }

        public IDataDictionary DataDictionary { get; private set; }

        public object this[string key]
        {
            get { return DataDictionary.SafeGet<object>(key); }
        }
    }
}
