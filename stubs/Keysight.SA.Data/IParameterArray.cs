// Stand-in for the instrument's parameter array: parameters of one kind addressed by index (one per trace, marker, ...).
using System.Collections;

namespace Keysight.SA.Data
{
    public interface IParameterArray : IScpiFactoryObject, IEnumerable
    {
        string Key { get; }
        int Size { get; }
        IParameter this[int index] { get; }
    }
}
