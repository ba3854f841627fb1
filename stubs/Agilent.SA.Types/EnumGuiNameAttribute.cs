// Stand-in for the instrument's resource names of an enum member's texts (GUI name, short name, note, hint).
using System;

namespace Agilent.SA.Types
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumGuiNameAttribute : Attribute
    {
        public EnumGuiNameAttribute(string guiName, string shortName, string note, string hint)
        {
            GuiName = guiName;
            ShortName = shortName;
            Note = note;
            Hint = hint;
        }

        public string GuiName { get; private set; }
        public string ShortName { get; private set; }
        public string Note { get; private set; }
        public string Hint { get; private set; }
    }
}
