using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Presentation;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    /// <summary>This class is a wrapper of HardkeyPanelViewModel class. </summary>
    public class HardkeyPanelViewModelEx<T> : HardkeyPanelViewModel<T> where T : IViewDataEx
    {
        #region Constructors

        /// <summary>
        /// constructor for the HardkeyPanelViewModelEx
        /// </summary> 
        /// <param name="viewData">the IViewDataEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public HardkeyPanelViewModelEx(T viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
                    : base(viewData, parent, viewLocator, serviceContext)
        {
            // Unlike the non-generic class, the base receives viewData. Measurement and Data are
            // taken once here, so a null viewData throws and later changes on viewData are not
            // seen.
            Measurement = viewData.Measurement;
            Data = viewData.Data;
        }
        #endregion Constructors

        #region Properties

        protected IMeasurementEx Measurement { get; private set; }
        protected IDataDictionary Data { get; private set; }
        #endregion Properties
    }
}
