/*
 * Resolves services by type for a trace gesture controller; T must be a class.
 */
namespace Xsa.Presentation
{
    public interface ITraceGestureControllerHost
    {
        T GetService<T>() where T : class;
    }
}
