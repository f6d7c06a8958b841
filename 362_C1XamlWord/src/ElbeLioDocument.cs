using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
#if WINDOWS_UWP
using Windows.Foundation;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.Xaml.Imaging;
using C1.Xaml.Word.Canvas;
using C1.Xaml.Word.Objects;
using Real = System.Double;
#else
using System.Drawing;
using Rect = System.Drawing.RectangleF;
using Point = System.Drawing.PointF;
using Size = System.Drawing.SizeF;
using Colors = System.Drawing.Color;
using C1.Win.Bitmap;
using C1.ElbeLio.Canvas;
using C1.ElbeLio.Objects;
using Real = System.Single;
#endif

#if WINDOWS_UWP
namespace C1.Xaml.Word
#else
namespace C1.ElbeLio
#endif
{
	/// <summary>
	/// <para>The <see cref="ElbeLioDocument"/> class represents a <b>Rich Text Format</b> document.</para>
	/// <para>This class encapsulates a main inner document <see cref="Inner"/>.</para>
	/// <para>Inner document is presented by section <see cref="C1.Xaml.Word.Objects.RtfSection"/> that has page size,
	/// page margins, column settings, etc. </para>
	/// <para>This class encapsulates required collections: Colors, Fonts, Styles, Paragraph Styles, 
	/// Character Styles, Table Styles, List Styles, List of Defaults (for one level) and List of ("hybrid") Lists.</para> 
	/// <para>The <b>Content</b> collection specifies all content of the document, which is acting as document childs,
	/// such as section breaks, pages, paragraphs, lists, tables, rows, cells, strings, pictures, shapes, canvases,
	/// hyperlinks, bookmark-start, bookmark-end, and some formatting content.</para>
	/// <para>The start of visual representation for the document is an instance of the <c>WriteableBitmap</c>, that encapsulating
	/// a data pixels of the visual elements and shapes, and representing in full conformity with "Rich Text Format 1975-97 Specification V1.8 2001-11-21".</para>
	/// <para>The <c>WriteableBitmap</c> gives the foundation for generating various graphic formats using our isolated formats
	/// <see cref="C1BitmapEncoder"/> and <see cref="C1BitmapDecoder"/> classes.</para>
	/// </summary>
	public partial class ElbeLioDocument : IRtfContent, System.Collections.IEnumerable
	{
		internal const string XmlNameSpace = "http://schemas.microsoft.com/office/word/2003/wordml";
		internal const string XmlXNameSpace = "http://schemas.microsoft.com/office/word/2003/auxHint";
		internal const string DefaultFontName = "Times New Roman";

		internal static ElbeLioDocument _defaultDocument;

		string _hyperlink;
		RtfInnerDocument _mainSection;
		RtfHorizontalAlignment _alignment;
		RtfDrawingCanvas _canvas;
		RtfSection _section;
		Pen _pen;
		Font _font;
		Color _color;
		FillMode _fillMode;
		bool _fullWrite;
		bool _fullRead;
		bool _newLine;
		bool _newPage;
		bool _newColumn;
		bool _newDocument;
		bool _sectionChanged;
		bool _fitShapesToText;
		bool _landscape;
		float _xFactor;
		float _yFactor;
		float _indentLeft;
		float _indentRight;
		float _indentListLevel;
		RtfShape _shape;
		RtfPathShape _pathShape;
		int _listLevel;
		int _listId;
		Rect _clipRect;

		Color _foreColor;
		Color _backColor;
		CultureInfo _defaultCulture;
		Font _defaultFont;
		Dictionary<string, Color[]> _colorSchemas;

		#region ** constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ElbeLioDocument"/> class.
		/// </summary>
		public ElbeLioDocument()
			: this(PaperKind.A4)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElbeLioDocument"/> class with specified paper kind.
		/// </summary>
		/// <param name="paperKind">Document size <see cref="PaperKind"/> flags kind of the paper for the document.</param>
		public ElbeLioDocument(PaperKind paperKind)
		{
#if WINDOWS_UWP
			C1.Util.Licensing.LicenseHelper.License(typeof(ElbeLioDocument));
#endif
			_defaultDocument = this;
			_fitShapesToText = true;
			_colorSchemas = new Dictionary<string, Color[]>();
			_xFactor = _yFactor = 1.0f;
			_fullRead = _fullWrite = true;
			_newDocument = _newPage = true;
			_indentListLevel = 36.0f;
			CurrentReset();
			_section = _mainSection = new RtfInnerDocument(this);
			PageSize = GetPaperSizeInPoints(paperKind);
			ShapesWord2007Compatible = true;
			_canvas = CreateCanvas();

			_defaultCulture = CultureInfo.CurrentUICulture;

			_backColor = Color.FromArgb(0, 255, 255, 255);
			_foreColor = Color.FromArgb(255, 0, 0, 0);
			GetColorIndex(Color.FromArgb(255, 0, 0, 0));
			GetColorIndex(Color.FromArgb(255, 255, 255, 255));

			SetColor(Color.FromArgb(255, 0, 0, 0));
			SetPen(new Pen(Color.FromArgb(255, 0, 0, 0), 1));
			SetFont(new Font(DefaultFontName, 12, RtfFontStyle.Regular));

			// styles
			RtfParagraphStyle ps = new RtfParagraphStyle(Inner.Styles);
			ps.Name = "Normal";
			Inner.Styles.Add(ps);

			RtfCharacterStyle fs = new RtfCharacterStyle(Inner.Styles);
			fs.Name = "DefaultParagraphFont";
			fs.Title = "Default Paragraph Font";
			fs.Priority = 1;
			Inner.Styles.Add(fs);

			RtfTableStyle ts = new RtfTableStyle(Inner.Styles);
			ts.Name = "TableNormal";
			ts.Title = "Normal Table";
			ts.Priority = 99;
			ts.Cell.LeftPadding = 5.4f;
			ts.Cell.RightPadding = 5.4f;
			Inner.Styles.Add(ts);

			RtfListStyle ls = new RtfListStyle(Inner.Styles);
			ls.Name = "NoList";
			ls.Title = "No List";
			ls.Priority = 99;
			Inner.Styles.Add(ls);
		}
		#endregion

		#region ** object model
		/// <summary>
		/// Gets or sets paperKind <see cref="Size"/> of the paper for the document page.
		/// </summary>
		[Browsable(false)]
		public Size PageSize
		{
			get { return _section.PageSize; }
			set
			{
				Size sz = _section.PageSize;
				if (sz != value)
				{
					if (_section.Content.Count == 0 || Math.Abs(sz.Width - value.Width) < 0.5 && Math.Abs(sz.Height - value.Height) < 0.5)
					{
						_section.PageSize = value;
						return;
					}

					RtfSection sec = _mainSection.Count > 0 ? new RtfSection(_mainSection) : _mainSection;
					sec.PageSize = value;
					sec.LeftMargin = _section.LeftMargin;
					sec.TopMargin = _section.TopMargin;
					sec.RightMargin = _section.RightMargin;
					sec.BottomMargin = _section.BottomMargin;
					if (sec != _mainSection)
					{
						AddReducedCurrentCanvas(true);
						Add(sec);
					}
				}
			}
		}
		/// <summary>
		/// Specifies landscape (instead portrait) of the page for the document.
		/// </summary>
		[Description("Specifies landscape (instead portrait) of the page for the document")]
		public bool Landscape
		{
			get { return _landscape; }
			set
			{
				if (value && (_section.PageSize.Width < _section.PageSize.Height) ||
					!value && (_section.PageSize.Width > _section.PageSize.Height))
				{
					_section.PageSize = new Size(_section.PageSize.Height, _section.PageSize.Width);
				}

				_landscape = value;
			}
		}
		/// <summary>
		/// Gets the zero-based index of the current page.
		/// </summary>
		[Browsable(false)]
		public int CurrentPageIndex
		{
			get { return _mainSection.CurrentPageIndex; }
		}

		/// <summary>
		/// Gets/Sets version of RTF format (1[default], 2, ...) for the main document.
		/// </summary>
		[Browsable(false)]
		public int Version
		{
			get { return _mainSection.Version; }
			set { _mainSection.Version = value; }
		}
		/// <summary>
		/// Gets the object that manages information for this document (title, author, etc).
		/// </summary>
		[Description("Gets the object that manages information for this document (title, author, etc).")]
		public IC1WordInfo Info
		{
			get { return _mainSection.Info; }
		}
		/// <summary>
		/// Gets/Sets the hyperlink for the document.
		/// </summary>
		[Browsable(false)]
		public string Hyperlink
		{
			get { return _hyperlink != null ? _hyperlink : ""; }
			set { _hyperlink = value; }
		}
		/// <summary>
		/// Specifies/gets name of a creator (application/generator) of the document.
		/// </summary>
		[Description("Specifies name of a creator (application/generator) of the document.")]
		public string Creator
		{
			get { return _mainSection.Generator; }
			set { _mainSection.Generator = value; }
		}
		/// <summary>
		/// Specifies whether the fit the shape by size for the text value on all drawing canvases.
		/// </summary>
		[Description("Specifies whether the fit the shape by size for the text value on all drawing canvases.")]
		public bool FitShapesToText
		{
			get { return _fitShapesToText; }
			set { _fitShapesToText = value; }
		}
		/// <summary>
		/// Specifies whether shapes are rendered in a format backwards compatible with Word 2007 instead with Word 2010.
		/// </summary>
		[Description("Specifies whether shapes are rendered in a format backwards compatible with Word 2007 instead with Word 2010.")]
		public bool ShapesWord2007Compatible { get; set; }
		/// <summary>
		/// Specifies/gets left indent of the document.
		/// </summary>
		[Description("Specifies left indent of the document.")]
		public float LeftIndent
		{
			get { return _indentLeft; }
			set { _indentLeft = value; }
		}
		/// <summary>
		/// Specifies/gets right indent of the document.
		/// </summary>
		[Description("Specifies right indent of the document.")]
		public float RightIndent
		{
			get { return _indentRight; }
			set { _indentRight = value; }
		}
		/// <summary>
		/// Specifies/gets indent for one level of a list of the document.
		/// </summary>
		[Description("Specifies indent for one level of a list of the document.")]
		public float ListLevelIndent
		{
			get { return _indentListLevel; }
			set { _indentListLevel = value; }
		}
		/// <summary>
		/// Specifies/gets left margin of the document.
		/// </summary>
		[Description("Specifies left margin of the document.")]
		public float LeftMargin
		{
			get { return _section.LeftMargin; }
			set { _section.LeftMargin = value; }
		}
		/// <summary>
		/// Specifies/gets right margin of the document.
		/// </summary>
		[Description("Specifies right margin of the document.")]
		public float RightMargin
		{
			get { return _section.RightMargin; }
			set { _section.RightMargin = value; }
		}
		/// <summary>
		/// Specifies/gets top margin of the document.
		/// </summary>
		[Description("Specifies top margin of the document.")]
		public float TopMargin
		{
			get { return _section.TopMargin; }
			set { _section.TopMargin = value; }
		}
		/// <summary>
		/// Specifies/gets bottom margin of the document.
		/// </summary>
		[Description("Specifies bottom margin of the document.")]
		public float BottomMargin
		{
			get { return _section.BottomMargin; }
			set { _section.BottomMargin = value; }
		}
		/// <summary>
		/// Gets the client rectangle of the current section.
		/// </summary>
		[Browsable(false)]
		public Rect ClientRectangle
		{
			get { return _section.ClientRectangle; }
		}
		/// <summary>
		/// Gets object <see cref="RtfObject"/> that is currently a document child object.
		/// </summary>
		[Browsable(false)]
		public RtfObject Current
		{
			get { return _section.Current; }
		}
		/// <summary>
		/// Gets the number of objects in document <b>Content</b>.
		/// </summary>
		[Browsable(false)]
		public int Count
		{
			get { return _mainSection.Count; }
		}
		/// <summary>
		/// Gets main document <see cref="RtfSection"/> object.
		/// </summary>
		[Browsable(false)]
		public RtfSection MainSection
		{
			get { return _mainSection; }
		}
		/// <summary>
		/// Gets current pen <see cref="Pen"/> used for stroking shapes.
		/// </summary>
		[Browsable(false)]
		public Pen CurrentPen
		{
			get { return _pen; }
		}
		/// <summary>
		/// Gets current <see cref="Color"/> used for filling shapes and text.
		/// </summary>
		[Browsable(false)]
		public Color CurrentColor
		{
			get { return _color; }
		}
		/// <summary>
		/// Gets current <see cref="Font"/> used for measuring and rendering strings.
		/// </summary>
		[Browsable(false)]
		public Font CurrentFont
		{
			get { return _font; }
		}
		/// <summary>
		/// Gets current rtf shape <see cref="RtfShape"/> drawing on a canvas.
		/// </summary>
		[Browsable(false)]
		public RtfShape CurrentShape
		{
			get { return _shape; }
		}
		/// <summary>
		/// Gets current drawing canvas <see cref="RtfDrawingCanvas"/>.
		/// </summary>
		[Browsable(false)]
		public RtfDrawingCanvas CurrentCanvas
		{
			get { return _canvas; }
			set { _canvas = value; }
		}
		/// <summary>
		/// Specifies/gets current culture (language) of the document.
		/// </summary>
		[Description("Specifies current culture (language) of the document.")]
		public System.Globalization.CultureInfo CurrentCulture
		{
			get { return _mainSection.Culture; }
			set
			{
				if (_defaultCulture == CultureInfo.InvariantCulture)
				{
					_defaultCulture = value;
				}

				_mainSection.Culture = value;
			}
		}
		/// <summary>
		/// Specifies/gets current horizontal alignment of the document.
		/// </summary>
		[Description("Specifies current horizontal alignment of the document.")]
		public RtfHorizontalAlignment CurrentAlignment
		{
			get { return _alignment; }
			set { _alignment = value; }
		}
		/// <summary>
		/// Gets or sets current section in the document.
		/// </summary>
		[Browsable(false)]
		public RtfSection CurrentSection
		{
			get { return _section; }
			internal set { _section = value; }
		}
		#endregion

		#region ** internal access
		internal RtfInnerDocument Inner
		{
			get { return _mainSection; }
		}
		internal float XFactor
		{
			get { return _xFactor; }
			set { _xFactor = value; }
		}
		internal float YFactor
		{
			get { return _yFactor; }
			set { _yFactor = value; }
		}
		internal bool IsFullRead
		{
			get { return _fullRead; }
			set { _fullRead = value; }
		}
		internal bool IsFullWrite
		{
			get { return _fullWrite; }
			set { _fullWrite = value; }
		}
		internal Color DefaultForeColor
		{
			get { return _foreColor; }
			set { _foreColor = value; }
		}
		internal Color DefaultBackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}
		internal Font DefaultFont
		{
			get { return _defaultFont; }
			set { _defaultFont = value; }
		}
		internal System.Globalization.CultureInfo DefaultCulture
		{
			get { return _defaultCulture; }
			set { _defaultCulture = value; }
		}
		internal bool SectionChanged
		{
			get { return _sectionChanged; }
			set { _sectionChanged = value; }
		}
		internal bool NewPage
		{
			get { return _newPage; }
			set { _newPage = value; }
		}
		internal bool NewLine
		{
			get { return _newLine; }
			set { _newLine = value; }
		}
		internal bool NewColumn
		{
			get { return _newColumn; }
			set { _newColumn = value; }
		}
		internal int ListLevel
		{
			get { return _listLevel; }
			set { _listLevel = value; }
		}
		internal int ListId
		{
			get { return _listId; }
			set { _listId = value; }
		}
		#endregion

		#region ** Default document

		internal static ElbeLioDocument DefaultDocument
		{
			get
			{
				if (_defaultDocument == null)
				{
					_defaultDocument = new ElbeLioDocument();
				}

				return _defaultDocument;
			}
		}

		#endregion

		#region ** RtfPageAdded event handling

		/// <summary>
		/// Occurs when document element is adding the page.
		/// </summary>
		public event RtfPageAddedHandler RtfPageAdded;
		/// <summary>
		/// Raises the <see cref="RtfPageAdded"/> event.
		/// </summary>
		/// <param name="e">A <see cref="RtfPageAddedArgs"/> that contains the event data.</param>
		internal virtual void OnRtfPageAdded(RtfPageAddedArgs e)
		{
			if (RtfPageAdded != null)
				RtfPageAdded(this, e);
		}

		#endregion

		#region ** public methods

		/// <summary>
		/// Sets the current clipping rectangle.
		/// </summary>
		/// <param name="rc">A clipping <see cref="Rect"/>.</param>
		public void SetClipRect(Rect rc)
		{
			_clipRect = rc;
		}

		/// <summary>
		/// Resets the current clipping rectangle.
		/// </summary>
		public void ResetClipRect()
		{
			_clipRect = Rect.Empty;
		}

		/// <summary>
		/// Appends main inner document (content) with objects <see cref="RtfObject"/> that was parsed from text with RTF format.
		/// </summary>
		/// <param name="text">RTF text.</param>
		public void ParseRtfText(string text)
		{
			using (System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.ASCII.GetBytes(text), false))
			{
				RtfReader rr = new RtfReader(this, stream);
				if (rr != null)
				{
					((RtfObject)_mainSection).Read(rr);
				}
			}
		}
		/// <summary>
		/// Serializes all main inner document (content) to string that has RTF format.
		/// </summary>
		/// <returns>A string that contains all document data.</returns>
		public string ToRtfText()
		{
			BeforeWrite();
			return Inner.ToString();
		}
		/// <summary>
		/// Loads the RTF or OOXML formatted repor file from a specified stream.
		/// </summary>
		/// <param name="stream">A specified file stream.</param>
		/// <param name="format">The <see cref="FileFormat"/> of a specified file stream.</param>
		/// <returns>Task running asynchronously.</returns>
		public async Task LoadAsync(Stream stream, FileFormat format)
		{
			switch (format)
			{
				case FileFormat.Rtf:
					LoadFromRtf(stream);
					break;
				case FileFormat.OpenXml:
					await LoadFromOpenXmlAsync(stream);
					break;
				default:
					throw new NotSupportedException();
			}
		}
