using System;

using Windows.Foundation;
using Windows.UI.Xaml;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Provides data when the context menu is opened.
    /// </summary>
    public class ContextMenuOpeningEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuOpeningEventArgs"/> class.
        /// </summary>
        /// <param name="selection"> Selection instance. </param>
        public ContextMenuOpeningEventArgs(C1TextRange selection)
        {
            // With this constructor, Position stays at its default point and OriginalEventArgs
            // stays null.
            Selection = selection;
        }

        /// <summary>
        /// Also records where the menu was requested and the routed event that raised it, for use
        /// inside the library.
        /// </summary>
        internal ContextMenuOpeningEventArgs(C1TextRange selection, Point point, RoutedEventArgs args)
        {
            Selection = selection;
            Position = point;
            OriginalEventArgs = args;
        }

        /// <summary>
        /// Gets selection instance.
        /// </summary>
        public C1TextRange Selection
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this event was handled.
        /// </summary>
        public bool Handled
        {
            get;
            set;
        }

        internal Point Position { get; private set; }
        internal RoutedEventArgs OriginalEventArgs { get; private set; }
    }
}
