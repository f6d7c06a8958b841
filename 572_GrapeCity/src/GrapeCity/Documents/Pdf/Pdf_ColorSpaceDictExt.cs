// The CIE-based colour spaces' dictionary entries as their readers (Graphics/ColorSpaces/CalGray.cs: CalGray,
// CalRGB, Lab) take them: three-number points and the nine-number matrix. Written from those callers.
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    internal static class ColorSpaceDictExt
    {
        /// <summary>
        /// A three-number point (a CIE colour space's WhitePoint, BlackPoint, Gamma).
        /// </summary>
        internal static bool TryGetColorPoint(this IPdfDictHolder pdh, string key, out ColorPoint value)
        {
            value = default;
            if (!pdh.TryGetFloatArray(key, out float[] p, false) || p.Length != 3)
                return false;
            value = new ColorPoint(p[0], p[1], p[2]);
            return true;
        }

        internal static ColorPoint GetColorPoint(this IPdfDictHolder pdh, string key, ColorPoint defValue)
        {
            return pdh.TryGetColorPoint(key, out var p) ? p : defValue;
        }

        /// <summary>
        /// A nine-number matrix (a CalRGB colour space's Matrix).
        /// </summary>
        internal static ColorMatrix GetColorMatrix(this IPdfDictHolder pdh, string key, ColorMatrix defValue)
        {
            if (!pdh.TryGetFloatArray(key, out float[] m, false) || m.Length != 9)
                return defValue;
            return new ColorMatrix(m[0], m[1], m[2], m[3], m[4], m[5], m[6], m[7], m[8]);
        }

    }
}