#if WINDOWS_UWP
		/// <summary>
		/// Loads the RTF or OOXML formatted repor file from a specified <see cref="StorageFile"/>.
		/// </summary>
		/// <param name="file">A specified <see cref="StorageFile"/> for file document.</param>
		/// <param name="format">The <see cref="FileFormat"/> of a specified <see cref="StorageFile"/>.</param>
		/// <returns>Task running asynchronously.</returns>
		public async Task LoadAsync(StorageFile file, FileFormat format)
		{
			switch (format)
			{
				case FileFormat.Rtf:
					await LoadFromRtfAsync(file);
					break;
				case FileFormat.OpenXml:
					await LoadFromOpenXmlAsync(file);
					break;
				default:
					throw new NotSupportedException();
			}
		}
#endif
#if WINDOWS_UWP
		/// <summary>
		/// Loads the OOXML formatted document report file <see cref="FileFormat.OpenXml"/> defined by <see cref="LoadAsync(Stream, FileFormat)"/> method asynchronously.
		/// </summary>
		/// <param name="file">A specified <see cref="StorageFile"/> for file document.</param>
		/// <returns>Task running asynchronously.</returns>
		/// <remarks>Note this method uses own internal implementation of open xml.</remarks>
		public async Task LoadFromOpenXmlAsync(StorageFile file)
		{
			_mainSection.Clear();
			OpenXmlReader r = new OpenXmlReader(this);
			await r.Load(file);
		}
#endif
		/// <summary>
		/// Loads the OOXML formatted document report file <see cref="FileFormat.OpenXml"/> defined by <see cref="LoadAsync(Stream, FileFormat)"/> method asynchronously.
		/// </summary>
		/// <param name="stream">A specified file stream.</param>
		/// <returns>Task running asynchronously.</returns>
		/// <remarks>Note this method uses own internal implementation of open xml.</remarks>
		public async Task LoadFromOpenXmlAsync(Stream stream)
		{
			_mainSection.Clear();
			OpenXmlReader r = new OpenXmlReader(this);
			using (C1.Zip.C1ZipFile zip = new C1.Zip.C1ZipFile(stream))
			{
				r.Load(zip);
			}
			await stream.FlushAsync();
		}
#if WINDOWS_UWP
		/// <summary>
		/// Loads the RTF formatted document report file <see cref="FileFormat.Rtf"/> defined by <see cref="LoadAsync(Stream, FileFormat)"/> method asynchronously.
		/// </summary>
		/// <param name="file">A specified <see cref="StorageFile"/> for file document.</param>
		/// <returns>Task running asynchronously.</returns>
		public async Task LoadFromRtfAsync(StorageFile file)
		{
			using (var filleStream = await file.OpenAsync(FileAccessMode.Read))
			{
				Stream stream = filleStream.AsStream();
				LoadFromRtf(stream);
				await filleStream.FlushAsync();
			}
		}
#endif
		/// <summary>
		/// Loads the OOXML formatted document report file <see cref="FileFormat.OpenXml"/> from a specified stream.
		/// </summary>
		/// <param name="stream">A specified file stream with OOXML format.</param>
		public void LoadFromOpenXml(Stream stream)
		{
			_mainSection.Clear();
			OpenXmlReader r = new OpenXmlReader(this);
			using (C1.Zip.C1ZipFile zip = new C1.Zip.C1ZipFile(stream))
			{
				r.Load(zip);
			}
		}
		/// <summary>
		/// Loads the RTF formatted document report file <see cref="FileFormat.Rtf"/> defined by <see cref="LoadAsync(Stream, FileFormat)"/> method.
		/// </summary>
		/// <param name="stream">A specified file stream with RTF format.</param>
		public void LoadFromRtf(Stream stream)
		{
			_mainSection.Clear();
			RtfReader rr = new RtfReader(this, stream);
			if (rr != null)
			{
				((RtfObject)_mainSection).Read(rr);
			}
		}
		/// <summary>
		/// Loads the document report file as a text defined by <see cref="LoadFromText"/> method.
		/// </summary>
		/// <param name="stream">A specified file stream with text format.</param>
		public void LoadFromText(Stream stream)
		{
			_mainSection.Clear();
			StreamReader sr = new StreamReader(stream, true);
			if (sr != null)
			{
				((RtfObject)_mainSection).Read(sr);
			}
		}
#if WINDOWS_UWP
		/// <summary>
		/// Saves the RTF formatted document report file <see cref="SaveAsync"/> defined by <see cref="FileFormat.Rtf"/> or by <see cref="FileFormat.OpenXml"/> asynchronously.
		/// </summary>
		/// <param name="file">A specified <see cref="StorageFile"/> for file document.</param>
		/// <param name="format">The <see cref="FileFormat"/> of a specified <see cref="StorageFile"/>.</param>
		/// <returns>Task running asynchronously.</returns>
		public async Task SaveAsync(StorageFile file, FileFormat format)
		{
			switch (format)
			{
				case FileFormat.Rtf:
					await SaveToRtfAsync(file);
					break;

				case FileFormat.OpenXml:
					await SaveToOpenXmlAsync(file);
					break;

				default:
					throw new NotSupportedException();
			}
		}
#endif
		/// <summary>
		/// Saves the RTF formatted document report file <see cref="SaveAsync"/> defined by <see cref="FileFormat.Rtf"/> or by <see cref="FileFormat.OpenXml"/> asynchronously.
		/// </summary>
		/// <param name="stream">A specified file <see cref="Stream"/>.</param>
		/// <param name="format">The <see cref="FileFormat"/> of a specified <see cref="Stream"/>.</param>
		/// <returns>Task running asynchronously.</returns>
		public async Task SaveAsync(Stream stream, FileFormat format)
		{
			switch (format)
			{
				case FileFormat.Rtf:
					SaveToRtf(stream);
					break;

				case FileFormat.OpenXml:
					await SaveToOpenXmlAsync(stream);
					break;

				default:
					throw new NotSupportedException();
			}
		}
		/// <summary>
		/// Saves the RTF or OOXML formatted document report file <see cref="FileFormat.Rtf"/> defined by <see cref="SaveAsync"/> method.
		/// </summary>
		/// <param name="stream">A specified file stream.</param>
		/// <param name="format">The <see cref="FileFormat"/> of a specified file stream.</param>
		public void Save(Stream stream, FileFormat format)
		{
			switch (format)
			{
				case FileFormat.Rtf:
					SaveToRtf(stream);
					break;

				case FileFormat.OpenXml:
					SaveToOpenXml(stream);
					break;
			}
		}
#if WINDOWS_UWP
		/// <summary>
		/// Saves the document report file as OOXML formatted <see cref="FileFormat.OpenXml"/>.
		/// </summary>
		/// <param name="file">A specified <see cref="StorageFile"/> for file document.</param>
		/// <returns>Task running asynchronously.</returns>
		internal async Task SaveToOpenXmlAsync(StorageFile file)
		{
			BeforeWrite();
			OpenXmlWriter w = new OpenXmlWriter(this);
			await w.SaveAsync(file);
		}
#endif
		/// <summary>
		/// Saves the document report file as OOXML formatted <see cref="FileFormat.OpenXml"/> asynchronously.
		/// </summary>
		/// <param name="stream">A specified file <see cref="Stream"/>.</param>
		/// <returns>Task running asynchronously.</returns>
		internal async Task SaveToOpenXmlAsync(Stream stream)
		{
			BeforeWrite();
			OpenXmlWriter w = new OpenXmlWriter(this);
			C1.Zip.C1ZipFile zip = new C1.Zip.C1ZipFile(stream, true);
			w.Save(zip);
			await stream.FlushAsync();
		}
		/// <summary>
		/// Saves the document report file as OOXML formatted <see cref="FileFormat.OpenXml"/>.
		/// </summary>
		/// <param name="stream">A specified file stream.</param>
		internal void SaveToOpenXml(Stream stream)
		{
			BeforeWrite();
			OpenXmlWriter w = new OpenXmlWriter(this);
			C1.Zip.C1ZipFile zip = new C1.Zip.C1ZipFile(stream, true);
			w.Save(zip);
		}
#if WINDOWS_UWP
		/// <summary>
		/// Saves the document report file as RTF formatted <see cref="FileFormat.Rtf"/> .
		/// </summary>
		/// <param name="file">A specified <see cref="StorageFile"/> for file document.</param>
		/// <returns>Task running asynchronously.</returns>
		internal async Task SaveToRtfAsync(StorageFile file)
		{
			using (var filleStream = await file.OpenAsync(FileAccessMode.ReadWrite))
			using (var stream = filleStream.AsStream())
			{
				stream.SetLength(0);
				SaveToRtf(stream);

				await filleStream.FlushAsync();
			}
		}
#endif
		/// <summary>
		/// Saves the document report file as RTF formatted <see cref="FileFormat.Rtf"/>.
		/// </summary>
		/// <param name="stream">A specified file stream.</param>
		internal void SaveToRtf(Stream stream)
		{
			bool needCopy = false;
			MemoryStream ms = stream as MemoryStream;
			if (ms == null)
			{
				ms = new MemoryStream();
				needCopy = true;
			}

			SaveToRtf(ms, false);

			if (needCopy)
			{
				ms.Seek(0, SeekOrigin.Begin);
				byte[] buffer = ms.ToArray();
				stream.Write(buffer, 0, buffer.Length);
				ms.Dispose();
			}
		}
		/// <summary>
		/// Saves the document report file as RTF formatted <see cref="FileFormat.Rtf"/>.
		/// </summary>
		/// <param name="stream">A specified file stream.</param>
		/// <param name="closable"><c>true</c> if need to close the stream, otherwise <c>false</c>.</param>
		internal void SaveToRtf(Stream stream, bool closable)
		{
			BeforeWrite();
			using (RtfWriter w = new RtfWriter(this, stream, closable))
			{
				_mainSection.Write(w);
			}
		}
		/// <summary>
		/// Saves the document report file as text.
		/// </summary>
		/// <param name="stream">A specified file <see cref="Stream"/>.</param>
		public void SaveToText(Stream stream)
		{
			BeforeWrite();
			using (StreamWriter w = new StreamWriter(stream))
			{
				_mainSection.Write(w);
			}
		}
		private void BeforeWrite()
		{
			AddReducedCurrentCanvas(false);
			_mainSection.BeforeWrite(this);
		}

		/// <summary>
		/// Clears all document content.
		/// </summary>
		public void Clear()
		{
			_mainSection.Clear();
		}

		/// <summary>
		/// Gets an enumerator that iterates through a collection.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _mainSection.GetEnumerator();
		}

		#endregion

		#region ** methods: internal and public

		/// <summary>
		/// Merge other document into this one.
		/// </summary>
		/// <param name="other">The <see cref="ElbeLioDocument"/> that this method appends it.</param>
		public void Merging(ElbeLioDocument other)
		{
			Merging(other, null);
		}
		/// <summary>
		/// Merge other document into this one.
		/// </summary>
		/// <param name="other">The <see cref="ElbeLioDocument"/> that this method appends it.</param>
		/// <param name="content">The <see cref="IRtfContent"/> that this method appends it to.</param>
		public void Merging(ElbeLioDocument other, IRtfContent content)
		{
			foreach (RtfFont f in other.Inner.Fonts)
				SetFont(f.Font, false);
			foreach (RtfColor c in other.Inner.Colors)
				GetColorIndex(c.Color);
			foreach (RtfStyle s in other.Inner.Styles)
				Inner.Styles.Add(s);

			if (other.Inner.ListTable != null)
				Inner.ListTable = other.Inner.ListTable;

			foreach (RtfObject obj in other.Inner.Content)
			{
				if (content == null)
				{
					Add(obj);
				}
				else
				{
					content.Add(obj);
				}
			}
		}
		#endregion

		#region ** methods
		/// <summary>
		/// Appends main inner document content with <see cref="RtfObject"/> object.
		/// </summary>
		/// <param name="obj">A specified <b>RtfObject</b> object.</param>
		public void Add(RtfObject obj)
		{
			if (obj is RtfSection)
			{
				_section = (RtfSection)obj;
				_mainSection.Add(_section);

				if (_section.SectionBreak != RtfSectionBreak.None)
				{
					Inner.CurrentPageIndex++;
					OnRtfPageAdded(new RtfPageAddedArgs(_section.Content));
				}

				_sectionChanged = false;
				_newPage = false;
				return;
			}

			if (_newPage)
			{
				if (_newDocument)
				{
					_sectionChanged = false;
					_newDocument = false;
					_newPage = false;
					OnRtfPageAdded(new RtfPageAddedArgs(_section.Content));
				}
				else
				{
					_newPage = false;
					if (CurrentPageIndex > 0 && _sectionChanged)
					{
						_mainSection.Add(_section);
					}
					else
					{
						_section.Add(new RtfPageBreak());
						if (obj is RtfTable)
						{
							_section.Add(new RtfParagraph());
						}
					}

					OnRtfPageAdded(new RtfPageAddedArgs(_section.Content));
					_sectionChanged = false;
				}

				_mainSection.CurrentPageIndex++;
			}

			if (!(obj is RtfEmpty))
			{
				_section.Add(obj);
			}
		}

		#endregion

		#region ** Shapes

		/// <summary>
		/// Adds specified <see cref="DrawingShape"/> to document.
		/// </summary>
		/// <param name="shape">A specified <b>DrawingShape</b> object for formatting the shape view.</param>
		public RtfShape AddShape(DrawingShape shape)
		{
			return _canvas.AddShape(shape);
		}

		private static string IntToRoman(int value)
		{
			if (value < 1 || value >= 6000)
				return value.ToString();

			StringBuilder sb = new StringBuilder(15);
			for (int d = 0; d < 4; d++)
			{
				int g = (int)Math.Pow(10, (double)(3 - d));
				int t = value / g;
				value -= t * g;
				if (t > 0)
				{
					sb.Append(_romanDigits[t - 1, d]);
				}
			}

			return sb.ToString();
		}

		private static string[,] _romanDigits = new string[,]
		{
			{
				"M",
				"C",
				"X",
				"I"
			},
			{
				"MM",
				"CC",
				"XX",
				"II"
			},
			{
				"MMM",
				"CCC",
				"XXX",
				"III"
			},
			{
				"MMMM",
				"CD",
				"XL",
				"IV"
			},
			{
				"MMMMM",
				"D",
				"L",
				"V"
			},
			{
				null,
				"DC",
				"LX",
				"VI"
			},
			{
				null,
				"DCC",
				"LXX",
				"VII"
			},
			{
				null,
				"DCCC",
				"LXXX",
				"VIII"
			},
			{
				null,
				"CM",
				"XC",
				"IX"
			}
		};

		private static string GetText(RtfListLevel listLevel)
		{
			int[] list = listLevel.LevelNumbers;

			switch (listLevel.ListType)
			{
				case RtfListType.EnclosedCircle:
				case RtfListType.Bullet:
				case RtfListType.FullWidthBullet:
					return "\uF0B7";
				case RtfListType.None:
					return "";
				default:
					if (list.Length == 3 && listLevel.Level >= 3)
					{
						return string.Format("%{0}.%{1}.%{2}.", listLevel.Level - 2, listLevel.Level - 1, listLevel.Level);
					}
					else if (list.Length == 2 && listLevel.Level >= 2)
					{
						return string.Format("%{0}.%{1}.", listLevel.Level - 1, listLevel.Level);
					}
					else
					{
						return string.Format("%{0}.", listLevel.Level);
					}
			}
		}
		internal int GetListId(RtfListTemplate template)
		{
			int listId = template.ListId;
			if (listId > 0)
				return listId;

			RtfListType listType = template.ListType;
			listId = 0;
			RtfListTable listTable = template.Owner as RtfListTable;
			if (listTable != null)
			{
				for (int i = 0; i < listTable.Count; i++)
				{
					RtfListTemplate t = listTable[i] as RtfListTemplate;
					if (t != null && t.ListType == listType)
					{
						listId = t.ListId > 0 ? t.ListId : t.Id;
						template.ListId = t.ListId = listId;
						return listId;
					}
				}
			}
			return listId;
		}

		internal RtfListTemplate GetListTemplate(RtfListType listType)
		{
			RtfListTemplate template = null;
			RtfListTable listTable = _mainSection.ListTable;

			if (listTable == null)
			{
				listTable = new RtfListTable(_mainSection);
				listTable.IsHybrid = false;
				_mainSection.ListTable = listTable;
			}
			else
			{
				for (int i = 0; i < listTable.Count; i++)
				{
					RtfListTemplate t = listTable[i] as RtfListTemplate;
					if (t != null && t.ListType == listType)
					{
						template = t;
						break;
					}
				}
			}

			if (template == null)
			{
				template = new RtfListTemplate(listTable);
				template.TemplateId = listTable.GetHashCode();
				template.LevelCount = 9;
				template.ListType = listType;
				listTable.Add(template);
				template.ListId = listTable.Count;

				List<int> numbers = new List<int>();
				for (int levelNum = 0; levelNum < template.LevelCount; levelNum++)
				{
					RtfListLevel listLevel = new RtfListLevel(template);
					int cur = levelNum + 1;

					if (listType == RtfListType.CardinalTextNumber)
					{
						numbers.Add(2 * levelNum + 3);
					}
					else
					{
						int last = numbers.Count;
						if (last > 0)
						{
							numbers[last - 1] = last;
						}
						else
						{
							numbers.Add(1 + last);
						}
					}

					listLevel.StartAt = 1;
					listLevel.ListType = listType;
					listLevel.Level = cur;
					listLevel.LevelNumbers = numbers.ToArray();
					listLevel.LevelText = GetText(listLevel);
					float dxt = cur * ListLevelIndent;
					List<float> indents = new List<float>();
					indents.Add(dxt);
					listLevel.Paragraph.TabIndents = indents.ToArray();
					listLevel.Paragraph.LeftIndent = dxt;
					listLevel.Paragraph.Hanging = ListLevelIndent;
					listLevel.Paragraph.Font = CurrentFont;

					Font font = DefaultFont;
					switch (listType)
					{
						case RtfListType.EnclosedCircle:
						case RtfListType.FullWidthBullet:
						case RtfListType.Bullet:
							font = new Font("Symbol", font.Size, font.Style);
							break;
					}

					listLevel.Text.Font = font;
					template.Add(listLevel);
				}
			}

			return template;
		}

		/// <summary>
		/// Adds custom list text to document.
		/// </summary>
		/// <param name="listType">The type of a specified <see cref="RtfListType"/> object.</param>
		/// <param name="pairs">An array of specified pairs <see cref="KeyValuePair{Int32, String}"/>.</param>
		public RtfListText[] AddListTexts(RtfListType listType, params KeyValuePair<int, string>[] pairs)
		{
			SetFont(_font, false);
			SetColor(_color);

			List<RtfListText> list = new List<RtfListText>();
			RtfListTemplate template = GetListTemplate(listType);
			StringFormat sf = new StringFormat();
			ListId = GetListId(template);

			for (int i = 0; i < pairs.Length; i++)
			{
				KeyValuePair<int, string> p = pairs[i];
				RtfParagraph par = new RtfParagraph(_section);

				if (p.Key > 0)
				{
					RtfListText lt = new RtfListText(par.Content);
					lt.ListLevel = p.Key - 1;
					lt.ListId = ListId;
					par.Add(lt);
					list.Add(lt);
				}

				SetParagraph(par, p.Value, _font, sf, 0);
				Add(par);
			}

			return list.ToArray();
		}

		/// <summary>
		/// Adds a specified string text content to the content of this document.
		/// </summary>
		/// <param name="text">The string that will be added to the document with formatting and other properties.</param>
		public RtfParagraph AddParagraph(string text)
		{
			return AddParagraph(text, _font, _color, _alignment);
		}
		/// <summary>
		/// Adds a specified string text content with font to the content of this document.
		/// </summary>
		/// <param name="text">The string that will be added to the document with formatting and other properties.</param>
		/// <param name="font">The <see cref="Font"/> object that will be added to the document with formatting and other properties.</param>
		public RtfParagraph AddParagraph(string text, Font font)
		{
			return AddParagraph(text, font, _color, _alignment);
		}
		/// <summary>
		/// Adds a specified string text content with font and color to the content of this document.
		/// </summary>
		/// <param name="text">The string that will be added to the document with formatting and other properties.</param>
		/// <param name="font">The <see cref="Font"/> object that will be added to the document with formatting and other properties.</param>
		/// <param name="clr">The <see cref="Color"/> object that will be added to the document with formatting and other properties.</param>
		public RtfParagraph AddParagraph(string text, Font font, Color clr)
		{
			return AddParagraph(text, font, clr, _alignment);
		}
		/// <summary>
		/// Adds a specified string text content with font, color, and alignment to the content of this document.
		/// </summary>
		/// <param name="text">The string that will be added to the document with formatting and other properties.</param>
		/// <param name="font">The <see cref="Font"/> object that will be added to the document with formatting and other properties.</param>
		/// <param name="clr">The <see cref="Color"/> object that will be added to the document with formatting and other properties.</param>
		/// <param name="align">The <see cref="RtfHorizontalAlignment"/> object that will be added to the document with formatting and other properties.</param>
		public RtfParagraph AddParagraph(string text, Font font, Color clr, RtfHorizontalAlignment align)
		{
			SetFont(font, false);
			SetColor(clr);
			RtfParagraph par = GetParagraph(text);
			par.Alignment = align;
			Add(par);
			return par;
		}

		/// <summary>
		/// Adds a specified <see cref="C1Bitmap"/> object to the content of this document.
		/// </summary>
		/// <param name="image">The <see cref="C1Bitmap"/> object that will be added to the document with formatting and other properties.</param>
		/// <returns><b>RtfPicture</b> that has rtf picture representation.</returns>
		public RtfPicture AddPicture(C1Bitmap image)
		{
			return AddPicture(image, _alignment);
		}
		/// <summary>
		/// Adds a specified <see cref="C1Bitmap"/> object with alignment to the content of this document.
		/// </summary>
		/// <param name="image">The <see cref="C1Bitmap"/> object that will be added to the document with formatting and other properties.</param>
		/// <param name="align">The <see cref="RtfHorizontalAlignment"/> object that will be added to the document with formatting and other properties.</param>
		/// <returns><b>RtfPicture</b> that has rtf picture representation.</returns>
		public RtfPicture AddPicture(C1Bitmap image, RtfHorizontalAlignment align)
		{
			RtfPicture p = new RtfPicture(_section, image);
			p.Alignment = align;
			Add(p);
			return p;
		}
		/// <summary>
		/// Adds a picture to the content of this document.
		/// </summary>
		/// <param name="image">The <see cref="C1Bitmap"/> object that will be added to the document with formatting and other properties.</param>
		/// <param name="wrap">The <see cref="ShapeWrapType"/> enumeration value that indicates how and whether text will wrap around the shape</param>
		/// <param name="zIndex">Specifies the top-most display of the picture using <see cref="ZIndexType.Front"/> or to display it where it is defined in the XAML using <see cref="ZIndexType.Default"/>.</param>
		public RtfShape AddPicture(C1Bitmap image, ShapeWrapType wrap, ZIndexType zIndex = ZIndexType.Default)
		{
			RtfPictureShape ps = new RtfPictureShape(image, -1, -1);
			ps.ZIndex = zIndex;
			ps.Wrap = wrap;
			Add(ps);
			return ps;
		}

