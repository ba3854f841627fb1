using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System;
using System.Windows;

namespace Xsa.Presentation
{
    /// <summary>This class is a wrapper of HardkeyPanelViewModel class to add the set measurement constructor. </summary>
    public class BlankHardkeyPanelViewModel : HardkeyPanelViewModelEx
    {
        /// <summary>
        /// constructor for the HardkeyPanelViewModelEx
        /// </summary>
        /// <param name="meas">sets the instance of the IMeasurementEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public BlankHardkeyPanelViewModel(IMeasurementEx meas, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, Func<string> nameFunc = null)
            : base(meas, parent, viewLocator, serviceContext)
        {
            // Runs the Initialize declared in this class, which calls the base version. It runs
            // before the name is set, so a supplied nameFunc is assigned last.
            Initialize();
            // With no nameFunc, Name keeps whatever getter it already had.
            if (nameFunc != null)
            {
                Name.GetFunction = nameFunc;
            }
        }
        protected new void Initialize()
        {
            base.Initialize();
        }
    }
}
