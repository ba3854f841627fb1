// Stand-in for the framework's routed event data of a pan or pinch step.
using System.Windows;

namespace Keysight.XFramework.Presentation
{
    public class TouchDataRoutedEventArgs : RoutedEventArgs
    {
        public TouchDataRoutedEventArgs(RoutedEvent routedEvent, TouchData data, IXGestureInfoHolder infoHolder)
            : base(routedEvent)
        {
            Data = data;
        }

        public TouchData Data { get; }
    }
}
