/*
 * Reads a PDF /Names dictionary: the Dests and EmbeddedFiles entries are parsed into typed fields,
 * and every other key is copied into a separate dictionary so it is kept; Clear drops all three.
 */
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using System.Collections.Generic;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// /Names dictionary.
    /// </summary>
    internal class NameDictionary : PdfIndirectSerializableObject
    {
        /// <summary>
        /// These are the keys Read handles itself, and CopyToExcluding skips them when it collects
        /// the leftover entries.
        /// </summary>
        private static readonly HashSet<string> s_KnownProps = new HashSet<string>()
        {
            "Dests",
            "EmbeddedFiles"
        };

        PdfDict _unknownProps = null;

        internal NamesDestsEntry Dests;
        internal EmbeddedFilesEntry EmbeddedFiles;

        internal void Read(GcPdfDocument doc, IPdfDictHolder pdh)
        {
            Dests = pdh.GetObject(doc, "Dests", NamesDestsEntry.Parser.Instance);
            EmbeddedFiles = pdh.GetObject(doc, "EmbeddedFiles", EmbeddedFilesEntry.Parser.Instance);

            pdh.CopyToExcluding(ref _unknownProps, s_KnownProps);
        }

        internal void Clear()
        {
            Dests = null;
            EmbeddedFiles = null;
            _unknownProps = null;
        }
    }
}
