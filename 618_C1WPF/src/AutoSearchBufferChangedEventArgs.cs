// Joined into C1.WPF from 392_C1Xaml/src/AutoSearchBufferChangedEventArgs.cs (namespace C1.Xaml): no C1.WPF part holds it.
using System;
using System.Collections.Generic;

namespace C1.WPF
{
    /// <summary>
    /// This class is created and passed via <see cref="C1.Xaml.C1ContextMenu.AutoSearchBufferChanging"/>
    /// and <see cref="C1.Xaml.C1ContextMenu.AutoSearchBufferChanged"/> events raised by the 
    /// <see cref="C1.Xaml.C1ContextMenu"/> control.
    /// </summary>
    public class AutoSearchBufferChangedEventArgs : EventArgs
    {        
        private List<int> _indexes;

        /// <summary>
        /// Gets the collection of indexes of the most applicable items. 
        /// These items primarily should be located at the top menu level. This collection can be modified by the developer.
        /// </summary>
        public List<int> Indexes
        {
            get { return _indexes; }
            set { _indexes = value; }
        }

        private string _searchBuffer;
        /// <summary>
        /// Gets the current search string.
        /// </summary>
        public string SearchBuffer
        {
            get { return _searchBuffer; }
        }

        /// <summary>
        /// Indexes always starts as an empty list, so handlers can add to it without a null check.
        /// </summary>
        internal AutoSearchBufferChangedEventArgs(string searchBuffer)
        {
            if(_indexes == null)
                _indexes = new List<int>();
            _searchBuffer = searchBuffer;
        }
    }
}
