/*
 * Builds a lookup from font name to AfmInfo metrics for fourteen named fonts, once, when the type
 * is first used; each entry comes from its own Create method.
 */
using System.Collections.Generic;

namespace C1.Xaml.Pdf.Reader
{
    internal partial class AfmInfo
    {
        /// <summary>
        /// Keys are case-sensitive because the default string comparer is used, so lookups must
        /// match these spellings exactly.
        /// </summary>
        private static Dictionary<string, AfmInfo> s_Infos;

        static AfmInfo()
        {
            s_Infos = new Dictionary<string, AfmInfo>();
            // Add throws on a repeated key, and a throw inside a static constructor makes the type
            // unusable, so each name must appear only once.
            s_Infos.Add("Courier-Bold", CreateCourierBold());
            s_Infos.Add("Courier-BoldOblique", CreateCourierBoldOblique());
            s_Infos.Add("Courier-Oblique", CreateCourierOblique());
            s_Infos.Add("Courier", CreateCourier());
            s_Infos.Add("Helvetica-Bold", CreateHelveticaBold());
            s_Infos.Add("Helvetica-BoldOblique", CreateHelveticaBoldOblique());
            s_Infos.Add("Helvetica-Oblique", CreateHelveticaOblique());
            s_Infos.Add("Helvetica", CreateHelvetica());
            s_Infos.Add("Symbol", CreateSymbol());
            s_Infos.Add("Times-Bold", CreateTimesBold());
            s_Infos.Add("Times-BoldItalic", CreateTimesBoldItalic());
            s_Infos.Add("Times-Italic", CreateTimesItalic());
            s_Infos.Add("Times-Roman", CreateTimesRoman());
            s_Infos.Add("ZapfDingbats", CreateZapfDingbats());
        }
    }
}