#if WINDOWS_UWP
		/// <summary>
		/// Adds a specified <see cref="Windows.UI.Xaml.Media.Imaging.WriteableBitmap"/> object to the content of this document.
		/// </summary>
		/// <param name="image">The <see cref="WriteableBitmap"/> object that will be added to the document with formatting and other properties.</param>
		/// <returns><b>RtfPicture</b> that has rtf picture representation.</returns>
		public RtfPicture AddPicture(WriteableBitmap image)
		{
			return AddPicture(image, _alignment);
		}
#endif
#if WINDOWS_UWP
		/// <summary>
		/// Adds a specified <see cref="Windows.UI.Xaml.Media.Imaging.WriteableBitmap"/> object with alignment to the content of this document.
		/// </summary>
		/// <param name="image">The <see cref="WriteableBitmap"/> object that will be added to the document with formatting and other properties.</param>
		/// <param name="align">The <see cref="RtfHorizontalAlignment"/> object that will be added to the document with formatting and other properties.</param>
		/// <returns><b>RtfPicture</b> that has rtf picture representation.</returns>
		public RtfPicture AddPicture(WriteableBitmap image, RtfHorizontalAlignment align)
		{
			RtfPicture p = new RtfPicture(_section, image, ImageFormat.Png);
			p.Alignment = align;
			Add(p);
			return p;
		}
#endif
#if WINDOWS_UWP
		/// <summary>
		/// Adds a picture to the content of this document.
		/// </summary>
		/// <param name="image">The <see cref="WriteableBitmap"/> object that will be added to the document with formatting and other properties.</param>
		/// <param name="wrap">The <see cref="ShapeWrapType"/> enumeration value that indicates how and whether text will wrap around the shape</param>
		/// <param name="zIndex">Specifies the top-most display of the picture using <see cref="ZIndexType.Front"/> or to display it where it is defined in the XAML using <see cref="ZIndexType.Default"/>.</param>
		public RtfShape AddPicture(WriteableBitmap image, ShapeWrapType wrap, ZIndexType zIndex = ZIndexType.Default)
		{
			RtfPictureShape ps = new RtfPictureShape(image, 0, 0);
			ps.ZIndex = zIndex;
			ps.Wrap = wrap;
			Add(ps);
			return ps;
		}
