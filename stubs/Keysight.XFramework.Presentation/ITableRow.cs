// Stand-in for the framework's table row: its index changes when rows are added or removed.
using System;

namespace Keysight.XFramework.Presentation
{
    public interface ITableRow
    {
        int RowIndex { get; }

        event EventHandler RowIndexChanged;
    }
}
