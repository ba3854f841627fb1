// Stand-in for the instrument's array of list parameters.
namespace Keysight.SA.Data
{
    public class ListParameterArray : ParameterArray<IListParameter>, IListParameterArray
    {
        public ListParameterArray(string key, params IListParameter[] items)
            : base(key, items)
        {
        }
    }
}
