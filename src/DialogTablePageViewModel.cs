using System.Collections.Generic;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    // A page is basically a set of controls or other attributes
    // that a view will use to populate the 3 main sections of a dialog, the side, the bottom,
    // and the main area of the dialog.  This page view model is for table layouts.
    public abstract class DialogTablePageViewModel : DialogPageViewModelEx
    {
        //==============================================================
        //                     CONSTRUCT / INITIALIZE
        //==============================================================

        public DialogTablePageViewModel(Agilent.SA.InstInterfaces.IMeasurementEx meas, IViewModel parent, Locator viewLocator,
            ServiceContext serviceContext)
            : base(meas, parent, viewLocator, serviceContext)
        {
            // DialogTablePageViewModel is abstract, so a derived page must call Initialize itself,
            // after setting IndexParameter.
            if (GetType() == typeof(DialogTablePageViewModel))
            {
                Initialize();
            }
        }

        public DialogTablePageViewModel(IViewDataEx viewData, IViewModel parent, Locator viewLocator,
            ServiceContext serviceContext)
            : base(viewData, parent, viewLocator, serviceContext)
        {
            if (GetType() == typeof(DialogTablePageViewModel))
            {
                Initialize();
            }
        }

        #region LocalDataTable

        protected Dictionary<object, LocalDataTable> DataTableDictionary { get; set; }

        public LocalValueEx<LocalDataTable> DataTableRoot => (LocalValueEx<LocalDataTable>)Values["DataTableRoot"];

        /// <summary>
        /// IndexParameter is passed to the modifier by its value at this call, so a derived class
        /// must set it first. Assigning it later does not change the modifier's argument.
        /// </summary>
        protected void Initialize()
        {
            base.Initialize();

            // Add common values: DataTableRoot.
            AddValue(new LocalValueEx<LocalDataTable>("DataTableRoot"));
            DataTableRoot.Modifier =
                new ValueModifier<LocalValueEx<LocalDataTable>>(lv => lv.Value = GetCurrentDataTable(), IndexParameter);
        }

        protected IParameter IndexParameter { get; set; }

        /// <summary>
        /// Returns null when no table was added, no IndexParameter is set, or no key equals its
        /// value. Keys use object equality, so a boxed int key 1 does not match a double value 1.0.
        /// </summary>
        protected virtual LocalDataTable GetCurrentDataTable()
        {
            // Select the key in the existing DataTableDictionary that matches the current value of IndexParameter.
            // If no matching key exists, return null.
            if (DataTableDictionary == null || IndexParameter == null || !DataTableDictionary.ContainsKey(IndexParameter.Value))
            {
                return null;
            }

            return DataTableDictionary[IndexParameter.Value];
        }

        public virtual void AddLocalDataTable(object key, LocalDataTable table)
        {
            if (DataTableDictionary == null)
            {
                DataTableDictionary = new Dictionary<object, LocalDataTable>();
            }

            // Dictionary.Add throws on a duplicate or null key before AddValue runs, so a rejected
            // table is never registered as a value.
            DataTableDictionary.Add(key, table);
            AddValue(table);
        }

        #endregion LocalDataTable
    }
}
