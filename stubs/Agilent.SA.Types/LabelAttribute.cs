// Stand-in for the instrument's display label of an enum member.
using System;

namespace Agilent.SA.Types
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LabelAttribute : Attribute
    {
        public LabelAttribute(string label)
        {
            Label = label;
        }

        public string Label { get; private set; }
    }
}