#endif

		/// <summary>
		/// Adds bookmark with specified name to name collections to this document.
		/// </summary>
		/// <param name="name">The name of a specified bookmark used in internal name collection.</param>
		public void AddBookmark(string name)
		{
			AddBookmarkStart(name);
			AddBookmarkEnd(name);
		}
		/// <summary>
		/// Adds bookmark start with specified name to name collections to this document.
		/// </summary>
		/// <param name="name">The name of a specified bookmark used in internal name collection.</param>
		public RtfBookmarkStart AddBookmarkStart(string name)
		{
			RtfBookmarkStart bm = new RtfBookmarkStart(name);
			Add(bm);
			return bm;
		}
		/// <summary>
		/// Adds bookmark end with specified name to name collections to this document.
		/// </summary>
		/// <param name="name">The name of a specified bookmark used in internal name collection.</param>
		public RtfBookmarkEnd AddBookmarkEnd(string name)
		{
			RtfBookmarkEnd bm = new RtfBookmarkEnd(name);
			Add(bm);
			return bm;
		}
		/// <summary>
		/// Specifies a <see cref="RtfHyperlink"/> object with the given target to the main document content.
		/// </summary>
		/// <param name="target">A specified target.</param>
		/// <returns><b>RtfHyperlink</b> with the given target.</returns>
		public RtfHyperlink AddLink(string target)
		{
			return AddLink(target, null);
		}
		/// <summary>
		/// Specifies a <see cref="RtfHyperlink"/> object with the given target to the specified content.
		/// </summary>
		/// <param name="target">A specified target.</param>
		/// <param name="content">A specified content.</param>
		/// <returns><b>RtfHyperlink</b> with the given target.</returns>
		public RtfHyperlink AddLink(string target, IRtfContent content)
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
			return link;
		}

		/// <summary>
		/// Adds canvas with the specified <see cref="Rect"/> as a client rectangle to the document.
		/// </summary>
		/// <param name="rc">A <see cref="Rect"/> structure that contains a client rectangle.</param>
		public RtfDrawingCanvas AddCanvas(Rect rc)
		{
			AddReducedCurrentCanvas(false);
			_canvas = CreateCanvas(_section, rc);
			return _canvas;
		}

		#endregion

		#region ** public members
		#region ** shape
		/// <summary>
		/// Specifies shape rotation of the current shape.
		/// </summary>
		/// <param name="rotation">A specified shape rotation value.</param>
		public void ShapeRotation(float rotation)
		{
			if (_shape == null)
				throw new InvalidOperationException(Objects.Strings.Errors.NoSelectedShape);

			float val = (float)(rotation * (Math.PI / 180));
			_shape.Rotation = 187746.8f * val;
		}
		/// <summary>
		/// Specifies shape fill opacity of the current shape.
		/// </summary>
		/// <param name="opacity">A specified shape opacity value.</param>
		public void ShapeFillOpacity(int opacity)
		{
			if (_shape == null)
				throw new InvalidOperationException(Objects.Strings.Errors.NoSelectedShape);

			_shape.FillOpacity = (int)(65536 * opacity / 100);
		}
		/// <summary>
		/// Specifies hyperlink source of the current shape.
		/// </summary>
		/// <param name="source">A specified shape hyperlink source value.</param>
		public void ShapeHyperlink(string source)
		{
			if (_shape == null)
				throw new InvalidOperationException(Objects.Strings.Errors.NoSelectedShape);

			_shape.Hyperlink = source;
		}
		#endregion

		#region ** shape path
		internal void BeginPath(Pen pen, Color clr)
		{
			SetPen(pen);
			SetColor(clr);
			_pathShape = new RtfPathShape(_canvas);
		}

		internal void EndPath(bool closed)
		{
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
		#endregion

		#region ** line
		/// <summary>
		/// Draws a line from the specified <see cref="System.Windows.Point"/> object to the specified <see cref="System.Windows.Point"/> object.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="pt1">The <see cref="Point"/> that specifies the starting coordinate of the line.</param>
		/// <param name="pt2">The <see cref="Point"/> that specifies the ending coordinate of the line.</param>
		public void DrawLine(Pen pen, Point pt1, Point pt2)
		{
			DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
		}
		/// <summary>
		/// Draws a line from the specified coordinates.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="x1">The <b>x</b>-coordinate of the first point.</param>
		/// <param name="y1">The <b>y</b>-coordinate of the first point.</param>
		/// <param name="x2">The <b>x</b>-coordinate of the second point.</param>
		/// <param name="y2">The <b>y</b>-coordinate of the second point.</param>
		public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
		{
			Pen pn = pen;
			if (pn == null || pn.Color.A == 0)
				return;

			SetPen(pen);
			RtfShape sp;
			if (_pathShape != null)
			{
				_pathShape.AddPolyLine(x1, y1);
				_pathShape.AddPolyLine(x2, y2);
				sp = _pathShape;
			}
			else
			{
				sp = _shape = _canvas.GetLine((float)x1, (float)y1, (float)x2, (float)y2);
			}
			sp.LineWidth = (int)Math.Round(9525 * pen.Width);
			sp.Hyperlink = Hyperlink;
			sp.LineColor = pen.Color;
		}
		#endregion

		#region ** lines
		/// <summary>
		/// Draws a series of line segments that connect an array of points.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="points">An array of <see cref="Point"/> structures that represent the points to connect.</param>
		public void DrawPolyline(Pen pen, Point[] points)
		{
			Pen pn = pen;
			if (pn == null || pn.Color.A == 0)
				return;

			SetPen(pen);
			RtfShape sp;
			if (_pathShape != null)
			{
				for (int i = 0; i < points.Length; i++)
				{
					_pathShape.AddPolyLine(points[i].X, points[i].Y);
				}

				sp = _pathShape;
			}
			else
			{
				sp = _shape = _canvas.GetPolyline(points);
			}
			sp.LineWidth = (int)Math.Round(9525 * pen.Width);
			sp.Hyperlink = Hyperlink;
			sp.LineColor = pen.Color;
		}
		/// <summary>
		/// Draws a polygon defined by an array of points.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="points">An array of <see cref="Point"/> structures that represent the vertices of the polygon.</param>
		public void DrawPolygon(Pen pen, Point[] points)
		{
			Pen pn = pen;
			if (pn == null || pn.Color.A == 0)
				return;

			SetPen(pen);
			RtfShape sp;
			if (_pathShape != null)
			{
				for (int i = 0; i < points.Length; i++)
				{
					_pathShape.AddPolyLine(points[i].X, points[i].Y);
				}

				sp = _pathShape;
			}
			else
			{
				sp = _shape = _canvas.GetPolygon(points);
				sp.IsLine = true;
			}
			sp.LineWidth = (int)Math.Round(9525 * pen.Width);
			sp.Hyperlink = Hyperlink;
			sp.LineColor = pen.Color;
		}
		/// <summary>
		/// Fills the interior of a polygon defined by an array of points.
		/// </summary>
		/// <param name="clr">The <see cref="Color"/> of a specified color that fills the interior of a specified polygon.</param>
		/// <param name="points">An array of <see cref="Point"/> structures that represent the vertices of the polygon.</param>
		public void FillPolygon(Color clr, Point[] points)
		{
			if (clr.A == 0)
				return;

			SetColor(clr);
			RtfShape sp;
			if (_pathShape != null)
			{
				for (int i = 0; i < points.Length; i++)
				{
					_pathShape.AddPolyLine(points[i].X, points[i].Y);
				}

				sp = _pathShape;
			}
			else
			{
				if ((_shape is RtfPathShape) && ((RtfPathShape)_shape).Contains(points))
				{
					sp = _shape;
				}
				else
				{
					sp = _shape = _canvas.GetPolygon(points);
					sp.IsLine = false;
				}
			}
			sp.FillOpacity = (int)(65536 * clr.A / 255);
			sp.FillColor = clr;
			sp.IsFilled = true;
		}
		/// <summary>
		/// Draws a series of Bezier splines defined by an array of points.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="points">An array of <see cref="Point"/> structures that represent the points of the Bezier splines.</param>
		public void DrawBeziers(Pen pen, Point[] points)
		{
			if (points.Length < 4 || points.Length % 3 != 1)
				throw new InvalidOperationException(Objects.Strings.Errors.BeziersRequires);

			Pen pn = pen;
			if (pn == null || pn.Color.A == 0)
				return;

			SetPen(pen);
			RtfShape sp;
			if (_pathShape != null)
			{
				for (int i = 0; i < points.Length; i++)
				{
					_pathShape.AddPolyCurve(points[i].X, points[i].Y);
				}

				sp = _pathShape;
			}
			else
			{
				sp = _shape = _canvas.GetCurve(points);
			}
			sp.LineWidth = (int)Math.Round(9525 * pen.Width);
			sp.Hyperlink = Hyperlink;
			sp.LineColor = pen.Color;
			sp.IsLine = true;
			FillStroke(false, false, true);
		}
		/// <summary>
		/// Fills the interior of a closed curve defined by an array of points.
		/// </summary>
		/// <param name="clr">The <see cref="Color"/> of a specified color that fills the interior of a specified closed curve.</param>
		/// <param name="points">An array of <see cref="Point"/> structures that represent the vertices of the closed curve.</param>
		public void FillBeziers(Color clr, Point[] points)
		{
			if (points.Length < 4 || points.Length % 3 != 1)
				throw new InvalidOperationException(Objects.Strings.Errors.BeziersRequires);

			if ((points[0].X != points[points.Length - 1].X) ||
				(points[0].Y != points[points.Length - 1].Y))
				return;

			if (clr.A == 0)
				return;

			SetColor(clr);
			RtfShape sp;
			if (_pathShape != null)
			{
				for (int i = 0; i < points.Length; i++)
				{
					_pathShape.AddPolyCurve(points[i].X, points[i].Y);
				}

				sp = _pathShape;
			}
			else
			{
				if ((_shape is RtfPathShape) && ((RtfPathShape)_shape).Contains(points))
				{
					sp = _shape;
				}
				else
				{
					sp = _shape = _canvas.GetCurve(points);
					sp.IsLine = false;
				}
			}
			sp.FillOpacity = (int)(65536 * clr.A / 255);
			sp.FillColor = clr;
			sp.IsFilled = true;
		}
		#endregion

		#region ** path
		/// <summary>
		/// Draws the sequence of <see cref="Point"/> structures specified by a points defined by an array of points, given the types with multiple of three points, and optionally connects the start and end points.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="points">The array of <see cref="Point"/> structures that represent points defining the shape.</param>
		/// <param name="types"> The types defined by array of points.</param>
		/// <param name="close">True indicates to draw a line from the last point to the first point. False indicates not to draw the line.</param>
		public void DrawPath(Pen pen, Point[] points, byte[] types, bool close)
		{
			Pen pn = pen;
			if (pn == null || pn.Color.A == 0)
				return;

			SetPen(pen);
			_shape = _canvas.GetPolyShape(points, types, close);
			_shape.LineWidth = (int)Math.Round(9525 * pen.Width);
			_shape.Hyperlink = Hyperlink;
			_shape.LineColor = pen.Color;
		}
		/// <summary>
		/// Fills the interior of a sequence of <see cref="System.Windows.Point"/> structures specified by a points defined by an array of points, given the types with multiple of three points.
		/// </summary>
		/// <param name="clr">The <see cref="Color"/> of a specified color that fills the interior of a sequence.</param>
		/// <param name="points">The array of <see cref="Point"/> structures that represent points defining the shape.</param>
		/// <param name="types"> The types defined by array of points.</param>
		/// <param name="winding">True to fill using winding; false to pass false for this parameter to fill using alternate.</param>
		public void FillPath(Color clr, Point[] points, byte[] types, bool winding)
		{
			if (clr.A == 0)
				return;

			SetColor(clr);
			_shape = _canvas.GetPolyShape(points, types, true);
			_shape.FillOpacity = (int)(65536 * clr.A / 255);
			_shape.FillColor = clr;
			_shape.IsFilled = true;
		}
		#endregion

		#region ** rect
		/// <summary>
		/// Draws a rectangle<see cref="RtfRectangle"/> specified by coordinates, width, and height.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="x">The <b>x</b>-coordinate of topleft corner of <b>RtfRectangle</b>.</param>
		/// <param name="y">The <b>y</b>-coordinate of topleft corner of <b>RtfRectangle</b>.</param>
		/// <param name="width">The <b>width</b> of <b>RtfRectangle</b>.</param>
		/// <param name="height">The <b>height</b> of <b>RtfRectangle</b>.</param>
		public void DrawRectangle(Pen pen, double x, double y, double width, double height)
		{
			DrawRectangle(pen, new Rect((Real)(x), (Real)(y), (Real)(width), (Real)(height)));
		}
		/// <summary>
		///  Draws a rectangle<see cref="RtfRectangle"/> specified by <see cref="Rect"/>.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="rc">A specified <see cref="Rect"/> structures.</param>
		public void DrawRectangle(Pen pen, Rect rc)
		{
			Pen pn = pen;
			if (pn == null || pn.Color.A == 0)
				return;

			SetPen(pen);
			_shape = _canvas.GetRectangle(rc);
			_shape.LineWidth = (int)Math.Round(9525 * pen.Width);
			_shape.Hyperlink = Hyperlink;
			_shape.LineColor = pen.Color;
			_shape.IsLine = true;
		}
		/// <summary>
		/// Fills a rectangle<see cref="RtfRectangle"/> specified by coordinates, width, and height with specified color.
		/// </summary>
		/// <param name="clr">The <see cref="Color"/> of a specified color that fills the interior of a specified <see cref="Rect"/>.</param>
		/// <param name="x">The <b>x</b>-coordinate of topleft corner of <b>RtfRectangle</b>.</param>
		/// <param name="y">The <b>y</b>-coordinate of topleft corner of <b>RtfRectangle</b>.</param>
		/// <param name="width">The <b>width</b> of <b>RtfRectangle</b>.</param>
		/// <param name="height">The <b>height</b> of <b>RtfRectangle</b>.</param>
		public void FillRectangle(Color clr, double x, double y, double width, double height)
		{
			FillRectangle(clr, new Rect((Real)(x), (Real)(y), (Real)(width), (Real)(height)));
		}
		/// <summary>
		///  Fills a rectangle<see cref="RtfRectangle"/> specified by <see cref="Rect"/> with specified color.
		/// </summary>
		/// <param name="clr">The <see cref="Color"/> of a specified color that fills the interior of a specified <see cref="Rect"/>.</param>
		/// <param name="rc">A specified <see cref="Rect"/> structures.</param>
		public void FillRectangle(Color clr, Rect rc)
		{
			if (clr.A == 0)
				return;

			SetColor(clr);
			if ((_shape is RtfPathShape) && SLRect.Contains(rc, _shape.Rectangle))
			{
				_shape.FillColor = clr;
			}
			else
			{
				_shape = _canvas.GetRectangle(rc);
				_shape.IsLine = false;
			}
			_shape.FillOpacity = (int)(65536 * clr.A / 255);
			_shape.FillColor = clr;
			_shape.IsFilled = true;
		}

		/// <summary>
		/// Draws a rounded rectangle<see cref="RtfRectangle"/> specified by <see cref="Rect"/> structure and corners diameter.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="corners">The corners diameter to fill the interior of a specified <see cref="Rect"/>.</param>
		/// <param name="rc">A specified <see cref="Rect"/> structures.</param>
		public void DrawRectangle(Pen pen, Rect rc, Size corners)
		{
			Pen pn = pen;
			if (pn == null || pn.Color.A == 0)
				return;

			SetPen(pen);
			double arcsize = 10 * (corners.Width + corners.Height);
			_shape = _canvas.GetRoundRectangle(rc, arcsize);
			_shape.LineWidth = (int)Math.Round(9525 * pen.Width);
			_shape.Hyperlink = Hyperlink;
			_shape.LineColor = pen.Color;
			_shape.IsLine = true;
		}
		/// <summary>
		/// Fills a rounded rectangle<see cref="RtfRectangle"/> specified by <see cref="Rect"/> structure and corners diameter with specified color.
		/// </summary>
		/// <param name="clr">The <see cref="Color"/> of a specified color that fills the interior of a specified <see cref="Rect"/>.</param>
		/// <param name="rc">A specified <see cref="Rect"/> structures.</param>
		/// <param name="corners">The corners diameter to fill the interior of a specified <see cref="Rect"/>.</param>
		public void FillRectangle(Color clr, Rect rc, Size corners)
		{
			if (clr.A == 0)
				return;

			SetColor(clr);
			double arcsize = 10 * (corners.Width + corners.Height);
			if (arcsize > 0)
			{
				_shape = _canvas.GetRoundRectangle(rc, arcsize);
			}
			else
			{
				_shape = _canvas.GetRectangle(rc);
			}
			_shape.FillOpacity = (int)(65536 * clr.A / 255);
			_shape.FillColor = clr;
			_shape.IsFilled = true;
			_shape.IsLine = false;
		}
		#endregion

		#region ** ellipse
		/// <summary>
		/// Draws an ellipse<see cref="RtfEllipse"/> specified by a bounding rectangle specified by coordinates, width, and height.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="x">The <b>x</b>-coordinate of upper-left corner of the rectangle that defines <b>RtfEllipse</b>.</param>
		/// <param name="y">The <b>y</b>-coordinate of upper-left corner of the rectangle that defines <b>RtfEllipse</b>.</param>
		/// <param name="width">The width of the rectangle that defines <b>RtfEllipse</b>.</param>
		/// <param name="height">The height of the rectangle that defines <b>RtfEllipse</b>.</param>
		public void DrawEllipse(Pen pen, double x, double y, double width, double height)
		{
			DrawEllipse(pen, new Rect((Real)(x), (Real)(y), (Real)(width), (Real)(height)));
		}
		/// <summary>
		/// Draws an ellipse<see cref="RtfEllipse"/> specified by a specified bounding rectangle <see cref="Rect"/>.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="rc">A specified bounding <see cref="Rect"/>.</param>
		public void DrawEllipse(Pen pen, Rect rc)
		{
			Pen pn = pen;
			if (pn == null || pn.Color.A == 0)
				return;

			SetPen(pen);
			_shape = _canvas.GetEllipse(rc);
			_shape.LineWidth = (int)Math.Round(9525 * pen.Width);
			_shape.Hyperlink = Hyperlink;
			_shape.LineColor = pen.Color;
			_shape.IsLine = true;
		}
		/// <summary>
		/// Fills an ellipse<see cref="RtfEllipse"/> specified by a bounding rectangle specified by coordinates, width, and height with specified color.
		/// </summary>
		/// <param name="clr">The <see cref="Color"/> of a specified color that fills the interior of a specified bounding rectangle <see cref="Rect"/>.</param>
		/// <param name="x">The <b>x</b>-coordinate of upper-left corner of the rectangle that defines <b>RtfEllipse</b>.</param>
		/// <param name="y">The <b>y</b>-coordinate of upper-left corner of the rectangle that defines <b>RtfEllipse</b>.</param>
		/// <param name="width">The width of the rectangle that defines <b>RtfEllipse</b>.</param>
		/// <param name="height">The height of the rectangle that defines <b>RtfEllipse</b>.</param>
		public void FillEllipse(Color clr, double x, double y, double width, double height)
		{
			FillEllipse(clr, new Rect((Real)(x), (Real)(y), (Real)(width), (Real)(height)));
		}
		/// <summary>
		/// Fills an ellipse<see cref="RtfEllipse"/> specified by a specified bounding rectangle <see cref="Rect"/> with specified color.
		/// </summary>
		/// <param name="clr">The <see cref="Color"/> of a specified color that fills the interior of a specified bounding rectangle <see cref="Rect"/>.</param>
		/// <param name="rc">A specified bounding <see cref="Rect"/>.</param>
		public void FillEllipse(Color clr, Rect rc)
		{
			if (clr.A == 0)
				return;

			SetColor(clr);
			_shape = _canvas.GetEllipse(rc);
			_shape.FillOpacity = (int)(65536 * clr.A / 255);
			_shape.FillColor = clr;
			_shape.IsFilled = true;
			_shape.IsLine = false;
		}
		#endregion

		#region ** pie
		/// <summary>
		/// Draws a pie shape, <see cref="RtfArcShape"/>.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="rc">A <see cref="Rect"/> structure that defines the boundaries of the pie shape.</param>
		/// <param name="startAngle">The angle measured in degrees clockwise from the x-axis to the starting point of the arc.</param>
		/// <param name="sweepAngle">The angle measured in degrees clockwise from the <i>startAngle</i> parameter to ending point of the arc.</param>
		public void DrawPie(Pen pen, Rect rc, float startAngle, float sweepAngle)
		{
			Pen pn = pen;
			if (pn == null || pn.Color.A == 0)
				return;

			SetPen(pen);
			_shape = _canvas.GetPie(rc, startAngle, sweepAngle, true);
			_shape.LineWidth = (int)Math.Round(9525 * pen.Width);
			_shape.Hyperlink = Hyperlink;
			_shape.LineColor = pen.Color;
			_shape.IsLine = true;
		}
		/// <summary>
		/// Fills a pie shape, <see cref="RtfArcShape"/> with specified color.
		/// </summary>
		/// <param name="clr">The <see cref="Color"/> of a specified color that fills the interior of a specified pie shape.</param>
		/// <param name="rc">A <see cref="Rect"/> structure that defines the boundaries of the pie shape.</param>
		/// <param name="startAngle">The angle measured in degrees clockwise from the x-axis to the starting point of the arc.</param>
		/// <param name="sweepAngle">The angle measured in degrees clockwise from the <i>startAngle</i> parameter to ending point of the arc.</param>
		public void FillPie(Color clr, Rect rc, float startAngle, float sweepAngle)
		{
			if (clr.A == 0)
				return;

			SetColor(clr);
			_shape = _canvas.GetPie(rc, startAngle, sweepAngle, true);
			_shape.FillOpacity = (int)(65536 * clr.A / 255);
			_shape.FillColor = clr;
			_shape.IsFilled = true;
			_shape.IsLine = false;
		}
		#endregion

		#region ** arc
		/// <summary>
		/// Draws an arc representing a portion of an ellipse <see cref="RtfArcShape"/> specified by a specified pen.
		/// </summary>
		/// <param name="pen">The pen used for drawing lines and other shapes.</param>
		/// <param name="rc">A <see cref="Rect"/> structure that defines the boundaries of the pie shape.</param>
		/// <param name="startAngle">The angle measured in degrees clockwise from the x-axis to the starting point of the arc.</param>
		/// <param name="sweepAngle">The angle measured in degrees clockwise from the <i>startAngle</i> parameter to ending point of the arc.</param>
		public void DrawArc(Pen pen, Rect rc, float startAngle, float sweepAngle)
		{
			Pen pn = pen;
			if (pn == null)
				return;

			if (pn.Color.A == 0)
				return;

			SetPen(pen);
			if (_pathShape != null)
			{
				Point[] pts = ArcToCurves(rc, startAngle, sweepAngle);
				for (int i = 0; i < pts.Length; i++)
				{
					_pathShape.AddPolyCurve(pts[i].X, pts[i].Y);
				}
			}
			else
			{
				_shape = _canvas.GetArc(rc, startAngle, sweepAngle, true);
				_shape.LineWidth = (int)Math.Round(9525 * pen.Width);
				_shape.Hyperlink = Hyperlink;
				_shape.LineColor = pen.Color;
				_shape.IsLine = true;
			}
		}

		private Point[] ArcToCurves(Rect rc, float startAngle, float sweepAngle)
		{
			if (rc.IsEmpty)
				return new Point[0];

			List<Point> pnts = new List<Point>();

			if (sweepAngle > 360)
				sweepAngle = 360;
			else if (sweepAngle < -360)
				sweepAngle = -360;

			if (startAngle == 0 && sweepAngle == 360)
			{
				const double qt_PathKappa = 0.5522847498;

				double left = rc.X;
				double top = rc.Y;
				double right = rc.Width;
				double halfWidth = rc.Width / 2;
				float xc = (float)(halfWidth * qt_PathKappa);
				double bottom = rc.Height;
				double halfHeight = rc.Height / 2;
				float yc = (float)(halfHeight * qt_PathKappa);

				pnts.Add(new Point((Real)(left + right), (Real)(top + halfHeight)));
				pnts.Add(new Point((Real)(left + right), (Real)(top + halfHeight + yc)));
				pnts.Add(new Point((Real)(left + halfWidth + xc), (Real)(top + bottom)));
				pnts.Add(new Point((Real)(left + halfWidth), (Real)(top + bottom)));
				pnts.Add(new Point((Real)(left + halfWidth - xc), (Real)(top + bottom)));
				pnts.Add(new Point((Real)(left), (Real)(top + halfHeight + yc)));
				pnts.Add(new Point((Real)(left), (Real)(top + halfHeight)));
				pnts.Add(new Point((Real)(left), (Real)(top + halfHeight - yc)));
				pnts.Add(new Point((Real)(left + halfWidth - xc), (Real)(top)));
				pnts.Add(new Point((Real)(left + halfWidth), (Real)(top)));
				pnts.Add(new Point((Real)(left + halfWidth + xc), (Real)(top)));
				pnts.Add(new Point((Real)(left + right), (Real)(top + halfHeight - yc)));
				pnts.Add(new Point((Real)(left + right), (Real)(top + halfHeight)));
			}
			else
			{
				const double qt_PathKappa = 0.5522847498;

				double a = rc.Width / 2;
				double b = rc.Height / 2;

				int iterations = (int)(Math.Ceiling((double)(Math.Abs(sweepAngle) / 90f)));
				if (iterations == 0)
				{
					float startR = (float)(Math.PI * startAngle / 180);
					pnts.Add(new Point((Real)(rc.X + a + a * (float)Math.Cos(startR)), (Real)(rc.Y + b - b * (float)Math.Sin(startR))));
				}
				else
				{
					float sweepR = (float)(Math.PI * sweepAngle / (180 * iterations));
					for (int step = 0; step < iterations; ++step)
					{
						float startR = (float)(Math.PI * startAngle / 180 + step * sweepR);

						float cosStartR = (float)Math.Cos(startR);
						float sinStartR = (float)Math.Sin(startR);
						float cosStopR = (float)Math.Cos(startR + sweepR);
						float sinStopR = (float)Math.Sin(startR + sweepR);

						Point p1 = new Point((Real)(rc.X + a + a * cosStartR),
							(Real)(rc.Y + b - b * sinStartR));
						Point p4 = new Point((Real)(rc.X + a + a * cosStopR),
							(Real)(rc.Y + b - b * sinStopR));

						double dx1 = -a * sinStartR;
						double dy1 = -b * cosStartR;

						double dx2 = -a * sinStopR;
						double dy2 = -b * cosStopR;

						float kappa = (float)(qt_PathKappa * Math.Abs(sweepR) * 2 / Math.PI);

						if (step == 0)
							pnts.Add(p1);

						int sign = Math.Sign(sweepAngle);
						pnts.Add(SetLength(p1, new Point((Real)(p1.X + sign * dx1), (Real)(p1.Y + sign * dy1)), kappa));
						pnts.Add(SetLength(p4, new Point((Real)(p4.X - sign * dx2), (Real)(p4.Y - sign * dy2)), kappa));
						pnts.Add(p4);
					}
				}
			}

			return pnts.ToArray();
		}

		private Point SetLength(Point pt1, Point pt2, float kappa)
		{
			double dx = pt2.X - pt1.X;
			double dy = pt2.Y - pt1.Y;
			float len = (float)Math.Sqrt(dx * dx + dy * dy);

			var normalized = new Point((Real)(pt1.X + dx / len), (Real)(pt1.Y + dy / len));

			dx = normalized.X - pt1.X;
			dy = normalized.Y - pt1.Y;
			len = (float)Math.Sqrt(dx * dx + dy * dy) * kappa;

			return new Point((Real)(pt1.X + dx * len), (Real)(pt1.Y + dy * len));
		}

		#endregion

		#region ** element
#if WINDOWS_UWP
		/// <summary>
		/// Draws the specified <see cref="FrameworkElement"/> at the specified location, with a specified alignment and a specified <see cref="Stretch"/> mode.
		/// </summary>
		/// <param name="e">The <see cref="FrameworkElement"/> that will be added to the document.</param>
		/// <param name="rc">The <see cref="Rect"/> structure that specifies the bounds of the drawn <b>FrameworkElement</b>.</param>
		/// <param name="align">A specified content alignment.</param>
		/// <param name="stretch">A specified stretch mode.</param>
		/// <returns>Task running asynchronously.</returns>
		public async Task DrawElement(FrameworkElement e, Rect rc, ContentAlignment align, Stretch stretch)
		{
			var content = GetContentRectangle(ToPoints(e.RenderSize), rc, align, stretch);
			await DrawElementInternal(e, content, rc);
		}
#endif

#if WINDOWS_UWP
		/// <summary>
		/// Draws the specified <see cref="FrameworkElement"/> using the specified bounding rectangle and clipping rectangle.
		/// </summary>
		/// <param name="e">The <see cref="FrameworkElement"/> that will be added to the document.</param>
		/// <param name="rc"> The <see cref="Rect"/> structure that specifies the bounding rectangle of the drawn <b>FrameworkElement</b>.</param>
		/// <param name="rcClip">The <see cref="Rect"/> structure that specifies the clipping rectangle of the drawn <b>FrameworkElement</b>.</param>
		/// <returns>Task running asynchronously.</returns>
		public async Task DrawElement(FrameworkElement e, Rect rc, Rect rcClip)
		{
			await DrawElementInternal(e, rc, rcClip);
		}
#endif

#if WINDOWS_UWP
		/// <summary>
		/// Draws the specified <see cref="FrameworkElement"/> at the specified location and with the specified size.
		/// </summary>
		/// <param name="e">The <see cref="FrameworkElement"/> that specifies the bounds of the drawn <b>FrameworkElement</b>.</param>
		/// <param name="rc"> The <see cref="Rect"/> structure that specifies the bounds of the drawn <b>FrameworkElement</b>.</param>
		/// <returns>Task running asynchronously.</returns>
		public async Task DrawElement(FrameworkElement e, Rect rc)
		{
			await DrawElementInternal(e, rc, rc);
		}
#endif

#if WINDOWS_UWP
		private async Task DrawElementInternal(FrameworkElement e, Rect rc, Rect rcClip)
		{
			Size sz = ToPoints(e.RenderSize);
			if (sz.Width == 0 || sz.Height == 0)
				return;

			bool clip = false;
			if (rcClip != rc)
			{
				if (RectUnion(rcClip, rc) != rcClip)
				{
					clip = true;
					SetClipRect(rcClip);
				}
			}

			double xScale = rc.Width / sz.Width;
			double yScale = rc.Height / sz.Height;

			RtfElementRenderer re = new RtfElementRenderer(this, rc, xScale, yScale);
			await re.Render(e);

			if (clip)
			{
				ResetClipRect();
			}
		}
#endif

#if WINDOWS_UWP
		/// <summary>
		/// Raised before a element is rendered.
		/// </summary>
		public event EventHandler<DrawingElementEventArgs> DrawingElement;
#endif

#if WINDOWS_UWP
		/// <summary>
		/// Raises the <see cref="DrawingElement"/> event.
		/// </summary>
		/// <param name="e">A <see cref="DrawingElementEventArgs"/> that contains the event data.</param>
		protected internal virtual void OnDrawingElement(DrawingElementEventArgs e)
		{
			if (DrawingElement != null)
				DrawingElement(this, e);
		}
#endif

		#endregion

		#region ** measure

		private static Point[] BreakLines(string text, Font font, Rect rc, StringFormat sf)
		{
			List<Point> pts = new List<Point>();

			int lineBreak = -1;
			int firstChar = 0;
			int len = text != null ? text.Length : 0;
			bool needBreak = false;
			bool wrap = (sf.FormatFlags & StringFormatFlags.NoWrap) == 0;

			for (int i = 0; i < len; i++)
			{
				char ch = text[i];
				if (_breakChars.IndexOf(ch) < 0)
					continue;

				if (wrap)
				{
					needBreak = MeasureText(text.Substring(firstChar, i - firstChar + 1), font).Width > rc.Width;
				}

				if (!needBreak)
				{
					lineBreak = i;
				}

				if (ch == '\r' || ch == '\n')
				{
					if (needBreak && lineBreak > -1)
					{
						pts.Add(new Point(firstChar, lineBreak - firstChar + 1));
						firstChar = lineBreak + 1;
					}

					pts.Add(new Point(firstChar, i - firstChar));
					if (ch == '\r' && i + 1 < len && text[i + 1] == '\n')
					{
						i++;
					}

					firstChar = i + 1;
					needBreak = false;
					lineBreak = -1;
				}
				else if (needBreak)
				{
					if (lineBreak < 0)
					{
						lineBreak = i;
					}

					pts.Add(new Point(firstChar, lineBreak - firstChar + 1));
					i = firstChar = lineBreak + 1;
					needBreak = false;
					lineBreak = -1;
				}
			}

			if (firstChar < len)
			{
				if (wrap && !needBreak)
				{
					needBreak = MeasureText(text.Substring(firstChar, len - firstChar), font).Width > rc.Width;
				}

				if (needBreak && lineBreak > -1)
				{
					pts.Add(new Point(firstChar, lineBreak - firstChar + 1));
					firstChar = lineBreak + 1;
				}

				pts.Add(new Point(firstChar, len - firstChar));
			}

			return pts.ToArray();
		}

		private Size MeasureText(string text)
		{
			return MeasureText(text, _font);
		}

		internal static Size MeasureText(string text, Font font)
		{
			if (font == null)
				return Size.Empty;

			if (text == null)
				text = string.Empty;

#if WINDOWS_UWP
			C1.Util.FontSubSet subSet = RtfFont.GetFontSubSet(font);
			if (subSet == null)
			{
				subSet = XamlFontSubSet.GetFontSubSet(font);
			}
			if (subSet == null)
			{
				// MeasureString with no width comes back here, so it can't stand in for the subset:
				// text in a font with no subset is measured as taking no room.
				return new Size(0, 0);
			}

			int width, height;
			subSet.MeasureText(text, font.GdiVerticalFont, out width, out height, 1000);
			return new Size((Real)(width / 1000.0 * font.Size), (Real)(height / 1000.0 * font.Size));
#else
			// the Windows Forms build measures through GDI (368's ElbeLioDocument.w)
			return w(text, font);
#endif
		}

		/// <summary>
		/// Measures the specified string drawn with the specified font, width and format.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The <see cref="Font"/> used for measuring.</param>
		/// <param name="width">The maximum width of the text, or a negative value for unlimited width.</param>
		/// <param name="sf">A <see cref="StringFormat"/> that specifies the formatting.</param>
		/// <returns>The measured size.</returns>
		public static Size MeasureString(string text, Font font, double width, StringFormat sf)
		{
			if (width < 0)
				return MeasureText(text, font);

			double lineHeight = font.Size;
			Rect rc = new Rect(0, 0, (Real)(width), int.MaxValue);
			double height = BreakLines(text, font, rc, sf).Length * lineHeight + 0.5;
			return new Size((Real)(width), (Real)(height));
		}
		/// <summary>
		/// Measures the specified string drawn with the specified font and width.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The <see cref="Font"/> used for measuring.</param>
		/// <param name="width">The maximum width of the text.</param>
		/// <returns>The measured size.</returns>
		public static Size MeasureString(string text, Font font, double width)
		{
			return MeasureString(text, font, width, StringFormat.GenericDefault);
		}
		/// <summary>
		/// Measures the specified string drawn with the specified font.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The <see cref="Font"/> used for measuring.</param>
		/// <returns>The measured size.</returns>
		public static Size MeasureString(string text, Font font)
		{
			return MeasureString(text, font, -1, StringFormat.GenericDefault);
		}
		/// <summary>
		/// Gets the extra spacing per character needed for the text to fill the specified width.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The <see cref="Font"/> used for measuring.</param>
		/// <param name="width">The width to fill.</param>
		/// <returns>The expansion per character, or zero if the text is not narrower than the width.</returns>
		public static float MeasureExpand(string text, Font font, double width)
		{
			Size sz = MeasureText(text, font);
			if (width > sz.Width)
			{
				return (float)(width - sz.Width) / text.Length;
			}
			return 0;
		}
		/// <summary>
		/// Gets a font whose size makes the text fit the specified width.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The initial <see cref="Font"/>.</param>
		/// <param name="width">The width to fit.</param>
		/// <returns>The fitted <see cref="Font"/>.</returns>
		public static Font MeasureFontSize(string text, Font font, double width)
		{
			Font fnt = font;
			while (true)
			{
				Size sz = MeasureText(text, fnt);
				double delta = width - sz.Width;
				if (Math.Abs(delta) < 0.1 || delta < -text.Length)
					break;

				double size = fnt.Size + (float)(2 * delta / text.Length);
				byte charSet = fnt.GdiCharSet;
				bool vertical = fnt.GdiVerticalFont;
#if WINDOWS_UWP
				fnt = new Font(fnt.Name, (Real)(size), fnt.Style);
				fnt.GdiVerticalFont = vertical;
				fnt.GdiCharSet = charSet;
#else
				fnt = new Font(fnt.Name, (Real)(size), fnt.Style, GraphicsUnit.Point, charSet, vertical);
#endif
			}
			return fnt;
		}

		#endregion

		#region ** paragraph

		/// <summary>
		/// Creates an empty <see cref="RtfParagraph"/> with the specified font.
		/// </summary>
		/// <param name="font">The <see cref="Font"/> of the paragraph.</param>
		public RtfParagraph GetParagraph(Font font)
		{
			return GetParagraph(string.Empty, font);
		}
		/// <summary>
		/// Creates a <see cref="RtfParagraph"/> with the specified text.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		public RtfParagraph GetParagraph(string text)
		{
			StringFormat sf = new StringFormat();
			return GetParagraph(text, sf, 0);
		}
		/// <summary>
		/// Creates a <see cref="RtfParagraph"/> with the specified text and font.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The <see cref="Font"/> of the paragraph.</param>
		public RtfParagraph GetParagraph(string text, Font font)
		{
			StringFormat sf = new StringFormat();
			return GetParagraph(text, font, sf, 0);
		}
		/// <summary>
		/// Creates a <see cref="RtfParagraph"/> with the specified text and format.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="sf">A <see cref="StringFormat"/> that specifies the formatting.</param>
		public RtfParagraph GetParagraph(string text, StringFormat sf)
		{
			return GetParagraph(text, sf, 0);
		}
		/// <summary>
		/// Creates a <see cref="RtfParagraph"/> with the specified text, font and format.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The <see cref="Font"/> of the paragraph.</param>
		/// <param name="sf">A <see cref="StringFormat"/> that specifies the formatting.</param>
		public RtfParagraph GetParagraph(string text, Font font, StringFormat sf)
		{
			return GetParagraph(text, font, sf, 0);
		}
		/// <summary>
		/// Creates a <see cref="RtfParagraph"/> with the specified text, format and character expansion.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="sf">A <see cref="StringFormat"/> that specifies the formatting.</param>
		/// <param name="expand">The character expansion.</param>
		public RtfParagraph GetParagraph(string text, StringFormat sf, float expand)
		{
			return GetParagraph(text, _font, sf, expand);
		}
		/// <summary>
		/// Creates a <see cref="RtfParagraph"/> with the specified text, font, format and character expansion.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The <see cref="Font"/> of the paragraph.</param>
		/// <param name="sf">A <see cref="StringFormat"/> that specifies the formatting.</param>
		/// <param name="expand">The character expansion.</param>
		public RtfParagraph GetParagraph(string text, Font font, StringFormat sf, float expand)
		{
			RtfParagraph par = new RtfParagraph(_section);
			SetParagraph(par, text, font, sf, expand);
			return par;
		}

		internal void SetParagraph(RtfParagraph paragraph, string text, Font font, StringFormat sf, float expand)
		{
			if (text == null)
				text = string.Empty;

			if (!object.ReferenceEquals(_font, font))
			{
				SetFont(font, false);
			}

			bool clip = (sf.FormatFlags & StringFormatFlags.NoClip) == 0;
			bool wordWrap = (sf.FormatFlags & StringFormatFlags.NoWrap) == 0;
			bool vertical = (sf.FormatFlags & StringFormatFlags.DirectionVertical) != 0;
			paragraph.ForeColor = _color;
			paragraph.Clipped = clip;
			paragraph.WordWrap = wordWrap;

			if (vertical)
			{
				if ((sf.FormatFlags & StringFormatFlags.DirectionRightToLeft) != 0)
				{
					paragraph.TextFlow = RtfTextFlow.BottomToTop;
				}
				else
				{
					paragraph.TextFlow = RtfTextFlow.TopToBottom;
				}

#if WINDOWS_UWP
				switch (sf.LineAlignment)
				{
					case VerticalAlignment.Center:
						paragraph.Alignment = RtfHorizontalAlignment.Center;
						break;
					case VerticalAlignment.Bottom:
						paragraph.Alignment = RtfHorizontalAlignment.Right;
						break;
					case VerticalAlignment.Stretch:
						paragraph.Alignment = RtfHorizontalAlignment.Justify;
						break;
				}
#else
				SetAlignment(paragraph, sf.LineAlignment);
#endif
			}
			else
			{
#if WINDOWS_UWP
				switch (sf.Alignment)
				{
					case HorizontalAlignment.Center:
						paragraph.Alignment = RtfHorizontalAlignment.Center;
						break;
					case HorizontalAlignment.Right:
						paragraph.Alignment = RtfHorizontalAlignment.Right;
						break;
					case HorizontalAlignment.Stretch:
						paragraph.Alignment = RtfHorizontalAlignment.Justify;
						break;
				}
#else
				SetAlignment(paragraph, sf.Alignment);
#endif
			}

			RtfString str = null;
			foreach (string s in text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None))
			{
				if (str != null)
				{
					paragraph.Add(new RtfLineBreak());
				}

				str = new RtfString(s, _font);
				str.ForeColor = _color;
				str.BackColor = _backColor;
				str.Expand = expand;
				paragraph.Add(str);
			}
		}

		#endregion

		#region ** string
		private struct RtfRun
		{
			public bool IsLineBreak;
			public string Text;
			public Font Font;
			public Color Color;
		}

		struct RtfChunk
		{
			public string Text;
			public Font Font;
			public Color Color;
			public double Width;
		}

		struct RtfWord
		{
			public List<RtfChunk> NonWhitespace;
			public List<RtfChunk> Whitespace;
			public static RtfWord Make()
			{
				RtfWord word = new RtfWord();
				word.NonWhitespace = new List<RtfChunk>();
				word.Whitespace = new List<RtfChunk>();
				return word;
			}
		}
		struct RtfLineWords
		{
			public List<RtfWord> Words;

			public static RtfLineWords Make()
			{
				RtfLineWords lw = new RtfLineWords();
				lw.Words = new List<RtfWord>();
				return lw;
			}

		}
		struct RtfLineChunks
		{
			public double Height;
			public List<RtfChunk> Chunks;
			public static RtfLineChunks Make()
			{
				RtfLineChunks lc = new RtfLineChunks();
				lc.Chunks = new List<RtfChunk>();
				return lc;
			}
		}

		#endregion

		#region ** string text statics

		/// <summary>
		/// Draws a specified <b>String</b> using the specified font, color, and <see cref="RtfParagraph"/>.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="rc">A bounding <see cref="Rect"/> used for drawing text.</param>
		public void DrawString(string text, Rect rc)
		{
			DrawString(text, _font, _color, rc);
		}
		/// <summary>
		/// Draws a specified <b>String</b> using the specified font, color, and <see cref="RtfParagraph"/>.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The <see cref="Font"/> that will be applied for drawing text.</param>
		/// <param name="clr">The <see cref="Color"/> object that will be applied for drawing text.</param>
		/// <param name="rc">A bounding <see cref="Rect"/> used for drawing text.</param>
		public void DrawString(string text, Font font, Color clr, Rect rc)
		{
			StringFormat fmt = new StringFormat();
			DrawString(text, font, clr, rc, fmt);
		}
		/// <summary>
		/// Draws a specified <b>String</b> using the specified font, color, <see cref="RtfParagraph"/>, and attributes.
		/// </summary>
		/// <param name="text">A specified <b>String</b>.</param>
		/// <param name="font">The <see cref="Font"/> that will be applied for drawing text.</param>
		/// <param name="clr">The <see cref="Color"/> object that will be applied for drawing text.</param>
		/// <param name="rc">A bounding <see cref="Rect"/> used for drawing text.</param>
		/// <param name="sf">A <see cref="StringFormat"/> object that represents attributes such as line alignment for a <see cref="System.Drawing.Graphics"/> object.</param>
		public void DrawString(string text, Font font, Color clr, Rect rc, StringFormat sf)
		{
			if (text == null || text.Length == 0)
				return;

			SetFont(font, false);
			SetColor(clr);
			RtfParagraph par = GetParagraph(text, sf);
			DrawParagraph(rc, par);
		}
		/// <summary>
		/// Draws a specified <see cref="RtfParagraph"/> using the specified bounding rectangle and overlapping.
		/// </summary>
		/// <param name="rc">A bounding <see cref="Rect"/> used for drawing paragraph.</param>
		/// <param name="paragraph">A specified <see cref="RtfParagraph"/> to draw.</param>
		/// <param name="overlapping">If set to true, this <see cref="RtfParagraph"/> may overlap other paragraph.</param>
		public void DrawParagraph(Rect rc, RtfParagraph paragraph, bool overlapping = false)
		{
			if (paragraph == null)
				return;

			AddTextShape(rc, paragraph, overlapping);
			_shape.TextFlow = paragraph.TextFlow;
			_shape.IsFitShapeToText = true;

			if (!paragraph.WordWrap)
			{
				_shape.IsWrapText = false;
			}
		}

		internal void AddTextShape(Rect rc, RtfObject content, bool overlapping = false)
		{
			if (content == null)
				return;

			_shape = _canvas.GetText(rc, overlapping);
			_shape.ResultContent.Add(content);
			_shape.IsLine = false;
			_shape.TextLeft = 0;
			_shape.TextTop = 0;
			_shape.TextRight = 0;
			_shape.TextBottom = 0;
		}

