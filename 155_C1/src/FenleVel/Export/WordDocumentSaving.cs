// In no part: the saving of a word document (C1.ElbeLio's ElbeLioDocument, 362's net48 target) that 519's
// RtfExporter calls: to an RTF stream, to a DOCX file, to a file in the format its extension names. The model's own
// SaveToRtf(Stream)/SaveToOpenXml(Stream) are internal to C1.ElbeLio; these go through its public
// Save(Stream, FileFormat).
using System;
using System.IO;
using C1.ElbeLio;

namespace C1.FenleVel.Export
{
    internal static class WordDocumentSaving
    {
        /// <summary>Writes the document as RTF into <paramref name="stream"/>.</summary>
        public static void SaveToRtf(this ElbeLioDocument document, Stream stream)
        {
            document.Save(stream, FileFormat.Rtf);
        }

        /// <summary>Writes the document as a DOCX package to the file <paramref name="fileName"/> (made anew).</summary>
        public static void SaveToOpenXml(this ElbeLioDocument document, string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
                document.Save(stream, FileFormat.OpenXml);
        }

        /// <summary>Writes the document to the file <paramref name="fileName"/> (made anew): a DOCX package when
        /// the name ends in .docx, else RTF.</summary>
        public static void Save(this ElbeLioDocument document, string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");
            if (string.Equals(Path.GetExtension(fileName), ".docx", StringComparison.OrdinalIgnoreCase))
                document.SaveToOpenXml(fileName);
            else
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                    document.SaveToRtf(stream);
        }
    }
}
