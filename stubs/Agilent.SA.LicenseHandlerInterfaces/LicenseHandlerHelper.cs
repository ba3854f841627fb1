// Stand-in for the instrument's licence handler access. No licence can be had here: the handler refuses every licence.
using Agilent.SA.LogicalLicenseInterfaces;

namespace Agilent.SA.LicenseHandlerInterfaces
{
    public static class LicenseHandlerHelper
    {
        private static readonly RefusingLicenseHandler _handler = new RefusingLicenseHandler();

        public static ILicenseHandler GetLicenseHandler()
        {
            return _handler;
        }

        private class RefusingLicenseHandler : ILicenseHandler, ILogicalLicenseHandler
        {
            public ILogicalLicenseInfo GetLicenseInfo(string appName)
            {
                return new RefusedLicenseInfo();
            }
        }

        private class RefusedLicenseInfo : ILogicalLicenseInfo
        {
            public bool State
            {
                get { return false; }
            }
        }
    }
}
