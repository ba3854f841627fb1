// Stand-in for the instrument's licensed register counts. Named registers need a licence, which cannot be had here.
namespace XSA.Core
{
    public class LicensedRegisterCountInfo
    {
        public static bool StateNamedRegistersSupported
        {
            get { return false; }
        }

        public static bool TraceNamedRegistersSupported
        {
            get { return false; }
        }

        public int StateRegisterGuiCount
        {
            get { return 6; }
        }

        public int TraceRegisterGuiCount
        {
            get { return 16; }
        }
    }
}
