using System;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Provides data for the RichTextPainterChange event.
    /// </summary>
    public class RichTextPainterChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the <see cref="C1TextRange"/> that had its text changed.
        /// </summary>
        public C1TextRange Range { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RichTextPainterChangeEventArgs"/> class.
        /// </summary>
        public RichTextPainterChangeEventArgs(C1TextRange range)
        {
            // The range is fixed at construction; handlers can read it but cannot replace it.
            Range = range;
        }
    }
}
