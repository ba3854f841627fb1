/*
 * Groups a measurement's view data into named child sections, such as frequency, amplitude,
 * trigger, sweep and trace, and adds helpers that read typed values from a value collection. Each
 * section setter registers its child in the inherited ViewDataCollection. The base indexer
 * searches that collection when a name is missing from this object's own Values, and the base
 * Detach walks it to detach each child. GetInitialized runs Initialize at most once per instance.
 * The extension methods come in pairs: the plain forms assert on a missing value and rethrow on a
 * mistyped one, while the Try forms report failure only through their return value.
 */
using Agilent.SA.Application;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Keysight.XFramework.Common;
using System;
using System.Linq;

namespace Xsa.Presentation
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "This collection of information is related and must stay coupled.")]
    public class MeasurementViewData : ViewData
    {
        /// <summary>
        /// All section slots stay null until assigned; the measurement passed here supplies the
        /// data dictionary behind this object's own values.
        /// </summary>
        public MeasurementViewData(IMeasurementEx meas, ValuesInfo info, ServiceContext serviceContext)
            : base(meas, info, serviceContext)
        {
        }

        /// <summary>
        /// Every section slot follows this pattern. The setter returns early when given the same
        /// reference, stores the new value, and appends it to ViewDataCollection only if it is not
        /// already there, so a child shared by two slots is added once. Replacing a slot leaves the
        /// earlier child in ViewDataCollection, so the indexer still searches it and Detach still
        /// detaches it.
        /// </summary>
        private IViewDataEx _freqViewData = null;
        public IViewDataEx Frequency
        {
            get { return _freqViewData; }
            set
            {
                if (_freqViewData == value) { return; }
                _freqViewData = value;
                // Registration order sets lookup precedence: the base indexer returns the first
                // child that resolves a name. For a name found in no own value, a section assigned
                // earlier wins over one assigned later.
                if (!ViewDataCollection.Contains(_freqViewData)) { ViewDataCollection.Add(_freqViewData); }
            }
        }

        private IViewDataEx _amplitudeViewData = null;
        public IViewDataEx Amplitude
        {
            get { return _amplitudeViewData; }
            set
            {
                if (_amplitudeViewData == value) { return; }
                _amplitudeViewData = value;
                if (!ViewDataCollection.Contains(_amplitudeViewData)) { ViewDataCollection.Add(_amplitudeViewData); }
            }
        }

        private IViewDataEx _bandWidthViewData = null;
        public IViewDataEx BandWidth
        {
            get { return _bandWidthViewData; }
            set
            {
                if (_bandWidthViewData == value) { return; }
                _bandWidthViewData = value;
                if (!ViewDataCollection.Contains(_bandWidthViewData)) { ViewDataCollection.Add(_bandWidthViewData); }
            }
        }

        private IViewDataEx _inputOutputViewData = null;
        public IViewDataEx InputOutput
        {
            get { return _inputOutputViewData; }
            set
            {
                if (_inputOutputViewData == value) { return; }
                _inputOutputViewData = value;
                if (!ViewDataCollection.Contains(_inputOutputViewData)) { ViewDataCollection.Add(_inputOutputViewData); }
            }
        }

        private IViewDataEx _triggerViewData = null;
        public IViewDataEx Trigger
        {
            get { return _triggerViewData; }
            set
            {
                if (_triggerViewData == value) { return; }
                _triggerViewData = value;
                if (!ViewDataCollection.Contains(_triggerViewData)) { ViewDataCollection.Add(_triggerViewData); }
            }
        }

        private IViewDataEx _setupViewData = null;
        public IViewDataEx MeasSetup
        {
            get { return _setupViewData; }
            set
            {
                if (_setupViewData == value) { return; }
                _setupViewData = value;
                if (!ViewDataCollection.Contains(_setupViewData)) { ViewDataCollection.Add(_setupViewData); }
            }
        }

        private IViewDataEx _displayViewData = null;
        public IViewDataEx Display
        {
            get { return _displayViewData; }
            set
            {
                if (_displayViewData == value) { return; }
                _displayViewData = value;
                if (!ViewDataCollection.Contains(_displayViewData)) { ViewDataCollection.Add(_displayViewData); }
            }
        }

        private IViewDataEx _sweepViewData = null;
        public IViewDataEx Sweep
        {
            get { return _sweepViewData; }
            set
            {
                if (_sweepViewData == value) { return; }
                _sweepViewData = value;
                if (!ViewDataCollection.Contains(_sweepViewData)) { ViewDataCollection.Add(_sweepViewData); }
            }
        }

        private IViewDataEx _traceViewData = null;
        public IViewDataEx Trace
        {
            get { return _traceViewData; }
            set
            {
                if (_traceViewData == value) { return; }
                _traceViewData = value;
                if (!ViewDataCollection.Contains(_traceViewData)) { ViewDataCollection.Add(_traceViewData); }
            }
        }

        private IViewDataEx _peakSearchViewData = null;
        public IViewDataEx PeakSearch
        {
            get { return _peakSearchViewData; }
            set
            {
                if (_peakSearchViewData == value) { return; }
                _peakSearchViewData = value;
                if (!ViewDataCollection.Contains(_peakSearchViewData)) { ViewDataCollection.Add(_peakSearchViewData); }
            }
        }

        private IViewDataEx _measBarViewData = null;
        public IViewDataEx MeasBar
        {
            get { return _measBarViewData; }
            set
            {
                if (_measBarViewData == value) { return; }
                _measBarViewData = value;
                if (!ViewDataCollection.Contains(_measBarViewData)) { ViewDataCollection.Add(_measBarViewData); }
            }
        }

        /// <summary>
        /// Hides the base version so callers get a MeasurementViewData back. The first call on an
        /// instance runs Initialize through the interlocked flag, and later calls only cast.
        /// </summary>
        public new MeasurementViewData GetInitialized()
        {
            return GetInitialized<MeasurementViewData>();
        }

    }

    public static class ViewDataExtension
    {
        #region IViewValueCollection extensions

        /// <summary>
        /// Returns null after a debug assertion when the collection is null or the lookup yields
        /// null. A value of another type raises an assertion naming both types, and the
        /// InvalidCastException then reaches the caller.
        /// </summary>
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
                    // The bare throw keeps the original stack trace.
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

        /// <summary>
        /// Uses a type test instead of a cast, so a missing or mistyped value gives false with
        /// result null, and it neither throws nor asserts.
        /// </summary>
        public static bool TrySafeGetValue<TValue>(this IViewValueCollection values, string name, out TValue result) where TValue : class
        {
            var val = values?[name];
            result = null;
            if (val != null)
            {
                if (val is TValue)
                {
                    result = (TValue)val;
                }
                else
                {
                    result = null;
                }
            }

            return result != null;
        }

        /// <summary>
        /// Reads the value as a ParamValue through SafeGetValue, so a missing name asserts and
        /// yields null, and a value that is not a ParamValue throws there. The clone is then cast
        /// to TValue; a clone of another type asserts and rethrows.
        /// </summary>
        public static TValue SafeGetCopy<TValue>(this IViewValueCollection values, string name) where TValue : ParamValue
        {
            var val = SafeGetValue<ParamValue>(values, name);

            TValue result = null;
            try
            {
                // The null-conditional turns a missing value into a null result instead of calling
                // Clone on nothing.
                result = (TValue)val?.Clone();
            }
            catch (InvalidCastException ice)
            {
                Agilent.SA.Utils.AssertUtil.DebugAssert($"IViewValueCollection.SafeGetCopy<{typeof(TValue).ToString()}>({name})", false,
                        $"Cast failed from {val.GetType().ToString()} to {typeof(TValue)}", string.Empty, ice);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Returns false when the name is missing, when the value is not a ParamValue, or when its
        /// clone is not a TValue; none of these paths asserts.
        /// </summary>
        public static bool TrySafeGetCopy<TValue>(this IViewValueCollection values, string name, out TValue result) where TValue : ParamValue
        {
            result = null;
            ParamValue val = null;
            if (!TrySafeGetValue<ParamValue>(values, name, out val)) { return false; }

            if (val != null)
            {
                try
                {
                    result = (TValue)val.Clone();
                }
                catch (InvalidCastException)
                {
                    result = null;
                }
            }

            return result != null;
        }

        #endregion
    }

}
