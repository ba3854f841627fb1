// Stand-in for the instrument's soft-panel text resources (English).
namespace Agilent.SA.Application.ResourceCatalog
{
    public static class SoftpanelResources
    {
        /// <summary>{0} is the value's label, {1} the value it was clipped to.</summary>
        public static string ClippedTo { get { return "{0} clipped to {1}"; } }

        public static string NoData { get { return "No data"; } }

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
        }
    }
}
