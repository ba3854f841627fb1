using Keysight.SA.Data;
using System;
using Agilent.SA.InstInterfaces;

namespace Xsa.Presentation
{
    public class TableBooleanViewParameterArrayColumn : TableViewParameterArrayColumn
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="TableBooleanViewParameterArrayColumn" /> class to single
        ///     parameter array of type
        ///     <see cref="IBooleanParameter" />
        /// </summary>
        /// <param name="name">Name of property for WPF binding</param>
        /// <param name="dataDictionary">Xds DataDictionay</param>
        public TableBooleanViewParameterArrayColumn(string name, IDataDictionary dataDictionary)
            : base(name, dataDictionary)
        {
        }

        /// <summary>
        ///     Label to display when Boolean parameter value is true
        /// </summary>
        public Func<string> TrueLabelFunc { get; set; }

        /// <summary>
        ///     Label to display when Boolean parameter value is false
        /// </summary>
        public Func<string> FalseLabelFunc { get; set; }

        /// <summary>
        /// Each row reads the element at rowIndex of the parameter array stored under
        /// ParameterKeyName. The label functions are read when the cell is made, so reassigning
        /// them later leaves cells that already exist unchanged.
        /// </summary>
        protected override CellViewValue CreateCellViewValue(int rowIndex)
        {
            return new EnumCellViewValue(this, new BooleanParamValue(_dataDictionary.SafeGet<IParameterArray>(ParameterKeyName), rowIndex, Name, BoolLabelType.None)
            {
                TrueLabelFunc = TrueLabelFunc,
                FalseLabelFunc = FalseLabelFunc
            });
        }
    }
}
