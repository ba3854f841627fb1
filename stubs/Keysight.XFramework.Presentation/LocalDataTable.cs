// Stand-in for the framework's table whose rows the view layer keeps itself. As a view value (a dialog
// page offers it under its name) it is read-only and is its own value.
using System;
using System.ComponentModel;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public class LocalDataTable : TableElementBase, IViewValue
    {
        public LocalDataTable(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        string IViewValue.Label { get { return Name; } }
        string IViewValue.LabelNote { get { return null; } }
        string IViewValue.ToolTip { get { return null; } }
        bool IViewValue.IsReadOnly { get { return true; } }
        bool IViewValue.IsVisible { get { return true; } }
        VisibilityType IViewValue.Visibility { get { return VisibilityType.ReadOnly; } }
        Type IViewValue.Type { get { return GetType(); } }
        string IViewValue.DisabledMessage { get { return null; } }
        ValueConverter IViewValue.Converter { get { return null; } }
        object IViewValue.Style { get { return null; } }

        string IViewValue.ValueAsString
        {
            get { return Name; }
            set { throw new NotSupportedException("A table is read-only as a value."); }
        }

        object IViewValue.Value
        {
            get { return this; }
            set { throw new NotSupportedException("A table is read-only as a value."); }
        }

        event PropertyChangedEventHandler IViewValue.Changed { add { } remove { } }
        event PropertyChangedEventHandler IViewValue.MetadataChanged { add { } remove { } }
    }
}
