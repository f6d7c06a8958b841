using System.Threading;

namespace C1.Blazor.Input
{
    /// <summary>
    /// Provides data for the events of a <see cref="C1TextBox" /> component.
    /// </summary>
    public class TextBoxChangedEventArgs : C1.Blazor.Core.AsyncEventArgs
    {
        /// <summary>
        /// The text is fixed at construction; the setter is private.
        /// </summary>
        internal TextBoxChangedEventArgs(string text, CancellationToken cancellationToken) : base(cancellationToken)
        {
            Text = text;
        }

        /// <summary>
        /// Gets the new text of the <see cref="C1TextBox" />.
        /// </summary>
        public string Text { get; private set; }
    }
}
