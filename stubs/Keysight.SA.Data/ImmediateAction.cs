// Stand-in for the instrument's immediate action: a command that runs a callback.
using System;

namespace Keysight.SA.Data
{
    public class ImmediateAction
    {
        public ImmediateAction(Delegate callback)
        {
            CallbackDelegate = callback;
        }

        public Delegate CallbackDelegate { get; private set; }
    }
}
