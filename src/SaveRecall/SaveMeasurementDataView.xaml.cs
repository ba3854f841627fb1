using Keysight.XFramework.Controls;

namespace Xsa.Presentation.SaveRecall
{
    public partial class SaveMeasurementDataView : View
    {
    }
}
