// Stand-in for the framework's scroll viewer of a page's content.
using System.Windows.Controls;

namespace Keysight.XFramework.Controls
{
    public class XScrollViewer : ScrollViewer
    {
    }
}
