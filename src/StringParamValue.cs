/*
 * A string-typed parameter value: each constructor forwards to the matching ParamValue
 * constructor, and the class only reports string as its value type and clones itself.
 */
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
    /// <summary>
    ///  See Also: EnumParamValue&lt;TMember&gt;
    /// </summary>
    public class StringParamValue : ParamValue
    {
        /// <summary>
        /// The parameterless constructor is protected, so only derived classes can create an
        /// unbound instance.
        /// </summary>
        protected StringParamValue() : base() { }

        public StringParamValue(IParameter param, string mapKey=null) : base(param, mapKey) { }

        public StringParamValue(IDataDictionary data, string key, IDictionary<string, string> map=null) : base(data, key, map) { }

        public StringParamValue(IParameterArray param, int activeIndex, string mapKey=null) : base(param, activeIndex, mapKey) { }

        public StringParamValue(IUiDataProvider<IDataDictionary> data, string key, IDictionary<string, string> map=null) : base(data, key, map) { }

        public StringParamValue(IUiDataProvider<IDataDictionary> data, string key, int index, IDictionary<string, string> map=null) : base(data, key, index, map: map) { }

        protected StringParamValue(StringParamValue another) : base(another) { }

        public override System.Type Type
        {
            // The reported type is string regardless of the bound parameter.
            get { return typeof (string); }
        }

        public override ParamValue Clone()
        {
            // Cloning uses the copy constructor, so the copy is still a StringParamValue.
            return new StringParamValue(this);
        }
    }
}
