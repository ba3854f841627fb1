// Stand-in for the instrument's parameter: a keyed value with its text form, enabled state and change events.
using System;

namespace Keysight.SA.Data
{
    public interface IParameter : IDataObject, IScpiFactoryObject
    {
        string Key { get; set; }
        string FormattedValue { get; set; }
        bool Enabled { get; set; }
        string DisabledErrorMessage { get; }
        SaveRecallType SaveRecallType { get; set; }

        event EventHandler ValueChanged;
    }
}
