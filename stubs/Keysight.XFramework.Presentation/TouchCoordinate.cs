// Stand-in for the framework's touch coordinate: a point of a gesture in whole device pixels.
namespace Keysight.XFramework.Presentation
{
    public struct TouchCoordinate
    {
        public TouchCoordinate(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; }
        public int Y { get; }
    }
}
