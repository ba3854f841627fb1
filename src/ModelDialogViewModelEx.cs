/*
 * Lets a model dialog view model be built from a measurement: the base gets null as its first
 * argument, and the measurement and its data dictionary are exposed here instead.
 */
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    internal class ModelDialogViewModelEx : ModelDialogViewModel
    {
        public ModelDialogViewModelEx(IMeasurementEx meas, IViewModel parent, Locator viewLocator, ServiceContext context)
            : base(null, parent, viewLocator, context)
        {
            Measurement = meas;
        }
        public IMeasurementEx Measurement { get; private set; }

        /// <summary>
        /// Read on each access, so it throws if the constructor received a null measurement.
        /// </summary>
        public IDataDictionary Data { get { return Measurement.DataDictionary; } }
    }
}
