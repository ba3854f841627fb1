// Stand-in for the instrument's typed column of a table (a list value of one element type).
namespace Keysight.Ccl.Api.UI
{
    public class ColumnData<T> : ListValue
    {
        public ColumnData(T[] items)
            : base(items)
        {
        }
    }
}
