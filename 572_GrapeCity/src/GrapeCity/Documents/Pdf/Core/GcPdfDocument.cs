// The PDF document as the library's reader and the document source (C1.Xaml.Document.TorveRexDocumentSource)
// use it: loaded from a stream (with a password for encrypted files), its parser, security, file id, document
// information and version, the page labels, the outline, the name dictionary and named destinations. Written from
// its callers; only the members they use.
using System;
using System.Collections.Generic;
using System.IO;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Security;
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf
{
    internal partial class GcPdfDocument : IDocProvider
    {
        /// <summary>
        /// Numbers are written with at most five decimals and no exponent.
        /// </summary>
        public const string FloatFormat = "0.#####";

        private readonly string _licenseKey;
        private PdfParser _parser;
        private readonly SecurityParams _security = new SecurityParams();
        private DocumentInfo _documentInfo;

        /// <summary>
        /// The PostScript context that the document's calculator functions run on, made by the first of them.
        /// </summary>
        internal PostScript.PsContext mi_PsContext;

        /// <summary>
        /// When set, the parser logs what it could not read (unknown tokens, bad values, unresolved references).
        /// </summary>
        public static Log.Log ParserLog { get; set; }

        public GcPdfDocument()
        {
        }

        public GcPdfDocument(string licenseKey)
        {
            _licenseKey = licenseKey;
        }

        internal PdfParser Parser => _parser;

        public SecurityParams Security => _security;

        internal FileID FileID { get; set; }

        /// <summary>
        /// The version in the file's header ("1.4" for "%PDF-1.4").
        /// </summary>
        public string PdfVersion { get; private set; }

        public bool Linearized { get; private set; }

        /// <summary>
        /// The PDF/A conformance the document claims in its metadata; none unless set.
        /// </summary>
        public PdfAConformanceLevel ConformanceLevel { get; set; }

        public DocumentInfo DocumentInfo => _documentInfo;

        /// <summary>
        /// The document catalog and the root of its page tree, as read.
        /// </summary>
        internal IPdfDictHolder Root { get; private set; }

        internal IPdfDictHolder PagesDict { get; private set; }

        /// <summary>
        /// The document's layers (the catalog's OCProperties); empty when it has none.
        /// </summary>
        public Layers.OptionalContentProperties OptionalContent { get; private set; }

        /// <summary>
        /// The catalog's MarkInfo: whether the document is a tagged PDF.
        /// </summary>
        public Structure.MarkInfo MarkInfo { get; } = new Structure.MarkInfo();

        /// <summary>
        /// The document outline (the catalog's Outlines: the bookmarks, each with its title, style, destination or
        /// action and children); empty when the document has none.
        /// </summary>
        public RootOutlineNodeCollection Outlines { get; private set; }

        GcPdfDocument IDocProvider.Doc => this;

        /// <summary>
        /// The catalog's name dictionary (Names); empty when the catalog has none.
        /// </summary>
        internal NameDictionary Names { get; } = new NameDictionary();

        /// <summary>
        /// The destinations by name: the catalog's Dests dictionary (PDF 1.1) and the name dictionary's Dests tree.
        /// </summary>
        public Dictionary<string, Destination> NamedDestinations { get; } = new Dictionary<string, Destination>();

        /// <summary>
        /// The page labeling ranges (the catalog's PageLabels) that the pages' labels come from.
        /// </summary>
        internal PageLabelingRangeCollection PageLabelingRangesInt { get; } = new PageLabelingRangeCollection();

        /// <summary>
        /// Reads the document's structure: header, cross-reference sections (tables and streams), trailer, the
        /// encryption dictionary (the password opens it), the catalog and the document information. Objects are
        /// read from the stream when they are asked for, so the stream must stay open while the document is used.
        /// </summary>
        public void Load(Stream stream, string password = null)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            _security.Reset();
            FileID = null;
            _parser = new PdfParser(this, stream);
            _parser.ReadStructure(PdfPassword.Create(password), out var root, out var info, out var pages,
                out bool linearized, out string version);
            Root = root;
            PagesDict = pages;
            Linearized = linearized;
            PdfVersion = version;
            _documentInfo = new DocumentInfo();
            if (info != null)
                _documentInfo.Read(this, info);
            MarkInfo.Reset();
            if (root != null && root.TryGetDict("MarkInfo", out var markInfo))
                MarkInfo.Read(markInfo);
            PageLabelingRangesInt.Read(root != null && root.TryGetDict("PageLabels", out var pageLabels) ? pageLabels : null);
            Names.Clear();
            NamedDestinations.Clear();
            if (root != null && root.TryGetDict("Names", out var names, false))
                Names.Read(this, names);
            if (Names.Dests != null)
                foreach (var kv in Names.Dests.Items)
                    NamedDestinations[kv.Key] = kv.Value;
            if (root != null && root.TryGetDict("Dests", out var dests, false))
                foreach (var key in dests.Value.Keys)
                {
                    Destination dest = null;
                    if (dests.TryGetArray(key, out var arr, false))
                        dest = Destination.Read(arr);
                    else if (dests.TryGetDict(key, out var dd, false) && dd.TryGetArray("D", out var d, false))
                        dest = Destination.Read(d);
                    if (dest != null && !NamedDestinations.ContainsKey(key))
                        NamedDestinations.Add(key, dest);
                }
            Outlines = new RootOutlineNodeCollection(this);
            if (root != null && root.TryGetDict("Outlines", out var outlines, false))
                Outlines.Read(this, outlines);
            OptionalContent = new Layers.OptionalContentProperties(this);
            if (root != null && root.TryGetDict("OCProperties", out var ocProperties))
                OptionalContent.Read(_parser, ocProperties);
        }
    }
}
