// Stand-in for the instrument's licence state of an application.
namespace Agilent.SA.LogicalLicenseInterfaces
{
    public interface ILogicalLicenseInfo
    {
        bool State { get; }
    }
}
