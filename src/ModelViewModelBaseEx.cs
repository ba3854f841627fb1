using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary> The ModelViewModelBaseEx widget just an enclosure to hold the main ModelViewModel for the measurement.
    /// </summary>
    public class ModelViewModelBaseEx : ModelViewModelBase
    {
        /// <summary>
        /// constructor for the ModelViewModelBaseEx
        /// </summary>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this object.</param>
        /// <param name="context">sets ServiceContext object.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public ModelViewModelBaseEx(IMeasurementEx meas, IViewModel parent, Locator viewLocator, ServiceContext context)
            : base(null, parent, viewLocator, context)
        {
            Measurement = meas;
            // Unlike the panel wrappers, the dictionary is read at construction. A null meas
            // throws here, and Data keeps this dictionary even if the measurement later returns
            // another.
            Data = meas.DataDictionary;
        }

        public IMeasurementEx Measurement { get; private set; }
        public IDataDictionary Data { get; private set; }
    }

}
