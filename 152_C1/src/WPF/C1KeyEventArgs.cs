using System.Windows;
using System.Windows.Input;

namespace C1.WPF
{
    /// <summary>
    /// Provides data for the key event.
    /// </summary>
    internal class C1KeyEventArgs
    {
        /// <summary>
        /// Kept separately so Handled still works when Args is null.
        /// </summary>
        private bool _handled;

        /// <summary>
        /// Gets or sets an instance of  <see cref="RoutedEventArgs"/> with inforamtion about the event.
        /// </summary>
        public KeyEventArgs Args { get; set; }

        /// <summary>
        /// Gets or sets the key associated with the event.
        /// </summary>
        public Key Key { get; set; }

        /// <summary>
        /// Gets or sets the platform-specific virtual key code of the key that was pressed.
        /// </summary>
        public int PlatformKeyCode { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether the event handler was handled.
        /// </summary>
        public bool Handled
        {
            get { return _handled; }
            set 
            { 
                // The flag is copied to the wrapped KeyEventArgs so WPF routing sees it too.
                _handled = value;
                if (Args != null)
                {
                    Args.Handled = value;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1KeyEventArgs"/> class.
        /// </summary>
        public C1KeyEventArgs()
        {
        }

        /// <summary>
        /// Ingitializes a new instance of the <see cref="C1KeyEventArgs"/> class.
        /// </summary>
        /// <param name="e">An instance of  <see cref="RoutedEventArgs"/> with inforamtion about the event.</param>
        public C1KeyEventArgs(KeyEventArgs e)
        {
            Key = e.Key;
            PlatformKeyCode = PlatformIndependent.C1GetPlatformKeyCode(e);
            // Handled is set before Args, so this copy does not write the same value back into e.
            Handled = e.Handled;
            // From here on, setting Handled also marks the original event.
            Args = e;
        }
    }
}
