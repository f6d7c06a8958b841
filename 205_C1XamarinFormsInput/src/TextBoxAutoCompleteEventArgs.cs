using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Input
{
    /// <summary>
    /// Provides data for the <see cref="TextBox.AutoComplete"/> event.
    /// </summary>
    public class TextBoxAutoCompleteEventArgs : AsyncEventArgs
    {
        /// <summary>
        /// The constructor is internal, so only this assembly creates these arguments, and
        /// AutoComplete stays null until a handler sets it.
        /// </summary>
        internal TextBoxAutoCompleteEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Gets text entered in the <see cref="TextBox"/>.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets text to show by <see cref="TextBox"/> automatically pending user to complete.
        /// </summary>
        public string AutoComplete { get; set; }
    }
}
