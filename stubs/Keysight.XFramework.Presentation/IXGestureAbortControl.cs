// Stand-in for the framework's way to abort a gesture source's gesture in progress.
using System;

namespace Keysight.XFramework.Presentation
{
    public interface IXGestureAbortControl
    {
        Action ForceAbortGestureAction { get; }
    }
}
