using System;
using System.Collections;
#if WINDOWS_UWP
using Windows.UI;
using RtfUnderlineEnum = C1.Xaml.Word.RtfUnderlineStyle;
#elif ELBELIO
using System.Drawing;
using RtfUnderlineEnum = C1.ElbeLio.RtfUnderlineStyle;
#else
using System.Drawing;
#endif
using System.Xml;


#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
{
    using C1RtfDocument = C1.Xaml.Word.ElbeLioDocument;
#elif ELBELIO
namespace C1.ElbeLio.Objects
{
    using C1RtfDocument = C1.ElbeLio.ElbeLioDocument;
#else
namespace C1.C1Rtf.Objects
{
#endif
    /// <summary>This class is used for creating RTF-hyperlink elements. It is responsible for coverting instance of the <see cref="RtfHyperlink"/> object in the RTF-document.
    /// </summary>
#if WINDOWS_UWP || ELBELIO
    public class RtfHyperlink : RtfField, IRtfContent, IParagraphContent
#else
    public class RtfHyperlink : RtfField, IRtfContent
#endif
    {
        /// <summary>
        /// When set, Write emits the \l switch so the target is treated as a bookmark within the
        /// document rather than an address.
        /// </summary>
        private bool _bookmark;
        private string _target;
        private Color _foreColor;
        private Color _backColor;
        private RtfParagraphContent _content;
        private RtfUnderlineEnum _underline;

        /// <summary>Initializes a new instance of the <see cref="RtfHyperlink"/> class with the specified target.</summary>
        /// <param name="target">The Hyperlink or file name for the C1RtfFieldContent.</param>
        public RtfHyperlink(string target)
            : this(target, Color.FromArgb(255, 0, 0, 255), RtfUnderlineEnum.Single)
        { }
        /// <summary>Initializes a new instance of the <see cref="RtfHyperlink"/> class with the specified target, color and underline settings.</summary>
        /// <param name="target">The Hyperlink or file name for the C1RtfField.</param>
        /// <param name="color">The color of a text.</param>
        /// <param name="underline">The underline settings </param>
        public RtfHyperlink(string target, Color color, RtfUnderlineEnum underline)
        {

            // Null and empty targets are both rejected. The thrown exception is
            // ArgumentNullException, even for an empty string.
            if (target == null || target.Length == 0)
            {
                throw new ArgumentNullException("Mast be not empty target object.");
            }

            _content = new RtfParagraphContent(this);
            Init();
            _underline = underline;
            _target = target;
            _foreColor = color;
        }
        /// <summary>
        /// Used while reading. The target is left null, so IsEmpty is true until Target is
        /// assigned.
        /// </summary>
        internal RtfHyperlink(RtfObject owner)
            : base(owner)
        {
            _content = new RtfParagraphContent(this);
            Init();
        }
        /// <summary>
        /// Defaults are a single underline, opaque blue text and a fully transparent white
        /// background (alpha 0). Transparent colours are skipped in BeforeWrite.
        /// </summary>
        private void Init()
        {
            _underline = RtfUnderlineEnum.Single;
#if WINDOWS_UWP || ELBELIO
            _backColor = Color.FromArgb(0, 255, 255, 255);
#else
            _backColor = Color.FromArgb(System.Convert.ToInt32(0), 255, 255, 255);
#endif
            _foreColor = Color.FromArgb(255, 0, 0, 255);
        }
        #region Public members

        #region Interface implementation
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _content.GetEnumerator();
        }
        #endregion

        /// <summary>Gets the address to which the current <see cref="RtfHyperlink"/> is linked.</summary>
        public string Target
        {
            get
            {
                if (_target == null)
                {
                    return "";
                }
                return _target;
            }
            internal set
            {
                _target = value;
            }
        }

        /// <summary>Gets the current element of the collection. </summary>
        public RtfObject Current
        {
            get
            {
                return _content.Current;
            }
        }
        /// <summary>Gets the number of elements in the collection. </summary>
        public int Count
        {
            get
            {
                return _content.Count;
            }
        }
        /// <summary>Gets or sets the foreground color for the element.</summary>
        public Color ForeColor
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

        /// <summary>Gets or sets the background color for the element.</summary>
        public Color BackColor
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
        /// <summary>Gets or sets the underline settings.</summary>
        public RtfUnderlineEnum Underline
        {
            get
            {
                return _underline;
            }
            set
            {
                _underline = value;
            }
        }

        /// <summary>Gets the collection of the all text string and link element in the general collection.</summary>
        public RtfParagraphContent Content
        {
            get
            {
                return _content;
            }
        }

        /// <summary>Gets or sets value indicating whether a link is bookmark.</summary>
        internal bool Bookmark
        {
            get
            {
                return _bookmark;
            }
            set
            {
                _bookmark = value;
            }
        }

        /// <summary>Adds an RTF general object to the collection. </summary>
        public void Add(RtfObject obj)
        {
            _content.Add(obj);
        }
        #endregion

        #region DocumentElement reader
        // Parse document section attribure 
        internal virtual bool ReadAttribure(RtfReader reader)
        {
            return false;
        }
        /// <summary>
        /// This mirrors RtfHeaderFooter.Read and ends when the reader rises above the starting
        /// depth.
        /// </summary>
        internal void ReadContent(RtfReader reader)
        {
            int depth = reader.Depth;
            RtfParagraphContent parContent = null;
            while (reader.Read())
            {
                if (RtfContent.Read(reader, this, ref parContent))
                {
                    if (depth > reader.Depth)
                    {
                        return;
                    }
                }
                else
                {
                    switch (reader.ElementType)
                    {
                        case RtfElementType.NameAttribure:
                        case RtfElementType.NumberAttribure:
                            if (!ReadAttribure(reader))
                            {
                                RtfInnerDocument.RtfFormat(reader);
                            }
                            break;
                        case RtfElementType.SpecificGroup:
                        case RtfElementType.OrdinaryGroup:
                            RtfGroupElement group = (RtfGroupElement)reader.Element;
                            if (depth > reader.Depth && group.Clossed)
                            {
                                return;
                            }
                            else
                            {
                                C1RtfDocument.RtfTest(depth <= reader.Depth);
                            }
                            break;
                        case RtfElementType.NewLine:
                            break;
                        case RtfElementType.TextAttribute:
                            break;
                        default:
                            RtfInnerDocument.RtfFormat(reader);
                            break;
                    }
                }
            }
        }
        #endregion
        #region DocumentElement writer
        internal override void Read(RtfReader reader)
        {
        }
        /// <summary>
        /// Emits {\field{\*\fldinst{... HYPERLINK "target"}}{\fldrslt{content}}}. The instruction
        /// holds the link, and the result holds the visible text.
        /// </summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("field");   // Изначальный тег для гиперссылок

            writer.WriteStartSpecificGroup();
            writer.WriteName("fldinst");

            writer.WriteStartGroup();
            // The same LCID is used for both the Western and East Asian language codes.
            writer.WriteNumber("lang", Document.CurrentCulture.TextInfo.LCID);
            writer.WriteNumber("langfe", Document.CurrentCulture.TextInfo.LCID);
            writer.WriteNumber("insrsid", Code);
            writer.WriteText("");
            writer.WriteName("hich");
            writer.WriteNumber("af", 0);
            writer.WriteName("dbch");
            writer.WriteNumber("af", 13);
            writer.WriteNumber("f", 0);

            if (_bookmark)
            {
                // Produces, for example, HYPERLINK  \l "top" for a bookmark named top. The target
                // is trimmed, and quotes inside it are not escaped.
                writer.WriteText(string.Format("HYPERLINK  \\l \"{0}\"", _target.Trim()));
            }
            else
            {
                writer.WriteText(string.Format("HYPERLINK \"{0}\"", _target.Trim()));
            }

            writer.WriteEndGroup();
            writer.WriteEndGroup();

            writer.WriteStartGroup();
            writer.WriteName("fldrslt");

            writer.WriteStartGroup();
            _content.Write(writer);
            writer.WriteEndGroup();

            writer.WriteEndGroup();

            writer.WriteEndGroup();
        }
#if WINDOWS_UWP || ELBELIO
        /// <summary>Gets or sets whether the link is added to the viewed links (DOCX w:history).</summary>
        public bool History { get; set; }

        internal override void Read(System.IO.TextReader reader)
        {
        }
        internal override void Write(System.IO.TextWriter writer)
        {
            if (_content.Count == 0)
                writer.Write(Target);
            else
                _content.Write(writer);
        }
#endif
        internal override void Read(XmlReader reader)
        { }
        internal override void Write(XmlWriter writer)
        { }
        /// <summary>Gets a value indicating whether this element is empty.</summary>
        public override bool IsEmpty
        {
            get
            {
                return _target == null || _target.Length == 0;
            }
        }
        #endregion

        #region IRtfObject Members
        internal override void Reset()
        {
            base.Reset();
            _content.Clear();
            Init();
        }
        /// <summary>
        /// Registers the colours in the document colour table before writing and pushes the link's
        /// underline and colours onto the nested strings.
        /// </summary>
        internal override void BeforeWrite(C1RtfDocument document)
        {
            if (!RtfColor.IsTransparent(_foreColor))
            {
                document.GetColorIndex(_foreColor);
            }
            if (!RtfColor.IsTransparent(_backColor))
            {
                document.GetColorIndex(_backColor);
            }
            foreach (RtfObject obj in _content)
            {
                SetTextAttributes(obj);
            }
        }
        /// <summary>
        /// Recurses through paragraphs and collections. Only RtfString items receive attributes,
        /// and an underline of None or a transparent colour leaves the string's own value in place.
        /// </summary>
        private void SetTextAttributes(RtfObject obj)
        {
            if (obj is RtfString)
            {
                if (_underline != RtfUnderlineEnum.None)
                {
                    ((RtfString)obj).Underline = _underline;
                }
                if (!RtfColor.IsTransparent(_foreColor))
                {
                    ((RtfString)obj).ForeColor = _foreColor;
                }
                if (!RtfColor.IsTransparent(_backColor))
                {
                    ((RtfString)obj).BackColor = _backColor;
                }
                return;
            }
            if (obj is RtfParagraph)
            {
                foreach (RtfObject item in ((RtfParagraph)obj).Content)
                {
                    SetTextAttributes(item);
                }
            }
            if (obj is RtfCollection)
            {
                foreach (RtfObject child in (RtfCollection)obj)
                {
                    SetTextAttributes(child);
                }
            }
        }

        #endregion

        #region Helper functions
        /// <summary>
        /// True for URL-like links, drive paths such as "C:\x" or "C:/x", and parent-relative paths
        /// such as "..\x". Anything shorter than 3 characters is false unless it is a URL.
        /// </summary>
        internal static bool IsAbsoluteLink(string link)
        {
            // IsUrlLink returns false for null, but link.Length below throws on null.
            if (IsUrlLink(link)) return true;
            if (link.Length >= 3)
            {
                // Local path "C:[\/]..."
                if (char.IsLetter(link, 0) && link[1] == ':')
                {
                    if (link[2] == '\\' || link[2] == '/') return true;
                }
                // Relative path "..[\/]..."
                if (link[0] == '.' && link[1] == '.')
                {
                    if (link[2] == '\\' || link[2] == '/') return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Prefix checks are case-sensitive and culture-sensitive. Strings ending in "/" or ".htm",
        /// ".html", ".asp" or ".aspx" also count as URLs.
        /// </summary>
        internal static bool IsUrlLink(string link)
        {
            if (link != null && link.Length > 0)
            {
                // Url
                if (link.StartsWith("http:") ||
                    link.StartsWith("https:") ||
                    link.StartsWith("mailto:") ||
                    link.StartsWith("ftp:") ||
                    link.StartsWith("file:"))
                    return true;
                // Extensions
                if (link.EndsWith("/") ||
                    link.EndsWith(".htm") ||
                    link.EndsWith(".html") ||
                    link.EndsWith(".asp") ||
                    link.EndsWith(".aspx"))
                    return true;
            }
            return false;
        }
        #endregion
    }


    
}
