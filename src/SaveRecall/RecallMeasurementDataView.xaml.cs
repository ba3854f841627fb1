using Keysight.XFramework.Controls;

namespace Xsa.Presentation.SaveRecall
{
    public partial class RecallMeasurementDataView : View
    {
    }
}
