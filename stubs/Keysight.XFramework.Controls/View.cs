// Stand-in for the framework's view: the WPF control that shows a view model.
using System.Windows.Controls;

namespace Keysight.XFramework.Controls
{
    public class View : UserControl
    {
    }
}
