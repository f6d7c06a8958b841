// In no part: XpsPackageWriter, the XPS package that 519's XPS exporter (XpsC1Doc.Commit) and its page writer
// (PageRenderer) write through: one fixed document in one sequence, a fixed page at a time (its markup through
// XmlWriter), the fonts and images as the page's resources (written once, related again from later pages), the
// outline as the document structure, the core properties. Over WPF's System.Windows.Xps.Packaging
// (ReachFramework). Written from its callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using System.Windows.Xps.Packaging;

internal sealed class XpsPackageWriter : IDisposable
{
    internal const string FixedPageNamespace = "http://schemas.microsoft.com/xps/2005/06";
    private const string StructureNamespace = "http://schemas.microsoft.com/xps/2005/06/documentstructure";

    private struct OutlineEntry
    {
        public int Level;
        public string Caption;
        public int PageIndex;
    }

    private readonly string _fileName;
    private Stream _stream;
    private Package _package;
    private XpsDocument _document;
    private IXpsFixedDocumentSequenceWriter _sequenceWriter;
    private IXpsFixedDocumentWriter _documentWriter;
    private IXpsFixedPageWriter _pageWriter;
    private XmlWriter _xmlWriter;
    private int _pageCount;
    private readonly List<OutlineEntry> _outline = new List<OutlineEntry>();

    /// <summary>A package in memory (its bytes in <see cref="GetBytes"/> once closed).</summary>
    public XpsPackageWriter()
    {
    }

    /// <summary>A package written to a file (an existing one is replaced).</summary>
    public XpsPackageWriter(string fileName)
    {
        if (string.IsNullOrEmpty(fileName))
            throw new ArgumentNullException(nameof(fileName));
        _fileName = fileName;
    }

    /// <summary>The package's document (null before <see cref="Create"/>).</summary>
    public XpsDocument XpsDocument
    {
        get { return _document; }
    }

    public XpsDocument Document
    {
        get { return _document; }
    }

    /// <summary>The markup writer of the page being written.</summary>
    public XmlWriter XmlWriter
    {
        get
        {
            if (_xmlWriter == null)
                throw new InvalidOperationException("No page is being written.");
            return _xmlWriter;
        }
    }

    /// <summary>The page being written, whose link targets (LinkTargetStream) name the places links go to.</summary>
    public IXpsFixedPageWriter DocumentStructure
    {
        get
        {
            if (_pageWriter == null)
                throw new InvalidOperationException("No page is being written.");
            return _pageWriter;
        }
    }

    /// <summary>Opens the package.</summary>
    public void Create()
    {
        if (_document != null)
            throw new InvalidOperationException("The package is already open.");
        if (_fileName != null)
        {
            if (File.Exists(_fileName))
                File.Delete(_fileName);
            _document = new XpsDocument(_fileName, FileAccess.ReadWrite);
        }
        else
        {
            _stream = new MemoryStream();
            _package = Package.Open(_stream, FileMode.Create, FileAccess.ReadWrite);
            _document = new XpsDocument(_package);
        }
    }

    /// <summary>Starts the document sequence and its one fixed document.</summary>
    public void CreateDocument()
    {
        if (_document == null)
            throw new InvalidOperationException("The package is not open.");
        _sequenceWriter = _document.AddFixedDocumentSequence();
        _documentWriter = _sequenceWriter.AddFixedDocument();
    }

    /// <summary>An outline entry (level 1 at the top) going to a page (-1: none); written with the document.</summary>
    public void CreateOutlineEntry(int level, string caption, int pageIndex)
    {
        _outline.Add(new OutlineEntry { Level = Math.Max(1, level), Caption = caption ?? string.Empty, PageIndex = pageIndex });
    }

