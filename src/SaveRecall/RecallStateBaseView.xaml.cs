using Agilent.SA.InstInterfaces;
using System.Windows.Controls;
using Keysight.XFramework.Controls;
using Keysight.XFramework.Common;

namespace Xsa.Presentation.SaveRecall
{
	public partial class RecallStateBaseView : View
    {
    }
}
