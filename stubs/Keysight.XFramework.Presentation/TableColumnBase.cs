// Stand-in for the framework's table column: makes the cell of each row (and of a row the user adds,
// where the column allows it), and may set a cell's visibility and disabled message per row.
using System;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public abstract class TableColumnBase : TableElementBase
    {
        protected TableColumnBase(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public Func<int, string> CellDisabledMessageFunction { get; set; }

        public Func<int, VisibilityType> CellVisibilityFunction { get; set; }

        public abstract IViewValue CreateCell(int rowIndex);

        public Func<string> LabelFunction { get; set; }

        public virtual bool AllowAdd
        {
            get { return false; }
        }

        /// <summary>The cell of a row the user adds in the table; none where the column allows no adding.</summary>
        public virtual IViewValue CreateCellForLocalAdd()
        {
            return null;
        }
    }
}