    /// <summary>The link target a page is known by (the outline goes to it).</summary>
    internal static string PageLinkTarget(int pageIndex)
    {
        return "PG_" + (pageIndex + 1).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Starts the next page: its part and the FixedPage element (its size follows in
    /// <see cref="SetPageSize"/>).</summary>
    public void StartNewPage()
    {
        if (_documentWriter == null)
            throw new InvalidOperationException("The document is not started.");
        if (_pageWriter != null)
            throw new InvalidOperationException("The page before is not ended.");
        _pageWriter = _documentWriter.AddFixedPage();
        _xmlWriter = _pageWriter.XmlWriter;
        _xmlWriter.WriteStartElement("FixedPage", FixedPageNamespace);
        _xmlWriter.WriteAttributeString("xml", "lang", null, "und");
    }

    /// <summary>The page's size in 1/96 inch; then the page's own link target.</summary>
    public void SetPageSize(double width, double height)
    {
        XmlWriter writer = XmlWriter;
        writer.WriteAttributeString("Width", Format(width));
        writer.WriteAttributeString("Height", Format(height));
        string target = PageLinkTarget(_pageCount);
        writer.WriteStartElement("Canvas");
        writer.WriteAttributeString("Name", target);
        writer.WriteEndElement();
        _pageWriter.LinkTargetStream.Add(target);
    }

    /// <summary>Writes a font as a resource of the page (obfuscated, or marked restricted, as its licence
    /// asks).</summary>
    public XpsFont WriteFont(bool obfuscate, bool restrict, byte[] data)
    {
        if (data == null)
            throw new ArgumentNullException(nameof(data));
        XpsFont font = DocumentStructure.AddFont(obfuscate, restrict);
        byte[] bytes = data;
        if (obfuscate)
        {
            bytes = (byte[])data.Clone();
            XpsFont.ObfuscateFontData(bytes, FontGuid(font.Uri));
        }
        using (Stream stream = font.GetStream())
            stream.Write(bytes, 0, bytes.Length);
        font.Commit();
        return font;
    }

    /// <summary>A font written for an earlier page, made a resource of this one too.</summary>
    public void WriteFontWithPartUri(XpsFont font)
    {
        if (font == null)
            throw new ArgumentNullException(nameof(font));
        DocumentStructure.AddResource(typeof(XpsFont), font.Uri);
    }

    /// <summary>Writes an image as a resource of the page; gives its part's name.</summary>
    public Uri WriteImage(XpsImageType imageType, byte[] data)
    {
        if (data == null)
            throw new ArgumentNullException(nameof(data));
        XpsImage image = DocumentStructure.AddImage(imageType);
        using (Stream stream = image.GetStream())
            stream.Write(data, 0, data.Length);
        image.Commit();
        return image.Uri;
    }

    /// <summary>An image written for an earlier page, made a resource of this one too.</summary>
    public void WriteImageWithPartUri(Uri uriPart)
    {
        if (uriPart == null)
            throw new ArgumentNullException(nameof(uriPart));
        DocumentStructure.AddResource(typeof(XpsImage), uriPart);
    }

    /// <summary>Ends the FixedPage element.</summary>
    public void EndNewPage()
    {
        XmlWriter writer = XmlWriter;
        writer.WriteEndElement();
        writer.Flush();
    }

    /// <summary>Completes the page's part; the next page may start.</summary>
    public void WriteToPageFragment()
    {
        if (_pageWriter == null)
            throw new InvalidOperationException("No page is being written.");
        _pageWriter.Commit();
        _pageWriter = null;
        _xmlWriter = null;
        _pageCount++;
    }

    /// <summary>Writes the outline (the document structure) and completes the fixed document.</summary>
    public void CreateEndDocumentSequence()
    {
        if (_documentWriter == null)
            return;
        if (_outline.Count > 0)
            WriteOutline();
        _documentWriter.Commit();
        _documentWriter = null;
    }

    /// <summary>Completes the document sequence.</summary>
    public void CreateFixedDocument()
    {
        if (_sequenceWriter == null)
            return;
        _sequenceWriter.Commit();
        _sequenceWriter = null;
    }

    private void WriteOutline()
    {
        IDocumentStructureProvider provider = _documentWriter as IDocumentStructureProvider;
        if (provider == null)
            return;
        XpsStructure structure = provider.AddDocumentStructure();
        using (Stream stream = structure.GetStream())
        using (XmlWriter writer = XmlWriter.Create(stream))
        {
            writer.WriteStartElement("DocumentStructure", StructureNamespace);
            writer.WriteStartElement("DocumentStructure.Outline", StructureNamespace);
            writer.WriteStartElement("DocumentOutline", StructureNamespace);
            writer.WriteAttributeString("xml", "lang", null, "und");
            foreach (OutlineEntry entry in _outline)
            {
                writer.WriteStartElement("OutlineEntry", StructureNamespace);
                writer.WriteAttributeString("OutlineLevel", entry.Level.ToString(CultureInfo.InvariantCulture));
                if (entry.PageIndex >= 0)
                    writer.WriteAttributeString("OutlineTarget", _documentWriter.Uri + "#" + PageLinkTarget(entry.PageIndex));
                writer.WriteAttributeString("Description", entry.Caption);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        structure.Commit();
    }

    /// <summary>Flushes and closes the document and its package.</summary>
    public void Close()
    {
        if (_document == null)
            return;
        _document.Close();
        _document = null;
        if (_package != null)
        {
            _package.Close();
            _package = null;
        }
    }

    /// <summary>The bytes of a package made in memory (after <see cref="Close"/>).</summary>
    public byte[] GetBytes()
    {
        MemoryStream memory = _stream as MemoryStream;
        return memory != null ? memory.ToArray() : null;
    }

    public void Dispose()
    {
        Close();
        if (_stream != null)
        {
            _stream.Dispose();
            _stream = null;
        }
    }

    /// <summary>The key an obfuscated font part is obfuscated with: the GUID its part's file name is.</summary>
    private static Guid FontGuid(Uri uri)
    {
        string name = Path.GetFileNameWithoutExtension(uri.OriginalString);
        Guid guid;
        return Guid.TryParse(name, out guid) ? guid : Guid.Empty;
    }

    internal static string Format(double value)
    {
        return value.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
