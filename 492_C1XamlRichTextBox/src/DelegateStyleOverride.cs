using System;
using System.Collections.Generic;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// Provides a style override based on a function taking a text range and returning a collection of C1RangeStyle.
    /// </summary>
    internal class DelegateStyleOverride : IStyleOverride
    {
        /// <summary>
        /// Called on every GetStyles request; results are not cached.
        /// </summary>
        private Func<C1TextRange, IEnumerable<C1RangeStyle>> _getStyles;

        public DelegateStyleOverride(Func<C1TextRange, IEnumerable<C1RangeStyle>> getStyles)
        {
            _getStyles = getStyles;
        }

        public IEnumerable<C1RangeStyle> GetStyles(C1TextRange range)
        {
            return _getStyles(range);
        }

        /// <summary>
        /// Never raised by this class, so mergers are not told when the delegate's results change.
        /// </summary>
        public event EventHandler<StyleOverrideChangeEventArgs> StylesChanged;
    }
}
