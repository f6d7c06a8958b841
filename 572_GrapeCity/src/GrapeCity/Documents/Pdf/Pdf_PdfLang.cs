// A natural language specification (ISO 32000-1, 14.9.2: a language tag such as "en-US" in a text string), as a
// structure element's Lang entry reads it. Written from its caller (StructElement).
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    internal class PdfLang
    {
        public PdfLang(string value)
        {
            Value = value;
        }

        /// <summary>
        /// The language tag; empty means the language is unknown.
        /// </summary>
        public string Value { get; }

        public override string ToString() => Value;
    }

    internal static class PdfLangExt
    {
        /// <summary>
        /// The entry's language, or null when the dictionary has none.
        /// </summary>
        public static PdfLang GetLang(this IPdfDictHolder pdh, string key)
        {
            var s = pdh.GetString(key, (string)null);
            return s == null ? null : new PdfLang(s);
        }
    }
}
