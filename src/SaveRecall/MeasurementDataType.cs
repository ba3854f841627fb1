/*
 * Lists the measurement data file kinds, from traces and tables to capture buffers and reports,
 * each tagged by EnumGuiName with a DataFile_ key as its first argument.
 */
using Agilent.SA.Types;

namespace Xsa.Presentation.SaveRecall
{
	/// <summary>
	/// Values are implicit, so Trace is 0 and MeasReport is 10, and inserting a member shifts every
	/// value after it.
	/// </summary>
	public enum MeasurementDataType
	{
		[EnumGuiName("DataFile_Trace", null, null, null)]
		Trace,
		[EnumGuiName("DataFile_PeakTable", null, null, null)]
		PeakTable,
		[EnumGuiName("DataFile_MarkerTable", null, null, null)]
		MarkerTable,
		[EnumGuiName("DataFile_Spectrogram", null, null, null)]
		Spectrogram,
		[EnumGuiName("DataFile_Density", null, null, null)]
		Density,
		[EnumGuiName("DataFile_MeasResult", null, null, null)]
		MeasResults,
		[EnumGuiName("DataFile_CaptureBuffer", null, null, null)]
		CaptureBuffer,
		[EnumGuiName("DataFile_ScanTable", null, null, null)]
		ScanTable,
		[EnumGuiName("DataFile_SignalList", null, null, null)]
		SignalList,
		[EnumGuiName("DataFile_DisturbanceList", null, null, null)]
		DisturbanceList,
        [EnumGuiName("DataFile_MeasReport", null, null, null)]
        MeasReport,
    }
}
