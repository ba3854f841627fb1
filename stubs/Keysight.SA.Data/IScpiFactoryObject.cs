// Stand-in for the instrument's remotely addressable object: it can be enabled or disabled.
using System;

namespace Keysight.SA.Data
{
    public interface IScpiFactoryObject
    {
        event EventHandler EnabledChanged;
    }
}
