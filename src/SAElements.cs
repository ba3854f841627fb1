using System;
using System.Windows;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// Value points in the x direction might be lesser or larger than those in the y direction.
    /// </summary>
    public struct ValueRange
    {
        /// <summary>
        /// No ordering is enforced, so a min may exceed its max.
        /// </summary>
        private double _xMin, _xMax, _yMin, _yMax;

        public double XMin { get { return _xMin; } }
        public double XMax { get { return _xMax; } }
        public double YMin { get { return _yMin; } }
        public double YMax { get { return _yMax; } }

        public ValueRange(double xMin, double xMax, double yMin, double yMax)
        {
            _xMin = xMin;
            _xMax = xMax;
            _yMin = yMin;
            _yMax = yMax;
        }

        /// <summary>
        /// Never assigned, so Empty equals default(ValueRange), with all four values zero.
        /// </summary>
        private static readonly ValueRange _empty;
        public static ValueRange Empty { get { return _empty; } }

    }
    public abstract class CoordinateConverter
    {
        #region Public Enums

        public enum GridClipping
        {
            None,
            Infinity
        }

        #endregion

        #region Public Properties

        public abstract Rect GridRectangle { get; }
        public abstract ValueRange GridValueRange { get; }
        #endregion

        #region Public Methods

        public abstract double XPositionToValue(double xPosition);
        public abstract double YPositionToValue(double yPosition);
        public abstract double ValueToXPosition(double value);
        public abstract double ValueToYPosition(double value);
        public abstract Point GetTraceControlCoordinatePosition(TouchCoordinate point);

        /// <summary>
        /// Change the specified display rectangle to the value range.
        /// </summary>
        /// <param name="displayRectangle">The specified display rectangle.</param>
        /// <param name="clipping">The values of clipping specify whether the outside grid area is set to infinity or not.</param>
        /// <returns></returns>
        public ValueRange DisplayRectangleToValueRange(Int32Rect displayRectangle, GridClipping clipping = GridClipping.None)
        {
            var left = displayRectangle.X;
            // Right and bottom are the far edges: X=10 and Width=100 give left 10 and right 110.
            var right = displayRectangle.X + displayRectangle.Width;
            var top = displayRectangle.Y;
            var bottom = displayRectangle.Y + displayRectangle.Height;
            var xMin = XPositionToValue(left);
            var xMax = XPositionToValue(right);
            // yMin holds the value at the top edge and yMax the value at the bottom. The names
            // only match the result after the swap in CreateValueRangeFromSideValues.
            var yMin = YPositionToValue(top);
            var yMax = YPositionToValue(bottom);
            if (clipping == GridClipping.Infinity)
            {
                var gridRectangle = GridRectangle;
                if (left < gridRectangle.Left)
                    xMin = Double.NegativeInfinity;
                if (right > gridRectangle.Right)
                    xMax = Double.PositiveInfinity;
                // Top and bottom get the opposite infinities to left and right, because the top
                // edge becomes YMax.
                if (top < gridRectangle.Top)
                    yMin = Double.PositiveInfinity;
                if (bottom > gridRectangle.Bottom)
                    yMax = Double.NegativeInfinity;
            }
            return CreateValueRangeFromSideValues(xMin, yMin, xMax, yMax);
        }

        /// <summary>
        /// Change the specified value range to the display rectangle.
        /// </summary>
        /// <param name="valueRange">The specified value range.</param>
        /// <returns></returns>
        public Int32Rect ValueRangeToDisplayRectangle(ValueRange valueRange)
        {
            var xMin = valueRange.XMin;
            var xMax = valueRange.XMax;
            var yMin = valueRange.YMin;
            var yMax = valueRange.YMax;
            // Convert.ToInt32 rounds half to even (2.5 gives 2, 3.5 gives 4). It throws
            // OverflowException for infinity, NaN or values outside int, so a range from Infinity
            // clipping cannot be converted back.
            var left = Convert.ToInt32(ValueToXPosition(xMin));
            var right = Convert.ToInt32(ValueToXPosition(xMax));
            // YMax maps to the top edge and YMin to the bottom, the inverse of
            // DisplayRectangleToValueRange.
            var top = Convert.ToInt32(ValueToYPosition(yMax));
            var bottom = Convert.ToInt32(ValueToYPosition(yMin));
            return new Int32Rect(left, top, right - left, bottom - top);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The x and y values are normally positive.
        /// </summary>
        /// <param name="left">The x position in the left side.</param>
        /// <param name="top">The y position in the top side.</param>
        /// <param name="right">The x position in the right side.</param>
        /// <param name="bottom">The y position in the bottom side.</param>
        /// <returns></returns>
        public static ValueRange CreateValueRangeFromSideValues(double left, double top, double right, double bottom)
        {
            // Side order becomes min/max order: left=0, top=10, right=5, bottom=-3 gives XMin 0,
            // XMax 5, YMin -3, YMax 10.
            return new ValueRange(left, right, bottom, top);
        }

        #endregion
    }
}
