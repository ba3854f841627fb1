// Stand-in for the framework's trace choice of a save: one trace, all traces, or the state with all trace data.
namespace Keysight.XFramework.Common
{
    public enum TraceWAll
    {
        Trace1,
        Trace2,
        Trace3,
        Trace4,
        Trace5,
        Trace6,
        IQAll,
        State_TracesWithAllData,
        Invalid,
        All
    }
}
