/*
 * Builds a result view model whose measurement, data dictionary and view data all come from the
 * view data passed in. Initialize fills a missing result name from the locator and adds a computed
 * "DirtyMarker" that stays latched while a gesture preview is active. On activation, the long
 * description is built from the mode, measurement and result names.
 */
using System;
using Agilent.SA.InstInterfaces;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
    // This class differs from the base class in that it reads all
    // of its data from the measurement.  The base class requires viewdata to be set
    // by the derrived class.

    public class ResultViewModelEx : ResultViewModel
    {
        protected IMeasurementEx Measurement { get; set; }
        protected IDataDictionary Data { get; set; }
        protected IViewDataEx ViewData { get; set; }

        public ResultViewModelEx(IViewDataEx viewData, IViewModel parent, Locator viewLocator, ServiceContext serviceContext)
         : base(parent, viewLocator, serviceContext)
        {
            ViewData = viewData;
            Measurement = viewData.Measurement;
            Data = viewData.Data;

            // Subclasses such as ProxyResultViewModel call Initialize themselves, so running it
            // here only for this exact type avoids a second pass.
            if (GetType() == typeof(ResultViewModelEx))
            {
                Initialize();
            }
        }

        protected void Initialize()
        {
            base.Initialize();

            // A name set before Initialize is kept, and only a null or empty name falls back to
            // the locator's leaf token name.
            if (string.IsNullOrEmpty(ResultName))
            {
                ResultName = ViewLocator.LeafTokenName;
            }

            AddDirtyMarkerValue();
        }

        /// <summary>
        /// This latch remembers that DirtyMarker was seen true during the current gesture preview,
        /// and it is reset once preview ends.
        /// </summary>
        bool _gotDirtyWhileGestureInPreview;

        protected virtual void AddDirtyMarkerValue()
        {
            // The computed value is added only when both parameters exist, so without them the
            // view model has no "DirtyMarker" value.
            if (Data.Contains("DirtyMarker") && Data.Contains("IsGestureInPreview"))
            {
                var dirtyMarker = Data.SafeGet<IBooleanParameter>("DirtyMarker");
                var isGestureInPreview = Data.SafeGet<IBooleanParameter>("IsGestureInPreview");
                AddValue(new ComputedValue<bool>(Data, "DirtyMarker", null, isGestureInPreview, dirtyMarker)
                {
                    GetFunction = () =>
                    {
                        // Trace: preview on and dirty true gives true and sets the latch. If dirty
                        // then drops while preview is still on, the result stays true. When
                        // preview turns off, the latch clears and the raw dirty value is returned.
                        if (isGestureInPreview.Value)
                        {
                            if (dirtyMarker.Value)
                            {
                                _gotDirtyWhileGestureInPreview = true;
                            }
                            return _gotDirtyWhileGestureInPreview;
                        }
                        else
                        {
                            _gotDirtyWhileGestureInPreview = false;
                            return dirtyMarker.Value;
                        }
                    }
                });
            }
        }

        protected override void Activated(object view)
        {
            base.Activated(view);

            string modeName = GetAncestor<ModeViewModelBaseEx>().Name.Value;
            string measurementName = GetAncestor<MeasurementViewModelBaseEx>().Name.Value;
            string resultName = Name.Value;
            // For example, mode "A", measurement "B" and result "C" give "A - B - C".
            LongDescription.Value = string.Format("{0} - {1} - {2}", modeName, measurementName, resultName);
        }

        public string ResultName { get; set; }
    }
}
