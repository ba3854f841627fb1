/*
 * Defines the base for touch-gesture targets on a trace display. The non-generic class gives
 * do-nothing defaults: every Handle method and SetContext return false unless overridden, and the
 * start and finish hooks are empty. The generic class finds its callback by reflection:
 * SetDataContext reads the property named by CallbackName from the data context and keeps its
 * value as T. CallbackName must be set before SetDataContext for a callback to be found, and
 * Dispose drops the reference.
 */
using System;
using System.Windows;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    // ============================================================
    public abstract class TouchableElement : IDisposable
    {
        /// <summary>
        /// Subclasses use this converter to turn touch coordinates into trace-control positions and
        /// values, and they read it without null checks.
        /// </summary>
        protected internal CoordinateConverter CoordinateConverter { get; set; }

        public virtual void StartGestureHandling(TouchCoordinate position)
        {
        }

        public abstract void SetDataContext(Object dataContext);

        public virtual bool HandleSingleTap(TouchCoordinate position)
        {
            return false;
        }

        public virtual bool HandleDoubleTap(TouchCoordinate position)
        {
            return false;
        }

        public virtual bool HandleLongPress(TouchCoordinate position)
        {
            return false;
        }

        public virtual bool HandlePan(TouchData data)
        {
            return false;
        }

        public virtual bool HandlePinch(TouchData data)
        {
            return false;
        }

        public virtual void FinishGestureHandling()
        {
        }

        public virtual bool SetContext(Point position)
        {
            return false;
        }

        public virtual void SetHost(ITraceGestureControllerHost host)
        {
        }

        public virtual void Dispose()
        {
        }
    }

    // ============================================================
    public abstract class TouchableElement<T> : TouchableElement where T : class
    {
        protected T Callback { get; private set; }

        public string CallbackName { get; set; }

        public override void Dispose()
        {
            base.Dispose();

            Callback = null;
        }

        public override void SetDataContext(Object dataContext)
        {
            // A null context or an empty CallbackName leaves any callback found earlier in place.
            if (dataContext == null || string.IsNullOrEmpty(CallbackName))
            {
                return;
            }

            var type = dataContext.GetType();
            var propertyInfo = type.GetProperty(CallbackName);
            if (propertyInfo != null)
            {
                // A property value that is not a T gives null through as; a missing property
                // leaves Callback unchanged.
                Callback = propertyInfo.GetValue(dataContext, null) as T;
            }
        }
    }
}
