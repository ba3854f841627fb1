namespace Xsa.Presentation
{
	/// <summary>
	/// A '2D' Screen Coordinate.
	/// </summary>
	public struct tCoordinate
	{
		/// <summary>
		/// X axis coordinate.
		/// </summary>
		public int X;

		/// <summary>
		/// Y axis coordinate.
		/// </summary>
		public int Y;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="xVal">Initial X value.</param>
		/// <param name="yVal">Initial Y value.</param>
		public tCoordinate(int xVal = -1, int yVal = -1)
		{
			// Omitted arguments give -1, but new tCoordinate() and default(tCoordinate) skip this
			// and give 0, 0.
			this.X = xVal;
			this.Y = yVal;
		}
	}
}
