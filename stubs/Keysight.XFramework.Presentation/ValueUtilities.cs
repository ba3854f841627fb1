// Stand-in for the framework's view value helpers: UI-thread dispatch, visibility rules, and text conversion through a converter.
using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Keysight.XFramework.Common;

namespace Keysight.XFramework.Presentation
{
    public static class ValueUtilities
    {
        // Looked up by name so that a process without WPF (no dispatcher can exist there) never loads it.
        private static readonly Type DispatcherType = Type.GetType("System.Windows.Threading.Dispatcher, WindowsBase", false);

        /// <summary>
        /// Runs the action on the dispatcher of the value's service context; inline when the value has no
        /// service context, the context no dispatcher, or the caller is already on the dispatcher's thread.
        /// </summary>
        public static void ConditionalInvoke(this IViewValueServices value, Action action)
        {
            var context = value != null ? value.ServiceContext : null;
            var dispatcher = context != null && DispatcherType != null ? context.GetService(DispatcherType) : null;
            if (dispatcher == null)
            {
                action();
                return;
            }
            InvokeOnDispatcher(dispatcher, action);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InvokeOnDispatcher(object dispatcher, Action action)
        {
            var uiDispatcher = (Dispatcher)dispatcher;
            if (uiDispatcher.CheckAccess())
                action();
            else
                uiDispatcher.Invoke(action);
        }

        public static bool VisibilityTypeToReadOnly(VisibilityType visibility, bool contentReadOnly)
        {
            return visibility == VisibilityType.ReadOnly || contentReadOnly;
        }

        public static bool VisibilityTypeToVisible(VisibilityType visibility)
        {
            return visibility == VisibilityType.Visible || visibility == VisibilityType.ReadOnly;
        }

        /// <summary>Visible and read-only flags to a visibility; a hidden value keeps the kind of hiding it had.</summary>
        public static VisibilityType ConvertToVisibilityType(bool visible, bool readOnly, VisibilityType original)
        {
            if (!visible)
                return original == VisibilityType.Hidden ? VisibilityType.Hidden : VisibilityType.Collapsed;
            return readOnly ? VisibilityType.ReadOnly : VisibilityType.Visible;
        }

        public static string GetFormattedValue(object value, ValueConverter converter, object parameter)
        {
            return converter.ConvertToString(value, ValueConverterCulture.CurrentCulture, parameter);
        }

        public static T Parse<T>(string text, ValueConverter converter, string format)
        {
            return (T)converter.ConvertFromString(text, typeof(T), ValueConverterCulture.CurrentCulture, format);
        }
    }
}
