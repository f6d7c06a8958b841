/*
 * Lets an object report its C1FormatVersion through a single method.
 */
using System.ComponentModel;

namespace C1.Xaml.Document.Serialization
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1FormatVersionProvider
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        C1FormatVersion GetFormatVersion();
    }
}
