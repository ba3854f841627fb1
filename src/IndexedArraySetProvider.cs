/*
 * Supplies an array-set parameter provider whose selected element is picked by an integer index
 * stored in the provider itself. The static factory is the only public way to build one: it
 * constructs and then calls Initialize with the optional key map. Assigning ActiveIndex raises the
 * index-change handler, and UpdateIndex swaps in the array element at that index.
 */
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
    public class IndexedArraySetProvider : ArraySetProviderBase<IParameterArray, int>, IIndexProvider
    {
        public static IndexedArraySetProvider NewProvider(
            IParamOwner owner,
            IUiDataProvider<IDataDictionary> data,
            string key,
            int index,
            IDictionary<string, string> map=null,
            bool useValueChanged = false)
        {
            // Construction must come before Initialize(map), because the constructors are
            // protected and leave mapping to the later call.
            IndexedArraySetProvider ap =
                new IndexedArraySetProvider(owner, data, key, index, useValueChanged);
            ap.Initialize(map);
            return ap;
        }

        protected IndexedArraySetProvider(
            IParamOwner owner,
            IUiDataProvider<IDataDictionary> data,
            string key,
            int index,
            bool useValueChanged = false)
            : base(owner, data, key, index, useValueChanged)
        {
            // The negative-index check runs only in debug builds; UpdateIndex also ignores a
            // negative index.
            AssertUtil.DebugAssert(DebugAssertKey, index >= 0);
        }

        protected IndexedArraySetProvider(
            IParamOwner owner,
            IndexedArraySetProvider another)
            : base(owner, another) { }

        public int ActiveIndex
        {
            get { return _index; }
            set 
            {
                // Assigning the current index again is ignored, so no index-change notification
                // fires for it.
                if (_index != value)
                {
                    _index = value;
                    OnIndexChanged(this, null);
                }
            }
        }

        public override IParamProvider Clone(IParamOwner owner)
        {
            return new IndexedArraySetProvider(owner, this);
        }

        protected override void UpdateIndex()
        {
            // With no collection, or with a negative index, the current parameter is left in
            // place.
            if (_index<0 || _collection == null) return;
            
            SwapParameter(_collection[_index]);
        }
    }

}
