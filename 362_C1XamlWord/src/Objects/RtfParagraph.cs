using System;
#if WINDOWS_UWP
using Windows.UI;
#else
using System.Drawing;
using Colors = System.Drawing.Color;
#endif
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;
using System.Xml;

#if WINDOWS_UWP
namespace C1.Xaml.Word.Objects
#else
namespace C1.ElbeLio.Objects
#endif
{
	/// <summary>
	/// Provides information about paragraph in RTF document.
	/// </summary>
	public class RtfParagraph : RtfFilledObject,IRtfContent, System.Collections.IEnumerable, IDocumentContent, IContent
	{
		/// <summary>
		/// The default line spacing.
		/// </summary>
		public const float DefaultSpaceBetweenLines = 12.0f;
		private RtfParagraphContent _content = null;
		private RtfParagraphStyle _style = null;
		private RtfHorizontalAlignment _align;
		private Font _font;
		private Color _foreColor;
		private float _firstIndent, _leftIndent, _rightIndent, _spacesBefore, _spacesAfter, _spaceBetweenLines, _leading, _height;
		private int _tableLevel, _listLevel, _listId, _leftChars = -1;
		private bool _clip, _wrap, _pageBreakBefore;
		private RtfTextFlow _textFlow;
		private List<float> _tabIndents = new List<float>();

		/// <summary>
		/// Creates new RtfParagraph.
		/// </summary>
		public RtfParagraph()
		{
			_content = new RtfParagraphContent(this);
			_tabIndents = new List<float>();
			Init();
		}

		/// <summary>
		/// Creates new RtfParagraph.
		/// </summary>
		/// <param name="owner">Owner for new RtfParagraph.</param>
		public RtfParagraph(RtfObject owner): base(owner)
		{
			_content = new RtfParagraphContent(this);
			_tabIndents = new List<float>();
			Init();
		}

		private void Init()
		{
			// Lines default to 12 points, matching the value WriteFormat treats as the default and
			// so omits the "sl" keyword for.
			_spaceBetweenLines = DefaultSpaceBetweenLines;
			_textFlow = RtfTextFlow.LeftToRight;
			_align = RtfHorizontalAlignment.Undefined;
			// A fully transparent black means "no colour set". The ForeColor getter maps it to
			// opaque black, and the setter's inequality check uses the raw value.
			_foreColor = Color.FromArgb(0, 0, 0, 0);
			_clip = _wrap = true;
			// -1 marks "not in a list". IsListText and the list-level checks in Write rely on
			// negative values meaning unset.
			_listId = _listLevel = -1;
			_tableLevel = 0;
			_font = null;
		}

		/// <summary>
		/// Gets or sets the value of the first line indent.
		/// </summary>
		public float FirstLineIndent
		{
			get {
				return _firstIndent;
			}
			set {
				_firstIndent = value;
			}
		}

		/// <summary>
		/// Gets or sets the left chars width.
		/// </summary>
		public int LeftChars
		{
			get {
				return _leftChars;
			}
			set {
				_leftChars = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the left indent.
		/// </summary>
		public float LeftIndent
		{
			get {
				return _leftIndent;
			}
			set {
				_leftIndent = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the right indent.
		/// </summary>
		public float RightIndent
		{
			get {
				return _rightIndent;
			}
			set {
				_rightIndent = value;
			}
		}

		/// <summary>
		/// Gets or sets the space before the line.
		/// </summary>
		public float SpacesBefore
		{
			get {
				return _spacesBefore;
			}
			set {
				// A zero or negative value is stored as 0.0001 rather than 0, so it stays positive
				// and WriteFormat still emits "sb".
				_spacesBefore = value > 0 ? value : 0.0001f;
			}
		}

		/// <summary>
		/// Gets or sets the space after the line.
		/// </summary>
		public float SpacesAfter
		{
			get {
				return _spacesAfter;
			}
			set {
				// The clamp to 0.0001 works as in SpacesBefore, so a non-positive value still
				// causes "sa" to be written.
				_spacesAfter = value > 0 ? value : 0.0001f;
			}
		}

		/// <summary>
		/// Gets or sets the space between lines text.
		/// </summary>
		public float SpaceBetweenLines
		{
			get {
				return _spaceBetweenLines;
			}
			set {
				_spaceBetweenLines = value;
			}
		}

		/// <summary>
		/// Gets or sets the tab indents for the paragraph.
		/// </summary>
		public float[] TabIndents
		{
			get {
				if (_tabIndents == null)
					return new float[0];
				return _tabIndents.ToArray();
			}
			set {
				// A null or empty array clears the tab stops entirely. The getter then returns an
				// empty array, and WriteFormat skips the tab block.
				if (value == null || value.Length == 0)
				{
					_tabIndents = null;
					return;
				}
				if (_tabIndents == null)
					_tabIndents = new List<float>();
				// Existing entries are overwritten in place, and any extras are appended. Entries
				// beyond value.Length are kept. For example, [10,20,30] followed by setting [5]
				// leaves [5,20,30].
				for (int i = 0; i < value.Length; i++)
				{
					if (i < _tabIndents.Count)
						_tabIndents[i] = value[i];
					else
						_tabIndents.Add(value[i]);
				}
				// The list is kept ascending so that "tx" stops are written in position order.
				_tabIndents.Sort();
			}
		}

		/// <summary>
		/// Provides content of the RtfParagraph, incliding RtfStrings and other.
		/// </summary>
		public RtfParagraphContent Content
		{
			get {
				return _content;
			}
		}

		/// <summary>
		/// Gets or sets the current paragraph style.
		/// </summary>
		public RtfParagraphStyle Style
		{
			get {
				return _style;
			}
			set {
				_style = value;
			}
		}

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		public Font Font
		{
			get {
				// Lookup order is the explicit font, then the style's paragraph font, then the
				// document default.
				if (_font == null)
				{
					if (_style == null)
						return Document.DefaultFont;
					return _style.Paragraph.Font;
				}
				return _font;
			}
			set {
				_font = value;
			}
		}

		/// <summary>
		/// Gets or sets the color of this paragraph.
		/// </summary>
		public Color ForeColor
		{
			get
			{
				if (RtfColor.IsEmpty(_foreColor))
					return Color.FromArgb(255, 0, 0, 0);
				return _foreColor;
			}
			set
			{
				if (_foreColor != value)
				{
					// Pushes the new colour down to every string so that text already added
					// follows the paragraph colour.
					foreach (RtfObject obj in _content)
					{
						if (obj is RtfString)
							((RtfString)obj).ForeColor = value;
					}
					_foreColor = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the alignment.
		/// </summary>
		public RtfHorizontalAlignment Alignment
		{
			get {
				// A defined style alignment overrides the paragraph's own value, so setting
				// Alignment has no visible effect while a style defines one.
				if (_style != null && _style.Paragraph.Alignment != RtfHorizontalAlignment.Undefined)
					return _style.Paragraph.Alignment;
				return _align;
			}
			set
			{
				// The setter also records the value on the document as the current alignment.
				Document.CurrentAlignment = _align = value;
			}
		}

		/// <summary>
		/// Gets or sets the leading of inner text.
		/// </summary>
		public float Leading
		{
			get
			{
				return _leading;
			}
			set
			{
				_leading = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text is cliped by the layout rectangle.
		/// </summary>
		public bool Clipped
		{
			get {
				return _clip;
			}
			set {
				_clip = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the text breaks at
		/// the end of the line boundary.
		/// </summary>
		public bool WordWrap
		{
			get {
				return _wrap;
			}
			set {
				_wrap = value;
			}
		}

		/// <summary>
		/// Gets or sets a value which specifies a paragraph's page break property,
		/// which control the placement of a page break before the paragraph or within a group of paragraphs.
		/// </summary>
		public bool PageBreakBefore
		{
			get {
				return _pageBreakBefore;
			}
			set {
				_pageBreakBefore = value;
			}
		}

		/// <summary>
		/// Gets or sets text flow relatively lines.
		/// </summary>
		public RtfTextFlow TextFlow
		{
			get {
				return _textFlow;
			}
			set {
				_textFlow = value;
			}
		}

		/// <summary>
		/// Gets or sets the height og the RtfParagraph.
		/// </summary>
		public float Height
		{
			get {
				return _height;
			}
			set {
				_height = value;
			}
		}

		/// <summary>
		/// Gets text without markups.
		/// </summary>
		internal string Text
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (RtfObject obj in Content)
				{
					if (obj is RtfString)
						sb.Append(((RtfString)obj).Text);
					else
						sb.Append(Environment.NewLine);
				}
				return sb.ToString();
			}
		}

		internal int TableLevel
		{
			get {
				// An explicit "itap" above 1 wins. Otherwise the nesting depth is counted from the
				// RtfCell owners.
				return _tableLevel > 1 ? _tableLevel : Owner.GetCountOwners(typeof(RtfCell));
			}
		}

		internal int PreListId
		{
			get
			{
				return _listId;
			}
		}

		internal int PreListLevel
		{
			get
			{
				return _listLevel;
			}
		}

		internal float Hanging
		{
			get;
			set;
		}

		internal bool IsContentEmpty
		{
			get
			{
				foreach (RtfObject obj in _content)
				{
					RtfString str = obj as RtfString;
					// The content is empty only when every item is an RtfString with empty text.
					// Any non-string object counts as content.
					if (str == null || str.Text != "")
						return false;
				}
				return true;
			}
		}

		internal CultureInfo Culture
		{
			get 
			{
				CultureInfo result = Document.DefaultCulture;
				CultureInfo start = result;
				foreach (RtfObject obj in _content)
				{
					RtfString str = obj as RtfString;
					if (str != null)
					{
						// When strings use different cultures, the document default is returned
						// instead of either one.
						if (start != result && start != str.Culture)
							return result;
						start = str.Culture;
					}
				}
				return start;
			}
		}

		/// <summary>
		/// Gets a RtfObject displayed by current.
		/// </summary>
		public RtfObject Current 
		{
			get
			{
				return _content.Current;
			}
		}

		/// <summary>
		/// Gets a number of RtfObjects displayed in this RtfParagraph.
		/// </summary>
		public int Count 
		{
			get 
			{
				return _content.Count;
			}
		}
		
		/// <summary>
		/// Adds a RtfObject in the paragraph.
		/// </summary>
		/// <param name="obj">RtfObject for adding.</param>
		public void Add(RtfObject obj)
		{
			_content.Add(obj);
		}

		/// <summary>
		/// Returns an IEnumerator for RtfParagraph.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return _content.GetEnumerator();
		}

		internal bool IsListText(out int id, out int level)
		{
			id = -1;
			level = -1;
			RtfListType type = RtfListType.None;
			// If the owning paragraph knows exactly one list text for this paragraph, that entry
			// decides the id and level.
			if (ParagraphOwner != null)
			{
				List<RtfListText> texts = ParagraphOwner.Content.GetListTexts(this, true);
				if (texts.Count == 1)
				{
					level = texts[0].ListLevel;
					id = texts[0].ListId;
					return true;
				}
			}
			bool result = false;
			RtfParagraphContent content = Content;
			if (content != null)
			{
				List<RtfListText> texts = content.GetListTexts(false);
				foreach (RtfListText listText in texts)
				{
					// The first list text sets the id and level. Later entries with no id or level
					// inherit them.
					if (id < 0 && level < 0)
					{
						id = listText.ListId;
						type = listText.ListType;
						level = listText.ListLevel;
						result = true;
					}
					else if (id > 0 && listText.ListId <= 0 && listText.ListLevel <= 0)
					{
						listText.ListId = id;
						listText.ListLevel = level;
					}
					else
					{
						// A later entry of a higher list type at the same level is pushed one
						// level deeper. Any remaining mismatch makes the result false.
						if (type < listText.ListType && level == listText.ListLevel)
							listText.ListLevel = level + 1;
						if (id != listText.ListId || level != listText.ListLevel)
							result = false;
					}
				}
			}
			return result;
		}

		internal bool ReadAttribure(RtfReader reader)
		{
			if (ReadFilling(reader, ""))
				return true;
			if (ReadPattern(reader, ""))
				return true;
			RtfNumberElement num = reader.Element as RtfNumberElement;
			if (num != null)
			{
				switch(reader.Name)
				{
					case "fi":
						// RTF measures in twips, 20 per point. For example, \fi360 becomes 18
						// points.
						_firstIndent = num.Number / 20f;
						return true;
					case "li":
						_leftIndent = num.Number / 20f;
						return true;
					case "ri":
						_rightIndent = num.Number / 20f;
						return true;
					case "sb":
						_spacesBefore = num.Number / 20f;
						return true;
					case "sa":
						_spacesAfter = num.Number / 20f;
						return true;
					case "sl":
						_spaceBetweenLines = num.Number / 20f;
						return true;
					case "tx":
						if (_tabIndents == null)
							_tabIndents = new List<float>();
						_tabIndents.Add(num.Number / 20f);
						return true;
					// These keywords are consumed without being stored, so they do not fall
					// through to the generic format handler.
					case "slmult":
						return true;
					case "rin":
						return true;
					case "lin":
						return true;
					case "itap":
						_tableLevel = num.Number;
						return true;
					case "insrsid":
						return true;
					case "ls":
						_listId = num.Number;
						// "ls" and "ilvl" record the value but use break rather than return, so
						// the method still returns false for them.
						break;
					case "ilvl":
						_listLevel = num.Number;
						break;
				}
			}
			else if (reader.Element is RtfNameElement)
			{
				switch (reader.Name)
				{
					case "ql":
						// The alignment is stored on both the paragraph and the document, so that
						// following paragraphs inherit it while reading.
						Alignment = reader.Document.CurrentAlignment = RtfHorizontalAlignment.Left;
						return true;
					case "qc":
						Alignment = reader.Document.CurrentAlignment = RtfHorizontalAlignment.Center;
						return true;
					case "qr":
						Alignment = reader.Document.CurrentAlignment = RtfHorizontalAlignment.Right;
						return true;
					case "qj":
						Alignment = reader.Document.CurrentAlignment = RtfHorizontalAlignment.Justify;
						return true;
					case "brdrt":
					case "brdrl":
					case "brdrb":
					case "brdrr":
						ReadBorder(reader, reader.Name);
						return true;
					case "aspalpha":
					case "aspnum":
					case "adjustright":
					case "faauto":
					case "cgrid":
					case "widctlpar":
					case "nowidctlpar":
					case "loch":
					case "hich":
						return true;
				}
			}
			return false;
		}

		internal override void Read(RtfReader reader)
		{
			RtfString currentString = null;
			int depth = reader.Depth;
			// List membership is reset for each read. Only "ls"/"ilvl" inside this paragraph set
			// it.
			_listLevel = _listId = -1;
			try
			{
				while (reader.Read(false, false))
				{
					if (reader.IsTextContent)
						currentString = _content.ReadText(reader, currentString);
					else
					{
						switch(reader.ElementType)
						{
							case RtfElementType.NewLine:
							case RtfElementType.TextAttribute:
								break;
							case RtfElementType.NameAttribure:
								switch (reader.Name)
								{
									case "intbl":
										break;
									case "plain":
										Init();
										reader.Font = Document.DefaultFont;
										reader.ForeColor = Document.DefaultForeColor;
										break;
									case "pard":
										// A "pard" after content has been read starts the next
										// paragraph. The token is pushed back for the caller and
										// reading stops.
										if (_content.Count > 0)
										{
											reader.Repeat();
											return;
										}
										break;
									case "tqr":
									case "listtext":
									case "nesttableprops":
									case "trowd":
									case "nestcell":
									case "cell":
									case "field":
									case "page":
									case "column":
										// These keywords belong to other objects, such as fields,
										// tables or breaks. They are pushed back so that the owner
										// can handle them.
										reader.Repeat();
										return;
									case "par":
										// An empty string is added when no text has been read, so
										// an empty "par" still yields one content item.
										Add(currentString != null ? currentString : new RtfString(_content));
										// Outside a cell, "par" ends the paragraph. Inside a cell,
										// reading continues until a cell or row keyword.
										if (CellOwner == null)
											return;
										break;
									default:
										if (ReadAttribure(reader) || RtfContent.Read(reader, this, ref _content))
											break;
										RtfInnerDocument.RtfFormat(reader);
										break;
								}
								break;
							case RtfElementType.NumberAttribure:
								if (ReadAttribure(reader))
									break;
								RtfInnerDocument.RtfFormat(reader);
								break;
							case RtfElementType.OrdinaryGroup:
							case RtfElementType.SpecificGroup:
								RtfGroupElement group = (RtfGroupElement)reader.Element;
								// A closed group shallower than the starting depth ends this
								// paragraph.
								if (depth > reader.Depth && group.Closed)
									return;
								break;
							default:
								RtfInnerDocument.RtfFormat(reader);
								break;
						}
					}
				}
			}
			finally
			{
				// The font is always taken from the reader state at the starting depth, even when
				// the read exits early.
				_font = reader.GetFont(depth);
			}
		}

		internal override void Write(RtfWriter writer)
		{
			writer.WriteName("pard");
			RtfCell cell = CellOwner;
			if (cell != null)
			{
				writer.WriteName("intbl");
				// "itap" is only needed for nested tables. A depth of 1 is implied by "intbl".
				int countOwners = GetCountOwners(typeof(RtfCell));
				if (countOwners > 1)
					writer.WriteNumber("itap", countOwners);
			}
			else
			{
				writer.WriteName("plain");
			}
			// Format keywords are written directly only when no named style exists. Otherwise the
			// style writes them.
			if (string.IsNullOrEmpty(Style?.Name))
			{
				writer.WriteName("nowidctlpar");
				int id, level;
				if (IsListText(out id, out level))
				{
					RtfListTable global = Document.Inner.ListTable;
					// List paragraphs take their formatting from the matching level of the first
					// list template.
					RtfListTemplate template = global != null && global.Count > 0 ? global[0] as RtfListTemplate : null;
					if (template != null && level >= 0 && level < template.Count)
						template[level].Paragraph.WriteFormat(writer);
				}
				else
					WriteFormat(writer);
				if (_pageBreakBefore)
					writer.WriteName("pagebb");
				base.Write(writer);
			}
			else
				Style.WriteToText(writer);
			if (_font != null)
			{
				// The font is written only when it differs from the style's font.
				if (Style == null || !_font.Equals(Style?.Paragraph.Font))
					RtfString.WriteFont(writer, Document, _font, RtfUnderlineStyle.None);
			}
			Color black = ForeColor;
			if (!RtfColor.IsEmpty(black) && !RtfColor.IsBlack(black) && 
				(Style == null || black != (Color)(Style?.Paragraph.ForeColor)))
				writer.WriteNumber("cf", 1 + Document.GetColorIndex(black));
			switch (Alignment)
			{
				case RtfHorizontalAlignment.Center:
					writer.WriteName("qc");
					break;
				case RtfHorizontalAlignment.Justify:
					writer.WriteName("qj");
					break;
				case RtfHorizontalAlignment.Left:
					writer.WriteName("ql");
					break;
				case RtfHorizontalAlignment.Right:
					writer.WriteName("qr");
					break;
			}
			writer.WriteSpace();
			_content.Write(writer);
			if (!(this is RtfListText))
			{
				if (cell != null)
				{
					int countI = cell.Content.Count;
					// No "par" is written for the last paragraph in a cell, because the cell
					// terminator ends it. None is written after a trailing empty string either.
					if ((countI <= 0 || cell.Content[countI - 1] != this) && 
						(!(_content.Current is RtfString) || ((RtfString)_content.Current).Text != ""))
					{
						writer.WriteName("par");
					}
				}
				else if (!(_content.Current is RtfString) || ((RtfString)_content.Current).Text != "")
					writer.WriteName("par");
			}
		}

		internal void WriteFormat(RtfWriter writer)
		{
			switch (Alignment)
			{
				case RtfHorizontalAlignment.Left:
				default:
					writer.WriteName("ql");
					break;
				case RtfHorizontalAlignment.Center:
					writer.WriteName("qc");
					break;
				case RtfHorizontalAlignment.Right:
					writer.WriteName("qr");
					break;
				case RtfHorizontalAlignment.Justify:
					writer.WriteName("qj");
					break;
			}
			writer.WriteSpace();
			// "fi" is omitted when it equals the left indent.
			if (_firstIndent != _leftIndent)
				writer.WriteNumber("fi", _firstIndent);
			writer.WriteNumber("li", _leftIndent);
			writer.WriteNumber("ri", _rightIndent);
			if (_spacesBefore > 0)
				writer.WriteNumber("sb", _spacesBefore);
			if (_spacesAfter > 0)
				writer.WriteNumber("sa", _spacesAfter);
			if (_spaceBetweenLines != DefaultSpaceBetweenLines)
				writer.WriteNumber("sl", _spaceBetweenLines);
			if (_tabIndents != null && _tabIndents.Count > 0)
			{
				// "slmult" is written only together with tab stops.
				writer.WriteNumber("slmult", 1);
				foreach (float indent in _tabIndents)
					writer.WriteNumber("tx", indent);
			}
			writer.WriteName("aspalpha");
			writer.WriteName("faauto");
			writer.WriteSpace();
			if (_font != null)
				writer.WriteNumber("fs", (int)(_font.Size * 2));
			Color black = ForeColor;
			if (!RtfColor.IsBlack(black))
				writer.WriteNumber("cf", 1 + Document.GetColorIndex(black));
			CultureInfo culture = Culture;
			if (_font != null)
			{
				int index = Document.Inner.Fonts.IndexOf(_font);
				writer.WriteName("loch");
				writer.WriteNumber("af", index);
				writer.WriteName("hich");
				writer.WriteNumber("af", index);
			}
		}

		internal override void Read(XmlReader reader)
		{
		}

		internal override void Write(XmlWriter writer)
		{
			string ns = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("w", "p", ns);
			if (_content.Count > 0)
			{
				writer.WriteStartElement("w", "pPr", ns);
				// The cast assumes that every content item is an RtfString.
				RtfString.XmlProperty(writer, Document, (RtfString[])_content.List.ToArray());
				writer.WriteEndElement(); //pPr
				_content.Write(writer);
			}
			writer.WriteEndElement(); //p
		}

		internal override void Read(TextReader reader)
		{
		}

		internal override void Write(TextWriter writer)
		{
			_content.Write(writer);
			writer.WriteLine();
		}

		/// <summary>
		/// Gets a value indicating whether the object is empty.
		/// </summary>
		public override bool IsEmpty
		{
			get {
				return false;
			}
		}

		/// <summary>
		/// Returns clone of the RtfParagraph.
		/// </summary>
		/// <returns>Clone of RtfParagraph.</returns>
		public override RtfObject Clone()
		{
			RtfObject obj = base.Clone();
			((RtfParagraph)obj)._content = new RtfParagraphContent(obj);
			return obj;
		}

		internal override void Reset()
		{
			base.Reset();
			_content.Clear();
			// The tab list may be null after TabIndents is set to empty.
			_tabIndents?.Clear();
			Init();
		}

		internal override void BeforeWrite(ElbeLioDocument document)
		{
			_content.BeforeWrite(document);
			base.BeforeWrite(document);
			if (_style != null && !string.IsNullOrEmpty(_style.Name) && 
				!document.Inner.Styles.Contains(_style))
			{
				_style.BeforeWrite(document);
				document.Inner.Styles.Add(_style);
			}
			if (_font != null)
				document.SetFont(_font, true);
		}

		internal Font GetFont()
		{
			Font font = null;
			foreach (RtfObject obj in _content)
			{
				RtfString str = obj as RtfString;
				if (str != null)
				{
					// When the strings use differing fonts, the method falls back to the paragraph
					// font. Strings without a font do not break the match.
					if (font != null && str._font != null && font != str._font)
						return Font;
					font = str._font;
				}
			}

			return font == null ? Font : font;
		}

		internal Color GetForeColor()
		{
			Color foreColor = ForeColor;
			foreach (RtfObject obj in _content)
			{
				RtfString str = obj as RtfString;
				if (str != null)
				{
					// A mismatch only counts after a non-black colour has been seen, so black acts
					// as unset.
					if (!RtfColor.IsBlack(foreColor) && foreColor != str.ForeColor)
						return ForeColor;
					foreColor = str.ForeColor;
				}
			}
			return foreColor;
		}

		internal Color GetBackColor()
		{
			// Transparent white is the "no background" marker. Conflicting backgrounds also return
			// it.
			Color backColor = Color.FromArgb(0, 255, 255, 255);
			foreach (RtfObject obj in _content)
			{
				RtfString str = obj as RtfString;
				if (str != null)
				{
					if (!RtfColor.IsTransparent(backColor) && backColor != str.BackColor)
						return Color.FromArgb(0, 255, 255, 255);
					backColor = str.BackColor;
				}
			}
			return backColor;
		}
	}
}
