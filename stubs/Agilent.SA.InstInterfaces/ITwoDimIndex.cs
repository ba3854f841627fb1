// Stand-in for the framework's two-dimensional index (which list, which element).
namespace Agilent.SA.InstInterfaces
{
    public interface ITwoDimIndex
    {
        int Primary { get; }
        int Secondary { get; }
    }
}
