/*
 * Dispatches touch gestures to an ordered list of touchable elements that all share one coordinate
 * converter. The controller stores the data context and host it is given and passes them to every
 * element already in the list. Elements added later receive them when they are added. Taps, long
 * presses, pans, pinches and context requests go to elements in insertion order and stop at the
 * first element that reports it handled them. Start and finish notifications reach every element.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    public class TraceGestureController
    {
        #region Private Fields

        private CoordinateConverter _coordinateConverter;
        private object _dataContext;
        private ITraceGestureControllerHost _host;

        #endregion Private Fields

        #region Protected Properties

        protected IList<TouchableElement> Elements { get; private set; }
        protected CoordinateConverter CoordinateConverter { get { return _coordinateConverter; } }

        #endregion Protected Properties

        #region Constructors

        public TraceGestureController(CoordinateConverter coordinateConverter)
        {
            _coordinateConverter = coordinateConverter;
            Elements = new List<TouchableElement>();
        }

        #endregion Constructors

        #region Public Methods

        public void AddElement(TouchableElement element)
        {
            // An element added after SetDataContext or SetHost gets the stored values here. Before
            // those calls the null values are skipped, and the element receives them once they are
            // set.
            element.CoordinateConverter = _coordinateConverter;
            if (_dataContext != null) element.SetDataContext(_dataContext);
            if (_host != null) element.SetHost(_host);
            Elements.Add(element);
        }

        public void ClearElements()
        {
            // The stored data context and host are kept, so elements added after clearing still
            // receive them.
            Elements.Clear();
        }

        public void SetDataContext(object dataContext)
        {
            // The value is pushed to existing elements and then stored for elements added later.
            foreach (var element in Elements) element.SetDataContext(dataContext);
            _dataContext = dataContext;
        }

        public void SetHost(ITraceGestureControllerHost host)
        {
            foreach (var element in Elements) element.SetHost(host);
            _host = host;
        }

        #endregion Public Methods

        #region Protected Methods

        protected virtual void OnTouchStarting(TouchCoordinate position)
        {
            foreach (var element in Elements) element.StartGestureHandling(position);
        }

        protected virtual void OnSingleTap(TouchCoordinate position)
        {
            foreach (var element in Elements)
            {
                // Order matters: an earlier element that returns true keeps the tap from every
                // later one.
                if (element.HandleSingleTap(position)) return;
            }
        }

        protected virtual void OnDoubleTap(TouchCoordinate position)
        {
            foreach (var element in Elements)
            {
                if (element.HandleDoubleTap(position)) return;
            }
        }

        protected virtual void OnLongPress(TouchCoordinate position)
        {
            foreach (var element in Elements)
            {
                if (element.HandleLongPress(position)) return;
            }
        }

        protected virtual void OnPan(TouchData data)
        {
            // A pan in any flick mode other than Normal reaches no element.
            if (data.FlickMode != FlickMode.Normal) return;
            foreach (var element in Elements)
            {
                if (element.HandlePan(data)) return;
            }
        }

        protected virtual void OnPinch(TouchData data)
        {
            foreach (var element in Elements)
            {
                if (element.HandlePinch(data)) return;
            }
        }

        protected virtual void OnTouchFinished()
        {
            // Runs on every element, whichever one handled the gesture.
            foreach (var element in Elements) element.FinishGestureHandling();
        }

        public virtual void SetContext(Point position)
        {
            foreach (var element in Elements)
            {
                // The first element that accepts the position ends the search.
                if (element.SetContext(position)) return;
            }
        }
        #endregion
    }
}
