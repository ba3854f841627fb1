// Stand-in for the instrument's parameter array of any parameter kind.
using System.Collections.Generic;

namespace Keysight.SA.Data
{
    public class ParameterArray : ParameterArray<IParameter>
    {
        public ParameterArray(string key, params IParameter[] items)
            : base(key, items)
        {
        }

        public ParameterArray(string key, IEnumerable<IParameter> items)
            : base(key, items)
        {
        }
    }
}
