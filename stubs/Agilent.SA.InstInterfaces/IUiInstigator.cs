// Stand-in for the framework's change source: handlers are attached with the dispatcher to call them through.
using System;

namespace Agilent.SA.InstInterfaces
{
    public interface IUiInstigator
    {
        void Attach(EventHandler handler, IUiDispatchService dispatcher = null);
        void Detach(EventHandler handler);
    }
}
