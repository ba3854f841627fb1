// Stand-in for the instrument's array of text parameters.
using System.Collections.Generic;

namespace Keysight.SA.Data
{
    public class StringParameterArray : ParameterArray<IStringParameter>, IStringParameterArray
    {
        public StringParameterArray(string key, IEnumerable<IStringParameter> items)
            : base(key, items)
        {
        }
    }
}
