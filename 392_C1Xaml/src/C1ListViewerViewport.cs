using System;
using Windows.UI.Xaml;
using System.ComponentModel;
using Windows.UI.Xaml.Markup;
using Windows.Foundation;

namespace C1.Xaml
{
    /// <summary>
    /// Exposes dimensions and visibility properties of the current viewport. 
    /// </summary>
    internal class C1ListViewerViewport : INotifyPropertyChanged
    {

        private C1ListViewerPanel _panel;

        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a viewport for a
        /// panel.
        /// </summary>
        internal C1ListViewerViewport(C1ListViewerPanel panel)
        {
            _panel = panel;
        }

        /// <summary>
        /// Gets the dimensions of a current viewport.
        /// </summary> 
        public Rect Dimensions { get; internal set; }
        /// <summary>
        /// Gets the start position of a current viewport.
        /// </summary>
        public Int32 StartPosition { get; internal set; }

        /// <summary>
        /// Gets an end position of a current viewport.
        /// </summary>
        public Int32 EndPosition { get; internal set; }

        /// <summary>
        /// Gets the first item in a current viewport.
        /// </summary>
        public Int32 FirstVisibleItem { get; internal set; }

        /// <summary>
        /// Gets an last item in a current viewport.
        /// </summary>
        public Int32 LastVisibleItem { get; internal set; }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises a PropertyChanged event.
        /// </summary>
        /// <param name="propertyName"></param>
        protected void RaisePropertyChanged(String propertyName)
        {
            // The event field is null while nothing is subscribed, and invoking it then would
            // throw a NullReferenceException, so raising is skipped when there are no listeners.
            if (PropertyChanged != null)
            {
                // The auto-property setters never call this method, so assigning Dimensions,
                // positions or visible items notifies nobody until code in this class or a
                // subclass raises the name explicitly.
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
