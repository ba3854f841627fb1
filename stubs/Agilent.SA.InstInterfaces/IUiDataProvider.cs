// Stand-in for the framework's data provider: a datum (a dictionary, an index) that announces its changes.
namespace Agilent.SA.InstInterfaces
{
    public interface IUiDataProvider<T> : IUiInstigator
    {
        T Data { get; }
    }
}
