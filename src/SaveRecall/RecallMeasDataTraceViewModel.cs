using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System;
using System.Diagnostics;
using IConvertible = System.IConvertible;
using IComparable = System.IComparable;
using IFormattable = System.IFormattable;
using Keysight.SA.Data;

namespace Xsa.Presentation.SaveRecall
{
     /// <summary>
     /// View model for recall trace data
     /// </summary>
    public class RecallMeasDataTraceViewModel : RecallMeasurementDataViewModel
    {
        /// <summary>
        /// Creates a RecallMeasDataTraceViewModel
        /// </summary>
        /// <param name="model">IViewDataEx</param>
        /// <param name="parent">IViewModel</param>
        /// <param name="viewlocator">ViewLocator</param>
        /// <param name="serviceContext">ServiceContext</param>
        public RecallMeasDataTraceViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
            // Only the most-derived type runs Initialize, so setup happens once, after all
            // constructors.
            if (GetType() == typeof(RecallMeasDataTraceViewModel))
            {
                Initialize();
            }
        }

        /// <summary>
        /// Initialize 
        /// </summary>
        public void Initialize()
        {
            // This runs the whole chain: RecallMeasurementDataViewModel, then
            // RecallBaseMeasDataViewModel and its base.
            base.Initialize();
        }

        /// <summary>
        /// Implements the constructor for the DataTypeDefinition
        /// </summary>
        protected override void InitializeDataTypeDefinition()
        {
            // The entry is given the shared trace manager, so it works from the same trace
            // selection the view model uses.
            AddDataTypeEntry(new RecallTraceDataTypeEntry(TraceViewDataManager, false));
            DefaultDataType = MeasurementDataType.Trace;                 
		}
    }
}
