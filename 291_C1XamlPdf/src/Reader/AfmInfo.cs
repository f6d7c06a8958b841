/*
 * Holds a name string and a static table mapping strings to AfmInfo instances.
 */
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader
{
    internal partial class AfmInfo
    {
        /// <summary>
        /// Static, so every AfmInfo shares this one table.
        /// </summary>
        private static Dictionary<string, AfmInfo> s_Infos;
        private string _fontName;
    }
}
