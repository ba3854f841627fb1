// Stand-in for the framework's table row: it holds its index, and tells when the index moves.
using System;

namespace Keysight.XFramework.Presentation
{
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