#if WINDOWS_UWP
		/// <summary>
		/// Draws a specified <b>TextBlock</b> using the specified font, color, <see cref="RtfParagraph"/>, and attributes.
		/// </summary>
		/// <param name="tb">A specified <b>TextBlock</b>.</param>
		/// <param name="rc">A bounding <see cref="Rect"/> used for drawing text.</param>
		/// <param name="overlapping">If set to true, this <see cref="RtfParagraph"/> may overlap other paragraph.</param>
		public void DrawString(TextBlock tb, Rect rc, bool overlapping = false)
		{
			StringFormat sf = new StringFormat();
			sf.Alignment = tb.HorizontalAlignment;
			sf.LineAlignment = tb.VerticalAlignment;

			if (tb.Clip != null)
			{
				sf.FormatFlags = sf.FormatFlags & ~StringFormatFlags.NoClip;
			}
			if (tb.TextWrapping != TextWrapping.Wrap)
			{
				sf.FormatFlags = sf.FormatFlags | StringFormatFlags.NoWrap;
			}
			else
			{
				sf.FormatFlags = sf.FormatFlags & ~StringFormatFlags.NoWrap;
			}
			if (tb.LineStackingStrategy == LineStackingStrategy.BlockLineHeight)
			{
				sf.LineSpacing = ToPoints(tb.LineHeight);
			}

			DrawString(tb, rc, sf, overlapping);
		}
