using System;
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Xsa.Presentation.Common.ViewModels
{
    /// <summary>
    /// The selected window of a measurement's screen, per view: each view has a window number parameter, from 1 to its
    /// number of results (at least 1), made for the views the measurement has and for any view when it is first shown.
    /// SelectedWindow is the window number of the active view.
    /// </summary>
    public class MeasurementViewAdapter
    {
        private readonly IMeasurementEx _measurement;

        public MeasurementViewAdapter(IMeasurementEx measurement)
        {
            _measurement = measurement;
            SelectedWindowCollection = new Dictionary<string, IIntParameter>();
            foreach (var viewInfo in measurement.MeasurementInfo.ViewInfos)
            {
                // Windows for every known view exist up front, so SelectedWindowCollection lists
                // them before any view is shown.
                WindowOf(viewInfo);
            }
        }

        public Dictionary<string, IIntParameter> SelectedWindowCollection { get; private set; }

        public int SelectedWindow
        {
            get
            {
                var window = WindowOf(_measurement.MeasurementInfo.ActiveViewInfo);
                // With no active view the window reads as 1, and a set is ignored.
                return window != null ? window.Value : 1;
            }
            set
            {
                var window = WindowOf(_measurement.MeasurementInfo.ActiveViewInfo);
                if (window != null)
                {
                    window.Value = value;
                }
            }
        }

        private IIntParameter WindowOf(IViewInfo viewInfo)
        {
            if (viewInfo == null)
            {
                return null;
            }
            IIntParameter window;
            if (!SelectedWindowCollection.TryGetValue(viewInfo.Name, out window))
            {
                // Keyed by view name, so views with the same name share one window. MaxValue is at
                // least 1: 3 results give 1 to 3, and no results give 1 to 1.
                window = new IntParameter(viewInfo.Name, 1) { MinValue = 1, MaxValue = Math.Max(1, viewInfo.Results.Count) };
                SelectedWindowCollection.Add(viewInfo.Name, window);
            }
            return window;
        }
    }
}
