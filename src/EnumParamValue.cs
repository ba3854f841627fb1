using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using Agilent.SA.InstInterfaces;
using Agilent.SA.Types;
using Agilent.SA.Utils;
using Keysight.SA.Data;
using Keysight.XFramework.Common;
using EnumMemberInfo = Keysight.XFramework.Common.EnumMemberInfo;

namespace Xsa.Presentation
{
    /// <summary>
    /// Represents data values whose enum value type is specified via a keys, and each enum value is defined by
    /// a <see cref="LabelProvider" />.
    /// </summary>
    public class EnumParamValue : ParamValue, IEnumViewValue
    {
        #region Fields

        private Type _enumType;
        private IList<EnumMemberInfo> _enumMembersInfo;
        private List<object> _enums = new List<object>();
        private IDictionary<object, LabelProvider> _enumLabels = new Dictionary<object, LabelProvider>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance with parameter 'key' in a given data dictionary and a list of potential values.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="entries">The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, IEnumerable<object> entries = null, IDictionary<string, string> map = null)
            : base(data, key, map)
        {
            // The enum type is the runtime type of the current value, so Parameter and its Value
            // must be non-null here. This line is outside InitializeFields' try block, so a null
            // throws out of the constructor. Passing the parameter means null entries list the
            // parameter's own members, disabled ones included, rather than every value of the
            // type.
            InitializeFields(Parameter.Value.GetType(), entries, Parameter as IEnumParameter);
        }

