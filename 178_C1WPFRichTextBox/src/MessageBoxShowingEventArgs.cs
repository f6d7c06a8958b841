using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Arguments for the <see cref="C1RichTextBox.MessageBoxShowing"/> event.
    /// </summary>
    public class MessageBoxShowingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxShowingEventArgs"/> class.
        /// </summary>
        public MessageBoxShowingEventArgs(string message, MessageBoxImage icon, UIElement sender)
        {
            Message = message;
            Icon = icon;
            Sender = sender;
            // Defaults to false so the standard dialog is shown unless a handler opts out.
            Cancel = false;
        }

        /// <summary>
        /// Gets or sets whether to cancel standart dialog.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets a message to be displayed.
        /// </summary>
        public string Message
        {
            get;
        }

        /// <summary>
        /// Gets an icon to be displayed.
        /// </summary>
        public MessageBoxImage Icon
        {
            get;
        }

        /// <summary>
        /// Gets the element which requested the message box.
        /// </summary>
        public UIElement Sender
        {
            get;
        }
    }
}
