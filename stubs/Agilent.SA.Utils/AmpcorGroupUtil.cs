// Stand-in for the instrument's amplitude-correction group helper. At a group break the sweep pauses,
// and the user is asked, through the instrument's prompt (the host's IPromptService), whether to resume the
// sweep (true) or turn the break off (false).
using Agilent.SA.InstInterfaces;

namespace Agilent.SA.Utils
{
    public static class AmpcorGroupUtil
    {
        public static bool PromptBreakMessage(IDataDictionary data, string resumeText, string turnOffText)
        {
            return InstrumentServiceProvider.GetService<IPromptService>().Ask("Amplitude correction group break: the sweep is paused.", resumeText, turnOffText);
        }
    }
}
