// Stand-in for the instrument's catalog entry of an application (mode).
namespace Agilent.SA.InstInterfaces
{
    public interface IApplicationInfo
    {
        string ScpiName { get; }
        string Name { get; }
        string Label { get; }
        string ViewAssemblyNameWpf { get; }
        string ViewImplementorWpf { get; }
        bool BuiltIn { get; }
        bool AvailableInCurrentUI { get; }
        bool Enabled { get; }
        int Order { get; }
    }
}
