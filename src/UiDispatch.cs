using System;
using System.Runtime.CompilerServices;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// Brings a view model's work onto its dispatcher's thread. Where WPF cannot be loaded (a process without the
    /// desktop runtime) no dispatcher can exist, so the caller runs the work itself and WPF is never reached.
    /// </summary>
    internal static class UiDispatch
    {
        /// <summary>
        /// Evaluated once. With throwOnError false, GetType returns null when WindowsBase cannot be
        /// loaded, so this becomes false instead of throwing.
        /// </summary>
        private static readonly bool WpfLoadable = Type.GetType("System.Windows.Threading.Dispatcher, WindowsBase", false) != null;

        /// <summary>Queues the call on the view model's dispatcher when the caller is off its thread (true); false when the caller runs it.</summary>
        public static bool QueueIfOffUiThread(ViewModelBase viewModel, Delegate method, params object[] args)
        {
            return WpfLoadable && QueueOnOtherThread(viewModel, method, args);
        }

        /// <summary>
        /// Kept out of line so the Dispatcher types are only resolved when this method is compiled.
        /// The &amp;&amp; above ensures that happens only when WPF loads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool QueueOnOtherThread(ViewModelBase viewModel, Delegate method, object[] args)
        {
            if (viewModel.Dispatcher.CheckAccess())
                return false;
            viewModel.Dispatcher.BeginInvoke(method, args);
            return true;
        }
    }
}
