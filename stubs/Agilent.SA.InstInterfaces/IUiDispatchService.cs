// Stand-in for the framework's dispatch service: runs an action on the UI thread of its owner.
using System;

namespace Agilent.SA.InstInterfaces
{
    public interface IUiDispatchService
    {
        void ConditionalDispatch(Action action);
    }
}
