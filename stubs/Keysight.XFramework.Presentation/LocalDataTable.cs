// Stand-in for the framework's local data table: a table of rows and columns shown as one view value.
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class LocalDataTable : LocalValue<object>
    {
        public LocalDataTable(string name)
            : base(name)
        {
        }
    }
}
