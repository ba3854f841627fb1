// Stand-in for the framework's table whose rows the view layer keeps itself.
namespace Keysight.XFramework.Presentation
{
    public class LocalDataTable : TableElementBase
    {
        public LocalDataTable(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
