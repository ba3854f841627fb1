using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>This class is a wrapper of MainPanelViewModel class to add the set measurement constructor. </summary>
    public class MainPanelViewModelEx : MainPanelViewModel
    {


        #region Constructors

        /// <summary>
        /// constructor for the MainPanelViewModelEx
        /// </summary>
        /// <param name="meas">sets the instance of the IMeasurementEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public MainPanelViewModelEx(IMeasurementEx meas, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            // The base is given null, and only Measurement is held. ViewData stays null on this
            // path.
            Measurement = meas;
        }

        /// <summary>
        /// constructor for the MainPanelViewModelEx
        /// </summary>
        /// <param name="viewData">sets the instance of the IViewDataEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public MainPanelViewModelEx(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            // ViewData is set first because Measurement is read from it; a null viewData throws
            // here.
            ViewData = viewData;
            Measurement = ViewData.Measurement;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Null when built from a measurement.
        /// </summary>
        protected IViewDataEx ViewData { get; private set; }
        protected IMeasurementEx Measurement { get; private set; }
        /// <summary>
        /// Looked up on every access rather than stored. With a null Measurement, reading Data
        /// throws a NullReferenceException.
        /// </summary>
        protected IDataDictionary Data { get { return Measurement.DataDictionary; } }

        #endregion Properties
    }
}
