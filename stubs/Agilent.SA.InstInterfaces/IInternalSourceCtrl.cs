// Stand-in for the instrument's internal source, present when the instrument has one: its settings, which a
// source waveform (sequence) file holds.
namespace Agilent.SA.InstInterfaces
{
    public interface IInternalSourceCtrl
    {
        IDataDictionary Data { get; }
    }
}
