// Stand-in for the application's measurement, as an undoable action names it.
namespace Agilent.SA.Application
{
    public interface IMeasurement
    {
    }
}
