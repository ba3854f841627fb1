// Stand-in for the instrument's state manager: what was saved last, and the register saves.
using System;
using Agilent.SA.Serialize;

namespace Agilent.SA.InstInterfaces
{
    public interface IStateManager
    {
        /// <summary>Raised with the register number and the suffix (".state", ".trace") after a register was saved.</summary>
        event Action<int, string> RegisterSaved;

        void StoreSavedInfo(DataContainerType containerType, string path, int index);

        void OnRegisterSaved(int register, string suffix);
    }
}
