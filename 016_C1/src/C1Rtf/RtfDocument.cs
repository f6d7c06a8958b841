/*
 * Builds an RTF document through a drawing-style API and reads or writes it as a file. Text,
 * images, bookmarks and hyperlinks go into the inner document's flow through AddElement. Shapes
 * are created through the inner document's SectionProperties. The class keeps shared state that
 * later calls depend on: the selected pen, brush, font and shape, and the pending page and line
 * breaks. StartNewPage, StartLine and SetPageLayout only set flags or values; the next AddElement
 * turns them into control words. The shape setters act on whichever shape the last Draw or Fill
 * call created. Metafile playback stores scale factors and hands the work to RtfMetafileRenderer.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace C1.C1Rtf
{
	/// <summary>
	/// Wraps the inner C1.C1Rtf.Objects.RtfDocument held in rtf, which owns the content, the colour
	/// and font tables, and the section properties. Every Add, Draw and Fill method ends up writing
	/// into that object.
	/// </summary>
	internal class RtfDocument
	{
		private bool skipEmpty;
		/// <summary>
		/// Callback with the MetafileRecordHandler signature. The constructor sets it to null and
		/// the caller assigns it.
		/// </summary>
		internal MetafileRecordHandler RecordCallback;
		private string shapeName = null;
		private bool showPen = true;
		private bool showBrush = true;
		/// <summary>
		/// Counts how many times AddElement has written a pending break or the document header, not
		/// how many elements were added. A section break is written only when this is above zero.
		/// </summary>
		private int elementCount = 0;
		/// <summary>
		/// Set by StartLine. AddElement consumes it by writing a line break before the next
		/// element.
		/// </summary>
		private bool newLine = false;
		/// <summary>
		/// Starts true so that the very first AddElement call takes the break branch and writes the
		/// document-level paper size and margins.
		/// </summary>
		private bool newPage = true;
		/// <summary>
		/// Cleared once the document header has been written. After that, pending breaks produce
		/// page, section or line breaks instead of the header.
		/// </summary>
		private bool firstPage = true;
		/// <summary>
		/// Ratio of the target rectangle to the metafile's image size, set by
		/// DrawMetafile(metafile, rect) before playback and exposed through ScaleX and ScaleY.
		/// </summary>
		private float scaleX = 1f;
		private float scaleY = 1f;

		/// <summary>
		/// Default page size, also returned by PageSize whenever the stored size is empty.
		/// </summary>
		private System.Drawing.SizeF pageSize = new System.Drawing.SizeF(612f, 792f);
		/// <summary>
		/// Set by the PageSize setter when the size really changes. AddElement reads it to choose
		/// between a section break and a plain page break, then clears it.
		/// </summary>
		private bool pageSizeChanged = false;
		private float leftMargin = 0f;
		private float rightMargin = 0f;
		/// <summary>
		/// The only margin with a non-zero default. It affects ContentBounds and the margin control
		/// words written by AddElement and AddSectionBreak.
		/// </summary>
		private float topMargin = 30f;
		private float bottomMargin = 0f;

		public RtfDocument()
		{
			this.RecordCallback = null;
			// Debug output starts on. Assigning through the property instead also prints the value
			// to the console.
			this.debugOutput = true;
			// The inner document receives this wrapper, so both objects stay paired for the
			// wrapper's whole lifetime.
			this.rtf = new C1.C1Rtf.Objects.RtfDocument(this);
		}
		public System.Drawing.SizeF PageSize
		{
			get
			{
				// An empty size, for example one assigned as SizeF.Empty, falls back to the
				// default instead of producing zero-sized pages.
				if (!this.pageSize.IsEmpty)
				{
					return this.pageSize;
				}
				return new System.Drawing.SizeF(612f, 792f);
			}
			set
			{
				// Assigning the same size again leaves pageSizeChanged alone, so no extra section
				// break is written.
				if (this.pageSize != value)
				{
					this.pageSizeChanged = true;
					this.pageSize = value;
				}
			}
		}
		public bool IsLandscape
		{
			get
			{
				// Compares the stored field directly, so an empty page size reads as not landscape
				// even though PageSize reports the default.
				return this.pageSize.Width > this.pageSize.Height;
			}
		}
		/// <summary>
		/// Inner object model. Every content, colour-table and font-table operation in this class
		/// goes through it.
		/// </summary>
		private C1.C1Rtf.Objects.RtfDocument rtf;
		private RtfReader rtfReader;
		private RtfWriter rtfWriter;
		private System.Drawing.Pen selectedPen;
		/// <summary>
		/// Holds null whenever the last brush given to SetBrush was not a SolidBrush.
		/// </summary>
		private System.Drawing.SolidBrush selectedBrush;
		/// <summary>
		/// Null until SelectFont is first called with a non-null font. CurrentFont, AddText(text),
		/// CreateText and DrawText(text, rect) dereference it.
		/// </summary>
		private C1.C1Rtf.Objects.RtfFont selectedFont;
		private System.Drawing.Drawing2D.FillMode fillMode;
		/// <summary>
		/// The shape most recently created by a Draw or Fill method. SetShapeRotation,
		/// SetShapeTransparency and SetShapeName modify it.
		/// </summary>
		private C1.C1Rtf.Objects.RtfShape selectedShape;
		private bool debugOutput;
		public bool SkipEmpty
		{
			get
			{
				return this.skipEmpty;
			}
			set
			{
				this.skipEmpty = value;
			}
		}
		public int ElementCount
		{
			get
			{
				return this.elementCount;
			}
			set
			{
				this.elementCount = value;
			}
		}
		public int Charset
		{
			get
			{
				// Reads and writes the inner document's RtfVersion value.
				return this.rtf.RtfVersion;
			}
			set
			{
				this.rtf.RtfVersion = value;
			}
		}

		public IDocumentInfo DocumentInfo
		{
			get
			{
				return this.rtf.InfoGroup;
			}
		}

		public string ShapeName
		{
			get
			{
				// A null name reads back as an empty string, so the drawing methods always assign
				// a non-null Hyperlink.
				if (this.shapeName != null)
				{
					return this.shapeName;
				}
				return "";
			}
			set
			{
				this.shapeName = value;
			}
		}
		public string Title
		{
			get
			{
				// Title is stored in the inner document's Generator property.
				return this.rtf.Generator;
			}
			set
			{
				this.rtf.Generator = value;
			}
		}
		public bool DebugOutput
		{
			get
			{
				return this.debugOutput;
			}
			set
			{
				Console.WriteLine("ddfffff {0}", value);
				this.debugOutput = value;
			}
		}
		private float offsetX;
		private float offsetY;
		public float OffsetX
		{
			get
			{
				return this.offsetX;
			}
			set
			{
				this.offsetX = value;
			}
		}
		public float OffsetY
		{
			get
			{
				return this.offsetY;
			}
			set
			{
				this.offsetY = value;
			}
		}
		public float LeftMargin
		{
			get
			{
				return this.leftMargin;
			}
			set
			{
				this.leftMargin = value;
			}
		}
		public float RightMargin
		{
			get
			{
				return this.rightMargin;
			}
			set
			{
				this.rightMargin = value;
			}
		}
		public float TopMargin
		{
			get
			{
				return this.topMargin;
			}
			set
			{
				this.topMargin = value;
			}
		}
		public float BottomMargin
		{
			get
			{
				return this.bottomMargin;
			}
			set
			{
				this.bottomMargin = value;
			}
		}
		public System.Drawing.RectangleF ContentBounds
		{
			get
			{
				// Example: with the default 612 x 792 page and margins of 0, 0, 30 and 0, this
				// gives the rectangle (0, 30, 612, 762).
				float width = this.pageSize.Width - this.leftMargin - this.rightMargin;
				float height = this.pageSize.Height - this.topMargin - this.bottomMargin;
				return new System.Drawing.RectangleF(this.leftMargin, this.topMargin, width, height);
			}
		}
		internal C1.C1Rtf.Objects.RtfElement CurrentElement
		{
			get
			{
				return this.rtf.ActiveItem;
			}
		}
		internal System.Drawing.Pen CurrentPen
		{
			get
			{
				return this.selectedPen;
			}
		}
		internal System.Drawing.Brush CurrentBrush
		{
			get
			{
				return this.selectedBrush;
			}
		}
		internal System.Drawing.Font CurrentFont
		{
			get
			{
				return this.selectedFont.Font;
			}
		}
		internal C1.C1Rtf.Objects.RtfShape CurrentShape
		{
			get
			{
				return this.selectedShape;
			}
		}
		internal int AnsiCodePage
		{
			get
			{
				// Follows the ANSI code page of the inner document's Culture.
				return this.rtf.Culture.TextInfo.ANSICodePage;
			}
		}
		internal float ScaleX
		{
			get
			{
				return this.scaleX;
			}
			set
			{
				this.scaleX = value;
			}
		}
		internal float ScaleY
		{
			get
			{
				return this.scaleY;
			}
			set
			{
				this.scaleY = value;
			}
		}
		internal bool ShowPen
		{
			get
			{
				return this.showPen;
			}
			set
			{
				this.showPen = value;
			}
		}
		internal bool ShowBrush
		{
			get
			{
				return this.showBrush;
			}
			set
			{
				this.showBrush = value;
			}
		}

		public void ReadFile(string fileName)
		{
			// FileShare.ReadWrite lets other processes keep the file open for writing while it is
			// read.
			using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				using (RtfReader reader = new RtfReader(fileStream))
				{
					// The reader is kept in a field and linked back to this wrapper before
					// parsing, so the parse can reach the wrapper's state.
					this.rtfReader = reader;
					reader.Document = this;
					// Clears existing content first, so reading replaces the document instead of
					// appending to it.
					this.rtf.Clear();
					this.rtf.Read(reader);
				}
			}
		}
		public void WriteFile(string fileName)
		{
			// FileMode.Create truncates an existing file before writing.
			using (FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
			{
				using (RtfWriter writer = new RtfWriter(fileStream))
				{
					this.rtfWriter = writer;
					writer.Document = this;
					// BeforeWrite runs on the inner document with this wrapper before
					// serialization starts, so it can finish the content before Write emits it.
					this.rtf.BeforeWrite(this);
					this.rtf.Write(writer);
				}
			}
		}
		public void Clear()
		{
			this.rtf.Clear();
		}

		/// <summary>
		/// Emits the control words that open a new section with the current page size and margins.
		/// When first is true, it writes "fet 0" instead of a "sect" group, because it runs as part
		/// of the document header rather than after earlier pages.
		/// </summary>
		private void AddSectionBreak(bool first)
		{
			if (first)
			{
				this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("fet", 0));
			}
			else
			{
				// The section break sits inside its own group together with its "f1" label, and
				// both the group and its Navigator are marked HasSpace.
				C1.C1Rtf.Objects.RtfGroup group = new C1.C1Rtf.Objects.RtfGroup("f1");
				group.Add(new C1.C1Rtf.Objects.RtfControlWord("sect"));
				group.Navigator.HasSpace = true;
				group.HasSpace = true;
				this.rtf.Add(group);
			}
			this.rtf.Add(new C1.C1Rtf.Objects.RtfControlWord("sectd"));
			this.rtf.ActiveItem.HasSpace = true;
			// The section-level page size and margins repeat the current properties, so later
			// pages can differ from the document-level values written in the header.
			this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("pgwsxn", (double)this.PageSize.Width));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("pghsxn", (double)this.PageSize.Height));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("marglsxn", (double)this.LeftMargin));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("margrsxn", (double)this.RightMargin));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("margtsxn", (double)this.TopMargin));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("margbsxn", (double)this.BottomMargin));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("linex", 0));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfControlWord("endnhere"));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("sectlinegrid", 360));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfControlWord("sectdefaultcl"));
			this.rtf.Add(new C1.C1Rtf.Objects.RtfControlWord("sftnbj"));
		}
		/// <summary>
		/// Flushes any pending break or document header, then adds element to the inner document
		/// and returns whatever rtf.Add returns. Only one branch runs per call, in priority order:
		/// first-page header, then page or section break, then line break.
		/// </summary>
		public int AddElement(C1.C1Rtf.Objects.RtfElement element)
		{
			if (this.newPage || this.newLine)
			{
				if (this.firstPage)
				{

					// Document-level paper size and margins are written once, before the first
					// element, using the values current at that moment.
					this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("paperw", (double)this.PageSize.Width));
					this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("paperh", (double)this.PageSize.Height));
					this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("margl", (double)this.LeftMargin));
					this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("margr", (double)this.RightMargin));
					this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("margt", (double)this.TopMargin));
					this.rtf.Add(new C1.C1Rtf.Objects.RtfNumericControl("margb", (double)this.BottomMargin));
					this.rtf.ActiveItem.HasSpace = true;
	

					// Makes sure black and white have colour-table entries as soon as the header
					// is written. GetColorIndex only appends a colour if it is missing.
					this.GetColorIndex(System.Drawing.Color.Black);
					this.GetColorIndex(System.Drawing.Color.White);

					// The header already carries the page size, so a change made before the first
					// element only adds the first-section variant of AddSectionBreak.
					if (this.pageSizeChanged)
					{
						this.AddSectionBreak(true);
					}
					this.pageSizeChanged = false;

					this.firstPage = false;
				}
				else if (this.newPage)
				{
					// Example: after SetPageLayout changes the size and StartNewPage is called,
					// the next element is preceded by a new section with the new size. Without a
					// size change, only a "page" word is written.
					if (this.elementCount > 0 && this.pageSizeChanged)
					{
						this.AddSectionBreak(false);
					}
					else
					{
						this.rtf.Add(new C1.C1Rtf.Objects.RtfControlWord("page"));
					}
					this.pageSizeChanged = false;
				}
				else if (this.newLine)
				{
					this.rtf.Add(new C1.C1Rtf.Objects.RtfControlWord("line"));
				}
				// Whichever break was written, both are done: a page break starts a new line too.
				this.newPage = false;
				this.newLine = false;
				this.elementCount++;
			}
			return this.rtf.Add(element);
		}
		public void AddText(string text)
		{
			// Uses the selected font and brush, so SelectFont must have run before. Otherwise
			// selectedFont is null and dereferencing it throws.
			this.AddAlignedText(text, this.selectedFont.Font, this.selectedBrush, ParagraphAlignment.Left);
		}
		public void AddText(string text, System.Drawing.Font font)
		{
			this.AddAlignedText(text, font, this.selectedBrush, ParagraphAlignment.Left);
		}
		public void AddText(string text, System.Drawing.Font font, System.Drawing.Brush brush)
		{
			this.AddAlignedText(text, font, brush, ParagraphAlignment.Left);
		}
		public void AddAlignedText(string text, System.Drawing.Font font, System.Drawing.Brush brush, ParagraphAlignment alignment)
		{
			// Null or empty text adds nothing, and the selected font and brush stay as they were.
			if (text == null || text.Length == 0)
			{
				return;
			}
			// Selecting the font first puts it in the font table, so IndexOfItem below finds its
			// index.
			this.SelectFont(font);
			this.SetBrush(brush);
			C1.C1Rtf.Objects.RtfParagraph paragraph = new C1.C1Rtf.Objects.RtfParagraph();
			paragraph.Alignment = alignment;
			paragraph.Content.Add(new C1.C1Rtf.Objects.RtfNumericControl("f", this.rtf.FontTable.IndexOfItem(this.selectedFont)));
			// The size is truncated before doubling. Example: 10.5 becomes 10, then 20. A size of
			// 10 also gives 20.
			paragraph.Content.Add(new C1.C1Rtf.Objects.RtfNumericControl("fs", (int)font.Size * 2));
			// Example: a colour found at table index 2 is written as cf3.
			paragraph.Content.Add(new C1.C1Rtf.Objects.RtfNumericControl("cf", 1 + this.GetColorIndex(this.selectedBrush != null ? this.selectedBrush.Color : System.Drawing.Color.Black)));
			// Marks the last control word before the text run as HasSpace, the same way CreateText
			// does.
			paragraph.Content.ActiveItem.HasSpace = true;
			paragraph.Content.Add(new C1.C1Rtf.Objects.TextRun(text));
			this.AddElement(paragraph);
		}
		public void AddImage(System.Drawing.Image image)
		{
			this.AddAlignedImage(image, ParagraphAlignment.Left);
		}
		public void AddAlignedImage(System.Drawing.Image image, ParagraphAlignment alignment)
		{
			// The alignment word is added as its own element before the picture. A pending break
			// is therefore written ahead of the alignment word. Alignment values other than the
			// four cases add no alignment word.
			switch (alignment)
			{
			case ParagraphAlignment.Left:
				this.AddElement(new C1.C1Rtf.Objects.RtfControlWord("ql"));
				break;
			case ParagraphAlignment.Center:
				this.AddElement(new C1.C1Rtf.Objects.RtfControlWord("qc"));
				break;
			case ParagraphAlignment.Right:
				this.AddElement(new C1.C1Rtf.Objects.RtfControlWord("qr"));
				break;
			case ParagraphAlignment.Justify:
				this.AddElement(new C1.C1Rtf.Objects.RtfControlWord("qj"));
				break;
			}
			this.AddElement(new C1.C1Rtf.Objects.RtfPicture(image));
		}

		public void AddBookmark(string name)
		{
			// A bookmark with no content between its start and its end: the start and end
			// destinations are added one after the other.
			this.AddBookmarkStartTo(name, null);
			this.AddBookmarkEndTo(name, null);
		}
		public void AddBookmarkTo(string name, C1.C1Rtf.Objects.RtfNavigator target)
		{
			this.AddBookmarkStartTo(name, target);
			this.AddBookmarkEndTo(name, target);
		}
		public void AddBookmarkStart(string name)
		{
			this.AddBookmarkStartTo(name, null);
		}
		public void AddBookmarkStartTo(string name, C1.C1Rtf.Objects.RtfNavigator target)
		{
			C1.C1Rtf.Objects.RtfDestination destination = new C1.C1Rtf.Objects.RtfDestination("bkmkstart");
			destination.HasSpace = true;
			destination.Add(new C1.C1Rtf.Objects.TextRun(name));
			// Without a target, the destination goes through AddElement and flushes any pending
			// break. With a target, it is added straight to that navigator, and the pending break
			// flags stay untouched.
			if (target == null)
			{
				this.AddElement(destination);
				return;
			}
			target.Add(destination);
		}

		public void AddBookmarkEnd(string name)
		{
			this.AddBookmarkEndTo(name, null);
		}
		public void AddBookmarkEndTo(string name, C1.C1Rtf.Objects.RtfNavigator target)
		{
			C1.C1Rtf.Objects.RtfDestination destination = new C1.C1Rtf.Objects.RtfDestination("bkmkend");
			destination.HasSpace = true;
			destination.Add(new C1.C1Rtf.Objects.TextRun(name));
			if (target == null)
			{
				this.AddElement(destination);
				return;
			}
			target.Add(destination);
		}

		public void AddField(string link, C1.C1Rtf.Objects.RtfParagraph text)
		{
			this.AddFieldTo(link, text, null);
		}
		public void AddFieldTo(string link, C1.C1Rtf.Objects.RtfParagraph text, C1.C1Rtf.Objects.RtfNavigator target)
		{
			C1.C1Rtf.Objects.RtfHyperlink hyperlink = new C1.C1Rtf.Objects.RtfHyperlink(link, text);
			if (target == null)
			{
				this.AddElement(hyperlink);
				return;
			}
			// For a paragraph target, the hyperlink goes into its Content instead of being added
			// to the paragraph node itself.
			if (target is C1.C1Rtf.Objects.RtfParagraph)
			{
				((C1.C1Rtf.Objects.RtfParagraph)target).Content.Add(hyperlink);
				return;
			}
			target.Add(hyperlink);
		}

		public void NameShape(string name, C1.C1Rtf.Objects.RtfShape shape)
		{
			// A shape's name is stored in its Hyperlink property. SetShapeName and the drawing
			// methods use the same property.
			shape.Hyperlink = name;
		}
		public void SetShapeRotation(float angle)
		{
			if (this.selectedShape == null)
			{
				throw new ArgumentNullException("Not shape selected.");
			}
			// Converts degrees to radians and then multiplies by a fixed factor. Example: 90
			// degrees gives about 1.5708 radians, which makes a Rotation of about 294912.
			float radians = (float)(angle * 0.017453292519943295);
			this.selectedShape.Rotation = 187746.8f * radians;
		}
		public void SetShapeTransparency(int percent)
		{
			if (this.selectedShape == null)
			{
				throw new ArgumentNullException("Not shape selected.");
			}
			// Integer arithmetic, multiplied before dividing. Example: 50 percent gives 65536 * 50
			// / 100 = 32768, and 100 percent gives 65536.
			this.selectedShape.FillOpacity = 65536 * percent / 100;
		}
		public void SetShapeName(string name)
		{
			if (this.selectedShape == null)
			{
				throw new ArgumentNullException("Not shape selected.");
			}
			this.selectedShape.Hyperlink = name;
		}
		internal void SetPenAndBrush(System.Drawing.Pen pen, System.Drawing.Brush brush)
		{
			this.SetPen(pen);
			this.SetBrush(brush);
		}
		internal void Reset()
		{
		}
		internal void ApplyFill(bool fill, bool stroke, bool close)
		{
			// Applies the fill mode last stored by SetFillMode.
			this.ApplyFillMode(fill, stroke, close, this.fillMode);
		}
		internal void ApplyFillMode(bool fill, bool stroke, bool close, System.Drawing.Drawing2D.FillMode mode)
		{
		}
		internal void SetFillMode(System.Drawing.Drawing2D.FillMode mode)
		{
			this.fillMode = mode;
		}
		public void DrawLine(System.Drawing.Pen pen, System.Drawing.PointF start, System.Drawing.PointF end)
		{
			this.DrawLine(pen, start.X, start.Y, end.X, end.Y);
		}
		public void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2)
		{
			// A null or transparent pen draws nothing. selectedShape then keeps pointing at the
			// previous shape, so shape setters called afterwards change that earlier shape.
			if (pen == null || pen.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetPen(pen);
			// The new shape becomes selectedShape, so the SetShape* methods called after this one
			// modify it.
			this.selectedShape = this.rtf.SectionProperties.CreateLine(x1, y1, x2, y2);
			// Line width is the pen width times 9525, truncated to an integer. Example: a 2-point
			// pen gives 19050.
			this.selectedShape.LineWidth = (int)(9525f * pen.Width);
			this.selectedShape.Hyperlink = this.ShapeName;
			this.selectedShape.LineColor = pen.Color;
		}
		public void DrawPolygon(System.Drawing.Pen pen, System.Drawing.PointF[] points)
		{
			if (pen == null || pen.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetPen(pen);
			this.selectedShape = this.rtf.SectionProperties.CreateClosedPolyline(points);
			this.selectedShape.LineWidth = (int)(9525f * pen.Width);
			this.selectedShape.Hyperlink = this.ShapeName;
			this.selectedShape.LineColor = pen.Color;
		}
		public void DrawCurve(System.Drawing.Pen pen, System.Drawing.PointF[] points)
		{
			if (pen == null || pen.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetPen(pen);
			this.selectedShape = this.rtf.SectionProperties.CreatePolyline(points);
			this.selectedShape.LineWidth = (int)(9525f * pen.Width);
			this.selectedShape.Hyperlink = this.ShapeName;
			this.selectedShape.LineColor = pen.Color;
			this.selectedShape.Line = true;
		}
		public void FillPolygon(System.Drawing.Brush brush, System.Drawing.PointF[] points)
		{
			// Only solid brushes are drawn. Any other brush type, null, or a transparent colour
			// adds no shape.
			System.Drawing.SolidBrush solidBrush = brush as System.Drawing.SolidBrush;
			if (solidBrush == null || solidBrush.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetBrush(brush);
			// The filled polygon uses CreatePolyline, as DrawCurve does, rather than the closed
			// polyline used by DrawPolygon. Filled is set to true and Line to false.
			this.selectedShape = this.rtf.SectionProperties.CreatePolyline(points);
			this.selectedShape.FillColor = solidBrush.Color;
			this.selectedShape.Filled = true;
			this.selectedShape.Line = false;
		}

		public void DrawBeziers(System.Drawing.Pen pen, System.Drawing.PointF[] points)
		{
			// Bezier data is a start point followed by three points per segment: 4, 7 and 10
			// points pass, while 5 or 6 throw. This check runs before the pen check, so a bad
			// count throws even with a null pen.
			if (points.Length < 4 || points.Length % 3 != 1)
			{
				throw new System.InvalidOperationException("DrawBeziers requires a vector with 3n+1 points (n>=1).");
			}
			if (pen == null || pen.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetPen(pen);
			this.selectedShape = this.rtf.SectionProperties.CreateBezierPath(points);
			this.selectedShape.LineWidth = (int)(9525f * pen.Width);
			this.selectedShape.Hyperlink = this.ShapeName;
			this.selectedShape.LineColor = pen.Color;
			this.selectedShape.Line = true;
			this.ApplyFill(false, false, true);
		}
		public void FillBeziers(System.Drawing.Brush brush, System.Drawing.PointF[] points)
		{
			if (points.Length < 4 || points.Length % 3 != 1)
			{
				throw new System.InvalidOperationException("DrawBeziers requires a vector with 3n+1 points (n>=1).");
			}
			// Only a closed path, where the first point equals the last, is filled. An open path
			// returns without creating a shape.
			if (points[0].X == points[points.Length - 1].X && points[0].Y == points[points.Length - 1].Y)
			{
				System.Drawing.SolidBrush solidBrush = brush as System.Drawing.SolidBrush;
				if (solidBrush == null || solidBrush.Color.Equals(System.Drawing.Color.Transparent))
				{
					return;
				}
				this.SetBrush(brush);
				this.selectedShape = this.rtf.SectionProperties.CreateBezierPath(points);
				this.selectedShape.FillColor = solidBrush.Color;
				this.selectedShape.Filled = true;
				this.selectedShape.Line = false;
			}
		}
		public void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height)
		{
			this.DrawRectangle(pen, new System.Drawing.RectangleF(x, y, width, height));
		}
		public void DrawRectangle(System.Drawing.Pen pen, System.Drawing.RectangleF rect)
		{
			if (pen == null || pen.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetPen(pen);
			this.selectedShape = this.rtf.SectionProperties.CreateRectangle(rect);
			this.selectedShape.LineWidth = (int)(9525f * pen.Width);
			this.selectedShape.Hyperlink = this.ShapeName;
			this.selectedShape.LineColor = pen.Color;
			this.selectedShape.Line = true;
		}
		public void FillRectangle(System.Drawing.Brush brush, float x, float y, float width, float height)
		{
			this.FillRectangle(brush, new System.Drawing.RectangleF(x, y, width, height));
		}
		public void FillRectangle(System.Drawing.Brush brush, System.Drawing.RectangleF rect)
		{
			System.Drawing.SolidBrush solidBrush = brush as System.Drawing.SolidBrush;
			if (solidBrush == null || solidBrush.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			// Passes the SolidBrush obtained from the cast. The other Fill methods pass the
			// original brush, which SetBrush casts the same way.
			this.SetBrush(solidBrush);
			this.selectedShape = this.rtf.SectionProperties.CreateRectangle(rect);
			this.selectedShape.FillColor = solidBrush.Color;
			this.selectedShape.Filled = true;
			this.selectedShape.Line = false;
		}
		public void DrawRoundedRectangle(System.Drawing.Pen pen, System.Drawing.RectangleF rect, System.Drawing.SizeF corner)
		{
			if (pen == null || pen.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetPen(pen);
			// The corner size's width and height are added and multiplied by 10. Example: a 5 x 5
			// corner gives a roundness of 100.
			float roundness = 10f * (corner.Width + corner.Height);
			this.selectedShape = this.rtf.SectionProperties.CreateRoundRectangle(rect, roundness);
			this.selectedShape.LineWidth = (int)(9525f * pen.Width);
			this.selectedShape.Hyperlink = this.ShapeName;
			this.selectedShape.LineColor = pen.Color;
			this.selectedShape.Line = true;
		}
		public void FillRoundedRectangle(System.Drawing.Brush brush, System.Drawing.RectangleF rect, System.Drawing.SizeF corner)
		{
			System.Drawing.SolidBrush solidBrush = brush as System.Drawing.SolidBrush;
			if (solidBrush == null || solidBrush.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetBrush(brush);
			float roundness = 10f * (corner.Width + corner.Height);
			this.selectedShape = this.rtf.SectionProperties.CreateRoundRectangle(rect, roundness);
			this.selectedShape.FillColor = solidBrush.Color;
			this.selectedShape.Filled = true;
			this.selectedShape.Line = false;
		}

		public void DrawEllipse(System.Drawing.Pen pen, float x, float y, float width, float height)
		{
			this.DrawEllipse(pen, new System.Drawing.RectangleF(x, y, width, height));
		}
		public void DrawEllipse(System.Drawing.Pen pen, System.Drawing.RectangleF rect)
		{
			if (pen == null || pen.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetPen(pen);
			this.selectedShape = this.rtf.SectionProperties.CreateEllipse(rect);
			this.selectedShape.LineWidth = (int)(9525f * pen.Width);
			this.selectedShape.Hyperlink = this.ShapeName;
			this.selectedShape.LineColor = pen.Color;
			this.selectedShape.Line = true;
		}
		public void FillEllipse(System.Drawing.Brush brush, float x, float y, float width, float height)
		{
			this.FillEllipse(brush, new System.Drawing.RectangleF(x, y, width, height));
		}
		public void FillEllipse(System.Drawing.Brush brush, System.Drawing.RectangleF rect)
		{
			System.Drawing.SolidBrush solidBrush = brush as System.Drawing.SolidBrush;
			if (solidBrush == null || solidBrush.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetBrush(brush);
			this.selectedShape = this.rtf.SectionProperties.CreateEllipse(rect);
			this.selectedShape.FillColor = solidBrush.Color;
			this.selectedShape.Filled = true;
			this.selectedShape.Line = false;
		}

		public void DrawPie(System.Drawing.Pen pen, System.Drawing.RectangleF rect, float startAngle, float sweepAngle)
		{
			if (pen == null || pen.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetPen(pen);
			// Pie and arc differ only in the factory used: CreateArcPath here, CreateArc in
			// DrawArc. Both are called with the same final argument, true.
			this.selectedShape = this.rtf.SectionProperties.CreateArcPath(rect, startAngle, sweepAngle, true);
			this.selectedShape.LineWidth = (int)(9525f * pen.Width);
			this.selectedShape.Hyperlink = this.ShapeName;
			this.selectedShape.LineColor = pen.Color;
			this.selectedShape.Line = true;
		}
		public void FillPie(System.Drawing.Brush brush, System.Drawing.RectangleF rect, float startAngle, float sweepAngle)
		{
			System.Drawing.SolidBrush solidBrush = brush as System.Drawing.SolidBrush;
			if (solidBrush == null || solidBrush.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetBrush(brush);
			this.selectedShape = this.rtf.SectionProperties.CreateArcPath(rect, startAngle, sweepAngle, true);
			this.selectedShape.FillColor = solidBrush.Color;
			this.selectedShape.Filled = true;
			this.selectedShape.Line = false;
		}
		public void DrawArc(System.Drawing.Pen pen, System.Drawing.RectangleF rect, float startAngle, float sweepAngle)
		{
			if (pen == null || pen.Color.Equals(System.Drawing.Color.Transparent))
			{
				return;
			}
			this.SetPen(pen);
			this.selectedShape = this.rtf.SectionProperties.CreateArc(rect, startAngle, sweepAngle, true);
			this.selectedShape.LineWidth = (int)(9525f * pen.Width);
			this.selectedShape.Hyperlink = this.ShapeName;
			this.selectedShape.LineColor = pen.Color;
			this.selectedShape.Line = true;
		}

		/// <summary>
		/// Characters after which BreakLines may end a line. Carriage return and line feed also
		/// force a break.
		/// </summary>
		private static string breakChars = " -\t\n\r";
		/// <summary>
		/// One shared 1 x 1 bitmap provides a Graphics object for measuring, so no window or
		/// printer is needed.
		/// </summary>
		private static System.Drawing.Bitmap measureBitmap = new System.Drawing.Bitmap(1, 1);
		/// <summary>
		/// Splits text into lines that fit bounds.Width. Each line comes back as a Point whose X is
		/// the start index and whose Y is the length. Wrapped lines include their trailing break
		/// character, and hard-break lines exclude the newline. With StringFormatFlags.NoWrap set,
		/// nothing is measured and only CR or LF split lines.
		/// </summary>
		private static System.Drawing.Point[] BreakLines(string text, System.Drawing.Font font, System.Drawing.RectangleF bounds, System.Drawing.StringFormat format)
		{
			ArrayList lines = new ArrayList();
			int lastBreak = -1;
			int start = 0;
			int length = text.Length;
			bool tooWide = false;
			bool wrap = (format.FormatFlags & StringFormatFlags.NoWrap) == 0;
			for (int pos = 0; pos < length; pos++)
			{
				char ch = text[pos];
				if (RtfDocument.breakChars.IndexOf(ch) >= 0)
				{
					if (wrap)
					{
						// Measures from the line start up to and including this break character.
						// lastBreak only moves forward while that prefix still fits.
						string part = text.Substring(start, pos - start + 1);
						SizeF size = RtfDocument.MeasureText(part, font);
						tooWide = size.Width > bounds.Width;
					}
					if (!tooWide)
					{
						lastBreak = pos;
					}
					if (ch == '\r' || ch == '\n')
					{
						// The text before a hard break was too wide: first emit the part up to the
						// last break that fitted, then the rest of the line up to the newline.
						if (tooWide && lastBreak > -1)
						{
							lines.Add(new System.Drawing.Point(start, lastBreak - start + 1));
							start = lastBreak + 1;
						}
						lines.Add(new System.Drawing.Point(start, pos - start));
						// A CR LF pair counts as one hard break.
						if (ch == '\r' && pos + 1 < length && text[pos + 1] == '\n')
						{
							pos++;
						}
						start = pos + 1;
						tooWide = false;
						lastBreak = -1;
					}
					else if (tooWide)
					{
						// No earlier break fitted, so the over-wide segment is cut at this break
						// character.
						if (lastBreak < 0)
						{
							lastBreak = pos;
						}
						lines.Add(new System.Drawing.Point(start, lastBreak - start + 1));
						// The loop increment runs next, so scanning resumes one character past the
						// new start.
						pos = (start = lastBreak + 1);
						tooWide = false;
						lastBreak = -1;
					}
				}
			}
			if (start < length)
			{
				// After the last break character, the remaining tail is measured as a whole.
				// Example: "one two three" where "one two " fits but the full text does not gives
				// (0,8) and (8,5).
				if (wrap && !tooWide)
				{
					string part = text.Substring(start, length - start);
					SizeF size = RtfDocument.MeasureText(part, font);
					tooWide = size.Width > bounds.Width;
				}
				if (tooWide && lastBreak > -1)
				{
					lines.Add(new System.Drawing.Point(start, lastBreak - start + 1));
					start = lastBreak + 1;
				}
				lines.Add(new System.Drawing.Point(start, length - start));
			}
			return (System.Drawing.Point[])lines.ToArray(typeof(System.Drawing.Point));
		}
		private System.Drawing.SizeF MeasureText(string text)
		{
			return RtfDocument.MeasureText(text, this.selectedFont.Font);
		}
		private static System.Drawing.SizeF MeasureText(string text, System.Drawing.Font font)
		{
			System.Drawing.SizeF size = System.Drawing.SizeF.Empty;
			if (font != null)
			{
				// The bitmap is static and shared, so Graphics creation and measuring on it are
				// serialized across threads.
				lock (RtfDocument.measureBitmap)
				{
					using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(RtfDocument.measureBitmap))
					{
						// Measuring in points keeps the result in the same units as font sizes in
						// points.
						graphics.PageUnit = System.Drawing.GraphicsUnit.Point;
						size = graphics.MeasureString(text, font);
					}
				}
			}
			return size;
		}
		public System.Drawing.SizeF MeasureString(string text, System.Drawing.Font font, float width, System.Drawing.StringFormat format)
		{
			// A negative width means no wrapping. The result is then the single-line GDI+
			// measurement.
			if (width < 0f)
			{
				return RtfDocument.MeasureText(text, font);
			}
			System.Drawing.FontFamily fontFamily = font.FontFamily;
			int lineSpacing = fontFamily.GetLineSpacing(font.Style);
			int emHeight = fontFamily.GetEmHeight(font.Style);
			// Line height is the font size scaled by the family's line spacing over its em height.
			// Example: size 10 with a ratio of 1.15 gives 11.5.
			float lineHeight = font.Size * (float)lineSpacing / (float)emHeight;
			lineHeight = font.Size * (float)font.FontFamily.GetLineSpacing(font.Style) / (float)font.FontFamily.GetEmHeight(font.Style);
			// Only the width limits BreakLines, so the height is set to int.MaxValue.
			System.Drawing.RectangleF area = new System.Drawing.RectangleF(0f, 0f, width, 2147483647f);
			System.Drawing.Point[] lines = RtfDocument.BreakLines(text, font, area, format);
			// Width is returned unchanged. Example: 3 lines at 11.5 give a height of 35.0.
			float height = (float)lines.Length * lineHeight + 0.5f;
			return new System.Drawing.SizeF(width, height);
		}
		public System.Drawing.SizeF MeasureString(string text, System.Drawing.Font font, float width)
		{
			return this.MeasureString(text, font, width, System.Drawing.StringFormat.GenericDefault);
		}
		public System.Drawing.SizeF MeasureString2(string text, System.Drawing.Font font)
		{
			// Passing -1 selects the single-line branch of MeasureString.
			return this.MeasureString(text, font, -1f, System.Drawing.StringFormat.GenericDefault);
		}
		public C1.C1Rtf.Objects.RtfParagraph CreateText(string text)
		{
			System.Drawing.StringFormat format = new System.Drawing.StringFormat();
			return this.CreateText(text, format, 0f);
		}
		public C1.C1Rtf.Objects.RtfParagraph CreateText(string text, System.Drawing.StringFormat format)
		{
			return this.CreateText(text, format, 0f);
		}
		/// <summary>
		/// Builds a formatted paragraph from text, the selected font and the selected brush without
		/// adding it to the document. StringFormat flags are stored in paragraph properties that
		/// DrawTextBlock reads back: NoWrap goes into WidowControl and vertical direction into
		/// KeepLines.
		/// </summary>
		public C1.C1Rtf.Objects.RtfParagraph CreateText(string text, System.Drawing.StringFormat format, float spacing)
		{
			// The paragraph is visible unless NoClip is set.
			bool clip = (format.FormatFlags & StringFormatFlags.NoClip) == 0;
			bool noWrap = (format.FormatFlags & StringFormatFlags.NoWrap) != 0;
			bool vertical = (format.FormatFlags & StringFormatFlags.DirectionVertical) != 0;
			C1.C1Rtf.Objects.RtfParagraph paragraph = new C1.C1Rtf.Objects.RtfParagraph();
			paragraph.Visible = clip;
			paragraph.WidowControl = noWrap;
			// For vertical text, the horizontal paragraph alignment comes from LineAlignment
			// instead of Alignment. Near leaves the paragraph's default alignment.
			if (vertical)
			{
				if (format.LineAlignment != System.Drawing.StringAlignment.Near)
				{
					StringAlignment lineAlignment = format.LineAlignment;
					if (lineAlignment != System.Drawing.StringAlignment.Center)
					{
						if (lineAlignment == System.Drawing.StringAlignment.Far)
						{
							paragraph.Alignment = ParagraphAlignment.Right;
						}
					}
					else
					{
						paragraph.Alignment = ParagraphAlignment.Center;
					}
				}
				paragraph.KeepLines = true;
			}
			else if (format.Alignment != System.Drawing.StringAlignment.Near)
			{
				StringAlignment alignment = format.Alignment;
				if (alignment != System.Drawing.StringAlignment.Center)
				{
					if (alignment == System.Drawing.StringAlignment.Far)
					{
						paragraph.Alignment = ParagraphAlignment.Right;
					}
				}
				else
				{
					paragraph.Alignment = ParagraphAlignment.Center;
				}
			}
			System.Drawing.Font font = this.selectedFont.Font;
			C1.C1Rtf.Objects.RtfContainer2 current = paragraph.Content;
			// Style words are wrapped in their own group only when some style is present, which
			// keeps them out of the paragraph's outer content.
			if (font.Bold || font.Italic || font.Strikeout || font.Underline)
			{
				current = new C1.C1Rtf.Objects.RtfGroup();
				paragraph.Content.Add((C1.C1Rtf.Objects.RtfGroup)current);
			}
			if (font.Bold)
			{
				current.Add(new C1.C1Rtf.Objects.RtfControlWord("b"));
			}
			if (font.Italic)
			{
				current.Add(new C1.C1Rtf.Objects.RtfControlWord("i"));
			}
			if (font.Strikeout)
			{
				current.Add(new C1.C1Rtf.Objects.RtfControlWord("strike"));
			}

			current.Add(new C1.C1Rtf.Objects.RtfNumericControl("f", this.rtf.FontTable.IndexOfItem(this.selectedFont)));
			if (font.Underline)
			{
				current.Add(new C1.C1Rtf.Objects.RtfControlWord("ul"));
			}
			// rtlch is added when TextRun reports right-to-left text in the string.
			if (C1.C1Rtf.Objects.TextRun.ContainsRightToLeftText(text))
			{
				current.Add(new C1.C1Rtf.Objects.RtfControlWord("rtlch"));
			}
			current.Add(new C1.C1Rtf.Objects.RtfNumericControl("fs", (int)font.Size * 2));
			// The colour index is offset by one because of the colour table layout. A null
			// selectedBrush, left by a non-solid brush, is written as black.
			current.Add(new C1.C1Rtf.Objects.RtfNumericControl("cf", 1 + this.GetColorIndex(this.selectedBrush != null ? this.selectedBrush.Color : System.Drawing.Color.Black)));
			if (spacing != 0f)
			{
				// expnd gets four times the spacing, clamped to the range -7 to 56, and expndtw
				// gets twenty times the spacing. Example: 20 gives expnd 56 and expndtw 400, and
				// -3 gives expnd -7 and expndtw -60.
				current.Add(new C1.C1Rtf.Objects.RtfNumericControl("expnd", System.Math.Max(System.Math.Min((int)(4f * spacing), 56), -7)));
				current.Add(new C1.C1Rtf.Objects.RtfNumericControl("expndtw", (int)(20f * spacing)));
			}
			// Sets HasSpace on the last control word added before the text run is appended.
			current.Current.HasSpace = true;
			current.Add(new C1.C1Rtf.Objects.TextRun(text));
			return paragraph;
		}
		public void DrawText(string text, System.Drawing.RectangleF rect)
		{
			this.DrawText(text, this.selectedFont.Font, this.selectedBrush, rect);
		}
		public void DrawText(string text, System.Drawing.Font font, System.Drawing.Brush brush, System.Drawing.RectangleF rect)
		{
			System.Drawing.StringFormat format = new System.Drawing.StringFormat();
			this.DrawText(text, font, brush, rect, format);
		}
		public void DrawText(string text, System.Drawing.Font font, System.Drawing.Brush brush, System.Drawing.RectangleF rect, System.Drawing.StringFormat format)
		{
			// Null or empty text draws nothing, and the selected font and brush stay unchanged.
			if (text == null || text.Length == 0)
			{
				return;
			}
			this.SelectFont(font);
			this.SetBrush(brush);
			C1.C1Rtf.Objects.RtfParagraph paragraph = this.CreateText(text, format);
			this.DrawTextBlock(rect, paragraph);
		}
		/// <summary>
		/// Places a paragraph in a borderless text box at rect with zero insets. Its properties
		/// that CreateText set from StringFormat flags decide the text flow and wrapping. A null
		/// paragraph adds nothing.
		/// </summary>
		public void DrawTextBlock(System.Drawing.RectangleF rect, C1.C1Rtf.Objects.RtfParagraph paragraph)
		{
			if (paragraph == null)
			{
				return;
			}
			this.selectedShape = this.rtf.SectionProperties.CreateTextBox(rect);
			// A null selectedBrush, left after a non-solid brush, leaves the box's fill colour
			// unset.
			if (this.selectedBrush != null)
			{
				this.selectedShape.FillColor = this.selectedBrush.Color;
			}
			// KeepLines was set by CreateText for vertical text, so the box flows vertically.
			if (paragraph.KeepLines)
			{
				this.selectedShape.TextFlow = C1.C1Rtf.Objects.TextFlowType.Vertical;
			}
			this.selectedShape.ShapeText = paragraph;
			this.selectedShape.Line = false;
			this.selectedShape.TextLeft = 0f;
			this.selectedShape.TextTop = 0f;
			this.selectedShape.TextRight = 0f;
			this.selectedShape.TextBottom = 0f;
			// WidowControl was set by CreateText for NoWrap, so wrapping is turned off in the box.
			if (paragraph.WidowControl)
			{
				this.selectedShape.WrapText = false;
			}
		}
		public void DrawImage(System.Drawing.Image image, System.Drawing.RectangleF rect)
		{
			this.DrawImage(image, rect, System.Drawing.RectangleF.Empty);
		}
		public void DrawImage(System.Drawing.Image image, System.Drawing.RectangleF rect, System.Drawing.RectangleF clip)
		{
			// A null image or an empty rectangle draws nothing.
			if (image == null || rect == System.Drawing.RectangleF.Empty)
			{
				return;
			}
			this.selectedShape = this.rtf.SectionProperties.CreatePicture(rect);
			this.selectedShape.Picture = new C1.C1Rtf.Objects.RtfPicture(image);
			this.selectedShape.Picture.Height = rect.Height;
			this.selectedShape.Picture.Width = rect.Width;
			this.selectedShape.Hyperlink = this.ShapeName;
			// Cropping applies only when clip is non-empty, differs from rect, and does not fully
			// contain rect. Example: rect (0,0,100,100) with clip (10,0,200,50) is visible as
			// (10,0,90,50), giving CropLeft 10 and CropBottom 50.
			if (!clip.IsEmpty && clip != rect && System.Drawing.RectangleF.Union(clip, rect) != clip)
			{
				System.Drawing.RectangleF visible = System.Drawing.RectangleF.Intersect(clip, rect);
				if (visible.Left > rect.Left)
				{
					this.selectedShape.Picture.CropLeft = visible.Left - rect.Left;
				}
				if (visible.Right < rect.Right)
				{
					this.selectedShape.Picture.CropRight = rect.Right - visible.Right;
				}
				if (visible.Top > rect.Top)
				{
					this.selectedShape.Picture.CropTop = visible.Top - rect.Top;
				}
				if (visible.Bottom < rect.Bottom)
				{
					this.selectedShape.Picture.CropBottom = rect.Bottom - visible.Bottom;
				}
			}
		}
		/// <summary>
		/// Fits the metafile to the top-left corner of ContentBounds, shrinking it with its aspect
		/// ratio kept. An image that already fits keeps its own size and is never enlarged.
		/// </summary>
		public void DrawMetafile(System.Drawing.Imaging.Metafile metafile)
		{
			float left = this.ContentBounds.Left;
			float top = this.ContentBounds.Top;
			System.Drawing.SizeF imageSize = C1.C1Rtf.Objects.RtfPicture.GetImageSize(metafile);
			float width = imageSize.Width;
			float height = imageSize.Height;
			float maxWidth = this.ContentBounds.Width;
			float maxHeight = this.ContentBounds.Height;
			if (width > maxWidth && height > maxHeight)
			{
				// Both sides are too large, so the side with the larger overflow ratio decides the
				// scale. Example: 1000 x 1000 in 612 x 762 scales by width to 612 x 612.
				if (width / maxWidth > height / maxHeight)
				{
					height = maxWidth / width * height;
					width = maxWidth;
				}
				else
				{
					width = maxHeight / height * width;
					height = maxHeight;
				}
			}
			else
			{
				if (width > maxWidth)
				{
					// Example: 800 x 600 in a 612 x 762 area becomes 612 x 459.
					height = maxWidth / width * height;
					width = maxWidth;
				}
				else
				{
					if (height > maxHeight)
					{
						width = maxHeight / height * width;
						height = maxHeight;
					}
				}
			}
			this.DrawMetafile(metafile, new System.Drawing.RectangleF(left, top, width, height));
		}
		public void DrawMetafile(System.Drawing.Imaging.Metafile metafile, System.Drawing.RectangleF rect)
		{
			if (metafile == null || rect == System.Drawing.RectangleF.Empty)
			{
				return;
			}
			// The target rectangle is passed to the inner document before playback.
			this.rtf.SetPageRect(rect);
			System.Drawing.SizeF imageSize = C1.C1Rtf.Objects.RtfPicture.GetImageSize(metafile);
			// The scale factors are stored before the renderer is created, so it can read them
			// through ScaleX and ScaleY during playback. Example: a 306-wide rect for a 612-wide
			// image gives 0.5.
			this.scaleX = rect.Width / imageSize.Width;
			this.scaleY = rect.Height / imageSize.Height;
			RtfMetafileRenderer renderer = new RtfMetafileRenderer(this);
			renderer.PlayMetafile(metafile);
		}
		public void StartNewPage()
		{
			// Only sets a flag. The break is written by the next AddElement call, and repeated
			// calls before then still produce a single break.
			this.newPage = true;
		}
		public void SetPageLayout(System.Drawing.SizeF paperSize, System.Drawing.Printing.Margins margins)
		{
			// Paper size and margins are all multiplied by 0.7. Example: 850 x 1100 with 100
			// margins becomes 595 x 770 with 70 margins.
			float scale = 0.7f;
			System.Drawing.SizeF size = new System.Drawing.SizeF(paperSize.Width * scale, paperSize.Height * scale);
			float left = (float)margins.Left * scale;
			float top = (float)margins.Top * scale;
			float right = (float)margins.Right * scale;
			float bottom = (float)margins.Bottom * scale;
			// Properties are assigned only when something differs. The PageSize setter then flags
			// a section break if the size itself changed.
			if (size != this.pageSize || left != this.leftMargin || top != this.topMargin || right != this.rightMargin || bottom != this.bottomMargin)
			{
				this.PageSize = size;
				this.LeftMargin = left;
				this.TopMargin = top;
				this.RightMargin = right;
				this.BottomMargin = bottom;
			}
		}
		public void StartLine()
		{
			// Like StartNewPage, this only sets a flag. AddElement writes a "line" word before the
			// next element, unless a page break is also pending.
			this.newLine = true;
		}
		internal static bool IsWhitespace(char ch)
		{
			return ch == '\0' || ch == '\t' || ch == '\n' || ch == '\f' || ch == '\r' || ch == ' ';
		}
		internal static bool IsRtfDelimiter(char ch)
		{
			return ch == '{' || ch == '}' || ch == ' ' || ch == '\\';
		}
		internal static bool IsRtfTerminator(char ch)
		{
			return ch == '{' || ch == '}' || ch == ';' || ch == '\\';
		}
		/// <summary>
		/// Check helper: a false condition raises FormatException with a fixed message.
		/// </summary>
		internal static void Require(bool condition)
		{
			if (!condition)
			{
				throw new FormatException("Bad RTF document.");
			}
		}
		/// <summary>
		/// Returns the table index of color, appending it if missing. The search is linear and uses
		/// Color's == operator, which also compares names. A named colour and an equal ARGB colour
		/// can therefore get separate entries.
		/// </summary>
		internal int GetColorIndex(System.Drawing.Color color)
		{
			for (int i = 0; i < this.rtf.ColorTable.Count; i++)
			{
				C1.C1Rtf.Objects.RtfColor entry = (C1.C1Rtf.Objects.RtfColor)this.rtf.ColorTable[i];
				if (entry.Color == color)
				{
					return i;
				}
			}
			return this.rtf.ColorTable.Add(new C1.C1Rtf.Objects.RtfColor(color));
		}
		internal System.Drawing.Color GetColor(int index)
		{
			// Indexes past the end of the table fall back to black.
			if (index < this.rtf.ColorTable.Count)
			{
				return ((C1.C1Rtf.Objects.RtfColor)this.rtf.ColorTable[index]).Color;
			}
			return System.Drawing.Color.Black;
		}
		/// <summary>
		/// Makes font the current font, reusing a font-table entry that IsSameFont matches or
		/// appending a new entry named "f" plus the table count. A null font leaves the previous
		/// selection in place.
		/// </summary>
		internal void SelectFont(System.Drawing.Font font)
		{
			if (font == null)
			{
				return;
			}
			C1.C1Rtf.Objects.RtfFont rtfFont = null;
			foreach (C1.C1Rtf.Objects.RtfFont candidate in this.rtf.FontTable)
			{
				if (candidate.IsSameFont(font))
				{
					rtfFont = candidate;
					this.rtf.FontTable.IndexOfItem(candidate);
					break;
				}
			}
			if (rtfFont == null)
			{
				rtfFont = new C1.C1Rtf.Objects.RtfFont("f" + this.rtf.FontTable.Count.ToString(), font);
				this.rtf.FontTable.Add(rtfFont);
			}
			else
			{
				// A matched entry is updated with the given font before it becomes selectedFont.
				rtfFont.SetFont(font);
			}
			this.selectedFont = rtfFont;
		}
		internal void SetPen(System.Drawing.Pen pen)
		{
			// A null pen keeps the previously selected pen.
			if (pen == null)
			{
				return;
			}
			this.selectedPen = pen;
		}
		/// <summary>
		/// Brushes that are not solid become null here, and later colour lookups on selectedBrush
		/// treat null as black or skip the colour.
		/// </summary>
		internal void SetBrush(System.Drawing.Brush brush)
		{
			this.selectedBrush = (brush as System.Drawing.SolidBrush);
		}

		/// <summary>
		/// Signature for RecordCallback. It receives the document, the renderer, an EMF+ record
		/// type, its flags and a reader.
		/// </summary>
		internal delegate bool MetafileRecordHandler(RtfDocument document, RtfMetafileRenderer meta, System.Drawing.Imaging.EmfPlusRecordType recordType, int flags, System.IO.BinaryReader br);
	}
}
