// Stand-in for the instrument's licence handler.
namespace Agilent.SA.LicenseHandlerInterfaces
{
    public interface ILicenseHandler
    {
    }
}
