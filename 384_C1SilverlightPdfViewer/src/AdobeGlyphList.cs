/*
 * Declares part of a class holding a static string-to-character lookup.
 */
using System.Collections.Generic;
using System.Windows;
 

namespace C1.Silverlight.PdfViewer {
    internal partial class AdobeGlyphList {
        /// <summary>
        /// Static, so every instance shares one map; it starts as null.
        /// </summary>
        private static Dictionary<string, char> nameCharMap;
    }
}
