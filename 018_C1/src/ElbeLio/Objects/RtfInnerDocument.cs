using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Globalization;
using System.IO;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
{
#else
namespace C1.ElbeLio.Objects
{
#endif
    /// <summary>
    /// Holds the document-properties group; string getters never return null and Keywords never
    /// returns a null array.
    /// </summary>
    internal class RtfInfo : RtfObject, IC1WordInfo
    {
        // Fields
        private string _title;
        private string _author;
        private string _operator;
        private DateTime _create;
        private DateTime _revision;
        private string _subject;
        private string[] _keywords;
        private string _company;
        private string _manager;
        private string _comment;
        private int _version;

        internal RtfInfo(RtfInnerDocument owner)
            : base(owner)
        {
            Init();
        }

        private void Init()
        {
            // Defaults are restored by Reset, so a reset info object gets a fresh creation and
            // revision time.
            _title = "Unknown";
            _author = _operator = "ElbeLio";
            // Creation and revision times both start at the moment of construction or reset.
            _create = _revision = DateTime.Now;
        }

        [DefaultValue("Unknown")]
        public string Title
        {
            get
            {
                return (_title != null) ? _title : "";
            }
            set
            {
                _title = value;
            }
        }
        [DefaultValue("ElbeLio")]
        public string Author
        {
            get
            {
                return (_author != null) ? _author : "";
            }
            set
            {
                _author = value;
            }
        }
        [DefaultValue("ElbeLio")]
        public string Operator
        {
            get
            {
                return (_operator != null) ? _operator : "";
            }
            set
            {
                _operator = value;
            }
        }
        public DateTime CreationTime
        {
            get
            {
                return _create;
            }
            set
            {
                _create = value;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime RevisionTime
        {
            get
            {
                return _revision;
            }
            set
            {
                _revision = value;
            }
        }
        [DefaultValue("")]
        public string Subject
        {
            get
            {
                return (_subject != null) ? _subject : "";
            }
            set
            {
                _subject = value;
            }
        }
        public string[] Keywords
        {
            get
            {
                return (_keywords != null) ? _keywords : new string[0];
            }
            set
            {
                _keywords = value;
            }
        }
        [DefaultValue("")]
        public string Company
        {
            get
            {
                return (_company != null) ? _company : "";
            }
            set
            {
                _company = value;
            }
        }
        [DefaultValue("")]
        public string Manager
        {
            get
            {
                return (_manager != null) ? _manager : "";
            }
            set
            {
                _manager = value;
            }
        }
        [DefaultValue("")]
        public string Comment
        {
            get
            {
                return (_comment != null) ? _comment : "";
            }
            set
            {
                _comment = value;
            }
        }
        [DefaultValue(0)]
        public int Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        internal override void Read(RtfReader reader)
        {
            string attribute = "";
            // The depth at entry marks the enclosing group; the loop ends when a group closes
            // above that depth.
            int depth = reader.Depth;

            while (reader.Read())
            {
                RtfElementType type = reader.ElementType;

                switch (type)
                {
                    case RtfElementType.NameAttribure:
                        RtfNameElement name = (RtfNameElement)reader.Element;
                        string n = name.Name;
                        switch (n)
                        {
                            // Date groups are read directly; any other control word is remembered
                            // as the name for the text that follows it.
                            case "creatim":

                                RtfDateTime create = new RtfDateTime();
                                create.Read(reader);
                                _create = create.DateTime;
                                break;

                            case "revtim":

                                RtfDateTime revision = new RtfDateTime();
                                revision.Read(reader);
                                _revision = revision.DateTime;
                                break;

                            // The remembered name stays in effect until the next control word, so
                            // text without a preceding known name is ignored.
                            default:
                                attribute = name.Name;
                                break;
                        }
                        break;

                    case RtfElementType.TextAttribute:

                        RtfTextElement text = (RtfTextElement)reader.Element;
                        switch (attribute)
                        {
                            case "title":
                                _title = text.Text;
                                break;
                            case "author":
                                _author = text.Text;
                                break;
                            case "operator":
                                _operator = text.Text;
                                break;
                            case "subject":
                                _subject = text.Text;
                                break;

                            case "keywords":
                                // Keywords are split on both commas and semicolons; empty entries
                                // are kept, so "a,,b" yields three entries.
                                _keywords = text.Text.Split(new char[] { ',', ';' });
                                break;

                            case "company":
                                _company = text.Text;
                                break;

                            case "manager":
                                _manager = text.Text;
                                break;

                            case "doccomm":
                                _comment = text.Text;
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:
                        RtfNumberElement number = (RtfNumberElement)reader.Element;
                        // The number's name is taken from the reader rather than from the element.
                        n = reader.Name;
                        if (n == "version")
                            _version = number.Number;

                        break;

                    case RtfElementType.OrdinaryGroup:
                        RtfGroupElement group = (RtfGroupElement)reader.Element;
                        // Only a closing group below the starting depth ends this info group;
                        // nested groups are passed through.
                        if (depth > reader.Depth)
                        {
                            if (group.Clossed)
                                return;
                        }
                        ElbeLioDocument.RtfTest(depth <= reader.Depth);
                        break;

                    case RtfElementType.SpecificGroup:
                        bool closs = ((RtfGroupElement)reader.Element).Clossed;
                        break;

                    case RtfElementType.NewLine:
                        break;
                    case RtfElementType.Semicolon:
                        break;
                }
            }
        }

        internal override void Write(RtfWriter writer)
        {
            // About Group
            writer.WriteStartGroup();

            /// <*1*>   Document Information Group
            writer.WriteName("info");

            // Empty text properties are omitted entirely, while both dates are always written.
            if (Title.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("title");
                writer.WriteText(Title, true);
                writer.WriteEndGroup();
            }

            if (Author.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("author");
                writer.WriteText(Author, true);
                writer.WriteEndGroup();
            }

            if (Operator.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("operator");
                writer.WriteText(Operator, true);
                writer.WriteEndGroup();
            }

            writer.WriteStartGroup();
            writer.WriteName("creatim");

            new RtfDateTime(CreationTime).Write(writer);

            writer.WriteEndGroup();

            writer.WriteStartGroup();
            writer.WriteName("revtim");

            new RtfDateTime(RevisionTime).Write(writer);

            writer.WriteEndGroup();

            if (Subject.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("subject");
                writer.WriteText(Subject, true);
                writer.WriteEndGroup();
            }

            if (Keywords.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("keywords");

                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < Keywords.Length; i++)
                {
                    string str = Keywords[i];

                    // Blank or null keywords are skipped and the rest are trimmed.
                    if (str == null || str.Trim().Length == 0)
                        continue;

                    // The comma check uses the array index, so a blank first keyword still puts a
                    // comma before the next kept one.
                    if (i > 0)
                        sb.Append(',');

                    sb.Append(str.Trim());
                }

                writer.WriteText(sb.ToString(), true);
                writer.WriteEndGroup();
            }

            // A zero version is not written.
            if (Version != 0)
            {
                writer.WriteStartGroup();
                writer.WriteNumber("version", Version);
                writer.WriteEndGroup();
            }

            if (Company.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("company");
                writer.WriteText(Company, true);
                writer.WriteEndGroup();
            }

            if (Manager.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("manager");
                writer.WriteText(Manager, true);
                writer.WriteEndGroup();
            }

            if (Comment.Length > 0)
            {
                writer.WriteStartGroup();
                writer.WriteName("doccomm");
                writer.WriteText(Comment, true);
                writer.WriteEndGroup();
            }

            writer.WriteEndGroup(); // End of Document Information Group
        }

        /// <summary>
        /// Only title, author, dates and company are read from XML; other properties keep their
        /// current values.
        /// </summary>
        internal override void Read(XmlReader reader)
        {
            while (reader.Read())
            {
                XmlNodeType type = reader.NodeType;

                if (type == XmlNodeType.Element)
                {
                    string name = reader.Name;

                    switch (name)
                    {
                        case "Title":
                            _title = ReadElementText(reader);
                            break;
                        case "Author":
                            _author = ReadElementText(reader);
                            break;
                        case "Created":
                            RtfDateTime create = new RtfDateTime();
                            create.Read(reader);
                            _create = create.DateTime;
                            break;
                        case "LastSaved":

                            RtfDateTime revision = new RtfDateTime();
                            revision.Read(reader);
                            _revision = revision.DateTime;
                            break;
                        case "Company":

                            _company = ReadElementText(reader);
                            break;
                    }
                }
            }
        }

        private static string ReadElementText(XmlReader reader)
        {
            if (reader.IsEmptyElement)
                return "";

            reader.Read();
            return reader.ReadContentAsString();
        }

        internal override void Write(XmlWriter writer)
        {
            string ns = "urn:schemas-microsoft-com:office:office";

            writer.WriteStartElement("o", "DocumentProperties", ns);

            if (Title != null && Title.Length > 0)
            {
                writer.WriteStartElement("o", "Title", ns);
                writer.WriteString(Title);
                writer.WriteEndElement();
            }

            if (Author != null && Author.Length > 0)
            {
                writer.WriteStartElement("o", "Author", ns);
                writer.WriteString(Author);
                writer.WriteEndElement();

                // The author is written both as the author and as the last author.
                writer.WriteStartElement("o", "LastAuthor", ns);
                writer.WriteString(Author);
                writer.WriteEndElement();
            }

            writer.WriteStartElement("o", "Created", ns);

            new RtfDateTime(CreationTime).Write(writer);

            writer.WriteEndElement();


            writer.WriteStartElement("o", "LastSaved", ns);

            new RtfDateTime(RevisionTime).Write(writer);

            writer.WriteEndElement();

            if (Company != null && Company.Length > 0)
            {
                writer.WriteStartElement("o", "Company", ns);
                writer.WriteString(Company);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }

        internal override void Reset()
        {
            base.Reset();

            Init();
        }
    }

    internal class RtfInnerDocument : RtfSection
    {
        #region const of RtfInnerDocument
        const string GeneratorName = "GrapeCity ElbeLio";
        #endregion

        #region ** fields

        private RtfInfo _info;
        private string _generator;
        RtfListTable _listTable;

        RtfFontCollection _fonts;
        RtfColorCollection _colors;
        RtfStyleCollection _styles;

        int _stiMax;
        bool _lockedDef;

        List<int> _tableIds;
        int _rootId;

        internal RtfBookmarkCollection _bookmarks;

        int _langId;
        int _codePage;
        CultureInfo _culture;

        int _pageIndex;

        ElbeLioDocument _document;
        #endregion

        #region ** implementation

        internal RtfInnerDocument(ElbeLioDocument document)
        {
            _document = document;

            _tableIds = new List<int>();
            _info = new RtfInfo(this);

            _fonts = new RtfFontCollection(this);
            _colors = new RtfColorCollection(this);
            _styles = new RtfStyleCollection(this);

            _bookmarks = new RtfBookmarkCollection();

            Init();
        }


        private void Init()
        {
            _langId = 1033;
            _pageIndex = 1;

            _generator = GeneratorName;
        }

        public int CurrentPageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }

        public int Version
        {
            get
            {
                return 1;
            }
            set
            {
                // Only version 1 is supported; setting a higher value throws, and lower values are
                // silently ignored.
                if (value > 1)
                    throw new ArgumentOutOfRangeException("Not support version.");
            }
        }

        public int CodePage
        {
            get
            {
                return _codePage;
            }
            set
            {
                _codePage = value;
            }
        }

        internal RtfListTable ListTable
        {
            get
            {
                return _listTable;
            }
            set
            {
                _listTable = value;
            }
        }

        internal RtfFontCollection Fonts
        {
            get
            {
                return _fonts;
            }
        }

        internal RtfColorCollection Colors
        {
            get
            {
                return _colors;
            }
        }

        internal RtfStyleCollection Styles
        {
            get
            {
                return _styles;
            }
        }

        internal RtfBookmarkCollection Bookmarks
        {
            get
            {
                return _bookmarks;
            }
        }

        internal RtfInfo Info
        {
            get
            {
                return _info;
            }
        }

        internal string Generator
        {
            get
            {
                return _generator;
            }
            set
            {
                _generator = value;
            }
        }

        internal CultureInfo Culture
        {
            get
            {
                // With no culture read from \deflang, the current UI culture stands in.
                if (_culture == null)
                    return CultureInfo.CurrentUICulture;

                return _culture;
            }
            set
            {
                _culture = value;
            }
        }

        internal int[] TableIds
        {
            get
            {
                // A copy is returned, so changes to the array do not affect the stored ids.
                return _tableIds.ToArray();
            }
            set
            {
                // A null assignment clears all ids.
                _tableIds.Clear();

                if (value != null)
                    _tableIds.AddRange(value);
            }
        }

        internal int StiMax
        {
            get
            {
                return _stiMax;

            }
            set
            {
                _stiMax = value;
            }
        }

        internal bool LockedDefines
        {
            get
            {
                return _lockedDef;
            }
            set
            {
                _lockedDef = value;
            }
        }

        public override void Add(RtfObject obj)
        {
            // Every object added while the owning document is on a new page advances the page
            // counter, even if that object is already present and not added again.
            if (Document.NewPage)
                _pageIndex++;

            // The same object is never added twice.
            if (Contains(obj) == false)
                base.Add(obj);
        }
        #endregion

        #region Reader and Writer

        internal override bool ReadAttribure(RtfReader reader)
        {
            // The section base class gets first chance at each attribute; only what it rejects is
            // handled here.
            if (base.ReadAttribure(reader))
                return true;

            RtfElementType type = reader.ElementType;

            switch (type)
            {
                case RtfElementType.NameAttribure:
                    RtfNameElement name = (RtfNameElement)reader.Element;

                    switch (reader.Name)
                    {
                        case "ansi":
                            break;
                        case "fonttbl":

                            _fonts = new RtfFontCollection(this);
                            _fonts.Read(reader);
                            break;

                        case "colortbl":

                            _colors = new RtfColorCollection(this);
                            _colors.Read(reader);
                            break;

                        case "stylesheet":

                            _styles = new RtfStyleCollection(this);
                            _styles.Read(reader);
                            break;

                        case "listtable":

                            _listTable = new RtfListTable(this);
                            _listTable.Read(reader);
                            break;

                        case "listoverridetable":

                            // Overrides are only read when a list table was read earlier in the
                            // stream; otherwise the group's content is left for the caller's loop.
                            if (_listTable == null)
                                break;

                            _listTable.Override.Read(reader);
                            break;

                        case "latentstyles":

                            // Reads flat attributes inside the latent styles group until the first
                            // element that is neither a known name nor space.
                            while (reader.Read())
                            {
                                if (reader.Name == "latentstyles")
                                    continue;

                                if (reader.Name == "lsdstimax")
                                {
                                    _stiMax = ((RtfNumberElement)reader.Element).Number;
                                    continue;
                                }

                                if (reader.Name == "lsdlockeddef")
                                {
                                    // Any nonzero \lsdlockeddef value counts as locked.
                                    _lockedDef = ((RtfNumberElement)reader.Element).Number == 0 ? false : true;
                                    continue;
                                }

                                if (reader.IsSpace == false)
                                    break;
                            }

                            break;

                        case "rsidtbl":

                            // Collects every \rsid number in order; ids are appended to any
                            // already present, so Reset or TableIds must clear the list before a
                            // second read.
                            while (reader.Read())
                            {
                                if (reader.Name == "rsidtbl")
                                    continue;

                                if (reader.Name == "rsid")
                                {
                                    _tableIds.Add(((RtfNumberElement)reader.Element).Number);
                                    continue;
                                }
                                if (reader.IsSpace == false)
                                    break;
                            }
                            break;

                        case "info":
                            _info = new RtfInfo(this);
                            _info.Read(reader);
                            break;
                        case "generator":
                            ElbeLioDocument.RtfTest(reader.Read());
                            // The generator text is taken from the next element with spaces and
                            // semicolons trimmed from both ends, for example " ElbeLio;" becomes
                            // "ElbeLio".
                            _generator = reader.Value.Trim(new char[] { ' ', ';' });
                            ElbeLioDocument.RtfTest(reader.Read());
                            // If the element after the text is not the terminating semicolon, it
                            // is pushed back so the caller's loop still sees it.
                            if (reader.ElementType != RtfElementType.Semicolon)
                                reader.Repeat();
                            break;
                        default:
                            // Returning false tells the caller this name is not a document-level
                            // attribute.
                            return false;
                    }
                    break;

                case RtfElementType.NumberAttribure:

                    RtfNumberElement number = (RtfNumberElement)reader.Element;

                    switch (reader.Name)
                    {
                        case "rtf":
                            break;
                        case "uc":
                            break;
                        case "deff":
                            break;
                        case "deflangfe":
                            break;
                        case "ansicpg":
                            _codePage = number.Number;
                            break;
                        case "deflang":
                            _langId = number.Number;
                            // A zero language id leaves the culture unset, so Culture falls back
                            // to the current UI culture.
                            if (_langId > 0)
                                _culture = new CultureInfo(_langId);
                            break;
                        case "rsidroot":
                            _rootId = number.Number;
                            break;
                        default:
                            return false;
                    }
                    break;
            }
            // Both recognised attributes and element types that are not names or numbers are
            // reported as handled.
            return true;
        }

        internal override void Write(RtfWriter writer)
        {
            // About Group
            writer.WriteStartGroup();

            /// <*1*>   The version must be flagged.
            writer.WriteNumber("rtf", 1);

            /// <*2*>   A ninth-bit character subset.
            // THREADING: always write "\ansi" of input ANSI RTF document into output ANSI RTF document .
            writer.WriteName("ansi");

            // THREADING: always write the matching ANSI code page of current culture.
            writer.WriteNumber("ansicpg", CultureInfo.CurrentCulture.TextInfo.ANSICodePage);

            writer.WriteNumber("deff", 0);

            /// <*3*>   Disable RTF Reader 1.0 for MS Word compatibility.
            writer.WriteName("nouicompat");

            // THREADING: always write the Language Identifier of the current culture.
            CultureInfo culture = Document.CurrentCulture;
            writer.WriteNumber("deflang", culture.TextInfo.LCID);
            writer.WriteNumber("deflangfe", culture.TextInfo.LCID);

            /// <*4*>   Font Table
            _fonts.Write(writer);


            /// <*5*>   Color Table
            _colors.Write(writer);

            /// <*6*>   Style Sheet
            _styles.Write(writer);

            /// <*7*>   Latent Style Exceptions

            if (_stiMax > 0)
            {
                writer.WriteStartSpecificGroup();

                writer.WriteName("latentstyles");
                writer.WriteNumber("lsdstimax", _stiMax);
                writer.WriteNumber("lsdlockeddef", _lockedDef ? 1 : 0);

                writer.WriteEndGroup();
            }


            /// <*8*>   Revision table, there are used to specified which revision the every paragraph is mey.
            if (_tableIds.Count > 0)
            {
                writer.WriteStartSpecificGroup();
                writer.WriteName("rsidtbl");
                writer.WriteSpace();

                foreach (int id in _tableIds)
                    writer.WriteNumber("rsid", id);

                writer.WriteEndGroup();
            }


            /// <*9*>   List Table 
            if (_listTable != null)
            {
                _listTable.Write(writer);
                _listTable.Override.Write(writer);
            }


            /// <*10*>  RTF Generate identifier
            writer.WriteStartSpecificGroup();
            writer.WriteName("generator");
            writer.WriteText(_generator, true);
            writer.WriteSemicolon();
            writer.WriteEndGroup();


            /// <*11*>  Document Information Group
            _info.Write(writer);

            // Write regtangle info.
            writer.WriteNumber("paperw", PageSize.Width > 1580f ? 1580f : PageSize.Width);
            // Both paper dimensions are clamped to 1580 before writing, so a larger page size is
            // written as 1580 in that dimension and never fails; margins are written unclamped.
            writer.WriteNumber("paperh", PageSize.Height > 1580f ? 1580f : PageSize.Height);
            writer.WriteNumber("margl", LeftMargin);
            writer.WriteNumber("margr", RightMargin);
            writer.WriteNumber("margt", TopMargin);
            writer.WriteNumber("margb", BottomMargin);


            // A space separates the last control word from the section content.
            writer.WriteSpace();

            base.Write(writer);

            writer.WriteEndGroup(); // End of RTF Document Group
        }

        internal override void Read(XmlReader reader)
        {
            while (reader.Read())
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:

                        // Each element and each of its attributes is passed to the trace
                        // formatter; nothing is stored from the XML.
                        XmlFormat(reader);

                        while (reader.MoveToNextAttribute())
                        {
                            XmlFormat(reader);
                        }

                        break;

                    default:

                        XmlFormat(reader);
                        break;
                }
            }
        }

        internal override void Write(XmlWriter writer)
        {
            string newLine = Environment.NewLine;

            // The XML declaration is written as standalone, followed by the processing instruction
            // that lets the file open as a Word document.
            writer.WriteStartDocument(true);

            writer.WriteWhitespace(newLine);
            writer.WriteProcessingInstruction("mso-application", "progid=\"Word.Document\"");
            writer.WriteWhitespace(newLine);


            string ns__w = "http://schemas.microsoft.com/office/word/2003/wordml";
            writer.WriteStartElement("w", "wordDocument", ns__w);

            string ns_xmlns = "http://www.w3.org/2000/xmlns/";
            string ns__wx = "http://schemas.microsoft.com/office/word/2003/auxHint";


            // Namespace declarations are written on the root element, so child elements reuse
            // these prefixes instead of redeclaring them.
            writer.WriteAttributeString("xmlns", "w", ns_xmlns, "http://schemas.microsoft.com/office/word/2003/wordml");
            writer.WriteAttributeString("xmlns", "v", ns_xmlns, "urn:schemas-microsoft-com:vml");
            writer.WriteAttributeString("xmlns", "w10", ns_xmlns, "urn:schemas-microsoft-com:office:word");
            writer.WriteAttributeString("xmlns", "s1", ns_xmlns, "http://schemas.microsoft.com/schemaLibrary/2003/core");
            writer.WriteAttributeString("xmlns", "aml", ns_xmlns, "http://schemas.microsoft.com/aml/2001/core");
            writer.WriteAttributeString("xmlns", "wx", ns_xmlns, ns__wx);
            writer.WriteAttributeString("xmlns", "o", ns_xmlns, "urn:schemas-microsoft-com:office:office");
            writer.WriteAttributeString("xmlns", "dt", ns_xmlns, "uuid:C2F41010-65B3-11d1-A29F-00AA00C14882");

            writer.WriteAttributeString("w", "macrosPresent", ns__w, "no");
            writer.WriteAttributeString("w", "embeddedObjPresent", ns__w, "no");
            writer.WriteAttributeString("w", "ocxPresent", ns__w, "no");

            // Whitespace in the text is preserved throughout the document body.
            writer.WriteAttributeString("xml", "space", "http://www.w3.org/XML/1998/namespace", "preserve");


            // Document properties and fonts must precede the body element in the output.
            _info.Write(writer);


            _fonts.Write(writer);


            writer.WriteStartElement("w", "body", ns__w);

            writer.WriteStartElement("wx", "sect", ns__wx);

            base.Write(writer);

            // An empty section properties element closes the section before the closing tags of
            // the sect, body and root elements.
            writer.WriteStartElement("w", "sectPr", ns__w);
            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndElement();

            writer.WriteEndDocument();
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
            base.Write(writer);
        }

        public override void Clear()
        {
            base.Clear();
            // Clearing also resets the tables, info and page counter to their initial state.
            Reset();
        }

        #endregion
        public override ElbeLioDocument Document
        {
            get {
                return _document;
            }
        }

        #region implementation IC1WordReader

        public void Read(BinaryReader br)
        {

        }
        #endregion
        internal override void Reset()
        {
            base.Reset();

            _tableIds.Clear();

            // The info object is reset in place, so references to it stay valid.
            _info.Reset();

            _fonts.Clear();
            _colors.Clear();
            _styles.Clear();

            _bookmarks.Clear();

            Init();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            // Styles are prepared before the section content, so font and color registration from
            // styles comes first.
            Styles.BeforeWrite(document);

            base.BeforeWrite(document);

            // A document with no fonts gets a 12-point Times New Roman font, so the font table
            // written later is never empty.
            if (_fonts.Count == 0)
            {
                Font serif = new Font("Times New Roman", 12);
                document.SetFont(serif, true);
            }
        }

        #region  For Debugging
        internal static void RtfFormat(RtfReader reader)
        {
        }

        /// <summary>
        /// Builds a one-line trace of the node: depth dashes, node type, name, prefix, namespace
        /// (omitted for the main WordprocessingML namespace) and value; the built line is not
        /// returned or written anywhere.
        /// </summary>
        internal static void XmlFormat(XmlReader reader)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < reader.Depth; i++)
                sb.Append("-- ");

            sb.Append(reader.NodeType.ToString());
            sb.Append('|').Append(reader.Name);
            sb.Append('|').Append(reader.Prefix).Append('|');

            string ns__wordH = "http://schemas.microsoft.com/office/word/2003/wordml";
            string ns = reader.NamespaceURI;

            if (ns.Equals(ns__wordH) == false)
                sb.Append(ns);

            sb.Append('|').Append(reader.Value);
        }
        #endregion  For Debugging

    }

    internal class RtfListTable : RtfCollection
    {
        RtfListOverrideTable _overrideTable;

        internal RtfListTable(RtfInnerDocument owner)
            : base(owner)
        {
            // New list tables are hybrid by default.
            IsHybrid = true;
        }

        public RtfListOverrideTable Override
        {
            get
            {
                // The override table is created lazily with one default override entry, so Write
                // can always emit an override table after the list table, even if none was read.
                if (_overrideTable == null)
                {
                    _overrideTable = new RtfListOverrideTable(this);
                    // This seed entry exists before any \listoverridetable group is read, so
                    // reading appends to a table that already holds one override.
                    _overrideTable.Add(new RtfListOverride(_overrideTable));
                }

                return _overrideTable;
            }
        }

        public bool IsHybrid
        {
            get;
            set;
        }
#if WINDOWS_UWP || ELBELIO

        /// <summary>
        /// The templates the DOCX numbering part writes (numbered from 1 where they have no number yet) and, by list
        /// id, the template each list uses.
        /// </summary>
        internal ICollection<RtfListTemplate> GetActual(out SortedDictionary<int, RtfListTemplate> overrides)
        {
            overrides = new SortedDictionary<int, RtfListTemplate>();
            var templates = new List<RtfListTemplate>();
            int next = 1;
            foreach (RtfObject obj in List)
            {
                var template = obj as RtfListTemplate;
                if (template == null)
                    continue;
                if (template.NumId < 0)
                    template.NumId = next;
                next = Math.Max(next, template.NumId + 1);
                templates.Add(template);
                int listId = template.ListId > 0 ? template.ListId : template.Id;
                if (listId > 0 && !overrides.ContainsKey(listId))
                {
                    template.ListId = listId;
                    overrides.Add(listId, template);
                }
            }
            return templates;
        }
#endif

        #region Reader and Writer

        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;

            while (reader.Read())
            {
                RtfElementType type = reader.ElementType;
                switch (type)
                {
                    case RtfElementType.NameAttribure:

                        RtfNameElement name = (RtfNameElement)reader.Element;

                        string n = reader.Name;
                        switch (n)
                        {
                            case "list":

                                RtfListTemplate template = new RtfListTemplate(this);
                                template.Read(reader);
                                this.Add(template);
                                break;
                            case "ftnsep":
                                // Ignored.
                                RtfContent.GroupIgnore(reader);
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:

                        RtfNumberElement number = (RtfNumberElement)reader.Element;

                        switch (reader.Name)
                        {
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:

                        RtfGroupElement group = (RtfGroupElement)reader.Element;
                        if (depth > reader.Depth)
                        {
                            if (group.Clossed)
                                return;
                        }
                        ElbeLioDocument.RtfTest(depth <= reader.Depth);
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

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartSpecificGroup();
            writer.WriteName("listtable");

            foreach (RtfListTemplate template in this)
            {
                template.Write(writer);
            }

            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }
        #endregion Reader and Writer

        public new IRtfList this[int index]
        {
            get
            {
                return (IRtfList)base[index];
            }
            set
            {
                base[index] = (RtfObject)value;
            }
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            return null;
        }

        internal override bool OnValidate(RtfObject value)
        {
            // Only list objects are accepted; anything else throws.
            if (!(value is IRtfList))
                throw (new ArgumentException("Collection for only RtfFont objects."));
            return base.OnValidate(value);
        }
    }

    internal class RtfListTemplate : RtfCollection, IRtfList
    {
        private int _levels;

        internal RtfListTemplate(RtfListTable owner) : base(owner)
        {
            Init();
        }

        private void Init()
        {
            // -1 marks an id that has not been assigned yet; Reset restores it.
            NumId = -1;
            ListId = -1;
        }

        public int Id
        {
            get;
            internal set;
        }

        public int TemplateId
        {
            get;
            internal set;
        }

        public int LevelCount
        {
            get
            {
                // Levels are clamped to the range 0 to 9 on read, so a \listsimple value outside
                // that range set by a reader still yields a usable count.
                return Math.Max(0, Math.Min(_levels, 9));
            }
            set
            {
                _levels = value;
            }
        }

        internal int NumId
        {
            get;
            set;
        }

        internal int ListId
        {
            get;
            set;
        }
#if WINDOWS_UWP || ELBELIO

        RtfListType? _listType;

        /// <summary>Gets or sets the number format of the list (while none was set, its first level's).</summary>
        public RtfListType ListType
        {
            get { return _listType ?? (Count > 0 ? ((RtfListLevel)List[0]).ListType : RtfListType.ArabicNumeral); }
            set { _listType = value; }
        }
#endif

        #region Reader and Writer

        /// <summary>
        /// Reads one list group: its levels, id values and level count, stopping when the group
        /// closes above the starting depth.
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;

            while (reader.Read())
            {
                RtfElementType type = reader.ElementType;
                switch (type)
                {
                    case RtfElementType.NameAttribure:

                        RtfNameElement name = (RtfNameElement)reader.Element;

                        string n = reader.Name;
                        switch (n)
                        {
                            case "listlevel":
                                RtfListLevel level = new RtfListLevel(this);
                                level.Read(reader);
                                Add(level);
                                break;
                            case "listhybrid":
                                // A hybrid list is marked by a level count of zero, which Write
                                // maps back to \listhybrid.
                                LevelCount = 0;
                                break;
                            case "listname":
                                RtfContent.GroupIgnore(reader);
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.NumberAttribure:

                        RtfNumberElement number = (RtfNumberElement)reader.Element;

                        n = reader.Name;
                        switch (n)
                        {
                            case "listid":
                                Id = number.Number;
                                break;
                            case "listtemplateid":
                                TemplateId = number.Number;
                                break;
                            case "listsimple":
                                LevelCount = number.Number;
                                break;
                            default:
                                RtfInnerDocument.RtfFormat(reader);
                                break;
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:

                        RtfGroupElement group = (RtfGroupElement)reader.Element;
                        if (depth > reader.Depth)
                        {
                            if (group.Clossed)
                                return;
                        }
                        ElbeLioDocument.RtfTest(depth <= reader.Depth);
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

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("list");

            // The template id is written from TemplateId, and \listid from Id after the levels.
            writer.WriteNumber("listtemplateid", TemplateId);
            // Only counts from 1 to 8 are written as \listsimple; zero, nine and anything the
            // getter clamps to those bounds fall back to \listhybrid.
            if (LevelCount > 0 && LevelCount < 9)
                writer.WriteNumber("listsimple", LevelCount);
            else
                writer.WriteName("listhybrid");

            foreach (RtfListLevel level in this)
            {
                level.Write(writer);
            }

            writer.WriteNumber("listid", Id);

            writer.WriteEndGroup();
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
        }

        internal override void Read(TextReader reader)
        {
        }

        internal override void Write(TextWriter writer)
        {
        }
        #endregion Reader and Writer

        public new RtfListLevel this[int index]
        {
            get
            {
                return (RtfListLevel)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// Cloning requires a list table as the new owner and copies each level as a clone.
        /// </summary>
        public override RtfCollection Clone(RtfObject owner)
        {
            if (owner is RtfListTable == false)
                throw (new FormatException("The owner is Word/RTF list table only."));


            RtfListTemplate sheet = new RtfListTemplate((RtfListTable)owner);

            for (int i = 0; i < Count; i++)
            {
                RtfListLevel item = (RtfListLevel)this[i].Clone();

                sheet.Add(item);
            }

            return sheet;
        }

        internal override bool OnValidate(RtfObject value)
        {
            // Only list levels are accepted; anything else throws.
            if (!(value is RtfListLevel))
                throw (new ArgumentException("Collection for only RtfFont objects."));
            return base.OnValidate(value);
        }

        internal override void Reset()
        {
            base.Reset();

            Init();
        }
    }
}
