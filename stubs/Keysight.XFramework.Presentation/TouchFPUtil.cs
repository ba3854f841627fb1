// Stand-in for the framework's front-panel key table of the touch instruments. Both keyboards carry
// the panel keys (Freq, Amptd, BW, Marker, Peak Search, Trace, Meas Setup, Display) and the mode, measure,
// save and recall keys. The 6U keyboard adds Trigger, Sweep, Input/Output and User Menu keys, and its
// Cont key switches single/continuous measuring; the 4U keyboard has one Sweep/Measure key for that.
// A key the layout does not carry (Single runs in the instrument) stands for no function (None).
using System.Collections.Generic;

namespace Keysight.XFramework.Presentation
{
    public static class TouchFPUtil
    {
        private static readonly Dictionary<FPKey, FpKeyType> Common = new Dictionary<FPKey, FpKeyType>
        {
            { FPKey.Freq, FpKeyType.Frequency },
            { FPKey.AmptdYScale, FpKeyType.AMPTD_Y_Scale },
            { FPKey.BWVid, FpKeyType.BWVid },
            { FPKey.Marker, FpKeyType.Marker },
            { FPKey.PeakSearch, FpKeyType.PeakSearch },
            { FPKey.Trace, FpKeyType.Trace },
            { FPKey.MeasSetup, FpKeyType.MeasSetup },
            { FPKey.Display, FpKeyType.Display },
            { FPKey.Mode, FpKeyType.Mode },
            { FPKey.Meas, FpKeyType.Meas },
            { FPKey.ModePreset, FpKeyType.ModePreset },
            { FPKey.Save, FpKeyType.Save },
            { FPKey.Recall, FpKeyType.Recall }
        };

        private static readonly Dictionary<FPKey, FpKeyType> Only4U = new Dictionary<FPKey, FpKeyType>
        {
            { FPKey.SweepMeasure, FpKeyType.SweepMeasure }
        };

        private static readonly Dictionary<FPKey, FpKeyType> Only6U = new Dictionary<FPKey, FpKeyType>
        {
            { FPKey.Trigger, FpKeyType.Trigger },
            { FPKey.Sweep, FpKeyType.Sweep },
            { FPKey.InputOutput, FpKeyType.InputOutput },
            { FPKey.UserMenu, FpKeyType.UserMenu },
            { FPKey.Cont, FpKeyType.SweepMeasure }
        };

        public static FpKeyType FPKeyToKeyType(FPKey key, KeyboardLayout layout)
        {
            FpKeyType keyType;
            var own = layout == KeyboardLayout.Touch4U ? Only4U : Only6U;
            return Common.TryGetValue(key, out keyType) || own.TryGetValue(key, out keyType) ? keyType : FpKeyType.None;
        }
    }
}
