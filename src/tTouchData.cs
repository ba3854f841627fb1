namespace Xsa.Presentation
{
	/// <summary>
	/// Defaults to represent "current" or "finished" gesture
	/// </summary>
	public struct tTouchData
	{
		/// <summary>
		/// Coordinates and Angle related data for in-progress touches.
		/// </summary>
		public tCoordinate MainPnt;
		/// <summary>
		/// Deltas from specifical references.
		/// </summary>
		public tCoordinate DeltaPnt;
		/// <summary>
		/// Deltas from specifical references.
		/// </summary>
		public tCoordinate DeltaPntTotal;
		/// <summary>
		/// Deltas from specifical references.
		/// </summary>
		public tCoordinate DeltaPntFinish;
		/// <summary>
		/// Calculated Scaling Factor references.
		/// </summary>
		public double XScale;
		/// <summary>
		/// Calculated Scaling Factor references.
		/// </summary>
		public double YScale;
		/// <summary>
		/// Calculated Scaling Factor references.
		/// </summary>
		public double XScaleFinish;
		/// <summary>
		/// Calculated Scaling Factor references.
		/// </summary>
		public double YScaleFinish;
		/// <summary>
		/// Angle of pinch spread.
		/// </summary>
		public double Angle;
		/// <summary>
		/// Original number of touch points in the gesture.
		/// </summary>
		public int NumTouchPnts;
		/// <summary>
		/// Final type of flick gesture.
		/// </summary>
		public eFlickMode FlickMode;
		/// <summary>
		/// Type of gesture in progress.
		/// </summary>
		public eGestureMode GestureMode;
		/// <summary>
		/// Flag for precise mode.
		/// </summary>
		public bool InPreciseMode;
		/// <summary>
		/// Flag for extra touch point down.
		/// </summary>
		public bool ExtraTouchPntDown;
		/// <summary>
		/// True if the current gesture is a "Tap & Drag" gesture.
		/// </summary>
		public bool IsTapAndDrag;

		/// <summary>
		/// Initializing constructor.
		/// </summary>
		/// <param name="mainPnt">Coordinates and Angle related data for in-progress touches.</param>
		/// <param name="deltaPnt">Deltas from specifical references.</param>
		/// <param name="deltaPntTotal">Deltas from specifical references.</param>
		/// <param name="deltaPntFinish">Deltas from specifical references.</param>
		/// <param name="xScale">Calculated Scaling Factor references.</param>
		/// <param name="yScale">Calculated Scaling Factor references.</param>
		/// <param name="xScaleFinish">Calculated Scaling Factor references.</param>
		/// <param name="yScaleFinish">Calculated Scaling Factor references.</param>
		/// <param name="angle">Angle of pinch spread.</param>
		/// <param name="numTouchPnts">Original number of touch points in the gesture.</param>
		/// <param name="flickMode">Final type of flick gesture.</param>
		/// <param name="gestureMode">Type of gesture in progress.</param>
		/// <param name="inPreciseMode">Flag for precise mode.</param>
		/// <param name="extraTouchPntDown">Flag for extra touch point down.</param>
		/// <param name="isTapAndDrag">True if the gesture is a "Tap & Drag" gesture.</param>
		public tTouchData(
			tCoordinate mainPnt = default(tCoordinate),
			tCoordinate deltaPnt = default(tCoordinate),
			tCoordinate deltaPntTotal = default(tCoordinate),
			tCoordinate deltaPntFinish = default(tCoordinate),
			double xScale = 0,
			double yScale = 0,
			double xScaleFinish = 0,
			double yScaleFinish = 0,
			double angle = 0,
			int numTouchPnts = 0,
			eFlickMode flickMode = eFlickMode.FLICK_NONE,
			eGestureMode gestureMode = eGestureMode.GEST_NONE,
			bool inPreciseMode = false,
			bool extraTouchPntDown = false,
			bool isTapAndDrag = false)
		{
			// Parameter defaults match what Default() sets. A zero-initialized value from default
			// or new tTouchData() bypasses this constructor, so its enums hold 0. That equals
			// FLICK_NONE and GEST_NONE only if those members are 0.
			MainPnt = mainPnt;
			DeltaPnt = deltaPnt;
			DeltaPntTotal = deltaPntTotal;
			DeltaPntFinish = deltaPntFinish;
			XScale = xScale;
			YScale = yScale;
			XScaleFinish = xScaleFinish;
			YScaleFinish = yScaleFinish;
			Angle = angle;
			NumTouchPnts = numTouchPnts;
			FlickMode = flickMode;
			GestureMode = gestureMode;
			InPreciseMode = inPreciseMode;
			ExtraTouchPntDown = extraTouchPntDown;
			// A new field needs an assignment here and a reset in Default().
			IsTapAndDrag = isTapAndDrag;
		}

		/// <summary>
		/// Setting all values to default.
		/// </summary>
		public void Default()
		{
			// Coordinates and Angle related data for in-progress touches.
			MainPnt.X = MainPnt.Y = 0;
			// Points reset to 0, 0, matching default(tCoordinate) rather than the -1 defaults of
			// the tCoordinate constructor. Because this is a struct, Default() resets only the
			// instance it is called on. Calling it on a copy, such as one returned by a property,
			// leaves the stored value unchanged.
			DeltaPnt.X = DeltaPnt.Y = 0;
			DeltaPntTotal.X = DeltaPntTotal.Y = 0;
			DeltaPntFinish.X = DeltaPntFinish.Y = 0;
			// Scale factors reset to 0, not 1, so anything scaled by them before a new value is
			// computed becomes 0.
			XScale = 0;
			YScale = 0;
			XScaleFinish = 0;
			YScaleFinish = 0;
			Angle = 0;

			NumTouchPnts = 0;

			// Coordinates and Angle related data for finished touches.
			FlickMode = eFlickMode.FLICK_NONE;
			GestureMode = eGestureMode.GEST_NONE;
			InPreciseMode = false;
			ExtraTouchPntDown = false;

			IsTapAndDrag = false;
		}
	}
}
