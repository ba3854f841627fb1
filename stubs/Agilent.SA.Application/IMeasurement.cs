// Stand-in for the application's measurement: the application it belongs to, and its sweep, which can
// pause (at an amplitude-correction group break), resume, abort, or abort and start again.
using Keysight.SA.Data;

namespace Agilent.SA.Application
{
    public interface IMeasurement
    {
        IApplication ParentApplication { get; }

        /// <summary>Whether the sweep is paused.</summary>
        IBooleanParameter IsPausing { get; }

        void Resume();
        void Abort();
        void AbortAndRestart();
    }
}