#endif

#if WINDOWS_UWP
		private void DrawString(TextBlock tb, Rect rc, StringFormat fmt, bool overlapping = false)
		{
			if (rc.Width <= 0 || rc.Height <= 0)
				return;

			var runs = ConvertToRuns(tb);
			if (tb.Text.Trim().Length == 0 && runs.Count == 0)
				return;

			if (fmt == null)
			{
				fmt = StringFormat.GenericDefault;
			}

			var scale = RtfElementRenderer.GetScaleTransform(tb);
			double lineHeight = ToPoints(tb.FontSize) * scale.Y;
			double? lineBreakHeight;
			if (tb.LineStackingStrategy == LineStackingStrategy.BlockLineHeight)
			{
				lineBreakHeight = ToPoints(tb.LineHeight) * scale.Y;
			}
			else
			{
				lineBreakHeight = null;
			}

			var lines = BreakLines(runs, lineHeight, rc, fmt);

			Point pos = new Point(rc.X, rc.Top);

			switch (fmt.Alignment)
			{
				case HorizontalAlignment.Center:
					pos.X += rc.Width / 2;
					break;
				case HorizontalAlignment.Right:
					pos.X += rc.Width;
					break;
			}

			double textHeight = 0;
			foreach (RtfLineChunks line in lines)
			{
				textHeight += line.Height;
			}

			double delta = rc.Height - textHeight;
			if (delta > 0)
			{
				switch (fmt.LineAlignment)
				{
					case VerticalAlignment.Center:
						pos.Y += delta / 2;
						break;
					case VerticalAlignment.Bottom:
						pos.Y += delta;
						break;
				}
			}

			foreach (var line in lines)
			{
				pos.X = rc.X;
				double lineHeightData = lineBreakHeight ?? line.Height;
				foreach (var chunk in line.Chunks)
				{
					SetFont(chunk.Font, false);
					SetColor(chunk.Color);
					Rect rcData = new Rect(pos.X, pos.Y, chunk.Width, lineHeightData * 0.775);
					var par = GetParagraph(chunk.Text);
					DrawParagraph(rcData, par, overlapping);
					pos.X += chunk.Width;
				}

				pos.Y += lineHeightData;
			}
		}
#endif

#if WINDOWS_UWP
		static List<RtfRun> ConvertToRuns(TextBlock tb)
		{
			var inlines = tb.Inlines;
			List<RtfRun> inls = new List<RtfRun>();

			for (int i = 0; i != inlines.Count; ++i)
			{
				var inl = inlines[i];

				if (inl is LineBreak)
				{
					inls.Add(new RtfRun() { IsLineBreak = true });
				}
				else if (inl is Run)
				{
					var run = (Run)inl;
					var brush = inl.Foreground as SolidColorBrush;
					var color = brush == null ? Colors.Black : brush.Color;
					Font font = new Font(tb, run);
					string text = run.Text;

					text = text.Replace("\r\n", "\n");
					text = text.Replace('\r', '\n');
					text = text.Replace('\t', ' ');
					text = text.Replace("\x200B", "");

					int start = 0;
					while (true)
					{
						int idx = text.IndexOf('\n', start);
						if (idx == -1)
							break;

						if (start != idx)
						{
							inls.Add(new RtfRun() { Text = text.Substring(start, idx - start), Font = font, Color = color });
						}

						inls.Add(new RtfRun() { IsLineBreak = true });
						start = idx + 1;
					}

					// Tail
					if (start != text.Length)
					{
						inls.Add(new RtfRun() { Text = text.Substring(start), Font = font, Color = color });
					}
				}
			}

			return inls;
		}
#endif
		#endregion

		#region ** image
		/// <summary>
		/// Draws a specified <b>C1Bitmap</b> image using the specified bounding <see cref="Rect"/> used for drawing image.
		/// </summary>
		/// <param name="image">A specified <b>C1Bitmap</b> to draw.</param>
		/// <param name="rc">A bounding <see cref="Rect"/> used for drawing image.</param>
		public void DrawImage(C1Bitmap image, Rect rc)
		{
			DrawImage(image, rc, Rect.Empty);
		}
#if WINDOWS_UWP
		/// <summary>
		/// Draws a portion of a specified <b>WriteableBitmap</b> image at a specified location.
		/// </summary>
		/// <param name="image">A specified <b>WriteableBitmap</b> to draw.</param>
		/// <param name="rcImage">A specified <see cref="Rect"/> used for drawing image.</param>
		/// <param name="rcClip">A <see cref="Rect"/> structure from the clipping rectangle of the entire image to be drawn.</param>
		public void DrawImage(WriteableBitmap image, Rect rcImage, Rect rcClip)
		{
			DrawImage(RtfPicture.GetBitmap(image), rcImage, rcClip);
		}
#endif
#if WINDOWS_UWP
		/// <summary>
		/// Draws a specified <b>WriteableBitmap</b> image using the specified <see cref="Rect"/>.
		/// </summary>
		/// <param name="image">A specified <b>WriteableBitmap</b> to draw.</param>
		/// <param name="rc">A <see cref="Rect"/> structure from the clipping shape of the entire image to be drawn.</param>
		public void DrawImage(WriteableBitmap image, Rect rc)
		{
			DrawImage(image, rc, Rect.Empty);
		}
#endif
		/// <summary>
		/// Draws a portion of a specified <b>C1Bitmap</b> image at a specified location.
		/// </summary>
		/// <param name="image">A specified <b>C1Bitmap</b> to draw.</param>
		/// <param name="rcImage">A specified <see cref="Rect"/> used for drawing image.</param>
		/// <param name="rcClip">A <see cref="Rect"/> structure from the clipping rectangle of the entire image to be drawn.</param>
		public void DrawImage(C1Bitmap image, Rect rcImage, Rect rcClip)
		{
			C1Bitmap bm = image;
			if (bm == null || rcImage == Rect.Empty)
				return;

			if (_shape != null && (_shape.DrawingShape is FilledShape))
			{
				Rect rc = rcImage;
				float lw = 1 + _shape.LineWidth / 9525f;
				if ((_shape is RtfPathShape) && ((RtfPathShape)_shape).IsCurve)
					lw *= 7;

				if (SLRect.Contains(SLRect.Inflate(rc, lw, lw), _shape.Rectangle))
				{
					if ((_shape is RtfPathShape) || SLRect.Contains(_shape.Rectangle, rc))
					{
						_shape.FillImage = bm;
						return;
					}
				}
			}

			_shape = _canvas.GetImage(rcImage);
			_shape.Picture = new RtfPicture(_section, bm);
			_shape.Picture.Height = (float)rcImage.Height;
			_shape.Picture.Width = (float)rcImage.Width;
			_shape.Hyperlink = Hyperlink;

			if (!rcClip.IsEmpty && rcClip != rcImage)
			{
				if (SLRect.Union(rcClip, rcImage) != rcClip)
				{
					Rect rcim = SLRect.Intersect(rcClip, rcImage);
					if (rcim.Left > rcImage.Left)
					{
						_shape.Picture.ClipLeft = (float)(rcim.Left - rcImage.Left);
					}
					if (rcim.Right < rcImage.Right)
					{
						_shape.Picture.ClipRight = (float)(rcImage.Right - rcim.Right);
					}
					if (rcim.Top > rcImage.Top)
					{
						_shape.Picture.ClipTop = (float)(rcim.Top - rcImage.Top);
					}
					if (rcim.Bottom < rcImage.Bottom)
					{
						_shape.Picture.ClipBottom = (float)(rcImage.Bottom - rcim.Bottom);
					}
				}
			}
		}

		#endregion

		#region ** canvas

		internal RtfDrawingCanvas CreateCanvas()
		{
			Rect rc = ClientRectangle;
			return CreateCanvas(_section, new Rect(0, 0, rc.Width, rc.Height));
		}

		internal static RtfDrawingCanvas CreateCanvas(RtfObject owner, Rect rc)
		{
			RtfDrawingCanvas canvas = new RtfDrawingCanvas(owner);
			canvas.Left = 0;
			canvas.Top = 0;
			canvas.Right = (float)rc.Width;
			canvas.Bottom = (float)rc.Height;

			canvas.GroupLeft = (float)rc.Left;
			canvas.GroupTop = (float)rc.Top;
			canvas.GroupRight = (float)rc.Right;
			canvas.GroupBottom = (float)rc.Bottom;
			return canvas;
		}

		internal void ReduceBounds(RtfDrawingCanvas canvas)
		{
		}

		internal void AddReducedCurrentCanvas(bool create)
		{
			if (_canvas != null && _canvas.Shapes.Count > 0 && !_section.Contains(_canvas))
			{
				ReduceBounds(_canvas);
				Add(_canvas);
			}

			if (create)
			{
				_canvas = CreateCanvas();
			}
		}

		#endregion

		#region ** page
		#region ** page break
		/// <summary>
		/// Puts a page break in this form at the current position.
		/// </summary>
		/// <param name="light">A specified light status flag notes that page will be added to current section as light as possible.</param>
		public void PageBreak(bool light = false)
		{
			AddReducedCurrentCanvas(true);

			if (!light)
			{
				_newPage = true;
			}
		}
		#endregion

		#region ** line break
		/// <summary>
		/// Ends the current line.
		/// </summary>
		public void LineBreak()
		{
			_newLine = true;
		}
		#endregion

		#region **  column break
		/// <summary>
		/// Schedules a column break, which will be issued before drawing the next string.
		/// </summary>
		public void ColumnBreak()
		{
			_newColumn = true;
		}
		#endregion
		#endregion
		#endregion

		#region ** methods

		/// <summary>
		/// Specifies page size and page margins <see cref="RtfSection"/> of the page for the document.
		/// </summary>
		/// <param name="pageSize">A specified page size.</param>
		/// <param name="margins">A specified page margins.</param>
		public void SetPageSettings(Size pageSize, Size margins)
		{
			float scale = 1;
			Size sz = new Size(pageSize.Width * scale, pageSize.Height * scale);
			double left = margins.Width * scale;
			double top = margins.Height * scale;
			double right = margins.Width * scale;
			double bottom = margins.Height * scale;

			if ((sz != _section.PageSize) ||
				(left != _section.LeftMargin) || (top != _section.TopMargin) ||
				(right != _section.RightMargin) || (bottom != _section.BottomMargin))
			{
				_section = new RtfSection(_mainSection);
				_section.PageSize = sz;
				_section.LeftMargin = (float)left;
				_section.TopMargin = (float)top;
				_section.RightMargin = (float)right;
				_section.BottomMargin = (float)bottom;
				_sectionChanged = true;
			}
		}
		#endregion

		#region ** methods internal
		internal void CurrentReset()
		{
			_alignment = RtfHorizontalAlignment.Undefined;
			if (_font != null)
			{
				_font = new Font(_font.Name, _font.Size, RtfFontStyle.Regular);
			}
		}

		internal void Statistics(IRtfContent content, out int pages, out int words, out int chars, out int spaces, out int lines, out int paragraphs)
		{
			paragraphs = lines = spaces = chars = words = pages = 0;

			if (content == null)
				return;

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
					paragraphs++;
					lines++;
				}
				else if (obj is RtfString)
				{
					bool needCalc = true;
					string text = ((RtfString)obj).Text;
					for (int i = 0; i < text.Length; i++)
					{
						if (char.IsWhiteSpace(text[i]))
						{
							needCalc = true;
							spaces++;
						}
						else
						{
							if (needCalc)
							{
								needCalc = false;
								words++;
							}

							chars++;
						}
					}
				}

				if (obj is IRtfContent)
				{
					int p, w, c, s, l, g;
					Statistics(obj as IRtfContent, out p, out w, out c, out s, out l, out g);
					pages += p;
					words += w;
					chars += c;
					spaces += s;
					lines += l;
					paragraphs += g;
				}
			}
		}

		internal void Statistics(out int pages, out int words, out int chars, out int spaces, out int lines, out int paragraphs)
		{
			Statistics(Inner, out pages, out words, out chars, out spaces, out lines, out paragraphs);
			pages++;
		}

		internal Point[] BreakLines(string text, Font font, Rect rc, StringFormat fmt, int firstChar)
		{
			List<Point> pts = new List<Point>();

			int lineBreak = -1;
			int lastChar = 0;
			int len = text.Length;
			bool needBreak = false;
			bool wrap = (fmt.FormatFlags & StringFormatFlags.NoWrap) == 0;
#if WINDOWS_UWP
			double lineSpacing = fmt.GetLineSpacing(font.Size);
#else
			double lineSpacing = font.Size * 1.1; // System.Drawing's StringFormat has no line spacing: UWP's default
#endif

			for (int i = firstChar; i < len; i++)
			{
				if (rc.Height > 0 && (pts.Count * lineSpacing > rc.Height + lineSpacing))
				{
					firstChar = len;
					break;
				}

				if (wrap)
				{
					string s = text.Substring(firstChar, i - firstChar + 1);
					needBreak = CheckNeedBreak(s, font, rc.Width);
				}

				if (!needBreak)
				{
					lastChar = i;
					if (IsBreakPoint(text, i))
					{
						lineBreak = i;
					}
				}

				char ch = text[i];
				if (ch == '\r' || ch == '\n')
				{
					if (needBreak && lineBreak > -1)
					{
						pts.Add(new Point(firstChar, lineBreak - firstChar + 1));
						firstChar = lineBreak + 1;
					}

					pts.Add(new Point(firstChar, i - firstChar));
					if ((ch == '\r') && (i + 1 < len) && (text[i + 1] == '\n'))
					{
						i++;
					}

					firstChar = i + 1;
					needBreak = false;
					lineBreak = -1;
				}
				else
				{
					if (needBreak)
					{
						if (lineBreak < 0)
						{
							double tw = (int)(MeasureText(text.Substring(firstChar, lastChar - firstChar + 1), font).Width + 0.5);
							if (lastChar > 0 && rc.Width - tw <= 2)
							{
								lastChar--;
							}

							lineBreak = lastChar;
							if (lineBreak <= firstChar)
							{
								lineBreak = firstChar;
							}
						}

						pts.Add(new Point(firstChar, lineBreak - firstChar + 1));
						firstChar = i = lineBreak;
						firstChar++;
						lastChar = firstChar;
						needBreak = false;
						lineBreak = -1;
					}
				}
			}

			if (firstChar < len)
			{
				if (wrap && !needBreak)
				{
					string s = text.Substring(firstChar, len - firstChar);
					needBreak = CheckNeedBreak(s, font, rc.Width);
				}

				if (needBreak && lineBreak > -1)
				{
					pts.Add(new Point(firstChar, lineBreak - firstChar + 1));
					firstChar = lineBreak + 1;
				}

				pts.Add(new Point(firstChar, len - firstChar));
			}

			return pts.ToArray();
		}

		private RtfChunk MakeChunk(RtfRun run, string text)
		{
			var chunk = new RtfChunk();
			chunk.Color = run.Color;
			chunk.Font = run.Font;
			chunk.Text = text;
			chunk.Width = MeasureText(text, run.Font).Width;
			return chunk;
		}

		private List<RtfLineWords> BreakWords(List<RtfRun> runs)
		{
			List<RtfLineWords> lines = new List<RtfLineWords>();
			RtfLineWords line = RtfLineWords.Make();
			RtfWord word = RtfWord.Make();
			foreach (var run in runs)
			{
				if (run.IsLineBreak)
				{
					if (word.NonWhitespace.Count > 0)
					{
						line.Words.Add(word);
						word = RtfWord.Make();
					}
					lines.Add(line);
					line = RtfLineWords.Make();

					continue;
				}

				int start = 0;
				for (; start < run.Text.Length;)
				{
					var idx = run.Text.IndexOf(' ', start);
					if (idx == -1)
						break;

					if (idx != start)
					{
						// save whitespaces
						if (word.Whitespace.Count > 0)
						{
							line.Words.Add(word);
							word = RtfWord.Make();
						}

						word.NonWhitespace.Add(MakeChunk(run, run.Text.Substring(start, idx - start)));
					}

					// Eat whitespaces
					int next = idx;
					do
					{
						++next;
					} while (next < run.Text.Length && (run.Text[next] == ' '));

					word.Whitespace.Add(MakeChunk(run, run.Text.Substring(idx, next - idx)));
					start = next;
				}

				// Tail
				if (start < run.Text.Length)
				{
					if (word.Whitespace.Count > 0)
					{
						line.Words.Add(word);
						word = RtfWord.Make();
					}

					word.NonWhitespace.Add(MakeChunk(run, run.Text.Substring(start)));
				}
			}

			// Flush
			if (word.NonWhitespace.Count > 0)
			{
				line.Words.Add(word);
			}

			if (line.Words.Count > 0)
			{
				lines.Add(line);
			}

			return lines;
		}

		private List<RtfLineChunks> BreakLines(List<RtfRun> runs, double lineBreakHeight, Rect rc, StringFormat fmt)
		{
			bool wrap = (fmt.FormatFlags & StringFormatFlags.NoWrap) == 0;

			// NOTE: imp to avoid characters truncated
			rc.Width += (Real)1.01;

			var words = BreakWords(runs);

			List<RtfLineChunks> lines = new List<RtfLineChunks>();

			RtfLineChunks curLine = RtfLineChunks.Make();

			double width = 0;
			foreach (var lineWords in words)
			{
				foreach (RtfWord word in lineWords.Words)
				{
					// Break if overflows
					double w = 0;
					foreach (var chunk in word.NonWhitespace)
					{
						w += chunk.Width;
					}

					if (wrap && ((width + w) > rc.Width) && curLine.Chunks.Count > 0)
					{
						lines.Add(curLine);
						curLine = RtfLineChunks.Make();
						width = 0;
					}

					if (!wrap || ((width + w) <= rc.Width))
					{
						foreach (RtfChunk chunk in word.NonWhitespace)
						{
							if (chunk.Font.Size > curLine.Height)
							{
								curLine.Height = chunk.Font.Size;
							}

							curLine.Chunks.Add(chunk);
						}

						width += w;

						foreach (RtfChunk chunk in word.Whitespace)
						{
							width += chunk.Width;
						}

						if (!wrap || (width <= rc.Width))
						{
							foreach (RtfChunk chunk in word.Whitespace)
							{
								curLine.Chunks.Add(chunk);
							}
						}
						else
						{
							lines.Add(curLine);
							curLine = RtfLineChunks.Make();
							width = 0;
						}
					}
				}

				if (curLine.Chunks.Count == 0)
				{
					curLine.Height = lineBreakHeight;
				}

				lines.Add(curLine);
				curLine = RtfLineChunks.Make();
				width = 0;
			}

			if (curLine.Chunks.Count > 0)
			{
				lines.Add(curLine);
			}

			return lines;
		}

		private bool CheckNeedBreak(string text, Font font, double width)
		{
			return ((int)Math.Ceiling(MeasureText(text, font).Width) >= width + 1);
		}

		private static bool IsBreakPoint(string text, int index)
		{
			return (text[index] >= 256) || (_breakChars.IndexOf(text[index]) > -1);
		}

