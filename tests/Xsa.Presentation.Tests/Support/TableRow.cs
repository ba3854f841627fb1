using System;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation.Tests.Support
{
    /// <summary>A table row whose index the test moves.</summary>
    public class TableRow : ITableRow
    {
        private int _rowIndex;

        public TableRow(int rowIndex)
        {
            _rowIndex = rowIndex;
        }

        public int RowIndex
        {
            get { return _rowIndex; }
            set
            {
                _rowIndex = value;
                RowIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler RowIndexChanged;
    }
}
