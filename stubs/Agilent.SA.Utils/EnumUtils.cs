// Stand-in for the instrument's enum helpers: the panel-view texts of an enum member come from its
// PanelView attribute; the usage flags say which of them exist.
using System;
using System.Reflection;
using Agilent.SA.Types;

namespace Agilent.SA.Utils
{
    public static class EnumUtils
    {
        public static UIUsage GetUsageFlags(Enum value)
        {
            var view = PanelView(value);
            var flags = UIUsage.Normal;
            if (view != null && view.ShortLabel != null)
                flags |= UIUsage.PanelShort;
            if (view != null && view.Note != null)
                flags |= UIUsage.PanelNote;
            if (view != null && view.Hint != null)
                flags |= UIUsage.PanelHint;
            return flags;
        }

        public static string GetPanelViewLongLabel(this Enum value, string defaultText)
        {
            var view = PanelView(value);
            return view != null && view.Label != null ? view.Label : defaultText;
        }

        public static string GetPanelViewShortLabel(this Enum value, string defaultText)
        {
            var view = PanelView(value);
            return view != null && view.ShortLabel != null ? view.ShortLabel : defaultText;
        }

        public static string GetPanelViewNote(this Enum value, string defaultText)
        {
            var view = PanelView(value);
            return view != null && view.Note != null ? view.Note : defaultText;
        }

        public static string GetPanelViewHint(this Enum value, string defaultText)
        {
            var view = PanelView(value);
            return view != null && view.Hint != null ? view.Hint : defaultText;
        }

        /// <summary>The name shown in menus: the panel-view label, else the member name.</summary>
        public static string GetGuiName(this Enum value)
        {
            return value.GetPanelViewLongLabel(value.ToString());
        }

        private static PanelViewAttribute PanelView(Enum value)
        {
            var field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
            return field != null ? field.GetCustomAttribute<PanelViewAttribute>() : null;
        }
    }
}
