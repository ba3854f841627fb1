/*
 * Builds the save-dialog view models for measurement data: an abstract base that sets up the save
 * panel and maps the selected data type to a file kind, a variant that offers one measurement
 * result, and a variant that offers a trace plus that result. Each constructor calls Initialize
 * only when its own class is the runtime type. As a result, the setup chain runs once, after the
 * most-derived constructor has stored its indexes.
 */
using System;

using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Serialize;
using Agilent.SA.Types;
using Agilent.SA.Utils;

using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.SaveRecall
{
    [View(typeof(SaveMeasurementDataView))]
    public abstract class SaveMeasurementDataViewModel : SaveBaseMeasDataViewModel<MeasurementDataType>
    {
        public SaveMeasurementDataViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(model, parent, viewLocator, serviceContext)
        {
            // Subclasses make this same check after setting their own fields, so the Initialize
            // chain runs from the most-derived constructor only.
            if (GetType() == typeof(SaveMeasurementDataViewModel))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();

            // Base setup runs first; then the panel gets its panel name, its save-to-file name and
            // the Save As slider label.
            InitializeSaveRecallPanel("SaveMeasDataSaveRecallPanel", "SaveMeasDataSaveToFile", SoftpanelResources.Methods.SaveAs_Slider);
        }

        protected override SaveRecallKind FileKind
        {
            // The file kind follows whichever data type is selected at the moment of reading, so
            // switching between Trace and MeasResults changes it.
            get { return SaveRecallUtils.ToSaveRecallKind(SelectedDataType); }
        }

        protected override string DataTypeSettingName
        {
            get
            {
                // This is the name under which the data-type choice is registered;
                // DataTypeSettingLabelFunc below supplies its label.
                return "AvailableDataTypes";
            }
        }
        protected override Func<string> DataTypeSettingLabelFunc
        {
            get
            {
                return SoftpanelResources.Methods.DataType;
            }
        }
    }

    public class SaveSingleMeasurementResultViewModel : SaveMeasurementDataViewModel
    {
        protected int MeasResultIndex { get; set; }

        public SaveSingleMeasurementResultViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, int measResultIndex = 0)
            : base(model, parent, viewLocator, serviceContext)
        {
            // The index is stored before the runtime-type check, so anything Initialize builds
            // uses the caller's index (0 by default).
            MeasResultIndex = measResultIndex;

            if (GetType() == typeof(SaveSingleMeasurementResultViewModel))
            {
                Initialize();
            }
        }

        /// <summary>
        /// Hides the base's protected Initialize and only forwards to it, which makes the same
        /// setup callable publicly.
        /// </summary>
        public void Initialize()
        {
            base.Initialize();
        }

        protected override ISaveRecallSelectionViewDataManager<TraceWAll> CreateTraceViewDataManager(
            string traceValueName,
            Func<string> traceLabelFunc)
        {
            // Zero trace entries are offered because this variant saves only a measurement result;
            // the trace-plus subclass asks for one.
            return new SaveTraceViewDataManager(ViewData, Data, AddValue, traceValueName, traceLabelFunc) { NumberOfEntries = 0 };
        }

        protected override void InitializeDataTypeDefinition()
        {
            // The single MeasResults entry, tied to MeasResultIndex, is the only choice and also
            // the default.
            AddDataTypeEntry(new SaveRecallDataTypeEntry<MeasurementDataType>(
                MeasurementDataType.MeasResults,
                DataContainerType.MeasResults,
                MeasResultIndex));
            DefaultDataType = MeasurementDataType.MeasResults;
        }
    }

    public class SaveTracePlusSingleMeasurementResultViewModel : SaveSingleMeasurementResultViewModel
    {
        protected int TraceIndex { get; set; }

        public SaveTracePlusSingleMeasurementResultViewModel(IViewDataEx model, IViewModel parent, Locator viewLocator, ServiceContext serviceContext, int measResultIndex = 0, int traceIndex = 1)
            : base(model, parent, viewLocator, serviceContext, measResultIndex)
        {
            TraceIndex = traceIndex;

            if (GetType() == typeof(SaveTracePlusSingleMeasurementResultViewModel))
            {
                Initialize();
            }
        }

        public new void Initialize()
        {
            base.Initialize();
        }

        protected override ISaveRecallSelectionViewDataManager<TraceWAll> CreateTraceViewDataManager(
            string traceValueName,
            Func<string> traceLabelFunc)
        {
            // One trace entry is requested, so a trace can be picked alongside the measurement
            // result.
            return new SaveTraceViewDataManager(ViewData, Data, AddValue, traceValueName, traceLabelFunc) { NumberOfEntries = 1 };
        }

        protected override void InitializeDataTypeDefinition()
        {
            // The Trace entry is added before the base adds the MeasResults entry, so Trace comes
            // first in entry order, while the base still makes MeasResults the default. With the
            // default arguments this offers trace 1 and result 0.
            AddDataTypeEntry(new SaveRecallDataTypeEntry<MeasurementDataType>(
                MeasurementDataType.Trace,
                DataContainerType.Trace,
                TraceIndex));
            base.InitializeDataTypeDefinition();
        }
    }
}
