// The main section of a document: the RTF document group with its tables (fonts, colours, styles, lists), the
// summary information, the generator and the document's language, above the first section's page setup and
// content. No UWP part declares RtfInnerDocument or RtfInfo (types.tsv); written from their callers
// (ElbeLioDocument, the DOCX reader and writer, RtfObject.DocumentOwner) and from the RTF document header:
// {\rtf1\ansi\ansicpg\deff\deflang {\fonttbl}{\colortbl}{\stylesheet}{\*\listtable}{\*\listoverridetable}
// {\*\generator}{\info} \paperw\paperh\margl... then the content.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace C1.Xaml.Word.Objects
{
    /// <summary>
    /// The summary information of a document (the RTF \info group).
    /// </summary>
    internal class RtfInfo : RtfModelObject, IC1WordInfo
    {
        string _title, _subject, _author, _manager, _company, _operator, _comment;
        string[] _keywords;
        DateTime _created, _revised;

        internal RtfInfo(RtfInnerDocument owner)
            : base(owner)
        {
            Init();
        }

        void Init()
        {
            _title = _subject = _author = _manager = _company = _operator = _comment = null;
            _keywords = null;
            _created = _revised = DateTime.Now;
        }

        public string Title { get { return _title ?? ""; } set { _title = value; } }
        public string Subject { get { return _subject ?? ""; } set { _subject = value; } }
        public string Author { get { return _author ?? ""; } set { _author = value; } }
        public string Manager { get { return _manager ?? ""; } set { _manager = value; } }
        public string Company { get { return _company ?? ""; } set { _company = value; } }
        public string Operator { get { return _operator ?? ""; } set { _operator = value; } }
        public string Comment { get { return _comment ?? ""; } set { _comment = value; } }
        public string[] Keywords { get { return _keywords ?? new string[0]; } set { _keywords = value; } }
        public DateTime CreationTime { get { return _created; } set { _created = value; } }
        public DateTime RevisionTime { get { return _revised; } set { _revised = value; } }

        /// <summary>Reads the \info group: {\title ...}{\author ...}{\creatim\yr..}... up to its end.</summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            string name = null;
            var text = new StringBuilder();
            while (reader.Read(false))
            {
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                        switch (reader.Name)
                        {
                            case "creatim":
                                var created = new RtfDateTime();
                                created.Read(reader);
                                _created = created.DateTime;
                                break;
                            case "revtim":
                                var revised = new RtfDateTime();
                                revised.Read(reader);
                                _revised = revised.DateTime;
                                break;
                            default:
                                name = reader.Name;
                                text.Clear();
                                break;
                        }
                        break;
                    case RtfElementType.TextAttribute:
                    case RtfElementType.Semicolon:
                        if (name != null)
                        {
                            var value = reader.ElementType == RtfElementType.Semicolon ? ";" : reader.Value;
                            if (text.Length == 0 && value.StartsWith(" ", StringComparison.Ordinal))
                                value = value.Substring(1); // the space that ends the word
                            text.Append(value);
                            SetText(name, text.ToString());
                        }
                        break;
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        var group = (RtfGroupElement)reader.Element;
                        if (group.Closed)
                        {
                            name = null;
                            if (depth > reader.Depth)
                                return;
                        }
                        break;
                }
            }
        }

        void SetText(string name, string value)
        {
            switch (name)
            {
                case "title": _title = value; break;
                case "subject": _subject = value; break;
                case "author": _author = value; break;
                case "manager": _manager = value; break;
                case "company": _company = value; break;
                case "operator": _operator = value; break;
                case "doccomm": _comment = value; break;
                case "keywords": _keywords = value.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries); break;
            }
        }

        void WriteText(RtfWriter writer, string name, string value)
        {
            if (string.IsNullOrEmpty(value))
                return;
            writer.WriteStartGroup();
            writer.WriteName(name);
            writer.WriteText(value, true);
            writer.WriteEndGroup();
        }

        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteName("info");
            WriteText(writer, "title", Title);
            WriteText(writer, "subject", Subject);
            WriteText(writer, "author", Author);
            WriteText(writer, "manager", Manager);
            WriteText(writer, "company", Company);
            WriteText(writer, "operator", Operator);
            WriteText(writer, "keywords", string.Join(",", Keywords));
            WriteText(writer, "doccomm", Comment);
            writer.WriteStartGroup();
            writer.WriteName("creatim");
            new RtfDateTime(CreationTime).Write(writer);
            writer.WriteEndGroup();
            writer.WriteStartGroup();
            writer.WriteName("revtim");
            new RtfDateTime(RevisionTime).Write(writer);
            writer.WriteEndGroup();
            writer.WriteEndGroup();
        }





        internal override void Reset()
        {
            base.Reset();
            Init();
        }
    }

    /// <summary>
    /// The main section of a document, which holds the document's tables and summary information.
    /// </summary>
    internal class RtfInnerDocument : RtfSection
    {
        const string GeneratorName = "GrapeCity ElbeLio";

        readonly ElbeLioDocument _document;
        RtfInfo _info;
        RtfFontCollection _fonts;
        RtfColorCollection _colors;
        RtfStyleCollection _styles;
        RtfListTable _listTable;
        readonly RtfBookmarkCollection _bookmarks;
        string _generator;
        CultureInfo _culture;
        int _pageIndex;

        internal RtfInnerDocument(ElbeLioDocument document)
        {
            _document = document;
            _info = new RtfInfo(this);
            _fonts = new RtfFontCollection(this);
            _colors = new RtfColorCollection(this);
            _styles = new RtfStyleCollection(this);
            _bookmarks = new RtfBookmarkCollection();
            Init();
        }

        void Init()
        {
            _pageIndex = 1;
            _generator = GeneratorName;
        }

        public override ElbeLioDocument Document
        {
            get { return _document; }
        }

        /// <summary>Gets or sets the number of the page being filled.</summary>
        public int CurrentPageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }

        /// <summary>Gets or sets the RTF version (only 1).</summary>
        public int Version
        {
            get { return 1; }
            set
            {
                if (value != 1)
                    throw new ArgumentOutOfRangeException("value", "Only RTF version 1 is supported.");
            }
        }

        internal RtfInfo Info
        {
            get { return _info; }
        }

        internal string Generator
        {
            get { return _generator; }
            set { _generator = value; }
        }

        internal CultureInfo Culture
        {
            get { return _culture ?? CultureInfo.CurrentUICulture; }
            set { _culture = value; }
        }

        internal RtfFontCollection Fonts
        {
            get { return _fonts; }
        }

        internal RtfColorCollection Colors
        {
            get { return _colors; }
        }

        internal RtfStyleCollection Styles
        {
            get { return _styles; }
        }

        internal RtfListTable ListTable
        {
            get { return _listTable; }
            set { _listTable = value; }
        }

        internal RtfBookmarkCollection Bookmarks
        {
            get { return _bookmarks; }
        }

        /// <summary>Adds an object to the content (once).</summary>
        public override void Add(RtfObject obj)
        {
            if (!Content.Contains(obj))
                base.Add(obj);
        }

        /// <summary>Removes the content and the tables: a new document.</summary>
        public override void Clear()
        {
            base.Clear();
            _info.Reset();
            _fonts.Clear();
            _colors.Clear();
            _styles.Clear();
            _bookmarks.Clear();
            _listTable = null;
            Init();
        }

        internal override bool ReadAttribure(RtfReader reader)
        {
            if (base.ReadAttribure(reader))
                return true;
            var number = reader.Element as RtfNumberElement;
            if (number != null)
            {
                switch (reader.Name)
                {
                    case "rtf":
                    case "ansicpg":
                    case "deff":
                    case "deflangfe":
                    case "uc":
                    case "viewkind":
                    case "rsidroot":
                        return true;
                    case "deflang":
                        if (number.Number > 0)
                        {
                            var culture = ElbeLioDocument.GetCultureInfo(number.Number);
                            if (culture != null)
                                _culture = culture;
                        }
                        return true;
                }
                return false;
            }
            switch (reader.Name)
            {
                case "ansi":
                case "mac":
                case "pc":
                case "pca":
                case "nouicompat":
                    return true;
                case "fonttbl":
                    _fonts = new RtfFontCollection(this);
                    _fonts.Read(reader);
                    return true;
                case "colortbl":
                    _colors = new RtfColorCollection(this);
                    _colors.Read(reader);
                    return true;
                case "stylesheet":
                    _styles = new RtfStyleCollection(this);
                    _styles.Read(reader);
                    return true;
                case "listtable":
                    _listTable = new RtfListTable(this);
                    _listTable.Read(reader);
                    return true;
                case "info":
                    _info = new RtfInfo(this);
                    _info.Read(reader);
                    return true;
                case "generator":
                    var text = new StringBuilder();
                    int depth = reader.Depth;
                    while (reader.Read(false))
                    {
                        if (reader.ElementType == RtfElementType.TextAttribute)
                            text.Append(reader.Value);
                        else if (reader.IsClosedGroup && depth > reader.Depth)
                            break;
                    }
                    _generator = text.ToString().Trim(' ', ';');
                    return true;
            }
            return false;
        }

        /// <summary>Writes the document group: the header with the tables, then the page setup and the content.</summary>
        internal override void Write(RtfWriter writer)
        {
            writer.WriteStartGroup();
            writer.WriteNumber("rtf", 1);
            writer.WriteName("ansi");
            writer.WriteNumber("ansicpg", 1252);
            writer.WriteNumber("deff", 0);
            writer.WriteName("nouicompat");
            writer.WriteNumber("deflang", Culture.TextInfo.LCID);
            _fonts.Write(writer);
            _colors.Write(writer);
            _styles.Write(writer);
            if (_listTable != null)
                _listTable.Write(writer);
            writer.WriteStartSpecificGroup();
            writer.WriteName("generator");
            writer.WriteText(_generator, true);
            writer.WriteSemicolon();
            writer.WriteEndGroup();
            _info.Write(writer);
            var size = PageSize;
            writer.WriteNumber("paperw", (float)size.Width);
            writer.WriteNumber("paperh", (float)size.Height);
            writer.WriteNumber("margl", LeftMargin);
            writer.WriteNumber("margr", RightMargin);
            writer.WriteNumber("margt", TopMargin);
            writer.WriteNumber("margb", BottomMargin);
            WriteSectionFormat(writer);
            writer.WriteSpace();
            Content.Write(writer);
            writer.WriteEndGroup();
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            _styles.BeforeWrite(document);
            base.BeforeWrite(document);
        }

        internal override void Reset()
        {
            base.Reset();
            Clear();
        }

        /// <summary>Where a reader meets a word that nothing reads: the word is passed over.</summary>
        internal static void RtfFormat(RtfReader reader)
        {
        }
    }
}
