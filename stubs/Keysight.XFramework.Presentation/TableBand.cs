// Stand-in for the framework's table band: a named group of columns under one header.
namespace Keysight.XFramework.Presentation
{
    public class TableBand : TableElementBase
    {
        public TableBand(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
