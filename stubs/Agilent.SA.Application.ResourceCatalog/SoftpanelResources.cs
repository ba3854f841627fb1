// Stand-in for the instrument's soft-panel text resources (English).
namespace Agilent.SA.Application.ResourceCatalog
{
    /// <summary>
    /// Answers each listed soft-panel text with a fixed English literal, using properties for
    /// labels, balloons, format strings and data-kind names, and methods under Methods; the format
    /// strings keep composite placeholders such as {0} for the caller to fill.
    /// </summary>
    public static class SoftpanelResources
    {
        /// <summary>{0} is the value's label, {1} the value it was clipped to.</summary>
        public static string ClippedTo { get { return "{0} clipped to {1}"; } }

        public static string NoData { get { return "No data"; } }
        public static string All { get { return "All"; } }
        public static string CaptureBuffer { get { return "Capture Buffer"; } }
        public static string Correction { get { return "Correction"; } }
        public static string CorrectionFormat { get { return "Correction {0}"; } }
        public static string Data { get { return "Data"; } }
        public static string Favorite { get { return "Favorite"; } }
        public static string History { get { return "History"; } }
        public static string Image { get { return "Image"; } }
        public static string Limit { get { return "Limit"; } }
        public static string LimitFormat { get { return "Limit {0}"; } }
        public static string Mask { get { return "Mask"; } }
        public static string MpaCorrectionFormat { get { return "MPA Correction {0}"; } }
        public static string NoFilesFoundFormat { get { return "No {0} files found"; } }
        public static string RecallFrom { get { return "Recall From..."; } }
        public static string RecallScreenConfigBalloon { get { return "Recalls the screen configuration and the state of every screen"; } }
        public static string Register { get { return "Register"; } }
        public static string SaveAs_Slider { get { return "Save As..."; } }
        public static string SaveScreenConfigBalloon { get { return "Saves the screen configuration and the state of every screen"; } }
        public static string ScanningForUsbDrives { get { return "Scanning for USB drives..."; } }
        public static string ScreenConfig { get { return "Screen Config"; } }
        public static string Select { get { return "Select"; } }
        public static string Sequence { get { return "Sequence"; } }
        public static string Segment { get { return "Segment"; } }
        public static string State { get { return "State"; } }
        public static string Trace { get { return "Trace"; } }
        public static string TraceFormat { get { return "Trace {0}"; } }
        public static string TurnOffBreak { get { return "Turn Off Break"; } }
        public static string ResumeSweep { get { return "Resume Sweep"; } }
        public static string UserMenu { get { return "User Menu"; } }
        public static string UserView { get { return "User View"; } }
        public static string UserViewName { get { return "User View Name"; } }
        public static string UserViewNamesUnique { get { return "User view names must be unique"; } }
        public static string UserViewSavedAs { get { return "View saved as"; } }

        // The data kinds' names, named by the EnumGuiName attributes of CorrectionType and MeasurementDataType.
        public static string DataFile_AmplitudeCorrections { get { return "Amplitude Corrections"; } }
        public static string DataFile_MPACorrections { get { return "MPA Corrections"; } }
        public static string DataFile_AntennaCorrection { get { return "Antenna Correction"; } }
        public static string DataFile_Trace { get { return "Trace"; } }
        public static string DataFile_PeakTable { get { return "Peak Table"; } }
        public static string DataFile_MarkerTable { get { return "Marker Table"; } }
        public static string DataFile_Spectrogram { get { return "Spectrogram"; } }
        public static string DataFile_Density { get { return "Density"; } }
        public static string DataFile_MeasResult { get { return "Measurement Result"; } }
        public static string DataFile_CaptureBuffer { get { return "Capture Buffer"; } }
        public static string DataFile_ScanTable { get { return "Scan Table"; } }
        public static string DataFile_SignalList { get { return "Signal List"; } }
        public static string DataFile_DisturbanceList { get { return "Disturbance List"; } }
        public static string DataFile_MeasReport { get { return "Measurement Report"; } }

        public static class Methods
        {
            public static string Auto() { return "Auto"; }
            public static string Man() { return "Man"; }
            public static string On() { return "On"; }
            public static string Off() { return "Off"; }
            public static string Enabled() { return "Enabled"; }
            public static string Disabled() { return "Disabled"; }
            public static string Yes() { return "Yes"; }
            public static string No() { return "No"; }
            public static string True() { return "True"; }
            public static string False() { return "False"; }
            public static string AutoDetect() { return "Auto Detect"; }
            public static string Manual() { return "Manual"; }
            public static string AutoSpaceRange() { return "Auto Range"; }
            public static string Correction() { return "Correction"; }
            public static string CorrectionGroupSingleLine() { return "Correction Group"; }
            public static string CorrectionType() { return "Correction Type"; }
            public static string DataType() { return "Data Type"; }
            public static string FileType() { return "File Type"; }
            public static string Limit() { return "Limit"; }
            public static string Marker() { return "Marker"; }
            public static string Mask() { return "Mask"; }
            public static string MeasurementData() { return "Measurement Data"; }
            public static string Name() { return "Name"; }
            public static string RecallFrom() { return "Recall From..."; }
            public static string RecallFromFile() { return "Recall From File..."; }
            public static string RecallTitle() { return "Recall"; }
            public static string RecallToTrace() { return "To Trace"; }
            public static string Save() { return "Save"; }
            public static string SaveAs_Slider() { return "Save As..."; }
            public static string SaveFromTrace() { return "From Trace"; }
            public static string SaveToFile() { return "Save To File..."; }
            public static string ScreenConfigPlusState() { return "Screen Config + State"; }
            public static string ScreenImage() { return "Screen Image"; }
            public static string SelectCorrection1() { return "Select Correction"; }
            public static string SelectLimit() { return "Select Limit"; }
            public static string State() { return "State"; }
            public static string SweepMeasure() { return "Sweep/Measure"; }
            public static string Theme() { return "Theme"; }
            public static string TraceAndState() { return "Trace + State"; }
            public static string UpdateImage() { return "Update Image"; }
        }
    }
}
