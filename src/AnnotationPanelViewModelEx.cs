/*
 * Wraps the framework annotation panel view model so that it holds a measurement, its data
 * dictionary and, when built from view data, that view data. Both constructors pass null as the
 * first base argument and fill these properties themselves. The generic subclass only narrows the
 * view data type its constructor accepts.
 */
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Agilent.SA.InstInterfaces;

namespace Xsa.Presentation
{
    public class AnnotationPanelViewModelEx : AnnotationPanelViewModel
    {
        public AnnotationPanelViewModelEx(IMeasurementEx meas, IViewModel parent, Locator viewLocator,
            ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            Measurement = meas;
            // The data dictionary is read from the measurement here, so meas must be non-null.
            Data = Measurement.DataDictionary;
        }

        public AnnotationPanelViewModelEx(IViewDataEx viewData, IViewModel parent, Locator viewLocator,
            ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            // With null view data, ViewData, Measurement and Data all stay null.
            if (viewData != null)
            {
                // At present, if this class is used independently of xaml control as a datacontext,
                // the measurement needs to be already initialized previous to the construction of this class.
                ViewData = viewData as ViewData;
                Measurement = ViewData.Measurement;
                Data = ViewData.Data;
            }
        }

        protected IViewDataEx ViewData { get; private set; }

        public IMeasurementEx Measurement { get; private set; }

        protected IDataDictionary Data { get; private set; }
    }

    public class AnnotationPanelViewModelEx<T> : AnnotationPanelViewModelEx where T : IViewDataEx
    {
        public AnnotationPanelViewModelEx(T viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            :
                base(viewData, parent, viewLocator, serviceContext)
        {
        }
    }
}
