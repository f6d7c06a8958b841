/*
 * Holds a list panel's viewport rectangle and its start, end and visible item positions, which
 * only the assembly can set, and implements INotifyPropertyChanged so bindings can listen.
 */
using System.ComponentModel;
using Windows.Foundation;

namespace C1.Xaml
{
    internal class C1ListViewerViewport : INotifyPropertyChanged
    {
        private C1ListViewerPanel _panel;

        internal C1ListViewerViewport(C1ListViewerPanel panel)
        {
            _panel = panel;
        }

        public Rect Dimensions { get; internal set; }
        public int StartPosition { get; internal set; }
        public int EndPosition { get; internal set; }
        public int FirstVisibleItem { get; internal set; }
        public int LastVisibleItem { get; internal set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached, so calling it with no
        /// subscribers does nothing.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
