/*
 * Presents a parameter as a two-state boolean value whose display text comes from a chosen pair of
 * resource label lookups. Each constructor hands its data source to the ParamValue base and then
 * calls InitializeLabelFunc, so the label pair is set from the BoolLabelType argument. Overloads
 * that take only a label forward with a null map or map key. TrueValue and FalseValue call the
 * stored delegates on each read, and Converter and Values are rebuilt on every access. Clone goes
 * through the copy constructor, which shares the same delegates.
 */
using Agilent.SA.Utils;

using Keysight.XFramework.Common;
using System;

using EnumMemberInfoList = System.Collections.Generic.List<Keysight.XFramework.Common.EnumMemberInfo>;
using System.Collections.Generic;

namespace Xsa.Presentation {
    /// <summary>
    /// The two fixed members from Values let enum-style views offer exactly true and false.
    /// </summary>
    public class BooleanParamValue : ParamValue, IEnumViewValue {
        /// <summary>
        /// Leaves both label delegates null, so TrueValue and FalseValue read as empty strings
        /// until a label type or delegate is set.
        /// </summary>
        protected BooleanParamValue() { }

        /// <summary>
        /// A null map is accepted, since the label-only overload below passes one; the default
        /// label None leaves both texts empty.
        /// </summary>
        public BooleanParamValue(Agilent.SA.InstInterfaces.IDataDictionary data, string key,
            IDictionary<string, string> map, BoolLabelType label = BoolLabelType.None)
            : base(data, key, map) {
            InitializeLabelFunc(label);
        }

        /// <summary>
        /// The cast to IDictionary is needed: a bare null would also fit the protected overloads
        /// taking an IParameter or an IUiDataProvider&lt;int&gt; plus a label, making the call
        /// ambiguous.
        /// </summary>
        public BooleanParamValue(Agilent.SA.InstInterfaces.IDataDictionary data, string key,
            BoolLabelType label)
            : this(data, key, (IDictionary<string, string>)null, label) {
        }

        /// <summary>
        /// mapKey defaults to null; the label-only overload after this one forwards here with it.
        /// </summary>
        public BooleanParamValue(Keysight.SA.Data.IParameter param, string mapKey = null, BoolLabelType label = BoolLabelType.None)
            : base(param, mapKey) {
            InitializeLabelFunc(label);
        }

        public BooleanParamValue(Keysight.SA.Data.IParameter param, BoolLabelType label)
            : this(param, null, label) {
        }

        /// <summary>
        /// Binds to the array element chosen by activeIndex; how the index is applied is left to
        /// the base.
        /// </summary>
        public BooleanParamValue(Keysight.SA.Data.IParameterArray paramArray, int activeIndex, string mapKey = null, BoolLabelType label = BoolLabelType.None)
            : base(paramArray, activeIndex, mapKey) {
            InitializeLabelFunc(label);
        }

        public BooleanParamValue(Keysight.SA.Data.IParameterArray paramArray, int activeIndex, BoolLabelType label)
            : this(paramArray, activeIndex, null, label) {
        }

        /// <summary>
        /// Here the element index is taken from indexParam instead of a fixed number.
        /// </summary>
        public BooleanParamValue(Keysight.SA.Data.IParameterArray paramArray,
            Keysight.SA.Data.IParameter indexParam, string mapKey = null, BoolLabelType label = BoolLabelType.None)
            : base(paramArray, indexParam, mapKey) {
            InitializeLabelFunc(label);
        }

        public BooleanParamValue(Keysight.SA.Data.IParameterArray paramArray,
            Keysight.SA.Data.IParameter indexParam, BoolLabelType label)
            : this(paramArray, indexParam, null, label) {
        }

        public BooleanParamValue(Agilent.SA.InstInterfaces.IDataDictionary data, string key, int activeIndex,
            IDictionary<string, string> map = null, BoolLabelType label = BoolLabelType.None)
            : base(data, key, activeIndex, map) {
            InitializeLabelFunc(label);
        }

        /// <summary>
        /// Protected label-only form that passes a null map to the public overload above.
        /// </summary>
        protected BooleanParamValue(Agilent.SA.InstInterfaces.IDataDictionary data, string key, int activeIndex, BoolLabelType label)
            : this(data, key, activeIndex, null, label) {
        }

