using System.ComponentModel;
using System.Windows;

namespace C1.WPF.TreeView
{
    /// <summary>
    /// Defines a viewport that provides for control access to the visible portion of the items owned by the panel.
    /// </summary>
    internal class C1TreeViewViewport : INotifyPropertyChanged
    {
        /// <summary>
        /// Only the constructor assigns this, so each viewport stays tied to one panel.
        /// </summary>
        private C1TreeViewPanel _panel;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TreeViewViewport"/> class
        /// </summary>
        internal C1TreeViewViewport(C1TreeViewPanel panel)
        {
            _panel = panel;
        }

        /// <summary>
        /// Gets a value that represents the physical size of the viewport in its extent units. (Distinct from its actual size in pixels as physical, device-independent units.)
        /// </summary>
        public Rect Dimensions { get; internal set; }

        /// <summary>
        /// Gets the first visible index of a child in the viewport.
        /// </summary>
        public int FirstVisibleIndex { get; internal set; }

        /// <summary>
        /// Gets the last visible index of a child in the viewport.
        /// </summary>
        public int LastVisibleIndex { get; internal set; }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Listeners use the property name to tell which viewport value changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers this does nothing. The delegate is read once, so a handler
            // removed on another thread between the null check and the call cannot cause a null
            // reference.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
