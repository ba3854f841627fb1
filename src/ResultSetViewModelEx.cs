/*
 * Extends the framework result set view model with a view data object and keeps the measurement's
 * view info in step with the results shown. The constructor takes the measurement and data
 * dictionary from the view data. ResultAdded and ResultRemoved then find the view info whose name
 * equals ResultSetName and add or remove the matching result info. ResultSetName must therefore be
 * set, for example through SetName, before results change, or both calls do nothing to the view
 * info.
 */
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System.Collections.Generic;
using System.Linq;

namespace Xsa.Presentation
{
    /// <summary>
    /// extends the ResultSetViewModel
    /// </summary>
    public class ResultSetViewModelEx : ResultSetViewModel
    {
        #region Fields

        private bool _isManipulationEnabled;
        #endregion Fields

        #region Properties
        protected IMeasurementEx Measurement { get; set; }
        protected IDataDictionary Data { get; set; }
        protected IViewDataEx ViewData { get; set; }
        public bool IsManipulationEnabled
        {
            get { return _isManipulationEnabled; }
            set
            {
                _isManipulationEnabled = value;
                NotifyOfPropertyChange(() => IsManipulationEnabled);
            }
        }

        public IViewInfo ViewInfo { get; protected set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// constructor for the ResultSetViewModelEx
        /// </summary>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this object.</param>
        /// <param name="serviceContext">sets ServiceContext object.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public ResultSetViewModelEx(IViewDataEx viewData, IViewModel parent, Locator locator, ServiceContext context)
            : base(parent, locator, context)
        {
            ViewData = viewData;
            Measurement = ViewData.Measurement;
            Data = ViewData.Data;
            // Base initialization runs here only for this exact type, so a subclass skips it at
            // this point and must run Initialize itself.
            if (GetType() == typeof (ResultSetViewModelEx))
            {
                base.Initialize();
            }
        }

        #endregion Constructors

        #region Overridden methods

        protected override void SetViewInfo(string viewName)
        {
            // If the measurement has no info, ViewInfo keeps its previous value. SingleOrDefault
            // throws when two view infos share the name and gives null when none does.
            var measInfo = Measurement.MeasurementInfo;
            if (measInfo != null)
            {
                ViewInfo = measInfo.ViewInfos.SingleOrDefault(item => item.Name == viewName);
            }
        }

        #endregion Overridden methods

        public void SetResults(List<ResultViewModelEx> results)
        {
            // Each entry is upcast so the list fits the base signature, and the new list holds the
            // same result objects.
            base.SetResults(results.Cast<ResultViewModel>().ToList());
        }

        public override void ResultAdded(ResultViewModel rvm)
        {
            if (ViewData.Measurement != null && !string.IsNullOrEmpty(ResultSetName) &&
                  ViewData.Measurement.MeasurementInfo != null)
            {
                var viewInfo = ViewData.Measurement.MeasurementInfo.ViewInfos.Find(item => item.Name == ResultSetName);
                // This cast throws InvalidCastException if a plain ResultViewModel is added.
                var rvex = (ResultViewModelEx) rvm;
                var resultInfo = new ResultInfo(rvex.ResultName, rvex.Name.Value, rvex.ResultNumber);
                // The add is skipped when the view info already holds an equal result info, so
                // adding the same result twice records it once.
                if (viewInfo != null && !viewInfo.Results.Contains(resultInfo))
                {
                    viewInfo.AddResult(resultInfo);
                }
            }
        }

        public override void ResultRemoved(ResultViewModel rvm)
        {
            // The base removal runs first. The result is then removed from the view info by its
            // result name, and nothing changes there if no view info matches ResultSetName.
            base.ResultRemoved(rvm);
            if (ViewData.Measurement != null && !string.IsNullOrEmpty(ResultSetName) &&
                ViewData.Measurement.MeasurementInfo != null)
            {
                var viewInfo = ViewData.Measurement.MeasurementInfo.ViewInfos.Find(item => item.Name == ResultSetName);
                var rvex = (ResultViewModelEx) rvm;
                if (viewInfo != null)
                {
                    viewInfo.RemoveResult(rvex.ResultName);
                }
            }
        }

        public void SetName(string name)
        {
            ResultSetName = name;
        }

        public void SetEditMode(EditModeType editModeType)
        {
            SetEditModeConfiguration(editModeType);
        }
    }
}
