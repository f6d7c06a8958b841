using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Determines a full-text search filter for a collection of items.
    /// </summary>
    public enum FullTextFilterMode
    {
        /// <summary>
        /// Filter is automatically applied while the user is typing.
        /// </summary>
        WhileTyping,
        /// <summary>
        /// Filter is automatically applied when the user stops typing (hits the Enter key or there is a short delay after key press).
        /// </summary>
        WhenCompleted
    }
}
