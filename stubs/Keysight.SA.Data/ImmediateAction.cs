// Stand-in for the instrument's immediate action: a command that runs a callback.
using System;

namespace Keysight.SA.Data
{
    public class ImmediateAction
    {
        public ImmediateAction(Delegate callback, string key = null)
        {
            CallbackDelegate = callback;
            Key = key;
        }

        public string Key { get; private set; }

        public Delegate CallbackDelegate { get; private set; }
    }
}
