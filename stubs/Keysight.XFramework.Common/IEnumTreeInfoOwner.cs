// Stand-in for the framework's holder of a choice tree's layout information.
namespace Keysight.XFramework.Common
{
    public interface IEnumTreeInfoOwner
    {
        object TreeInfo { get; set; }
    }
}
