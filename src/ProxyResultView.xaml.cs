/*
 * Code-behind of a framework View whose constructor loads its XAML markup.
 */
using Keysight.XFramework.Controls;

namespace Xsa.Presentation
{
    public partial class ProxyResultView : View
    {
        public ProxyResultView()
        {
            InitializeComponent();
        }
    }
}
