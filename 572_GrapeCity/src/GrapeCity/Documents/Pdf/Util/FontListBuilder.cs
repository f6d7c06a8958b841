/*
 * Collects the fonts that a content stream selects by running the stream through the content
 * stream processor. Each font passed to the text font operator is recorded in a caller-supplied
 * set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Text;
using System.Numerics;
namespace GrapeCity.Documents.Pdf.Util
{
    /// <summary>
    /// 获取用在指定内容上的字体列表。
    /// </summary>
    internal class FontListBuilder : ContentStreamProcessor
    {
        private HashSet<Text.Font> _fonts;

        public FontListBuilder(IContentStreamEnumerator enumerator, ResourceDictionary? resourceDictionary,
            HashSet<Text.Font> fonts) :
            base(enumerator, Matrix3x2.Identity, resourceDictionary, ContentStreamErrorHandlingMode.ThrowException)
        {
            _fonts = fonts;
        }

        /// <summary>
        /// The base handling runs first so the processor's text state stays current; null fonts are
        /// not recorded.
        /// </summary>
        protected override void SetTextFontAndSize(string fontResourceName, GrapeCity.Documents.Pdf.Text.Font? font, float fontSize)
        {
            base.SetTextFontAndSize(fontResourceName, font, fontSize);
            if (font != null && !_fonts.Contains(font)) _fonts.Add(font);
        }

        /// <summary>
        /// The builder runs with ThrowException handling. The caller gets a new set holding each
        /// distinct font found.
        /// </summary>
        public static HashSet<Text.Font> GetUsedFonts(GcPdfDocument doc, Stream stream, ResourceDictionary resourceDictionary)
        {
            var sr = new ContentStreamReader(doc, stream, false, resourceDictionary);
            var r = new HashSet<Text.Font>();
            var builder = new FontListBuilder(sr, resourceDictionary, r);
            builder.Do();
            return r;
        }
    }
}
