/*
 * Supplies the DirectWrite factory, a default font name and fallback font names for text layout.
 */
using System.ComponentModel;
using C1.Util.DX.DirectWrite;

namespace C1.Xaml.Document.Util
{
    /// <exclude/>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1DXTextLayoutOwner
    {
        Factory Factory { get; }

        string DefaultFont { get; }

        string[] FallbackFonts { get; }

    }
}
