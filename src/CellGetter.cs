/*
 * Three ways to fetch a row's view value and pass it to an ICellViewValueCreator for wrapping. The
 * value comes from a function of the row index, from a list indexed by row, or from a view value
 * collection looked up by the row-th entry of a key list. Each getter returns null while its
 * source is unset, so the calling column produces no cell for that row.
 */
using System.Collections.Generic;

using Keysight.XFramework.Common;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    public class SimpleCellGetter<TValue> : ICellViewValueGetter
        where TValue : class, IViewValue
    {
        public SimpleCellGetter() { }

        public SimpleCellGetter(System.Func<int, TValue> viewValueGetFunc)
        {
            ViewValueGetFunc = viewValueGetFunc;
        }

        public System.Func<int, TValue> ViewValueGetFunc { get; set; }

        public CellViewValue GetCellViewValue(int rowIndex, ICellViewValueCreator creator)
        {
            if (ViewValueGetFunc == null)
            {
                return null;
            }
            // The function's result goes to the creator as is, including a null result.
            return creator.NewCellViewValue(ViewValueGetFunc(rowIndex));
        }
    }

    public class ViewValueListCellGetter<TValue> : ICellViewValueGetter
        where TValue : class, IViewValue
    {
        public ViewValueListCellGetter() { }

        public ViewValueListCellGetter(IReadOnlyList<TValue> viewValues)
        {
            ViewValues = viewValues;
        }

        public IReadOnlyList<TValue> ViewValues { get; set; }

        public CellViewValue GetCellViewValue(int rowIndex, ICellViewValueCreator creator)
        {
            if (ViewValues == null)
            {
                return null;
            }
            // rowIndex must be a valid index into ViewValues; no bounds check is made here.
            return creator.NewCellViewValue(ViewValues[rowIndex]);
        }
    }

    public class ViewValuesCellGetter<TValue> : ICellViewValueGetter
        where TValue : class, IViewValue
    {
        public ViewValuesCellGetter(IViewValueCollection values, IReadOnlyList<string> valueKeys)
        {
            Values = values;
            ValueKeys = valueKeys;
        }

        public IViewValueCollection Values { get; set; }

        public IReadOnlyList<string> ValueKeys { get; set; }

        public CellViewValue GetCellViewValue(int rowIndex, ICellViewValueCreator creator)
        {
            if (Values == null || ValueKeys == null)
            {
                return null;
            }

            // Row i reads the value stored under ValueKeys[i]: with keys "A" and "B", row 1
            // resolves the value under "B".
            return creator.NewCellViewValue(Values.SafeGetValue<TValue>(ValueKeys[rowIndex]));
        }
    }
}
