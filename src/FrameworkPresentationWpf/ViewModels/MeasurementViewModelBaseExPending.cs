using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// Until MeasurementViewModelBaseEx.cs joins the build (the measurement view model has its own issue),
    /// this shell is the measurement ancestor that ResultViewModelEx names. That issue deletes this file.
    /// </summary>
    public class MeasurementViewModelBaseEx : ViewModelBase
    {
        public MeasurementViewModelBaseEx(IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(parent, viewLocator, serviceContext)
        {
        }
    }
}
