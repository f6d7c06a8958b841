using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.Generic;

namespace C1.WPF.RichTextBox
{
    /// <summary>
    /// Allows to get styles in text via callback.
    /// </summary>
    internal class DelegateStyleOverride : IStyleOverride
    {
        /// <summary>
        /// Called on every GetStyles request, and its result is returned unchanged.
        /// </summary>
        private Func<C1TextRange, IEnumerable<C1RangeStyle>> _getStyles;

        /// <summary>
        /// Initializes a new instance of the DelegateStyleOverride.
        /// </summary>
        /// <param name="getStyles">The callback method to get styles.</param>
        public DelegateStyleOverride(Func<C1TextRange, IEnumerable<C1RangeStyle>> getStyles)
        {
            _getStyles = getStyles;
        }

        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            // The callback gets the range as it is; ordering and clipping are left to the
            // callback.
            return _getStyles(range);
        }

        /// <summary>
        /// Never raised here, so listeners are not told when the callback's results change.
        /// </summary>
        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
    }

    /// <summary>
    /// Event arguments for StylesChanged event.
    /// </summary>
    public class StyleOverrideChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Range to which style change apply.
        /// </summary>
        /// <value>Reference to C1TextRange object.</value>
        public C1TextRange Range { get; private set; }


        /// <summary>
        /// Initializes a new instance of the StyleOverrideChangeEventArgs.
        /// </summary>
        /// <param name="range">The range to which style change apply.</param>
        public StyleOverrideChangeEventArgs(C1TextRange range)
        {
            Range = range;
        }
    }
}
