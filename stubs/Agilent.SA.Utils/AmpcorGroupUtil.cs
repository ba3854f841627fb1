// Stand-in for the instrument's amplitude-correction group helper. At a group break the instrument asks the
// user, in a host window, whether to resume the sweep (true) or turn the break off (false); there is no host
// window here, so this plain stand-in always answers Resume.
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.Utils
{
    public static class AmpcorGroupUtil
    {
        public static bool PromptBreakMessage(IDataDictionary data, string resumeText, string turnOffText)
        {
            return true;
        }
    }
}
