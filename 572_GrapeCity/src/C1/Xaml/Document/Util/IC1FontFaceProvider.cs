/*
 * Exposes a DirectWrite font face through a single getter method.
 */
using System.ComponentModel;
using C1.Util.DX.DirectWrite;

namespace C1.Xaml.Document.Util
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1FontFaceProvider
    {
        FontFace GetFontFace();
    }
}
