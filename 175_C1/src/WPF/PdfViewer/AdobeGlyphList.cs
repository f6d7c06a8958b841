using System.Collections.Generic;

namespace C1.WPF.PdfViewer
{
    /// <summary>
    /// AdobeGlyphList provides a dictionary-like interface to retrieve glyph
    /// from names according to Adobe Glyph List specification.
    /// </summary>
    internal static partial class AdobeGlyphList
    {
        /// <summary>
        /// Shared by all callers as a static field; any writes from several threads would need
        /// synchronization.
        /// </summary>
        private static Dictionary<string, char> nameCharMap;
    }
}
