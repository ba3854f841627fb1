using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>This class is a wrapper of CollectionHardkeyPanelViewModelT class. </summary>
    public class CollectionHardkeyPanelViewModelEx<T> : CollectionHardkeyPanelViewModel<T> where T : IViewDataEx
    {
        #region Constructors

        /// <summary>
        /// constructor for the CollectionHardkeyPanelViewModelEx
        /// </summary>
        /// <param name="viewData">the IViewDataEx object</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public CollectionHardkeyPanelViewModelEx(T viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
            // Unlike the non-generic class, the base receives viewData. Both values are copied
            // once here, so a null viewData throws, and later changes to viewData's Measurement or
            // Data are not seen.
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
