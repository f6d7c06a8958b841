using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using C1.Win;
using C1.FenleVel.Scripting;
using C1.ElbeLio;
using C1.ElbeLio.Objects;
using C1.TorveRex;
using ElbeLioDocument = C1.ElbeLio.ElbeLioDocument;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// Provides exporting functionality for Rich Text Format (RTF) files.
	/// </summary>
	public partial class RtfExporter : ComplexExporter
	{
		const uint HyperlinkGroupStart = 2290614274u;
		const uint HyperlinkGroupEnd = 2290614275u;

		// rendering
		float _pointsPerPixelX;
		float _pointsPerPixelY;
		C1MetafileInfo _metafileInfo;
		C1Hyperlink _hyperlink;

		// conversion classes
		ElbeLioDocument _rtf;
		internal float minimumCellSize = 2.4f;

		// options
		bool _parseEmfPlus;
		bool _shapesWord2007Compatible = true;

		RtfDrawingCanvas _drawingCanvas;
		RtfParagraph _paragraph;
		IRtfContent _content;
		Hashtable _renderedItems;
		ArrayList _renderedFragments;
		Hashtable _newPageBossItems;

		ArrayList _contDrawingCanvases;
		bool _newParagraph;
		bool _useCanvasForComplexElements;
		int _leftIndentSetting;

		/// <summary>
		/// Initializes a new instance of the <see cref="RtfExporter"/> class.
		/// </summary>
		public RtfExporter()
		{
			Clear();
		}

		/// <summary>
		/// Use DrawingCanvas for complex shapes/text. Default value is true.
		/// </summary>
		public bool UseDrawingCanvas
		{
			// Paginated export always uses the drawing canvas, whatever value was set.
			get { return Paginated || _useCanvasForComplexElements; }
			set { _useCanvasForComplexElements = value; }
		}

		/// <summary>
		/// Export EMF+ drawings. Required for charts. Default false.
		/// </summary>
		public bool ParseEmfPlus
		{
			// EMF+ parsing only takes effect in paginated mode. In flowing mode it always reads
			// false.
			get { return Paginated ? _parseEmfPlus : false; }
			set { _parseEmfPlus = value; }
		}

		/// <summary>
		/// Generate docx object in RTF file for better compatibility with MS Word 2007. Default value is true.
		/// </summary>
		public bool ShapesWord2007Compatible
		{
			// The setting only matters for DOCX output that uses the drawing canvas. In every
			// other case it reads true.
			get { return !OpenXmlDocument || ! UseDrawingCanvas || _shapesWord2007Compatible; }
			set { _shapesWord2007Compatible = value; }
		}

		/// <summary>
		/// The unit used by exported page.
		/// </summary>
		internal override UnitTypeEnum ExportUnit
		{
			get { return UnitTypeEnum.Point; }
		}

		/// <summary>
		/// Copies the format-specific export properties from this exporter
		/// to the specified <see cref="ExportOptionsFormBase"/>.
		/// </summary>
		protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
		{
			base.CopyPropertiesToOptionsForm(f);
			RtfOptionsForm of = (RtfOptionsForm)f;
			of.UseDrawingCanvas = this.UseDrawingCanvas;
			of.ShapesWord2007Compatible = ShapesWord2007Compatible;
		}
		/// <summary>
		/// Copies the format-specific export properties to this exporter
		/// from the specified <see cref="ExportOptionsFormBase"/>.
		/// </summary>
		protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
		{
			base.CopyPropertiesFromOptionsForm(f);
			RtfOptionsForm of = (RtfOptionsForm)f;
			this.UseDrawingCanvas = of.UseDrawingCanvas;
			ShapesWord2007Compatible = of.ShapesWord2007Compatible;
		}

		/// <summary>
		/// Gets the <see cref="ExportProvider"/> object that represents the actual export engine.
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get
			{
				return OpenXmlDocument ? (ExportProvider)ExportProviders.DocxExportProvider : ExportProviders.RtfExportProvider;
			}
		}

		/// <summary>
		/// A virtual method that processes an individual paginated document page image.
		/// </summary>
		/// <param name="pageImage">The page image.</param>
		/// <param name="metafileInfo">Additional information about the page image.</param>
		/// <param name="pageNo">The number of the exported page.</param>
		/// <param name="firstPage">Indicates that this is the first exported page.</param>
		protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
		{
			var document = Utils.AsC1PrintDocument(Document);
			// _page_bookmark holds a zero-based page index, taken as the page number minus the
			// document's lowest page number. For example, with MinPageNo 1, page 3 becomes index
			// 2.
			_page_bookmark = pageNo - ((null != document) ? document.Pages.MinPageNo : 1);

			if (!firstPage)
				_rtf.PageBreak(false);

			// The metafile's resolution is stored in these fields as it is.
			_pointsPerPixelX = pageImage.HorizontalResolution;
			_pointsPerPixelY = pageImage.VerticalResolution;
			_metafileInfo = metafileInfo;
			// The handler adds a page bookmark whenever the word document starts a new page.
			_rtf.RtfPageAdded += OnPageAdded;
			RectangleF bounds = _rtf.ClientRectangle;

			// The output page takes the exact size of the page image, in points, before the image
			// is drawn across the whole page.
			_rtf.PageSize = GraphicsUtils.GetImageSize(pageImage, UnitTypeEnum.Point, 0f, 0f);
			TorveRexDocument.GetImageSizeInPoints(pageImage);

			bounds = new RectangleF(bounds.Location, _rtf.PageSize);
#if !PRINT_CORE
			_rtf.CustomCallback = new ElbeLioDocument.MetafileCallback(CustomMetafileCallback);
			_rtf.ParseEmfPlus = ParseEmfPlus;
			_rtf.DrawMetafile(pageImage, bounds);
#else
			// no EMF reader in the word model here: the page image is drawn as a picture
			_rtf.DrawImage(ToBitmap(XlsExporter.ToGcImage(pageImage)), bounds);
#endif
		}

		/// <summary>
		/// Resets the exporter before the next generation.
		/// </summary>
		protected override void Reset()
		{
			base.Reset();

			_renderedFragments = new ArrayList();
			_renderedItems = new Hashtable();
			_newPageBossItems = new Hashtable();
			_contDrawingCanvases = new ArrayList();
		}

		/// <summary>
		/// Clears the state of the exporter and resets the characteristics to their default values.
		/// </summary>
		protected override void Clear()
		{
			base.Clear();

			_useCanvasForComplexElements = true;
			_leftIndentSetting = -1;
		}

		/// <summary>
		/// For internal use.
		/// </summary>
		protected override void InternalExport()
		{
			// The canvas path needs a generated document before any export starts.
			if (UseDrawingCanvas)
				EnsureGeneratedDocument();

			// Initialize RTF document object.
			_rtf = new ElbeLioDocument();
			_rtf.ShapesWord2007Compatible = ShapesWord2007Compatible;
			_content = _rtf;
			_page_bookmark = 0;

			try
			{
				if (Paginated)
				{
					// Paginated pages are full-page pictures, so the margins are zero apart from a
					// 5 pt top margin.
					_rtf.LeftMargin = 0;
					_rtf.TopMargin = 5;
					_rtf.RightMargin = 0;
					_rtf.BottomMargin = 0;

					EnumeratePages();
				}
				else
				{
					C1PageSettings pageSettings = Utils.AsC1PrintDocument(Document).PageLayout.PageSettings;
					_rtf.LeftMargin = (float)Convert(pageSettings.LeftMargin, _rtf.LeftMargin);
					_rtf.TopMargin = (float)Convert(pageSettings.TopMargin, _rtf.TopMargin);
					_rtf.RightMargin = (float)Convert(pageSettings.RightMargin, _rtf.RightMargin);
					_rtf.BottomMargin = (float)Convert(pageSettings.BottomMargin, _rtf.BottomMargin);

					Export();
				}

				ApplyDocumentInfo(_rtf, DocumentInfo);

				// Save RTF to the output stream or file.
				if (null != OutputStream)
					SaveToStream(_rtf, OutputStream, ExportProvider);
				else
				{
					OutputFiles.Add(OutputFileName);
					_rtf.Save(OutputFileName);
				}
			}
			finally
			{
				// The finally block releases per-export state whatever the outcome, so no partly
				// built document stays referenced.
				_rtf = null;
				_metafileInfo = null;
				_hyperlink = null;
			}
		}

		static void SaveToStream(ElbeLioDocument document, Stream stream, ExportProvider provider)
		{
			if (provider is DocxExportProvider)
			{
				// DOCX output is written to a randomly named temporary file and then copied into
				// the caller's stream. The finally block deletes the file even when saving or
				// copying throws.
				string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				try
				{
					document.SaveToOpenXml(tempPath);
					CopyFileToStream(tempPath, stream);
				}
				finally
				{
					File.Delete(tempPath);
				}
			}
			else
				document.SaveToRtf(stream);
		}

		static void CopyFileToStream(string tempPath, Stream destination)
		{
			using (FileStream source = new FileStream(tempPath, FileMode.Open, FileAccess.Read))
			{
				byte[] buffer = new byte[4096];
				int bytesToCopy = (int)source.Length;
				while (bytesToCopy > 0)
				{
					// The read length is capped by the bytes still expected, so a 10000-byte file
					// is copied as 4096, 4096 and 1808 bytes. A zero-byte read ends the loop
					// early, so a file that shrinks after its length was taken can never cause an
					// endless loop.
					int bytesRead = source.Read(buffer, 0, Math.Min(buffer.Length, bytesToCopy));
					if (bytesRead == 0)
						break;

					destination.Write(buffer, 0, bytesRead);
					bytesToCopy -= bytesRead;
				}
			}
		}

#if !PRINT_CORE
		bool CustomMetafileCallback(ElbeLioDocument doc, RtfMetafileConverter converter, EmfPlusRecordType recordType, int flags, System.IO.BinaryReader binaryData)
		{
			// Check Hyperlink.
			if (recordType == EmfPlusRecordType.EmfGdiComment)
			{
				// The EMF+ comment carries a size field that is skipped, then a 32-bit identifier.
				// A hyperlink start record holds a device rectangle, a character count and that
				// many UTF-16 characters, which is 2 bytes per character.
				binaryData.ReadInt32();
				uint commentIdentifier = binaryData.ReadUInt32();
				if(commentIdentifier == HyperlinkGroupStart)
				{
					converter.ReadDeviceRect(binaryData);
					int count = binaryData.ReadInt32();
					byte[] bytes = binaryData.ReadBytes(2 * count);
					string url = System.Text.Encoding.Unicode.GetString(bytes);
					// A URL that cannot be parsed clears the current hyperlink, and the shapes are
					// still drawn.
					try
					{
						_hyperlink = C1Hyperlink.FromString(url);
						doc.Hyperlink = GetLinkTarget(_hyperlink);
					}
					catch
					{
						_hyperlink = null;
					}
				}
				else if(commentIdentifier == HyperlinkGroupEnd)
				{
					// The document hyperlink is cleared only if a start record set one. An
					// unmatched end record changes nothing.
					if(_hyperlink!=null)
					{
						doc.Hyperlink = null;
					}
				}
			}
			// Returning true lets the converter go on processing the record in the usual way.
			return true;
		}
