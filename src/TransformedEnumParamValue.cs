/*
 * Binds a transformed parameter value to enum selection views by building, for enum type T, the
 * member list, a label provider per member and a converter that uses those labels. Each public
 * constructor forwards to one TransformedParamValue overload and then runs InitializeFields for T.
 * The copy constructor instead reuses the source's member list and cached member info. Values
 * builds the member info list lazily on first read and caches it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using MemberInfo = Keysight.XFramework.Common.EnumMemberInfo;

namespace Xsa.Presentation
{
    ///<summary>
    /// Provides binding of a list of enum members to <seealso cref="IEnumView"/> selection UI controls
    /// by implementing the <seealso cref="IEnumViewValue"/> presentation interface.
    ///</summary>
    public class TransformedEnumParamValue<T> : TransformedParamValue<T>, IEnumViewValue
    {
        public TransformedEnumParamValue(
            IParameter param,
            string bindingKey)
            :base(param, bindingKey)
        {
            InitializeFields(typeof(T));
        }

        public TransformedEnumParamValue(
            IDataDictionary data,
            string bindingKey,
            string key,
            IDictionary<string, string> map = null)
            : base(data, bindingKey, key, map)
        {
            InitializeFields(typeof(T));
        }

        public TransformedEnumParamValue(
            IUiDataProvider<IDataDictionary> data,
            string key,
            IDictionary<string, string> map=null)
            : base(data, key, map)
        {
            InitializeFields(typeof(T));
        }

        public TransformedEnumParamValue(
            IUiDataProvider<IDataDictionary> data,
            string key,
            int index,
            IDictionary<string, string> map=null)
            : base(data, key, index, map)
        {
            InitializeFields(typeof(T));
        }

        public TransformedEnumParamValue(
            IUiDataProvider<IDataDictionary> data,
            string key,
            IUiDataProvider<int> indexer,
            IDictionary<string, string> map=null)
            : base(data, key, indexer, map)
        {
            InitializeFields(typeof(T));
        }

        public TransformedEnumParamValue(
            IUiDataProvider<IDataDictionary> data,
            string key,
            string defaultKey,
            IUiDataProvider<int> indexer,
            IDictionary<string, string> map=null)
            : base(data, key, defaultKey, indexer, map)
        {
            InitializeFields(typeof(T));
        }

        public TransformedEnumParamValue(
            IUiDataProvider<IDataDictionary> data, 
            string key, 
            IUiDataProvider<ITwoDimIndex> indexer,
            IParameter shadowParam,
            IDictionary<string, string> map=null)
            : base(data, key, indexer, shadowParam, map)
        {
            InitializeFields(typeof(T));
        }

        protected TransformedEnumParamValue(TransformedEnumParamValue<T> another)
            : base(another)
        {
            // The copy refers to the same member list instance rather than rebuilding it from T.
            _enums = another._enums;
            _enumMembersInfo = another._enumMembersInfo;
        }

        private void InitializeFields(Type enumType)
        {
            try
            {
                // Order matters: labels are generated from the member list, and the converter is
                // built from those labels.
                var members = EnumParamValue.GenerateList(enumType, null);
                _enums.AddRange(members);
                EnumParamValue.GenerateLabelProviders(enumType, _enums, _enumLabels);
                Converter=new EnumParamValue.EnumConverter(Name, _enumLabels);
            }
            catch (Exception e)
            {
                // Any exception here only raises a debug assertion; the instance keeps whatever
                // members or labels were already added, and the converter is not replaced.
                AssertUtil.DebugAssert(
                    String.Format("{0}.InitializeFields()", GetType().Name),
                    false,
                    String.Format("{0}: {1}", e.GetType().Name, e.Message));
            }
        }

        public override ParamValue Clone()
        {
            return new TransformedEnumParamValue<T>(this);
        }

        /// <summary>
        /// Stays null until Values is first read, unless it was copied from another instance.
        /// </summary>
        private IList<MemberInfo> _enumMembersInfo;
        private List<object> _enums = new List<object>();
        private IDictionary<object, LabelProvider> _enumLabels = new Dictionary<object, LabelProvider>();

        /// <seealso cref="IEnumViewValue.Values"/>
        public IEnumerable<MemberInfo> Values 
        { 
            get
            {
                // EnsureInitialized runs the factory only while the field is null; concurrent
                // first reads may each build a list, but only one result is stored and returned.
                return LazyInitializer.EnsureInitialized(ref _enumMembersInfo,
                    () => EnumParamValue.GenerateEnumMembersInfo(_enums, null));
            }
        }
    }
}
