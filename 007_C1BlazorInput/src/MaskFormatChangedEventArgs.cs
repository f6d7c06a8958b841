using System;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Provides data for the <see cref="C1MaskedTextBox.MaskFormatChanged"/> event.
    /// </summary>
    public class MaskFormatChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the new value of the <see cref="C1MaskedTextBox.MaskFormat"/>.
        /// </summary>
        public string NewValue { get; internal set; }
    }
}
