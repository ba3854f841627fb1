// Stand-in for the framework's wait for the UI actions queued so far.
namespace Agilent.SA.InstInterfaces
{
    public interface IPriorUiActionsComplete
    {
        bool WaitForPriorUiActions(int timeout);
    }
}
