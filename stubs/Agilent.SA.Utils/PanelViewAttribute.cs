// Stand-in for the instrument's panel-view texts of an enum member: label, short label, note and hint.
using System;

namespace Agilent.SA.Utils
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PanelViewAttribute : Attribute
    {
        public PanelViewAttribute(string label)
        {
            Label = label;
        }

        public string Label { get; private set; }
        public string ShortLabel { get; set; }
        public string Note { get; set; }
        public string Hint { get; set; }
    }
}
