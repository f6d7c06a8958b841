using System.ComponentModel;

namespace C1.Xaml.Document.Serialization
{
    /// <summary>
    /// Declares a method that must return an object of the <see cref="C1FormatVersion"/> class.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1FormatVersionProvider
    {
        /// <summary>
        /// Gets an object that implements the <see cref="C1FormatVersion"/> class.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        C1FormatVersion GetFormatVersion();
    }
}
