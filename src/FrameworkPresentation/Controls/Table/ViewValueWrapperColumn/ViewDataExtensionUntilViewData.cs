using System;

using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    // TEMPORARY: ViewDataExtension.SafeGetValue (Source/FrameworkPresentationWpf/MeasurementViewData.cs)
    // for CellGetter.cs while the view-data files are still out of the build. Delete this file when
    // MeasurementViewData.cs compiles.
    public static class ViewDataExtension
    {
        public static TValue SafeGetValue<TValue>(this IViewValueCollection values, string name) where TValue : class
        {
            TValue result = null;

            var val = values?[name];
            if (val != null)
            {
                try
                {
                    result = (TValue)val;
                }
                catch (InvalidCastException ice)
                {
                    Agilent.SA.Utils.AssertUtil.DebugAssert(
                        $"IViewValueCollection.SafeGetValue<{typeof(TValue).ToString()}>({name})", false,
                        $"Cast failed from {val.GetType().ToString()} to {typeof(TValue)}", string.Empty, ice);
                    throw;
                }
            }
            else
            {
                Agilent.SA.Utils.AssertUtil.DebugAssert($"IViewValueCollection.SafeGetValue<{typeof(TValue).ToString()}>({name})",
                    false, $"this[{name}] is null", string.Empty);
            }

            return result;
        }
    }
}
