using System.Collections.Generic;

namespace C1.Xaml.PdfViewer
{
    // Helps to map character names to unicode
    internal partial class AdobeGlyphList
    {
        /// <summary>
        /// Static, so one map is shared by every AdobeGlyphList use.
        /// </summary>
        private static Dictionary<string, char> nameCharMap;
    }
}
