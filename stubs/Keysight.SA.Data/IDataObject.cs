// Stand-in for the instrument's data object: anything with a value whose changes are published.
using System;

namespace Keysight.SA.Data
{
    public interface IDataObject
    {
        object Value { get; set; }

        event EventHandler AfterValueChanged;
    }
}
