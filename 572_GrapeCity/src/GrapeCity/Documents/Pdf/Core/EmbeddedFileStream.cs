// An embedded file (the stream an EF entry of a file specification points to) and the provider of a file's data
// read from disk, as FileSpecification uses them; the attribute that names a class's object parser. Written from
// their callers.
using System;
using GrapeCity.Documents.Pdf.Spec;
using System.IO;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf
{
    internal class EmbeddedFileStream : PdfIndirectSerializableObject
    {
        internal class Parser : PdfObjParser<EmbeddedFileStream, PdfStreamObject>
        {
            public static readonly Parser Instance = new Parser();

            protected override bool TryParse(PdfParser parser, PdfStreamObject value, out EmbeddedFileStream obj)
            {
                obj = new EmbeddedFileStream { Data = value };
                return true;
            }
        }

        /// <summary>
        /// The file's data.
        /// </summary>
        public IPdfStreamProvider Data { get; set; }

        /// <summary>
        /// The file's data, decoded; null when there is none.
        /// </summary>
        public Stream GetStream()
        {
            return Data?.GetStream();
        }
    }

    /// <summary>
    /// A file's data read from its path when it is asked for.
    /// </summary>
    internal class PdfFileStreamProvider : IPdfStreamProvider
    {
        public PdfFileStreamProvider(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }

        public Stream GetStream() => File.OpenRead(FileName);

        public IPdfStream GetPdfStream()
        {
            var s = new PdfMemoryStream { FilterType = "Raw" };
            using (var f = GetStream())
                f.CopyTo(s);
            s.Seek(0, SeekOrigin.Begin);
            return s;
        }
    }
}

namespace GrapeCity.Documents.Pdf._Internal
{
    /// <summary>
    /// Names the object parser of the class it marks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class PdfObjParserAttribute : Attribute
    {
        public PdfObjParserAttribute(Type parserType)
        {
            ParserType = parserType;
        }

        public Type ParserType { get; }
    }
}
