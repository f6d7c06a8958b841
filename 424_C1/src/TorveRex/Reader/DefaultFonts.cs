/*
 * Builds, on the first call, a case-insensitive map from each installed font family name to that
 * name with spaces removed, and returns the same cached map on later calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;

namespace C1.TorveRex.Reader
{
    internal class DefaultFonts
    {
        private static Dictionary<string, string> _fontDic;
        public static Dictionary<string, string> GetFonts()
        {
            if (_fontDic == null)
            {
                _fontDic = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // The map is assigned before enumeration, so if listing installed fonts throws,
                // the partly filled or empty map is still cached and returned on every later call.
                try
                {
                    using (InstalledFontCollection ifc = new InstalledFontCollection())
                    {
                        foreach (FontFamily ff in ifc.Families)
                        {
                            string name = ff.Name;
                            // Indexer assignment lets a repeated family name overwrite its entry
                            // instead of throwing; for example "Times New Roman" maps to
                            // "TimesNewRoman".
                            _fontDic[name] = name.Replace(" ", string.Empty);
                        }
                    }
                }
                catch { }
            }
            return _fontDic;
        }
    }
}
