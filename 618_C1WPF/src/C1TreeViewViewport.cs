/*
 * Stores the scroll rectangle and the first and last visible item indexes that C1TreeViewPanel
 * sets while measuring and reads when recycling containers.
 */
using System.ComponentModel;
using System.Windows;

namespace C1.WPF
{
    internal class C1TreeViewViewport : INotifyPropertyChanged
    {
        private C1TreeViewPanel _panel;

        internal C1TreeViewViewport(C1TreeViewPanel panel)
        {
            _panel = panel;
        }

        /// <summary>
        /// Rect.Empty after Refresh; otherwise offset is relative to the owning panel, so nested
        /// panels subtract their height above.
        /// </summary>
        public Rect Dimensions
        {
            get;
            internal set;
        }

        /// <summary>
        /// Set to -1 by Refresh; children indexed outside First..Last get removed.
        /// </summary>
        public int FirstVisibleIndex
        {
            get;
            internal set;
        }

        public int LastVisibleIndex
        {
            get;
            internal set;
        }


        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
