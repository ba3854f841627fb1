/*
 * Offers stop and start calls for a measurement view model's updates.
 */
namespace Xsa.Presentation
{
    public interface IMeasurementViewModel
    {
        void StopUpdate();
        void StartUpdate();
    }
}
