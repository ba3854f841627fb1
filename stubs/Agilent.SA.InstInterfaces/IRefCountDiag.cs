// Stand-in for the framework's attach-count diagnostic.
namespace Agilent.SA.InstInterfaces
{
    public interface IRefCountDiag
    {
        int RefCount { get; }
    }
}
