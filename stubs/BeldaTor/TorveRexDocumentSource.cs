// Stand-in for the PDF document engine (C1.Win.BeldaTor), which no part builds: only the members that the PDF
// Web API (046_C1WebApiPdf) calls. It keeps the document's bytes and counts its page objects; it draws, exports
// and searches nothing.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Win.BeldaTor
{
    /// <summary>A document the engine loaded.</summary>
    public abstract class C1DocumentSource
    {
        /// <summary>Where the document came from.</summary>
        public string DocumentLocation { get; set; }

        /// <summary>The number of pages.</summary>
        public abstract int PageCount { get; }
    }

    /// <summary>A PDF document read from a stream.</summary>
    public class TorveRexDocumentSource : C1DocumentSource
    {
        byte[] _data;
        int _pageCount;

        /// <summary>Reads a PDF file; anything that does not start as one is refused.</summary>
        public void LoadFromStream(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            var data = ms.ToArray();
            var text = Encoding.GetEncoding("iso-8859-1").GetString(data);
            if (!text.StartsWith("%PDF-", StringComparison.Ordinal))
                throw new InvalidDataException("Not a PDF document.");
            _data = data;
            _pageCount = Regex.Matches(text, @"/Type\s*/Page(?![a-zA-Z])").Count;
        }

        public override int PageCount
        {
            get { return _pageCount; }
        }
    }
}

namespace C1.Win.BeldaTor.Export
{
    /// <summary>An export filter of the engine (none is implemented by this stand-in).</summary>
    public abstract class ExportFilter
    {
    }
}
