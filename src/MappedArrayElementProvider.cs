/*
 * Keeps an array element provider pointed at the element whose index an int data provider
 * currently holds. The factory methods construct the provider and then call Initialize. After the
 * base setup, Initialize pushes the indexer's current value through OnIndexChanged, so an initial
 * element is selected. Subscribe attaches OnIndexChanged to the indexer and applies its value
 * again, and UnSubscribe detaches it.
 */
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils; using Keysight.SA.Data;
using System;
using System.Collections.Generic;

namespace Xsa.Presentation {
    public class MappedArrayElementProvider : ArrayElementProviderBase {
        private IUiDataProvider<int> _indexer;
        /// <summary>
        /// Initialize runs after construction, so _indexer is already set when OnIndexChanged reads
        /// it.
        /// </summary>
        public static MappedArrayElementProvider NewProvider(IParamOwner owner, IDataDictionary data, string key, IUiDataProvider<int> indexer, IDictionary<string, string> map = null, bool useValueChanged = false) {
            MappedArrayElementProvider provider = new MappedArrayElementProvider(owner, indexer, useValueChanged);
            provider.Initialize(data, key, map);
            return provider;
        }

        public static MappedArrayElementProvider NewProvider(IParamOwner owner, IParameterArray paramArray, IUiDataProvider<int> indexer, bool useValueChanged = false) {
            MappedArrayElementProvider provider = new MappedArrayElementProvider(owner, indexer, useValueChanged);
            provider.Initialize(paramArray);
            return provider;
        }

        protected MappedArrayElementProvider(IParamOwner owner, IUiDataProvider<int> indexer, bool useValueChanged = false) : base(owner, useValueChanged)
        {
            AssertUtil.DebugAssert(DebugAssertKey, indexer != null);
            this._indexer = indexer;
        } 
        /// <summary>
        /// The copy shares the same indexer object with the original.
        /// </summary>
        protected MappedArrayElementProvider(IParamOwner owner, MappedArrayElementProvider another) : base(owner, another) {
            AssertUtil.DebugAssert(DebugAssertKey, another != null);
            this._indexer = another._indexer;
        }

        protected override void Initialize(IParameterArray paramArray) {
            base.Initialize(paramArray);
            OnIndexChanged(_indexer, null);
        }

        protected override void Initialize(IDataDictionary data, string key, IDictionary<string, string> map = null) {
            base.Initialize(data, key, map);
            OnIndexChanged(_indexer, null); // make the initial value.
        }

        public override IParamProvider Clone(IParamOwner owner) { return new MappedArrayElementProvider(owner, this); }

        /// <summary>
        /// Passes the indexer's current data to SetActiveIndex inside ConditionalInvoke; the sender
        /// and arguments are ignored.
        /// </summary>
        private void OnIndexChanged(object sender, EventArgs eventArgs) {
            if (_indexer != null)
                ConditionalInvoke(() => {
                    this.SetActiveIndex(_indexer.Data);
                });
        }

        /// <summary>
        /// Reads the index again after attaching, so a change made while unsubscribed is picked up.
        /// </summary>
        protected override void Subscribe() {
            base.Subscribe();

            if (_indexer != null) {
                _indexer.Attach(OnIndexChanged, Owner);
                OnIndexChanged(_indexer, null);
            }
        }

        /// <summary>
        /// After detaching, index changes no longer move the active element.
        /// </summary>
        protected override void UnSubscribe() {
            base.UnSubscribe();

            if (_indexer != null)
                _indexer.Detach(OnIndexChanged);
        }
    }
}
