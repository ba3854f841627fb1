using Agilent.SA.InstInterfaces;

namespace Xsa.Presentation.Tests.Support
{
    /// <summary>Which list of a list array, and which element of it.</summary>
    public class TwoDimIndex : ITwoDimIndex
    {
        public TwoDimIndex(int primary, int secondary)
        {
            Primary = primary;
            Secondary = secondary;
        }

        public int Primary { get; private set; }
        public int Secondary { get; private set; }
    }
}
