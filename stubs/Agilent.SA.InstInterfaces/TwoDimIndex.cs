// Stand-in for the instrument's two-dimensional index: which list of a list array, and which element of it.
namespace Agilent.SA.InstInterfaces
{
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
