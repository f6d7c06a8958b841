/*
 * Holds image-saving settings for PDF output and a document's XMP metadata packet. ImageOptions
 * keeps four settings whose defaults come from one set of constants, which Reset restores and
 * AssignFrom copies between instances. Metadata stores Dublin Core, XMP and PDF properties as
 * fields and observable string lists, plus extra (namespace, name, text) entries. Its nested
 * Parser fills a fresh instance through Read and keeps the source stream object in _parsedData.
 * Any property setter or list change clears that cache, so GetStream returns the parsed stream
 * until the first edit and regenerates the packet with PrepMetadata after it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Security;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf
{
  /// <summary>
  /// Represents options for image saving.
  /// <para>Use <see cref="ImageOptions"/> as the value of the <see cref="PdfSaveOptions.ImageOptions"/> property.</para>
  /// </summary>
  /// <seealso cref="PdfSaveOptions.ImageOptions"/>
  internal class ImageOptions
  {
    /// <summary>
    /// Defines the format of images saved in the PDF document.
    /// </summary>
    public enum ImageFormat
    {
      /// <summary>
      /// Automatically choose the most size-efficient format for each image.
      /// </summary>
      Auto,
      /// <summary>
      /// Save all images as JPEG.
      /// </summary>
      Jpeg,
      /// <summary>
      /// Save all images as they were loaded.
      /// </summary>
      Raw
    }

#region Properties

    /// <summary>
    /// The JPEG image quality parameter. Default value is 75, which is a good trade-off between image quality and size of generated PDF.
    /// The allowed values range is from 0 to 100.
    /// <para>It only takes effect when an image is saved in a compressed format (e.g. JPEG). Decreasing <see cref="JpegQuality"/> increases image compression.</para>
    /// </summary>
    public int JpegQuality
    {
      get => _jpegQuality;
      set
      {
        // Bounds are inclusive: 0 and 100 are accepted, while -1 or 101 throw and leave the stored
        // quality unchanged.
        if(value < 0 || value > 100)
          throw new Exception("Invalid value (must be from 0 to 100)");
        _jpegQuality = value;
      }
    }
    /// <summary>
    /// Each field starts from its c_Def constant, the same value Reset restores, so a new instance
    /// and a reset one are identical.
    /// </summary>
    private int _jpegQuality = c_DefJpegQuality;

    /// <summary>
    /// The alpha thresholding level for generating transparent images.
    /// It's used together with the PNG image format.
    /// Alpha values below <see cref="AlphaThreshold"/> will be considered transparent and above considered opaque.
    /// The default value is 255, i.e. all images are considered opaque.
    /// <para>A non-default value should be used for generating transparent PDF documents, for example when using the opacity settings after the PDF document image is inserted using the <see cref="GcPdfImage"/> class.</para>
    /// <para>By default the value is 255.</para>
    /// </summary>
    public byte AlphaThreshold
    {
      get => _alphaThreshold;
      // No range check is needed here because the byte type already limits the value to 0–255.
      set => _alphaThreshold = value;
    }
    private byte _alphaThreshold = c_DefAlphaThreshold;

    /// <summary>
    /// Defines whether quantization and ordered dithering should be used to reduce the number of colors.
    /// <para>The color space of the output image is restricted to 216 colors.</para>
    /// <para>By default the value is <c>false</c>.</para>
    /// </summary>
    public bool CompressColors
    {
      get => _compressColors;
      set => _compressColors = value;
    }
    private bool _compressColors = c_DefCompressColors;

    /// <summary>
    /// Defines the format of images saved in the PDF document.
    /// </summary>
    public ImageFormat Format { get => _format; set => _format = value; }
    /// <summary>
    /// Format is the only store for the output format; SaveAllImagesAsJpeg reads and writes this
    /// same field.
    /// </summary>
    private ImageFormat _format = c_DefFormat;

    /// <summary>
    /// When <see cref="SaveAllImagesAsJpeg"/>==<c>true</c>, <see cref="PdfDocument"/> will use JPEG format as default for all image compressions.
    /// <para>Saving images as JPEG may reduce PDF document size while adding artifacts on the images.</para>
    /// <para>By default the value is <c>false</c>, which means that a more size-efficient format (PNG or JPEG) is selected for each image.</para>
    /// </summary>
    [Obsolete("Use Format instead.")]
    public bool SaveAllImagesAsJpeg
    {
      // Reads true only for Jpeg, so both Raw and Auto read as false.
      get => _format == ImageFormat.Jpeg;
      // Setting false always writes Auto, so Format = Raw followed by SaveAllImagesAsJpeg = false
      // leaves Format at Auto, not Raw.
      set => _format = value ? ImageFormat.Jpeg : ImageFormat.Auto;
    }

#endregion

#region public

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageOptions"/> class.
    /// </summary>
    public ImageOptions()
    { }

    /// <summary>
    /// Resets the <see cref="ImageOptions"/> instance to defaults.
    /// </summary>
    public void Reset()
    {
      // Assigns the backing fields directly, so the JpegQuality range check does not run; the
      // default of 75 is inside 0–100 in any case.
      _jpegQuality = c_DefJpegQuality;
      _alphaThreshold = c_DefAlphaThreshold;
      _compressColors = c_DefCompressColors;
      _format = c_DefFormat;
    }

    /// <summary>
    /// Init this object from another one.
    /// </summary>
    /// <param name="source"></param>
    public void AssignFrom(ImageOptions source)
    {
      // Copies field by field without validation; a null source throws NullReferenceException on
      // this first read, before any field has changed.
      _jpegQuality = source._jpegQuality;
      _alphaThreshold = source._alphaThreshold;
      _compressColors = source._compressColors;
      _format = source._format;
    }

#endregion

#region constants

    /// <summary>
    /// Shared by the field initializers and Reset, so changing a default here changes both.
    /// </summary>
    private const int c_DefJpegQuality = 75;
    private const byte c_DefAlphaThreshold = 255;
    private const bool c_DefCompressColors = false;
    private const ImageFormat c_DefFormat = ImageFormat.Auto;

#endregion
  }

  /// <summary>
  /// Holds a document's XMP metadata as typed fields and string lists, reads it from a metadata
  /// stream object and writes it back as an XMP packet.
  /// </summary>
  internal class Metadata : PdfIndirectSerializableObject
  {
    #region ctor

    /// <summary>
    /// Every list, user properties included, is subscribed to OnNestedCollectionChanged, so adding,
    /// removing or clearing items drops the cached parsed stream just as a property setter does.
    /// </summary>
    public Metadata()
    {
      // Local factory so the eight string lists are created with the same subscription.
      Func<ObservableCollection<string>> CreateList = () =>
      {
        var l = new ObservableCollection<string>();
        l.CollectionChanged += OnNestedCollectionChanged;
        return l;
      };
      _userProps = new ObservableCollection<Tuple<string,string,string>>();
      _userProps.CollectionChanged += OnNestedCollectionChanged;
      _creators = CreateList();
      _keywords = CreateList();
      _contributors = CreateList();
      _languages = CreateList();
      _publishers = CreateList();
      _relations = CreateList();
      _types = CreateList();
      _dates = CreateList();
    }

    #endregion

    #region private

    private static readonly byte[] c_XmlDocumentStart
      = PdfUtil.GetByteString("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<Metadata>");
    private static readonly byte[] c_XmlDocumentEnd
      = PdfUtil.GetByteString("</Metadata>");

    /// <summary>
    /// These URIs name the elements PrepMetadata writes and are registered as XPath prefixes in
    /// Read; CheckUserPropNS compares against them with case-sensitive ==.
    /// </summary>
    const string c_nsDc = @"http://purl.org/dc/elements/1.1/";
    const string c_nsXmp = @"http://ns.adobe.com/xap/1.0/";
    const string c_nsPdf = @"http://ns.adobe.com/pdf/1.3/";
    const string c_nsMeta = @"adobe:ns:meta/";
    const string c_nsRdf = @"http://www.w3.org/1999/02/22-rdf-syntax-ns#";
    const string c_nsPdfAId = @"http://www.aiim.org/pdfa/ns/id/";
    const string c_nsPdfUAId = @"http://www.aiim.org/pdfua/ns/id/";

    /// <summary>
    /// Names per namespace that have dedicated fields here; Read stores only other names as user
    /// properties, so a read-then-write does not emit them twice. The outer lookup and the dc set
    /// ignore case, while the xmp and pdf sets use the default case-sensitive comparer.
    /// </summary>
    private static readonly Dictionary<string, HashSet<string>>
      s_KnownProps = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase)
      {
        {
          c_nsDc, new HashSet<string>(StringComparer.OrdinalIgnoreCase)
          {
            "format",
            "coverage",
            "identifier",
            "source",
            "title",
            "creator",
            "description",
            "contributor",
            "language",
            "publisher",
            "relation",
            "rights",
            "type",
            "date",
            "subject",
          }
        },
        {
          c_nsXmp, new HashSet<string>
          {
            "CreateDate",
            "ModifyDate",
            "MetadataDate",
            "CreatorTool"
          }
        },
        {
          c_nsPdf, new HashSet<string>
          {
            "Producer",
            "PDFVersion"
          }
        }
      };

    /// <summary>
    /// Maps each level to its conformance letter and part number; PrepMetadata looks up by level,
    /// and Read searches in reverse, e.g. PdfA2b gives part "2" and conformance "B", and reading
    /// "B" with 2 gives PdfA2b.
    /// </summary>
    private static readonly Dictionary<PdfAConformanceLevel, Tuple<string, int>> s_confParts
      = new Dictionary<PdfAConformanceLevel, Tuple<string, int>>()
      {
        { PdfAConformanceLevel.None, Tuple.Create((string)null, 0) },
        { PdfAConformanceLevel.PdfA1a, Tuple.Create("A", 1) },
        { PdfAConformanceLevel.PdfA1b, Tuple.Create("B", 1) },
        { PdfAConformanceLevel.PdfA2a, Tuple.Create("A", 2) },
        { PdfAConformanceLevel.PdfA2b, Tuple.Create("B", 2) },
        { PdfAConformanceLevel.PdfA2u, Tuple.Create("U", 2) },
        { PdfAConformanceLevel.PdfA3a, Tuple.Create("A", 3) },
        { PdfAConformanceLevel.PdfA3b, Tuple.Create("B", 3) },
        { PdfAConformanceLevel.PdfA3u, Tuple.Create("U", 3) },
      };

    /// <summary>
    /// Each tuple is (namespace URI, local name, text), holding properties from Read or AddProperty
    /// that have no dedicated field.
    /// </summary>
    private ObservableCollection<Tuple<string, string, string>> _userProps;

    private string _producer;
    private string _title;
    private ObservableCollection<string> _creators;
    private string _description;
    private ObservableCollection<string> _keywords;
    private ObservableCollection<string> _contributors;
    private string _coverage;
    private string _identifier;
    private ObservableCollection<string> _languages;
    private ObservableCollection<string> _publishers;
    private ObservableCollection<string> _relations;
    private string _copyright;
    private string _source;
    private ObservableCollection<string> _types;
    private ObservableCollection<string> _dates;
    private DateTime? _createDate;
    private DateTime? _modifyDate;
    private DateTime? _metadataDate;
    private string _creatorTool;
    private bool _readOnly;
    private int? _pdfUa;
    private PdfAConformanceLevel _pdfA;

    // same as written but not the same object
    private IPdfStreamProvider _parsedData;

    /// <summary>
    /// Dropping _parsedData makes the next GetStream rebuild the XMP through PrepMetadata instead
    /// of returning the stream as read; every setter and every list change ends here.
    /// </summary>
    private void OnChanged()
    {
      _parsedData = null;
    }

    /// <summary>
    /// Any change kind, including a Clear, counts as a change.
    /// </summary>
    private void OnNestedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      OnChanged();
    }

    /// <summary>
    /// A null or empty value writes no element at all, so unset properties, and user properties
    /// with empty text, are left out of the packet.
    /// </summary>
    private void WriteValue(XmlWriter w, string localName, string ns, string value)
    {
      if (string.IsNullOrEmpty(value))
        return;
      w.WriteStartElement(localName, ns);
      w.WriteValue(value);
      w.WriteEndElement();
    }

    /// <summary>
    /// container is "Seq" for ordered lists (creator, date) or "Bag" for unordered ones; each value
    /// becomes one rdf:li, and an empty list writes nothing.
    /// </summary>
    private void WriteValues(XmlWriter writer, string localName, string ns, string container, IList<string> values)
    {
      if (values.Count <= 0)
        return;
      writer.WriteStartElement(localName, ns);
      writer.WriteStartElement(container, c_nsRdf);
      foreach (var value in values)
      {
        writer.WriteStartElement("li", c_nsRdf);
        writer.WriteValue(value);
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
      writer.WriteEndElement();
    }

    /// <summary>
    /// Writes a single rdf:li tagged xml:lang="x-default"; Read in turn takes only the first li of
    /// an Alt.
    /// </summary>
    private void WriteAltValue(XmlWriter writer, string localName, string ns, string value)
    {
      if (string.IsNullOrEmpty(value))
        return;
      writer.WriteStartElement(localName, ns);
      writer.WriteStartElement("Alt", c_nsRdf);
      writer.WriteStartElement("li", c_nsRdf);
      // Passing an empty namespace with the reserved xml prefix lets the writer use the predefined
      // xml namespace for the lang attribute.
      writer.WriteAttributeString("xml", "lang", string.Empty, "x-default");
      writer.WriteValue(value);
      writer.WriteEndElement();
      writer.WriteEndElement();
      writer.WriteEndElement();
    }

    /// <summary>
    /// Builds the packet in memory as xpacket header, x:xmpmeta, rdf:RDF, then one rdf:Description
    /// per namespace (dc, xmp, pdf, and optionally pdfaid and pdfuaid), then the xpacket trailer.
    /// </summary>
    private PdfMemoryStream PrepMetadata(GcPdfDocument doc)
    {
      PdfMemoryStream pms = new PdfMemoryStream();
      // Fragment conformance lets the writer start with the xpacket processing instruction without
      // emitting an XML declaration.
      XmlWriterSettings settings = new XmlWriterSettings()
      {
        Encoding = Encoding.UTF8,
        ConformanceLevel = ConformanceLevel.Fragment,
        Indent = true,
        IndentChars = "  ",
      };

      // generate metadata
      using (var writer = XmlWriter.Create(pms, settings))
      {
        // The begin attribute carries the U+FEFF character and the fixed packet id, as the XMP
        // packet header expects.
        writer.WriteProcessingInstruction("xpacket",
          string.Format("begin='{0}' id='{1}'", (char)0xfeff, @"W5M0MpCehiHzreSzNTczkc9d"));
        writer.WriteStartElement(@"x", @"xmpmeta", c_nsMeta);
        // Producer goes into the xmptk attribute here and into pdf:Producer below; Read takes it
        // from both places.
        writer.WriteAttributeString(@"xmptk", c_nsMeta, Producer);
        writer.WriteStartElement(@"rdf", @"RDF", c_nsRdf);
        writer.WriteStartElement(@"Description", c_nsRdf);
        writer.WriteAttributeString(@"xmlns", @"dc", string.Empty, c_nsDc);
        // An empty rdf:about marks each Description as describing the enclosing document; Read's
        // XPath looks into all of them.
        writer.WriteAttributeString(@"about", c_nsRdf, string.Empty);

        WriteValue(writer, "format", c_nsDc, "application/pdf");
        WriteValue(writer, "coverage", c_nsDc, Coverage);
        WriteValue(writer, "identifier", c_nsDc, Identifier);
        WriteValue(writer, "source", c_nsDc, Source);
        WriteAltValue(writer, "title", c_nsDc, Title);
        WriteValues(writer, "creator", c_nsDc, "Seq", Creators);
        WriteAltValue(writer, "description", c_nsDc, Description);
        WriteValues(writer, "contributor", c_nsDc, "Bag", Contributors);
        WriteValues(writer, "language", c_nsDc, "Bag", Languages);
        WriteValues(writer, "publisher", c_nsDc, "Bag", Publishers);
        WriteValues(writer, "relation", c_nsDc, "Bag", Relations);
        WriteAltValue(writer, "rights", c_nsDc, Copyright);
        WriteValues(writer, "type", c_nsDc, "Bag", Types);
        WriteValues(writer, "date", c_nsDc, "Seq", Dates);
        WriteValues(writer, "subject", c_nsDc, "Bag", Keywords);
        // User properties follow the known ones of the same namespace; only dc, xmp and pdf can
        // hold them because AddProperty rejects other namespaces.
        _userProps.Where(t_ => t_.Item1 == c_nsDc).ToList().ForEach(t__ => WriteValue(writer, t__.Item2, c_nsDc, t__.Item3));

        writer.WriteEndElement();

        writer.WriteStartElement(@"Description", c_nsRdf);
        writer.WriteAttributeString(@"xmlns", @"xmp", string.Empty, c_nsXmp);
        writer.WriteAttributeString(@"about", c_nsRdf, string.Empty);

        // Captured once, so any missing dates get the same instant; with no dates set, CreateDate,
        // ModifyDate and MetadataDate are written with identical text.
        var now = DateTime.UtcNow;
        WriteValue(writer, "CreateDate", c_nsXmp, FormatUTC(CreateDate ?? now));
        WriteValue(writer, "ModifyDate", c_nsXmp, FormatUTC(ModifyDate ?? now));
        WriteValue(writer, "MetadataDate", c_nsXmp, FormatUTC(MetadataDate ?? now));
        WriteValue(writer, "CreatorTool", c_nsXmp, _creatorTool);
        _userProps.Where(t_ => t_.Item1 == c_nsXmp).ToList().ForEach(t__ => WriteValue(writer, t__.Item2, c_nsXmp, t__.Item3));

        writer.WriteEndElement();

        writer.WriteStartElement(@"Description", c_nsRdf);
        writer.WriteAttributeString(@"xmlns", @"pdf", string.Empty, c_nsPdf);
        writer.WriteAttributeString(@"about", c_nsRdf, string.Empty);

        WriteValue(writer, "Producer", c_nsPdf, Producer);
        // The PDF version comes from the document at write time, not from a field of this object.
        WriteValue(writer, "PDFVersion", c_nsPdf, doc.PdfVersion);
        _userProps.Where(t_ => t_.Item1 == c_nsPdf).ToList().ForEach(t__ => WriteValue(writer, t__.Item2, c_nsPdf, t__.Item3));

        writer.WriteEndElement();

        // The PDF/A block follows doc.ConformanceLevel rather than this object's PdfA property;
        // for PdfA3u it writes part "3" and conformance "U".
        if (doc.ConformanceLevel != PdfAConformanceLevel.None)
        {
          var t = s_confParts[doc.ConformanceLevel];
          string conf = t.Item1;
          int part = t.Item2;

          writer.WriteStartElement(@"Description", c_nsRdf);
          writer.WriteAttributeString(@"xmlns", @"pdfaid", string.Empty, c_nsPdfAId);
          writer.WriteAttributeString(@"about", c_nsRdf, string.Empty);

          WriteValue(writer, "part", c_nsPdfAId, part.ToString());
          WriteValue(writer, "conformance", c_nsPdfAId, conf);

          writer.WriteEndElement();
        }

        // A null PdfUa omits the pdfuaid block; a value such as 1 writes pdfuaid:part "1".
        if (_pdfUa != null)
        {
          writer.WriteStartElement(@"Description", c_nsRdf);
          writer.WriteAttributeString(@"xmlns", @"pdfuaid", string.Empty, c_nsPdfUAId);
          writer.WriteAttributeString(@"about", c_nsRdf, string.Empty);

          WriteValue(writer, "part", c_nsPdfUAId, _pdfUa.Value.ToString());

          writer.WriteEndElement();
        }

        // Closes rdf:RDF; the next WriteEndElement closes x:xmpmeta.
        writer.WriteEndElement();

        writer.WriteEndElement();

        // The trailer is end='r' when ReadOnly is set and end='w' otherwise.
        writer.WriteProcessingInstruction("xpacket",
          string.Format("end='{0}'", ReadOnly ? 'r' : 'w'));

        writer.Flush();
      }

      // CloseOutput keeps its default of false, so disposing the writer leaves pms open; its
      // position is at the end, which is why GetStream seeks back to 0.
      return pms;
    }

    /// <summary>
    /// Uses exact, case-sensitive matching, so a namespace that differs only in letter case from
    /// c_nsDc is rejected with an exception.
    /// </summary>
    private void CheckUserPropNS(string ns)
    {
      if (ns != c_nsDc && ns != c_nsXmp && ns != c_nsPdf)
        throw new Exception("User property in unsupported namespace: " + ns);
    }

    /// <summary>
    /// The XPath is taken relative to x:xmpmeta/rdf:RDF/rdf:Description, so x:xmpmeta must be the
    /// root element; the first match across all Description nodes wins, and no match returns null.
    /// </summary>
    private string ReadString(XmlNode n, string xpath, XmlNamespaceManager xnm)
    {
      var node = n.SelectSingleNode(c_XPathPrefix + xpath, xnm);
      return node?.InnerText;
    }

    /// <summary>
    /// Parses with DateTime.TryParse under the current culture; text with an offset such as +00:00
    /// comes back converted to local time, and unparsable text yields null rather than an error.
    /// </summary>
    private DateTime? ReadDate(XmlNode n, string xpath, XmlNamespaceManager xnm)
    {
      string s = ReadString(n, xpath, xnm);
      if (string.IsNullOrEmpty(s))
        return null;
      DateTime dt;
      if (DateTime.TryParse(s, out dt))
        return dt;
      return null;
    }

    /// <summary>
    /// Missing, empty or non-numeric text yields null, so a bad pdfuaid:part leaves PdfUa unset.
    /// </summary>
    private int? ReadInt(XmlNode n, string xpath, XmlNamespaceManager xnm)
    {
      string s = ReadString(n, xpath, xnm);
      if (string.IsNullOrEmpty(s))
        return null;
      int d;
      if (int.TryParse(s, out d))
        return d;
      return null;
    }

    /// <summary>
    /// Appends each match's InnerText in document order; the list is not cleared first, which
    /// relies on Read running on a fresh instance.
    /// </summary>
    private void ReadStrings(XmlNode n, string xpath, XmlNamespaceManager xnm, ObservableCollection<string> strings)
    {
      var list = n.SelectNodes(c_XPathPrefix + xpath, xnm);
      if (list == null)
        return;
      // Unsubscribing stops these Adds from calling OnChanged, which would otherwise clear the
      // _parsedData that Read set just before parsing.
      strings.CollectionChanged -= OnNestedCollectionChanged;
      foreach (XmlNode node in list)
        strings.Add(node.InnerText);
      strings.CollectionChanged += OnNestedCollectionChanged;
    }

    private void Read(PdfStreamObject pso)
    {
      // Set before GetStream so the stream is obtained as a metadata stream.
      pso.EncryptionStreamType = EncryptionStreamType.Metadata;
      IPdfStream stream = null;
      try
      {
        stream = pso.GetStream();
        // Stored before the XML is parsed, so even when parsing fails GetStream keeps returning
        // the original stream until something is changed.
        _parsedData = pso;
        using (stream)
        {
          // Any XML error is swallowed here, leaving every field read before the failure in place;
          // only failures in getting the stream reach the outer catch and its log entry.
          try
          {
            XmlDocument doc = new XmlDocument();
            // Rewinds so Load reads from the start whatever position the stream was left at.
            stream.Stream.Seek(0, SeekOrigin.Begin);
            doc.Load(stream.Stream);
            XmlNamespaceManager xnm = new XmlNamespaceManager(doc.NameTable);
            xnm.AddNamespace("dc", c_nsDc);
            xnm.AddNamespace("rdf", c_nsRdf);
            xnm.AddNamespace("xmp", c_nsXmp);
            xnm.AddNamespace("x", c_nsMeta);
            xnm.AddNamespace("pdf", c_nsPdf);
            xnm.AddNamespace("pdfuaid", c_nsPdfUAId);
            xnm.AddNamespace("pdfaid", c_nsPdfAId);

            // Fields are assigned directly rather than through the setters so that OnChanged does
            // not clear _parsedData; the xmptk value read here is then replaced by the
            // pdf:Producer read below.
            _producer = doc.SelectSingleNode("x:xmpmeta/@x:xmptk", xnm)?.Value;
            _coverage = ReadString(doc, "dc:coverage", xnm);
            _identifier = ReadString(doc, "dc:identifier", xnm);
            _source = ReadString(doc, "dc:source", xnm);
            // Only the first li of the Alt is read, matching the single x-default entry
            // PrepMetadata writes.
            _title = ReadString(doc, "dc:title/rdf:Alt/rdf:li", xnm);
            ReadStrings(doc, "dc:creator/rdf:Seq/rdf:li", xnm, _creators);
            _description = ReadString(doc, "dc:description/rdf:Alt/rdf:li", xnm);
            ReadStrings(doc, "dc:contributor/rdf:Bag/rdf:li", xnm, _contributors);
            ReadStrings(doc, "dc:language/rdf:Bag/rdf:li", xnm, _languages);
            ReadStrings(doc, "dc:publisher/rdf:Bag/rdf:li", xnm, _publishers);
            ReadStrings(doc, "dc:relation/rdf:Bag/rdf:li", xnm, _relations);
            _copyright = ReadString(doc, "dc:rights/rdf:Alt/rdf:li", xnm);
            ReadStrings(doc, "dc:type/rdf:Bag/rdf:li", xnm, _types);
            ReadStrings(doc, "dc:date/rdf:Seq/rdf:li", xnm, _dates);
            ReadStrings(doc, "dc:subject/rdf:Bag/rdf:li", xnm, _keywords);
            _createDate = ReadDate(doc, "xmp:CreateDate", xnm);
            _modifyDate = ReadDate(doc, "xmp:ModifyDate", xnm);
            _metadataDate = ReadDate(doc, "xmp:MetadataDate", xnm);
            _creatorTool = ReadString(doc, "xmp:CreatorTool", xnm);
            _producer = ReadString(doc, "pdf:Producer", xnm);
            _pdfUa = ReadInt(doc, "pdfuaid:part", xnm);

            // Stays None unless both conformance and part are present and together match a table
            // entry; "b" does not match "B" because == is case-sensitive.
            _pdfA = PdfAConformanceLevel.None;
            var conf = ReadString(doc, "pdfaid:conformance", xnm);
            if (!string.IsNullOrEmpty(conf))
            {
              var part = ReadInt(doc, "pdfaid:part", xnm);
              if (part != null)
              {
                // Reverse lookup: conformance "U" with part 2 stops at PdfA2u.
                foreach (var kv in s_confParts)
                {
                  if (kv.Value.Item1 == conf && kv.Value.Item2 == part.Value)
                  {
                    _pdfA = kv.Key;
                    break;
                  }
                }
              }
            }

            // Everything else should be in the rdf:Description node (s)
            // with the exceptions of core rdf properties:
            // http://www.w3.org/TR/2004/REC-rdf-schema-20040210/#core_vocabulary
            var nl = doc.SelectNodes(c_XPathPrefix + "*", xnm);
            // Every child element of every rdf:Description is considered, known or not.
            if (nl != null)
            {
              // Unsubscribed for the same reason as in ReadStrings, so filling the list keeps
              // _parsedData.
              _userProps.CollectionChanged -= OnNestedCollectionChanged;
              foreach (XmlNode node in nl)
              {
                HashSet<string> n;
                // Only namespaces listed in s_KnownProps are kept, and only names not in their
                // known set; nodes in any other namespace, such as pdfaid, pdfuaid or
                // xmp:CreatorTool's neighbours outside the list, are not stored as user
                // properties. CreatorTool is in the xmp set, so it is read only as a field.
                if (
                  s_KnownProps.TryGetValue(node.NamespaceURI, out n) &&
                  !n.Contains(node.LocalName))
                  _userProps.Add(new Tuple<string, string, string>(node.NamespaceURI, node.LocalName, node.InnerText));
              }
              _userProps.CollectionChanged += OnNestedCollectionChanged;
            }
          }
          catch
          { }
        }
      }
      catch (Exception e)
      {
        // Logs only when the parser log exists; the instance is still returned by Parser with
        // whatever fields were read.
        GcPdfDocument.ParserLog?.AddItem(new Log.LogEntryException(Log.LogEntrySeverity.Warning, "Can't read Metadata stream.", e));
      }
    }

    #endregion

    #region public

    /// <summary>
    /// PDF/A conformance level for document.
    /// <para>Specifying other than <see cref="PdfAConformanceLevel.None"/> values may make the library drop non-conforming features from the document or change the document in other ways necessary for conformance.</para>
    /// </summary>
    public PdfAConformanceLevel PdfA
    {
      get => _pdfA;
      set
      {
        // Setting a value equal to the current one returns early, so the parsed stream is kept;
        // every setter below follows this pattern.
        if (_pdfA == value)
          return;
        _pdfA = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Written as the pdfuaid:part number; null leaves the pdfuaid block out.
    /// </summary>
    public int? PdfUa
    {
      get => _pdfUa;
      set
      {
        if (_pdfUa == value)
          return;
        _pdfUa = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Written both as the xmptk attribute and as pdf:Producer.
    /// </summary>
    public string Producer
    {
      get => _producer;
      set
      {
        if (_producer == value)
          return;
        _producer = value;
        OnChanged();
      }
    }

    public string Title
    {
      get => _title;
      set
      {
        if (_title == value)
          return;
        _title = value;
        OnChanged();
      }
    }

    /// <summary>
    /// A live list: callers edit it in place and those edits reach OnChanged through the handler,
    /// while the list object itself cannot be replaced.
    /// </summary>
    public ObservableCollection<string> Creators => _creators;

    public string Description
    {
      get => _description;
      set
      {
        if (_description == value)
          return;
        _description = value;
        OnChanged();
      }
    }

    public ObservableCollection<string> Keywords => _keywords;

    public ObservableCollection<string> Contributors => _contributors;

    public string Coverage
    {
      get => _coverage;
      set
      {
        if (_coverage == value)
          return;
        _coverage = value;
        OnChanged();
      }
    }

    public string Identifier
    {
      get => _identifier;
      set
      {
        if (_identifier == value)
          return;
        _identifier = value;
        OnChanged();
      }
    }

    public ObservableCollection<string> Languages => _languages;
    
    public ObservableCollection<string> Publishers => _publishers;

    public ObservableCollection<string> Relations => _relations;

    public string Copyright
    {
      get => _copyright;
      set
      {
        if (_copyright == value)
          return;
        _copyright = value;
        OnChanged();
      }
    }

    public string Source
    {
      get => _source;
      set
      {
        if (_source == value)
          return;
        _source = value;
        OnChanged();
      }
    }

    public ObservableCollection<string> Types => _types;

    public ObservableCollection<string> Dates => _dates;

    /// <summary>
    /// When null, PrepMetadata writes the current UTC time at generation.
    /// </summary>
    public DateTime? CreateDate
    {
      get => _createDate;
      set
      {
        if (_createDate == value)
          return;
        _createDate = value;
        OnChanged();
      }
    }

    public DateTime? ModifyDate
    {
      get => _modifyDate;
      set
      {
        if (_modifyDate == value)
          return;
        _modifyDate = value;
        OnChanged();
      }
    }

    public DateTime? MetadataDate
    {
      get => _metadataDate;
      set
      {
        if (_metadataDate == value)
          return;
        _metadataDate = value;
        OnChanged();
      }
    }

    public string CreatorTool
    {
      get => _creatorTool;
      set
      {
        if (_creatorTool == value)
          return;
        _creatorTool = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Selects the 'r' or 'w' marker in the xpacket trailer; Read does not set it back from a
    /// parsed stream.
    /// </summary>
    public bool ReadOnly
    {
      get => _readOnly;
      set
      {
        if (_readOnly == value)
          return;
        _readOnly = value;
        OnChanged();
      }
    }

    /// <summary>
    /// Returns the parsed stream while nothing has changed since Read, otherwise a freshly
    /// generated one; both are rewound to position 0 before being returned.
    /// </summary>
    public Stream GetStream(GcPdfDocument doc)
    {
      Stream stream = _parsedData == null ? PrepMetadata(doc) : _parsedData.GetStream();
      stream.Seek(0, SeekOrigin.Begin);
      return stream;
    }

    /// <summary>
    /// Disposes the stream from GetStream once loaded, so the returned XmlDocument does not depend
    /// on it.
    /// </summary>
    public XmlDocument GetXmlDocument(GcPdfDocument doc)
    {
      using (var stream = GetStream(doc))
      {
        XmlDocument xd = new XmlDocument();
        xd.Load(stream);
        return xd;
      }
    }

    /// <summary>
    /// Clears every field and list except Producer and PdfA, which keep their values.
    /// </summary>
    public void Reset()
    {
      // ObservableCollection.Clear raises a Reset notification even on an empty list, so this call
      // alone drops _parsedData although the scalar fields below are assigned directly.
      _userProps.Clear();
      _title = null;
      _creators.Clear();
      _description = null;
      _keywords.Clear();
      _contributors.Clear();
      _coverage = null;
      _identifier = null;
      _languages.Clear();
      _publishers.Clear();
      _relations.Clear();
      _copyright = null;
      _source = null;
      _types.Clear();
      _dates.Clear();
      _createDate = null;
      _modifyDate = null;
      _metadataDate = null;
      _creatorTool = null;
      _readOnly = false;
      _pdfUa = null;
    }

    /// <summary>
    /// Throws for any namespace other than dc, xmp or pdf; on success the Add fires the list
    /// handler, so the cached parsed stream is dropped.
    /// </summary>
    public void AddProperty(string ns, string name, string value)
    {
      CheckUserPropNS(ns);
      _userProps.Add(Tuple.Create(ns, name, value));
    }

    /// <summary>
    /// Base path for all reads: children of any rdf:Description under rdf:RDF under the root
    /// x:xmpmeta.
    /// </summary>
    const string c_XPathPrefix = @"x:xmpmeta/rdf:RDF/rdf:Description/";

    /// <summary>
    /// Converts to UTC and appends a fixed offset, giving yyyy-MM-ddTHH:mm:ss+00:00; fractional
    /// seconds are dropped, and a value of Unspecified kind is treated as local time by
    /// ToUniversalTime.
    /// </summary>
    public static string FormatUTC(DateTime dateTime)
    {
      return dateTime.ToUniversalTime().ToString(@"s") + @"+00:00";
    }

    /// <summary>
    /// Turns a parsed stream object into a Metadata by running Read on a new instance.
    /// </summary>
    internal class Parser : PdfObjParser<Metadata, PdfStreamObject>
    {
      /// <summary>
      /// Holds no state, so one shared instance serves every parse.
      /// </summary>
      public static readonly Parser Instance = new Parser();

      /// <summary>
      /// Always reports success; a stream that could not be read still yields an instance, with the
      /// failure only logged.
      /// </summary>
      protected override bool TryParse(PdfParser parser, PdfStreamObject value, out Metadata obj)
      {
        obj = new Metadata();
        obj.Read(value);
        return true;
      }
    }

    #endregion
  }

}
