// Stand-in for the framework's gesture data, handed on with every pan and pinch step.
namespace Keysight.XFramework.Presentation
{
    public class TouchData
    {
        /// <summary>Where the gesture is now (the pinch centre for a pinch).</summary>
        public TouchCoordinate MainPoint { get; set; }

        /// <summary>Start point minus the current point, as the gesture source reports it.</summary>
        public TouchCoordinate DeltaPoint { get; set; }

        /// <summary>Start point minus the current point, since the gesture began.</summary>
        public TouchCoordinate DeltaPointTotal { get; set; }

        public FlickMode FlickMode { get; set; }
        public GestureMode GestureMode { get; set; }

        /// <summary>Pinch scale since the gesture began (1 = unchanged).</summary>
        public double XScale { get; set; }
        public double YScale { get; set; }

        /// <summary>Fingers on the screen; 0 when the mouse or the wheel drives the gesture.</summary>
        public int NumberOfTouchPoints { get; set; }
    }
}
