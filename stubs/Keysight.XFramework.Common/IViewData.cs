// Stand-in for the framework's view data: the values that a measurement offers its views.
using System.ComponentModel;
using Keysight.XFramework.Common.Transactions;

namespace Keysight.XFramework.Common
{
    public interface IViewData
    {
        IViewValueCollection Values { get; }

        IViewValueCollection Settings { get; }

        event PropertyChangedEventHandler ModelChanged;

        Transaction BeginEdit(string description = null);

        Transaction BeginRead();
    }
}
