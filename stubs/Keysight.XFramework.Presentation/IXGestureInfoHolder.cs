// Stand-in for the framework's gesture owner information carried by the gesture routed events.
using System.Windows;

namespace Keysight.XFramework.Presentation
{
    public interface IXGestureInfoHolder
    {
        UIElement GestureFeedbackOwner { get; }
        UIElement GestureOwner { get; }
        UIElement RefElement { get; }
    }
}