#endif

		RtfObject[] RenderText(string text, Style textStyle, IScriptContext context, C1Hyperlink hyperlink)
		{
			C1PrintDocument document = Utils.AsC1PrintDocument(Document);

			int fromPage = _page_bookmark;
			int rPage = 1 + fromPage, rPagecount = _totalPageCount;
			// Page number and count come from the page being exported when it exists. Otherwise
			// they fall back to index + 1 and the total page count.
			if (null != document && fromPage < rPagecount)
			{
				rPage = document.Pages[fromPage].PageNo;
				rPagecount = document.Pages[fromPage].PageCount;
			}
			StringBuilder strb = new StringBuilder(text);
			// Clear tab
			strb.Replace("\t", new string(' ', 0x8));
			// Replace Windows Standard Line Breaks
			strb.Replace(Environment.NewLine, "\r");
			// Replace Unix Standard Line Breaks
			strb.Replace('\n', '\r');

			strb.Replace("\" & [Page]", "\u0001");
			strb.Replace("\" & [Pages]", "\u0002");

			string replPageNo = "[PageNo]";
			string replPageCount = "[PageCount]";
			string replPrintedDateTime = "[PrintedDateTime]";

			if (document != null)
			{
				// The tag delimiters come from the document, so the default square-bracket forms
				// are used only when there is no print document.
				replPageNo = document.TagOpenParen + "PageNo" + document.TagCloseParen;
				replPageCount = document.TagOpenParen + "PageCount" + document.TagCloseParen;
				replPrintedDateTime = document.TagOpenParen + "PrintedDateTime" + document.TagCloseParen;
			}

			strb.Replace(replPrintedDateTime, "\u0003" + " " + "\u0004");
			strb.Replace(replPageCount, "\u0002");
			strb.Replace(replPageNo, "\u0001");
			ReplaceFields(strb, hyperlink);

			StringBuilder curStr = new StringBuilder();

			List<RtfObject> res = new List<RtfObject>();
			for (int i = 0; i < strb.Length; ++i)
			{
				// Any control character ends the text run collected so far. That run is styled and
				// emitted before the field or line break that follows it.
				if (0 < curStr.Length && strb[i] < ' ')
				{
					RtfString rtfStr = ConvertStyleToRtf(curStr.ToString(), textStyle, context);

					if (null != hyperlink)
					{
						C1HyperlinkAttrs attribs = GetHyperlinkAttrs(textStyle, context, hyperlink.State);
						if (attribs is C1HyperlinkTextAttrs)
						{
							rtfStr.ForeColor = Utils.FromWpfColor(((C1HyperlinkTextAttrs)attribs).ForeColor);
							if (((C1HyperlinkTextAttrs)attribs).Underline && !rtfStr.Font.Underline)
								rtfStr.Font = new Font(rtfStr.Font, FontStyle.Underline);
						}
					}

					res.Add(rtfStr);
					curStr.Remove(0, curStr.Length);
				}

				if (strb[i] == '\u0001') // page field
				{
					RtfPageField field = new RtfPageField();
					field.Value = rPage.ToString();
					res.Add(field);
				}
				else if (strb[i] == '\u0002') // numpages field
				{
					RtfNumPagesField field = new RtfNumPagesField();
					field.Value = rPagecount.ToString();
					res.Add(field);
				}
				else if (strb[i] == '\u0003') // date field
				{
					RtfDateField field = new RtfDateField();
					field.Value = DateTime.Now.ToShortDateString();
					res.Add(field);
				}
				else if (strb[i] == '\u0004') // time field
				{
					RtfTimeField field = new RtfTimeField();
					field.Value = DateTime.Now.ToShortTimeString();
					res.Add(field);
				}
				else if (strb[i] == '\r')
				{
					res.Add(new RtfLineBreak());
				}
				else
					curStr.Append(strb[i]);
			}

			if (0 < curStr.Length)
			{
				RtfString rtfStr = ConvertStyleToRtf(curStr.ToString(), textStyle, context);
				if (null != hyperlink)
				{
					C1HyperlinkAttrs attribs = GetHyperlinkAttrs(textStyle, context, hyperlink.State);
					if (attribs is C1HyperlinkTextAttrs)
					{
						rtfStr.ForeColor = Utils.FromWpfColor(((C1HyperlinkTextAttrs)attribs).ForeColor);
						if (((C1HyperlinkTextAttrs)attribs).Underline && !rtfStr.Font.Underline)
							rtfStr.Font = new Font(rtfStr.Font, FontStyle.Underline);
					}
				}

				res.Add(rtfStr);
			}
			return res.ToArray();
		}

		RtfString ConvertStyleToRtf(string str, Style style, IScriptContext context)
		{
			Font font = _rtf.CurrentFont;
			if (null != style)
				font = style.GetFont(context).Font;
			RtfString res = new RtfString(str, font);

			if (null != style && null != context)
			{
				Color foreColor = style.GetTextColor(context);
				// An empty text colour is stored as transparent rather than as a colour value.
				res.ForeColor = (foreColor == Color.Empty) ? Color.Transparent : foreColor;

				Color backColor = style.GetBackColor(context);
				if (!Utils.IsColorEmpty(backColor))
					res.BackColor = Utils.FromWpfColor(backColor);
				else
				{
					SolidBrush brush = style.GetBrush(context) as SolidBrush;
					if (null != brush)
						res.BackColor = brush.Color;
				}

				switch (style.GetTextPosition(context))
				{
					case TextPositionEnum.Subscript:
						res.Subscript = true;
						break;

					case TextPositionEnum.Superscript:
						res.Superscript = true;
						break;
				}
			}
			return res;
		}

		void SetRtfStringBorders(RtfString rtfStr, Style style, IScriptContext context)
		{
			if (null == style || null == context)
				return; // no style

			LineDef d = style.GetBorderLeft(context);
			if (null == d)
				return; // no border

			// write border only if all four borders have the same width
			if (d.Width == style.GetBorderTop(context).Width
				&& d.Width == style.GetBorderRight(context).Width
				&& d.Width == style.GetBorderBottom(context).Width)
			{
				// A border is written only when all four sides share one non-empty width. For
				// example, 1 pt all round gives a single 1 pt box, while 1 pt on three sides and 2
				// pt on one gives no border.
				if (d.Width == Unit.Empty)
					return;

				rtfStr.BorderColor = Utils.FromWpfColor(d.Color);
				rtfStr.BorderStyle = RtfBorderStyle.Single;
				rtfStr.BorderWidth = (float)Convert(d.Width, 1.0f);
			}
		}

		RtfCell RenderText(RenderObject r)
		{
			return RenderText(r, null);
		}

		RtfCell RenderText(RenderObject r, RtfCell cell)
		{
			// need to convert y and height of text
			if (null == cell)
			{
				RtfTable rtfTable = new RtfTable(1, 1);
				rtfTable.Owner = _content.Current;
				cell = rtfTable.Rows[0].Cells[0];
			}
			if (!r.X.IsAuto)
			{
				double x = Convert(r.X, 0);
				if (x > 0)
				{
					// A row only moves left, so the smallest positive X among the objects sharing
					// the cell wins.
					if (cell.Table.Indent == 0 || x < cell.Table.Indent)
						cell.Table.Indent = (float)x;
				}
			}
			if (!r.Height.IsAuto)
			{
				double hA = Convert(r.Height, cell.Row.Height);
				// Row height only grows, so the tallest object sets it.
				if (hA > cell.Row.Height)
					cell.Row.Height = (float)hA;
			}
			if (!r.Width.IsAuto)
			{
				cell.Row.Calculate(_rtf);
				cell.Width = (float)Convert(r.Width, cell.Width);
			}

			return cell;
		}

		RtfParagraph RenderParagraph(RenderObject r)
		{
			RtfParagraph res;
			IScriptContext fragment = r.FirstFragment;
			bool isInserted = false;
			// An object on the same line as the previous one joins the open paragraph instead of
			// starting a new one.
			if (null != _paragraph && !_newParagraph)
			{
				res = SetStyleToParagraph(r.Style, fragment, _paragraph);
				isInserted = true;
			}
			else
			{
				res = DefaultStyleToParagraph(r.Style, fragment);
				_content.Add(res);
				_newParagraph = false;
			}

			if (null != r.Hyperlink)
			{
				C1HyperlinkAttrs attribs = GetHyperlinkAttrs(r.Style, r.FirstFragment, r.Hyperlink.State);
				if (attribs is C1HyperlinkTextAttrs)
				{
					foreach (RtfObject child in res.Content)
					{
						if (child is RtfString)
							((RtfString)child).ForeColor = Utils.FromWpfColor(((C1HyperlinkTextAttrs)attribs).ForeColor);
					}
					if (((C1HyperlinkTextAttrs)attribs).Underline && !res.Font.Underline)
						res.Font = new Font(res.Font, FontStyle.Underline);
				}
			}

			if (!r.X.IsAuto)
			{
				double x = Convert(r.X, 0);
				// Objects inside a shared line are placed with tab stops. A tab is added at X,
				// before the first existing tab whose stop lies to the right of X, and
				// _leftIndentSetting records where the next text goes.
				if (isInserted && 0 <= _leftIndentSetting)
				{
					List<float> indents = new List<float>(res.TabIndents);
					int index = res.Content.Count;
					for (int i = 0; i < indents.Count; ++i)
					{
						if (x < indents[i])
						{
							for (int j = i; j < res.Content.Count; ++j)
							{
								if ((res.Content[j] is RtfString) && ((RtfString)res.Content[j]).Text.Equals("\t"))
								{
									index = j;
									break;
								}
							}
							break;
						}
					}
					indents.Add((float)x);
					res.Content.Insert(index, new RtfString("\t"));
					res.TabIndents = indents.ToArray();
					_leftIndentSetting = index + 1;
				}
				else if (x > 0)
				{
					// Outside that case the left indent keeps the smallest positive X.
					if (res.LeftIndent == 0 || x < res.LeftIndent)
						res.LeftIndent = (float)x;
				}
			}

			if (!r.Height.IsAuto)
			{
				double hA = Convert(r.Height, 0);
				if (hA > res.Height)
					res.Height = (float)hA;
			}

			return res;
		}

		RtfParagraph DefaultStyleToParagraph(Style style, IScriptContext context)
		{
			RtfParagraph res = new RtfParagraph(_content.Current);
			return SetStyleToParagraph(style, context, res);
		}

		RtfParagraph SetStyleToParagraph(Style style, IScriptContext context, RtfParagraph paragraph)
		{
			if (null == style)
				return paragraph;

			switch (style.GetTextAlignHorz(context))
			{
				case AlignHorzEnum.Center:
					paragraph.Alignment = RtfHorizontalAlignment.Center;
					break;
				case AlignHorzEnum.Right:
					paragraph.Alignment = RtfHorizontalAlignment.Right;
					break;
				case AlignHorzEnum.Justify:
					paragraph.Alignment = RtfHorizontalAlignment.Justify;
					break;
			}

			LengthAbs spacingBefore = style.GetSpacingTop(context);
			if (!spacingBefore.IsAuto)
				paragraph.SpacesBefore = (float)Math.Max(paragraph.SpacesBefore, Convert(spacingBefore.Units, spacingBefore.Value));

			LengthAbs spacingAfter = style.GetSpacingBottom(context);
			if (!spacingAfter.IsAuto)
				paragraph.SpacesAfter = (float)Math.Max(paragraph.SpacesAfter, Convert(spacingAfter.Units, spacingAfter.Value));

			LengthAbs paddingTop = style.GetPaddingTop(context);
			if (!paddingTop.IsAuto)
				paragraph.SpacesBefore += (float)Convert(paddingTop.Units, paddingTop.Value);

			LengthAbs paddingLeft = style.GetPaddingLeft(context);
			if (!paddingLeft.IsAuto)
				paragraph.LeftIndent += (float)Convert(paddingLeft.Units, paddingLeft.Value);

			LengthAbs paddingRight = style.GetPaddingRight(context);
			if (!paddingRight.IsAuto)
				paragraph.RightIndent += (float)Convert(paddingRight.Units, paddingRight.Value);

			LengthAbs paddingBottom = style.GetPaddingBottom(context);
			if (!paddingBottom.IsAuto)
				paragraph.SpacesAfter += (float)Convert(paddingBottom.Units, paddingBottom.Value);

			SetStyleToRtf(paragraph, style, context);
			// Angles within 0.5 degrees of 90 or 270 are treated as vertical text.
			if (Math.Abs(style.GetTextAngle(context) - 90) < 0.5)
				paragraph.TextFlow = RtfTextFlow.TopToBottom;
			else if (Math.Abs(style.GetTextAngle(context) - 270) < 0.5)
				paragraph.TextFlow = RtfTextFlow.BottomToTop;

			paragraph.WordWrap = style.GetWordWrap(context);

			return paragraph;
		}

		RtfParagraph RenderParagraphComplex(RtfCell cell, RenderObject r)
		{
			RtfParagraph res = RenderParagraph(r);
			IScriptContext fragment = r.FirstFragment;
			AlignVertEnum alignVert = r.Style.GetTextAlignVert(fragment);

			if (null != cell)
			{
				// A cell's fill reaches the paragraph only when the cell is coloured and the
				// paragraph has no colour of its own. White and transparent both count as no
				// colour.
				if (!Utils.IsColorTransparent(cell.BackFilling) && !Utils.IsColorWhite(cell.BackFilling))
				{
					// the cell background is applied to the paragraph
					if (Utils.IsColorTransparent(res.BackFilling) || Utils.IsColorWhite(res.BackFilling))
						res.BackFilling = cell.BackFilling;
				}

				if (!Utils.IsColorTransparent(cell.ForeFilling) && !Utils.IsColorBlack(cell.ForeFilling))
				{
					if (Utils.IsColorTransparent(res.ForeFilling) || (Utils.IsColorBlack(res.ForeFilling)))
						res.ForeFilling = cell.ForeFilling;
				}

				switch (alignVert)
				{
					case AlignVertEnum.Top:
					default:
						switch (res.Alignment)
						{
							case RtfHorizontalAlignment.Left:
							default:
								cell.Alignment = ContentAlignment.TopLeft;
								break;
							case RtfHorizontalAlignment.Right:
								cell.Alignment = ContentAlignment.TopRight;
								break;
							case RtfHorizontalAlignment.Center:
								cell.Alignment = ContentAlignment.TopCenter;
								break;
						}
						break;
					case AlignVertEnum.Center:
						switch (res.Alignment)
						{
							case RtfHorizontalAlignment.Left:
							default:
								cell.Alignment = ContentAlignment.MiddleLeft;
								break;
							case RtfHorizontalAlignment.Right:
								cell.Alignment = ContentAlignment.MiddleRight;
								break;
							case RtfHorizontalAlignment.Center:
								cell.Alignment = ContentAlignment.MiddleCenter;
								break;
						}
						break;
					case AlignVertEnum.Bottom:
						switch (res.Alignment)
						{
							case RtfHorizontalAlignment.Left:
							default:
								cell.Alignment = ContentAlignment.BottomLeft;
								break;
							case RtfHorizontalAlignment.Right:
								cell.Alignment = ContentAlignment.BottomRight;
								break;
							case RtfHorizontalAlignment.Center:
								cell.Alignment = ContentAlignment.BottomCenter;
								break;
						}
						break;
				}
			}

			if (null != r.Parent)
			{
				if (Utils.IsColorTransparent(res.BackFilling))
				{
					Color color = r.Parent.Style.GetBackColor(fragment);
					if (!Utils.IsColorEmpty(color))
						res.BackFilling = Utils.FromWpfColor(color);
					else
					{
						SolidBrush brush = r.Parent.Style.GetBrush(fragment) as SolidBrush;
						if (null != brush)
							res.BackFilling = brush.Color;
					}
				}
			}

			return res;
		}

		RtfPicture RenderImage(Image img, Style style, IScriptContext context)
		{
			RtfPicture res = new RtfPicture(_content.Current, ToBitmap(XlsExporter.ToGcImage(img)));

			if (null == style)
				return res;

			IImageAlign ia = style.GetImageAlign(context);
			switch (ia.AlignHorz)
			{
				case ImageAlignHorzEnum.Center:
					res.Alignment = RtfHorizontalAlignment.Center;
					break;
				case ImageAlignHorzEnum.Right:
					res.Alignment = RtfHorizontalAlignment.Right;
					break;
				case ImageAlignHorzEnum.Left:
				default:
					res.Alignment = RtfHorizontalAlignment.Left;
					break;
			}

			RtfCell cell = _content.Current.CellOwner;
			if (null != cell)
			{
				switch (ia.AlignVert)
				{
					case ImageAlignVertEnum.Top:
					default:
						switch (res.Alignment)
						{
							case RtfHorizontalAlignment.Left:
							default:
								cell.Alignment = ContentAlignment.TopLeft;
								break;
							case RtfHorizontalAlignment.Right:
								cell.Alignment = ContentAlignment.TopRight;
								break;
							case RtfHorizontalAlignment.Center:
								cell.Alignment = ContentAlignment.TopCenter;
								break;
						}
						break;
					case ImageAlignVertEnum.Center:
						switch (res.Alignment)
						{
							case RtfHorizontalAlignment.Left:
							default:
								cell.Alignment = ContentAlignment.MiddleLeft;
								break;
							case RtfHorizontalAlignment.Right:
								cell.Alignment = ContentAlignment.MiddleRight;
								break;
							case RtfHorizontalAlignment.Center:
								cell.Alignment = ContentAlignment.MiddleCenter;
								break;
						}
						break;
					case ImageAlignVertEnum.Bottom:
						switch (res.Alignment)
						{
							case RtfHorizontalAlignment.Left:
							default:
								cell.Alignment = ContentAlignment.BottomLeft;
								break;
							case RtfHorizontalAlignment.Right:
								cell.Alignment = ContentAlignment.BottomRight;
								break;
							case RtfHorizontalAlignment.Center:
								cell.Alignment = ContentAlignment.BottomCenter;
								break;
						}
						break;
				}
			}

			SizeF pageSize = _rtf.ClientRectangle.Size;
			// Images larger than the page client area are scaled down to fit it while keeping
			// proportions.
			if (res.Width > pageSize.Width || res.Height > pageSize.Height)
			{
				res.ProportionalScale = true;
				res.Height = pageSize.Height;
				res.Width = pageSize.Width;
			}

			return res;
		}

		RtfPicture RenderImage(RtfCell cell, Image img, IImageAlign align, RectangleD complexBounds)
		{
			RtfPicture res = new RtfPicture(_content.Current, ToBitmap(XlsExporter.ToGcImage(img)));

			if (!complexBounds.IsEmpty)
			{
				res.Width = (float)complexBounds.Width;
				res.Height = (float)complexBounds.Height;
			}

			if (null == align)
				return res;

			switch (align.AlignHorz)
			{
				case ImageAlignHorzEnum.Center:
					res.Alignment = RtfHorizontalAlignment.Center;
					break;
				case ImageAlignHorzEnum.Right:
					res.Alignment = RtfHorizontalAlignment.Right;
					break;
				case ImageAlignHorzEnum.Left:
					break;
			}
			// fit the image into the page
			SizeF sz = _rtf.ClientRectangle.Size;
			if (res.Width > sz.Width || res.Height > sz.Height)
			{
				res.ProportionalScale = true;
				res.Height = sz.Height;
				res.Width = sz.Width;
			}

			if (null == cell)
				return res;

			switch (align.AlignVert)
			{
				case ImageAlignVertEnum.Top:
					switch (align.AlignHorz)
					{
						case ImageAlignHorzEnum.Center:
							cell.Alignment = ContentAlignment.TopCenter;
							break;
						case ImageAlignHorzEnum.Right:
							cell.Alignment = ContentAlignment.TopRight;
							break;
						case ImageAlignHorzEnum.Left:
							cell.Alignment = ContentAlignment.TopLeft;
							break;
					}
					break;
				case ImageAlignVertEnum.Center:
					switch (align.AlignHorz)
					{
						case ImageAlignHorzEnum.Center:
							cell.Alignment = ContentAlignment.MiddleCenter;
							break;
						case ImageAlignHorzEnum.Right:
							cell.Alignment = ContentAlignment.MiddleRight;
							break;
						case ImageAlignHorzEnum.Left:
							cell.Alignment = ContentAlignment.MiddleLeft;
							break;
					}
					break;
				case ImageAlignVertEnum.Bottom:
					switch (align.AlignHorz)
					{
						case ImageAlignHorzEnum.Center:
							cell.Alignment = ContentAlignment.BottomCenter;
							break;
						case ImageAlignHorzEnum.Right:
							cell.Alignment = ContentAlignment.BottomRight;
							break;
						case ImageAlignHorzEnum.Left:
							cell.Alignment = ContentAlignment.BottomLeft;
							break;
					}
					break;
			}
			// Stretching applies only when no explicit bounds were given. With aspect kept, a
			// 100×50 image in a 200-wide cell becomes 200×100.
			if (complexBounds.IsEmpty && align.StretchHorz)
			{
				if (align.KeepAspectRatio)
					res.Height = cell.Width / res.Width * res.Height;
				res.Width = cell.Width;
			}
			if (complexBounds.IsEmpty && align.StretchVert)
			{
				if (align.KeepAspectRatio)
					res.Width = cell.Row.Height / res.Height * res.Width;
				res.Height = cell.Row.Height;
			}

			return res;
		}

		RtfHyperlink ConvertHyperlinkToRtf(Style style, C1Hyperlink hyperlink, IScriptContext context)
		{
			if (null == hyperlink)
				return null;

			string link = GetLinkTarget(hyperlink);
			if (null != link && link.Length > 0)
			{
				C1HyperlinkTextAttrs attribs = style.GetHyperlinkAttrs(context) as C1HyperlinkTextAttrs;
				RtfHyperlink res = new RtfHyperlink(link);

				if (null != attribs)
				{
					res.ForeColor = Utils.FromWpfColor(attribs.ForeColor);
					res.BackColor = Utils.FromWpfColor(attribs.BackColor);
					res.Underline = attribs.Underline ? RtfUnderlineStyle.Single : RtfUnderlineStyle.None;
				}
				return res;
			}
			return null;
		}

		static bool IsComplexStyle(Style style, IScriptContext context)
		{
			if (null == style || null == context)
				return false; // no style

			if (null != style.GetBorderLeft(context) && style.GetBorderLeft(context).Width != Unit.Empty)
				return true;
			if (null != style.GetBorderTop(context) && style.GetBorderTop(context).Width != Unit.Empty)
				return true;
			if (null != style.GetBorderRight(context) && style.GetBorderRight(context).Width != Unit.Empty)
				return true;
			if (null != style.GetBorderBottom(context) && style.GetBorderBottom(context).Width != Unit.Empty)
				return true;
			return false;
		}

		void SetStyleToFilled(RtfBorderObject filled, Style style, IScriptContext context)
		{
			if (null == style || null == context)
				return; // no style

			LineDef d = style.GetBorderLeft(context);
			if (null != d)
			{
				if (d.Width != Unit.Empty)
				{
					if (d.Color.A > 0 && (float)Convert(d.Width, 0) > filled.LeftBorderWidth)
					{
						filled.LeftBorderColor = Utils.FromWpfColor(d.Color);
						filled.LeftBorderStyle = RtfBorderStyle.Single;
						filled.LeftBorderWidth = (float)Convert(d.Width, 1);
					}
				}
			}

			d = style.GetBorderTop(context);
			if (null != d)
			{
				if (d.Width != Unit.Empty)
				{
					if (d.Color.A > 0)
					{
						float w = (float)Convert(d.Width, 0);
						if (w > filled.TopBorderWidth)
						{
							filled.TopBorderColor = Utils.FromWpfColor(d.Color);
							filled.TopBorderStyle = RtfBorderStyle.Single;
							filled.TopBorderWidth = w;
						}
					}
				}
			}

			d = style.GetBorderRight(context);
			if (null != d)
			{
				if (d.Width != Unit.Empty)
				{
					if (d.Color.A > 0 && (float)Convert(d.Width, 0) > filled.RightBorderWidth)
					{
						filled.RightBorderColor = Utils.FromWpfColor(d.Color);
						filled.RightBorderStyle = RtfBorderStyle.Single;
						filled.RightBorderWidth = (float)Convert(d.Width, 1);
					}
				}
			}

			d = style.GetBorderBottom(context);
			if (null != d)
			{
				if (d.Width != Unit.Empty)
				{
					if (d.Color.A > 0)
					{
						float w = (float)Convert(d.Width, 0);
						if (w > filled.BottomBorderWidth)
						{
							filled.BottomBorderColor = Utils.FromWpfColor(d.Color);
							filled.BottomBorderStyle = RtfBorderStyle.Single;
							filled.BottomBorderWidth = w;
						}
					}
				}
			}
		}

		void SetStyleToRtf(RtfFilledObject dst, Style src, IScriptContext context)
		{
			if (null == src)
				return; // no style

			System.Drawing.Color foreA = src.GetTextColor(context);
			if (foreA != System.Drawing.Color.Black)
				dst.ForeFilling = Utils.FromWpfColor(foreA);

			System.Drawing.Color color = src.GetBackColor(context);
			if (!Utils.IsColorEmpty(color))
			{
				dst.BackFilling = Utils.FromWpfColor(color);
				return;
			}

			SolidBrush brush = src.GetBrush(context) as SolidBrush;
			if (null != brush)
				dst.BackFilling = brush.Color;
		}

		void SetLineDefsToFilled(RtfBorderObject filled, LineDef horz, LineDef vert)
		{
			if (null != horz) // horizontal border
			{
				// A width of -1 marks a missing width and is skipped. Sides that already have a
				// border style keep it.
				float w = (float)Convert(horz.Width, -1);
				if (0 <= w && filled.LeftBorderStyle == RtfBorderStyle.Undefined)
				{
					if (horz.Color.A > 0)
					{
						filled.LeftBorderColor = Utils.FromWpfColor(horz.Color);
						filled.LeftBorderStyle = RtfBorderStyle.Single;
						filled.LeftBorderWidth = w;
					}
				}
				if (0 <= w && filled.RightBorderStyle == RtfBorderStyle.Undefined)
				{
					if (horz.Color.A > 0)
					{
						filled.RightBorderColor = Utils.FromWpfColor(horz.Color);
						filled.RightBorderStyle = RtfBorderStyle.Single;
						filled.RightBorderWidth = w;
					}
				}
			}
			if (null != vert) // vertical border
			{
				float w = (float)Convert(vert.Width, -1);
				if (0 <= w && filled.TopBorderStyle == RtfBorderStyle.Undefined)
				{
					if (vert.Color.A > 0)
					{
						filled.TopBorderColor = Utils.FromWpfColor(vert.Color);
						filled.TopBorderStyle = RtfBorderStyle.Single;
						filled.TopBorderWidth = w;
					}
				}
				if (0 <= w && filled.BottomBorderStyle == RtfBorderStyle.Undefined)
				{
					if (vert.Color.A > 0)
					{
						filled.BottomBorderColor = Utils.FromWpfColor(vert.Color);
						filled.BottomBorderStyle = RtfBorderStyle.Single;
						filled.BottomBorderWidth = w;
					}
				}
			}
		}

		void SetBordersToFilled(RtfBorderObject filled, Style style, IScriptContext context)
		{
			LineDef horz;
			LineDef vert;
			SetBordersToFilled(filled, style, context, out horz, out vert);
		}

		void SetBordersToFilled(RtfBorderObject filled, Style style, IScriptContext context, out LineDef horz, out LineDef vert)
		{
			horz = null;
			vert = null;

			if (null == style || null == context)
				return; // no style

			LineDef l;
			LineDef t;
			LineDef r;
			LineDef b;
			ComplexExporter.GetBorders(style, context, out l, out t, out r, out b, out horz, out vert);
			// Complex borders are set per side from the line definitions. Otherwise the style's
			// borders are merged in, where only a visible border wider than the current one
			// replaces it.
			if (ComplexExporter.HasComplexBorders(l, t, r, b, horz, vert))
			{
				SetLineDefsToFilled(filled, l, t, r, b);
				return;
			}
			SetStyleToFilled(filled, style, context);
		}

		void SetLineDefsToFilled(RtfBorderObject filled, LineDef l, LineDef t, LineDef r, LineDef b)
		{
			if (null != l) // left border
			{
				float w = (float)Convert(l.Width, -1);
				if (0 <= w && filled.LeftBorderStyle == RtfBorderStyle.Undefined)
				{
					if (l.Color.A > 0)
					{
						filled.LeftBorderColor = Utils.FromWpfColor(l.Color);
						filled.LeftBorderStyle = RtfBorderStyle.Single;
						filled.LeftBorderWidth = w;
					}
				}
			}
			if (null != t) // top border
			{
				float w = (float)Convert(t.Width, -1);
				if (0 <= w && filled.TopBorderStyle == RtfBorderStyle.Undefined)
				{
					if (t.Color.A > 0)
					{
						filled.TopBorderColor = Utils.FromWpfColor(t.Color);
						filled.TopBorderStyle = RtfBorderStyle.Single;
						filled.TopBorderWidth = w;
					}
				}
			}
			if (null != r) // right border
			{
				float w = (float)Convert(r.Width, -1);
				if (0 <= w && filled.RightBorderStyle == RtfBorderStyle.Undefined)
				{
					if (r.Color.A > 0)
					{
						filled.RightBorderColor = Utils.FromWpfColor(r.Color);
						filled.RightBorderStyle = RtfBorderStyle.Single;
						filled.RightBorderWidth = w;
					}
				}
			}
			if (null != b) // bottom border
			{
				float w = (float)Convert(b.Width, -1);
				if (0 <= w && filled.BottomBorderStyle == RtfBorderStyle.Undefined)
				{
					if (b.Color.A > 0)
					{
						filled.BottomBorderColor = Utils.FromWpfColor(b.Color);
						filled.BottomBorderStyle = RtfBorderStyle.Single;
						filled.BottomBorderWidth = w;
					}
				}
			}
		}

		void SetFilledToRtf(RtfTable table, int row, int col, Style style, IScriptContext context)
		{
			RtfCell cell = table[row, col];
			SetStyleToRtf(cell, style, context);
			foreach (RtfObject child in cell.Content)
			{
				if (child is RtfFilledObject)
					SetStyleToRtf((RtfFilledObject)child, style, context);
			}
			SetBordersToFilled(cell, style, context);
		}

		void RenderTable(RenderTable r)
		{
			LineDef horz;
			LineDef vert;
			float ls = 0f;
			float ts = 0f;
			float rs = 0f;
			float bs = 0f;

			IRtfContent old = _content;
			_newParagraph = false;
			int rowCount = r.Rows.Count;
			int colCount = r.Cols.Count;
			RenderTableFragment rtfi = r.FirstFragment as RenderTableFragment;
			RectangleD bounds = r.FirstFragment.Bounds;
			RtfTable rtfTable = new RtfTable(rowCount, colCount);
			rtfTable.Owner = _content.Current;
			SetBordersToFilled(rtfTable, r.Style, rtfi);
			try
			{
				LineDef borderLeftStyle = r.Style.GetBorderLeft(rtfi);
				Unit width;
				if (null != borderLeftStyle)
				{
					width = borderLeftStyle.Width;
					// Half of each outer border width is added to the cell sizes and row heights.
					// For example, a 2 pt left border adds 1 pt to each cell's width.
					if (!width.IsAuto)
						ls = (float)Convert(borderLeftStyle.Width, 0) / 2;
				}

				borderLeftStyle = r.Style.GetBorderTop(rtfi);
				if (null != borderLeftStyle)
				{
					width = borderLeftStyle.Width;
					if (!width.IsAuto)
						ts = (float)Convert(borderLeftStyle.Width, 0) / 2;
				}

				borderLeftStyle = r.Style.GetBorderRight(rtfi);
				if (null != borderLeftStyle)
				{
					width = borderLeftStyle.Width;
					if (!width.IsAuto)
						rs = (float)Convert(borderLeftStyle.Width, 0) / 2;
				}

				borderLeftStyle = r.Style.GetBorderBottom(rtfi);
				if (null != borderLeftStyle)
				{
					width = borderLeftStyle.Width;
					if (!width.IsAuto)
						bs = (float)Convert(borderLeftStyle.Width, 0) / 2;
				}

				for (int ri = 0; ri < rowCount; ++ri)
				{
					TableRow tRow = r.Rows[ri];
					RtfRow row = rtfTable.Rows[ri];

					SetStyleToRtf(row, tRow.Style, rtfi);
					SetBordersToFilled(row, tRow.Style, rtfi, out horz, out vert);

					// A height of -1 on a hidden row, or a width of -1 on a hidden column, marks
					// it as invisible. The border override pass below skips such rows and cells.
					if (!tRow.Visible)
						row.Height = -1f;
					else
					{
						width = tRow.Height;
						float h = width.IsAuto ? 0f : (float)Convert(tRow.Height, 0);
						if (0 < h)
						{
							// Row heights at or below minimumCellSize, which is 2.4 pt, are
							// written as -1 instead of an explicit height.
							row.Height = h > minimumCellSize ? (bs + h + ts) : -1f;
						}
						else if (FixedPositioning || r.ColumnSizingMode != TableSizingModeEnum.Fixed)
						{
							row.Height = -1f;
							foreach (RenderTableFragment rtft in r.Fragments)
							{
								for (int j = 0; j < rtft.RowsOrdinals.Length; ++j)
								{
									if (ri == rtft.RowsOrdinals[j])
									{
										h = (float)Convert(rtft.RowsSizes[j]);
										break;
									}
								}
								if (0 < h)
								{
									row.Height = h > minimumCellSize ? (bs + h + ts) : -1f;
									break;
								}
							}
						}
					}

					for (int ci = 0; ci < colCount; ++ci)
					{
						TableCol tCol = r.Cols[ci];
						RtfCell cell = row.Cells[ci];

						if (!tCol.Visible)
							cell.Width = -1f;
						else
						{
							width = tCol.Width;
							float w = width.IsAuto ? 0f : (float)Convert(tCol.Width, 0);
							if (0 < w)
								cell.Width = ls + w + rs;
							else if (FixedPositioning || r.ColumnSizingMode == TableSizingModeEnum.Fixed)
							{
								cell.Width = -1f;
								foreach (RenderTableFragment rtft in r.Fragments)
								{
									for (int j = 0; j < rtft.ColsOrdinals.Length; ++j)
									{
										if (ci == rtft.ColsOrdinals[j])
										{
											w = (float)Convert(rtft.ColsSizes[j]);
											break;
										}
									}
									if (0 < w)
									{
										cell.Width = ls + w + rs;
										break;
									}
								}
							}
						}

						if (cell.IsVisible)
						{
							TableCell tableCell = r.Cells[ri, ci];
							cell.SetMerged(tableCell.SpanRows, tableCell.SpanCols, true);
							r.GetCellFragment(ci, ri, tableCell.SpanCols, tableCell.SpanRows, ref rtfi, ref bounds);

							// A visible cell with no width is absorbed by widening the merge of
							// the visible cell to its left, as long as the merge stays inside the
							// table.
							if (cell.Width <= 0)
							{
								if (0 < ci)
								{
									RtfCell prevCell = row.Cells[ci - 1];
									if (prevCell.IsVisible && ci + prevCell.MergedColumns < colCount)
										prevCell.SetMerged(prevCell.MergedRows, prevCell.MergedColumns + 1, true);
								}
							}
							else
							{
								Style sellaRex = r.GetSellaRex(ri, ci);
								SetStyleToRtf(cell, sellaRex, rtfi);
								bool written = false;
								if (ComplexExporter.IsComplexSellaRex(sellaRex, rtfi) || IsComplexStyle(sellaRex, rtfi))
								{
									SetBordersToFilled(cell, sellaRex, rtfi);
									written = true;
								}
								RenderObject rendered = r.GetCellRenderObject(ri, ci);
								if (null != rendered && !(rendered is C1.FenleVel.RenderTable))
								{
									sellaRex = rendered.Style;
								}
								if (written == false)
								{
									SetStyleToRtf(cell, sellaRex, rtfi);
									SetBordersToFilled(cell, sellaRex, rtfi);
								}
								if (row.Height >= 0f)
								{
									row.LeftCellSpacing = (float)Convert(sellaRex.Spacing.Left, 0);
									row.TopCellSpacing = (float)Convert(sellaRex.Spacing.Top, 0);
									row.RightCellSpacing = (float)Convert(sellaRex.Spacing.Right, 0);
									row.BottomCellSpacing = (float)Convert(sellaRex.Spacing.Bottom, 0);
								}
								if (rendered != null)
								{
									// Cell text angles within 10 degrees of 90 flow upward and
									// those near 270 flow downward, which is the opposite mapping
									// to paragraphs.
									if (Math.Abs(sellaRex.TextAngle - 90) < 10)
										cell.TextFlow = RtfTextFlow.BottomToTop;
									if (Math.Abs(sellaRex.TextAngle - 270) < 10)
										cell.TextFlow = RtfTextFlow.TopToBottom;
									// Each cell's content becomes the insertion target while its
									// object is rendered. _content is restored in the finally
									// block.
									_content = cell.Content;
									_newParagraph = false;
									_paragraph = null;
									InsertRenderObject(rendered);
								}
							}
						}
					}
				}

				// Row, column and user group styles are applied after the cells, so their colours
				// override the cell styles.
				foreach (TableVectorGroup rw in r.RowGroups)
				{
					for (int ri = rw.Position; ri <= rw.LastPosition; ++ri)
					{
						for (int ci = 0; ci < colCount; ++ci)
						{
							r.GetCellFragment(ci, ri, 1, 1, ref rtfi, ref bounds);
							SetFilledToRtf(rtfTable, ri, ci, rw.Style, rtfi);
						}
					}
				}

				foreach (TableVectorGroup row in r.ColGroups)
				{
					for (int ri = 0; ri < rowCount; ++ri)
					{
						for (int ci = row.Position; ci <= row.LastPosition; ++ci)
						{
							r.GetCellFragment(ci, ri, 1, 1, ref rtfi, ref bounds);
							SetFilledToRtf(rtfTable, ri, ci, row.Style, rtfi);
						}
					}
				}

				foreach (UserCellGroup row in r.UserCellGroups)
				{
					foreach (Rectangle range in row.Ranges)
					{
						for (int ri = range.Top; ri < range.Bottom; ++ri)
						{
							for (int ci = range.Left; ci < range.Right; ++ci)
							{
								r.GetCellFragment(ci, ri, 1, 1, ref rtfi, ref bounds);
								SetFilledToRtf(rtfTable, ri, ci, row.Style, rtfi);
							}
						}
					}
				}

				SetStyleToRtf(rtfTable, r.Style, r.FirstFragment);
				SetBordersToFilled(rtfTable, r.Style, r.FirstFragment, out horz, out vert);

				if (null != horz || null != vert)
				{
					// override left and right borders by table style
					if (null != horz)
					{
						// Table-level inner lines replace the outer border allowance and fill the
						// sides of visible cells that have no border yet.
						ls = (float)Convert(horz.Width, 0) / 2;
						rs = (float)Convert(horz.Width, 0) / 2;
					}
					if (null != vert)
					{
						ts = (float)Convert(vert.Width, 0) / 2;
						bs = (float)Convert(vert.Width, 0) / 2;
					}
					for (int ri = 0; ri < rowCount; ++ri)
					{
						RtfRow row = rtfTable.Rows[ri];
						if (0 > row.Height)
							continue; // invisible row

						for (int ci = 0; ci < colCount; ++ci)
						{
							RtfCell cell = row.Cells[ci];
							if (0 > cell.Width)
								continue; // invisible cell

							SetLineDefsToFilled(cell, horz, vert);
						}
					}
				}
			}
			finally
			{
				_content = old;

				if (_content is RtfParagraphContent) // append RenderTable after the paragraph
					_contDrawingCanvases.Add(rtfTable);
				else
					_content.Add(rtfTable);
			}
		}

		static int NumberOfContentObjects(IRtfContent content)
		{
			int res = 0;
			if (null != content)
			{
				foreach (RtfObject obj in content)
				{
					if (obj is RtfBookmark)
						continue; // skip bookmarks

					++res; // count real content objects
				}
			}
			return res;
		}

		void RenderArea(RenderArea r)
		{
			IRtfContent old = _content;
			IScriptContext context = r.FirstFragment;

			ElbeLioDocument document = _content as ElbeLioDocument;
			_newParagraph = false;
			_paragraph = null;

			if (null != document)
			{
				RtfSection section = document.CurrentSection; // current section
				SetStyleToFilled(section, r.Style, context);

				_content = section.Content;
			}

			try
			{
				RenderObject rOld = null;
				foreach (RenderObject rNew in r.Children)
				{
					// Two objects with the same explicit Y are treated as one line and share a
					// paragraph. Tab placement is turned on by setting _leftIndentSetting to 0.
					if (null != rOld && !rOld.Y.IsAuto && !rNew.Y.IsAuto && rOld.Y.Equals(rNew.Y))
					{
						// same row contains 2 or more objects
						_newParagraph = false;
						_leftIndentSetting = 0;
					}
					else
					{
						// new row starts with table/area etc
						if (rNew.Y.IsAuto)
						{
							// The count excludes bookmarks and the newest object, and a line-break
							// object resets it to zero. An empty string then separates the blocks
							// when stacking is top to bottom.
							int num_of_objects = NumberOfContentObjects(_content) - 1;

							if (null != _content.Current && _content.Current.BreakLine)
								num_of_objects = 0;
							if (0 < num_of_objects && r.Stacking == StackingRulesEnum.BlockTopToBottom)
							{
								// there are non-bookmark objects
								_content.Add(new RtfString(""));
							}
						}
						else
							_paragraph = null;
					}
					InsertRenderObject(rNew);

					// check spacing between lines
					if (null != rOld && !rOld.Y.IsAuto && !rOld.Height.IsAuto && !rNew.Y.IsAuto)
					{
						float h = (float)Convert(rOld.Height, 1);
						// available space between current and previous object(s)
						float s = (float)(Convert(rNew.Y, 0) - Convert(rOld.Y, 0));

						// A vertical gap larger than the previous object's height becomes space
						// before the paragraph. For example, a Y step of 30 with a height of 20
						// adds 10.
						if (null != _paragraph && s > h)
							_paragraph.SpacesBefore = (float)Math.Max(_paragraph.SpacesBefore, s - h);
					}
					_leftIndentSetting = -1;

					rOld = rNew;
				}
			}
			finally
			{
				_content = old;
			}
		}

		void RenderText(RenderText r)
		{
			RenderText(r.Text, r);
		}
		void RenderText(string text, RenderObject r)
		{
			int oldLength = _content.Count;
			IScriptContext context = r.FirstFragment;
			RtfCell cell = null;
			RtfParagraph paragraph;

			// cell propeties are necessary for background, foreground etc.
			if (_content is RtfObject)
				cell = ((RtfObject)_content).CellOwner;

			paragraph = RenderParagraphComplex(cell, r);
			if (null == r.TableCell)
				SetStyleToFilled(paragraph, r.Style, context);
			object calculatedValue;

			if (r.GetCalculatedValue(0, out calculatedValue))
				text = calculatedValue as string;
			// A single trailing newline is dropped, so it does not produce an empty line.
			if (text.Length > 2 && text.Substring(text.Length - 2, 2) == Environment.NewLine)
				text = text.Substring(0, text.Length - 2);
			if (r.Style.BackgroundImage != null)
			{
				RtfPicture img = RenderImage(cell, r.Style.BackgroundImage, r.Style.BackgroundImageAlign, ConvertToRectangleD(r));
				paragraph.Add(img);
			}
			if (text.Length > 0)
			{
				RtfObject[] rRes = RenderText(text, r.Style, r.FirstFragment, r.Hyperlink);
				// A single text run is inserted at the tab slot recorded for this shared line, so
				// it lands under its tab stop.
				if (1 == rRes.Length && -1 != _leftIndentSetting && paragraph.Content.Count > _leftIndentSetting)
					paragraph.Content.Insert(_leftIndentSetting, rRes[0]);
				else
				{
					foreach (RtfObject obj in rRes)
						paragraph.Add(obj);
				}
			}

			if (null == _paragraph)
			{
				_paragraph = paragraph;
				// The paragraph is added only when rendering did not already add content, which
				// avoids adding it twice.
				if (oldLength == _content.Count)
					_content.Add(paragraph);
			}

			_newParagraph = r.Stacking == StackingRulesEnum.BlockTopToBottom;
		}

		void RenderImage(RenderImage r)
		{
			RenderImage(r.Image, r);
		}

		void RenderImage(Image image, RenderObject r)
		{
			if (null == image)
				return;
			int oldLength = _content.Count;
			IScriptContext context = r.FirstFragment;
			RtfParagraph par = RenderParagraph(r);
			RtfPicture img = RenderImage(image, r.Style, context);
			bool scale = img.ProportionalScale;
			img.ProportionalScale = false;

			RectangleD bounds = ConvertToRectangleD(r);
			SizeF complexBounds;
			if (bounds.IsEmpty)
			{
				if (r is C1.FenleVel.RenderImage)
				{
					if (!r.Width.IsAuto && !r.Height.IsAuto)
					{
						float w = (float)Convert(r.Width, 1);
						float h = (float)Convert(r.Height, 1);
						// For a fixed-size image box the image is fitted by its limiting
						// dimension. For example, a 400×200 image in a 100×100 box becomes 100×50.
						if (img.Width / w > img.Height / h)
							complexBounds = new SizeF(w, img.Height * w / img.Width);
						else
							complexBounds = new SizeF(img.Width * h / img.Height, h);
					}
					else
						complexBounds = new SizeF((float)Convert(UnitTypeEnum.Pixel, image.Width), (float)Convert(UnitTypeEnum.Pixel, image.Height));
				}
				else
					complexBounds = new SizeF((float)Convert(UnitTypeEnum.Pixel, image.Width), (float)Convert(UnitTypeEnum.Pixel, image.Height));
			}
			else
				complexBounds = new SizeF((float)bounds.Width, (float)bounds.Height);

			// The computed size is applied only when both scale factors agree within 0.1, so the
			// image is not distorted.
			if (Math.Abs(img.Width / complexBounds.Width - img.Height / complexBounds.Height) < 0.1)
			{
				img.Width = complexBounds.Width;
				img.Height = complexBounds.Height;
			}
			img.ProportionalScale = scale;
			SetStyleToFilled(img, r.Style, context);
			par.Add(img);
			if (null == _paragraph)
			{
				_paragraph = par;
				if (oldLength == _content.Count)
					_content.Add(par);
			}
		}

		void RenderParagraph(RenderParagraph r)
		{
			int oldLength = _content.Count;
			IScriptContext context = r.FirstFragment;

			RtfCell cell = null;
			_paragraph = null;
			// cell propeties are necessary for background, foreground etc.
			if (_content is RtfObject)
				cell = ((RtfObject)_content).CellOwner;

			RtfParagraph paragraph = RenderParagraphComplex(cell, r);
			SetStyleToFilled(paragraph, r.Style, context);

			foreach (ParagraphObject po in r.Content)
			{
				IRtfContent container = paragraph.Content;

				// check to see if the paragraph or text is a hyperlink, and if so, create a RtfHyperLink 
				RtfHyperlink hlink = ConvertHyperlinkToRtf(po.Style, po.Hyperlink, context);
				if (null != hlink)
				{
					// add in the hyperlink instead of directly on the paragraph itself.
					paragraph.Add(hlink);
					// now change the container to the hyperlink.
					container = hlink.Content;
				}

				if (po is ParagraphText)
				{
					ParagraphText pt = (ParagraphText)po;
					string s;
					object calculatedValue;

					if (pt.GetCalculatedValue(0, out calculatedValue))
						s = calculatedValue as string;
					else
						s = pt.Text;
					if (0 != s.Length)
					{
						RtfObject[] rRes = RenderText(s, pt.Style, context, pt.Hyperlink);
						for (int j = 0; j < rRes.Length; ++j)
						{
							// A trailing empty run is not written. It marks a new paragraph only
							// when something came before it.
							if (j == rRes.Length - 1 && rRes[j].IsEmpty)
							{
								if (j > 0 && !rRes[j - 1].IsEmpty)
									_newParagraph = true;
								break;
							}
							if (_newParagraph && r.Stacking == StackingRulesEnum.BlockTopToBottom)
								container.Add(new RtfLineBreak());
							if (!object.ReferenceEquals(pt.Style, r.Style) && rRes[j] is RtfString && !rRes[j].IsEmpty)
								SetRtfStringBorders((RtfString)rRes[j], pt.Style, context);
							container.Add(rRes[j]);
							_newParagraph = false;
						}
					}
				}
				else if (po is ParagraphImage)
				{
					ParagraphImage img = (ParagraphImage)po;
					RtfPicture pic = RenderImage(img.Image, img.Style, context);
					if (!object.ReferenceEquals(img.Style, r.Style))
						SetStyleToFilled(pic, img.Style, context);
					container.Add(pic);
				}
			}

			if (oldLength == _content.Count)
				_content.Add(paragraph);
		}

		void RenderRichText(RenderRichText r)
		{
			RenderRichText(r.Rtf, r.Style, r.FirstFragment);
		}

		void RenderRichText(string rtf, Style style, IScriptContext context)
		{
			ElbeLioDocument rich = new ElbeLioDocument();
			rich.ParseRtfText(rtf);
			_newParagraph = false;
			_paragraph = null;

			SetStyleToFilled(rich.MainSection, style, context);
			_rtf.Merging(rich, _content);
		}

		void InsertRenderObject(RenderObject r)
		{
			if (null == r || r.Visibility != VisibilityEnum.Visible)
				return;

			if (!r.HasFragments)
				return;

			bool isHeaderFooter = false;
			RtfObject obj = _content as RtfObject;
			// This walks up the owner chain to find out whether the insertion point is inside a
			// header or footer. Headers and footers skip copies expansion, page bookmarks and
			// fragment pictures.
			while (null != obj && null != obj.Owner)
			{
				if (obj.Owner is RtfHeaderFooter)
				{
					isHeaderFooter = true;
					break;
				}
				obj = obj.Owner;
			}

			// In flowing mode each render object is written at most once. The key is the object
			// itself and the value is the page index it was first written on.
			if (!Paginated)
			{
				if (_renderedItems.ContainsKey(r))
					return; // already written

				_renderedItems.Add(r, _page_bookmark);
			}

			// An object with no first fragment of its own is shown through its copies, so each
			// copy is inserted in its place.
			if (!isHeaderFooter && null == r.FirstFragment && null != r.Copies)
			{
				foreach (RenderObject copy in r.Copies)
				{
					InsertRenderObject(copy);
				}
				return;
			}

			if (!isHeaderFooter && null != r.Fragments && !(r.Owner is HeaderFooterSectionBase))
			{
				foreach (RenderFragment fragment in r.Fragments)
					AddPageBookmark(_content, fragment.PageIndex);
			}

			foreach (C1Anchor anchor in r.Anchors)
			{
				RtfBookmark rtfBookmark = new RtfBookmarkStart(r.GetAnchorName(anchor));
				_content.Add(rtfBookmark);
			}
			bool wrapHTML = false;
			IRtfContent old = null;
			RtfParagraph rtfp = null;
			IScriptContext context = r.FirstFragment;
			RtfHyperlink hLink = ConvertHyperlinkToRtf(r.Style, r.Hyperlink, context);
			// The object's content is redirected into the hyperlink's content. The previous
			// content and paragraph are saved here and restored after rendering.
			if (null != hLink)
			{
				// Emulate Hyperlink that inserted.
				RtfParagraph p1 = DefaultStyleToParagraph(r.Style, r.FirstFragment);
				p1.Add(hLink);
				_content.Add(p1);
				rtfp = _paragraph;
				old = _content;

				_content = hLink.Content;
				_paragraph = null;
				wrapHTML = true;
			}

			if (r is C1.FenleVel.RenderArea)
				RenderArea((RenderArea)r);
			else if (r is C1.FenleVel.RenderImage)
				RenderImage((RenderImage)r);
			else if (r is C1.FenleVel.RenderParagraph)
				RenderParagraph((RenderParagraph)r);
			else if (r is C1.FenleVel.RenderRichText)
				RenderRichText((RenderRichText)r);
			else if (r is C1.FenleVel.RenderTable)
				RenderTable((RenderTable)r);
			else if (r is C1.FenleVel.RenderText)
				RenderText((RenderText)r);
			else
			{
				foreach (RenderFragment fragment in r.Fragments)
				{
					if (fragment.PageIndex == _page_bookmark)
						_renderedFragments.Add(fragment);
				}
				if (!isHeaderFooter && 0 < _renderedFragments.Count)
				{
					RtfParagraph para = DefaultStyleToParagraph(r.Style, r.FirstFragment);
					_content.Add(para);

					IRtfContent old1 = _content;
					// Unsupported objects are drawn into a paragraph as a plain picture, because
					// the canvas option is switched off for that call. The option is restored in
					// the finally block even if drawing throws.
					bool b = _useCanvasForComplexElements;
					try
					{
						_content = para.Content; // render image into paragraph
						_useCanvasForComplexElements = false;
						RenderBufText(false);
					}
					finally
					{
						_content = old1;
						_useCanvasForComplexElements = b;
					}
					_newParagraph = false;
					_paragraph = null;
				}
			}

			if (wrapHTML)
			{
				_paragraph = rtfp;
				_content = old;
			}

			// Tables rendered while the content was a paragraph were held back. They are appended
			// here, after the object, so they are not nested inside the paragraph.
			if (0 < _contDrawingCanvases.Count)
			{
				foreach (RtfObject drawingCanvas in _contDrawingCanvases)
					_content.Add(drawingCanvas);
				_contDrawingCanvases.Clear();
			}

			foreach (C1Anchor anchor in r.Anchors)
			{
				RtfBookmark bkmEnd = new RtfBookmarkEnd(r.GetAnchorName(anchor));
				_content.Add(bkmEnd);
			}
		}

		void RenderBufText(bool behind)
		{
			UnitTypeEnum ut = UnitTypeEnum.Document;
			if (Utils.IsC1PrintDocument(Document))
				ut = Utils.AsC1PrintDocument(Document).ResolvedUnit;

			// Get Bounding rect for the rendered objects.
			RectangleF bounds = RectangleF.Empty;
			RectangleD bbox = RectangleD.Empty;
			foreach (RenderFragment fragment in _renderedFragments)
			{
				RectangleD box = fragment.Bounds;
				// bounds, not bbox, decides whether this is the first fragment. bounds becomes
				// non-empty after the first pass, so bbox is then widened by union with each later
				// fragment.
				if (bounds.IsEmpty)
					bbox = box;
				else
				{
					double left, top, right, bottom;
					left = Math.Min(bbox.Left, box.Left);
					top = Math.Min(bbox.Top, box.Top);
					right = Math.Max(bbox.Right, box.Right);
					bottom = Math.Max(bbox.Bottom, box.Bottom);
					bbox = new RectangleD(left, top, right - left, bottom - top);
				}

				// Positions are converted to points and shifted by the document margins, so the
				// canvas is placed relative to the page.
				float x = (float)Convert(ut, box.X) - _rtf.LeftMargin;
				float y = (float)Convert(ut, box.Y) - _rtf.TopMargin;
				float w = (float)Convert(ut, box.Width);
				float h = (float)Convert(ut, box.Height);
				RectangleF rc = new RectangleF(x, y, w, h);

				bounds = bounds.IsEmpty ? rc : RectangleF.Union(rc, bounds);
			}
			// Nothing is drawn when the combined fragment box has no width or no height.
			if (0 >= bbox.Width || 0 >= bbox.Height)
				return;

			C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
			using (GraphicsHolder gdi = GraphicsHolder.FromBitmap())
			{
				float destDpiX = gdi.DpiX;
				float destDpiY = gdi.DpiY;
				IntPtr hdc = gdi.Graphics.GetHdc();
				Metafile metafile;
				try
				{
					RectangleF r;
					if (null != doc)
						r = new RectangleF(0, 0, (float)Math.Round(doc.FromRU(bbox.Width, UnitTypeEnum.Pixel, destDpiX)), (float)Math.Round(doc.FromRU(bbox.Height, UnitTypeEnum.Pixel, destDpiY)));
					else
						r = new RectangleF(0, 0, (float)Math.Round(bbox.Width), (float)Math.Round(bbox.Height));
					// The metafile is sized in device pixels at the screen DPI. Each fragment is
					// drawn at its offset from the top-left corner of the combined box.
					metafile = new Metafile(hdc, r, MetafileFrameUnit.Pixel, EmfType.EmfOnly);
					using (Graphics dest = Graphics.FromImage(metafile))
					{
						foreach (RenderFragment fragment in _renderedFragments)
						{
							RectangleD rel = fragment.Bounds;
							RectangleD bOff = new RectangleD(rel.X - bbox.X, rel.Y - bbox.Y, rel.Width, rel.Height);
							Rectangle b;
							if (null != doc)
								b = doc.FromRU(bOff, destDpiX, destDpiY, false);
							else
								b = new Rectangle((int)(bOff.X), (int)(bOff.Y), (int)(bOff.Width), (int)(bOff.Height));
							fragment.Draw(dest, b, Rectangle.Empty, true, true, false);
						}
					}
				}
				finally
				{
					gdi.Graphics.ReleaseHdc(hdc);
				}

				float mfHorRes = metafile.HorizontalResolution, mfVertRes = metafile.VerticalResolution;

				// A zero metafile resolution falls back to the DPI of the drawing device, which
				// avoids dividing by zero in the size calculation below.
				if (0 == mfHorRes)
					mfHorRes = destDpiX;
				if (0 == mfVertRes)
					mfVertRes = destDpiY;

				SizeF px = new SizeF(bounds.Width * destDpiX / mfHorRes, bounds.Height * destDpiY / mfVertRes);

#if !PRINT_CORE
				if (UseDrawingCanvas)
				{
					_rtf.MetafileToCanvas(metafile, bounds, bounds.Size, px, false);
					_drawingCanvas = _rtf.CurrentCanvas;
					_drawingCanvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Page;
					_drawingCanvas.VerticalPositionRelation = RtfCanvasRelationEnum.Page;
					_drawingCanvas.CanvasFlow = RtfCanvasFlowEnum.Default;
					_drawingCanvas.IsBehindDocument = behind;
					_drawingCanvas.Left = bounds.Left;
					_drawingCanvas.Right = bounds.Right;
					_drawingCanvas.Top = bounds.Top;
					_drawingCanvas.Bottom = bounds.Bottom;
					// An empty canvas is not added to the content.
					if (0 < _drawingCanvas.Shapes.Count)
					{
						_content.Add(_drawingCanvas);
					}
				}
				else
#endif
				{
					RtfPicture img = new RtfPicture(ToBitmap(XlsExporter.ToGcImage(metafile)));
					img.Height = bounds.Height;
					img.Width = bounds.Width;
					_content.Add(img);
				}
			}
			// The fragment buffer is cleared after every flush, so the next page starts empty. An
			// early return leaves the buffer as it is.
			_renderedFragments.Clear();
		}

		bool IsSimpleStyle(RenderObject o)
		{
			if (o.Style.IsEmpty())
				return true;
			if (o.Style.Borders != null)
				return false;
			if (o.Style.BackgroundImage != null)
				return false;
			if (!Utils.IsColorTransparent(o.Style.BackColor))
				return false;
			return true;
		}

		void SetPageSettings(RtfSection section, C1PageSettings pageSettings)
		{
			section.PageSize = new SizeF((float)Convert(pageSettings.Width, 0), (float)Convert(pageSettings.Height, 0));
			section.LeftMargin = (float)Convert(pageSettings.LeftMargin, 0);
			section.TopMargin = (float)Convert(pageSettings.TopMargin, 0);
			section.RightMargin = (float)Convert(pageSettings.RightMargin, 0);
			section.BottomMargin = (float)Convert(pageSettings.BottomMargin, 0);
		}

		void Export()
		{
			SortedList pagesF = new SortedList();
			ArrayList containerF = null;

			RtfSection section_F = _rtf.MainSection;

			var document = Utils.AsC1PrintDocument(Document);
			SetPageSettings(section_F, document.PageLayout.PageSettings);
			RtfSection section_B = _rtf.CurrentSection;

			// Group fragments by page.
			foreach (C1Page page in document.Pages)
			{
				containerF = null;
				// Store PageIndex
				_page_bookmark = page.Index;

				foreach (RenderFragment fragment in page.Fragments)
				{
					// Check to see if section added.
					if (pagesF.ContainsKey(_page_bookmark))
						containerF = (ArrayList)pagesF[_page_bookmark];
					else
					{
						containerF = new ArrayList();
						int sectionCountB = page.ResolvedPage.Body.ColumnCount;

						// A new section is needed because the number of columns is changed.
						if (sectionCountB != Math.Max(1, section_B.Columns.Count))
						{
							// The first page uses the main section.
							if (0 < _page_bookmark)
							{
								section_B = new RtfSection((RtfObject)_rtf.MainSection);
								SetPageSettings(section_B, page.ResolvedPage.PageSettings);
								section_B.AutoNewPage = true;
							}

							if (sectionCountB > 1)
							{
								RtfColumn column = null;
								float lastRight = _rtf.LeftMargin;
								for (int i = 0; i < sectionCountB; ++i)
								{
									PageColumn ps = page.ResolvedPage.Body[i];
									if (null != column)
									{
										RectangleD b = ps.Bounds;
										float l = (float)Convert((Unit)b.Left, 0);
										// The spacing after the previous column is the gap between
										// that column's right edge and this column's left edge.
										// For example, a first column ending at 300 pt and a
										// second starting at 320 pt give a RightSpacing of 20 pt.
										column.RightSpacing = l - lastRight;
									}
									column = new RtfColumn();
									column.WidthInternal = (float)Convert((Unit)ps.Bounds.Width, -1);
									RectangleD bound = ps.Bounds;
									lastRight = (float)Convert((Unit)bound.Right, 0);
									section_B.Columns.Add(column);
								}
							}

							if (0 < _page_bookmark)
							{
								containerF.Add(section_B);
							}
						}
						pagesF.Add(_page_bookmark, containerF);
					}

					// Add Fragment
					containerF.Add(fragment);
				}
			}

			// Header and footer are built with page index 0, so any page number fields inside them
			// are resolved against the first page. _content is restored to the document even when
			// rendering fails.
			if (null != document.PageLayout.PageHeader)
			{
				// Create Header
				RtfHeader hdr = _rtf.MainSection.Header;
				try
				{
					_page_bookmark = 0;

					_content = hdr;
					InsertRenderObject(document.PageLayout.PageHeader);
				}
				finally
				{
					_content = _rtf;
					_paragraph = null;
				}
			}

			if (null != document.PageLayout.PageFooter)
			{
				// Create Footer
				RtfFooter ftr = _rtf.MainSection.Footer;
				try
				{
					_page_bookmark = 0;

					_content = ftr;
					InsertRenderObject(document.PageLayout.PageFooter);
				}
				finally
				{
					_content = _rtf;
					_paragraph = null;
				}
			}

			_rtf.RtfPageAdded += OnPageAdded;
			int progress = 0;
			// Pages are replayed in ascending page-index order, because the SortedList keys are
			// page indexes. Each page first flushes the fragments collected for drawing, then
			// emits its flowing objects in the order set by FragmentOrderComparer.
			foreach (int key in pagesF.Keys)
			{
				_page_bookmark = key;
				if (0 < key)
				{
					_newParagraph = true;
				}
				if (null != m_LongOperation)
					m_LongOperation(this, new LongOperationEventArgs(++progress / (1.0 + pagesF.Keys.Count), false));
				ArrayList renderList = new ArrayList();
				foreach (object item in (ArrayList)pagesF[key])
				{
					if (item is RenderFragment)
					{
						RenderFragment fr = (RenderFragment)item;
						if (!(fr is RenderEmptyFragment) && !IsRtfPage(fr))
						{
							RenderObject r = fr.RenderObject;
							if (r != document.PageLayout.PageHeader && r != document.PageLayout.PageFooter
								&& !(r.Owner is HeaderSection) && !(r.Owner is FooterSection))
							{
								if (ShouldRenderAsImage(fr) || !IsSupportedRenderObject(r))
									_renderedFragments.Add(fr);
								else
								{
									// When the canvas is used for complex elements, any non-area
									// object that has a fixed Y or a fixed height is drawn as a
									// picture instead of flowing text.
									if (_useCanvasForComplexElements && !(r is C1.FenleVel.RenderArea))
									{
										if (!r.Y.IsAuto || !r.Height.IsAuto)
										{
											_renderedFragments.Add(fr);
											continue;
										}
									}
									if (_useCanvasForComplexElements && (r is RenderVerticalText || r is RenderVerticalParagraph))
									{
										_renderedFragments.Add(fr);
										continue;
									}
									if (IsComplexRenderObject(r, true))
									{
										if (_useCanvasForComplexElements && r is C1.FenleVel.RenderArea)
										{
											// A complex area is drawn as a picture when it stacks
											// inline, has a fixed Y, or, under fixed positioning,
											// has a fixed height or any child with a fixed
											// position or height.
											bool renderComplexRenderArea = false;
											if (r.Stacking == StackingRulesEnum.InlineLeftToRight || !r.Y.IsAuto)
												renderComplexRenderArea = true;
											else if (!r.Height.IsAuto)
												renderComplexRenderArea = FixedPositioning;
											if (!renderComplexRenderArea && FixedPositioning)
											{
												foreach (RenderObject content in r.Children)
												{
													if (!content.Y.IsAuto || !content.Height.IsAuto)
													{
														renderComplexRenderArea = true;
														break;
													}
												}
											}
											if (renderComplexRenderArea)
											{
												_renderedFragments.Add(fr);
												continue;
											}
										}
										// An area spanning several pages is added to every page
										// whose index matches the first fragment of one of its
										// children, or of one of those children's copies.
										// Re-rendering on a later page is stopped by the
										// _renderedItems check in InsertRenderObject.
										if (r is C1.FenleVel.RenderArea && r.FirstFragment.PageIndex != r.LastFragment.PageIndex)
										{
											// a child can cover several pages
											foreach (RenderObject child in r.Children)
											{
												if (null != child.FirstFragment)
												{
													if (child.FirstFragment.PageIndex == _page_bookmark)
													{
														renderList.Add(r);
														break;
													}
												}
												else if (null != child.Copies)
													foreach (RenderObject copy in child.Copies)
														if (copy.FirstFragment.PageIndex == _page_bookmark)
														{
															renderList.Add(r);
															break;
														}
											}
											continue;
										}

										// wide tables with fixed layout are rendered as images
										if (FixedPositioning && r is C1.FenleVel.RenderTable && ((RenderTable)r).Cols.Count > 63)
										{
											_renderedFragments.Add(fr);
										}
										else
											renderList.Add(r);
									}
								}
							}
						}
					}
					else if (item is RtfObject)
						renderList.Add(item);
				}
				// Fragments collected for picture output on this page are drawn before the page's
				// flowing objects. A page break is added first on every page except index 0.
				if (0 < _renderedFragments.Count)
				{
					// Add pagebreak if necessary.
					if (key > 0)
						_rtf.PageBreak(false);
					RenderBufText(false);
				}

				// Section markers and other RtfObjects sort ahead of render objects. This lets a
				// new section become the current content before any of that page's objects are
				// inserted into it.
				renderList.Sort(new FragmentOrderComparer());
				foreach (object item in renderList)
				{
					if (item is RtfObject)
					{
						if (item is RtfSection)
						{
							section_B = (RtfSection)item;

							_rtf.Add(section_B);
							_content = section_B;
						}
						else
						{
							_content.Add((RtfObject)item);
						}
					}
					else if (item is RenderObject)
					{
						RenderObject render = (RenderObject)item;

						if (0 < _rtf.Count && null != render.LayoutChangeBefore)
						{
							// Layout-change breaks are applied only when the document already has
							// content and the current section is not empty, apart from bookmarks.
							// A break is not repeated when the last object is already the same
							// kind of break.
							if (!(_content is RtfSection) || 0 < NumberOfContentObjects(_content as RtfSection))
							{
								if (render.LayoutChangeBefore is LayoutChangeNewPage && !(_content.Current is RtfPageBreak))
									_rtf.PageBreak(false);
								else if (render.LayoutChangeBefore is LayoutChangeNewColumn && !(_content.Current is RtfColumnBreak))
									_rtf.ColumnBreak();
							}
						}

						InsertRenderObject(render);

						if (0 < _rtf.Count && null != render.LayoutChangeAfter)
						{
							if (!(_content is RtfSection) || 0 < NumberOfContentObjects(_content as RtfSection))
							{
								if (render.LayoutChangeAfter is LayoutChangeNewPage && !(_content.Current is RtfPageBreak))
									_rtf.PageBreak(false);
								else if (render.LayoutChangeAfter is LayoutChangeNewColumn && !(_content.Current is RtfColumnBreak))
									_rtf.ColumnBreak();
							}
						}
					}
				}

				// Add an extra paragraph after a table
				if (_content.Current is RtfTable)
					_content.Add(_rtf.GetParagraph(string.Empty));
			}
		}

		class FragmentOrderComparer : IComparer
		{
			public int Compare(object x, object y)
			{
				RtfObject rtfObj1 = x as RtfObject;
				RtfObject rtfObj2 = y as RtfObject;

				if (null != rtfObj1 && null == rtfObj2)
					return -1;
				if (null == rtfObj1 && null != rtfObj2)
					return 1;

				// Compare 2 render objects
				RenderObject cx = x as RenderObject;
				RenderObject cy = y as RenderObject;

				// When either item is not a render object with a first fragment, the comparer
				// reports the two as equal.
				if (null == cx || null == cx.FirstFragment || null == cy || null == cy.FirstFragment)
					return 0;

				int pc = cx.FirstFragment.PageIndex - cy.FirstFragment.PageIndex;
				if (0 != pc) return pc;

				RectangleD bx = cx.FirstFragment.Bounds;
				RectangleD by = cy.FirstFragment.Bounds;

				// Top and left offsets are rounded to whole units before they are compared.
				// Objects whose tops differ by less than half a unit therefore count as the same
				// line and are ordered by left edge. For example, tops of 10.3 and 10.1 round to a
				// difference of 0, so left decides.
				pc = (int)Math.Round(bx.Top - by.Top);
				if (0 != pc) return pc;

				pc = (int)Math.Round(bx.Left - by.Left);
				return pc;
			}
		}

		void AddPageBookmark(IRtfContent content, int pageIndex)
		{
			var document = Document as C1PrintDocument;
			// Bookmarks are keyed by displayed page number, so each number gets only one bookmark
			// even when it is reached from several places.
			int pageNo = (document != null && pageIndex < _totalPageCount) ? document.Pages[pageIndex].PageNo : 1 + pageIndex;
			lock (_newPageBossItems)
			{
				if (!_newPageBossItems.Contains(pageNo))
				{
					_newPageBossItems.Add(pageNo, pageIndex);
					string bookmarkName = GetNewPageBookmark(pageNo, pageIndex);
					content.Add(new RtfBookmarkStart(bookmarkName));
					content.Add(new RtfBookmarkEnd(bookmarkName));
				}
			}
		}
		void OnPageAdded(object sender, RtfPageAddedArgs e)
		{
			AddPageBookmark(e.Content, _page_bookmark);
		}

		internal static bool IsSupportedRenderObject(RenderObject renderObject)
		{
			if (renderObject is C1.FenleVel.RenderArea || renderObject is C1.FenleVel.RenderImage || renderObject is C1.FenleVel.RenderParagraph
				|| renderObject is C1.FenleVel.RenderRichText || renderObject is C1.FenleVel.RenderTable || renderObject is C1.FenleVel.RenderText)
			{
				return true;
			}
			else
				return false;
		}

		internal static void ApplyDocumentInfo(ElbeLioDocument document, DocumentInfo documentInfo)
		{
			if (null != documentInfo)
			{
				// Only non-empty strings and dates other than DateTime.MinValue overwrite the
				// document's own properties.
				string s = documentInfo.Creator;
				if (null != s && 0 < s.Length)
					document.Creator = s;
				s = documentInfo.Title;
				if (null != s && 0 < s.Length)
					document.Info.Title = s;
				s = documentInfo.Author;
				if (null != s && 0 < s.Length)
					document.Info.Author = s;
				s = documentInfo.Operator;
				if (null != s && 0 < s.Length)
					document.Info.Operator = s;
				if (DateTime.MinValue != documentInfo.CreationTime)
					document.Info.CreationTime = documentInfo.CreationTime;
				if (DateTime.MinValue != documentInfo.RevisionTime)
					document.Info.RevisionTime = documentInfo.RevisionTime;
				s = documentInfo.Subject;
				if (null != s && 0 < s.Length)
					document.Info.Subject = s;
				string[] sa = documentInfo.Keywords;
				if (null != sa && 0 < sa.Length)
					document.Info.Keywords = sa;
				s = documentInfo.Company;
				if (null != s && 0 < s.Length)
					document.Info.Company = s;
				s = documentInfo.Manager;
				if (null != s && 0 < s.Length)
					document.Info.Manager = s;
				s = documentInfo.Comment;
				if (null != s && 0 < s.Length)
					document.Info.Comment = s;
			}
		}
	}
}