#if !WINDOWS_UWP
		// System.Drawing's StringFormat aligns by StringAlignment (near, centre, far) both ways
		private static void SetAlignment(RtfParagraph paragraph, StringAlignment alignment)
		{
			if (alignment == StringAlignment.Center)
				paragraph.Alignment = RtfHorizontalAlignment.Center;
			else if (alignment == StringAlignment.Far)
				paragraph.Alignment = RtfHorizontalAlignment.Right;
		}

#endif
		private static Rect RectUnion(Rect rc1, Rect rc2)
		{
			Rect rc = rc1;
#if WINDOWS_UWP
			rc.Union(rc2);
#else
			rc = Rect.Union(rc, rc2);
#endif
			return rc;
		}

#if WINDOWS_UWP
		private static Rect GetContentRectangle(Size sz, Rect rc, ContentAlignment align, Stretch stretch)
		{
			/// <see cref="https://msdn.microsoft.com/en-us/library/system.windows.media.stretch.aspx"/> for more info.
			double scale = 1;
			switch (stretch)
			{
				case Stretch.Fill:
					sz.Width = rc.Width;
					sz.Height = rc.Height;
					break;

				case Stretch.Uniform:
					scale = sz.Width > 0 && sz.Height > 0 ? Math.Min(rc.Width / sz.Width, rc.Height / sz.Height) : 0;
					sz.Width *= scale;
					sz.Height *= scale;
					break;

				case Stretch.UniformToFill:
					scale = sz.Width > 0 && sz.Height > 0 ? Math.Max(rc.Width / sz.Width, rc.Height / sz.Height) : 0;
					sz.Width *= scale;
					sz.Height *= scale;
					break;
			}

			Rect content = new Rect(rc.X, rc.Y, sz.Width, sz.Height);

			double delta = rc.Height - content.Height;
			switch (align)
			{
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					content.Y += delta / 2;
					break;

				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					content.Y += delta;
					break;
			}

			delta = rc.Width - content.Width;
			switch (align)
			{
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					content.X += delta / 2;
					break;

				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					content.X += delta;
					break;
			}

			return content;
		}
#endif
		#endregion

		#region ** static methods
		internal static void RtfTest(bool condition)
		{
			if (!condition)
				throw new FormatException(Objects.Strings.Errors.IncorrectRtf);
		}

		internal static void XmlTest(bool condition)
		{
			if (!condition)
				throw new FormatException(Objects.Strings.Errors.IncorrectXml);
		}

		internal static void DocxTest(bool condition)
		{
			if (!condition)
				throw new FormatException(Objects.Strings.Errors.IncorrectDocx);
		}

		internal static bool IsWhiteSpace(char ch)
		{
			switch (ch)
			{
				case '\0':
				case '\n':
				case '\f':
				case '\r':
				case '\t':
				case ' ':
					return true;

				default:
					return false;
			}
		}

		internal static bool IsDelimiter(char ch)
		{
			switch (ch)
			{
				case '{':
				case '}':
				case ' ':
				case '\\':
					return true;

				default:
					return false;
			}
		}

		internal static bool IsStringDelimiter(char ch)
		{
			switch (ch)
			{
				case ';':
				case '{':
				case '}':
				case '\\':
					return true;

				default:
					return false;
			}
		}

		internal static RtfBorderStyle GetBorderStyle(string style)
		{
			switch (style)
			{
				case "brdrs": // 	Single thickness border.
					return RtfBorderStyle.Single;
				case "brdrdb": // 	Double border.
					return RtfBorderStyle.Double;
				case "brdrth": // 	Double thick border.
					return RtfBorderStyle.DoubleThick;
				case "brdrsh": // 	Shadowed border.
					return RtfBorderStyle.Shadowed;
				case "brdrdot": // 	Dotted border.
					return RtfBorderStyle.Dotted;
				case "brdrdash": // 	Dashed border.
					return RtfBorderStyle.Dashed;
				case "brdrdashsm": // 	Dash small border.
					return RtfBorderStyle.DashSmall;
				case "brdrhair": // Hairline border.
					return RtfBorderStyle.Hairline;
				case "brdrdashd": // 	Dot dashed border.
					return RtfBorderStyle.DotDash;
				case "brdrdashdd": // 	Dot dot dashed border.
					return RtfBorderStyle.DotDotDash;
				case "brdrtriple": //  	Triple border.
					return RtfBorderStyle.Triple;
				case "brdrtnthsg": //  	Thin thick border (small).
					return RtfBorderStyle.ThinThick;
				case "brdrthtnsg": //  	Thick thin border (small).
					return RtfBorderStyle.ThickThin;
				case "brdrtnthtnsg": //  	Thin thick thin border (small).
					return RtfBorderStyle.ThinThickThin;
				case "brdrthtnmg": //  	Thick thin border (medium).
					return RtfBorderStyle.ThickThinMedium;
				case "brdrtnthmg": //  	Thin thick border (medium).
					return RtfBorderStyle.ThinThickMedium;
				case "brdrtnthtnmg": //  	Thin thick thin border (medium).
					return RtfBorderStyle.ThinThickThinMedium;
				case "brdrthtnlg": //  	Thick thin border (large).
					return RtfBorderStyle.ThickThinLarge;
				case "brdrtnthlg": //  	Thin thick border (large).
					return RtfBorderStyle.ThinThickLarge;
				case "brdrtnthtnlg": //  	Thin thick thin border (large).
					return RtfBorderStyle.ThinThickThinLarge;
				case "brdrwavy": //  	Wavy border.
					return RtfBorderStyle.Wavy;
				case "brdrwavydb": //  	Double wavy border.
					return RtfBorderStyle.DoubleWavy;
				case "brdrdashdotstr": //  	Striped border.
					return RtfBorderStyle.DashDotStroked;
				case "brdremboss": //  	Embossed border.
					return RtfBorderStyle.Emboss;
				case "brdrengrave": //  	Engraved border.
					return RtfBorderStyle.Engrave;

				default:
					// 	Text displayed without style.
					//		brdrnone = None
					return RtfBorderStyle.Undefined;
			}
		}

		internal static string GetBorderStyleText(RtfBorderStyle style)
		{
			switch (style)
			{
				default:
					return "brdrs"; // 	Single thickness border.
				case RtfBorderStyle.Double:
					return "brdrdb"; // 	Double border.
				case RtfBorderStyle.DoubleThick:
					return "brdrth"; // 	Double thick border.
				case RtfBorderStyle.Shadowed:
					return "brdrsh"; // 	Shadowed border.
				case RtfBorderStyle.Dotted:
					return "brdrdot"; // 	Dotted border.
				case RtfBorderStyle.Dashed:
					return "brdrdash"; // 	Dashed border.
				case RtfBorderStyle.DashSmall:
					return "brdrdashsm"; // 	Dash small border.
				case RtfBorderStyle.Hairline:
					return "brdrhair"; // Hairline border.
				case RtfBorderStyle.DotDash:
					return "brdrdashd"; // 	Dot dashed border.
				case RtfBorderStyle.DotDotDash:
					return "brdrdashdd"; // 	Dot dot dashed border.
				case RtfBorderStyle.Triple:
					return "brdrtriple"; //  	Triple border.
				case RtfBorderStyle.ThickThin:
					return "brdrthtnsg"; //  	Thick thin border (small).
				case RtfBorderStyle.ThinThick:
					return "brdrtnthsg"; //  	Thin thick border (small).
				case RtfBorderStyle.ThinThickThin:
					return "brdrtnthtnsg"; //  	Thin thick thin border (small).
				case RtfBorderStyle.ThickThinMedium:
					return "brdrthtnmg"; //  	Thick thin border (medium).
				case RtfBorderStyle.ThinThickMedium:
					return "brdrtnthmg"; //  	Thin thick border (medium).
				case RtfBorderStyle.ThinThickThinMedium:
					return "brdrtnthtnmg"; //  	Thin thick thin border (medium).
				case RtfBorderStyle.ThickThinLarge:
					return "brdrthtnlg"; //  	Thick thin border (large).
				case RtfBorderStyle.ThinThickLarge:
					return "brdrtnthlg"; //  	Thin thick border (large).
				case RtfBorderStyle.ThinThickThinLarge:
					return "brdrtnthtnlg"; //  	Thin thick thin border (large).
				case RtfBorderStyle.Wavy:
					return "brdrwavy"; //  	Wavy border.
				case RtfBorderStyle.DoubleWavy:
					return "brdrwavydb"; //  	Double wavy border.
				case RtfBorderStyle.DashDotStroked:
					return "brdrdashdotstr"; //  	Striped border.
				case RtfBorderStyle.Emboss:
					return "brdremboss"; //  	Embossed border.
				case RtfBorderStyle.Engrave:
					return "brdrengrave"; //  	Engraved border.
			}
		}

		internal static Size GetPaperSizeInPoints(PaperKind paperKind)
		{
			switch (paperKind)
			{
				case PaperKind.A2:
					return new Size((Real)(1190.6), (Real)(1683.8));
				case PaperKind.A3:
					return new Size((Real)(841.9), (Real)(1190.6));
				case PaperKind.A3Extra:
					return new Size((Real)(912.8), (Real)(1261.4));
				case PaperKind.A3ExtraTransverse:
					return new Size((Real)(912.8), (Real)(1261.4));
				case PaperKind.A3Rotated:
					return new Size((Real)(1190.6), (Real)(841.9));
				case PaperKind.A3Transverse:
					return new Size((Real)(841.9), (Real)(1190.6));
				case PaperKind.A4:
					return new Size((Real)(595.3), (Real)(841.9));
				case PaperKind.A4Extra:
					return new Size(669, (Real)(912.8));
				case PaperKind.A4Plus:
					return new Size((Real)(595.3), (Real)(935.4));
				case PaperKind.A4Rotated:
					return new Size((Real)(841.9), (Real)(595.3));
				case PaperKind.A4Small:
					return new Size((Real)(595.3), (Real)(841.9));
				case PaperKind.A4Transverse:
					return new Size((Real)(595.3), (Real)(841.9));
				case PaperKind.A5:
					return new Size((Real)(419.5), (Real)(595.3));
				case PaperKind.A5Extra:
					return new Size((Real)(493.2), (Real)(666.1));
				case PaperKind.A5Rotated:
					return new Size((Real)(595.3), (Real)(419.5));
				case PaperKind.A5Transverse:
					return new Size((Real)(419.5), (Real)(595.3));
				case PaperKind.A6:
					return new Size((Real)(297.6), (Real)(419.5));
				case PaperKind.A6Rotated:
					return new Size((Real)(419.5), (Real)(297.6));
				case PaperKind.APlus:
					return new Size((Real)(643.5), (Real)(1009.1));
				case PaperKind.B4:
					return new Size((Real)(708.7), (Real)(1000.6));
				case PaperKind.B4Envelope:
					return new Size((Real)(708.7), (Real)(1000.6));
				case PaperKind.B4JisRotated:
					return new Size((Real)(1031.8), (Real)(728.5));
				case PaperKind.B5:
					return new Size((Real)(498.9), (Real)(708.7));
				case PaperKind.B5Envelope:
					return new Size((Real)(498.9), (Real)(708.7));
				case PaperKind.B5Extra:
					return new Size((Real)(569.8), (Real)(782.4));
				case PaperKind.B5JisRotated:
					return new Size((Real)(728.5), (Real)(515.9));
				case PaperKind.B5Transverse:
					return new Size((Real)(515.9), (Real)(728.5));
				case PaperKind.B6Envelope:
					return new Size((Real)(498.9), (Real)(354.3));
				case PaperKind.B6Jis:
					return new Size((Real)(362.8), (Real)(515.9));
				case PaperKind.B6JisRotated:
					return new Size((Real)(515.9), (Real)(362.8));
				case PaperKind.BPlus:
					return new Size((Real)(864.6), (Real)(1380.5));
				case PaperKind.C3Envelope:
					return new Size((Real)(918.4), (Real)(1298.3));
				case PaperKind.C4Envelope:
					return new Size((Real)(649.1), (Real)(918.4));
				case PaperKind.C5Envelope:
					return new Size((Real)(459.2), (Real)(649.1));
				case PaperKind.C65Envelope:
					return new Size((Real)(323.1), (Real)(649.1));
				case PaperKind.C6Envelope:
					return new Size((Real)(323.1), (Real)(459.2));
				case PaperKind.CSheet:
					return new Size(1224, 1584);
				case PaperKind.DLEnvelope:
					return new Size((Real)(311.8), (Real)(623.6));
				case PaperKind.DSheet:
					return new Size(1584, 2448);
				case PaperKind.ESheet:
					return new Size(2448, 3168);
				case PaperKind.Executive:
					return new Size(522, 756);
				case PaperKind.Folio:
					return new Size(612, 936);
				case PaperKind.GermanLegalFanfold:
					return new Size(612, 936);
				case PaperKind.GermanStandardFanfold:
					return new Size(612, 864);
				case PaperKind.InviteEnvelope:
					return new Size((Real)(623.6), (Real)(623.6));
				case PaperKind.IsoB4:
					return new Size((Real)(708.7), (Real)(1000.6));
				case PaperKind.ItalyEnvelope:
					return new Size((Real)(311.8), 652);
				case PaperKind.JapaneseDoublePostcard:
					return new Size((Real)(566.9), (Real)(419.5));
				case PaperKind.JapaneseDoublePostcardRotated:
					return new Size((Real)(419.5), (Real)(566.9));
				case PaperKind.JapanesePostcard:
					return new Size((Real)(283.5), (Real)(419.5));
				case PaperKind.JapanesePostcardRotated:
					return new Size((Real)(419.5), (Real)(283.5));
				case PaperKind.Ledger:
					return new Size(1224, 792);
				case PaperKind.Legal:
					return new Size(612, 1008);
				case PaperKind.LegalExtra:
					return new Size((Real)(667.8), 1080);
				case PaperKind.Letter:
					return new Size(612, 792);
				case PaperKind.LetterExtra:
					return new Size((Real)(667.8), 864);
				case PaperKind.LetterExtraTransverse:
					return new Size((Real)(667.8), 864);
				case PaperKind.LetterPlus:
					return new Size(612, (Real)(933.1));
				case PaperKind.LetterRotated:
					return new Size(792, 612);
				case PaperKind.LetterSmall:
					return new Size(612, 792);
				case PaperKind.LetterTransverse:
					return new Size((Real)(595.8), 792);
				case PaperKind.MonarchEnvelope:
					return new Size(279, 540);
				case PaperKind.Note:
					return new Size(612, 792);
				case PaperKind.Number10Envelope:
					return new Size(297, 684);
				case PaperKind.Number11Envelope:
					return new Size(324, 747);
				case PaperKind.Number12Envelope:
					return new Size(342, 792);
				case PaperKind.Number14Envelope:
					return new Size(360, 828);
				case PaperKind.Number9Envelope:
					return new Size((Real)(243.7), 639);
				case PaperKind.PersonalEnvelope:
					return new Size(261, 468);
				case PaperKind.Prc16K:
					return new Size((Real)(413.9), (Real)(609.4));
				case PaperKind.Prc16KRotated:
					return new Size((Real)(413.9), (Real)(609.4));
				case PaperKind.Prc32K:
					return new Size(275, 428);
				case PaperKind.Prc32KBig:
					return new Size(275, 428);
				case PaperKind.Prc32KBigRotated:
					return new Size(275, 428);
				case PaperKind.Prc32KRotated:
					return new Size(275, 428);
				case PaperKind.PrcEnvelopeNumber1:
					return new Size((Real)(289.1), (Real)(467.7));
				case PaperKind.PrcEnvelopeNumber10:
					return new Size((Real)(918.4), (Real)(1298.3));
				case PaperKind.PrcEnvelopeNumber10Rotated:
					return new Size((Real)(1298.3), (Real)(918.4));
				case PaperKind.PrcEnvelopeNumber1Rotated:
					return new Size((Real)(467.7), (Real)(289.1));
				case PaperKind.PrcEnvelopeNumber2:
					return new Size((Real)(289.1), (Real)(498.9));
				case PaperKind.PrcEnvelopeNumber2Rotated:
					return new Size((Real)(498.9), (Real)(289.1));
				case PaperKind.PrcEnvelopeNumber3:
					return new Size((Real)(354.3), (Real)(498.9));
				case PaperKind.PrcEnvelopeNumber3Rotated:
					return new Size((Real)(498.9), (Real)(354.3));
				case PaperKind.PrcEnvelopeNumber4:
					return new Size((Real)(311.8), (Real)(589.6));
				case PaperKind.PrcEnvelopeNumber4Rotated:
					return new Size((Real)(589.6), (Real)(311.8));
				case PaperKind.PrcEnvelopeNumber5:
					return new Size((Real)(311.8), (Real)(623.6));
				case PaperKind.PrcEnvelopeNumber5Rotated:
					return new Size((Real)(623.6), (Real)(311.8));
				case PaperKind.PrcEnvelopeNumber6:
					return new Size((Real)(340.2), 652);
				case PaperKind.PrcEnvelopeNumber6Rotated:
					return new Size(652, (Real)(340.2));
				case PaperKind.PrcEnvelopeNumber7:
					return new Size((Real)(453.5), 652);
				case PaperKind.PrcEnvelopeNumber7Rotated:
					return new Size(652, (Real)(453.5));
				case PaperKind.PrcEnvelopeNumber8:
					return new Size((Real)(340.2), (Real)(875.9));
				case PaperKind.PrcEnvelopeNumber8Rotated:
					return new Size((Real)(875.9), (Real)(340.2));
				case PaperKind.PrcEnvelopeNumber9:
					return new Size((Real)(649.1), (Real)(918.4));
				case PaperKind.PrcEnvelopeNumber9Rotated:
					return new Size((Real)(918.4), (Real)(649.1));
				case PaperKind.Quarto:
					return new Size((Real)(609.4), (Real)(779.5));
				case PaperKind.Standard10x11:
					return new Size(720, 792);
				case PaperKind.Standard10x14:
					return new Size(720, 1008);
				case PaperKind.Standard11x17:
					return new Size(792, 1224);
				case PaperKind.Standard12x11:
					return new Size(864, 792);
				case PaperKind.Standard15x11:
					return new Size(1080, 792);
				case PaperKind.Standard9x11:
					return new Size(648, 792);
				case PaperKind.Statement:
					return new Size(396, 612);
				case PaperKind.Tabloid:
					return new Size(792, 1224);
				case PaperKind.TabloidExtra:
					return new Size((Real)(841.7), 1296);
				case PaperKind.USStandardFanfold:
					return new Size(1071, 792);
			}

			return GetPaperSizeInPoints(PaperKind.Letter);
		}

		internal static CultureInfo GetCultureInfo(int langId)
		{
			string cultureName = CultureTable.GetNameByCode(langId);
			if (!string.IsNullOrEmpty(cultureName))
			{
				return new CultureInfo(cultureName);
			}
			else
			{
				return CultureInfo.CurrentUICulture;
			}
		}

		/// <summary>
		/// Converts a number in pixels to the equivalent number in points.
		/// </summary>
		/// <param name="pixels">Number to be converted.</param>
		/// <returns>The number converted to points.</returns>
		public static double ToPoints(double pixels)
		{
			return pixels / 96.0 * 72.0;
		}
