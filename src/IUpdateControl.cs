/*
 * Exposes a single settable flag that stops updates.
 */
namespace Xsa.Presentation
{
    public interface IUpdateControl
    {
        bool StopUpdate { get; set; }
    }
}
