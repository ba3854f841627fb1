using System;
using System.Collections.Generic;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;
using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    #region Base Property ViewColumn

    /// <summary>
    /// Base <see cref="TableViewColumn" /> with property text.
    /// </summary>
    public abstract class TableViewParameterArrayColumn : ViewValueWrapperColumnBase
    {
        /// Data Dictionary
        protected readonly IDataDictionary _dataDictionary;
        /// <summary>
        /// The key name defaults to the column name given to the constructor.
        /// </summary>
        private string _parameterKeyName;
        /// <summary>
        /// When this is set, it overrides the stored key name on every read of ParameterKeyName.
        /// </summary>
        public Func<string> KeynameFunction;
        /// <summary>
        /// Initializes a new instance of the <see cref="TableViewParameterArrayColumn" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataDictionary">The data dictionary.</param>
        protected TableViewParameterArrayColumn(string name, IDataDictionary dataDictionary)
            : base(name)
        {
            _parameterKeyName = name;
            _dataDictionary = dataDictionary;
        }

        /// <summary>
        /// Key name of IParameterArray
        /// </summary>
        /// <value>
        /// The name of the key.
        /// </value>
        public string ParameterKeyName
        {
            get
            {
                if (KeynameFunction != null)
                {
                    // The getter overwrites the field, so while KeynameFunction is set, a value
                    // assigned through the setter lasts only until the next read.
                    _parameterKeyName = KeynameFunction();
                }
                
                return _parameterKeyName;
            }

            set
            {
                _parameterKeyName = value;
            }
        }
    }
    #endregion
    #region Frequency ViewColumn
    /// <summary>
    /// Frequency from IParameterArray type
    /// </summary>
    /// <seealso cref="Xsa.Presentation.TableNumericViewParameterArrayColumn" />
    public class TableNumericViewFreqParameterArrayColumn : TableNumericViewParameterArrayColumn
    {
        /// <summary>
        ///  INumericParameter create method used when adding rows locally.
        /// </summary>
        public Func<INumericParameter> ParameterCreateAction { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TableNumericViewFreqParameterArrayColumn" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataDictionary">The data dictionary.</param>
        public TableNumericViewFreqParameterArrayColumn(string name, IDataDictionary dataDictionary)
            : base(name, dataDictionary)
        {
            // Default factory for locally added rows, creating frequency parameters that allow
            // NaN. It can be replaced through ParameterCreateAction.
            ParameterCreateAction = () =>
            new FrequencyParameter { NanAllowed = true };
        }

        /// <summary>
        /// A null result from the factory is passed on as null. Otherwise the parameter takes the
        /// column name as its key and is saved locally.
        /// </summary>
        private INumericParameter CreateNumericParameter()
        {
            var parameter = ParameterCreateAction();
            if (parameter == null)
                return null;
            parameter.Key = Name;
            parameter.SaveRecallType = SaveRecallTypes.LocalPersistent;

            return parameter;
        }

        /// <summary>
        /// Creates specified the <see cref="ICellViewValue" /> instance used for adding
        /// a cell property from the table when adding rows locally.
        /// </summary>
        /// <returns>
        /// An <see cref="ICellViewValue" /> instance will be used in the Table Control UI.
        /// </returns>
        public override IViewValue CreateCellForLocalAdd()
        {
            // Units, FormatString and LabelFunc are copied so locally added cells display the same
            // way as cells bound to the array.
            return new NumericParamValue(CreateNumericParameter(), null, true)
            {
                Units = Units,
                FormatString = FormatString,
                LabelFunc = LabelFunction
            };
        }
    }

    #endregion

    #region Numeric ViewColumn
    /// <summary>
    /// Numeric from IParameterArray type
    /// </summary>
    /// <seealso cref="Xsa.Presentation.TableViewParameterArrayColumn" />
    public class TableNumericViewParameterArrayColumn : TableViewParameterArrayColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableNumericViewParameterArrayColumn" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataDictionary">The data dictionary.</param>
        public TableNumericViewParameterArrayColumn(string name, IDataDictionary dataDictionary)
            : base(name, dataDictionary)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the conversion to auto amplitude unit
        /// (this unit could be Current Amplitude Units, ... etc.), default: True.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is auto amplitude unit; otherwise, <c>false</c>.
        /// </value>
        public bool IsAutoAmplitudeUnit { get; set; } = true;

        /// <summary>
        /// Gets or sets the format string.
        /// </summary>
        /// <value>
        /// The format string.
        /// </value>
        public string FormatString { get; set; }

        /// <summary>
        /// Gets or sets the units.
        /// </summary>
        /// <value>
        /// The units.
        /// </value>
        public Units Units { get; set; }

        /// <summary>
        /// Initializes the cell view values (a collection of <see cref="ICellViewValue" />).
        /// </summary>
        /// <param name="rowIndex">An index of the corresponding row in the table.</param>
        /// <returns>
        /// A collection of <see cref="ICellViewValue" />.
        /// </returns>
        protected override CellViewValue CreateCellViewValue(int rowIndex)
        {
            // The array is fetched again by ParameterKeyName for every cell, so KeynameFunction is
            // evaluated once per row. rowIndex selects the element of the array.
            return new NumericCellViewValue(this, 
                new NumericParamValue(_dataDictionary.SafeGet<IParameterArray>(ParameterKeyName), rowIndex, Name, IsAutoAmplitudeUnit)
                {
                    Units = Units,
                    FormatString = FormatString,
                    LabelFunc = LabelFunction
                });
        }
    }

    #endregion

    #region Boolean ViewColumn
    /// <summary>
    /// Boolean from IParameterArray type
    /// </summary>
    /// <seealso cref="Xsa.Presentation.TableViewParameterArrayColumn" />
    public class TableOnOffViewParameterArrayColumn : TableViewParameterArrayColumn
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableOnOffViewParameterArrayColumn" /> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="dataDictionary">The data dictionary.</param>
        public TableOnOffViewParameterArrayColumn(string name, IDataDictionary dataDictionary)
            : base(name, dataDictionary)
        {
        }

        /// <summary>
        /// Initializes the cell view values (a collection of <see cref="ICellViewValue" />).
        /// </summary>
        /// <param name="rowIndex">An index of the corresponding row in the table.</param>
        /// <returns>
        /// A collection of <see cref="ICellViewValue" />.
        /// </returns>
        protected override CellViewValue CreateCellViewValue(int rowIndex)
        {
            // Each cell is bound to element rowIndex of the array and shows On/Off labels.
            return new EnumCellViewValue(this,
               new BooleanParamValue(_dataDictionary.SafeGet<IParameterArray>(ParameterKeyName), rowIndex, Name)
                {
                   InitLabelType = BoolLabelType.OnOff
                });
        }
    }
    #endregion
}