        public BooleanParamValue(Agilent.SA.InstInterfaces.IDataDictionary data, string key, Keysight.SA.Data.IParameter indexParam,
            IDictionary<string, string> map = null, BoolLabelType label = BoolLabelType.None)
            : base(data, key, indexParam, map) {
            InitializeLabelFunc(label);
        }

        protected BooleanParamValue(Agilent.SA.InstInterfaces.IDataDictionary data, string key, Keysight.SA.Data.IParameter indexParam, BoolLabelType label)
            : this(data, key, indexParam, null, label) {
        }

        /// <summary>
        /// The index comes from the indexer provider rather than from a constant.
        /// </summary>
        public BooleanParamValue(Agilent.SA.InstInterfaces.IDataDictionary data, string key, Agilent.SA.InstInterfaces.IUiDataProvider<int> indexer,
            IDictionary<string, string> map = null, BoolLabelType label = BoolLabelType.None)
            : base(data, key, indexer, map) {
            InitializeLabelFunc(label);
        }

        protected BooleanParamValue(Agilent.SA.InstInterfaces.IDataDictionary data, string key, Agilent.SA.InstInterfaces.IUiDataProvider<int> indexer, BoolLabelType label)
            : this(data, key, indexer, null, label) {
        }

        /// <summary>
        /// Passes a new BooleanParameter to the base together with the list and index.
        /// </summary>
        public BooleanParamValue(Keysight.SA.Data.ListParameter listParam, int activeIndex,
            string mapKey = null, BoolLabelType label = BoolLabelType.None)
            : base(listParam, activeIndex, new Keysight.SA.Data.BooleanParameter(), mapKey) {
            InitializeLabelFunc(label);
        }

        /// <summary>
        /// Takes a provider of the data dictionary rather than the dictionary itself.
        /// </summary>
        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key,
            IDictionary<string, string> map = null, BoolLabelType label = BoolLabelType.None)
            : base(data, key, map) {
            InitializeLabelFunc(label);
        }