#if WINDOWS_UWP
		/// <summary>
		/// Converts a thickness in pixels to the equivalent thickness in points.
		/// </summary>
		/// <param name="pixels">Thickness to be converted.</param>
		internal static Thickness ToPoints(Thickness pixels)
		{
			return new Thickness()
			{
				Left = ToPoints(pixels.Left),
				Top = ToPoints(pixels.Top),
				Right = ToPoints(pixels.Right),
				Bottom = ToPoints(pixels.Bottom),
			};
		}
#endif

		/// <summary>
		/// Converts a size in pixels to the equivalent size in points.
		/// </summary>
		/// <param name="szPixels">Size to be converted.</param>
		public static Size ToPoints(Size szPixels)
		{
			return new Size((Real)(ToPoints(szPixels.Width)), (Real)(ToPoints(szPixels.Height)));
		}

		/// <summary>
		/// Converts a rectangle in pixels to the equivalent rectangle in points.
		/// </summary>
		/// <param name="rcPixels">Rectangle to be converted.</param>
		public static Rect ToPoints(Rect rcPixels)
		{
			return new Rect((Real)(ToPoints(rcPixels.X)), (Real)(ToPoints(rcPixels.Y)), (Real)(ToPoints(rcPixels.Width)), (Real)(ToPoints(rcPixels.Height)));
		}

		/// <summary>
		/// Converts a number in points to the equivalent number in pixels.
		/// </summary>
		/// <param name="points">Number in points to be converted.</param>
		/// <returns>The number converted to pixels.</returns>
		public static double ToPixels(double points)
		{
			return points / 72 * 96;
		}
		/// <summary>
		/// Converts a size in points to the equivalent size in pixels.
		/// </summary>
		/// <param name="szPoints">Size to be converted.</param>
		/// <returns>The size converted to pixels.</returns>
		public static Size ToPixels(Size szPoints)
		{
			return new Size((Real)(ToPixels(szPoints.Width)), (Real)(ToPixels(szPoints.Height)));
		}

		/// <summary>
		/// Converts a rectangle in points to the equivalent rectangle in pixels.
		/// </summary>
		/// <param name="rcPoints">Rectangle in points to be converted.</param>
		/// <returns>The rectangle converted to pixels.</returns>
		public static Rect ToPixels(Rect rcPoints)
		{
			return new Rect((Real)(ToPixels(rcPoints.X)), (Real)(ToPixels(rcPoints.Y)), (Real)(ToPixels(rcPoints.Width)), (Real)(ToPixels(rcPoints.Height)));
		}
		#endregion

		#region ** private methods
		internal int GetColorIndex(Color clr)
		{
			if (RtfColor.IsTransparent(clr))
			{
				return -1;
			}

			int i = 0, count = _mainSection.Colors.Count;
			for (; i < count; i++)
			{
				RtfColor rtfClr = _mainSection.Colors[i];
				if (rtfClr.Color.A == clr.A && rtfClr.Color.R == clr.R && rtfClr.Color.G == clr.G && rtfClr.Color.B == clr.B)
					return i;
			}
			_mainSection.Colors.Add(new RtfColor(clr));
			return i;
		}

		internal Color GetColorByIndex(int index)
		{
			RtfColorCollection clrs = _mainSection.Colors;
			if (index < clrs.Count)
			{
				return _mainSection.Colors[index].Color;
			}
			return Color.FromArgb(255, 0, 0, 0);
		}

		internal Color[] GetColorSchema(string schemaName)
		{
			if (!string.IsNullOrEmpty(schemaName))
			{
				if (_colorSchemas.ContainsKey(schemaName) &&
					_colorSchemas[schemaName] != null)
				{
					return _colorSchemas[schemaName];
				}
			}

			return DefaultColorSchema;
		}

		internal void SetColorSchema(string schemaName, Color[] colors)
		{
			Color[] baseColors = DefaultColorSchema;
			if (colors == null)
				colors = baseColors;
			else
			{
				List<Color> list = new List<Color>();
				for (int i = 0; i < baseColors.Length; i++)
				{
					if (i < colors.Length && !RtfColor.IsEmpty(colors[i]))
					{
						list.Add(colors[i]);
					}
					else
					{
						list.Add(baseColors[i]);
					}
				}

				colors = list.ToArray();
			}

			if (_colorSchemas.ContainsKey(schemaName))
			{
				_colorSchemas[schemaName] = colors;
			}
			else
			{
				_colorSchemas.Add(schemaName, colors);
			}

		}

		internal Color GetColorByName(string colorName, string schemaName)
		{
			int idx = GetColorIndex(colorName);
			Color[] schema = GetColorSchema(schemaName);
			Color color = schema[idx];
			return color;
		}

		internal void SetColorByName(string colorName, string schemaName, Color clr)
		{
			int idx = GetColorIndex(colorName);
			// a copy: GetColorSchema gives the shared DefaultColorSchema for a schema not yet set
			Color[] schema = (Color[])GetColorSchema(schemaName).Clone();
			if (schema[idx] != clr)
			{
				schema[idx] = clr;
				SetColorSchema(schemaName, schema);
			}
		}

		internal Color GetThemeColor(int theme)
		{
			return GetThemeColor(theme, GetColorSchema("Office"));
		}

		internal bool IsThemeColor(Color clr, out int theme, out double tint)
		{
			tint = 0;
			theme = 0;
			Color[] baseClrs = GetColorSchema("Office");

			for (int i = 0; i < baseClrs.Length; i++)
			{
				if (clr.Equals(baseClrs[i]))
				{
					tint = 0;
					theme = i;
					return true;
				}

				if (clr.A < 255)
				{
					double t = (clr.A / 255.0) - 1;
					if (GetTintColor(baseClrs[i], t).Equals(clr))
					{
						tint = t;
						theme = i;
						return !double.IsNaN(tint);
					}
				}
				else
				{
					double r = 1 - (255 - clr.R) / (255.1 - baseClrs[i].R);
					double g = 1 - (255 - clr.G) / (255.1 - baseClrs[i].G);
					double b = 1 - (255 - clr.B) / (255.1 - baseClrs[i].B);
					if (r < 0 || g < 0 || b < 0)
						continue;

					double drr = 0.5 / Math.Abs(1 + clr.R - baseClrs[i].R);
					double drg = 0.5 / Math.Abs(1 + clr.G - baseClrs[i].G);
					double drb = 0.5 / Math.Abs(1 + clr.B - baseClrs[i].B);
					if (Math.Abs(r - g) < 3 * (drr + drg) / 4 &&
						Math.Abs(g - b) < 3 * (drg + drb) / 4 &&
						Math.Abs(r - b) < 3 * (drr + drb) / 4)
					{
						int n = 0;
						double st = 0;
						if (drr < 0.1)
						{
							st += r;
							n++;
						}

						if (drg < 0.1)
						{
							st += g;
							n++;
						}

						if (drb < 0.1)
						{
							st += b;
							n++;
						}

						tint = st / n;
						theme = i;
						return !double.IsNaN(tint);
					}
				}
			}

			return false;
		}

		internal static string GetColorName(Color clr)
		{
			string color = GetColorText(clr);
			switch (color)
			{
				case "000000":
					return "black";
				case "0000FF":
					return "blue";
				case "00FF00":
				case "008000":
					return "green";
				case "FF0000":
					return "red";
				case "FF00FF":
					return "magenta";
				case "FFFF00":
					return "yellow";
				case "FFFFFF":
					return "white";
				default:
					return "#" + color.ToLower();
			}
		}

		internal static string GetColorText(Color clr)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0:X2}", clr.R);
			sb.AppendFormat("{0:X2}", clr.G);
			sb.AppendFormat("{0:X2}", clr.B);
			return sb.ToString();
		}

		internal static int GetColorIndex(string colorName)
		{
			switch (colorName.Trim().ToLower())
			{
				default:
				case "lt1":
				case "bg1":
				case "window":
					return 0;
				case "dk1":
				case "tx1":
				case "windowtext":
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

		internal static Color GetThemeColor(int theme, Color[] colors)
		{
			Color clr;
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
			if (tint == 0 || double.IsNaN(tint)) return baseColor;

			byte alpha = baseColor.A;
			byte red = baseColor.R;
			byte green = baseColor.G;
			byte blue = baseColor.B;

			if (tint > 0)
			{
				double inverseTint = Math.Round(1.0 - tint, 2);
				red = (byte)Math.Round((red * inverseTint) + (255 * (1.0 - inverseTint)));
				green = (byte)Math.Round((green * inverseTint) + (255 * (1.0 - inverseTint)));
				blue = (byte)Math.Round((blue * inverseTint) + (255 * (1.0 - inverseTint)));
			}
			else
			{
				double newTint = Math.Round(1.0 + tint, 2);
				alpha = (byte)Math.Round(alpha * newTint);
				red = (byte)Math.Round(red * newTint);
				green = (byte)Math.Round(green * newTint);
				blue = (byte)Math.Round(blue * newTint);
			}

			return Color.FromArgb(alpha, red, green, blue);
		}

		internal void SetFont(Font font, bool init = false)
		{
			if (font == null)
				return;

			RtfFont rtfFont = null;
			int index = -1;
			foreach (RtfFont f in _mainSection.Fonts)
			{
				if (f.Matches(font))
				{
					rtfFont = f;
					index = _mainSection.Fonts.IndexOf((Font)f);
					break;
				}
			}
			if (rtfFont == null)
			{
				rtfFont = new RtfFont(font);
				index = _mainSection.Fonts.Count;
				_mainSection.Fonts.Add(rtfFont);
				rtfFont.Number = index;
			}
			else
			{
				rtfFont.SetFont(font);
			}

			if (!init)
			{
				_font = font;
				if (_defaultFont == null)
				{
					_defaultFont = font;
				}
			}
		}

		internal void SetPen(Pen pen)
		{
			if (pen == null)
				return;

			_pen = pen;
		}

		internal void SetColor(Color clr)
		{
			_color = clr;
			if (_color.A == 0)
				return;

			GetColorIndex(_color);
		}
		#endregion

		internal static Color[] DefaultColorSchema = new Color[]{ 
				Color.FromArgb(255, 255, 255, 255),   //background 1
				Color.FromArgb(255, 0, 0, 0),         //text       1
				Color.FromArgb(255, 239, 239, 231),   //background 2
				Color.FromArgb(255, 24, 73, 123),     //text       2
                                                     
				Color.FromArgb(255, 74, 130, 189),    //accent 1
				Color.FromArgb(255, 198, 81, 74),     //accent 2
				Color.FromArgb(255, 156, 186, 90),    //accent 3
				Color.FromArgb(255, 132, 101, 165),   //accent 4
				Color.FromArgb(255, 74, 174, 198),    //accent 5
				Color.FromArgb(255, 247, 150, 66),    //accent 6
                                                     
				Color.FromArgb(255, 24, 12, 189),     //hyperlink
				Color.FromArgb(255, 99, 0, 156),      //followed hyperlink
				                        				 };

		private static string _breakChars = " -\t\n\r";
	}
}
