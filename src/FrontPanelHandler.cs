using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.XFramework.Presentation;
using System.Diagnostics;

namespace Xsa.Presentation
{
    /// <summary>
    /// Implementation of IFrontPanelHandler that is used to map a physical
    /// key press into a FpKeyType.
    /// </summary>
    public class FrontPanelHandler : IFrontPanelHandler
    {
        public static TraceSwitch DebugSwitch { get { return _debugSwitch; } }
        private static TraceSwitch _debugSwitch = new DiagTraceSwitch("FrontPanelHandler", "Control debug output verbosity");

        /// <summary>
        /// Transforms an FP Key into a FpKeyType
        /// </summary>
        /// <param name="fpKey">a front panel key</param>
        /// <returns>the front panel key type</returns>
        public FpKeyType TransformKey(FPKey fpKey)
        {
            // Stays at the default when no front panel service is registered or its layout is
            // neither of the two known values.
            FpKeyType keyType = default(FpKeyType);

            IFrontPanelService fp = InstrumentServiceProvider.GetService<IFrontPanelService>();

            if (fp != null)
            {
                // The layout match is an exact, case-sensitive string comparison, so any other
                // spelling falls through to the default.
                if (fp.KeyboardLayout == "4U")
                {
                    keyType = TouchFPUtil.FPKeyToKeyType(fpKey, KeyboardLayout.Touch4U);
                }
                else if (fp.KeyboardLayout == "6U")
                {
                    keyType = TouchFPUtil.FPKeyToKeyType(fpKey, KeyboardLayout.Touch6U);
                }
                else
                {
                    keyType = default(FpKeyType);
                }
            }

            // Logged for every call, including ones that return the default.
            if (DebugSwitch.TraceInfo) Trace.WriteLine(string.Format("FPKey.{0} mapped to FpKeyType.{1}", fpKey, keyType), DebugSwitch.DisplayName);
            // Callers cannot tell an unknown layout apart from a key that maps to the default.
            return keyType;
        }


    }
}
