// Stand-in for the framework's table column: makes the cell of each row, and may set a cell's
// visibility and disabled message per row.
using System;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public abstract class TableColumnBase
    {
        protected TableColumnBase(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public Func<int, string> CellDisabledMessageFunction { get; set; }

        public Func<int, VisibilityType> CellVisibilityFunction { get; set; }

        public abstract IViewValue CreateCell(int rowIndex);
    }
}
