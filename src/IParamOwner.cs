/*
 * A UI dispatch service that also has a read-only flag, a disabled-message supplier, and change,
 * attach and detach notifications.
 */
using System;
using Agilent.SA.InstInterfaces;

namespace Xsa.Presentation
{
    public interface IParamOwner : IUiDispatchService
    {
        bool IsReadOnly { get; set; }
        void NotifyParamChange();

        void NotifyParamAttach();
        void NotifyParamDetach();
        Func<string> DisabledMessageFunc { get; set; }
    }
}
