using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.Generic;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Allows to override styles of the control's text.
    /// </summary>
    public interface IStyleOverride
    {
        /// <summary>
        /// Returns all styles set in the specified range, order by position.
        /// </summary>
        /// <param name="range">The range of text.</param>
        /// <returns>All styles set in the specified range of text.</returns>
        IEnumerable<C1RangeStyle> GetStyles(C1TextRange range);

        /// <summary>
        /// It should be fired when variable style changes.
        /// </summary>
        event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
    }

    /// <summary>
    /// Represents a style applied to a range of text.
    /// </summary>
    public class C1RangeStyle
    {
        /// <summary>
        /// Range of text in the document.
        /// </summary>
        /// <value>Reference to C1TextRange object.</value>
        public C1TextRange Range { get; private set; }

        /// <summary>
        /// Applied text style in the range.
        /// </summary>
        /// <value>Reference to C1TextElementStyle object.</value>
        public C1TextElementStyle Style { get; private set; }

        /// <summary>
        /// Creates an instance of class.
        /// </summary>
        /// <param name="range">Range of text in the document.</param>
        public C1RangeStyle(C1TextRange range)
        {
            Range = range;
            Style = new C1TextElementStyle();
        }

        /// <summary>
        /// Creates an instance of class.
        /// </summary>
        /// <param name="range">Range of text in the document.</param>
        /// <param name="style">Text style that should be applied in the range.</param>
        public C1RangeStyle(C1TextRange range, C1TextElementStyle style)
        {
            Range = range;
            Style = style;
        }
    }
}
