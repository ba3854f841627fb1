// Stand-in for the framework's gesture receiver, to which a gesture source reports its events.
using System.Windows;

namespace Keysight.XFramework.Presentation
{
    public interface IGestureCallback
    {
        void OnStartingTouch(object sender, TouchPositionRoutedEventArgs e);
        void OnSingleTapTouch(object sender, TouchPositionRoutedEventArgs e);
        void OnPanTouch(object sender, TouchDataRoutedEventArgs e);
        void OnFinishedTouch(object sender, RoutedEventArgs e);
    }
}
