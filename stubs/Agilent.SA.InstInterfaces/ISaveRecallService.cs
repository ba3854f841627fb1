// Stand-in for the framework's save/recall service: the default folders and the state registers.
using System;
using Agilent.SA.Serialize;

namespace Agilent.SA.InstInterfaces
{
    public interface ISaveRecallService
    {
        string ScreenConfigDefaultDirectory { get; }

        /// <summary>The default folders of an application; null means the current one.</summary>
        string GetStateDefaultDirectory(IApplicationInfo appInfo);
        string GetScreenDefaultDirectory(IApplicationInfo appInfo);
        string GetDataDefaultDirectory(DataContainerType containerType, IApplicationInfo appInfo);
        string GetSequenceDefaultDirectory(IApplicationInfo appInfo);

        /// <summary>When the register was saved, or DateTime.MinValue when it is empty.</summary>
        DateTime GetRegisterSavedDateTime(int register, string suffix);
        bool SaveStateToRegister(int register, string suffix);
        bool RecallStateFromRegister(int register, string suffix);
    }
}