        /// <summary>
        /// Creates a new instance given a data dictionary, a parameter key, and a map containing labels for each 
        /// enum value supported by the parameter
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, IEnumerable<KeyValuePair<object, LabelProvider>> labels,
            IDictionary<string, string> map = null)
            : base(data, key, map)
        {
            // A null labels collection here is reported and leaves the instance with no values.
            // The overloads that check for null instead fall back to the whole enum.
            InitializeFields(Parameter.Value.GetType(), labels);
        }

        /// <summary>
        /// Creates an instance with the specified parameter assigned to it. The parameter key as it is seen in the
        /// backing datum is pulled from the parameter.
        /// </summary>
        /// <param name="param">The parameter to assign.</param>
        /// <param name="entries">The collection of enums permitted for this instance.</param>
        /// <param name="mapKey">An alter key to use for user scope default values. Optional</param>
        public EnumParamValue(IEnumParameter param, IEnumerable<object> entries = null, string mapKey = null)
            : base(param, mapKey)
        {
            // The enum type comes from the runtime type of the parameter's current value, so param
            // and param.Value must be non-null.
            InitializeFields(param.Value.GetType(), entries, param);
        }

        /// <summary>
        /// Creates a new instance given an enum parameter and a map containing labels for each enum value supported by the
        /// parameter.
        /// </summary>
        /// <param name="param">The parameter to assign.</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="mapKey">An alter key to use for user scope default values. Optional</param>
        public EnumParamValue(IParameter param, IEnumerable<KeyValuePair<object, LabelProvider>> labels,
            string mapKey = null)
            : base(param, mapKey)
        {
            // As with the other label overloads without a null check, null labels produce an empty
            // value list rather than the full enum.
            InitializeFields(param.Value.GetType(), labels);
        }

        /// <summary>
        /// Creates a new instance given a parameter array with a specific index, an enum type, and a list of values
        /// permitted for that enum type.
        /// </summary>
        /// <param name="paramArray">The parameter array</param>
        /// <param name="activeIndex">The index of the active parameter in the parameter array</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="entries">The collection of enums permitted for this instance.</param>
        /// <param name="mapKey">An alter key to use for user scope default values. Optional</param>
        public EnumParamValue(IParameterArray paramArray, int activeIndex, Type enumType,
            IEnumerable<object> entries, string mapKey = null)
            : base(paramArray, activeIndex, mapKey)
        {
            // The parameter is passed as null on purpose, so null entries produce every value of
            // enumType rather than a list taken from the array's members.
            InitializeFields(enumType, entries, null);
        }

        /// <summary>
        /// Creates a new instance given a parameter array, and a map containing labels for each enum value supported by
        /// the parameter.
        /// </summary>
        /// <param name="paramArray">The parameter array</param>
        /// <param name="activeIndex">The index of the active parameter in the parameter array</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="mapKey">An alter key to use for user scope default values. Optional</param>
        public EnumParamValue(IParameterArray paramArray, int activeIndex, Type enumType,
            IEnumerable<KeyValuePair<object, LabelProvider>> labels, string mapKey = null)
            : base(paramArray, activeIndex, mapKey)
        {
            // Null labels fall back to every value of the enum type, each with its default
            // EnumLabelProvider.
            if (labels == null)
                InitializeFields(enumType);
            else
                InitializeFields(enumType, labels);
        }

        /// <summary>
        /// Creates an instance with the specified parameter array and activeIndex assigned to it.
        /// </summary>
        /// <param name="paramArray">The parameter array to assign.</param>
        /// <param name="activeIndex">The passed in active index for the base class</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="mapKey">An alter key to use for user scope default values. Optional</param>
        public EnumParamValue(IParameterArray paramArray, int activeIndex, Type enumType, string mapKey = null)
            : base(paramArray, activeIndex, mapKey)
        {
            InitializeFields(enumType);
        }


        /// <summary>
        /// Creates an instance with the specified list parameter and active index assigned to it.
        /// The constructed parameter (in base class) will be an EnumParameter that wraps the same list parameter.
        /// </summary>
        /// <param name="listParam">The list parameter to assign.</param>
        /// <param name="activeIndex">The passed in active index for the base class</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="mapKey">An alter key to use for user scope default values. Optional</param>
        public EnumParamValue(IListParameter listParam, int activeIndex, Type enumType, string mapKey = null)
            : base(listParam, activeIndex, new EnumParameter(enumType), mapKey)
        {
            InitializeFields(enumType);
        }

        /// <summary>
        /// Creates an instance with parameter 'key' in a given data dictionary and a list of potential values.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="activeIndex">Specifies the user to extract out of the list.</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="entries">The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, int activeIndex, Type enumType,
            IEnumerable<object> entries, IDictionary<string, string> map = null)
            : base(data, key, activeIndex, map)
        {
            InitializeFields(enumType, entries);
        }

        /// <summary>
        /// Creates a new instance given a data dictionary, a parameter key, and a map containing labels for each 
        /// enum value supported by the parameter
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="activeIndex">Specifies the user to extract out of the list.</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, int activeIndex, Type enumType,
            IEnumerable<KeyValuePair<object, LabelProvider>> labels, IDictionary<string, string> map = null)
            : base(data, key, activeIndex, map)
        {
            if (labels == null)
                InitializeFields(enumType);
            else
                InitializeFields(enumType, labels);
        }

        /// <summary>
        /// Creates an instance with the specified parameter to be assigned to the newly created EnumParameter.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="activeIndex">Specifies the user to extract out of the list.</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, int activeIndex, Type enumType, IDictionary<string, string> map = null)
            : base(data, key, activeIndex, map)
        {
            InitializeFields(enumType);
        }

        /// <summary>
        /// Creates an instance with key index in data.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexParam">The 1-dimension index param whose value specifies the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="entries">The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, IParameter indexParam, Type enumType,
            IEnumerable<object> entries, IDictionary<string, string> map = null)
            : base(data, key, indexParam, map)
        {
            InitializeFields(enumType, entries);
        }

        /// <summary>
        /// Creates a new instance given a data dictionary, a parameter key, and a map containing labels for each 
        /// enum value supported by the parameter
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexParam">The 1-dimension index param whose value specifies the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, IParameter indexParam, Type enumType,
            IEnumerable<KeyValuePair<object, LabelProvider>> labels, IDictionary<string, string> map = null)
            : base(data, key, indexParam, map)
        {
            if (labels == null)
                InitializeFields(enumType);
            else
                InitializeFields(enumType, labels);
        }

        /// <summary>
        /// Creates an instance with the specified parameter assigned to it. The parameter key as it is seen in the
        /// backing datum is pulled from the parameter.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexParam">The 1-dimension index param whose value specifies the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, IParameter indexParam, Type enumType,
            IDictionary<string, string> map = null)
            : base(data, key, indexParam, map)
        {
            InitializeFields(enumType);
        }

        /// <summary>
        /// Creates an instance with key index in data.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexer">The 1-dimension index param whose value specifies the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="entries">The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, IUiDataProvider<int> indexer, Type enumType,
            IEnumerable<object> entries, IDictionary<string, string> map = null)
            : base(data, key, indexer, map)
        {
            InitializeFields(enumType, entries);
        }

        /// <summary>
        /// Creates a new instance given a data dictionary, a parameter key, and a map containing labels for each 
        /// enum value supported by the parameter
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexer">The 1-dimension index param whose value specifies the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, IUiDataProvider<int> indexer, Type enumType,
            IEnumerable<KeyValuePair<object, LabelProvider>> labels, IDictionary<string, string> map = null)
            : base(data, key, indexer, map)
        {
            if (labels == null)
                InitializeFields(enumType);
            else
                InitializeFields(enumType, labels);
        }

        /// <summary>
        /// Creates an instance with the specified parameter assigned to it. The parameter key as it is seen in the
        /// backing datum is pulled from the parameter.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexer">The 1-dimension index param whose value specifies the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IDataDictionary data, string key, IUiDataProvider<int> indexer, Type enumType,
            IDictionary<string, string> map = null)
            : base(data, key, indexer, map)
        {
            InitializeFields(enumType);
        }

        /// <summary>
        /// Constructs an instance that represents a simple enum data type that has no index nor sub-key, meaning
        /// the data manager gets the data directly from the data dictionary for the specified key.
        /// </summary>
        /// <param name="data">The UI data provider that provides the data dictionary.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, Type enumType,
            IDictionary<string, string> map = null)
            : base(data, key, map)
        {
            InitializeFields(enumType);
        }

        /// <summary>
        /// Constructs an instance that represents a simple enum data type that has no index nor sub-key, meaning
        /// the data manager gets the data directly from the data dictionary for the specified key.
        /// </summary>
        /// <param name="data">The UI data provider that provides the data dictionary.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="entries">A custom list of enum values to use in place of the actual type, e.g. filtering 
        /// intended to modify the options the user sees, like 'switch' displays.
        /// The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, IEnumerable<object> entries = null,
            IDictionary<string, string> map = null)
            : base(data, key, map)
        {
            InitializeFields(Parameter.Value.GetType(), entries, Parameter as IEnumParameter);
        }

        /// <summary>
        /// Creates an instance that represents a simple enum data type that has no index nor sub-key, meaning
        /// the data manager gets the data directly from the data dictionary for the specified key.
        /// </summary>
        /// <param name="data">The UI data provider that provides the data dictionary.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="entries">A custom list of enum values to use in place of the actual type, e.g. filtering 
        /// intended to modify the options the user sees, like 'switch' displays.
        /// The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, Type enumType,
            IEnumerable<object> entries, IDictionary<string, string> map = null)
            : base(data, key, map)
        {
            // The explicit null parameter makes null entries expand to every value of enumType.
            InitializeFields(enumType, entries, null);
        }

        /// <summary>
        /// Constructs an instance that represents a simple enum data type that has no index nor sub-key, meaning
        /// the data manager gets the data directly from the data dictionary for the specified key.
        /// </summary>
        /// <param name="data">The UI data provider that provides the data dictionary.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, Type enumType,
            IEnumerable<KeyValuePair<object, LabelProvider>> labels, IDictionary<string, string> map = null)
            : base(data, key, map)
        {
            if (labels == null)
                InitializeFields(enumType);
            else
                InitializeFields(enumType, labels);
        }

        /// <summary>
        /// Constructs an instance that represents a simple enum data type that has no index nor sub-key, meaning
        /// the data manager gets the data directly from the data dictionary for the specified key.
        /// </summary>
        /// <param name="data">The UI data provider that provides the data dictionary.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, IEnumerable<KeyValuePair<object, LabelProvider>> labels, IDictionary<string, string> map = null)
            :base(data, key, map)
        {
            // Null labels here give an empty value list, not the full enum. The type comes from
            // the current value, which must be non-null.
            InitializeFields(Parameter.Value.GetType(), labels);
        }

        /// <summary>
        /// Constructs an instance that represents an enum data with a custom, constant index value, meaning
        /// the data manager gets the data directly from the data dictionary for the specified key.
        /// The custom index passed into this constructor is intended to be used by RadioButtonGroupEx which contains
        /// multiple RadioButtons, each one need a different index.
        /// </summary>
        /// <param name="data">The UI data provider that provides the data dictionary.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="index">A constant user instantiation index</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, int index, Type enumType, IDictionary<string, string> map = null)
            : base(data, key, index, map)
        {
            InitializeFields(enumType);
        }

        /// <summary>
        /// Creates an instance that represents an enum data with a custom, constant index value, meaning
        /// the data manager gets the data directly from the data dictionary for the specified key.
        /// The custom index passed into this constructor is intended to be used by RadioButtonGroupEx which contains
        /// multiple RadioButtons, each one need a different index.
        /// </summary>
        /// <param name="data">The UI data provider that provides the data dictionary.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="index">A constant user instantiation index</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="entries">A custom list of enum values to use in place of the actual type, e.g. filtering 
        /// intended to modify the options the user sees, like 'switch' displays.
        /// The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, int index, Type enumType,
            IEnumerable<object> entries, IDictionary<string, string> map = null)
            : base(data, key, index, map)
        {
            InitializeFields(enumType, entries);
        }

        /// <summary>
        /// Creates an instance that represents an enum data with a custom, constant index value, meaning
        /// the data manager gets the data directly from the data dictionary for the specified key.
        /// The custom index passed into this constructor is intended to be used by RadioButtonGroupEx which contains
        /// multiple RadioButtons, each one need a different index.
        /// </summary>
        /// <param name="data">The UI data provider that provides the data dictionary.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="index">A constant user instantiation index</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, int index, Type enumType,
            IEnumerable<KeyValuePair<object, LabelProvider>> labels, IDictionary<string, string> map = null)
            : base(data, key, index, map)
        {
            if (labels == null)
                InitializeFields(enumType);
            else
                InitializeFields(enumType, labels);
        }

        /// <summary>
        /// Creates an instance with key index in data.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexer">The 1-dimension index provider that provides the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, IUiDataProvider<int> indexer, Type enumType,
            IDictionary<string, string> map = null)
            : base(data, key, indexer, map)
        {
            InitializeFields(enumType);
        }

        /// <summary>
        /// Creates an instance with key index in data.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexer">The 1-dimension index provider that provides the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="entries">The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, IUiDataProvider<int> indexer, Type enumType,
                IEnumerable<object> entries, IDictionary<string, string> map = null)
           : base(data, key, indexer, map)
        {
            InitializeFields(enumType, entries);
        }

        /// <summary>
        /// Creates a new instance given a data dictionary, a parameter key, and a map containing labels for each 
        /// enum value supported by the parameter
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexer">The 1-dimension index provider that provides the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, IUiDataProvider<int> indexer, Type enumType,
            IEnumerable<KeyValuePair<object, LabelProvider>> labels, IDictionary<string, string> map = null)
            : base(data, key, indexer, map)
        {
            if (labels == null)
                InitializeFields(enumType);
            else
                InitializeFields(enumType, labels);
        }

        /// <summary>
        /// Creates an instance with default value key in user scope.
        /// Implicit shadow definition is used in this case.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="defaultKey">The backing default UserData key.</param>
        /// <param name="indexer">The 1-dimension index provider that provides the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, string defaultKey,
            IUiDataProvider<int> indexer, Type enumType, IDictionary<string, string> map = null)
            : base(data, key, defaultKey, indexer, map)
        {
            InitializeFields(enumType);
        }

        /// <summary>
        /// Creates an instance with default value key in user scope.
        /// Implicit shadow definition is used in this case.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="defaultKey">The backing default UserData key.</param>
        /// <param name="indexer">The 1-dimension index provider that provides the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="entries">The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, string defaultKey,
            IUiDataProvider<int> indexer, Type enumType, IEnumerable<object> entries, IDictionary<string, string> map = null)
            : base(data, key, defaultKey, indexer, map)
        {
            InitializeFields(enumType, entries);
        }

        /// <summary>
        /// Creates an instance with default value key in user scope. Provided with enum labels.
        /// Implicit shadow definition is used in this case.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="defaultKey">The backing default UserData key.</param>
        /// <param name="indexer">The 1-dimension index provider that provides the user to extract out of the list</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, string defaultKey,
            IUiDataProvider<int> indexer, Type enumType, IEnumerable<KeyValuePair<object, LabelProvider>> labels,
            IDictionary<string, string> map = null)
            : base(data, key, defaultKey, indexer, map)
        {
            if (labels == null)
                InitializeFields(enumType);
            else
                InitializeFields(enumType, labels);
        }

        /// <summary>
        /// Creates an instance that represent an array element with the index determined by the value of 'indexer'
        /// Explicit shadow definition is used in this case, indicating by the specified shadowParam has a default key.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexer">The 2-dimension index provider that provides the index to extract out of the array</param>
        /// <param name="shadowParam">The shadow parameter (in A.14 and later, this shadow parameter is used to provide backing default key)</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, IUiDataProvider<ITwoDimIndex> indexer,
            IParameter shadowParam, Type enumType, IDictionary<string, string> map = null)
            : base(data, key, indexer, shadowParam, map)
        {
            InitializeFields(enumType);
        }

        /// <summary>
        /// Creates an instance that represent an array element with the index determined by the value of 'indexer'
        /// Explicit shadow definition is used in this case, indicating by the specified shadowParam has a default key.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexer">The 2-dimension index provider that provides the index to extract out of the array</param>
        /// <param name="shadowParam">The shadow parameter (in A.14 and later, this shadow parameter is used to provide backing default key)</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="entries">The collection of enums permitted for this instance.</param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, IUiDataProvider<ITwoDimIndex> indexer,
            IParameter shadowParam, Type enumType, IEnumerable<object> entries, IDictionary<string, string> map = null)
            : base(data, key, indexer, shadowParam, map)
        {
            InitializeFields(enumType, entries);
        }

        /// <summary>
        /// Creates an instance that represent an array element with the index determined by the value of 'indexer'
        /// Explicit shadow definition is used in this case, indicating by the specified shadowParam has a default key.
        /// </summary>
        /// <param name="data">The data dictionary holding the parameter.</param>
        /// <param name="key">The backing data key.</param>
        /// <param name="indexer">The 2-dimension index provider that provides the index to extract out of the array</param>
        /// <param name="shadowParam">The shadow parameter (in A.14 and later, this shadow parameter is used to provide backing default key)</param>
        /// <param name="enumType">The enum type</param>
        /// <param name="labels">A collection describing each enum value and its corresponding
        /// <see cref="LabelProvider"/></param>
        /// <param name="map">A dictionary remapping backing data keys. Optional</param>
        public EnumParamValue(IUiDataProvider<IDataDictionary> data, string key, IUiDataProvider<ITwoDimIndex> indexer,
            IParameter shadowParam, Type enumType, IEnumerable<KeyValuePair<object, LabelProvider>> labels,
            IDictionary<string, string> map = null)
            : base(data, key, indexer, shadowParam, map)
        {
            if (labels == null)
                InitializeFields(enumType);
            else
                InitializeFields(enumType, labels);
        }

        /// <summary>
        /// Copy-constructor
        /// </summary>
        /// <param name="another"></param>
        protected EnumParamValue(EnumParamValue another)
            : base(another)
        {
            // Copies share the same lists and label dictionary by reference, not copies of them.
            // Adding a value or label through one instance changes the other. Enabled flags
            // changed by MemberInfoEnabledChanged also show in both once _enumMembersInfo has been
            // built.
            _enumType = another._enumType;
            _enums = another._enums;
            _enumMembersInfo = another._enumMembersInfo;
            _enumLabels = another._enumLabels;
        }

        #endregion Constructors

        #region InitializingFields

        /// <summary>
        /// Builds the values and labels from explicit pairs. _enums follows the order of the pairs.
        /// The first pair for a key wins and later duplicates are skipped. Pairs with null keys are
        /// reported and skipped. Any exception is reported and swallowed, keeping whatever was
        /// added up to that point.
        /// </summary>
        private void InitializeFields(Type enumType, IEnumerable<KeyValuePair<object, LabelProvider>> labels)
        {
            try
            {
                // Set first so that Type is valid even if building the labels fails partway.
                _enumType = enumType;

                if (labels == null)
                {
                    AssertUtil.DebugAssert(GetType().Name + ".InitializeFields()", false,
                        "Cannot pass a null list of labels to constructor");
                }
                else
                {
                    foreach (var entry in labels)
                    {
                        if (entry.Key == null)
                        {
                            AssertUtil.DebugAssert(GetType().Name + ".InitializeFields()", false,
                                "Label entry must have a non-null key");
                        }
                        else
                        {
                            if (!_enumLabels.ContainsKey(entry.Key))
                            {
                                LabelProvider provider = entry.Value;
                                if (provider == null)
                                {
                                    if (enumType.IsEnum)
                                    {
                                        // A null provider for an enum key falls back to the enum's
                                        // own label.
                                        provider = new EnumLabelProvider((Enum)entry.Key);
                                    }
                                    else
                                    {
                                        AssertUtil.DebugAssert(GetType().Name + ".InitializeFields()", false,
                                            enumType.Name + " label entry must have a non-null LabelProvider");
                                        // A non-enum key with no provider is labelled with its
                                        // ToString text, so it can still be shown and parsed back.
                                        provider = new LabelProvider(entry.Key.ToString());
                                    }
                                }
                                // The value and its label are added together, so every value in
                                // _enums has a label. ToString marks any value without one with
                                // "!".
                                _enumLabels.Add(entry.Key, provider);
                                _enums.Add(entry.Key);
                            }
                        }
                    }
                }

                // The converter keeps a reference to _enumLabels rather than a snapshot. Labels
                // added to the dictionary later are still used for conversion without building a
                // new converter.
                Converter = new EnumConverter(Name, _enumLabels);
            }
            catch (Exception e)
            {
                AssertUtil.DebugAssert(GetType().Name + ".InitializeFields()", false,
                    string.Format("{0}: {1}", e.GetType().Name, e.Message));
            }
        }

        /// <summary>
        /// A null entries collection is filled from the parameter's members when a parameter is
        /// given, and from the whole enum type otherwise.
        /// </summary>
        private void InitializeFields(Type enumType, IEnumerable<object> entries, IEnumParameter param = null)
        {
            try
            {
                _enumType = enumType;
                if (entries == null)
                {
                    entries = param == null ? GenerateList(enumType) : GenerateList(param);
                }
                // This appends to the list. Each constructor calls InitializeFields once on an
                // empty list, so the result is the full list. Duplicate entries are kept here,
                // although their labels are stored once.
                _enums.AddRange(entries);

                // Every entry must be an Enum value. A non-Enum entry throws inside
                // GenerateLabelProviders, which reports it and leaves the entries after it without
                // labels. If enumType is not an enum, no labels are generated at all.
                GenerateLabelProviders(enumType, _enums, _enumLabels);
                Converter = new EnumConverter(Name, _enumLabels);
            }
            catch (Exception e)
            {
                AssertUtil.DebugAssert(GetType().Name + ".InitializeFields()", false,
                    string.Format("{0}: {1}", e.GetType().Name, e.Message));
            }
        }

        /// <summary>
        /// Lists every value of the enum type, each labelled by EnumLabelProvider.
        /// </summary>
        private void InitializeFields(Type enumType)
        {
            try
            {
                _enumType = enumType;
                _enums.AddRange(GenerateList(enumType));

                GenerateLabelProviders(enumType, _enums, _enumLabels);
                Converter = new EnumConverter(Name, _enumLabels);
            }
            catch (Exception e)
            {
                AssertUtil.DebugAssert(GetType().Name + ".InitializeFields()", false,
                    string.Format("{0}: {1}", e.GetType().Name, e.Message));
            }
        }

        #endregion InitializingFields

        #region Handling Enums

        /// <summary>
        /// Generates a list of the input Enum type, excluding anything in the excludeList.
        /// </summary>
        /// <param name="enumType">The enum type</param>
        /// <param name="excludeList">The excluded enum list.</param>
        public static IEnumerable<object> GenerateList(Type enumType, IEnumerable<Enum> excludeList = null)
        {
            IList<object> entries = new List<object>();
            // A null or non-enum type gives an empty list, reported through DebugAssert, rather
            // than an exception.
            if (!ValidEnumType(enumType, "EnumParamValue.GenerateList"))
            {
                return entries;
            }

            // SortedSet compares values with Enum.CompareTo, which throws ArgumentException for
            // values of a different enum type. The exclude list must hold only values of enumType.
            var excludeSet = new SortedSet<Enum>();
            if (excludeList != null)
            {
                foreach (var entry in excludeList)
                {
                    if (!excludeSet.Contains(entry))
                        excludeSet.Add(entry);
                }
            }

            // We want the entries in the order that the enum is in already, so we can't just
            // do a union.
            GenerateEnumList(enumType, entries, excludeSet);
            return entries;
        }

        /// <summary>
        /// Generates a list of the input Enum type, excluding anything in the excludeList.
        /// </summary>
        /// <typeparam name="T">The input Enum type</typeparam>
        /// <param name="excludeList">The excluded enum list.</param>
        public static IEnumerable<object> GenerateList<T>(IEnumerable<T> excludeList = null)
        {
            IList<object> entries = new List<object>();
            if (!ValidEnumType(typeof(T), "EnumParamValue.GenerateList<T>"))
            {
                return entries;
            }

            // T must be an enum type (checked above), so each entry boxes to an Enum and the cast
            // below does not yield null.
            var excludeSet = new SortedSet<Enum>();
            if (excludeList != null)
            {
                foreach (T entry in excludeList)
                {
                    var enumEntry = entry as Enum;
                    if (!excludeSet.Contains(enumEntry))
                        excludeSet.Add(enumEntry);
                }
            }

            GenerateEnumList(typeof(T), entries, excludeSet);
            return entries;
        }

        private static void GenerateEnumList(Type enumType, IList<object> entries, ISet<Enum> excludeSet)
        {
            try
            {
                // Enum.GetValues returns values sorted by their underlying value, so the list
                // follows value order. Names sharing one value give equal keys, and the label
                // dictionary keeps only the first of them.
                Array values = Enum.GetValues(enumType);
                foreach (var item in values)
                {
                    var key = (Enum) item;
                    // Exclusion uses value equality, so excluding one name also excludes any other
                    // name with the same value.
                    if (!excludeSet.Contains(key))
                        entries.Add(key);
                }
            }
            catch (Exception e)
            {
                // On failure the list keeps the values added before the exception.
                AssertUtil.DebugAssert(string.Format("EnumParamValue.GenerateList({0}) failed", enumType.Name), false,
                    string.Format("{0}: {1}", e.GetType().Name, e.Message));
            }
        }

        private static bool ValidEnumType(Type enumType, string debugContext)
        {
            if (enumType == null)
            {
                AssertUtil.DebugAssert(debugContext + " failed", false, "The specified type is null!");
                return false;
            }

            if (!enumType.IsEnum)
            {
                AssertUtil.DebugAssert(debugContext + " failed", false,
                    "The specified type is not an Enum: " + enumType.Name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Generates a list of the input enum type, excluding anything from the enum param.
        /// </summary>
        /// <param name="param">The enum parameter.</param>
        /// <param name="includeDisabled">Should include disabled enums in the list?</param>
        public static IEnumerable<object> GenerateList(IEnumParameter param, bool includeDisabled = true)
        {
            IList<object> entries = new List<object>();
            // Order follows the parameter's member info. Disabled members are included by default,
            // so the list holds every member, and the enabled state is applied separately through
            // Values.
            foreach (var info in param.Members.GetEnumMemberInfo())
            {
                if (info.Enabled || includeDisabled)
                {
                    entries.Add(info.EnumValue);
                }
            }

            return entries;
        }

        /// <summary>
        /// Generates a dictionary of labels that match the specified enum values from the enumType
        /// </summary>
        /// <param name="enumType">The enum type</param>
        /// <param name="enums">The enum collection</param>
        /// <param name="enumLabels">The enum label dictionary</param>
        internal static void GenerateLabelProviders(Type enumType, IEnumerable enums, IDictionary<object, LabelProvider> enumLabels)
        {
            // A null or non-enum type adds no labels and leaves enumLabels unchanged.
            if (enumType == null)
            {
                AssertUtil.DebugAssert("EnumParamValue.GenerateList(<null>) failed", false,
                    "Cannot generate list from a null type!");
                return;
            }
            if (!enumType.IsEnum)
            {
                AssertUtil.DebugAssert(
                    string.Format("EnumParamValue.GenerateList({0}) failed", enumType.Name), false,
                    "Cannot generate list from a non-Enum type!");
                return;
            }

            try
            {
                foreach(var entry in enums)
                {
                    // Every item must be an Enum. One that is not throws, and the catch below
                    // stops labelling at that point.
                    Enum item = (Enum)entry;
                    LabelProvider provider = new EnumLabelProvider(item);
                    // Keys already in the dictionary keep their provider, so labels supplied
                    // earlier are not overwritten by the default one.
                    if (provider != null && !enumLabels.ContainsKey(item))
                    {
                        enumLabels.Add(item, provider);
                    }
                }
            }
            catch (Exception e)
            {
                AssertUtil.DebugAssert(
                    string.Format("{0}.GenerateLabelProviders({1}) failed", typeof(EnumParamValue).Name, enumType.Name), false,
                    string.Format("{0}: {1}", e.GetType().Name, e.Message));
            }
        }
        #endregion Handling Enums

        #region ParamView overrides

        /// <summary>
        /// Notify derived classes that a param has been attached to the data manager
        /// </summary>
        protected override void NotifyParamAttach()
        {
            base.NotifyParamAttach();
            if (Parameter != null && Parameter is IEnumParameter)
            {
                var enumParam = Parameter as IEnumParameter;
                // publish and initial filter of disabled items
                foreach (DictionaryEntry item in enumParam.Members)
                {
                    var mi = item.Value as Keysight.SA.Data.EnumMemberInfo;
                    if (mi != null)
                    {
                        mi.EnabledChanged += MemberInfoEnabledChanged;
                        // The handler is also called once right away, to pick up the member's
                        // current enabled state. If Values has not been read yet, this call does
                        // nothing. In that case the list reads Enabled directly when it is built,
                        // so the state matches either way.
                        MemberInfoEnabledChanged(mi, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Notify derived classes that the param has been detached from the data manager
        /// </summary>
        protected override void NotifyParamDetach()
        {
            base.NotifyParamDetach();
            // Unsubscribes the members subscribed in NotifyParamAttach. Without this, the
            // parameter's members would keep this instance alive and keep raising metadata changes
            // on it.
            if (Parameter != null && Parameter is IEnumParameter)
            {
                var enumParam = Parameter as IEnumParameter;
                foreach (DictionaryEntry item in enumParam.Members)
                {
                    var mi = item.Value as Keysight.SA.Data.EnumMemberInfo;
                    if (mi != null)
                    {
                        mi.EnabledChanged -= MemberInfoEnabledChanged;
                    }
                }
            }
        }

        private void MemberInfoEnabledChanged(object sender, EventArgs e)
        {
            // When UseParamEnabled is false, later changes from the parameter are ignored. The
            // enabled state captured when Values was first built still came from the parameter.
            if (UseParamEnabled == false) return;

            var dataMi = sender as Keysight.SA.Data.EnumMemberInfo;
            // Events that arrive before Values has been read are ignored. The list built later
            // reads the current Enabled state itself.
            if (dataMi == null || _enumMembersInfo == null) return;

            // SingleOrDefault expects at most one info per value and throws if the list holds two.
            // Nothing deduplicates _enums when entries are passed in.
            var info = _enumMembersInfo.SingleOrDefault(mi => Equals(mi.Value, dataMi.EnumValue));
            if (info != null)
            {
                info.IsEnabled = dataMi.Enabled;
                // Metadata listeners are told only when a shown value actually changed state.
                OnMetadataChanged();
            }
        }
        #endregion ParamView overrides

        #region Helpers
        /// <summary>
        /// Returns the member info whose value equals the specified entry, or null if no info is found.
        /// </summary>
        /// <param name="entry">The specified enum entry.</param>                
        public EnumMemberInfo GetMemberInfo(object entry)
        {
            // Reading Values here builds the info list if needed. Equals on a boxed enum matches
            // only the same enum type, so a plain integer with the same value finds nothing.
            return Values.Where(e => e.Value.Equals(entry)).FirstOrDefault();
        }

        public override ParamValue Clone()
        {
            // The clone shares this instance's value and label collections through the copy
            // constructor.
            return new EnumParamValue(this);
        }

        #endregion Helpers

        #region ParamValue

        /// <summary>
        /// A list of values that this datum can have, plus any associated info like disabled state.
        /// </summary>
        public IEnumerable<EnumMemberInfo> Values
        {
            get
            {
                // The member info list is built once, on first read, from _enums and from
                // Parameter as it is at that moment. Later changes to _enums are not reflected. If
                // a clone is made before this first read, each instance builds its own list; after
                // it, they share one.
                return LazyInitializer.EnsureInitialized(ref _enumMembersInfo,
                    () => GenerateEnumMembersInfo(_enums, Parameter as IEnumParameter));
            }
        }

        /// <summary>
        /// Turns raw values into member infos. Elements must be non-null, since each one's type is
        /// read. Entries that are already EnumMemberInfo are used as they are. Anything else is
        /// enabled with an empty disabled message, unless the parameter supplies its own info.
        /// </summary>
        public static IList<EnumMemberInfo> GenerateEnumMembersInfo(IList<object> enums, IEnumParameter param = null)
        {
            var infoList = new List<EnumMemberInfo>();
            foreach (var v in enums)
            {
                EnumMemberInfo info = null;
                // When a parameter is given, the parameter decides the info for enum values. A
                // value the parameter has no member info for is dropped from the list entirely,
                // even if it was passed in as an entry.
                if (param != null && v.GetType().IsEnum)//If there is param, then forced member info to be from param (because the enums can be set by the 'entries' that user passed in) 
                {
                    var enumV = (Enum)v;
                    if (param.GetEnumMemberInfo(enumV) != null)
                    {
                        var dataInfo = param.GetEnumMemberInfo(enumV);
                        info = new EnumMemberInfo(v, true, dataInfo.Enabled, dataInfo.DisabledErrorMessage);
                    }
                }
                else if (v is EnumMemberInfo)
                {
                    info = v as EnumMemberInfo;
                }
                else
                {
                    // With no parameter to consult, a value is shown as enabled.
                    info = new EnumMemberInfo(v, true, true, "");
                }

                if (info != null)
                {
                    infoList.Add(info);
                }
            }
            return infoList;
        }

        #region IViewValue Members

        public override string ValueAsString
        {
            get
            {
                // A value with no label converts to an empty string, not to its enum name.
                return Converter.ConvertToString(Value, ValueConverterCulture.CurrentCulture, ValueConverterFormatFlag.Normal);
            }

            set
            {
                // Parsing matches the text against each label through
                // EnumConverter.ConvertFromString.
                Value = Converter.ConvertFromString<object>(value, ValueConverterCulture.CurrentCulture, ValueConverterFormatFlag.Normal);
            }
        }

        public override Type Type
        {
            // This is the enum type fixed at construction. It is not re-read from Parameter.
            get { return _enumType; }
        }

        #endregion IViewValue Members
        #endregion ParamValue

        #region Debug

        /// <summary>
        /// Debug listing of values in display order. "*" marks an EnumLabelProvider with a label
        /// function, "@" marks any other provider with one, and "!" marks a value with no label.
        /// For example, "'X' - MyEnum[2]: A*, B!".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            foreach (var e in _enums)
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(e.ToString());
                if (_enumLabels.ContainsKey(e))
                {
                    LabelProvider lbl = _enumLabels[e];
                    if (lbl.LabelFunc != null || lbl.EnumToLabelFunc != null)
                        sb.Append((lbl is EnumLabelProvider) ? "*" : "@");
                }
                else
                {
                    sb.Append("!");
                }
                
            }
            return string.Format("'{0}' - {1}[{2}]: {3}", Name, _enumType.Name, _enums.Count, sb.ToString());
        }

        #endregion Debug

        #region Nested classes

        /// <summary>
        /// Converts between enum values and their labels, using the label dictionary shared with
        /// the owning EnumParamValue.
        /// </summary>
        internal class EnumConverter : ValueConverter
        {
            string _name;
            IDictionary<object, LabelProvider> _enumLabels;

            public EnumConverter(string name, IDictionary<object, LabelProvider> enumLabels)
            {
                _name = name;
                _enumLabels = enumLabels;
            }
            #region IValueConverter implementation

            public string ConvertToString(object value, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null)
            {
                string str = string.Empty;

                UIUsage viewUsage = UIUsage.Normal;
                // A null or unrecognised parameter leaves the usage at Normal.
                if (parameter is ValueConverterFormatFlag)
                {
                    ValueConverterFormatFlag flag = (ValueConverterFormatFlag)parameter;
                    switch (flag)
                    {
                        case (ValueConverterFormatFlag.Normal):
                            viewUsage = UIUsage.Normal;
                            break;
                        case (ValueConverterFormatFlag.Brief):
                            viewUsage = UIUsage.Brief;
                            break;
                        case (ValueConverterFormatFlag.Extended):
                            viewUsage = UIUsage.VerboseHint;
                            break;
                        default:
                            AssertUtil.DebugAssert(string.Format("{0}[{1}].ConvertToString()", GetType().FullName, _name), false,
                                "Missing code to handle ValueConverterFormatFlag." + flag.ToString());
                            // An unhandled format flag returns an empty string without looking the
                            // value up.
                            return string.Empty;
                    }
                }
                else if (parameter is UIUsage)
                {
                    UIUsage requestedUsage = (UIUsage)parameter;
                    // When several usage flags are set, the order is VerboseHint, then HoverHint,
                    // then the brief/header group, then the normal/label group. For example, Brief
                    // | HoverHint gives HoverHint. Flags outside all these groups leave Normal.
                    if ((requestedUsage & UIUsage.VerboseHint) == UIUsage.VerboseHint)
                        viewUsage = UIUsage.VerboseHint;
                    else if ((requestedUsage & UIUsage.HoverHint) == UIUsage.HoverHint)
                        viewUsage = UIUsage.HoverHint;
                    else if ((requestedUsage & (UIUsage.Brief | UIUsage.MenuHeader | UIUsage.MenuButtonHeader)) != 0)
                        viewUsage = UIUsage.Brief;
                    else if ((requestedUsage & (UIUsage.Normal | UIUsage.RadioButtonLabel | UIUsage.CheckItemLabel)) != 0)
                        viewUsage = UIUsage.Normal;
                }

                // A value with no entry in the dictionary converts to an empty string.
                if (_enumLabels.ContainsKey(value))
                {
                    LabelProvider provider = _enumLabels[value];
                    switch (viewUsage)
                    {
                        case (UIUsage.Normal):
                            // The enum-aware function is used only for enum values. After it,
                            // LabelFunc is tried, then the fixed Label.
                            if (provider.EnumToLabelFunc != null && value != null && value.GetType().IsEnum)
                            {
                                str = provider.EnumToLabelFunc.Invoke((Enum)value);
                            }
                            else if (provider.LabelFunc != null)
                            {
                                str = provider.LabelFunc();
                            }
                            else if (provider.Label != null)
                            {
                                str = provider.Label;
                            }
                            break;
                        case (UIUsage.Brief):
                            // There is no fallback to the normal label, so a provider without a
                            // short label gives an empty string. The same holds for the note and
                            // hint cases below.
                            if (provider.ShortLabelFunc != null)
                            {
                                str = provider.ShortLabelFunc();
                            }
                            break;
                        case (UIUsage.VerboseHint):
                            if (provider.LabelNoteFunc != null)
                            {
                                str = provider.LabelNoteFunc();
                            }
                            break;
                        case (UIUsage.HoverHint):
                            if (provider.HintFunc != null)
                            {
                                str = provider.HintFunc();
                            }
                            break;
                        default:
                            AssertUtil.DebugAssert(string.Format("{0}[{1}].ConvertToString()", GetType().FullName, _name), false,
                                "Missing code to handle UIUsage." + viewUsage.ToString());
                            break;
                    }
                }

                return str;
            }

            public object ConvertFromString(string value, Type type, ValueConverterCulture culture = ValueConverterCulture.CurrentCulture, object parameter = null)
            {
                object result = null;
                // The loop does not stop at the first match, so when several labels match, the
                // last one in dictionary order wins. The type and culture arguments are not used.
                foreach(var e in _enumLabels)
                {
                    LabelProvider provider = e.Value;
                    // Non-enum keys are compared with a null enum value, so only their plain label
                    // can match.
                    Enum enumValue = e.Key.GetType().IsEnum?(Enum)e.Key:null;
                    if (provider.IsLabelEqual(value, enumValue))
                    {
                        result = e.Key;
                    }
                }
                
                // Text that matches no label gives null.
                return result;
            }
            #endregion
        }

        #endregion
    }
}
