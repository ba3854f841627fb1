// Stand-in for the instrument's run-time diagnostics: code markers and timings, by debug switch.
namespace Agilent.SA.InstInterfaces
{
    public enum DiagRuntimeCategory
    {
        UI
    }

    public class DiagDebugSwitch
    {
        public bool TraceWarning { get; set; }
        public bool TraceVerbose { get; set; }
    }

    public interface IDiagRuntimeData
    {
        DiagDebugSwitch DebugSwitch { get; }

        void AddCodeMarker(DiagRuntimeCategory category, string functionName, string message);
        void AddElapsedMs(DiagRuntimeCategory category, string functionName, double milliseconds);
    }
}
