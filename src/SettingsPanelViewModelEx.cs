using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using System;

namespace Xsa.Presentation
{
    /// <summary>This class is a wrapper of SettingPanelViewModel class to add the set measurement constructor. </summary>
    public class SettingsPanelViewModelEx :SettingsPanelViewModel
    {
        #region Constructors

        /// <summary>
        /// constructor for the SettingsPanelViewModelEx
        /// </summary>
        /// <param name="meas">sets the instance of the IMeasurementEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="locator">sets Locator object for this view</param>
        /// <param name="context">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public SettingsPanelViewModelEx(IMeasurementEx meas, IViewModel parent, Locator locator, ServiceContext context)
            : base(null, parent, locator, context)
        {
            // The base receives no view data on this path. meas must be non-null because
            // DataDictionary is read from it right away. ViewData stays null, so ExecuteCallback
            // does nothing for panels built this way.
            Measurement = meas;
            Data = meas.DataDictionary;
        }

        /// <summary>
        /// constructor for the SettingsViewModelEx
        /// </summary>
        /// <param name="viewData">sets the instance of the IViewDataEx</param>
        /// <param name="parent">sets ViewModel parent</param>
        /// <param name="viewLocator">sets Locator object for this view</param>
        /// <param name="serviceContext">sets ServiceContext.
        /// ServiceContent retains this value. So a subclass of ServiceContext class can be passed.</param>
        public SettingsPanelViewModelEx(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
            : base(null, parent, viewLocator, serviceContext)
        {
            // viewData must be non-null; Measurement and Data are both taken from it.
            ViewData = viewData;
            Measurement = ViewData.Measurement;
            Data = ViewData.Data;
        }

        #endregion Constructors

        protected void Initialize()
        {
            base.Initialize();
        }

        protected IMeasurementEx Measurement { get; private set; }
        protected IDataDictionary Data { get; private set; }
        protected IViewDataEx ViewData { get; private set; }

        protected void AddAutoManualValue(string key, Func<string> labelFunc = null)
        {
            AddValue(new BooleanParamValue(Data, key, null, BoolLabelType.None)
            {
                InitLabelType = BoolLabelType.AutoMan,
                LabelFunc=labelFunc
            });
        }

        protected override void OnSelectedResultChanged(SelectionChangeInfo e)
        {
            // Callbacks run only while the panel is active. The combined ResultSetOrResultChanged
            // callback always runs before the specific one.
            if (IsActive)
            {
                ExecuteCallback(NavigationService.GetViewModel(e.Selection),
                                "ResultSetOrResultChanged");
                ExecuteCallback(NavigationService.GetViewModel(e.Selection),
                                "ResultChanged");
            }
            base.OnSelectedResultChanged(e);
        }

        protected override void OnSelectedResultSetChanged(SelectionChangeInfo e)
        {
            if (IsActive)
            {
                ExecuteCallback(NavigationService.GetViewModel(e.Selection),
                                "ResultSetOrResultChanged");
                ExecuteCallback(NavigationService.GetViewModel(e.Selection),
                                "ResultSetChanged");
            }
            base.OnSelectedResultSetChanged(e);
        }

        protected override void Activated(object view)
        {
            // Selection changes are skipped while the panel is inactive, so activation runs all
            // three callbacks to bring it up to date with the current selection.
            ExecuteCallback(NavigationService.SelectedResult, "ResultSetOrResultChanged");
            ExecuteCallback(NavigationService.SelectedResult, "ResultSetChanged");
            ExecuteCallback(NavigationService.SelectedResult, "ResultChanged");
            base.Activated(view);
        }

        /// <summary>
        /// Callbacks are looked up by name. A missing name, an entry that is not an
        /// Action&lt;IViewModel&gt;, or a null view model results in no call.
        /// </summary>
        private void ExecuteCallback(IViewModel selectedResultsViewModel, string actionName)
        {
            //For Result View, ViewData may be null.
            if (ViewData == null || ViewData.ValuesInfo == null) return;
            Action<IViewModel> act = null;
            if (ViewData.ValuesInfo.Callbacks.ContainsKey(actionName))
            {
                act = ViewData.ValuesInfo.Callbacks[actionName] as Action<IViewModel>;
            }

            if (act != null && selectedResultsViewModel != null)
            {
                act(selectedResultsViewModel);
            }
        }
    }
}
