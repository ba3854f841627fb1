// Stand-in for the instrument's save/recall classification of a parameter: which stores keep its value.
using System;

namespace Keysight.SA.Data
{
    [Flags]
    public enum SaveRecallType
    {
        None = 0,
        State = 0x1,
        Setting = 0x2,
        Register = 0x4,
        LocalPersistent = 0x08000000
    }
}
