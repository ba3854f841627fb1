// Stand-in for the framework's view value: one datum shown by a control, with its metadata and change events.
using System;
using System.ComponentModel;

namespace Keysight.XFramework.Common
{
    public interface IViewValue
    {
        string Name { get; }
        string Label { get; }
        string LabelNote { get; }
        string ToolTip { get; }
        bool IsReadOnly { get; }
        bool IsVisible { get; }
        VisibilityType Visibility { get; }
        string ValueAsString { get; set; }
        object Value { get; set; }
        Type Type { get; }
        string DisabledMessage { get; }
        ValueConverter Converter { get; }
        object Style { get; }

        event PropertyChangedEventHandler Changed;
        event PropertyChangedEventHandler MetadataChanged;
    }
}
