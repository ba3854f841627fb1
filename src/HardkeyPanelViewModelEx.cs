using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System.Windows;

namespace Xsa.Presentation
{
    /// <summary>This class is a wrapper of HardkeyPanelViewModel class to add the set measurement constructor. </summary>
    public class HardkeyPanelViewModelEx : HardkeyPanelViewModel
    {
        #region Constants

        public const string KeyMap = "KeyMap";

        #endregion Constants

        #region Properties

        protected IMeasurementEx Measurement { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// constructor for the HardkeyPanelViewModelEx
        /// </summary>
        /// <param name="meas">sets the instance of the IMeasurementEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="locator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public HardkeyPanelViewModelEx(IMeasurementEx meas, IViewModel parent, Locator locator, ServiceContext serviceContext)
            : base(null, parent, locator, serviceContext)
        {
            // The base is given null, and ViewData stays null on this path. Code that uses
            // ViewData must allow for a panel built from a measurement.
            Measurement = meas;
        }

        /// <summary>
        /// constructor for the HardkeyPanelViewModelEx
        /// </summary>
        /// <param name="vdata">sets the instance of the IViewDataEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public HardkeyPanelViewModelEx(IViewDataEx vdata, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            // vdata must not be null, because it is dereferenced before ViewData is set.
            Measurement = vdata.Measurement;
            this.ViewData = vdata;
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Not virtual and not called by the constructors. BlankHardkeyPanelViewModel hides it with
        /// its own Initialize and calls that from its constructor.
        /// </summary>
        protected void Initialize()
        {
            base.Initialize();
        }

        #endregion Methods
        #region Properties

        /// <summary>
        /// Set only by the IViewDataEx constructor.
        /// </summary>
        public IViewDataEx ViewData { get; private set; }

        #endregion Properties
    }
}
