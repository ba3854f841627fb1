// Stand-in for the instrument's array of choice parameters.
using System.Collections.Generic;

namespace Keysight.SA.Data
{
    public class EnumParameterArray : ParameterArray<IEnumParameter>, IEnumParameterArray
    {
        public EnumParameterArray(string key, IEnumerable<IEnumParameter> items)
            : base(key, items)
        {
        }
    }
}
