// A section of a document (page size, margins, header and footer distances, columns, page borders, the break
// that starts it) with its content, header and footer; the main section of a document is RtfInnerDocument.
// No UWP part declares them (types.tsv); written from their callers (ElbeLioDocument's page properties and Add,
// the DOCX reader and writer's sectPr, RtfObject's owner walks) and from the RTF section words: \sectd,
// \pgwsxn/\pghsxn, \marglsxn..., \headery/\footery, \cols/\colsx/\colw/\colsr, \sbknone/\sbkodd/\sbkeven,
// \pgbrdrt..., the {\header} and {\footer} groups and \sect, which ends a section. Lengths are in points (twips
// / 20 in the file).
using System;
using System.Collections;
using System.IO;
using System.Xml;
using Windows.Foundation;

namespace C1.Xaml.Word.Objects
{
    /// <summary>
    /// A section of a document: its page setup, header, footer and content.
    /// </summary>
    public class RtfSection : RtfBorderObject, IRtfContent, IEnumerable, IDocumentContent, IContent, IRtfTocField
    {
        Size _pageSize;
        float _leftMargin, _rightMargin, _topMargin, _bottomMargin;
        float _headerY, _footerY, _columnsX;
        RtfHeader _header;
        RtfFooter _footer;
        RtfColumnCollection _columns;
        RtfInnerContent _content;
        RtfSectionBreak _sectionBreak;

        /// <summary>
        /// Initializes a new section with the A4 page size.
        /// </summary>
        public RtfSection()
        {
            Init(RtfPageSize.A4);
        }

        internal RtfSection(RtfObject owner)
            : base(owner)
        {
            var section = owner as RtfSection;
            Init(section != null ? section.PageSize : RtfPageSize.A4);
        }

        void Init(Size pageSize)
        {
            _header = new RtfHeader(this);
            _footer = new RtfFooter(this);
            _columns = new RtfColumnCollection(this);
            _content = new RtfInnerContent(this);
            InitPage(pageSize);
        }

        void InitPage(Size pageSize)
        {
            _pageSize = pageSize;
            // Word's defaults: 1.25" left and right, 1" top and bottom, header and footer at 0.5"
            _leftMargin = _rightMargin = 90;
            _topMargin = _bottomMargin = 72;
            _headerY = _footerY = 36;
            _columnsX = 36;
            _sectionBreak = RtfSectionBreak.Default;
        }

        #region ** page setup

        /// <summary>Gets or sets the page size in points.</summary>
        public Size PageSize
        {
            get { return _pageSize.IsEmpty || _pageSize.Width <= 0 || _pageSize.Height <= 0 ? RtfPageSize.A4 : _pageSize; }
            set { _pageSize = value; }
        }

        public float LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }

