using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Keysight.XFramework.Presentation;

namespace Xsa.Presentation
{
    /// <summary>
    /// Brings a view model's work onto the UI thread. A view model whose service context holds no dispatcher is on
    /// the dispatcher of the calling thread, so the caller runs the work itself; the dispatcher is reached only when
    /// the context holds one, so a process without WPF never loads it.
    /// </summary>
    internal static class UiDispatch
    {
        private static readonly Type DispatcherType = Type.GetType("System.Windows.Threading.Dispatcher, WindowsBase", false);

        /// <summary>Queues the call on the UI dispatcher when the caller is off its thread (true); false when the caller runs it.</summary>
        public static bool QueueIfOffUiThread(ViewModelBase viewModel, Delegate method, params object[] args)
        {
            var context = viewModel.ServiceContext;
            var dispatcher = context != null && DispatcherType != null ? context.GetService(DispatcherType) : null;
            return dispatcher != null && QueueOnOtherThread(dispatcher, method, args);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool QueueOnOtherThread(object dispatcher, Delegate method, object[] args)
        {
            var uiDispatcher = (Dispatcher)dispatcher;
            if (uiDispatcher.CheckAccess())
                return false;
            uiDispatcher.BeginInvoke(method, args);
            return true;
        }
    }
}
