/*
 * Builds a rich text document from two kinds of call: content calls (paragraphs, pictures,
 * bookmarks, links, sections) and drawing calls that mirror GDI+ methods and turn into shapes on
 * an RtfDrawingCanvas. All calls share one set of current state: section, pen, font, color, last
 * shape, open path and canvas. Every content object passes through Add, which applies any pending
 * page break before storing the object in the current section and raising RtfPageAdded for each
 * new page. Load and Save pick an RTF, XML or Open XML reader or writer by file extension or
 * format. Each save path first moves a canvas that still holds shapes into the content. Static
 * helpers map RTF border keywords, convert pixels and points at 96 and 72 per inch, and match
 * colors against a shared theme palette with tint arithmetic.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Collections;
using System.IO;
using C1.C1Rtf.Objects;
using C1.C1Rtf.Canvas;
using System.Text;
using C1.C1Zip;

namespace C1.C1Rtf
{
    /// <summary>
    /// Provides the rich text document content.
    /// </summary>
    public class C1RtfDocument : IRtfContent, IEnumerable
    {
        /// <summary>
        /// Signature of the hook held in _customCallback; it receives the document, the metafile
        /// converter, an EMF+ record type, its flags and a reader over the record data.
        /// </summary>
        internal delegate bool MetafileCallback(C1RtfDocument document, RtfMetafileConverter meta,
            EmfPlusRecordType recordType, int flags, BinaryReader br);
        internal const string XmlNameSpace = "http://schemas.microsoft.com/office/word/2003/wordml";
        internal const string XmlXNameSpace = "http://schemas.microsoft.com/office/word/2003/auxHint";
        /// <summary>
        /// Family of the 12-point regular font that the constructor makes current and registers in
        /// the font table.
        /// </summary>
        internal const string DefaultFontName = "Times New Roman";
        
        //kappa = ((math.sqrt(2) - 1) * 4) / 3;
        const double QT_PATH_KAPPA = 0.5522847498;

        /// <summary>
        /// Set to null by the constructor; this class stores the hook and does not call it.
        /// </summary>
        internal MetafileCallback _customCallback;
        /// <summary>
        /// Characters where BreakLines may end a line: space, hyphen, tab, LF and CR. Only CR and
        /// LF force a break; the others are candidate wrap points checked against the width.
        /// </summary>
        static string _breakChars = " -\t\n\r";
        /// <summary>
        /// Target copied onto each new line, curve, figure and image shape through the Hyperlink
        /// getter, which turns null into an empty string.
        /// </summary>
        string _hyperlink;
        /// <summary>
        /// Root of the document; it owns the font, color and style tables, the content list, the
        /// page counter and the version, culture and summary settings.
        /// </summary>
        RtfInnerDocument _mainSection;
        /// <summary>
        /// Undefined means no alignment is requested; CurrentReset puts it back to Undefined.
        /// </summary>
        RtfAlignmentEnum _alignment;
        /// <summary>
        /// Canvas that receives every shape the drawing methods create. It reaches the content only
        /// through AddReducedCurrentCanvas or DrawMetafile; MetafileToCanvas and a page break
        /// replace it with a fresh one.
        /// </summary>
        RtfDrawingCanvas _canvas;
        /// <summary>
        /// Section that receives new content. It starts as _mainSection, Add(RtfSection) switches
        /// it, and SetPageSettings replaces it with a section that is not yet attached.
        /// </summary>
        RtfSection _section;
        Pen _pen;
        Font  _font;
        Color  _color;
        /// <summary>
        /// Stored by SetFillMode and handed on by the short FillStroke overload.
        /// </summary>
        FillMode _fillMode;
        bool _fullWrite;
        bool _fullRead;
        /// <summary>
        /// The three break flags only record a request; PageBreak sets _newPage, and Add acts on it
        /// the next time an object arrives.
        /// </summary>
        bool _newLine;
        bool _newPage;
        bool _newColumn;
        /// <summary>
        /// True only until the first Add; that first page raises RtfPageAdded without a page break
        /// object being inserted.
        /// </summary>
        bool _newDocument;
        /// <summary>
        /// Set when SetPageSettings created a new section. On the next page break Add attaches that
        /// section to the main section instead of writing a page break object.
        /// </summary>
        bool _sectionChanged;
        bool _fitShapesToText;
        bool _landscape;
        /// <summary>
        /// Scale from metafile units to target size, set by MetafileToCanvas; both start at 1, so
        /// coordinates pass through unchanged until a metafile is drawn.
        /// </summary>
        float _xFactor;
        float _yFactor;
        /// <summary>
        /// Last shape created or extended; FillPolygon, FillBeziers, FillRectangle and DrawImage
        /// may fill this shape again instead of making a new one.
        /// </summary>
        RtfShape _shape;
        /// <summary>
        /// Non-null only between BeginPath and EndPath. While set, line, polygon, Bezier and arc
        /// calls append points to it rather than create shapes.
        /// </summary>
        RtfPathShape _pathShape;
        /// <summary>
        /// Clip area for new shapes and text; RectangleF.Empty means clipping is off.
        /// </summary>
        RectangleF _clipRect;
        float _indentLeft;
        float _indentRight;
        Color _foreColor;
        /// <summary>
        /// Background given to each RtfString that GetParagraph creates; it keeps the default Color
        /// value until DefaultBackColor is set.
        /// </summary>
        Color _backColor;

        /// <summary>
        /// Theme palette indexed by the static GetColorIndex(string) slots 0 to 11. The array is
        /// static, so SetColorByName changes it for every document in the process.
        /// </summary>
        internal static Color[] DefaultColorSchema = new Color[] { 
            Color.FromArgb(255,255,255,255),   // layout background 1: Light
            Color.FromArgb(255,0,0,0),   // layout background 2: Dark
            Color.FromArgb(255,239,239,231),   // layout text 1: Light
            Color.FromArgb(255,24,73,123),   // layout text 2: Dark 
            Color.FromArgb(255,74,130,189),   // accent 1
            Color.FromArgb(255,198,81,74),   // accent 2
            Color.FromArgb(255,156,186,90),   // accent 3
            Color.FromArgb(255,132,101,165),   // accent 4
            Color.FromArgb(255,74,174,198),   // accent 5
            Color.FromArgb(255,247,150,66),   // accent 6
            Color.FromArgb(255, 24,12,189),   // hyperlink
            Color.FromArgb(255, 99,0,156)};  // followed hyperlink

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RtfDocument"/> class.
        /// </summary>
        public C1RtfDocument()
        {
            _customCallback = null;

            _fitShapesToText = true;
            // With both factors at 1, drawing coordinates pass through unscaled until
            // MetafileToCanvas sets real ratios.
            _xFactor = _yFactor = 1f;

            _fullRead = _fullWrite = true;
            // Both flags start true, so the first Add takes the _newDocument branch: it raises
            // RtfPageAdded once and advances the page counter without adding a page break object.
            _newDocument = _newPage = true;

            // _font is still null here, so this call only clears the alignment.
            CurrentReset();
            // The section must exist before the canvas, because CreateCanvas reads ClientRectangle
            // and the section from it.
            _section = _mainSection = new RtfInnerDocument(this);
            _canvas = CreateCanvas();

            // Init color list
            this.GetColorIndex(Color.FromArgb(255, 0, 0, 0));
            // On an empty color table, black and white registered first take indices 0 and 1.
            this.GetColorIndex(Color.FromArgb(255, 255, 255, 255));

            // Default values

            SetColor(Color.FromArgb(255, 0, 0, 0));
            // The default pen is opaque black, 1 unit wide. SetFont also enters the default font
            // in the font table.
            SetPen(new Pen(Color.FromArgb(255, 0, 0, 0), 1f));
            SetFont(new Font(DefaultFontName, 12.0f, FontStyle.Regular, GraphicsUnit.Point));
        }

        /// <summary>
        /// Hidden from editor browsing; it only forwards to the licensing provider's about box.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }
        
        /// <summary>
        /// Gets or sets the size of the document page.
        /// </summary>
        public SizeF PageSize
        {
            get
            {
                return _section.PageSize;
            }
            set
            {
                // Changing the size either edits the current section or starts a new one, so pages
                // already filled keep their old size.
                SizeF size = _section.PageSize;
                if (size != value)
                {
                    // The section is resized in place when it has no content yet, or when both
                    // sides change by less than 0.5. For example 612x792 set to 612.3x792 stays in
                    // place, while 792x612 on a filled section starts a new one.
                    if (_section.Content.Count == 0 ||
                        Math.Abs(size.Width - value.Width) < 0.5f && Math.Abs(size.Height - value.Height) < 0.5f)
                    {
                        _section.PageSize = value;
                    }
                    else
                    {
                        // The main section is reused only while it holds no content; otherwise a
                        // new section copies the current margins.
                        RtfSection section = _mainSection.Count > 0 ? new RtfSection(_mainSection) : _mainSection;
                        section.PageSize = value;
                        section.LeftMargin = _section.LeftMargin;
                        section.TopMargin = _section.TopMargin;
                        section.RightMargin = _section.RightMargin;
                        section.BottomMargin = _section.BottomMargin;
                        // A new section goes through Add, which makes it current and raises
                        // RtfPageAdded if its SectionBreak is not None.
                        if (section != _mainSection)
                        {
                            this.Add(section);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the orientation of the document page is Landscape or not.
        /// </summary>
        public bool Landscape
        {
            get 
            {
                return _landscape;
            }
            set
            {
                // Width and height are swapped only when they disagree with the requested
                // orientation. For example 612x792 with true becomes 792x612, and setting true
                // again changes nothing; a square page is never swapped.
                if (value && _section.PageSize.Width < _section.PageSize.Height ||
                    !value && _section.PageSize.Width > _section.PageSize.Height)
                {
                    _section.PageSize = new SizeF(_section.PageSize.Height, _section.PageSize.Width);
                }
                _landscape = value;
            }
        }

        /// <summary>
        /// Gets or sets the left value of the indent area for the paragraph, table, table row, or list. 
        /// </summary>
        public float LeftIndent
        {
            get
            {
                return _indentLeft;
            }
            set
            {
                _indentLeft = value;
            }
        }

        /// <summary>
        /// Gets or sets the right value of the indent area.
        /// </summary>
        public float RightIndent
        {
            get
            {
                return _indentRight;
            }
            set
            {
                _indentRight = value;
            }
        }

        /// <summary>
        /// Gets or sets the left margin width.
        /// </summary>
        /// <remarks>
        /// Property has float datatype.
        /// </remarks>
        public float LeftMargin
        {
            get
            {
                return _section.LeftMargin;
            }
            set
            {
                _section.LeftMargin = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the right margin width.
        /// </summary>
        /// <remarks>
        /// Property has float datatype.
        /// </remarks>
        public float RightMargin
        {
            get
            {
                return _section.RightMargin;
            }
            set
            {
                _section.RightMargin = value;
            }
        }

        /// <summary>
        /// Gets or sets the top margin height.
        /// </summary>
        /// <remarks>
        /// Property has float datatype.
        /// </remarks>
        public float TopMargin
        {
            get
            {
                return _section.TopMargin;
            }
            set
            {
                _section.TopMargin = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the bottom margin height.
        /// </summary>
        /// <remarks>
        /// Property has float datatype.
        /// </remarks>
        public float BottomMargin
        {
            get
            {
                return _section.BottomMargin;
            }
            set
            {
                _section.BottomMargin = value;
            }
        }

        /// <summary>
        /// Gets the client rectangle (that is a page size without of all margins).
        /// </summary>
        public RectangleF ClientRectangle
        {
            get
            {
                return _section.ClientRectangle;
            }
        }

        /// <summary>
        /// Gets the current zero-based page index.
        /// </summary>
        public int CurrentPageIndex
        {
            get
            {
                return _mainSection.CurrentPageIndex;
            }
        }

        /// <summary>
        /// Gets or sets the RTF Version. This property allow us define what word 
        /// will read the our string as a rtf content.
        /// 1 - Word 97
        /// 2 - Word 2000
        /// 3 - Word 2002 at least
        /// 4 - Word 2004 at least
        /// 5 - Word 2007 at least
        /// </summary>
        public int Version
        {
            get
            {
                return _mainSection.Version;
            }
            set
            {
                _mainSection.Version = value;
            }
        }

        /// <summary>
        /// Gets the document summary information.
        /// </summary>
        public IC1RtfInfo Info
        {
            get
            {
                return _mainSection.Info;
            }
        }

        /// <summary>
        /// Global target of the document or the current shape.
        /// </summary>
        public string Hyperlink
        {
            get
            {
                // Callers and shapes always get a non-null string, so a cleared link becomes "".
                if (_hyperlink != null)
                {
                    return _hyperlink;
                }
                return "";
            }
            set
            {
                _hyperlink = value;
            }
        }
         
        /// <summary>
        /// Gets or sets the description of the agent that generated the RTF document.
        /// </summary>
        public string Creator
        {
            get
            {
                return _mainSection.Generator;
            }
            set
            {
                _mainSection.Generator = value;
            }
        }

        /// <summary>
        /// If True then a shape which contains all text will be calculated, otherwise a shape will be inflated.
        /// </summary>
        public bool FitShapesToText
        {
            get
            {
                return _fitShapesToText;
            }
            set
            {
                _fitShapesToText = value;
            }
        }

        public bool ShapesWord2007Compatible { get; set; }

        /// <summary>
        /// Gets the content area of the document excluding margins and footers.
        /// </summary>
        public RtfObject Current
        {
            get
            {
                return _mainSection.Current;
            }
        }

        /// <summary>
        /// Gets the content count.
        /// </summary>
        public int Count
        {
            get
            {
                return _mainSection.Count;
            }
        }
        
        /// <summary>
        /// Gets main section object.
        /// </summary>
        public RtfSection MainSection
        {
            get
            {
                return _mainSection;
            }
        }
        
        /// <summary>
        /// Gets current pen object.
        /// </summary>
        public Pen CurrentPen
        {
            get
            {
                return _pen;
            }
        }

        /// <summary>
        /// Gets current color object.
        /// </summary>
        public Color CurrentColor
        {
            get
            {
                return _color;
            }
        }

        /// <summary>
        /// Gets current font object.
        /// </summary>
        public Font CurrentFont
        {
            get
            {
                return _font;
            }
        }

        /// <summary>
        /// Gets current shape object.
        /// </summary>
        public RtfShape CurrentShape
        {
            get
            {
                return _shape;
            }
        }

        /// <summary>
        /// Gets current drawing canvas object or null if it's not selected.
        /// </summary>
        public RtfDrawingCanvas CurrentCanvas
        {
            get
            {
                return _canvas;
            }
        }

        /// <summary>
        /// Gets or sets the regional settings to use for the document.
        /// </summary>
        /// <remarks>
        /// If the value is null, it will uses the CultureInfo.CurrentUICulture.
        /// </remarks>
        public CultureInfo CurrentCulture
        {
            get
            {
                return _mainSection.Culture;
            }
            set
            {
                _mainSection.Culture = value;
            }
        }

        /// <summary>
        /// Gets or sets the alignment of the text that go on next object.
        /// </summary>
        /// <remarks>
        /// If value is undefined (RtfAlignmentEnum.Undefined) then it will be disabled.
        /// </remarks>
        public RtfAlignmentEnum CurrentAlignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                _alignment = value;
            }
        }

        /// <summary>
        /// Gets the content area of the document excluding margins and footers.
        /// </summary>
        public RtfSection CurrentSection
        {
            get
            {
                return _section;
            }
            internal set
            {
                _section = value;
            }
        }

        internal RtfInnerDocument Inner
        {
            get
            {
                return _mainSection;
            }
        }

        internal float XFactor
        {
            get
            {
                return _xFactor;
            }
            set
            {
                _xFactor = value;
            }
        }

        internal float YFactor
        {
            get
            {
                return _yFactor;
            }
            set
            {
                _yFactor = value;
            }
        }

        internal bool IsFullRead
        {
            get
            {
                return _fullRead;
            }
            set
            {
                _fullRead = value;
            }
        }

        internal bool IsFullWrite
        {
            get
            {
                return _fullWrite;
            }
            set
            {
                _fullWrite = value;
            }
        }

        internal Color DefaultForeColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                _foreColor = value;
            }
        }

        internal Color DefaultBackColor
        {
            get
            {
                return _backColor;
            }
            set
            {
                _backColor = value;
            }
        }

        internal bool SectionChanged
        {
            get
            {
                return _sectionChanged;
            }
            set
            {
                _sectionChanged = value;
            }
        }
 
        internal bool NewPage
        {
            get
            {
                return _newPage;
            }
            set
            {
                _newPage = value;
            }
        }

        internal bool NewLine
        {
            get
            {
                return _newLine;
            }
            set
            {
                _newLine = value;
            }
        }

        internal bool NewColumn
        {
            get
            {
                return _newColumn;
            }
            set
            {
                _newColumn = value;
            }
        }

        static C1RtfDocument _defaultDocument;
        internal static C1RtfDocument DefaultDocument
        {
            get
            {
                // Created on first access and reused afterwards, so every caller shares its tables
                // and current state.
                if (_defaultDocument == null)
                {
                    _defaultDocument = new C1RtfDocument();
                }
                return _defaultDocument;
            }
        }

        #region ** events
        /// <summary>
        /// Delegate encapsulating the event
        /// </summary>
        public event RtfPageAddedHandler RtfPageAdded;

        /// <summary>
        /// Raises the RtfPageAdded event.
        /// </summary>
        internal virtual void OnRtfPageAdded(RtfPageAddedArgs e)
        {
            // Add raises this with the current section's content each time a page begins,
            // including the first page and each section with a break.
            if (RtfPageAdded != null)
            {
                RtfPageAdded(this, e);
            }
        }
        #endregion

        #region ** clipped rectangle
        /// <summary>
        /// Set up the clipped rectangle for all new shapes and text.
        /// </summary>
        public void SetClipRect(RectangleF rc)
        {
            // Only stores the rectangle; the drawing methods in this class do not read it.
            _clipRect = rc;
        }

        /// <summary>
        /// Set up an empty rectangle to switch off clip mode.
        /// </summary>
        public void ResetClipRect()
        {
            _clipRect = RectangleF.Empty;
        }
        #endregion

        /// <summary>
        /// Parses assigned rich text.
        /// </summary>
        public void ParseRtfText(string text)
        {
            // Encoding.ASCII turns any non-ASCII character into '?', so the text must already be
            // escaped RTF. Unlike LoadFromRtf, the main section is not cleared first.
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            using (MemoryStream stream = new MemoryStream(bytes, false))
            {
                RtfReader reader = new RtfReader(this, stream);
                if (reader != null)
                {
                    _mainSection.Read(reader);
                }
            }
        }

        /// <summary>
        /// Returns a RTF rich text representing of content. 
        /// </summary>
        public string ToRtfText()
        {
            // Only the main section's pre-write step runs; a canvas still holding shapes is not
            // added to the content here, unlike the Save paths.
            _mainSection.BeforeWrite(this);

            return _mainSection.ToString();
        }

        //---------------------------------------------------------------
        #region ** load file to a document

        /// <summary>
        /// Loads the document content.
        /// </summary>
        /// <param name="fileName">The name and path of the document file that contents will be loaded.</param>
        public void Load(string fileName)
        {
            FileInfo fi = new FileInfo(fileName);
            // The extension is compared in lowercase, so ".DOCX" loads as Open XML. Any other
            // extension, or none, is read as RTF.
            switch (fi.Extension.ToLower())
            {
                default:
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Open,
                        FileAccess.Read, FileShare.ReadWrite))
                    {
                        LoadFromRtf(fileStream);
                    }
                    break;
                // The Open XML reader takes the file name and opens the package itself, so no
                // stream is opened here.
                case ".docx":
                    LoadFromOpenXml(fileName);
                    break;
                case ".xml":
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Open,
                        FileAccess.Read, FileShare.ReadWrite))
                    {
                        LoadFromXml(fileStream);
                    }
                    break;
            }
        }

        /// <summary>
        /// Loads content from a Word (Open XML) document file.
        /// </summary>
        /// <param name="fileName">The name and path of the document file that contents will be loaded.</param>
        public void LoadFromOpenXml(string fileName)
        {
            // Each loader clears the main section before reading, so loading replaces the content
            // instead of appending to it.
            _mainSection.Clear();

            OpenXmlReader reader = new OpenXmlReader(this);
            reader.Load(fileName);
        }

        #region ** methods LoadFromStream
        /// <summary>
        /// Loads content from a stream which contain Word XML document's data.
        /// </summary>
        /// <remarks>
        /// The content will written to the file according to Word XML format.
        /// </remarks>
        /// <param name="stream">A stream to load data from.</param>
        public void LoadFromXml(Stream stream)
        {
            _mainSection.Clear();

            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(stream);
            // A null resolver keeps the reader from fetching external DTDs or entities that the
            // XML refers to.
            reader.XmlResolver = null;
            if (reader != null)
            {
                _mainSection.Read(reader);
            }
        }

        /// <summary>
        /// Loads the saved content in Word RTF format of the document from the stream.
        /// </summary>
        /// <param name="stream">A stream to load data from.</param>
        public void LoadFromRtf(Stream stream)
        {
            // The reader reads from the caller's stream; the stream is not disposed here.
            _mainSection.Clear();

            RtfReader reader = new RtfReader(this, stream);
            if (reader != null)
            {
                _mainSection.Read(reader);
            }
        }
        #endregion
        #endregion
        #region ** save document to a file

        /// <summary>
        /// Saves the document into a file.
        /// </summary>
        /// <remarks>
        /// The post fix of filename defines the format type. If the method cannot find any
        /// post fix the method will try to save as the RTF format.
        /// </remarks>
        /// <param name="fileName">The name and path of the document file that contents will be saved.</param>
        public void Save(string fileName)
        {
            FileInfo fi = new FileInfo(fileName);
            // FileMode.Create truncates an existing file. An unknown or missing extension is
            // written as RTF, passing true for closable where the stream overload passes false.
            switch (fi.Extension.ToLower())
            {
                default:
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Create,
                        FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        // The using block disposes the file stream even if the RTF writer does not
                        // close it.
                        SaveToRtf(fileStream, true);
                    }
                    break;
                case ".docx":
                    SaveToOpenXml(fileName);
                    break;
                case ".xml":
                    using (FileStream fileStream = new FileStream(fileName, FileMode.Create,
                        FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        SaveToXml(fileStream);
                    }
                    break;
            }
        }

        /// <summary>
        /// Saves the document into a stream in the specified format.
        /// </summary>
        public void Save(Stream stream, FileFormat format)
        {
            // OpenXml writes a zip package and Rtf writes RTF; Text and any format not listed here
            // both go through SaveToXml.
            switch (format)
            {
                case FileFormat.OpenXml:
                    SaveToOpenXml(stream);
                    break;
                // Includes any value not matched by the other cases.
                default:
                    SaveToXml(stream);
                    break;
                case FileFormat.Text:
                    SaveToXml(stream);
                    break;
                case FileFormat.Rtf:
                    SaveToRtf(stream);
                    break;
            }
        }

        /// <summary>
        /// Saves the document as some Word Open XML file.
        /// </summary>
        /// <param name="fileName">The name and path of the document file that contents will be saved.</param>
        internal void SaveToOpenXml(string fileName)
        {
            BeforeWrite();

            OpenXmlWriter writer = new OpenXmlWriter(this);
            writer.Save(fileName);
        }

        internal void SaveToOpenXml(Stream stream)
        {
            BeforeWrite();

            OpenXmlWriter writer = new OpenXmlWriter(this);
            // The zip wrapper is disposed right after writing, before control returns to the
            // caller.
            using (C1ZipFile zip = new C1ZipFile(stream, true))
            {
                writer.Save(zip);
            }
        }

        internal void SaveToXml(Stream stream)
        {
            BeforeWrite();

            // XmlTextWriter.Close also closes the underlying stream, so after this method the
            // caller's stream is closed.
            System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(stream, Encoding.UTF8);
            if (writer != null)
            {
                try
                {
                    _mainSection.Write(writer);
                }
                finally
                {
                    // The flush runs in finally, so output already produced reaches the stream
                    // even when Write throws.
                    writer.Flush();
                    writer.Close();
                }
            }
        }

        internal void SaveToRtf(Stream stream)
        {
            SaveToRtf(stream, false);
        }

        internal void SaveToRtf(Stream stream, bool closable)
        {
            BeforeWrite();

            // Disposing the writer ends the RTF output; what happens to the stream depends on the
            // closable flag passed in.
            using (RtfWriter writer = new RtfWriter(this, stream, closable))
            {
                _mainSection.Write(writer);
            }
        }

        /// <summary>
        /// Adds a canvas that still holds shapes to the content without creating a new one, then
        /// runs the main section's pre-write pass. The canvas must be in the content before that
        /// pass so it is prepared and written too.
        /// </summary>
        private void BeforeWrite()
        {
            // always calls before write document
            AddReducedCurrentCanvas(false);

            _mainSection.BeforeWrite(this);
        }
        #endregion
        #region ** methods operated with group of document objects

        /// <summary>
        /// Removes all objects from a section and makes it empty.
        /// </summary>
        public void Clear()
        {
            // Only the main section's content is cleared; the current pen, font, color, shape,
            // canvas and page flags in this class keep their values.
            _mainSection.Clear();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _mainSection.GetEnumerator();
        }

        /// <summary>
        /// Merges other document to the current one.
        /// </summary>
        public void Merging(C1RtfDocument other)
        {
            Merging(other, null);
        }

        /// <summary>
        /// Merges other document to the current one.
        /// </summary>
        public void Merging(C1RtfDocument other, IRtfContent content)
        {
            // Each merged font goes through SetFont, which reuses a matching entry or appends a
            // new one; it also leaves the last merged font as this document's current font.
            foreach (RtfFont font in other.Inner.Fonts)
            {
                this.SetFont(font.Font);
            }

            foreach (RtfColor clr in other.Inner.Colors)
            {
                // Colors are matched by ARGB components, so a color both documents use keeps a
                // single table entry.
                this.GetColorIndex(clr.Color);
            }

            foreach (RtfStyle style in other.Inner.Styles)
            {
                // Styles are passed to the style list as they come, with no matching step here.
                _mainSection.Styles.Add(style);
            }

            // Without a target, each object goes through Add, so a pending page break is applied
            // before the first merged object.
            foreach (RtfObject obj in other.Inner.Content)
            {
                if (content != null)
                {
                    content.Add(obj);
                }
                else
                {
                    this.Add(obj);
                }
            }
        }
        #endregion
        #region ** methods adds an object to a document

        /// <summary>
        /// Adds an object to the document.
        /// </summary>
        /// <remarks>
        /// If the object is a RtfSection add like a new section to the document otherwise add it to the current section.
        /// </remarks>
        public void Add(RtfObject obj)
        {
            // A section object is not stored inside the current section; it becomes the current
            // section and is added to the main section.
            if (obj is RtfSection)
            {
                _section = (RtfSection)obj;
                _mainSection.Add(_section);

                // Only a section with a break counts as a new page, so it advances the page
                // counter and raises RtfPageAdded.
                if (_section.SectionBreak != RtfSectionBreakEnum.None)
                {
                    _mainSection.CurrentPageIndex++;
                    OnRtfPageAdded(new RtfPageAddedArgs(_section.Content));
                }

                // The section itself supplies the break, so a pending page request and a pending
                // section change are dropped.
                _sectionChanged = false;
                _newPage = false;
                return;
            }

            // Insert new page break
            if (_newPage)
            {
                // The very first page only raises the event; no page break object is written
                // before the first content.
                if (_newDocument)
                {
                    _sectionChanged = false;

                    _newDocument = false;
                    _newPage = false;                    
                    OnRtfPageAdded(new RtfPageAddedArgs(_section.Content));
                }
                else
                {
                    // The flag is cleared before the canvas is flushed, so the nested Add of that
                    // canvas skips this branch and does not insert a second break.
                    _newPage = false;
                    // Shapes on the current canvas are placed on the old page before the break,
                    // and a fresh canvas starts the new page. When the incoming object is itself a
                    // canvas it is left alone.
                    if (!(obj is RtfDrawingCanvas))
                    {
                        AddReducedCurrentCanvas(true);
                    }

                    // After SetPageSettings has built a new section, the page change is expressed
                    // by attaching that section rather than a page break object; on the first page
                    // the section is not attached here.
                    if (CurrentPageIndex > 0 && _sectionChanged)
                    {
                        _mainSection.Add(_section);
                    }
                    else
                    {
                        // Scan backward past bookmarks to find the last real object. For content
                        // [table, bookmark start, bookmark end] this finds the table; an empty
                        // section leaves last as null.
                        RtfObject last = null;
                        for (int i = _section.Count; i > 0; i--)
                        {
                            last = _section.Content[i - 1];
                            if (!(last is RtfBookmark))
                                break;
                        }

                        // When the last real object is a table or a canvas, an empty paragraph
                        // goes between it and the page break.
                        if (last is RtfTable || last is RtfDrawingCanvas)
                        {
                            _section.Add(new RtfParagraph());
                        }
                        _section.Add(new RtfPageBreak());
                    }
                    OnRtfPageAdded(new RtfPageAddedArgs(_section.Content));
                    _sectionChanged = false;
                }
                // The counter advances in every page-break branch, including the first-document
                // branch.
                _mainSection.CurrentPageIndex++;
            }

            // An RtfEmpty object is never stored, so adding one only applies a pending page break.
            if (!(obj is RtfEmpty))
            {
                _section.Add(obj);
            }
        }

        /// <summary>
        /// Add a new paragraph object to the document.
        /// </summary>
        /// <param name="text">Text to treat as rich text.</param>
        public void AddParagraph(string text)
        {
            // The paragraph is aligned Left by default, not by CurrentAlignment.
            AddParagraph(text, _font, _color, RtfAlignmentEnum.Left);
        }

        /// <summary>
        /// Add a new paragraph object to the document.
        /// </summary>
        public void AddParagraph(string text, Font font)
        {
            AddParagraph(text, font, _color, RtfAlignmentEnum.Left);
        }
        
        /// <summary>
        /// Add a new paragraph object to the document.
        /// </summary>
        public void AddParagraph(string text, Font font, Color clr)
        {
            AddParagraph(text, font, clr, RtfAlignmentEnum.Left);
        }

        /// <summary>
        /// Add a new paragraph object to the document.
        /// </summary>
        public void AddParagraph(string text, Font font, Color clr, RtfAlignmentEnum align)
        {
            // Null or empty text adds nothing and leaves a pending page break pending.
            if (text == null || text.Length == 0)
            {
                return;
            }

            // GetParagraph reads _font and _color, so they must be set first; they stay current
            // after the call.
            SetFont(font);
            SetColor(clr);

            RtfParagraph paragraph = GetParagraph(text);
            paragraph.Alignment = align;

            Add(paragraph);
        }

        public void AddPicture(Image image)
        {
            AddPicture(image, RtfAlignmentEnum.Left);
        }

        public void AddPicture(Image image, RtfAlignmentEnum align)
        {
            // The picture is bound to the section that is current at this moment.
            RtfPicture pict = new RtfPicture(_section, image);
            pict.Alignment = align;

            Add(pict);
        }

        public void AddBookmark(string name)
        {
            // Start and end are added back to back, which marks an empty range.
            AddBookmarkStart(name);
            AddBookmarkEnd(name);
        }
 
        public void AddBookmarkStart(string name)
        {
            Add(new RtfBookmarkStart(name));
        }

        public void AddBookmarkEnd(string name)
        {
            Add(new RtfBookmarkEnd(name));
        }

        public void AddLink(string target)
        {
            // The cast picks the IRtfContent overload; a bare null would match both this overload
            // and the RtfShape one.
            AddLink(target, (IRtfContent)null);
        }

        public void AddLink(string target, IRtfContent content)
        {
            RtfHyperlink link = new RtfHyperlink(target);
            if (content == null)
            {
                Add(link);
            }
            else
            {
                content.Add(link);
            }
        }

        public void AddLink(string target, RtfShape shape)
        {
            // Only the shape's link changes; nothing is added to the document, and a null shape
            // throws NullReferenceException.
            shape.Hyperlink = target;
        }

        public void ShapeRotation(float rotation)
        {
            if (_shape == null)
            {
                throw new ArgumentNullException("Not shape selected.");
            }
            // Degrees are turned into radians and then multiplied by 187746.8, so 90 degrees
            // becomes about 294912.
            float angle = (float)(rotation * (Math.PI / 180.0));
            _shape.Rotation = 187746.8f * angle;
        }

        public void ShapeFillOpacity(int opacity)
        {
            if (_shape == null)
            {
                throw new ArgumentNullException("Not shape selected.");
            }
            // Integer arithmetic that truncates: 50 gives 32768, 100 gives 65536 and 33 gives
            // 21626; the range of the argument is not checked.
            _shape.FillOpacity = 65536 * opacity / 100;
        }

        public void ShapeHyperlink(string source)
        {
            if (_shape == null)
            {
                throw new ArgumentNullException("Not shape selected.");
            }
            _shape.Hyperlink = source;
        }

        internal void BeginPath(Pen pen, Color clr)
        {
            SetPen(pen);
            SetColor(clr);

            // The path shape is bound to the current canvas; from here until EndPath the drawing
            // methods that know about paths add points to it.
            _pathShape = new RtfPathShape(_canvas);
        }

        internal void EndPath(bool closed)
        {
            // The finished path becomes the current shape, so a following Fill call whose points
            // lie inside it fills this path; calling this without BeginPath throws.
            _pathShape.ApplyPath(closed);
            _shape = _pathShape;
            _pathShape = null;
        }

        internal void FillStroke(bool close, bool fill, bool stroke)
        {
            FillStroke(close, fill, stroke, _fillMode);
        }

        internal void FillStroke(bool close, bool fill, bool stroke, FillMode mode)
        {
        }

        internal void SetFillMode(FillMode mode)
        {
            _fillMode = mode;
        }

        public void DrawLine(Pen pen, PointF pt1, PointF pt2)
        {
            DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
        }

        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
        {
            // A null or fully transparent pen draws nothing and does not extend an open path
            // either.
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }

            SetPen(pen);

            RtfShape shape;
            if (_pathShape != null)
            {
                // In path mode both endpoints become polyline points of the open path, and _shape
                // stays unchanged.
                _pathShape.AddPolyLine(x1, y1);
                _pathShape.AddPolyLine(x2, y2);
                shape = _pathShape;
            }
            else
            {
                shape = _shape = _canvas.GetLine(x1, y1, x2, y2);
            }
            // Pen width times 9525, rounded half to even: a width of 1 gives 9525, and 0.5 gives
            // 4762.5, which rounds to 4762. In path mode the last call's width and color win.
            shape.LineWidth = (int)Math.Round(9525f * pen.Width);
            shape.Hyperlink = this.Hyperlink;
            shape.LineColor = pen.Color;
        }

        public void DrawPolyline(Pen pen, PointF[] points)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }

            SetPen(pen);

            RtfShape shape;
            if (_pathShape != null)
            {
                // Every point is appended as a polyline point; the first point is not marked as a
                // new figure.
                for (int i = 0; i < points.Length; i++)
                {
                    _pathShape.AddPolyLine(points[i].X, points[i].Y);
                }
                shape = _pathShape;
            }
            else
            {
                shape = _shape = _canvas.GetPolyline(points);
            }
            shape.LineWidth = (int)Math.Round(9525f * pen.Width);
            shape.Hyperlink = this.Hyperlink;
            shape.LineColor = pen.Color;
        }

        public void DrawPolygon(Pen pen, PointF[] points)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }

            SetPen(pen);

            RtfShape shape;
            if (_pathShape != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    _pathShape.AddPolyLine(points[i].X, points[i].Y);
                }
                shape = _pathShape;
            }
            else
            {
                shape = _shape = _canvas.GetPolygon(points);
                // A drawn polygon is an outline only; FillPolygon sets IsLine to false for its
                // filled version.
                shape.IsLine = true;
            }
            shape.LineWidth = (int)Math.Round(9525f * pen.Width);
            shape.Hyperlink = this.Hyperlink;
            shape.LineColor = pen.Color;
        }

        public void FillPolygon(Color clr, PointF[] points)
        {
            // A fully transparent fill is ignored, and the color is not registered.
            if (clr.A == 0)
            {
                return;
            }
            SetColor(clr);

            RtfShape shape;
            if (_pathShape != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    _pathShape.AddPolyLine(points[i].X, points[i].Y);
                }
                shape = _pathShape;
            }
            else if (_shape is RtfPathShape && ((RtfPathShape)_shape).Contains(points))
            {
                // When the last shape is a finished path that contains every point, that path is
                // filled, so drawing and then filling the same figure gives one shape.
                shape = _shape;
            }
            else
            {
                shape = _shape = _canvas.GetPolygon(points);
                shape.IsLine = false;
            }
            shape.FillColor = clr;
            shape.IsFilled = true;
        }

        /// <summary>
        /// Draws a cubic Bezier curve defined by four PointF structures.
        /// </summary>
        /// <param name="pen">The Pen that determines the color, width, and style of the curve.</param>
        /// <param name="points">The array of PointF structures that represent the points of the Bezier curve.</param>
        public void DrawBeziers(Pen pen, PointF[] points)
        {
            // The count check runs before the pen check, so a wrong count throws even when nothing
            // would be drawn. 4, 7 and 10 points pass; 5 or 6 fail.
            if (points.Length < 4 || points.Length % 3 != 1)
            {
                throw new InvalidOperationException(
                    "DrawBeziers requires a vector with 3n+1 points (n>=1).");
            }

            if (pen == null || pen.Color.A == 0)
            {
                return;
            }

            SetPen(pen);

            RtfShape shape;
            if (_pathShape != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    _pathShape.AddPolyCurve(points[i].X, points[i].Y);
                }
                shape = _pathShape;
            }
            else
            {
                shape = _shape = _canvas.GetCurve(points);
            }
            shape.LineWidth = (int)Math.Round(9525f * pen.Width);
            shape.Hyperlink = this.Hyperlink;
            shape.LineColor = pen.Color;
            shape.IsLine = true;

            FillStroke(false, false, true);
        }

        public void FillBeziers(Color clr, PointF[] points)
        {
            if (points.Length < 4 || points.Length % 3 != 1)
            {
                throw new InvalidOperationException(
                    "DrawBeziers requires a vector with 3n+1 points (n>=1).");
            }

            // An open curve, whose first and last points differ, is skipped without error because
            // only closed outlines are filled.
            if (points[0].X != points[points.Length - 1].X ||
                points[0].Y != points[points.Length - 1].Y)
            {
                return;
            }

            if (clr.A == 0)
            {
                return;
            }
            SetColor(clr);

            RtfShape shape;
            if (_pathShape != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    _pathShape.AddPolyCurve(points[i].X, points[i].Y);
                }
                shape = _pathShape;
            }
            else if (_shape is RtfPathShape && ((RtfPathShape)_shape).Contains(points))
            {
                shape = _shape;
            }
            else
            {
                shape = _shape = _canvas.GetCurve(points);
                shape.IsLine = false;
            }
            shape.FillColor = clr;
            shape.IsFilled = true;
        }

        public void DrawRectangle(Pen pen, float x, float y, float width, float height)
        {
            DrawRectangle(pen, new RectangleF(x, y, width, height));
        }

        public void DrawRectangle(Pen pen, RectangleF rc)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }

            SetPen(pen);

            // Rectangles ignore any open path and always create a new shape on the canvas.
            _shape = _canvas.GetRectangle(rc);
            _shape.LineWidth = (int)Math.Round(9525f * pen.Width);
            _shape.Hyperlink = this.Hyperlink;
            _shape.LineColor = pen.Color;
            _shape.IsLine = true;
        }

        public void FillRectangle(Color clr, float x, float y, float width, float height)
        {
            FillRectangle(clr, new RectangleF(x, y, width, height));
        }

        public void FillRectangle(Color clr, RectangleF rc)
        {
            if (clr.A == 0)
            {
                return;
            }

            SetColor(clr);

            // A path shape whose bounds lie inside rc is filled in place; otherwise a new filled
            // rectangle is created.
            if (_shape is RtfPathShape && rc.Contains(_shape.Rectangle))
            {
                _shape.FillColor = clr;
            }
            else
            {                
                _shape = _canvas.GetRectangle(rc);
                _shape.IsLine = false;
            }
            _shape.FillColor = clr;
            _shape.IsFilled = true;
        }

        public void DrawRectangle(Pen pen, RectangleF rc, SizeF corners)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }

            SetPen(pen);

            // The corner radius is 10 times the sum of the corner size's sides, so corners of 4 by
            // 4 give a radius of 80.
            float radius = 10f * (corners.Width + corners.Height);
            _shape = _canvas.GetRoundRectangle(rc, radius);
            _shape.LineWidth = (int)Math.Round(9525f * pen.Width);
            _shape.Hyperlink = this.Hyperlink;
            _shape.LineColor = pen.Color;
            _shape.IsLine = true;
        }

        public void FillRectangle(Color clr, RectangleF rc, SizeF corners)
        {
            if (clr.A == 0)
            {
                return;
            }
            SetColor(clr);

            float radius = 10f * (corners.Width + corners.Height);
            _shape = _canvas.GetRoundRectangle(rc, radius);
            _shape.FillColor = clr;
            _shape.IsFilled = true;
            _shape.IsLine = false;
        }

        public void DrawEllipse(Pen pen, float x, float y, float width, float height)
        {
            DrawEllipse(pen, new RectangleF(x, y, width, height));
        }

        public void DrawEllipse(Pen pen, RectangleF rc)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }

            SetPen(pen);

            _shape = _canvas.GetEllipse(rc);
            _shape.LineWidth = (int)Math.Round(9525f * pen.Width);
            _shape.Hyperlink = this.Hyperlink;
            _shape.LineColor = pen.Color;
            _shape.IsLine = true;
        }

        public void FillEllipse(Color clr, float x, float y, float width, float height)
        {
            FillEllipse(clr, new RectangleF(x, y, width, height));
        }

        public void FillEllipse(Color clr, RectangleF rc)
        {
            if (clr.A == 0)
            {
                return;
            }
            SetColor(clr);

            _shape = _canvas.GetEllipse(rc);
            _shape.FillColor = clr;
            _shape.IsFilled = true;
            _shape.IsLine = false;
        }

        public void DrawPie(Pen pen, RectangleF rc, float startAngle, float sweepAngle)
        {
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }

            SetPen(pen);

            // The outline and the filled pie pass the same angles and flag to the canvas and
            // differ only in their line and fill settings.
            _shape = _canvas.GetPie(rc, startAngle, sweepAngle, true);
            _shape.LineWidth = (int)Math.Round(9525f * pen.Width);
            _shape.Hyperlink = this.Hyperlink;
            _shape.LineColor = pen.Color;
            _shape.IsLine = true;
        }

        public void FillPie(Color clr, RectangleF rc, float startAngle, float sweepAngle)
        {
            if (clr.A == 0)
            {
                return;
            }
            SetColor(clr);

            _shape = _canvas.GetPie(rc, startAngle, sweepAngle, true);
            _shape.FillColor = clr;
            _shape.IsFilled = true;
            _shape.IsLine = false;
        }

        public void DrawArc(Pen pen, RectangleF rc, float startAngle, float sweepAngle)
        {            
            if (pen == null || pen.Color.A == 0)
            {
                return;
            }

            SetPen(pen);
            // In path mode the arc becomes Bezier points added to the path, and the pen's width
            // and color are not applied to the path here.
            if (_pathShape != null)
            {
                PointF[] points = ArcToCurves(rc, startAngle, sweepAngle);
                for (int i = 0; i < points.Length; i++)
                {
                    _pathShape.AddPolyCurve(points[i].X, points[i].Y);
                }
            }
            else
            {
                _shape = _canvas.GetArc(rc, startAngle, sweepAngle, true);
                _shape.LineWidth = (int)Math.Round(9525f * pen.Width);
                _shape.Hyperlink = this.Hyperlink;
                _shape.LineColor = pen.Color;
                _shape.IsLine = true;
            }
        }

        private PointF[] ArcToCurves(RectangleF rc, float startAngle, float sweepAngle)
        {
            // An empty rectangle returns no points, so the path gets no segments.
            if (rc.IsEmpty)
            {
                return new PointF[0];
            }

            List<PointF> points = new List<PointF>();
            // The sweep is clamped to plus or minus 360, so at most four 90-degree segments are
            // produced.
            if (sweepAngle > 360f)
            {
                sweepAngle = 360f;
            }
            else if (sweepAngle < -360f)
            {
                sweepAngle = -360f;
            }

            // Only a start of exactly 0 with a sweep of exactly 360 takes this 13-point fast path;
            // -360, or 360 from another start, goes through the general loop below.
            if (startAngle == 0 && sweepAngle == 360)
            {
                // ellipse

                float cx = rc.X;
                // cx and cy hold the rectangle's top-left corner, not its center; x and y below
                // are the half sizes.
                float cy = rc.Y;
                float width = rc.Width;
                float x = rc.Width / 2;
                // Control-point offsets: for a width of 100, x is 50 and xk is about 27.61.
                float xk = (float)(x * QT_PATH_KAPPA);
                float height = rc.Height;
                float y = rc.Height / 2;
                float yk = (float)(y * QT_PATH_KAPPA);

                // Starts at the right middle and runs through bottom, left and top back to the
                // start, one point plus four segments of three. For rc (0,0,100,60) the first
                // points are (100,30), (100,46.57), (77.61,60) and (50,60).
                points.Add(new PointF(cx + width, cy + y));
                points.Add(new PointF(cx + width, cy + y + yk));
                points.Add(new PointF(cx + x + xk, cy + height));
                points.Add(new PointF(cx + x, cy + height));
                points.Add(new PointF(cx + x - xk, cy + height));
                points.Add(new PointF(cx, cy + y + yk));
                points.Add(new PointF(cx, cy + y));
                points.Add(new PointF(cx, cy + y - yk));
                points.Add(new PointF(cx + x - xk, cy));
                points.Add(new PointF(cx + x, cy));
                points.Add(new PointF(cx + x + xk, cy));
                points.Add(new PointF(cx + width, cy + y - yk));
                points.Add(new PointF(cx + width, cy + y));
                return points.ToArray();
            }

            float width2 = rc.Width / 2;
            float height2 = rc.Height / 2;
            // One segment for each started quarter turn: a sweep of 135 gives 2 segments of 67.5
            // degrees, and a sweep of 0 gives none.
            int segments = (int)Math.Ceiling(Math.Abs(sweepAngle) / 90f);

            // A zero sweep yields only the start point on the ellipse.
            if (segments == 0)
            {
                // second case
                float angle1 = (float)(Math.PI * startAngle / 180.0);
                // y subtracts the sine, so positive angles move upward on a page where y grows
                // downward.
                points.Add(new PointF(
                    rc.X + width2 + width2 * (float)Math.Cos(angle1),
                    rc.Y + height2 - height2 * (float)Math.Sin(angle1)));
            }
            else
            {   // 1 <= segments
                // Each segment spans an equal share of the sweep, in radians.
                float deltaAngle = (float)(Math.PI * sweepAngle / (180 * segments));
                for (int i = 0; i < segments; i++)
                {
                    float angle1 = (float)(Math.PI * startAngle / 180.0 + i * deltaAngle);

                    float cosa1 = (float)Math.Cos(angle1);
                    float sina1 = (float)Math.Sin(angle1);
                    float cosa2 = (float)Math.Cos(angle1 + deltaAngle);
                    float sina2 = (float)Math.Sin(angle1 + deltaAngle);

                    PointF arc1 = new PointF(
                        rc.X + width2 + width2 * cosa1,
                        rc.Y + height2 - height2 * sina1);
                    PointF arc2 = new PointF(
                        rc.X + width2 + width2 * cosa2,
                        rc.Y + height2 - height2 * sina2);

                    // The derivative of the point with respect to the angle, giving the tangent
                    // direction for increasing angles at each end of the segment.
                    float dx1 = -width2 * sina1;
                    float dy1 = -height2 * cosa1;
                    float dx2 = -width2 * sina2;
                    float dy2 = -height2 * cosa2;

                    // The Bezier factor is scaled by the segment's share of a quarter turn: 90
                    // degrees keeps 0.5523, and 67.5 degrees gives about 0.4142.
                    float kappa = (float)(QT_PATH_KAPPA * Math.Abs(deltaAngle) * 2 / Math.PI);

                    if (i == 0)
                    {
                        // Only the first segment emits its start point; later segments begin where
                        // the previous one ended, so n segments give 3n+1 points.
                        points.Add(arc1);
                    }
                    // The sign turns the tangents around for a negative sweep, so the handles
                    // follow the direction of travel.
                    int sign = Math.Sign(sweepAngle);
                    // The first control point lies kappa times the tangent ahead of arc1.
                    points.Add(SetLength(arc1, new PointF(arc1.X + sign * dx1, arc1.Y + sign * dy1), kappa));
                    // The second control point lies kappa times the tangent back from arc2,
                    // against the direction of travel.
                    points.Add(SetLength(arc2, new PointF(arc2.X - sign * dx2, arc2.Y - sign * dy2), kappa));
                    points.Add(arc2);
                }
            }
            return points.ToArray();
        }

        /// <summary>
        /// Returns the point that lies kappa times the distance from pt1 toward pt2.
        /// </summary>
        private PointF SetLength(PointF pt1, PointF pt2, float kappa)
        {
            // For example, kappa 0.5 returns the midpoint and kappa 0 returns pt1.
            return new PointF(pt1.X + (pt2.X - pt1.X) * kappa, pt1.Y + (pt2.Y - pt1.Y) * kappa);
        }

        #region ** measure string routines
        /// <summary>
        /// Splits text into lines that fit rc.Width and returns one Point per line, X holding the
        /// start index and Y the length. A wrapped line keeps its trailing separator, and a CR or
        /// LF is left out. Only text up to separators is measured, so a word wider than the line
        /// stays whole. Example: if "aa " fits but "aa bb " does not, "aa bb cc" gives "aa " and
        /// then "bb cc", provided "bb cc" fits.
        /// </summary>
        private static Point[] BreakLines(string text, Font font, RectangleF rc, StringFormat sf)
        {
            ArrayList lines = new ArrayList();
            int lastSepartorPos = -1;
            int pos0 = 0;
            int count = text.Length;            
            bool isNewLine = false;
            // With NoWrap set, nothing is measured and isNewLine stays false, so only CR and LF
            // split lines.
            bool wrap = (sf.FormatFlags & StringFormatFlags.NoWrap) == 0;

            for (int pos = 0; pos < count; pos++)
            {
                char c = text[pos];

                if (_breakChars.IndexOf(c) >= 0)
                {
                    if (wrap)
                    {
                        string part = text.Substring(pos0, pos - pos0 + 1);
                        // Measures from the line start up to and including this separator.
                        SizeF sz = MeasureText(part, font);
                        float width = sz.Width;
                        isNewLine = width > rc.Width;
                    }
                    // Remember the last separator at which the line still fit; it becomes the wrap
                    // point.
                    if (!(isNewLine))
                    {
                        lastSepartorPos = pos;
                    }

                    if (c == '\r' || c == '\n')
                    {
                        // When the text before a hard break is too wide, it is first split at the
                        // last separator that fit.
                        if (isNewLine && lastSepartorPos > -1)
                        {
                            lines.Add(new Point(pos0, lastSepartorPos - pos0 + 1));
                            pos0 = lastSepartorPos + 1;
                        }

                        // The line ends before the CR or LF, so the terminator is not part of any
                        // line.
                        lines.Add(new Point(pos0, pos - pos0));
                        // CR followed by LF counts as a single break.
                        if (c == '\r' && pos + 1 < count && text[pos+1] == '\n')
                        {
                            pos++; 
                        }
                        pos0 = pos + 1;
                        isNewLine = false;
                        lastSepartorPos = -1;
                    }
                    else if (isNewLine)
                    {
                        // When not even the first word fit, the break falls at the current
                        // separator, so the over-wide word keeps its own line.
                        if (lastSepartorPos < 0)
                        {
                            lastSepartorPos = pos;
                        }
                        lines.Add(new Point(pos0, lastSepartorPos - pos0 + 1));

                        // The next line starts right after the separator, and the loop's increment
                        // moves the scan one character further.
                        pos = pos0 = lastSepartorPos + 1;// continue with spaces
                        isNewLine = false;
                        lastSepartorPos = -1;
                    }
                }
            }

            // The tail after the last hard break is measured as a whole unless an overflow is
            // already known.
            if (pos0 < count)
            {
                if (wrap && !isNewLine)
                {
                    string part = text.Substring(pos0, count - pos0);
                    float width = MeasureText(part, font).Width;
                    isNewLine = width > rc.Width;
                }
                // An overflowing tail is split once at the last separator that fit; whatever
                // follows becomes the final line, measured or not.
                if (isNewLine && lastSepartorPos > -1)
                {
                    lines.Add(new Point(pos0, lastSepartorPos - pos0 + 1));
                    pos0 = lastSepartorPos + 1;
                }
                lines.Add(new Point(pos0, count - pos0));
            }
            // An empty string yields no lines, while "ab\n" yields one line of length 2.
            return (Point[])lines.ToArray(typeof(Point));
        }

        private SizeF MeasureText(string text)
        {
            return MeasureText(text, _font);
        }

        private static SizeF MeasureText(string text, Font font)
        {
            SizeF size = SizeF.Empty;
            if (font != null)
            {
                // A 1x1 bitmap supplies a Graphics object whose unit is set to points; with a null
                // font the result is SizeF.Empty.
                using (Bitmap bmp = new Bitmap(1, 1))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.PageUnit = GraphicsUnit.Point;
                        size = g.MeasureString(text, font);
                    }
                }
            }
            return size;
        }

        /// <summary>
        /// Measures the specified string when drawn in a specified font with a specified width and vertical height.
        /// </summary>
        public SizeF MeasureString(string text, Font font, float width, StringFormat sf)
        {
            // A negative width, as passed by the two-argument overload, measures the text on one
            // line with no wrapping.
            if (width < 0)
            {
                return MeasureText(text, font);
            }

            FontFamily ff = font.FontFamily;
            int lineSpacing = ff.GetLineSpacing(font.Style);
            int emHeight = ff.GetEmHeight(font.Style);
            // Line height in the font's own size unit, taken from the family's design metrics: a
            // family whose line spacing is 1.15 em gives 13.8 for a 12-point font.
            float lineSpacingInPixels = font.Size * lineSpacing / emHeight;

            RectangleF rc = new RectangleF(0, 0, width, int.MaxValue);
            Point[] lines = BreakLines(text, font, rc, sf);
            // The height is the number of lines times the line height plus 0.5, and the width
            // returned is the requested width, not a measured one. Three lines at 13.8 give 41.9,
            // and empty text gives 0.5.
            float height = lines.Length * lineSpacingInPixels + 0.5f;

            return new SizeF(width, height);
        }

        public SizeF MeasureString(string text, Font font, float width)
        {
            return MeasureString(text, font, width, StringFormat.GenericDefault);
        }

        public SizeF MeasureString(string text, Font font)
        {
            return MeasureString(text, font, -1, StringFormat.GenericDefault);
        }
        #endregion

        #region ** draw string routines
        public RtfParagraph GetParagraph(string text)
        {
            // A new StringFormat has no flags, so the paragraph is clipped, wraps and runs
            // horizontally.
            StringFormat sf = new StringFormat();
            return GetParagraph(text, sf, 0);
        }

        public RtfParagraph GetParagraph(string text, StringFormat sf)
        {
            return GetParagraph(text, sf, 0);
        }

        public RtfParagraph GetParagraph(string text, StringFormat sf, float expand)
        {
            // A paragraph is clipped unless NoClip is set.
            bool clipped = (sf.FormatFlags & StringFormatFlags.NoClip) == 0;
            // The WordWrap flag is true unless the format's NoWrap flag is set. DrawParagraph reads
            // this property, so the two must be changed together.
            bool wordWrap = (sf.FormatFlags & StringFormatFlags.NoWrap) == 0;
            bool verticalText = (sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0;

            RtfParagraph paragraph = new RtfParagraph(this._section);
            paragraph.Clipped = clipped;
            paragraph.WordWrap = wordWrap;

            if (verticalText)
            {
                // Vertical text with RightToLeft runs bottom to top; any other vertical text runs
                // top to bottom.
                if ((sf.FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0)
                {
                    paragraph.TextFlow = RtfTextFlowEnum.BottomToTop;
                }
                else
                {
                    paragraph.TextFlow = RtfTextFlowEnum.TopToBottom;
                }
            }

            if (verticalText)
            {// LineAlignment
                // For vertical text, the line alignment decides Center or Right; Near leaves the
                // paragraph's own default in either case.
                switch (sf.LineAlignment)
                {
                    case StringAlignment.Center:
                        paragraph.Alignment = RtfAlignmentEnum.Center;
                        break;
                    case StringAlignment.Far:
                        paragraph.Alignment = RtfAlignmentEnum.Right;
                        break;
                    default: // StringAlignment.Near:
                        break;
                }
            }
            else
            {
                switch (sf.Alignment)
                {
                    case StringAlignment.Center:
                        paragraph.Alignment = RtfAlignmentEnum.Center;
                        break;
                    case StringAlignment.Far:
                        paragraph.Alignment = RtfAlignmentEnum.Right;
                        break;
                    default: // StringAlignment.Near:
                        break;
                }
            }

            // The run takes the current _font and _color, not any argument, so callers set them
            // before this call, as DrawString and AddParagraph do.
            RtfString rtfString = new RtfString(text, _font);
            rtfString.ForeColor = _color;
            // Expand is passed through to the run unchanged; the overloads without it pass 0.
            rtfString.BackColor = _backColor;
            rtfString.Expand = expand;
            paragraph.Add(rtfString);

            return paragraph;
        }
        
        public void DrawString(string text, RectangleF rc)
        {
            DrawString(text, _font, _color, rc);
        }

        public void DrawString(string text, Font font, Color clr, RectangleF rc)
        {
            StringFormat sf = new StringFormat();
            DrawString(text, font, clr, rc, sf);
        }

        public void DrawString(string text, Font font, Color clr, RectangleF rc, StringFormat sf)
        {
            // Null or empty text creates no shape, and the current font and color are left
            // unchanged.
            if (text == null || text.Length == 0)
            {
                return;
            }

            SetFont(font);
            SetColor(clr);

            RtfParagraph paragraph = GetParagraph(text, sf);

            DrawParagraph(rc, paragraph);
        }

        public void DrawParagraph(RectangleF rc, RtfParagraph paragraph)
        {
            if (paragraph == null)
            {
                return;
            }
            
            // AddTextShape makes the new text shape current, so the lines after it set that
            // shape's properties.
            AddTextShape(rc, paragraph);
            _shape.TextFlow = paragraph.TextFlow;
            // Wrapping on the shape is only ever switched off here; a paragraph that wraps leaves
            // the shape's own default in place.
            if (!paragraph.WordWrap)
            {
                _shape.IsWrapText = false;
            }
            bool clipped = paragraph.Clipped;
        }

        internal void AddTextShape(RectangleF rc, RtfObject content)
        {
            if (content == null)
            {
                return;
            }

            // Each call creates a new text shape on the current canvas. The insets are set to zero
            // so the text starts at the shape's edge; no hyperlink is set here.
            _shape = _canvas.GetText(rc);
            _shape.ResultContent.Add(content);
            _shape.IsLine = false;
            _shape.TextLeft = 0;
            _shape.TextTop = 0;
            _shape.TextRight = 0;
            _shape.TextBottom = 0;
        }
        #endregion

        public void DrawImage(Image image, RectangleF rc)
        {
            DrawImage(image, rc, RectangleF.Empty);
        }

        // rcImage - full image rectangle relative to canvas, rcClip - clipping rectangle
        public void DrawImage(Image image, RectangleF rcImage, RectangleF rcClip)
        {
            // Only an all-zero rectangle counts as Empty here, because the test is equality with
            // RectangleF.Empty.
            if (image == null || rcImage == RectangleF.Empty)
            {
                return;
            }

            // show image in the box if it's possible in order to not add another image shape.
            if (_shape != null && _shape.DrawingShape is FilledShape)
            {
                RectangleF rc = rcImage;
                // The tolerance is 1 plus the line width in points, so a 9525 line gives 2. Curved
                // path shapes multiply it by 7, giving 14.
                float inflation = 1f + _shape.LineWidth / 9525f;
                if (_shape is RtfPathShape && ((RtfPathShape)_shape).IsCurve)
                {
                    inflation *= 7;
                }
                rc.Inflate(inflation, inflation);
                
                // let picture can be smaller than a fill shape but not a line box, not line curve.
                if (rc.Contains(_shape.Rectangle))
                {
                    // After shrinking back, a non-path shape is reused only if the image lies
                    // inside it. With shape (10,10,100,50) and a 9525 line, image (11,11,98,48)
                    // fills the shape, while (9,9,102,52) gets its own image shape.
                    rc.Inflate(-inflation, -inflation);
                    if (_shape is RtfPathShape || _shape.Rectangle.Contains(rc))
                    {
                        _shape.FillImage = image;
                        return;
                    }
                }
            }

            // The picture is sized to the whole image rectangle; cropping below trims it to the
            // clip area.
            _shape = _canvas.GetImage(rcImage);
            _shape.Picture = new RtfPicture(this._section, image);
            _shape.Picture.Height = rcImage.Height;
            _shape.Picture.Width = rcImage.Width;
            _shape.Hyperlink = this.Hyperlink;
            // Cropping applies only when a clip is given, differs from the image and does not
            // fully contain it. Image (0,0,100,100) with clip (20,0,100,50) gets ClipLeft 20 and
            // ClipBottom 50.
            if (!rcClip.IsEmpty && rcClip != rcImage && RectangleF.Union(rcClip, rcImage) != rcClip)
            {
                RectangleF rcVisible = RectangleF.Intersect(rcClip, rcImage);
                if (rcVisible.Left > rcImage.Left)
                {
                    _shape.Picture.ClipLeft = rcVisible.Left - rcImage.Left;
                }
                if (rcVisible.Right < rcImage.Right)
                {
                    _shape.Picture.ClipRight = rcImage.Right - rcVisible.Right;
                }
                if (rcVisible.Top > rcImage.Top)
                {
                    _shape.Picture.ClipTop = rcVisible.Top - rcImage.Top;
                }
                if (rcVisible.Bottom < rcImage.Bottom)
                {
                    _shape.Picture.ClipBottom = rcImage.Bottom - rcVisible.Bottom;
                }
            }
        }

        public void DrawMetafile(Metafile image)
        {
            // The metafile is placed at the client area's top-left and shrunk to fit with its
            // aspect ratio kept; a smaller metafile keeps its natural size.
            float x = this.ClientRectangle.Left;
            float y = this.ClientRectangle.Top;
            SizeF szImage = RtfPicture.GetImageSizeInPoints(image);
            float width = szImage.Width;
            float height = szImage.Height;
            float limitwidth = this.ClientRectangle.Width;
            float limitheight = this.ClientRectangle.Height;
            // When both sides are too large, the side with the larger overflow ratio sets the
            // scale.
            if (width > limitwidth && height > limitheight)
            {
                // 1000x1400 into 500x700 has equal ratios of 2 and takes the else branch, giving
                // 500x700; 1000x500 into 500x700 only overflows in width and becomes 500x250.
                if (width / limitwidth > height / limitheight)
                {
                    height = limitwidth / width * height;
                    width = limitwidth;
                }
                else
                {
                    width = limitheight / height * width;
                    height = limitheight;
                }
            }
            else if (width > limitwidth)
            {
                height = limitwidth / width * height;
                width = limitwidth;
            }
            else if (height > limitheight)
            {
                width = limitheight / height * width;
                height = limitheight;
            }
            RectangleF rc = new RectangleF(x, y, width, height);
            // The fitted size is passed as the target size here, so the scale factors come from rc.
            DrawMetafile(image, rc, rc.Size, szImage);
        }

        public void DrawMetafile(Metafile image, RectangleF rc)
        {
            DrawMetafile(image, rc, rc.Size, RtfPicture.GetImageSizeInPoints(image));
        }

        internal void DrawMetafile(Metafile image, RectangleF rc, SizeF szImage)
        {            
            DrawMetafile(image, rc, rc.Size, szImage);           
        }

        internal void DrawMetafile(Metafile image, RectangleF rc, SizeF sz, SizeF szImage, bool parseEmfPlus = true)
        {
            // The canvas is added only when rendering took place; Add may first apply a pending
            // page break.
            if (MetafileToCanvas(image, rc, sz, szImage, parseEmfPlus))
            {
                Add(_canvas);
            }
        }

        internal bool MetafileToCanvas(Metafile image, RectangleF rc, SizeF sz, SizeF szImage, bool parseEmfPlus = true)
        {
            // A null image or an all-zero rectangle renders nothing and keeps the current canvas.
            if (image == null || rc == RectangleF.Empty)
            {
                return false;
            }

            // Rendering goes onto a new canvas sized to rc; the previous canvas is not flushed to
            // the content first.
            _canvas = CreateCanvas(rc);

            // The ratio of target size to natural size: a 400-point metafile drawn into 200 points
            // gives 0.5. The factors stay set after rendering until the next call.
            XFactor = sz.Width / szImage.Width;
            YFactor = sz.Height / szImage.Height;

            RtfMetafileConverter meta = new RtfMetafileConverter(this);
            // Render runs with the canvas and scale factors above already set.
            meta.Render(image, parseEmfPlus);

            return true;
        }

        internal RtfDrawingCanvas CreateCanvas()
        {
            // A client-sized canvas placed at the origin of its group.
            return CreateCanvas(new RectangleF(PointF.Empty, this.ClientRectangle.Size));
        }

        internal RtfDrawingCanvas CreateCanvas(RectangleF rc)
        {
            // Inner coordinates run from (0,0) to rc's size, while the group bounds place the
            // canvas at rc. For rc (50,100,200,150) the inner space is 0..200 by 0..150 and the
            // group spans 50..250 by 100..250.
            RtfDrawingCanvas canvas = new RtfDrawingCanvas(this._section);
            canvas.Left = 0;
            canvas.Top = 0;
            canvas.Right = rc.Width;
            canvas.Bottom = rc.Height;
            // The group bounds take rc's position, while Left and Top above stay at zero.
            canvas.GroupLeft = rc.Left;
            canvas.GroupTop = rc.Top;
            canvas.GroupRight = rc.Right;
            canvas.GroupBottom = rc.Bottom;
            return canvas;
        }

        internal void ReduceBounds(RtfDrawingCanvas canvas)
        {
        }

        internal void AddReducedCurrentCanvas(bool create)
        {
            // An empty canvas, or one already in the main section, is skipped, so repeated calls
            // do not add the same canvas twice.
            if (_canvas.Shapes.Count == 0 || _mainSection.Contains(_canvas))
            {
                return;
            }
            ReduceBounds(_canvas);
            // If a page break is pending, this Add applies it before storing the canvas.
            Add(_canvas);

            // With create true, later shapes go onto a fresh canvas; BeforeWrite passes false, so
            // after a save the written canvas stays current.
            if (create)
            {
                _canvas = CreateCanvas();
            }
        }

        /// <summary>
        /// Create a page break feature.
        /// </summary>
        public void PageBreak()
        {
            // Nothing is inserted now; the next Add writes the page break, or attaches a section
            // changed by SetPageSettings.
            _newPage = true;
        }

        /// <summary>
        /// Create a line break feature.
        /// </summary>
        public void LineBreak()
        {
            // Only records the request in _newLine, which is exposed through NewLine.
            _newLine = true;
        }

        /// <summary>
        /// Create a column break feature.
        /// </summary>
        public void ColumnBreak()
        {
            _newColumn = true;
        }

        /// <summary>
        /// Set up the page size and margins of the current section.
        /// </summary>
        public void SetPageSettings(SizeF pageSize, Margins margins)
        {
            // Size and margins are scaled by 0.7 before being compared and stored: a page of
            // 850x1100 becomes 595x770 and a margin of 100 becomes 70.
            float headFootCoefficient = 0.7f;
            SizeF size = new SizeF(pageSize.Width * headFootCoefficient, pageSize.Height * headFootCoefficient);
            float left = (float)(margins.Left * headFootCoefficient);
            float top = (float)(margins.Top * headFootCoefficient);
            float right = (float)(margins.Right * headFootCoefficient);
            float bottom = (float)(margins.Bottom * headFootCoefficient);

            // Values are compared exactly, and a change in any one of them starts a new section.
            if (size != _section.PageSize || left != _section.LeftMargin || top != _section.TopMargin ||
                right != _section.RightMargin || bottom != _section.BottomMargin)
            {
                // The new section is not added to the main section here; Add attaches it at the
                // next page break because _sectionChanged is set.
                _section = new RtfSection(this._mainSection);
                _section.PageSize = size;
                _section.LeftMargin = (float)(left);
                _section.TopMargin= (float)(top);
                _section.RightMargin = (float)(right);
                _section.BottomMargin = (float)(bottom);
                _sectionChanged = true;
            }
        }

        internal void CurrentReset()
        {
            // Clears the requested alignment and keeps the font's family and size but drops bold,
            // italic and other styles.
            _alignment = RtfAlignmentEnum.Undefined;
            if (_font != null)
            {
                // The regular copy is not entered in the font table here.
                _font = new Font(_font, FontStyle.Regular);
            }
        }

        #endregion

        #region ** statistic
        /// <summary>
        /// Get the statistic of content.
        /// </summary>
        internal void Statistics(IRtfContent content, out int pages,
            out int words, out int chars, out int spaces, out int lines, out int paragraphs)
        {
            // Counts the objects in content and in any nested content. A page break adds a page, a
            // line break adds a line, and a paragraph adds both a paragraph and a line. Text runs
            // add words, non-whitespace characters and whitespace characters. Null content leaves
            // all counts at zero.
            pages = 0;
            words = 0;
            chars = 0;
            spaces = 0;
            lines = 0;
            paragraphs = 0;

            if (content == null)
            {
                return;
            }

            bool newWord;
            string text;
            int p, w, c, s, l, q;

            foreach (RtfObject obj in content)
            {
                if (obj is RtfPageBreak)
                {
                    pages++;
                }
                else if (obj is RtfLineBreak)
                {
                    lines++;
                } 
                else if (obj is RtfParagraph)
                {
                    // A paragraph counts as a line of its own, on top of any line breaks inside
                    // it.
                    paragraphs++;
                    lines++;
                }
                else if (obj is RtfString)
                {
                    // Each run starts a new word, so a word split across two runs, such as "ab"
                    // and "cd", counts as two.
                    newWord = true;

                    text = ((RtfString)obj).Text;
                    foreach (char chr in text)
                    {
                        // Char.IsWhiteSpace also accepts Unicode space characters. For example "
                        // ab c" gives 3 spaces, 2 words and 3 characters.
                        if (Char.IsWhiteSpace(chr)) // " \t\r\n\v\f"
                        {
                            newWord = true;
                            spaces++;
                        }
                        else
                        {
                            if (newWord)
                            {
                                newWord = false;
                                words++;
                            }
                            chars++;
                        }                        
                    }
                }

                // Any object that also holds content, such as a paragraph or section, is walked
                // recursively, so its runs and breaks add to the totals.
                if (obj is IRtfContent)
                {
                    Statistics(obj as IRtfContent, out p, out w, out c, out s, out l, out q);
                    pages += p;
                    words += w;
                    chars += c;
                    spaces += s;
                    lines += l;
                    paragraphs += q;
                }
            }
        }

        /// <summary>
        /// Gets the statistic of the document.
        /// </summary>
        internal void Statistics(out int pages, out int words, out int chars, out int spaces, out int lines, out int paragraphs)
        {
            Statistics(_mainSection, out pages, out words, out chars, out spaces, out lines, out paragraphs);
            // The page count is the number of page breaks plus one, so an empty document reports
            // one page.
            pages++;
        }
        #endregion

        #region ** static methods

        // helper methods used in the import classes
        internal static void RtfTest(bool condition)
        {
            // Readers call these checks with a condition they expect; a false condition throws
            // FormatException and ends the read.
            if (!condition)
            {
                throw new FormatException("Incorrect format of RTF (Word RTF) file (*.rtf).");
            }
        }

        internal static void XmlTest(bool condition)
        {
            if (!condition)
            {
                throw new FormatException("Incorrect format of Word XML file (*.xml).");
            }
        }

        internal static void DocxTest(bool condition)
        {
            if (!condition)
            {
                throw new FormatException("Incorrect format of Word Open XML file (*.docx).");
            }
        }

        /// <summary>
        /// Determines whether a character is a whitespace character.
        /// </summary>
        /// <returns>
        /// <b>true</b> if c is a white-space character; otherwise, <b>false</b>.
        /// </returns>
        internal static bool IsWhiteSpace(char ch)
        {
            // Unlike Char.IsWhiteSpace, this accepts '\0' and does not accept '\v' or other
            // Unicode spaces.
            switch (ch)
            {
                case ' ':// white space
                case '\0':// null
                case '\t':// hoizontal tab
                case '\n':// line feed
                case '\f':// form feed
                case '\r':// new line
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether a character has an RTF file delimiter character clase.
        /// </summary>
        /// <returns>
        /// <b>true</b> if ch is a delimiter character; otherwise, <b>false</b>.
        /// </returns>
        internal static bool IsDelimiter(char ch)
        {
            switch (ch)
            {
                case '{':
                case '}':
                case ' ':
                case '\\':
                    return true;
            }
            return false;
        }

        internal static bool IsStringDelimiter(char ch)
        {
            // Unlike IsDelimiter, a semicolon ends the token and a space does not, so a name with
            // spaces is read whole up to its ';'.
            switch (ch)
            {
                case '{':
                case '}':
                case ';':
                case '\\':
                    return true;
            }
            return false;
        }

        internal static RtfBorderStyleEnum GetBorderStyle(string style)
        {
            // Takes a border control word without its backslash; the match is case-sensitive, and
            // any other word gives Undefined.
            switch (style)
            {
                case "brdrs":
                    return RtfBorderStyleEnum.Single;
                case "brdrdb":
                    return RtfBorderStyleEnum.Double;
                case "brdrth":
                    return RtfBorderStyleEnum.DoubleThick;
                case "brdrsh":
                    return RtfBorderStyleEnum.Shadowed;
                case "brdrdot":
                    return RtfBorderStyleEnum.Dotted;
                case "brdrdash":
                    return RtfBorderStyleEnum.Dashed;
                case "brdrdashsm":
                    return RtfBorderStyleEnum.DashSmall;
                case "brdrhair":
                    return RtfBorderStyleEnum.Hairline;
                case "brdrdashd":
                    return RtfBorderStyleEnum.DotDash;
                case "brdrdashdd":
                    return RtfBorderStyleEnum.DotDotDash;
                case "brdrtriple":
                    return RtfBorderStyleEnum.Triple;
                case "brdrtnthsg":
                    return RtfBorderStyleEnum.ThinThick;
                case "brdrthtnsg":
                    return RtfBorderStyleEnum.ThickThin;
                case "brdrtnthtnsg":
                    return RtfBorderStyleEnum.ThinThickThin;
                case "brdrtnthmg":
                    return RtfBorderStyleEnum.ThinThickMedium;
                case "brdrthtnmg":
                    return RtfBorderStyleEnum.ThickThinMedium;
                case "brdrtnthtnmg":
                    return RtfBorderStyleEnum.ThinThickThinMedium;
                case "brdrtnthlg":
                    return RtfBorderStyleEnum.ThinThickLarge;
                case "brdrthtnlg":
                    return RtfBorderStyleEnum.ThickThinLarge;
                case "brdrtnthtnlg":
                    return RtfBorderStyleEnum.ThinThickThinLarge;
                case "brdrwavy":
                    return RtfBorderStyleEnum.Wavy;
                case "brdrwavydb":
                    return RtfBorderStyleEnum.DoubleWavy;
                case "brdrdashdotstr":
                    return RtfBorderStyleEnum.DashDotStroked;
                case "brdremboss":
                    return RtfBorderStyleEnum.Emboss;
                case "brdrengrave":
                    return RtfBorderStyleEnum.Engrave;
            }
            return RtfBorderStyleEnum.Undefined;
        }

        internal static string GetBorderStyleText(RtfBorderStyleEnum style)
        {
            switch (style)
            {
                // Undefined and unknown values both come out as "brdrs", so Undefined reads back
                // as Single.
                case RtfBorderStyleEnum.Undefined:
                    return "brdrs";
                case RtfBorderStyleEnum.Single:
                    return "brdrs";
                case RtfBorderStyleEnum.Double:
                    return "brdrdb";
                case RtfBorderStyleEnum.DoubleThick:
                    return "brdrth";
                case RtfBorderStyleEnum.Shadowed:
                    return "brdrsh";
                case RtfBorderStyleEnum.Dotted:
                    return "brdrdot";
                case RtfBorderStyleEnum.Dashed:
                    return "brdrdash";
                case RtfBorderStyleEnum.DashSmall:
                    return "brdrdashsm";
                case RtfBorderStyleEnum.Hairline:
                    return "brdrhair";
                case RtfBorderStyleEnum.DotDash:
                    return "brdrdashd";
                case RtfBorderStyleEnum.DotDotDash:
                    return "brdrdashdd";
                case RtfBorderStyleEnum.Triple:
                    return "brdrtriple";
                case RtfBorderStyleEnum.ThickThin:
                    return "brdrthtnsg";
                case RtfBorderStyleEnum.ThinThick:
                    return "brdrtnthsg";
                case RtfBorderStyleEnum.ThinThickThin:
                    return "brdrtnthtnsg";
                case RtfBorderStyleEnum.ThickThinMedium:
                    return "brdrthtnmg";
                case RtfBorderStyleEnum.ThinThickMedium:
                    return "brdrtnthmg";
                case RtfBorderStyleEnum.ThinThickThinMedium:
                    return "brdrtnthtnmg";
                case RtfBorderStyleEnum.ThickThinLarge:
                    return "brdrthtnlg";
                case RtfBorderStyleEnum.ThinThickLarge:
                    return "brdrtnthlg";
                case RtfBorderStyleEnum.ThinThickThinLarge:
                    return "brdrtnthtnlg";
                case RtfBorderStyleEnum.Wavy:
                    return "brdrwavy";
                case RtfBorderStyleEnum.DoubleWavy:
                    return "brdrwavydb";
                case RtfBorderStyleEnum.DashDotStroked:
                    return "brdrdashdotstr";
                case RtfBorderStyleEnum.Emboss:
                    return "brdremboss";
                case RtfBorderStyleEnum.Engrave:
                    return "brdrengrave";
                default:
                    return "brdrs";
            }
        }

        internal static CultureInfo GetCultureInfo(int langId)
        {
            // Cultures are matched by the LCID of their TextInfo; with no match the current UI
            // culture is returned.
            CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);

            for (int i = 0; i < cultures.Length; i++)
            {
                if (cultures[i].TextInfo.LCID == langId)
                {
                    return cultures[i];
                }
            }

            return CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Converts "pixels per inch" dimension into points dimension.
        /// </summary>
        public static double ToPoints(double pixels)
        {
            // Assumes 96 pixels and 72 points per inch: 96 pixels give 72 points and 100 give 75.
            return pixels / 96 * 72;
        }

        /// <summary>
        /// Converts "pixels per inch" size into size in points.
        /// </summary>
        public static SizeF ToPoints(SizeF szPixels)
        {
            return new SizeF((float)ToPoints(szPixels.Width), (float)ToPoints(szPixels.Height));
        }
        
        /// <summary>
        /// Converts RectangleF from "pixels per inch" into points.
        /// </summary>
        public static RectangleF ToPoints(RectangleF rcPixels)
        {
            return new RectangleF((float)ToPoints(rcPixels.X), (float)ToPoints(rcPixels.Y),
                (float)ToPoints(rcPixels.Width), (float)ToPoints(rcPixels.Height));
        }

        /// <summary>
        /// Converts "points" dimension into "pixels per inch" dimension.
        /// </summary>
        public static double ToPixels(double points)
        {
            // The reverse of ToPoints: 72 points give 96 pixels and 12 give 16.
            return points / 72 * 96;
        }

        /// <summary>
        /// Converts "points" size into size in "pixels per inch."
        /// </summary>
        public static SizeF ToPixels(SizeF szPoints)
        {
            return new SizeF((float)ToPixels(szPoints.Width), (float)ToPixels(szPoints.Height));
        }

        public static RectangleF ToPixels(RectangleF rcPoints)
        {
            return new RectangleF((float)ToPixels(rcPoints.X), (float)ToPixels(rcPoints.Y),
                (float)ToPixels(rcPoints.Width), (float)ToPixels(rcPoints.Height));
        }
        #endregion

        #region ** colors
        internal int GetColorIndex(Color clr)
        {
            // Finds the color's position in the document color table and adds it at the end when
            // it is missing.
            for (int i = 0, count = _mainSection.Colors.Count; i < count; i++)
            {
                RtfColor rtfColor = _mainSection.Colors[i];
                // Components are compared instead of Color.Equals, which also compares names, so a
                // named color and the same ARGB value share one entry.
                if (rtfColor.Color.A == clr.A && rtfColor.Color.R == clr.R &&
                    rtfColor.Color.G == clr.G && rtfColor.Color.B == clr.B)
                {
                    return i;
                }
            }
            // New colors are appended, so indices already handed out stay valid.
            _mainSection.Colors.Add(new RtfColor(clr));
            return _mainSection.Colors.Count - 1;
        }

        internal Color GetColorByIndex(int index)
        {
            // An index past the end of the table returns opaque black instead of throwing.
            if (index < _mainSection.Colors.Count)
            {
                return _mainSection.Colors[index].Color;
            }
            return Color.FromArgb(255, 0, 0, 0);
        }

        internal Color GetColorByName(string colorName)
        {
            // The name picks a palette slot through the static overload; unknown names give slot
            // 0.
            int index = GetColorIndex(colorName);
            return DefaultColorSchema[index];
        }

        internal void SetColorByName(string colorName, Color clr)
        {
            // This writes into the static palette, so the change is seen by every document and by
            // later GetThemeColor calls.
            int index = GetColorIndex(colorName);
            if (DefaultColorSchema[index] != clr)
            {
                DefaultColorSchema[index] = clr;
            }
        }

        internal bool IsThemeColor(Color clr, out int theme, out double tint)
        {
            double delta;
            tint = 0.0;
            theme = 0;
            // Finds the first palette entry of which clr is an exact match or a tinted version,
            // returning its slot and the tint.
            for (int i = 0; i < DefaultColorSchema.Length; i++)
            {
                if (clr.Equals(DefaultColorSchema[i]))
                {
                    tint = 0;
                    theme = i;
                    return true;
                }

                if (clr.A < 255) // clr and DefaultColorSchema[i] color are Transparent
                {
                    // For a semi-transparent color the tint is taken from alpha: A 128 gives about
                    // -0.498, which scales alpha back to 128 in GetTintColor.
                    delta = clr.A / 255.0 - 1;
                    // Only an exact match after tinting counts; tint and theme are set only on a
                    // match.
                    if (GetTintColor(DefaultColorSchema[i], delta).Equals(clr))
                    {
                        tint = delta;
                        theme = i;
                        return !double.IsNaN(tint);
                    }
                }
                else // clr and DefaultColorSchema[i] are not Transparent
                {
                    // Experimental algorithm.
                    double tintRed = 1.0 - (255.0 - clr.R) / (255.1 - DefaultColorSchema[i].R);
                    // Per-channel tint toward white; 255.1 keeps the divisor above zero when the
                    // palette channel is 255. A negative value means clr is darker than the
                    // palette color in that channel, which rules the entry out.
                    double tintGreen = 1.0 - (255.0 - clr.G) / (255.1 - DefaultColorSchema[i].G);
                    double tintBlue = 1.0 - (255.0 - clr.B) / (255.1 - DefaultColorSchema[i].B);
                    if (tintRed >= 0 && tintGreen >= 0 && tintBlue >= 0)
                    {
                        int cnt = 0;
                        double ttn = 0;
                        // Each channel's tolerance shrinks as its value moves away from the
                        // palette channel, so channels that barely change are given a wide margin.
                        double deltaRed = 0.5 / Math.Abs(1 + clr.R - DefaultColorSchema[i].R);
                        double deltaGreen = 0.5 / Math.Abs(1 + clr.G - DefaultColorSchema[i].G);
                        double deltaBlue = 0.5 / Math.Abs(1 + clr.B - DefaultColorSchema[i].B);
                        // All three channel tints must agree within three quarters of the sum of
                        // their tolerances. Accent 1 (74,130,189) lightened to (164,192,222) gives
                        // tints of about 0.4975, 0.4964 and 0.5008, which pass.
                        if (Math.Abs(tintRed - tintGreen) < 3.0 * (deltaRed + deltaGreen) / 4.0 &&
                            Math.Abs(tintGreen - tintBlue) < 3.0 * (deltaGreen + deltaBlue) / 4.0 &&
                            Math.Abs(tintRed - tintBlue) < 3.0 * (deltaRed + deltaBlue) / 4.0)
                        {
                            // Only channels whose tolerance is under 0.1, meaning they differ from
                            // the palette by more than 4 levels, join the average; the example
                            // averages to about 0.498 for slot 4.
                            if (deltaRed < 0.1)
                            {
                                ttn += tintRed;
                                cnt++;
                            }
                            if (deltaGreen < 0.1)
                            {
                                ttn += tintGreen;
                                cnt++;
                            }
                            if (deltaBlue < 0.1)
                            {
                                ttn += tintBlue;
                                cnt++;
                            }

                            // When no channel qualifies, 0/0 gives NaN and the method returns
                            // false, even though theme already holds i.
                            tint = ttn / cnt;
                            theme = i;
                            return !double.IsNaN(tint);

                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the color name according to Word 2007.
        /// It depends on special Word Open XML text representation as well.
        /// </summary>
        internal static string GetColorName(Color clr)
        {
            // Six colors get a name, with both 008000 and 00FF00 giving "green"; any other color
            // becomes lowercase hex, so (74,130,189) gives "#4a82bd".
            string text = GetColorText(clr);
            switch (text)
            {
                case "000000":
                    return "black";
                case "0000FF":
                    return "blue";
                case "008000":
                case "00FF00":
                    return "green";
                case "FF0000":
                    return "red";
                case "FFFF00":
                    return "yellow";
                case "FFFFFF":
                    return "white";
            }
            return "#" + text.ToLower();
        }

        internal static string GetColorText(Color clr)
        {
            // Eight uppercase hex digits of ARGB with the alpha pair dropped, so opaque
            // (74,130,189) gives "4A82BD" whatever its alpha.
            return clr.ToArgb().ToString("X8").Substring(2);
        }

        internal static int GetColorIndex(string colorName)
        {
            // Trims and lowercases the name and maps it to a DefaultColorSchema slot; any unknown
            // name falls to slot 0.
            switch (colorName.Trim().ToLower())
            {
                default:
                    return 0;
                case "window":
                case "lt1":
                case "bg1":
                    return 0;
                case "windowtext":
                case "dk1":
                case "tx1":
                    return 1;
                case "lt2":
                case "bg2":
                    return 2;
                case "dk2":
                case "tx2":
                    return 3;
                case "accent1":
                    return 4;
                case "accent2":
                    return 5;
                case "accent3":
                    return 6;
                case "accent4":
                    return 7;
                case "accent5":
                    return 8;
                case "accent6":
                    return 9;
                case "hlink":
                case "hyperlink":
                    return 10;
                case "folhlink":
                case "folhyperlink":
                case "followedhlink":
                case "folowedhyperlink":
                    return 11;
            }
        }

        internal static Color GetThemeColor(int theme)
        {
            return GetThemeColor(theme, DefaultColorSchema);
        }

        internal static Color GetThemeColor(int theme, Color[] colors)
        {
            Color clr;
            // Any slot outside the array gives opaque white.
            if (theme >= 0 && theme < colors.Length)
            {
                clr = colors[theme];
            }
            else
            {
                clr = Color.FromArgb(255, 255, 255, 255);
            }
            return clr;
        }

        internal static Color GetTintColor(Color baseColor, double tint)
        {
            // A tint of zero or NaN returns the base color unchanged, alpha included.
            if (tint == 0 || double.IsNaN(tint))
            {
                return baseColor;
            }

            byte a, r, g, b;
            a = baseColor.A;
            r = baseColor.R;
            g = baseColor.G;
            b = baseColor.B;
 
            if (tint > 0)
            {// 255*(1.0-tint);
                // A positive tint blends toward white with the factor rounded to two decimals; 74
                // at tint 0.5 gives 164.5, which rounds half to even to 164.
                double amt = Math.Round(1.0 - tint, 2);
                r = (byte)Math.Round(r * amt + 255.0 * (1.0 - amt));
                g = (byte)Math.Round(g * amt + 255.0 * (1.0 - amt));
                b = (byte)Math.Round(b * amt + 255.0 * (1.0 - amt));
            }
            else
            {// 255*tint;
                // A negative tint scales alpha along with the color channels; tint -0.25 turns
                // alpha 255 into 191.
                double amt = Math.Round(1.0 + tint, 2);
                a = (byte)Math.Round(a * amt);
                r = (byte)Math.Round(r * amt);
                g = (byte)Math.Round(g * amt);
                b = (byte)Math.Round(b * amt);
            }
            return Color.FromArgb(a, r, g, b);
        }
        #endregion
        #region ** fonts
        internal void SetFont(Font font)
        {
            // The font can be null, if a Word style contains a paragraph with a default Word font.
            if (font == null)
            {
                return;
            }

            RtfFont rtfFont = null;
            int rtfFontNumber = -1;
            // Fonts already in the table are found with Matches, so the first matching entry keeps
            // its number.
            foreach (RtfFont item in this.Inner.Fonts)
            {
                if (item.Matches(font))
                {
                    rtfFont = item;
                    rtfFontNumber = this.Inner.Fonts.IndexOf(item);
                    break;// to an end of the foreach statement
                }
            }

            // A new font is appended, and its number is its index in the table.
            if (rtfFont == null)
            {
                rtfFont = new RtfFont(font);
                rtfFontNumber = this.Inner.Fonts.Count;
                this.Inner.Fonts.Add(rtfFont);
                rtfFont.NumberInternal = rtfFontNumber;
            }
            else
            {
                // A matching entry is updated with the incoming font object.
                rtfFont.SetFont(font);
            }
            // The font becomes current whether or not it was already in the table.
            _font = font;
        }
        #endregion
        internal void SetPen(Pen pen)
        {
            // A null pen is ignored and the previous pen stays current.
            if (pen == null)
            {
                return;
            }
            _pen = pen;
        }

        internal void SetColor(Color clr)
        {
            _color = clr;
            // A transparent color still becomes current but is not added to the color table.
            if (_color.A == 0)
            {
                return; // transparent color
            }

            GetColorIndex(_color);
        }
    }
}
