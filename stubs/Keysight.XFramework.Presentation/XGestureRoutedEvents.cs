// Stand-in for the framework's gesture routed events, raised on the element under the gesture.
using System;
using System.Windows;

namespace Keysight.XFramework.Presentation
{
    public static class XGestureRoutedEvents
    {
        public static readonly RoutedEvent StartingEvent = EventManager.RegisterRoutedEvent(
            "Starting", RoutingStrategy.Bubble, typeof(EventHandler<TouchPositionRoutedEventArgs>), typeof(XGestureRoutedEvents));

        public static readonly RoutedEvent SingleTapEvent = EventManager.RegisterRoutedEvent(
            "SingleTap", RoutingStrategy.Bubble, typeof(EventHandler<TouchPositionRoutedEventArgs>), typeof(XGestureRoutedEvents));

        public static readonly RoutedEvent PanEvent = EventManager.RegisterRoutedEvent(
            "Pan", RoutingStrategy.Bubble, typeof(EventHandler<TouchDataRoutedEventArgs>), typeof(XGestureRoutedEvents));

        public static readonly RoutedEvent FinishedEvent = EventManager.RegisterRoutedEvent(
            "Finished", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(XGestureRoutedEvents));

        public static void AddPanHandler(DependencyObject element, EventHandler<TouchDataRoutedEventArgs> handler)
        {
            ((IInputElement)element).AddHandler(PanEvent, handler);
        }
    }
}
