/*
 * Wraps a list in a WPF ListCollectionView and lets callers rerun a formatting callback over the
 * same list on demand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;

namespace Xsa.Presentation 
{
    class ListViewResult<T> : ListCollectionView
    {
        readonly IList<T> _sourceList;
        readonly Action<IList<T>> _formatCallback;

        public string Name { get; set; }

        public ListViewResult(IList<T> sourceList, Action<IList<T>> formatCallback)
            : base((System.Collections.IList)sourceList)
        {
            _sourceList = sourceList;
            _formatCallback = formatCallback;
        }

        /// <summary>
        /// Hands the list given to the constructor to the format callback; with a null callback
        /// nothing happens.
        /// </summary>
        public void RefreshResult()
        {
            if (_formatCallback != null)
            {
                _formatCallback.Invoke(_sourceList);
            }
        }
    }
}
