// Stand-in for the framework's table cell: a view value in a row.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public interface ITableCell : IViewValue
    {
        ITableRow OwnerRow { get; set; }
    }
}