        public float RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }

        public float TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }

        public float BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }

        /// <summary>Gets or sets the distance of the header from the top of the page.</summary>
        public float HeaderY
        {
            get { return _headerY; }
            set { _headerY = value; }
        }

        /// <summary>Gets or sets the distance of the footer from the bottom of the page.</summary>
        public float FooterY
        {
            get { return _footerY; }
            set { _footerY = value; }
        }

        /// <summary>Gets or sets the space between columns.</summary>
        public float ColumnsX
        {
            get { return _columnsX; }
            set { _columnsX = value; }
        }

        /// <summary>Gets the section's columns (none: one column over the page's width).</summary>
        public RtfColumnCollection Columns
        {
            get { return _columns; }
        }

        /// <summary>Gets or sets the break that starts the section.</summary>
        public RtfSectionBreak SectionBreak
        {
            get { return _sectionBreak; }
            set { _sectionBreak = value; }
        }

        /// <summary>Gets the page's area within the margins.</summary>
        public Rect ClientRectangle
        {
            get
            {
                var size = PageSize;
                return new Rect(_leftMargin, _topMargin,
                    Math.Max(0, size.Width - _leftMargin - _rightMargin), Math.Max(0, size.Height - _topMargin - _bottomMargin));
            }
        }

        #endregion

        #region ** content

        public RtfHeader Header
        {
            get { return _header; }
        }

        public RtfFooter Footer
        {
            get { return _footer; }
        }

        /// <summary>Gets the section's content.</summary>
        public RtfInnerContent Content
        {
            get { return _content; }
        }

        /// <summary>Gets the table of contents field that the section holds, if any.</summary>
        public RtfTocField TocField { get; set; }

        public RtfObject Current => _content.Current;

        public int Count => _content.Count;

        /// <summary>Adds an object at the end of the section's content.</summary>
        public virtual void Add(RtfObject obj)
        {
            _content.Add(obj);
        }

        /// <summary>Removes the section's content.</summary>
        public virtual void Clear()
        {
            _content.Clear();
            _header.Content.Clear();
            _footer.Content.Clear();
        }

        /// <summary>Gets whether an object stands in the section's content, header or footer.</summary>
        public bool Contains(RtfObject obj)
        {
            return _content.Contains(obj) || _header.Content.Contains(obj) || _footer.Content.Contains(obj);
        }

        public IEnumerator GetEnumerator() => _content.GetEnumerator();

        public override bool IsEmpty
        {
            get { return false; }
        }

        #endregion

        #region ** RTF

        /// <summary>Reads a section word; false for any other word.</summary>
        internal virtual bool ReadAttribure(RtfReader reader)
        {
            var number = reader.Element as RtfNumberElement;
            string name = reader.Name;
            if (number != null)
            {
                float points = number.Number / 20f;
                switch (name)
                {
                    case "paperw":
                    case "pgwsxn":
                        _pageSize = new Size(points, _pageSize.Height);
                        return true;
                    case "paperh":
                    case "pghsxn":
                        _pageSize = new Size(_pageSize.Width, points);
                        return true;
                    case "margl":
                    case "marglsxn":
                        _leftMargin = points;
                        return true;
                    case "margr":
                    case "margrsxn":
                        _rightMargin = points;
                        return true;
                    case "margt":
                    case "margtsxn":
                        _topMargin = points;
                        return true;
                    case "margb":
                    case "margbsxn":
                        _bottomMargin = points;
                        return true;
                    case "headery":
                        _headerY = points;
                        return true;
                    case "footery":
                        _footerY = points;
                        return true;
                    case "colsx":
                        _columnsX = points;
                        return true;
                    case "cols":
                        _columns.Clear();
                        for (int i = 0; i < number.Number && number.Number > 1; i++)
                            _columns.Add(new RtfColumn());
                        return true;
                    case "colno":
                        return true;
                    case "colw":
                        if (_columns.Count > 0)
                            LastColumnToSet().WidthInternal = points;
                        return true;
                    case "colsr":
                        if (_columns.Count > 0)
                            LastColumnToSet().RightSpacing = points;
                        return true;
                }
                return false;
            }
            switch (name)
            {
                case "sectd":
                case "endnhere":
                case "sectdefaultcl":
                case "sbkpage":
                    return true;
                case "sbknone":
                    _sectionBreak = RtfSectionBreak.None;
                    return true;
                case "sbkodd":
                    _sectionBreak = RtfSectionBreak.Odd;
                    return true;
                case "sbkeven":
                    _sectionBreak = RtfSectionBreak.Even;
                    return true;
                case "pgbrdrt":
                case "pgbrdrl":
                case "pgbrdrb":
                case "pgbrdrr":
                    ReadBorder(reader, name);
                    return true;
                case "header":
                case "headerr":
                case "headerl":
                case "headerf":
                    _header.Read(reader);
                    return true;
                case "footer":
                case "footerr":
                case "footerl":
                case "footerf":
                    _footer.Read(reader);
                    return true;
            }
            return false;
        }

        // The column that a \colw or \colsr sets: the first whose width is still unset.
        RtfColumn LastColumnToSet()
        {
            foreach (RtfColumn column in _columns)
                if (column.Width < 0)
                    return column;
            return _columns[_columns.Count - 1];
        }

        /// <summary>
        /// Reads the section's words and content up to the end of its group or to a \sect, which is given back for
        /// the owner (a nested section ends there).
        /// </summary>
        internal override void Read(RtfReader reader)
        {
            int depth = reader.Depth;
            RtfParagraphContent paragraphContent = null;
            while (reader.Read(false))
            {
                if (reader.ElementType == RtfElementType.NameAttribure && reader.Name == "sect")
                {
                    if (!(this is RtfInnerDocument))
                    {
                        reader.Repeat();
                        return;
                    }
                    // a new section follows in the document's content
                    var section = new RtfSection(this);
                    section.Read(reader);
                    Add(section);
                    paragraphContent = null;
                    continue;
                }
                if (RtfContent.Read(reader, this, ref paragraphContent))
                {
                    if (depth > reader.Depth)
                        return;
                    continue;
                }
                switch (reader.ElementType)
                {
                    case RtfElementType.NameAttribure:
                    case RtfElementType.NumberAttribure:
                        if (!ReadAttribure(reader))
                            RtfInnerDocument.RtfFormat(reader);
                        break;
                    case RtfElementType.OrdinaryGroup:
                    case RtfElementType.SpecificGroup:
                        var group = (RtfGroupElement)reader.Element;
                        if (group.Closed && depth > reader.Depth)
                            return;
                        if (!group.Closed && reader.ElementType == RtfElementType.SpecificGroup)
                            SkipUnknownGroup(reader);
                        break;
                }
            }
        }

        // A {\* ...} group whose word this section does not read is passed over whole.
        void SkipUnknownGroup(RtfReader reader)
        {
            if (!reader.Read(false))
                return;
            if (reader.ElementType == RtfElementType.NameAttribure || reader.ElementType == RtfElementType.NumberAttribure)
            {
                if (ReadAttribure(reader))
                    return;
                RtfContent.GroupIgnore(reader);
                return;
            }
            reader.Repeat();
        }

        /// <summary>Writes the section's page setup words.</summary>
        internal void WriteAttributes(RtfWriter writer, string suffix)
        {
            var size = PageSize;
            writer.WriteNumber("pgw" + suffix, (float)size.Width);
            writer.WriteNumber("pgh" + suffix, (float)size.Height);
            writer.WriteNumber("margl" + suffix, _leftMargin);
            writer.WriteNumber("margr" + suffix, _rightMargin);
            writer.WriteNumber("margt" + suffix, _topMargin);
            writer.WriteNumber("margb" + suffix, _bottomMargin);
        }

        internal void WriteSectionFormat(RtfWriter writer)
        {
            writer.WriteName("sectd");
            switch (_sectionBreak)
            {
                case RtfSectionBreak.None:
                    writer.WriteName("sbknone");
                    break;
                case RtfSectionBreak.Odd:
                    writer.WriteName("sbkodd");
                    break;
                case RtfSectionBreak.Even:
                    writer.WriteName("sbkeven");
                    break;
            }
            WriteAttributes(writer, "sxn");
            writer.WriteNumber("headery", _headerY);
            writer.WriteNumber("footery", _footerY);
            if (_columns.Count > 1)
            {
                writer.WriteNumber("cols", _columns.Count);
                writer.WriteNumber("colsx", _columnsX);
                for (int i = 0; i < _columns.Count; i++)
                {
                    var column = _columns[i];
                    if (column.Width < 0)
                        continue;
                    writer.WriteNumber("colno", i + 1);
                    writer.WriteNumber("colw", column.Width);
                    writer.WriteNumber("colsr", column.RightSpacing);
                }
            }
            WriteBorder(writer, "pgbrdrt");
            WriteBorder(writer, "pgbrdrl");
            WriteBorder(writer, "pgbrdrb");
            WriteBorder(writer, "pgbrdrr");
            if (_header.Count > 0)
                _header.Write(writer);
            if (_footer.Count > 0)
                _footer.Write(writer);
        }

        /// <summary>Writes \sect (a section in a document starts with it), the section's format and content.</summary>
        internal override void Write(RtfWriter writer)
        {
            if (Owner != null)
                writer.WriteName("sect");
            WriteSectionFormat(writer);
            writer.WriteSpace();
            _content.Write(writer);
        }

        internal override void Read(XmlReader reader)
        {
        }

        internal override void Write(XmlWriter writer)
        {
            _content.Write(writer);
        }

        internal override void Read(TextReader reader)
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var paragraph = new RtfParagraph(this);
                paragraph.Add(new RtfString(line));
                Add(paragraph);
            }
        }

        internal override void Write(TextWriter writer)
        {
            _content.Write(writer);
        }

        #endregion

        internal override void Reset()
        {
            base.Reset();
            // the section's own lists (not the virtual Clear: the inner document's Clear resets it)
            _content.Clear();
            _header.Content.Clear();
            _footer.Content.Clear();
            _columns.Clear();
            InitPage(PageSize);
        }

        internal override void BeforeWrite(ElbeLioDocument document)
        {
            base.BeforeWrite(document);
            _header.BeforeWrite(document);
            _footer.BeforeWrite(document);
            foreach (RtfObject obj in _content)
                obj.BeforeWrite(document);
        }

        public override RtfObject Clone()
        {
            var section = (RtfSection)base.Clone();
            section._header = new RtfHeader(section);
            foreach (RtfObject obj in _header.Content)
                section._header.Add(obj.Clone());
            section._footer = new RtfFooter(section);
            foreach (RtfObject obj in _footer.Content)
                section._footer.Add(obj.Clone());
            section._columns = new RtfColumnCollection(section);
            foreach (RtfColumn column in _columns)
                section._columns.Add(column.Clone());
            section._content = new RtfInnerContent(section);
            foreach (RtfObject obj in _content)
                section._content.Add(obj.Clone());
            return section;
        }
    }

    /// <summary>
    /// A column of a section: its width (-1: shared equally) and the space at its right.
    /// </summary>
    public class RtfColumn : RtfModelObject
    {
        public RtfColumn()
        {
            WidthInternal = -1;
        }

        /// <summary>Gets the column's width, -1 while the columns share the page's width equally.</summary>
        public float Width
        {
            get { return WidthInternal; }
        }

        internal float WidthInternal { get; set; }

        /// <summary>Gets or sets the space at the column's right.</summary>
        public float RightSpacing { get; set; }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
        }




        internal override void Write(TextWriter writer)
        {
        }
    }

    /// <summary>
    /// The columns of a section.
    /// </summary>
    public class RtfColumnCollection : RtfCollection
    {
        internal RtfColumnCollection(RtfSection owner)
            : base(owner)
        {
        }

        public new RtfColumn this[int index]
        {
            get { return (RtfColumn)base[index]; }
            set { base[index] = value; }
        }

        public override RtfCollection Clone(RtfObject owner)
        {
            var columns = new RtfColumnCollection((RtfSection)owner);
            foreach (RtfColumn column in this)
                columns.Add(column.Clone());
            return columns;
        }

        internal override bool OnValidate(RtfObject obj)
        {
            if (!(obj is RtfColumn))
                throw new ArgumentException("Collection for only RtfColumn objects.");
            return base.OnValidate(obj);
        }

        internal override void Read(RtfReader reader)
        {
        }

        internal override void Write(RtfWriter writer)
        {
        }




        internal override void Write(TextWriter writer)
        {
        }
    }
}
