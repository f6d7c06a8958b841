using System;
#if !WINDOWS_UWP
using System.Windows.Forms;
#endif
using System.Xml;
using System.Globalization;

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
	/// <summary>
	/// C1RtfDocument中Styles的集合類
	/// </summary>
	public class RtfStyleCollection : RtfCollection
	{
		#region Fields
		private int _ordinary;
		private int _specific;
		#endregion
		#region Constructor
		internal RtfStyleCollection(RtfInnerDocument owner)
			: base(owner)
		{
			Init();
		}
		#endregion
		#region Methods
		private void Init()
		{
			// Ids for non-paragraph styles start at 10, so styles without an id get numbers that
			// cannot collide with the first ten paragraph style ids handed out from 0.
			_specific = 10;
			_ordinary = 0;
		}
		#endregion
		#region Properties
		/// <summary>
		/// 根據索引名獲取樣式
		/// </summary>
		/// <param name="indexName">索引名，索引名是樣式的前綴加上樣式的識別號，例如s1，ts2,ls5</param>
		/// <returns>對應的樣式</returns>
		public RtfStyle this[string indexName]
		{
			get
			{
#if WINDOWS_UWP || ELBELIO
				// UWP's DOCX reader names a style by its name (the styleId); the prefix and id still find it.
				foreach (RtfStyle style in this)
				{
					if (style.Name == indexName)
						return style;
				}
#endif
				// Linear search over prefix plus id, so "s1" and "cs1" are told apart by prefix.
				// Returns null when nothing matches, including on an empty collection.
				foreach (RtfStyle style in this)
				{
					string prefix = style.Prefix + style.Id;
					if (prefix == indexName)
						return style;
				}
				return null;
			}
		}
		/// <summary>
		/// 根據索引獲取或設置樣式
		/// </summary>
		/// <param name="index">索引</param>
		/// <returns>對應的樣式</returns>
		public RtfStyle this[int index]
		{
			get
			{
				return (RtfStyle)base[index];
			}
			set
			{
				base[index] = value;
			}
		}
		/// <summary>
		/// 段落樣式的數量
		/// </summary>
		internal int OrdinaryCount
		{
			get
			{
				return _ordinary;
			}
		}
		/// <summary>
		/// 句子和表格樣式的數量
		/// </summary>
		internal int SpecificCount
		{
			get
			{
				return _specific;
			}
		}
		#endregion
		#region Methods to be overrided
		/// <summary>
		/// 讀取元素
		/// </summary>
		/// <param name="reader">讀取器</param>
		internal override void Read(RtfReader reader)
		{
			// The depth on entry marks the stylesheet group; a closed group at or above that depth
			// ends the stylesheet.
			int depth = reader.Depth;
			while (reader.Read())
			{
				RtfElementType type = reader.ElementType;
				switch (type)
				{
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						RtfGroupElement ge = (RtfGroupElement)reader.Element;
						if (depth >= reader.Depth && ge.Clossed)
							return;
						// Peeks at the first element inside the new group to choose the style
						// type, then Repeat puts it back so the style's own Read sees it again.
						if (!reader.Read())
							break;
						reader.Repeat();
						switch (reader.Name)
						{
							case "s":
								RtfParagraphStyle ps = new RtfParagraphStyle(this);
								ps.Read(reader);
								this.Add(ps);
								continue;
							case "cs":
								RtfCharacterStyle cs = new RtfCharacterStyle(this);
								cs.Read(reader);
								this.Add(cs);
								continue;
							case "ts":
								RtfTableStyle ts = new RtfTableStyle(this);
								ts.Read(reader);
								this.Add(ts);
								continue;
							case "ls":
								RtfListStyle ls = new RtfListStyle(this);
								ls.Read(reader);
								this.Add(ls);
								continue;
						}
						// A group with no recognised prefix is read as a paragraph style only
						// while the collection is still empty. Later unprefixed groups are
						// skipped.
						if (this.Count == 0)
						{
							//分析出底層組，這是不符合規範的,補上可以避免錯誤
							RtfParagraphStyle pst = new RtfParagraphStyle(this);
							pst.Read(reader);
							this.Add(pst);
						}
						break;
					case RtfElementType.NewLine:
						continue;
					case RtfElementType.TextAttribute:
						continue;
					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}
		/// <summary>
		/// 寫入元素
		/// </summary>
		/// <param name="writer">寫入器</param>
		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			writer.WriteName("stylesheet");
			foreach (RtfStyle style in this)
			{
				style.Write(writer);
			}
			writer.WriteEndGroup();
		}
		internal override void Read(XmlReader reader)
		{
		}
		internal override void Write(XmlWriter writer)
		{
			// All XML output uses the WordML 2003 namespace with the "w" prefix.
			string uri = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("w", "styles", uri);
			writer.WriteStartElement("w", "versionOfBuiltInStylenames", uri);
			writer.WriteAttributeString("w", "val", uri, "4");
			writer.WriteEndElement();
			foreach (RtfStyle style in this)
			{
				style.Write(writer);
			}
			writer.WriteEndElement(); //"w", "styles", uri
		}
		#endregion
		#region Methods to be overrided
		/// <summary>
		/// 複製本集合
		/// </summary>
		/// <param name="owner">本集合的所有者,只能是RtfInnerDocument類</param>
		/// <returns>新對象</returns>
		public override RtfCollection Clone(RtfObject owner)
		{
			// Cloning reuses the target document's existing Styles collection and clears it, so
			// the returned object is that document's collection and not a new one.
			if (!(owner is RtfInnerDocument))
				throw new System.FormatException("The owner is RTF document main section only.");
			RtfStyleCollection clone = ((RtfInnerDocument)owner).Styles;
			clone.Clear();
			for (int index = 0; index < this.Count; index++)
			{
				RtfStyle style = (RtfStyle)this[index].Clone();
				clone.Add(style);
			}
			return clone;
		}
		#endregion
		#region Methods to be overrided
		internal override bool OnValidate(RtfObject value)
		{
			if (!(value is RtfStyle))
				throw new ArgumentException("Collection for only RTF style objects.");
			// A style added with the default id of -1 gets the next free number. Paragraph styles
			// count up from 0 and every other kind counts up from 10, for example the first
			// character style becomes 10 and the next table style 11. Styles that already carry an
			// id keep it, and the counter of their kind moves past it.
			if (((RtfStyle)value).Id < 0)
			{
				if (value is RtfParagraphStyle)
				{
					((RtfStyle)value).Id = _ordinary;
					_ordinary++;
				}
				else
				{
					((RtfStyle)value).Id = _specific;
					_specific++;
				}
			}
			else if (value is RtfParagraphStyle)
				_ordinary = Math.Max(_ordinary, ((RtfStyle)value).Id + 1);
			else
				_specific = Math.Max(_specific, ((RtfStyle)value).Id + 1);
			return base.OnValidate(value);
		}
		/// <summary>
		/// 恢復到新對象的狀態
		/// </summary>
		internal override void Reset()
		{
			base.Reset();
			// Clearing the collection also restarts both id counters at 0 and 10.
			this.Init();
		}
		#endregion
	}
	/// <summary>
	/// 文檔中樣式基類
	/// </summary>
	public abstract class RtfStyle : RtfObject
	{
		#region Fields
		private System.Globalization.CultureInfo _culture;
		private string _name;
		private int _snext;
		private int _id;
		#endregion
		#region Constructor
		internal RtfStyle()
		{
			Init();
		}
		internal RtfStyle(RtfObject owner)
			: base(owner)
		{
			Init();
		}
		#endregion
		#region Methods
		private void Init()
		{
			// Culture is set to the UI culture here, so the Document fallback in the getter is
			// used only after Culture is set to null.
			_culture = System.Globalization.CultureInfo.CurrentUICulture;
			// An id of -1 means unassigned; the collection's OnValidate and the Read methods both
			// test for it.
			_id = -1;
		}
		#endregion
#if WINDOWS_UWP || ELBELIO
		string _title;

		/// <summary>Gets or sets the style's display name (the name itself when none).</summary>
		public string Title
		{
			get { return string.IsNullOrEmpty(_title) ? Name : _title; }
			set { _title = value; }
		}

		/// <summary>Gets or sets the style's priority in the style lists.</summary>
		public int Priority { get; set; }

		/// <summary>Gets or sets the style this one is based on.</summary>
		public RtfStyle BaseStyle { get; set; }

		// A style has no plain-text form.
		internal override void Read(System.IO.TextReader reader)
		{
		}
		internal override void Write(System.IO.TextWriter writer)
		{
		}
#endif
		#region Properties to be overrided
		/// <summary>
		/// 獲取與當前相應的前綴
		/// </summary>
		internal abstract string Prefix
		{
			get;
		}
		#endregion
		#region Properties
		/// <summary>
		/// 樣式的名稱
		/// </summary>
		public string Name
		{
			get
			{
				// Never returns null, so callers can write the name without a check.
				if (_name == null)
					return "";
				return _name;
			}
			set
			{
				_name = value;
			}
		}
		/// <summary>
		/// 樣式的語言
		/// </summary>
		public CultureInfo Culture
		{
			get
			{
				if (_culture == null)
					return this.Document.CurrentCulture;
				return _culture;
			}
			set
			{
				_culture = value;
			}
		}
		/// <summary>
		/// 樣式識別號
		/// </summary>
		internal int Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}
		/// <summary>
		/// 使用本樣式的換行時所設置為接下來新行的新樣式
		/// </summary>
		internal int StyleNext
		{
			get
			{
				return _snext;
			}
			set
			{
				_snext = value;
			}
		}
		#endregion
		#region override methods
		internal override void Reset()
		{
			base.Reset();
			this.Init();
		}
		#endregion
	}
	/// <summary>
	/// 段落樣式
	/// </summary>
	public class RtfParagraphStyle : RtfStyle
	{
		#region Fields
		private RtfParagraph _paragraph;
		private RtfString _str;
		#endregion
		#region Constructor
		/// <summary>
		/// 初始化一個RtfParagraphStyle類的新實例
		/// </summary>
		public RtfParagraphStyle()
		{
			Init();
		}
		internal RtfParagraphStyle(RtfObject owner)
			: base(owner)
		{
			Init();
		}
		#endregion
		#region Methods
		private void Init()
		{
			// Reset calls Init again on the same paragraph, so the paragraph is kept and a new
			// string run is added after the paragraph's own Reset.
			if (_paragraph == null)
				_paragraph = new RtfParagraph(this);
			_str = new RtfString(_paragraph);
			_paragraph.Add(_str);
		}
		#endregion
		#region Properties
		/// <summary>
		/// 段落的格式
		/// </summary>
		public RtfParagraph Paragraph
		{
			get
			{
				return _paragraph;
			}
		}
		#endregion
		#region Methods and Properties to be overrided
		internal override string Prefix
		{
			get
			{
				return "s";
			}
		}
		internal override void Read(RtfReader reader)
		{
			string text = "";
			while (reader.Read())
			{
				RtfElementType type = reader.ElementType;
				switch (type)
				{
					case RtfElementType.NameAttribure:
						// Each keyword goes to the paragraph format first, then to the character
						// format. Anything neither accepts is handed to the shared format handler.
						if (this.ReadAttributes(reader))
							continue;
						RtfInnerDocument.RtfFormat(reader);
						break;
					case RtfElementType.NumberAttribure:
						RtfNumberElement nm = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							case "langfenp": //不支持符合規範的ent語言
								continue;
							case "s":
								// Only the first "s" number sets the id, so a later one inside the
								// same group cannot renumber the style.
								if (this.Id == -1)
									this.Id = nm.Number;
								continue;
							case "langnp":
								CultureInfo culture = C1RtfDocument.GetCultureInfo(nm.Number);
								// A language equal to the document culture is not stored, so the
								// style keeps its own culture value.
								if (culture == this.Document.CurrentCulture)
									continue;
								this.Culture = culture;
								continue;
							case "snext":
								this.StyleNext = nm.Number;
								continue;
						}
						if (this.ReadAttributes(reader))
							continue;
						RtfInnerDocument.RtfFormat(reader);
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						RtfGroupElement ge = (RtfGroupElement)reader.Element;
						// The opening group was already consumed by the collection, so the first
						// closed group ends this style.
						if (ge.Clossed)
							return;//因為已經從父類讀了，所以要結束
						C1RtfDocument.RtfTest(false);//目前不支持底層組
						break;
					case RtfElementType.TextAttribute:
						text = reader.Value;
						break;
					case RtfElementType.Semicolon:
						// The text run before the semicolon is the style name. An empty run leaves
						// the name unchanged.
						if (text.Length <= 0)
							break;
						this.Name = text;
						break;
					case RtfElementType.NewLine:
						continue;
					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}
		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartGroup();
			// Id 0 is written with no "s" keyword, which marks the default Normal style.
			if (Id > 0)
				writer.WriteNumber(this.Prefix, Id); //允許ID為0，表示Normal樣式
			this.WriteAttributes(writer);
			writer.WriteSpace();
			writer.WriteNumber("snext", StyleNext);
			writer.WriteText(this.Name);
			writer.WriteSemicolon();
			writer.WriteEndGroup();
		}
#if WINDOWS_UWP || ELBELIO
		/// <summary>Gets the run that holds the style's character format.</summary>
		public RtfString String
		{
			get { return _str; }
		}

		/// <summary>Writes a reference to this style with its format, where a paragraph of this style begins.</summary>
		internal void WriteToText(RtfWriter writer)
		{
			writer.WriteNumber(Prefix, Id < 0 ? 0 : Id);
			WriteAttributes(writer);
		}
#endif
		internal void WriteAttributes(RtfWriter writer)
		{
			this._paragraph.WriteFormat(writer);
			writer.WriteSpace();
			this._str.WriteFont(writer);
			this._str.WriteLanguage(writer);
		}
		internal bool ReadAttributes(RtfReader reader)
		{
			return this._paragraph.ReadAttribure(reader) || this._str.ReadAttribure(reader);
		}
		internal override void Read(XmlReader reader)
		{
		}
		internal override void Write(XmlWriter writer)
		{
			string uri = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("w", "style", uri);
			writer.WriteStartElement("w", "pitch", uri);
			writer.WriteAttributeString("w", "val", uri, "variable");
			writer.WriteEndElement();//"w", "pitch", uri
			writer.WriteEndElement();//"w", "style", uri
		}
		internal override void Reset()
		{
			base.Reset();
			this._paragraph.Reset();
			this.Init();
		}
		internal override void BeforeWrite(C1RtfDocument document)
		{
			_paragraph.BeforeWrite(document);
		}
		#endregion
	}
	/// <summary>
	/// 句子樣式
	/// </summary>
	public class RtfCharacterStyle : RtfStyle
	{
		#region Fields
		private RtfString _str;
		#endregion
		#region Constructor
		/// <summary>
		/// 初始化一個RtfCharacterStyle類的新實例
		/// </summary>
		public RtfCharacterStyle()
		{
			_str = new RtfString(this);
		}
		internal RtfCharacterStyle(RtfObject owner)
			: base(owner)
		{
			_str = new RtfString(this);
		}
		#endregion
		#region Properties
		/// <summary>
		/// 句子的格式
		/// </summary>
		public RtfString Character
		{
			get
			{
				return _str;
			}
		}
#if WINDOWS_UWP || ELBELIO
		/// <summary>Gets the run that holds the style's character format.</summary>
		public RtfString String
		{
			get { return _str; }
		}
#endif
		#endregion
		#region Methods and Properties to be overrided
		internal override string Prefix
		{
			get
			{
				return "cs";
			}
		}
		/// <summary>
		/// Only the "cs" number is read as the id. Other number keywords are dropped, so character
		/// formatting is not kept on read.
		/// </summary>
		internal override void Read(RtfReader reader)
		{
			string text = "";
			while (reader.Read())
			{
				RtfElementType type = reader.ElementType;
				switch (type)
				{
					case RtfElementType.NameAttribure:
						switch (reader.Name)
						{
							case "additive":
							case "ssemihidden":
								continue;
						}
						break;
					case RtfElementType.NumberAttribure:
						RtfNumberElement nm = (RtfNumberElement)reader.Element;
						if (this.Id == -1
							&& nm.Name == this.Prefix)
							this.Id = nm.Number;
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						RtfGroupElement ge = (RtfGroupElement)reader.Element;
						if (ge.Clossed)
							return;//因為已經從父類讀了，所以要結束
						else
							C1RtfDocument.RtfTest(false);//目前不支持底層組
						break;
					case RtfElementType.TextAttribute:
						text = reader.Value;
						break;
					case RtfElementType.Semicolon:
						if (text.Length <= 0)
							break;
						this.Name = text;
						break;
					case RtfElementType.NewLine:
						continue;
					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}
		internal override void Write(RtfWriter writer)
		{
			// Character, table and list styles are written in a specific group (ignorable
			// destination), while paragraph styles use an ordinary group.
			writer.WriteStartSpecificGroup();
			writer.WriteNumber(this.Prefix, Id);
			writer.WriteSpace();
			writer.WriteName("additive");
			writer.WriteName("ssemihidden");
			writer.WriteText(this.Name);
			writer.WriteSemicolon();
			writer.WriteEndGroup();
		}
		internal override void Read(XmlReader reader)
		{
		}
		internal override void Write(XmlWriter writer)
		{
			string uri = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("w", "style", uri);
			writer.WriteStartElement("w", "pitch", uri);
			writer.WriteAttributeString("w", "val", uri, "variable");
			writer.WriteEndElement();//"w", "pitch", uri
			writer.WriteEndElement();//"w", "style", uri
		}
		internal override void Reset()
		{
			base.Reset();
			this._str.Reset();
		}
		internal override void BeforeWrite(C1RtfDocument document)
		{
		}
		#endregion
	}
	/// <summary>
	/// 表格樣式
	/// </summary>
	public class RtfTableStyle : RtfParagraphStyle
	{
		#region Fields
		private RtfTable _table;
		private RtfRow _row;
		#endregion
		#region Constructors
		/// <summary>
		/// 初始化一個RtfTableStyle類的新實例
		/// </summary>
		public RtfTableStyle()
		{
			Init();
		}
		internal RtfTableStyle(RtfObject owner)
			: base(owner)
		{
			Init();
		}
		#endregion
		#region Methods
		private void Init()
		{
			_table = new RtfTable(this);
			// A single one-cell row holds the style's row, border and cell formatting, and its
			// paragraph holds the text formatting.
			_row = new RtfRow(_table.Rows, 1);
			_table.Rows.Add(_row);
			RtfParagraph paragraph = new RtfParagraph(this);
			paragraph.Add(new RtfString(paragraph));
			_table[0, 0].Content.Add(paragraph);
		}
		#endregion
		#region Public properties
		/// <summary>
		/// 表格的格式
		/// </summary>
		public RtfTable Table
		{
			get
			{
				return _table;
			}
		}
#if WINDOWS_UWP || ELBELIO
		/// <summary>Gets the cell that holds the style's cell format (padding).</summary>
		public RtfCell Cell
		{
			get { return _table[0, 0]; }
		}
#endif
		#endregion
		#region Methods and Properties to be overrided
		internal override string Prefix
		{
			get
			{
				return "ts";
			}
		}
		internal override void Read(RtfReader reader)
		{
			string text = "";
			// Row keywords count only after "tsrowd" and until the next text run. Before that, a
			// keyword goes to the paragraph and string formats.
			bool isHeaderRow = false;
			while (reader.Read())
			{
				RtfElementType type = reader.ElementType;
				switch (type)
				{
					case RtfElementType.NameAttribure:
						switch (reader.Name)
						{
							case "tsvertalt":
							case "ssemihidden":
								continue;
							case "tsrowd":
								isHeaderRow = true;
								continue;
							case "tsbrdrt":
							case "tsbrdrl":
							case "tsbrdrr":
							case "tsbrdrb":
							case "tsbrdrdgl":
							case "tsbrdrdgr":
							case "tsbrdrh":
							case "tsbrdrv":
								this._row.ReadBorder(reader, reader.Name);
								continue;
						}
						// && binds tighter than ||, so the row is tried only when isHeaderRow is
						// true, while the paragraph and string are always tried.
						if (isHeaderRow
							&& this._row.ReadAttribure(reader)
							|| this.ReadAttributes(reader))
							continue;
						RtfInnerDocument.RtfFormat(reader);
						break;
					case RtfElementType.NumberAttribure:
						RtfNumberElement nm = (RtfNumberElement)reader.Element;
						switch (reader.Name)
						{
							case "tscellwidthfts":
							case "langfenp": //不支持符合規範的ent語言
								continue;
							case "ts":
								if (this.Id == -1)
									this.Id = nm.Number;
								continue;
							case "langnp":
								CultureInfo culture = C1RtfDocument.GetCultureInfo(nm.Number);
								if (culture == this.Document.CurrentCulture)
									continue;
								this.Culture = culture;
								continue;
							case "snext":
								this.StyleNext = nm.Number;
								continue;
						}
						if (isHeaderRow
							&& this._row.ReadAttribure(reader)
							|| this.ReadAttributes(reader))
							continue;
						RtfInnerDocument.RtfFormat(reader);
						break;
					case RtfElementType.OrdinaryGroup:
					case RtfElementType.SpecificGroup:
						RtfGroupElement ge = (RtfGroupElement)reader.Element;
						if (ge.Clossed)
							return;
						//因為已經從父類讀了，所以要結束
						RtfInnerDocument.RtfFormat(reader);
						break;
					case RtfElementType.TextAttribute:
						text = reader.Value;
						isHeaderRow = false;
						break;
					case RtfElementType.Semicolon:
						if (text.Length <= 0)
							break;
						this.Name = text;
						break;
					case RtfElementType.NewLine:
						continue;
					default:
						RtfInnerDocument.RtfFormat(reader);
						break;
				}
			}
		}
		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartSpecificGroup();
			writer.WriteNumber(this.Prefix, Id); //ts1
			writer.WriteSpace();
			writer.WriteName("tsrowd");
			// The fixed values written here are not read back. Read skips "tscellwidthfts" and
			// "tsvertalt", and other keywords are passed to the row only after "tsrowd".
			writer.WriteNumber("trftsWidthB", 3);
			this._row.WriteCellAttributes(writer);
			writer.WriteNumber("trcbpat", 1);
			writer.WriteNumber("trcfpat", 1);
			writer.WriteNumber("tscellwidthfts", 0);
			writer.WriteName("tsvertalt");
			this._row.WriteBorder(writer, "tsbrdrt");
			this._row.WriteBorder(writer, "tsbrdrl");
			this._row.WriteBorder(writer, "tsbrdrr");
			this._row.WriteBorder(writer, "tsbrdrb");
			this._row.WriteBorder(writer, "tsbrdrdgl");
			this._row.WriteBorder(writer, "tsbrdrdgr");
			this._row.WriteBorder(writer, "tsbrdrh");
			this._row.WriteBorder(writer, "tsbrdrv");
			writer.WriteSpace();
			this.WriteAttributes(writer);
			writer.WriteSpace();
			writer.WriteNumber("snext", StyleNext);
			writer.WriteSpace();
			writer.WriteName("ssemihidden");
			writer.WriteText(this.Name);
			writer.WriteSemicolon();
			writer.WriteEndGroup();
		}
		internal override void Read(XmlReader reader)
		{
		}
		internal override void Write(XmlWriter writer)
		{
			string uri = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("w", "style", uri);
			writer.WriteStartElement("w", "pitch", uri);
			writer.WriteAttributeString("w", "val", uri, "variable");
			writer.WriteEndElement();//"w", "pitch", uri
			writer.WriteEndElement();//"w", "style", uri
		}
		internal override void Reset()
		{
			base.Reset();
			this.Init();
		}
		internal override void BeforeWrite(C1RtfDocument document)
		{
		}
		#endregion
	}
	/// <summary>
	/// 列表樣式
	/// </summary>
	public class RtfListStyle : RtfStyle
	{
		#region Constructor
		/// <summary>
		/// 初始化一個RtfListStyle類的新實例
		/// </summary>
		public RtfListStyle()
		{
		}
		internal RtfListStyle(RtfObject owner)
			: base(owner)
		{
		}
		#endregion
		#region Methods and Properties to be overrided
		internal override string Prefix
		{
			get
			{
				return "ls";
			}
		}
		internal override void Read(RtfReader reader)
		{
		}
		internal override void Write(RtfWriter writer)
		{
			writer.WriteStartSpecificGroup();
			writer.WriteNumber(this.Prefix, Id);
			writer.WriteSpace();
			writer.WriteText(this.Name);
			writer.WriteSemicolon();
			writer.WriteEndGroup();
		}
		internal override void Read(XmlReader reader)
		{
		}
		internal override void Write(XmlWriter writer)
		{
			string uri = "http://schemas.microsoft.com/office/word/2003/wordml";
			writer.WriteStartElement("w", "style", uri);
			writer.WriteStartElement("w", "pitch", uri);
			writer.WriteAttributeString("w", "val", uri, "variable");
			writer.WriteEndElement();//"w", "pitch", uri
			writer.WriteEndElement();//"w", "style", uri
		}
		internal override void Reset()
		{
			base.Reset();
		}
		internal override void BeforeWrite(C1RtfDocument document)
		{
			
		}
		#endregion
	}
}
