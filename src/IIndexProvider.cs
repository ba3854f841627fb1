/*
 * Exposes a single active index that callers can read and write.
 */
namespace Xsa.Presentation
{
    public interface IIndexProvider
    {
        int ActiveIndex { get; set; }
    }
}
