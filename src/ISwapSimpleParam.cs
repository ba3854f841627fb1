/*
 * Swaps in a parameter, either given directly or taken from a data dictionary key as TParam, with
 * an optional string map that defaults to null.
 */
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
    public interface ISwapSimpleParam
    {
        void SafeSwapParam(IParameter param);

        void SafeSwapParam<TParam>(IDataDictionary data, string key, IDictionary<string, string> map = null) where TParam : class, IParameter;
    }
}
