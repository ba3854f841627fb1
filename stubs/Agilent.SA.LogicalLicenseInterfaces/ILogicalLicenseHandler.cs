// Stand-in for the instrument's logical licence handler: the licence state of an application.
namespace Agilent.SA.LogicalLicenseInterfaces
{
    public interface ILogicalLicenseHandler
    {
        ILogicalLicenseInfo GetLicenseInfo(string appName);
    }
}