        /// <summary>
        /// The cast picks the map overload; a bare null would also match the overload taking an
        /// IUiDataProvider&lt;int&gt; indexer and a label.
        /// </summary>
        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key, BoolLabelType label)
            : this(data, key, (IDictionary<string, string>)null, label) {
        }

        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key, int index,
            IDictionary<string, string> map = null, BoolLabelType label = BoolLabelType.None) : base(data, key, index, map) {
            InitializeLabelFunc(label);
        }

        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key, int index, BoolLabelType label) : this(data, key, index, null, label) {
        }

        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key, Agilent.SA.InstInterfaces.IUiDataProvider<int> indexer, IDictionary<string, string> map = null, BoolLabelType label = BoolLabelType.None) : base(data, key, indexer, map) {
            InitializeLabelFunc(label);
        }

        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key, Agilent.SA.InstInterfaces.IUiDataProvider<int> indexer, BoolLabelType label) : this(data, key, indexer, null, label) {
        }

        /// <summary>
        /// defaultKey is handed to the base together with the key and indexer.
        /// </summary>
        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key, string defaultKey, Agilent.SA.InstInterfaces.IUiDataProvider<int> indexer, IDictionary<string, string> map = null, BoolLabelType label = BoolLabelType.None) : base(data, key, defaultKey, indexer, map) {
            InitializeLabelFunc(label);
        }

        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key, string defaultKey, Agilent.SA.InstInterfaces.IUiDataProvider<int> indexer, BoolLabelType label) : this(data, key, defaultKey, indexer, null, label) {
        }

        /// <summary>
        /// Uses a two-dimensional index provider; shadowParam is passed through to the base.
        /// </summary>
        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key, Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.ITwoDimIndex> indexer,
                                     Keysight.SA.Data.IParameter shadowParam, IDictionary<string, string> map = null, BoolLabelType label = BoolLabelType.None) : base(data, key, indexer, shadowParam, map) {
            InitializeLabelFunc(label);
        }

        public BooleanParamValue(Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.IDataDictionary> data, string key, Agilent.SA.InstInterfaces.IUiDataProvider<Agilent.SA.InstInterfaces.ITwoDimIndex> indexer,
                                     Keysight.SA.Data.IParameter shadowParam, BoolLabelType label) : this(data, key, indexer, shadowParam, null, label) {
        }

        /// <summary>
        /// Copies the delegate references, not their results, so the clone keeps following the same
        /// label lookups; the base copies the rest.
        /// </summary>
        protected BooleanParamValue(BooleanParamValue another)
            : base(another) {
            TrueLabelFunc = another.TrueLabelFunc;
            FalseLabelFunc = another.FalseLabelFunc;
        }

        /// <summary>
        /// Maps the label kind to a pair of lookups, true text first and false second. For example,
        /// OnOff stores the On and Off resources, so a true value shows the On text.
        /// AutoDetectManual and AutoRangeManual share the Manual text for false.
        /// </summary>
        private void InitializeLabelFunc(BoolLabelType label = BoolLabelType.None) {
            switch (label) {
                case BoolLabelType.None: {
                        TrueLabelFunc = null;
                        FalseLabelFunc = null;
                        break;
                    }
                case BoolLabelType.AutoMan: {
                        TrueLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.Auto;
                        FalseLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.Man;
                        break;
                    }
                case BoolLabelType.OnOff: {
                        TrueLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.On;
                        FalseLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.Off;
                        break;
                    }
                case BoolLabelType.EnableDisable: {
                        TrueLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.Enabled;
                        FalseLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.Disabled;
                        break;
                    }
                case BoolLabelType.YesNo: {
                        TrueLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.Yes;
                        FalseLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.No;
                        break;
                    }
                case BoolLabelType.TrueFalse: {
                        TrueLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.True;
                        FalseLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.False;
                        break;
                    }
                case BoolLabelType.AutoDetectManual: {
                        TrueLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.AutoDetect;
                        FalseLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.Manual;
                        break;
                    }
                case BoolLabelType.AutoRangeManual: {
                        TrueLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.AutoSpaceRange;
                        FalseLabelFunc = Agilent.SA.Application.ResourceCatalog.SoftpanelResources.Methods.Manual;
                        break;
                    }


                // Any value without a case, such as an integer cast to BoolLabelType, is treated
                // like None.
                default: {
                        TrueLabelFunc = null;
                        FalseLabelFunc = null;
                        break;
                    }
            }
        }

        /// <summary>
        /// Write-only. Each assignment replaces both delegates, so it overrides any TrueLabelFunc
        /// or FalseLabelFunc set earlier, and None clears them.
        /// </summary>
        public BoolLabelType InitLabelType {
            set {
                InitializeLabelFunc(value);
            }
        }


        /// <summary>
        /// Returns string.Empty when no delegate is set. Otherwise it calls the delegate on every
        /// read, so the text reflects the resource at the moment of the read.
        /// </summary>
        public string TrueValue {
            get {
                if (this.TrueLabelFunc == null) { return string.Empty; }
                return TrueLabelFunc();
            }
        }

        /// <summary>
        /// May be set directly to supply a custom label; null makes TrueValue empty.
        /// </summary>
        public Func<string> TrueLabelFunc { get; set; }

        public string FalseValue {
            get {
                if (this.FalseLabelFunc == null) { return string.Empty; }
                return FalseLabelFunc();
            }
        }

        /// <summary>
        /// May be set directly to supply a custom label; null makes FalseValue empty.
        /// </summary>
        public Func<string> FalseLabelFunc { get; set; }

        /// <summary>
        /// Builds a new array on each read, listing true before false; both entries share the same
        /// two remaining flags.
        /// </summary>
        public System.Collections.Generic.IEnumerable<EnumMemberInfo> Values {
            get {
                return new EnumMemberInfo[]  {
                    new EnumMemberInfo(true, true, true),
                    new EnumMemberInfo(false, true, true)
                };
            }
        }

        public override Type Type { get { return typeof(bool); } }

        /// <summary>
        /// Built fresh on each read from FalseValue and TrueValue, in that order, so label changes
        /// show up in the next converter returned; the setter discards its argument.
        /// </summary>
        public override ValueConverter Converter {
            get {
                return new BoolConverter(FalseValue, TrueValue);
            }
            set { }
        }

        /// <summary>
        /// Returns a BooleanParamValue through the copy constructor, which keeps the label
        /// delegates.
        /// </summary>
        public override ParamValue Clone() {
            return new BooleanParamValue(this);
        }
    }
 }
