// Stand-in for the instrument's list parameter: a list of values of one element kind.
using Keysight.Ccl.Api.UI;

namespace Keysight.SA.Data
{
    public interface IListParameter : IParameter
    {
        new ListValue Value { get; set; }

        /// <summary>A parameter describing one element (its kind, limits and steps).</summary>
        object ElementType { get; }
    }
}
