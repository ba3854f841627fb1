// Stand-in for the instrument's internal source: its settings, in a dictionary that the host fills.
namespace Agilent.SA.InstInterfaces
{
    public class InternalSourceCtrl : IInternalSourceCtrl
    {
        public InternalSourceCtrl(IDataDictionary data)
        {
            Data = data;
        }

        public IDataDictionary Data { get; private set; }
    }
}
