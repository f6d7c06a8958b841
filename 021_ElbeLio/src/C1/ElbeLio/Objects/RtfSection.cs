using System;
using System.Collections;
using System.Collections.Generic;
#if WINDOWS_UWP
using Windows.Foundation;
using SizeF = Windows.Foundation.Size;
using RectangleF = Windows.Foundation.Rect;
#else
using System.Drawing;
using System.Drawing.Printing;
#endif
using System.IO;
using System.Xml;
using System.Xml.Serialization;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
{
#else
namespace C1.ElbeLio.Objects
{
#endif
    /// <summary>
    /// Represents a section non-inline document's content.
    /// </summary>
#if WINDOWS_UWP || ELBELIO
	public class RtfSection : RtfBorderObject, IRtfContent, IEnumerable, IDocumentContent, IContent, IRtfTocField
#else
	public class RtfSection : RtfBorderObject, IRtfTokenHandler, IRtfContent, IEnumerable, IDocumentContent, IContent, IRtfElement
#endif
	{
        #region Fields

		SizeF _pageSize;
		float _leftMargin;
		float _rightMargin;
		float _topMargin;
		float _bottomMargin;
		
		float _headerY;
		float _footerY;
		
		float _colsX;

		RtfHeader _header;
	    RtfFooter _footer;

	    int _viewScale;
	    int _rsid;

	    RtfSectionBreak _sectionBreak;
	    bool _autoNewPage;


        RtfInnerContent _content;
	    
	    RtfColumnCollection _columns;

        #endregion

        #region Constructors

        /// <summary>
		/// Initializes a new instance of the <see cref="RtfSection"/> class.
		/// </summary>
		public RtfSection()
            : this(PaperKind.A4)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfSection"/> class with
        /// specified standard paper size.
        /// </summary>
        /// <param name="paperKind">Standard paper size.</param>
        public RtfSection(PaperKind paperKind)
        {
#if WINDOWS_UWP || ELBELIO
            Initialize(ElbeLioDocument.GetPaperSizeInPoints(paperKind), true);
#else
            Initialize(ElbeLioDocument.GetPageSize(paperKind), true);
#endif
        }

		internal RtfSection(RtfObject container)
			: base(container)
		{
			Initialize(container.Document.PageSize, true);
		}

		void Initialize(SizeF pageSize, bool createObjectsCollections)
		{
		    if (createObjectsCollections)
		    {
		        _header = new RtfHeader(this);
		        _footer = new RtfFooter(this);
		        _columns = new RtfColumnCollection(this);
                _content = new RtfInnerContent(this);
		    }
		    else
		    {
                _header._content.Clear();
                _footer._content.Clear();
                _columns.Clear();
		        _content.Clear();
		    }

		    _pageSize = pageSize;
			_leftMargin = 85.05f;
			_rightMargin = 42.55f;
			_topMargin = 56.70f;
			_bottomMargin = 56.70f;
			_headerY = 35.45f;
			_footerY = 35.45f;
			_colsX = 35.4f;
	        _viewScale = 100;
		}

		#endregion

		#region IRtfContent Members

        /// <summary>
        /// Gets the last object that was added to the collection.
        /// </summary>
		public RtfObject Current
		{
            get
            {
                return _content.Current;
            }
		}

        /// <summary>
        /// Gets the number of objects contained in the collection. 
        /// </summary>
		public int Count
		{
            get
            {
                return _content.Count;
            }
		}

        /// <summary>
        /// Gets the collection of columns for document text area.
        /// </summary>
        public RtfColumnCollection Columns
        {
            get
            {
                return _columns;
            }
        }

        /// <summary>
        /// Gets the area of the page inside the margins.
        /// </summary>
        public RectangleF ClientRectangle
        {
            get
            {
                float width = (float)(_pageSize.Width - _leftMargin - _rightMargin);
                float height = (float)(_pageSize.Height - _topMargin - _bottomMargin);
                return new RectangleF(_leftMargin, _topMargin, width, height);
            }
        }

        /// <summary>
        /// Gets or sets the dimensions of the report page in points (1/72 inch).
        /// </summary>
        public SizeF PageSize
        {
            get
            {
                if (_pageSize.IsEmpty)
                {
                    return RtfPageSize.A4;
                }
                return _pageSize;
            }

            set
            {
                _pageSize = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of left page margin in points (1/72 inch).
        /// </summary>
        public float LeftMargin
        {
            get { return _leftMargin; }
            set { _leftMargin = value; }
        }

        /// <summary>
        /// Gets or sets the width of right page margin in points (1/72 inch).
        /// </summary>
        public float RightMargin
        {
            get { return _rightMargin; }
            set { _rightMargin = value; }
        }

        /// <summary>
        /// Gets or sets the height of top page margin in points (1/72 inch).
        /// </summary>
        public float TopMargin
        {
            get { return _topMargin; }
            set { _topMargin = value; }
        }

        /// <summary>
        /// Gets or sets the height of bottom page margin in points (1/72 inch).
        /// </summary>
        public float BottomMargin
        {
            get { return _bottomMargin; }
            set { _bottomMargin = value; }
        }

        /// <summary>
        /// Gets or sets the ability to automatically insert page breaks.
		/// 
        /// Default value is false. 
        /// </summary>
        public bool AutoNewPage
        {
            get { return _autoNewPage; }
            set { _autoNewPage = value; }
        }

        /// <summary>
        /// Gets or sets the section break after the section.
        /// </summary>
        public RtfSectionBreak SectionBreak
        {
            get { return _sectionBreak; }
            set { _sectionBreak = value; }
        }

        /// <summary>
        /// Gets a collection of the objects that are displayed within the document's area.
        /// </summary>
        public RtfInnerContent Content
        {
            get
            {
                return _content;
            }
        }

        /// <summary>
        /// Gets the header of this section.
        /// </summary>
		public RtfHeader Header
		{
			get
			{
				return _header;
			}
		}

        /// <summary>
        /// Gets the footer of this section.
        /// </summary>
		public RtfFooter Footer
		{
			get
			{
				return _footer;
			}
		}

        /// <summary>
        /// Gets or sets the placement of the header area.
        /// </summary>
        public float HeaderY
        {
            get { return _headerY; }
            set { _headerY = value; }
        }

        /// <summary>
        /// Gets or sets the placement of the footer area.
        /// </summary>
        public float FooterY
        {
            get { return _footerY; }
            set { _footerY = value; }
        }

        internal float ColumnSpacing
        {
            get { return _colsX; }
            set { _colsX = value; }
        }

#if !WINDOWS_UWP && !ELBELIO
        internal IDocumentHost RootPart
        {
            get
            {
                var owner = this as IDocumentHost;
                if (owner == null)
                {
                    owner = Owner as IDocumentHost;
                }
                return owner;
            }
        }

#endif
        /// <summary>
        /// Removes all objects from the collection.
        /// </summary>
		public virtual void Clear()
		{
			_content.Clear();
		}

	    /// <summary>
	    /// Adds an object to the collection.
	    /// </summary>
	    /// <param name="obj">An object that should be added to the collection.</param>
	    public virtual void Add(RtfObject obj)
	    {
#if WINDOWS_UWP || ELBELIO
	        _content.Add(obj);
	    }
#else
	        var document = Document;
	        if (Owner != null && document._pageBreak)
	        {
	            _content.Add(new RtfPageBreak());
	            document.OnPageAdded(new RtfPageAddedArgs(_content));

                if (_content.Count > 0 && (obj is RtfTable || obj is RtfDrawingCanvas))
                {
                    _content.Add(new RtfParagraph());
                }
	            document._pageBreak = false;
	        }

	        if (document._columnBreak)
	        {
	            _content.Add(new RtfColumnBreak(this));
	            document._columnBreak = false;
	        }
	        if (document._lineBreak)
	        {
	            _content.Add(new RtfLineBreak(this));
	            document._lineBreak = false;
	        }

            _content.Add(obj);
        }
#endif

	    /// <summary>
		/// Determines whether the collection contains the specific object.
		/// </summary>
		/// <param name="obj">An object in a collection</param>
		/// <returns>True if the collection contains the specific object; false in another case</returns>
		public bool Contains(RtfObject obj)
		{
		    if (_header._content.Contains(obj))
                return true;
            if (_footer._content.Contains(obj))
		        return true;
		    return _content.Contains(obj);
		}

	    /// <summary>
	    /// Returns an enumerator that iterates.
	    /// </summary>
	    /// <returns>An enumerator for the document object collection.</returns>
	    public IEnumerator GetEnumerator()
		{
            return _content.GetEnumerator();
		}

		internal int[] GetListTextIndexes(RtfListText listText)
		{
		    var levels = new List<int>();
            return levels.ToArray();
		}

        internal List<RtfListText> GetListTextsAtLevel(int idpl)
        {
            var texts = new List<RtfListText>();
            foreach (RtfObject o in Content)
            {
                var p = o as RtfParagraph;
                if (p != null)
                {
                    foreach (RtfObject o2 in p.Content)
                    {
                        var text = o2 as RtfListText;
                        if (text != null && text.ListLevel == idpl)
                        {
                            texts.Add(text);
                        }
                    }
                }
            }

            return texts;
        }

        #endregion

        #region Internal Members

#if WINDOWS_UWP || ELBELIO
        /// <summary>Gets or sets the space between columns.</summary>
        public float ColumnsX
        {
            get { return _colsX; }
            set { _colsX = value; }
        }

        /// <summary>Gets the table of contents field that the section holds, if any.</summary>
        public RtfTocField TocField { get; set; }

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
                        _pageSize = new SizeF(points, _pageSize.Height);
                        return true;
                    case "paperh":
                    case "pghsxn":
                        _pageSize = new SizeF(_pageSize.Width, points);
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
                        _colsX = points;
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
                writer.WriteNumber("colsx", _colsX);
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
#else
        bool IRtfTokenHandler.HandleToken(RtfReader reader)
        {
            return ApplyToken(reader);
        }

        internal virtual bool ApplyToken(RtfReader reader)
		{
		    var token = (RtfToken2)reader;
		    switch (token.CurrentKind)
            {
                case RtfTokenType.Control:
                    switch (token.CurrentKeyword)
                    {
                        case "pgbrdrt":
                        case "pgbrdrl":
                        case "pgbrdrb":
                        case "pgbrdrr":
                            ReadBorderKeyword(reader, token.CurrentKeyword);
                            break;
                        case "sect":
                            var section = new RtfSection(this);
                            section.ReadRtf(reader);
                            Add(section);
                            break;
                        case "header":
                            var header = new RtfHeader(this);
                            header.ReadRtf(reader);
                            _header = header;
                            break;
                        case "footer":
                            var footer = new RtfFooter(this);
                            footer.ReadRtf(reader);
                            _footer = footer;
                            break;
                        case "sbkodd":
                            _sectionBreak = RtfSectionBreak.Odd;
                            break;
                        case "sbkeven":
                            _sectionBreak = RtfSectionBreak.Even;
                            break;
                        case "sbknone":
                            _sectionBreak = RtfSectionBreak.None;
                            break;
                        case "ftnsepc":
                        case "aftnsep":
                        case "ftnsep":
                        case "aftnsepc":
                        case "xmlnstbl":
                        case "datastore":
                        case "themedata":
                        case "wgrffmtfilter":
                        case "colorschememapping":
                        case "latentstyles":
                            RtfContent.SkipSubContent(reader);
                            break;
                        default:
                            return false;
                    }
                    break;

                case RtfTokenType.Value:
                    var p = (NumberedKeywordToken) token.CurrentToken;
                    switch (token.CurrentKeyword)
                    {
                        case "viewzk":
                        case "linex":
                        case "stshfbi":
                        case "dghshow":
                        case "dgvshow":
                        case "stshfdbch":
                        case "stshfloch":
                        case "stshfhich":
                        case "dghorigin":
                        case "dgvorigin":
                        case "dghspace":
                        case "dgvspace":
                        case "hyphcaps":
                        case "viewkind":
                        case "viewnobound":
                        case "fet":
                        case "psz":
                        case "sectlinegrid":
                            break;
                        case "paperw":
                            _pageSize.Width = p.Value/20f;
                            break;
                        case "paperh":
                            _pageSize.Height = p.Value/20f;
                            break;
                        case "margl":
                            _leftMargin = p.Value/20f;
                            break;
                        case "margr":
                            _rightMargin = p.Value/20f;
                            break;
                        case "margt":
                            _topMargin = p.Value/20f;
                            break;
                        case "margb":
                            _bottomMargin = p.Value/20f;
                            break;
                        case "headery":
                            _headerY = p.Value/20f;
                            break;
                        case "footery":
                            _footerY = p.Value/20f;
                            break;
                        case "colsx":
                            _colsX = p.Value/20f;
                            break;
                        case "viewscale":
                            _viewScale = p.Value;
                            break;
                        case "sectrsid":
                            _rsid = p.Value;
                            break;
                        case "pnseclvl":
                            RtfContent.SkipSubContent(reader);
                            break;
                        case "cols":
                            _columns.ReadRtf(reader);
                            break;
                        default:
                            return false;
                    }
                    break;
            }
		    return true;
		}

        internal override void ReadRtf(RtfReader reader)
		{
            if (!RtfContent.ReadFromStream(reader, this))
            {
                IDocumentHost.SkipNestedObjects(reader);
            }
		}

        
        internal override void WriteRtf(RtfWriter stream)
        {
            var doc = this is IDocumentHost;
            if (doc)
            {
                stream.WriteChar("fet", 0);
            }
            else
            {
                stream.Write("sect");
                stream.CheckControlWord();
            }

            stream.Write("sectd");
            stream.CheckControlWord();

            if (_sectionBreak != RtfSectionBreak.Next)
            {
                switch (_sectionBreak)
                {
                    case RtfSectionBreak.Odd:
                        stream.Write("sbkodd");
                        break;
                    case RtfSectionBreak.Even:
                        stream.Write("sbkeven");
                        break;
                    case RtfSectionBreak.None:
                        stream.Write("sbknone");
                        break;
                }
            }

            if (!doc)
            {
                stream.WriteMeasure("pgwsxn", PageSize.Width);
                stream.WriteMeasure("pghsxn", PageSize.Height);
                stream.WriteMeasure("marglsxn", LeftMargin);
                stream.WriteMeasure("margrsxn", RightMargin);
                stream.WriteMeasure("margtsxn", TopMargin);
                stream.WriteMeasure("margbsxn", BottomMargin);
            }

            WriteSideBorder(stream, "pgbrdrt");
            WriteSideBorder(stream, "pgbrdrl");
            WriteSideBorder(stream, "pgbrdrb");
            WriteSideBorder(stream, "pgbrdrr");

            bool isLandscape = PageSize.Width > PageSize.Height;
            bool hasHeaderFooter = _header._content.Count > 0 || _footer._content.Count > 0; 
            if ((!doc || _columns.Count > 0) || isLandscape || hasHeaderFooter)
            {
                if (isLandscape)
                {
                    stream.Write("");
                }

                stream.WriteChar("linex", 0);

                if (_columns.Count > 0)
                {
                    _columns.WriteRtf(stream);
                }
                else
                {
                    if (hasHeaderFooter)
                    {
                        stream.WriteMeasure("headery", _headerY);
                        stream.WriteMeasure("footery", _footerY);
                        stream.WriteMeasure("colsx", _colsX);
                    }
                    stream.Write("endnhere");
                    stream.WriteChar("sectlinegrid", 360);
                }

                stream.Write("sectdefaultcl");
                stream.WriteChar("sectrsid", _rsid);

                stream.Write("");
            }

            if (doc && hasHeaderFooter)
            {
                if (_header._content.Count > 0)
                {
                    _header.WriteRtf(stream);
                }

                if (_footer._content.Count > 0)
                {
                    _footer.WriteRtf(stream);
                }
            }

            _content.WriteRtf(stream);
        }

        internal override void ReadXml(XmlReader reader)
        {
        }

        internal override void WriteXml(XmlWriter stream)
        {
            const string ns_wordml2006 = "http://schemas.microsoft.com/office/word/2003/wordml";
            stream.WriteStartElement("wx", "sect", ns_wordml2006);
            stream.WriteEndElement();
        }

        internal override void ReadText(TextReader reader)
        {
        }

        internal override void WriteText(TextWriter stream)
        {
            _content.WriteText(stream);
        }

#endif
        public override bool IsEmpty
        {
            get
            {
                return _content.IsEmpty;
            }
        }

	    internal override void Reset()
	    {
	        base.Reset();
            Initialize(_pageSize, false);
	    }

#if !WINDOWS_UWP && !ELBELIO
	    internal override void CollectColors(ElbeLioDocument ownerDocument)
	    {
            base.CollectColors(ownerDocument);
	        if (_header != null)
	        {
	            _header.CollectColors(ownerDocument);
	        }
            _content.CollectColors(ownerDocument);
	        if (_footer != null)
	        {
	            _footer.CollectColors(ownerDocument);
	        }
            _columns.CollectColors(ownerDocument);
	    }

#endif
        #endregion
	}
}
