/*
 * Provides a parameter that is either given directly or looked up once in a dictionary by key,
 * optionally renamed through a map. Unlike the set providers, it does not watch the dictionary
 * afterwards. The parameter changes only when SafeSwapParam is called, which uses the same
 * owner-dispatched swap as the first lookup.
 */
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{


    /// <summary>
    /// Implements IParamProvider to support a GuiParameter
    /// </summary>
    public class SimpleParamProvider: ParamProviderBase, ISwapSimpleParam
    {

        public static SimpleParamProvider NewProvider(IParamOwner owner, IDataDictionary data, string key, IDictionary<string, string> map = null, bool useValueChanged = false)
        {
            var newProvider = new SimpleParamProvider(owner, useValueChanged);
            newProvider.Initialize(data, key, map);
            return newProvider;
        }

        public static SimpleParamProvider NewProvider(IParamOwner owner, IParameter param, bool useValueChanged = false)
        {
            var newProvider = new SimpleParamProvider(owner, useValueChanged);
            newProvider.Initialize(param);
            return newProvider;
        }


        #region Constructors
        protected SimpleParamProvider(IParamOwner owner, bool useValueChanged = false)
            : base(owner, useValueChanged)
        {
        }

        protected SimpleParamProvider(IParamOwner owner, SimpleParamProvider another)
            : base(owner, another)
        { }
       
        /// <summary>
        /// Looks up the parameter through the optional key map and passes it to the base
        /// Initialize, which swaps it in and notifies the owner.
        /// </summary>
        protected virtual void Initialize(IDataDictionary data, string key, IDictionary<string, string> map = null)
        {
            Initialize(SafeGetParam<IParameter>(data, key, map));
        }
        #endregion

        public override IParamProvider Clone(IParamOwner owner)
        {
            return new SimpleParamProvider(owner, this);
        }

        /// <summary>
        /// to substitute GUI param. IParamBound interface 
        /// </summary>
        /// <param name="param"></param>
        public void SafeSwapParam(IParameter param)
        {
            AssertUtil.DebugAssert(DebugAssertKey, param != null);
            SwapParameter(param);
        }
        public void SafeSwapParam<TParam>(IDataDictionary data, string key, IDictionary<string, string> map = null) where TParam : class, IParameter
        {
            // Unlike the overload above, this one asserts nothing about the looked-up result
            // before swapping it in.
            SwapParameter(SafeGetParam<TParam>(data, key, map));
        }
    }
}
