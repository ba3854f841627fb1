// Stand-in for the framework's routed event data of a gesture at one point (start, tap).
using System.Windows;

namespace Keysight.XFramework.Presentation
{
    public class TouchPositionRoutedEventArgs : RoutedEventArgs
    {
        public TouchPositionRoutedEventArgs(RoutedEvent routedEvent, TouchCoordinate position, IXGestureInfoHolder infoHolder)
            : base(routedEvent)
        {
        }
    }
}
