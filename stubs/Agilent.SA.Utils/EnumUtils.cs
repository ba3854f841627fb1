// Stand-in for the instrument's enum helpers: the panel-view texts of an enum member are the soft-panel text
// resources (SoftpanelResources) that its EnumGuiName attribute names; a text that is not named, or not found,
// falls back to the default. The usage flags say which texts are named.
using System;
using System.Reflection;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Types;

namespace Agilent.SA.Utils
{
    public static class EnumUtils
    {
        public static UIUsage GetUsageFlags(Enum value)
        {
            var names = GuiNames(value);
            var flags = UIUsage.Normal;
            if (names != null && names.ShortName != null)
                flags |= UIUsage.PanelShort;
            if (names != null && names.Note != null)
                flags |= UIUsage.PanelNote;
            if (names != null && names.Hint != null)
                flags |= UIUsage.PanelHint;
            return flags;
        }

        public static string GetPanelViewLongLabel(this Enum value, string defaultText)
        {
            var names = GuiNames(value);
            return Resource(names != null ? names.GuiName : null, defaultText);
        }

        public static string GetPanelViewShortLabel(this Enum value, string defaultText)
        {
            var names = GuiNames(value);
            return Resource(names != null ? names.ShortName : null, defaultText);
        }

        public static string GetPanelViewNote(this Enum value, string defaultText)
        {
            var names = GuiNames(value);
            return Resource(names != null ? names.Note : null, defaultText);
        }

        public static string GetPanelViewHint(this Enum value, string defaultText)
        {
            var names = GuiNames(value);
            return Resource(names != null ? names.Hint : null, defaultText);
        }

        /// <summary>The name shown in menus: the panel-view label, else the member name.</summary>
        public static string GetGuiName(this Enum value)
        {
            return value.GetPanelViewLongLabel(value.ToString());
        }

        private static EnumGuiNameAttribute GuiNames(Enum value)
        {
            var field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            return field != null ? field.GetCustomAttribute<EnumGuiNameAttribute>() : null;
        }

        private static string Resource(string name, string defaultText)
        {
            var resource = name != null ? typeof(SoftpanelResources).GetProperty(name, BindingFlags.Public | BindingFlags.Static) : null;
            return resource != null ? (string)resource.GetValue(null) : defaultText;
        }
    }
}
