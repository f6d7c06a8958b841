// The files associated with a page, an image, a form XObject or a structure element (their AF array of file
// specifications, ISO 32000-2, 14.13). Written from its callers (Page, FormXObject, PdfImage, StructElement).
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    internal class AssociatedFiles : List<FileSpecification>
    {
        /// <summary>
        /// Reads the dictionary's AF array; the setter gets the files only when the dictionary has the entry.
        /// </summary>
        internal static void Read(GcPdfDocument doc, Action<AssociatedFiles> setter, IPdfDictHolder pdh)
        {
            if (pdh == null || !pdh.TryGetArray("AF", out var arr, false))
                return;
            var files = new AssociatedFiles();
            foreach (var item in arr.Value)
            {
                var fs = FileSpecification.Parser.Instance.Parse<FileSpecification>(doc.Parser, item);
                if (fs != null)
                    files.Add(fs);
            }
            setter(files);
        }
    }
}
