using Keysight.XFramework.Common;

namespace Xsa.Presentation
{
    /// <summary>
    /// Provides CellViewValue for the row (represents IViewValue similar grouping)
    /// </summary>
    public interface ICellViewValueGetter
    {
        /// <summary>
        /// rowIndex selects the row, and any new cells are built through the given creator.
        /// </summary>
        CellViewValue GetCellViewValue(int rowIndex, ICellViewValueCreator creator);
    }

    public interface ICellViewValueCreator
    {
        CellViewValue NewCellViewValue(IViewValue content);    
    }
}
