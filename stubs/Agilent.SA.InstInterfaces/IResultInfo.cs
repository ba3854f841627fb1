// Stand-in for the instrument's description of a result (a window) of a view.
namespace Agilent.SA.InstInterfaces
{
    public interface IResultInfo
    {
        string Name { get; }
        string Label { get; }
        int Number { get; }
    }
}
