// Stand-in for the framework's trace choice of a recall: into one trace, or each trace into its own.
namespace Keysight.XFramework.Common
{
    public enum TraceWOAll
    {
        Trace1,
        Trace2,
        Trace3,
        Trace4,
        Trace5,
        Trace6,
        Traces_Only,
        Invalid
    }
}
