using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Contains information about <see cref="C1RichTextBox"/> DragMove event.
    /// </summary>
    public class TextDragMoveEventArgs : EventArgs
    {
        /// <summary>
        /// Position of drag move operation.
        /// </summary>
        public C1TextPointer Position { get; set; }
    }
}
