using System;
using System.Collections.Generic;
using C1.WPF.RichTextBox.Documents;


namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Represents a component that may override style at a specific range.
    /// </summary>
    public interface IStyleOverride
    {
        /// <summary>
        /// Gets a list of style overrides at the specified range.
        /// </summary>
        /// <param name="range">The specified range.</param>
        /// <returns></returns>
        IEnumerable<C1RangeStyle> GetStyles(C1TextRange range);

        /// <summary>
        /// Occurs when styles change.
        /// </summary>
        event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
    }
}
