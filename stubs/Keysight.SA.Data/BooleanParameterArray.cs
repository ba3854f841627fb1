// Stand-in for the instrument's array of on/off parameters.
using System.Collections.Generic;

namespace Keysight.SA.Data
{
    public class BooleanParameterArray : ParameterArray<IBooleanParameter>, IBooleanParameterArray
    {
        public BooleanParameterArray(string key, IEnumerable<IBooleanParameter> items)
            : base(key, items)
        {
        }
    }
}
