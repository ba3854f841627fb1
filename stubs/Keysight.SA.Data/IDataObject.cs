// Stand-in for the instrument's data object: anything whose value changes are published.
using System;

namespace Keysight.SA.Data
{
    public interface IDataObject
    {
        event EventHandler AfterValueChanged;
    }
}
