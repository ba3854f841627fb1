using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>This class is a wrapper of CollectionHardkeyPanelViewModel class to add the set measurement constructor. </summary>
    public class CollectionHardkeyPanelViewModelEx : CollectionHardkeyPanelViewModel
    {


        #region Constructors

        /// <summary>
        /// constructor for the CollectionHardkeyPanelViewModelEx
        /// </summary>
        /// <param name="meas">sets the instance of the IMeasurementEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public CollectionHardkeyPanelViewModelEx(IMeasurementEx meas, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            // The base is given null, so the measurement is held only in this property. A null
            // meas is accepted here and only fails later, when Data is read.
            Measurement = meas;
        }

        /// <summary>
        /// constructor for the CollectionHardkeyPanelViewModelEx
        /// </summary>
        /// <param name="vdata">sets the instance of the IViewDataEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public CollectionHardkeyPanelViewModelEx(IViewDataEx vdata, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            // vdata must not be null, because its Measurement is read at once.
            Measurement = vdata.Measurement;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Not virtual and not called by either constructor, so a subclass must call it itself.
        /// </summary>
        protected void Initialize()
        {
            base.Initialize();
        }

        #endregion Methods

        #region Properties

        protected IMeasurementEx Measurement { get; private set; }
        /// <summary>
        /// Read through Measurement on every access, so it follows the measurement's current
        /// dictionary.
        /// </summary>
        protected IDataDictionary Data { get { return Measurement.DataDictionary; } }

        #endregion Properties
    }
}
