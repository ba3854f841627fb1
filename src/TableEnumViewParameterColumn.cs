using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using System;
using System.Collections.Generic;

namespace Xsa.Presentation
{
    /// <summary>
    /// Binds each cell to one enum parameter, not to an array element; rowIndex is never used, so
    /// every row created shows the same parameter.
    /// </summary>
    public class TableEnumViewParameterColumn : TableViewParameterArrayColumn
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TableEnumViewParameterColumn" /> class to single
        ///     parameter array of type
        ///     <see cref="IEnumParameter" />
        /// </summary>
        /// <param name="name">Name of property for WPF binding</param>
        /// <param name="dataDictionary">Xds DataDictionay</param>
        public TableEnumViewParameterColumn(string name, IDataDictionary dataDictionary)
            : base(name, dataDictionary)
        {
        }

        public Type EnumType { get; set; }
        public IEnumerable<KeyValuePair<object, LabelProvider>> EnumLabels { get; set; }
        public IEnumerable<object> EnumEntries { get; set; }

        /// <summary>
        ///     Object to be passed to the callback functions if this column represents a tree.
        /// </summary>
        public object TreeInfo { get; set; }

        protected override CellViewValue CreateCellViewValue(int rowIndex)
        {
            // EnumEntries wins over EnumLabels whenever it is non-null, as in the array column.
            return new EnumCellViewValue(this, EnumEntries != null
                                                   ? new EnumParamValue(_dataDictionary.SafeGet<IEnumParameter>(ParameterKeyName), EnumEntries,
                                                                        Name)
                                                   : new EnumParamValue(_dataDictionary.SafeGet<IEnumParameter>(ParameterKeyName), EnumLabels, Name))
            {
                TreeInfo = TreeInfo
            };
        }
    }
}
