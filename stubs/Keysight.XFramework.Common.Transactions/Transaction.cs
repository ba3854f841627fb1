// Stand-in for the framework's view data transaction: edits or reads of a model bracketed together.
using System;

namespace Keysight.XFramework.Common.Transactions
{
    public class Transaction : IDisposable
    {
        /// <summary>A transaction that brackets nothing.</summary>
        public static readonly Transaction Empty = new Transaction();

        public void Dispose()
        {
        }
    }
}
