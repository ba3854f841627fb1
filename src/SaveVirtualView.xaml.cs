using Keysight.XFramework.Controls;

namespace Xsa.Presentation
{
    public partial class SaveVirtualView : View
    {
    }
}
