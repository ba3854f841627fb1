// Stand-in for the instrument's diagnostic trace switch (off unless configured).
using System.Diagnostics;

namespace Agilent.SA.Utils
{
    public class DiagTraceSwitch : TraceSwitch
    {
        public DiagTraceSwitch(string displayName, string description)
            : base(displayName, description)
        {
        }
    }
}
