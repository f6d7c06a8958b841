/*
 * Converts a rendered document into an in-memory RTF document and saves it as RTF, or as DOCX by
 * way of a temporary file. In paginated mode each page metafile goes through ProcessPage, where a
 * record callback turns comment records embedded in the metafile into hyperlinks. Otherwise
 * ObjectsExport groups page fragments by page index. It draws positioned or unsupported fragments
 * as metafiles through CanvasExport and passes the rest to ObjectExport, which dispatches to
 * exporters for areas, tables, text, paragraphs, images, fields and rich text. These exporters
 * share mutable state: _content is the container that receives new objects, _paragraph is the
 * paragraph that further inline content joins, and _paraBreak and _paraTab decide whether the next
 * object opens a new paragraph or is placed after a tab in the current one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Text;
using C1.FenleVel;
using C1.C1Rtf;
using C1.C1Rtf.Object;
using System.Windows;

namespace C1.FenleVel.Export
{
	/// <summary>
	/// Exports a document to RTF format (or DOCX, if <see cref="ExportProvider"/> is set to 
	/// <see cref="ExportProviders.DocxExportProvider"/>).
	/// </summary>
	public class RtfExporter : ComplexExporter
	{
		float			_metafileHorizontalResolution;
    float			_metafileVerticalResolution;

		C1MetafileInfo	_metafileInfo;
		/// <summary>
		/// Set when a metafile comment record opens a hyperlink. While it is non-null, the matching
		/// closing record clears the document's current hyperlink. InternalExport resets it when
		/// the run ends.
		/// </summary>
		C1Hyperlink    _pendingHyperlink;

		private C1RtfDocument _c1RtfDoc;
		private RtfDrawingCanvas _canvas;
		private RtfParagraph _paragraph;
		/// <summary>
		/// Container that receives every new RTF object. Table cells, sections, headers, footers
		/// and hyperlink bodies each swap it in for a while, and the code that swapped it restores
		/// it in a finally block.
		/// </summary>
		private IRtfContent _content;
		/// <summary>
		/// Used only in non-paginated mode. Each render object already exported is stored here with
		/// its page index, so copies reached again through another path are skipped.
		/// </summary>
		private Hashtable _already;
		/// <summary>
		/// Fragments waiting to be drawn as one metafile. CanvasExport consumes this list and
		/// clears it once it has drawn them.
		/// </summary>
		private ArrayList _alCanvas;
		/// <summary>
		/// Page numbers that already have a page bookmark, so each page number gets its bookmark
		/// pair only once.
		/// </summary>
		private Hashtable _pages;
		private bool _useCanvas;
		/// <summary>
		/// When true, the next text or image starts a new paragraph instead of joining _paragraph.
		/// </summary>
		private bool _paraBreak;
		/// <summary>
		/// -1 disables tab placement. AreaExport sets it to 0 for siblings that share a Y position.
		/// GetRtfParagraph then sets it to the content index just after the tab it inserted, and
		/// TextExport inserts a single text object at that index.
		/// </summary>
		private int _paraTab;
		/// <summary>
		/// Measured in points, the exporter's unit. A row whose explicit or fragment height is
		/// positive but not above this value is given height -1.
		/// </summary>
		internal float Tolerance = 2.4f;

		/// <summary>
		/// Initializes a new instance of the <see cref="RtfExporter"/> class.
		/// </summary>
		public RtfExporter()
		{
			// Sets the defaults from Clear, so a new exporter starts with the drawing canvas
			// enabled and tab placement off.
			Clear();
		}

		/// <summary>
		/// Gets or sets a value indicating whether absolute positioning should be used.
		/// </summary>
		public bool UseDrawingCanvas
		{
			// Paginated output always reports true, whatever the stored flag says. ObjectsExport
			// reads _useCanvas directly, and ObjectExport switches that field off for a while when
			// it draws a fallback picture.
			get { return Paginated || _useCanvas; }
			set { _useCanvas = value; }
		}

		internal override UnitTypeEnum UnitType
		{
			// All GetUnitValue conversions in this class therefore produce points, which are the
			// units the RTF model's margins and sizes use here.
			get { return UnitTypeEnum.Point; }
		}

		/// <summary>
    /// Copies specific properties to the options dialog.
    /// </summary>
    /// <param name="f">An options form.</param>
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
		{
			// The cast assumes the options form given for this exporter is an RtfOptionsForm, and
			// an InvalidCastException follows if it is not.
			base.CopyPropertiesToOptionsForm(f);

			RtfOptionsForm rof = (RtfOptionsForm)f;
			rof.UseDrawingCanvas = UseDrawingCanvas;
		}

		/// <summary>
    /// Copies specific properties from the options dialog.
    /// </summary>
    /// <param name="f">An options form.</param>
    protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
		{
			base.CopyPropertiesFromOptionsForm(f);

			RtfOptionsForm rof = (RtfOptionsForm)f;
			UseDrawingCanvas = rof.UseDrawingCanvas;
		}

		/// <summary>
		/// Gets the associated <see cref="ExportProvider"/> object (provides information
		/// about the output file format).
		/// </summary>
		public override ExportProvider ExportProvider
		{
			get
			{
				// The same provider object decides the save path in SaveToStream: the DOCX
				// provider goes through a temporary OpenXML file, and any other provider writes
				// RTF straight to the stream.
				return OpenXmlDocument ? ExportProviders.DocxExportProvider : ExportProviders.RtfExportProvider;
			}
		}

		/// <summary>
		/// Draws one page image into the RTF document. PageIndex is made zero-based relative to the
		/// document's first page number. For example, with MinPageNo 1 and pageNo 3 it becomes 2,
		/// and documents that are not C1PrintDocument are assumed to start at 1. Every page except
		/// the first is preceded by a page break.
		/// </summary>
		protected override void ProcessPage(Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
		{
			C1PrintDocument doc = Utils.AsC1PrintDocument(Document);
			PageIndex = pageNo - (doc != null ? doc.Pages.MinPageNo : 1);
			if (!firstPage)
			{
				_c1RtfDoc.PageBreak();
			}

			_metafileHorizontalResolution = pageImage.HorizontalResolution;
			_metafileVerticalResolution = pageImage.VerticalResolution;
			_metafileInfo = metafileInfo;
			// Each new RTF page gets a page bookmark through _c1RtfDoc_RtfPageAdded, which uses
			// the PageIndex set above.
			_c1RtfDoc.RtfPageAdded += new RtfPageAddedHandler(_c1RtfDoc_RtfPageAdded);
			// The RTF page takes the size of the page image in points, so the image fills the
			// client rectangle it is drawn into.
			_c1RtfDoc.PageSize = GraphicsUtils.GetImageSize(pageImage, UnitTypeEnum.Point, 0, 0);
			// The callback has to be set before DrawMetafile, because it sees the records as the
			// metafile is played back, and that is how hyperlink regions get their link.
			_c1RtfDoc._customCallback = new C1RtfDocument.MetafileCallback(RtfCallback);
			_c1RtfDoc.DrawMetafile(pageImage, _c1RtfDoc.ClientRectangle);
		}

    /// <summary>
    /// Gives every export run new collections, so dedupe entries, pending canvas fragments and
    /// bookmarked pages do not carry over from an earlier run.
    /// </summary>
    protected override void Reset()
		{
			base.Reset();
			_alCanvas = new ArrayList();
			_already = new Hashtable();
			_pages = new Hashtable();
		}

    /// <summary>
    /// Restores the option defaults: drawing canvas on and tab placement off (-1).
    /// </summary>
    protected override void Clear()
    {
			base.Clear();
			_useCanvas = true;
			_paraTab = -1;
    }

		/// <summary>
		/// Builds the whole RTF model, fills in the document properties, and then writes it either
		/// to OutputStream or to OutputFileName.
		/// </summary>
		protected override void InternalExport()
		{
			// The canvas paths need the generated document, so it is made sure of before any page
			// or fragment is read.
			if (UseDrawingCanvas) EnsureGeneratedDocument();
			_c1RtfDoc = new C1RtfDocument();
			_content = _c1RtfDoc;
			PageIndex = 0;
			try
			{
				if (Paginated)
				{
					// Paginated pages are full page images, so the margins are fixed here: 30
					// points at the top and zero on the other sides.
					_c1RtfDoc.LeftMargin = 0;
					_c1RtfDoc.TopMargin = 30;
					_c1RtfDoc.RightMargin = 0;
					_c1RtfDoc.BottomMargin = 0;
					EnumeratePages();
				}
				else
				{
					// Non-paginated output copies the margins from the document's page settings.
					// The RTF document's current margin serves as the fallback value for
					// GetUnitValue.
					C1PrintDocument pd = Utils.AsC1PrintDocument(Document);
					C1PageSettings ps = pd.PageLayout.PageSettings;
					_c1RtfDoc.LeftMargin = (float)GetUnitValue(ps.LeftMargin, _c1RtfDoc.LeftMargin);
					_c1RtfDoc.TopMargin = (float)GetUnitValue(ps.TopMargin, _c1RtfDoc.TopMargin);
					_c1RtfDoc.RightMargin = (float)GetUnitValue(ps.RightMargin, _c1RtfDoc.RightMargin);
					_c1RtfDoc.BottomMargin = (float)GetUnitValue(ps.BottomMargin, _c1RtfDoc.BottomMargin);
					ObjectsExport();
				}
				
				// Applied after the content so the properties go into the same document that is
				// saved next.
				SetDocumentInfo(_c1RtfDoc, DocumentInfo);

				if (OutputStream != null)
				{
					SaveToStream(_c1RtfDoc, OutputStream, ExportProvider);
				}
				else
				{
					// The file name is recorded in OutputFiles before the save is attempted.
					OutputFiles.Add(OutputFileName);
					_c1RtfDoc.Save(OutputFileName);
				}
			}
			finally
			{
				// Clears the per-run references even when the export throws, so a later run does
				// not see a stale document, metafile info or pending link.
				_c1RtfDoc = null;
				_metafileInfo = null;
				_pendingHyperlink = null;
			}
		}

		/// <summary>
		/// DOCX is first written to a temporary file by SaveToOpenXml and then copied into the
		/// stream. The file is deleted in the finally block, whether or not the copy succeeds.
		/// Every other provider writes RTF directly.
		/// </summary>
		static private void SaveToStream(C1RtfDocument doc, Stream stream, ExportProvider provider)
		{
			if (provider is DocxExportProvider)
			{
				string path = Path.GetTempFileName();
				try
				{
					doc.SaveToOpenXml(path);
					SaveToStream(path, stream);
				}
				finally
				{
					File.Delete(path);
				}
			}
			else
			{
				doc.SaveToRtf(stream);
			}
		}

		static private void SaveToStream(string path, Stream stream)
		{
			// Copies at most fs.Length bytes in chunks of up to 4096 bytes. For a 10000-byte file
			// the chunks are 4096, 4096 and 1808. A Read that returns 0 ends the loop early rather
			// than spinning.
			using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				byte[] buffer = new byte[4096];
				int len = (int)fs.Length;
				while (len > 0)
				{
					int n = fs.Read(buffer, 0, Math.Min(buffer.Length, len));
					if (n == 0) break;
					stream.Write(buffer, 0, n);
					len -= n;
				}
			}
		}

		// Get EMF+ hyperlinks
		bool RtfCallback(C1RtfDocument doc, RtfMetafileConverter meta, EmfPlusRecordType recordType, int flags, BinaryReader br)
		{
			// Only GDI comment records are examined. Every record type, handled or not, returns
			// true.
			switch (recordType)
			{
				case EmfPlusRecordType.EmfGdiComment:
					// Skips the leading 32-bit value of the comment record and then reads the
					// identifier that selects the case.
					br.ReadInt32();
					uint cid = (uint)br.ReadUInt32();
					switch (cid)
					{
						case 0x88880002:
							// The device rectangle is read only to move the reader forward. Next
							// comes a count of UTF-16 characters, so twice that many bytes are
							// read and decoded as Unicode.
							meta.ReadDeviceRect(br);
							int length = br.ReadInt32();
							byte[] bytes = br.ReadBytes(2 * length);
							string s = Encoding.Unicode.GetString(bytes);
							try
							{
								// If the tag cannot be parsed, the pending link is dropped and the
								// document's current hyperlink is left as it was.
								_pendingHyperlink = C1Hyperlink.FromMetafileTag(s);
								doc.Hyperlink = BuildLinkURL(_pendingHyperlink);
							}
							catch
							{
								_pendingHyperlink = null;
								break;
							}
							break;
						case 0x88880003:
							// The closing identifier clears the document's link only when an
							// opening record produced one, so unmatched closing records change
							// nothing.
							if (_pendingHyperlink != null)
							{
								doc.Hyperlink = null;
							}
							break;
					}
					break;
			}

			return true;
		}

		/// <summary>
		/// Turns a string into RTF objects. Plain runs become styled RtfString objects, page,
		/// page-count, date and time tags become fields, and line breaks become RtfLineBreak.
		/// Example with the default tags: "Page [PageNo] of [PageCount]" yields "Page ", a page
		/// field, " of " and a page-count field.
		/// </summary>
		private RtfObject[] TextSplit(string text, Style style)
		{
			C1PrintDocument pd = Utils.AsC1PrintDocument(Document);
			// By default the page number is PageIndex+1 and the count is PageCount. For a
			// C1PrintDocument with a valid index, the page's own PageNo and PageCount are used, so
			// numbering that does not start at 1 is shown correctly.
			int pageNo = PageIndex, pageNoCur = 1 + pageNo;
			int pageCnt = PageCount, pageCntCur = pageCnt;
			if ((pd != null) && pageNo < pageCnt)
			{
  			pageNoCur = pd.Pages[pageNo].PageNo;
	  		pageCntCur = pd.Pages[pageNo].PageCount;
			}

			StringBuilder sb = new StringBuilder(text);
			// Each tab becomes eight spaces, and CR LF or a bare LF becomes a single CR, which the
			// loop below turns into one line break.
			sb.Replace("\t", new string(' ', 8));
			sb.Replace(Environment.NewLine, "\r");
			sb.Replace('\n', '\r');
			// Expression-style references (a quote and ampersand before [Page] or [Pages]) and the
			// document's tag syntax are both reduced to the marker characters 1 to 4. The printed
			// date-time tag expands to date marker, space, time marker.
			sb.Replace("\" & [Page]", "\x01");
			sb.Replace("\" & [Pages]", "\x02");
			string pageNoString = "[PageNo]";
			string pageCountString = "[PageCount]";
			string currentDateTimeString = "[PrintedDateTime]";

			if (pd != null)
			{
				// Tags are rebuilt from the document's own open and close strings, so documents
				// with other tag brackets still match.
				pageNoString = pd.TagOpenParen + "PageNo" + pd.TagCloseParen;
				pageCountString = pd.TagOpenParen + "PageCount" + pd.TagCloseParen;
				currentDateTimeString = pd.TagOpenParen + "PrintedDateTime" + pd.TagCloseParen;
			}

			sb.Replace(currentDateTimeString, "\x03 \x04");
			sb.Replace(pageCountString, "\x02");
			sb.Replace(pageNoString, "\x01");
			TextReplaces(sb);
			StringBuilder txt = new StringBuilder();
			List<RtfObject> list = new List<RtfObject>();
			// A character below 0x20 first flushes the text gathered so far into its own
			// RtfString. Markers and line breaks therefore split runs. Any other control character
			// is then appended to the next run.
			for (int i = 0; i < sb.Length; i++)
			{
				if ((txt.Length > 0) && (sb[i] < 0x20))
				{
					list.Add(GetRtfText(txt.ToString(), style));
					txt.Remove(0, txt.Length);
				}
				switch (sb[i])
				{
					case '\x01':
						RtfPageField pageField = new RtfPageField();
						pageField.ValueText = pageNoCur.ToString();
						list.Add(pageField);
						break;
					case '\x02':
						RtfNumPagesField numPagesField = new RtfNumPagesField();
						numPagesField.ValueText = pageCntCur.ToString();
						list.Add(numPagesField);
						break;
					case '\x03':
						RtfDateField dateField = new RtfDateField();
						// The field's displayed value is taken from the current clock at export
						// time, formatted with the current culture's short date or time pattern.
						dateField.ValueText = DateTime.Now.ToShortDateString();
						list.Add(dateField);
						break;
					case '\x04':
						RtfTimeField timeField = new RtfTimeField();
						timeField.ValueText = DateTime.Now.ToShortTimeString();
						list.Add(timeField);
						break;
					case '\r':  // Line Feed
						list.Add(new RtfLineBreak());
						break;
					default:
						txt.Append(sb[i]);
						break;
				}
			}
			if (txt.Length > 0)
			{
				list.Add(GetRtfText(txt.ToString(), style));
			}

			return list.ToArray();
		}

		internal void TextReplaces1(StringBuilder sb)
		{
		}

		/// <summary>
		/// The style's font is used when one is set; otherwise the document's current font is used.
		/// An empty text color maps to Transparent. The background comes from BackColor, or from a
		/// solid brush when BackColor is empty.
		/// </summary>
		private RtfString GetRtfText(string text, Style style)
		{
			Font font = _c1RtfDoc.CurrentFont;
			if (style != null) if (style.Font != null) font = style.Font;
			RtfString str = new RtfString(text, font);
			if (style != null)
			{
				str.ForeColor = style.TextColor.IsEmpty ? Color.Transparent : style.TextColor;

				if (!GraphicsUtils.IsColorEmpty(style.BackColor)) str.BackColor = Utils.FromWpfColor(style.BackColor);
				else if (style.Brush is SolidBrush) str.BackColor = ((SolidBrush)style.Brush).Color;
				switch (style.TextPosition)
				{
					case TextPositionEnum.Superscript:
						str.Superscript = true;
						break;
					case TextPositionEnum.Subscript:
						str.Subscript = true;
						break;
				}
			}

			return str;
		}
		/// <summary>
		/// A border is set only when all four sides have the same width and that width is not
		/// empty. Mixed widths leave the run with no border at all.
		/// </summary>
		private void SetTextBorder(RtfString str, Style style)
		{
			if ((style == null) || (style.Borders == null) || (style.Borders.Left == null))
				return;
			if ((style.Borders.Left.Width == style.Borders.Top.Width) && 
				(style.Borders.Top.Width == style.Borders.Right.Width) && 
				(style.Borders.Right.Width == style.Borders.Bottom.Width))
			{
				if (style.Borders.Left.Width == Unit.Empty) return;
				str.BorderColor = Utils.FromWpfColor(style.Borders.Left.Color);
				str.BorderStyle = RtfBorderStyleEnum.Single;
				// If the width cannot be converted, GetUnitValue receives 1 as its fallback value.
				str.BorderWidth = (float)GetUnitValue(style.Borders.Left.Width, 1);
			}
		}

		private RtfCell GetRtfCell(RenderObject ro)
		{
			return GetRtfCell(ro, null);
		}
		private RtfCell GetRtfCell(RenderObject ro, RtfCell cell)
		{
			if (cell == null)
			{
				RtfTable table = new RtfTable(1, 1);
				table.Owner = _content.Current;
				RtfRow row = table.Rows[0];
				cell = row.Cells[0];
			}
			double n;
			if (!ro.X.IsAuto)
			{
				n = GetUnitValue(ro.X, 0);
				if (n > 0)
				{
					if ((cell.Row.Left == 0) || (n < cell.Row.Left))
						cell.Row.Left = (float)n;
				}
			}
			if (!ro.Height.IsAuto)
			{
				double v = GetUnitValue(ro.Height, cell.Row.Height);
				if (v > cell.Row.Height)
					cell.Row.Height = (float)v;
			}
			if (!ro.Width.IsAuto)
			{
				cell.Row.Calculate(_c1RtfDoc);
				cell.Width = (float)GetUnitValue(ro.Width, cell.Width);
			}
			return cell;
		}
		/// <summary>
		/// Returns the paragraph that the render object's content goes into. It reuses _paragraph
		/// when no break is pending, and otherwise creates a paragraph, appends it to _content and
		/// clears the break flag. The caller must therefore not add the new paragraph again.
		/// </summary>
		private RtfParagraph GetRtfParagraph(RenderObject ro)
		{
			RtfParagraph paragraph;
			bool multi = false;
			if ((this._paragraph != null) && !_paraBreak)
			{
				paragraph = GetRtfParagraph(ro.Style, this._paragraph);
				multi = true;
			}
			else
			{
				paragraph = GetRtfParagraph(ro.Style);
				_content.Add(paragraph);
				_paraBreak = false;
			}
			double n;
			if (!ro.X.IsAuto)
			{
				n = GetUnitValue(ro.X, 0);
				// With tab placement active, the object's X becomes a new tab stop. Example: the
				// paragraph holds "A" and has no tab stops, and X is 144. The tab stops become
				// [144], "\t" is inserted at index 1, and _paraTab becomes 2.
				if (multi && (_paraTab != -1))
				{
					List<float> tabs = new List<float>(paragraph.TabIndents);
					int tabCnt = paragraph.Content.Count;
					for (int i = 0; i < tabs.Count; ++i)
					{
						// If X lies before an existing tab stop, the new tab is inserted at the
						// first tab string found from that position on, so it sits before the
						// later columns instead of at the end.
						if (n < tabs[i])
						{
							for (int j = i; j < paragraph.Content.Count; ++j)
							{
								if ((paragraph.Content[j] is RtfString) && ((RtfString)paragraph.Content[j]).Text.Equals("\t"))
								{
									tabCnt = j;
									break;
								}
							}
							break;
						}
					}
					tabs.Add((float)n);
					paragraph.Content.Insert(tabCnt, new RtfString("\t"));
					paragraph.TabIndents = tabs.ToArray();
					_paraTab = tabCnt + 1;
				}
				else if (n > 0)
				{
					// The smallest positive X seen becomes the left indent. A zero indent counts
					// as unset, so the first positive X always replaces it.
					if ((paragraph.LeftIndent == 0) || (n < paragraph.LeftIndent))
						paragraph.LeftIndent = (float)n;
				}
			}
			if (!ro.Height.IsAuto)
			{
				double h = GetUnitValue(ro.Height, 0);
				// Height only grows. Objects joining the same paragraph keep the tallest explicit
				// height.
				if (h > paragraph.Height)
					paragraph.Height = (float)h;
			}

			return paragraph;
		}
		/// <summary>
		/// Creates a new paragraph in the current container and applies the style to it. Adding the
		/// paragraph to a container is left to the caller.
		/// </summary>
		private RtfParagraph GetRtfParagraph(Style style)
		{
			RtfParagraph paragraph = new RtfParagraph(_content.Current);
			return GetRtfParagraph(style, paragraph);
		}
		/// <summary>
		/// A null style leaves the paragraph unchanged. Left alignment is not set, so the paragraph
		/// keeps its default. Spacing keeps the larger of the existing and the new value, so shared
		/// paragraphs take the widest spacing.
		/// </summary>
		private RtfParagraph GetRtfParagraph(Style style, RtfParagraph paragraph)
		{
			if (style == null) return paragraph;
			switch (style.TextAlignHorz)
			{
				case AlignHorzEnum.Center:
					paragraph.Alignment = RtfAlignmentEnum.Center;
					break;
				case AlignHorzEnum.Right:
					paragraph.Alignment = RtfAlignmentEnum.Right;
					break;
				case AlignHorzEnum.Justify:
					paragraph.Alignment = RtfAlignmentEnum.Justify;
					break;
			}	
			if (style.Spacing != null)
			{
				if (!style.Spacing.Top.IsAuto)
					paragraph.SpacesBefore = (float)Math.Max(paragraph.SpacesBefore, GetUnitValue(style.Spacing.Top.Units, style.Spacing.Top.Value));
				if (!style.Spacing.Bottom.IsAuto)
					paragraph.SpacesAfter = (float)Math.Max(paragraph.SpacesAfter, GetUnitValue(style.Spacing.Bottom.Units, style.Spacing.Bottom.Value));
			}
			SetFillingPattern(paragraph, style);
			// A text angle within half a degree of 90 makes the paragraph vertical. Other angles
			// are ignored here.
			if (Math.Abs(style.TextAngle - 90F) < 0.5F)
				paragraph.Vertical = true;
			paragraph.WordWrap = style.WordWrap;
			return paragraph;
		}
		/// <summary>
		/// Gets the paragraph for ro and carries the cell's fills and the vertical alignment over
		/// to the enclosing cell. A RenderField reports its rendered alignment, which takes the
		/// place of the style's vertical alignment.
		/// </summary>
		private RtfParagraph GetRtfParagraph(RtfCell cell, RenderObject ro)
		{
			RtfParagraph paragraph = GetRtfParagraph(ro);
			AlignVertEnum aeVert = ro.Style.TextAlignVert;
			if (ro is RenderField)
			{
				RenderField rf = (RenderField)ro;
				AlignHorzEnum aeHorz;
				rf.GetRenderedTextAlignment(ro, out aeHorz, out aeVert);
			}
			if (cell != null)
			{
				// Background filling
				if ((cell.BackFilling != Color.Transparent) && (cell.BackFilling.ToArgb() != Color.White.ToArgb()))
				{
					if ((paragraph.BackFilling == Color.Transparent) || 
						(paragraph.BackFilling.ToArgb() == Color.White.ToArgb()))
					{
						paragraph.BackFilling = cell.BackFilling;
					}
				}
				// Foreground filling
				if ((cell.ForeFilling != Color.Transparent) && (cell.ForeFilling.ToArgb() != Color.Black.ToArgb()))
				{
					if ((paragraph.ForeFilling == Color.Transparent) || 
						(paragraph.ForeFilling.ToArgb() == Color.Black.ToArgb()))
					{
						paragraph.ForeFilling = cell.ForeFilling;
					}
				}
				// The cell alignment combines the vertical setting with the paragraph's horizontal
				// alignment. Justified and left alignment both map to the left column.
				switch (aeVert)
				{
					case AlignVertEnum.Center:
						switch (paragraph.Alignment)
						{
							case RtfAlignmentEnum.Center:
								cell.Alignment = ContentAlignment.MiddleCenter;
								break;
							case RtfAlignmentEnum.Right:
								cell.Alignment = ContentAlignment.MiddleRight;
								break;
							default:
								cell.Alignment = ContentAlignment.MiddleLeft;
								break;
						}
						break;
					
					case AlignVertEnum.Bottom:
						switch (paragraph.Alignment)
						{
							case RtfAlignmentEnum.Center:
								cell.Alignment = ContentAlignment.BottomCenter;
								break;
							case RtfAlignmentEnum.Right:
								cell.Alignment = ContentAlignment.BottomRight;
								break;
							default:
								cell.Alignment = ContentAlignment.BottomLeft;
								break;
						}
						break;
					
					default:
						switch (paragraph.Alignment)
						{
							case RtfAlignmentEnum.Center:
								cell.Alignment = ContentAlignment.TopCenter;
								break;
							case RtfAlignmentEnum.Right:
								cell.Alignment = ContentAlignment.TopRight;
								break;
							default:
								cell.Alignment = ContentAlignment.TopLeft;
								break;
						}
						break;
				}
			}

			// A paragraph with no background takes its parent's back color or solid brush color,
			// so text inside a filled container stays on that fill.
			if ((ro.Parent != null) && (paragraph.BackFilling == Color.Transparent))
			{ // Background filling
				if (!GraphicsUtils.IsColorEmpty(ro.Parent.Style.BackColor)) paragraph.BackFilling = Utils.FromWpfColor(ro.Parent.Style.BackColor);
				else if (ro.Parent.Style.Brush is SolidBrush) paragraph.BackFilling = ((SolidBrush)ro.Parent.Style.Brush).Color;
			}

			return paragraph;
		}

		/// <summary>
		/// Builds a picture for an image element. Horizontal alignment always goes on the picture.
		/// Vertical alignment, combined with the horizontal one, goes on the cell that owns the
		/// current container, if there is one.
		/// </summary>
		private RtfPicture GetRtfPicture(Image img, Style style)
		{
			RtfPicture picture = new RtfPicture(_content.Current, img);
			if (style == null) return picture;
			if (style.ImageAlign != null)
			{
				switch (style.ImageAlign.AlignHorz)
				{
					case ImageAlignHorzEnum.Center:
						picture.Alignment = RtfAlignmentEnum.Center;
						break;

					case ImageAlignHorzEnum.Right:
						picture.Alignment = RtfAlignmentEnum.Right;
						break;

					case ImageAlignHorzEnum.Left:
					default:
						picture.Alignment = RtfAlignmentEnum.Left;
						break;
				}
				RtfCell cell = _content.Current.CellOwner;
				if (cell != null)
				{
					switch (style.ImageAlign.AlignVert)
					{
						case ImageAlignVertEnum.Center:
							switch (picture.Alignment)
							{
								case RtfAlignmentEnum.Center:
									cell.Alignment = ContentAlignment.MiddleCenter;
									break;

								case RtfAlignmentEnum.Right:
									cell.Alignment = ContentAlignment.MiddleRight;
									break;

								case RtfAlignmentEnum.Left:
								default:
									cell.Alignment = ContentAlignment.MiddleLeft;
									break;
							}
							break;

						case ImageAlignVertEnum.Bottom:
							switch (picture.Alignment)
							{
								case RtfAlignmentEnum.Center:
									cell.Alignment = ContentAlignment.BottomCenter;
									break;

								case RtfAlignmentEnum.Right:
									cell.Alignment = ContentAlignment.BottomRight;
									break;

								case RtfAlignmentEnum.Left:
								default:
									cell.Alignment = ContentAlignment.BottomLeft;
									break;
							}
							break;

						case ImageAlignVertEnum.Top:
						default:
							switch (picture.Alignment)
							{
								case RtfAlignmentEnum.Center:
									cell.Alignment = ContentAlignment.TopCenter;
									break;

								case RtfAlignmentEnum.Right:
									cell.Alignment = ContentAlignment.TopRight;
									break;

								case RtfAlignmentEnum.Left:
								default:
									cell.Alignment = ContentAlignment.TopLeft;
									break;
							}
							break;
					}
				}
			}
			SizeF sz = _c1RtfDoc.ClientRectangle.Size;
			// A picture larger than the document's client area in either direction is given the
			// full client size and ProportionalScale, so it fits the page.
			if ((picture.Width > sz.Width) || (picture.Height > sz.Height))
			{
				picture.ProportionalScale = true;
				picture.Height = sz.Height;
				picture.Width = sz.Width;
			}
			return picture;
		}
		/// <summary>
		/// Builds a background picture. A non-empty render rectangle sets its size. Left alignment
		/// keeps the default, and the oversize check is the same as in the overload above. Cell
		/// alignment is set only when a cell is given.
		/// </summary>
		private RtfPicture GetRtfPicture(RtfCell cell, Image img, IImageAlign iia, RectangleD rc)
		{
			RtfPicture picture = new RtfPicture(_content.Current, img);
			if (!rc.IsEmpty)
			{
				picture.Width = (float)rc.Width;
				picture.Height = (float)rc.Height;
			}

			if (iia == null) return picture;
			switch (iia.AlignHorz)
			{
				case ImageAlignHorzEnum.Left:
					break;

				case ImageAlignHorzEnum.Center:
					picture.Alignment = RtfAlignmentEnum.Center;
					break;

				case ImageAlignHorzEnum.Right:
					picture.Alignment = RtfAlignmentEnum.Right;
					break;
			}
			SizeF sz = _c1RtfDoc.ClientRectangle.Size;
			if ((picture.Width > sz.Width) || (picture.Height > sz.Height))
			{
				picture.ProportionalScale = true;
				picture.Height = sz.Height;
				picture.Width = sz.Width;
			}

			if (cell == null) return picture;
			switch (iia.AlignVert)
			{
				case ImageAlignVertEnum.Top:
					switch (iia.AlignHorz)
					{
						case ImageAlignHorzEnum.Left:
							cell.Alignment = ContentAlignment.TopLeft;
							break;

						case ImageAlignHorzEnum.Center:
							cell.Alignment = ContentAlignment.TopCenter;
							break;

						case ImageAlignHorzEnum.Right:
							cell.Alignment = ContentAlignment.TopRight;
							break;
					}
					break;

				case ImageAlignVertEnum.Center:
					switch (iia.AlignHorz)
					{
						case ImageAlignHorzEnum.Left:
							cell.Alignment = ContentAlignment.MiddleLeft;
							break;

						case ImageAlignHorzEnum.Center:
							cell.Alignment = ContentAlignment.MiddleCenter;
							break;

						case ImageAlignHorzEnum.Right:
							cell.Alignment = ContentAlignment.MiddleRight;
							break;
					}
					break;

				case ImageAlignVertEnum.Bottom:
					switch (iia.AlignHorz)
					{
						case ImageAlignHorzEnum.Left:
							cell.Alignment = ContentAlignment.BottomLeft;
							break;

						case ImageAlignHorzEnum.Center:
							cell.Alignment = ContentAlignment.BottomCenter;
							break;

						case ImageAlignHorzEnum.Right:
							cell.Alignment = ContentAlignment.BottomRight;
							break;
					}
					break;
			}
			// Stretching applies only when there are no render bounds. Example: a 200x100 picture
			// in a cell 50 wide, with horizontal stretch and aspect kept, becomes 50 wide and 25
			// high.
			if (rc.IsEmpty)
			{
				if (iia.StretchHorz)
				{
					if (iia.KeepAspectRatio)
					{
						picture.Height = picture.Height * cell.Width / picture.Width;
					}
					picture.Width = cell.Width;
				}
				if (iia.StretchVert)
				{
					if (iia.KeepAspectRatio)
					{
						picture.Width = picture.Width * cell.Row.Height / picture.Height;
					}
					picture.Height = cell.Row.Height;
				}
			}

			return picture;
		}
		private RtfHyperlink GetRtfHyperlink(Style style, C1Hyperlink hlink)
		{
			// Returns null when there is no link or BuildLinkURL gives an empty string. Colors and
			// underline are applied only when the style's link attributes are
			// C1HyperlinkTextAttrs.
			if (hlink == null) return null;
			string ss = BuildLinkURL(hlink);
			if ((ss != null) && (ss.Length > 0))
			{
				C1HyperlinkTextAttrs attrs = style.HyperlinkAttrs as C1HyperlinkTextAttrs;
				RtfHyperlink rhl = new RtfHyperlink(ss);
				if (attrs != null)
				{
					rhl.ForeColor = Utils.FromWpfColor(attrs.ForeColor);
					rhl.BackColor = Utils.FromWpfColor(attrs.BackColor);
					rhl.Underline = attrs.Underline ? RtfUnderlineEnum.Single : RtfUnderlineEnum.None;
				}

				return rhl;
			}

			return null;
		}
		/// <summary>
		/// True as soon as any one of the four sides exists with a non-empty width.
		/// </summary>
		private bool IsBorders(Style style)
		{
			if ((style == null) || (style.Borders == null))
				return false;
			if ((style.Borders.Left != null) && (style.Borders.Left.Width != Unit.Empty))
				return true;
			if ((style.Borders.Top != null) && (style.Borders.Top.Width != Unit.Empty))
				return true;
			if ((style.Borders.Right != null) && (style.Borders.Right.Width != Unit.Empty))
				return true;
			if ((style.Borders.Bottom != null) && (style.Borders.Bottom.Width != Unit.Empty))
				return true;
			return false;
		}
		/// <summary>
		/// Widen-only merge: a side is overwritten only when the new width is larger than the
		/// current one. Example: a side already 1pt wide stays as it is when a 0.5pt border
		/// arrives, so the thickest of all the styles applied wins.
		/// </summary>
		private void SetBorders(RtfBorderObject bo, Style style)
		{
			if ((style == null) || (style.Borders == null))
				return;
			if ((style.Borders.Left != null) && (style.Borders.Left.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(style.Borders.Left.Width, 0);
				if (w > bo.LeftBorderWidth)
				{
					bo.LeftBorderColor = Utils.FromWpfColor(style.Borders.Left.Color);
					bo.LeftBorderStyle = RtfBorderStyleEnum.Single;
					bo.LeftBorderWidth = (float)GetUnitValue(style.Borders.Left.Width, 1);
				}
			}
			if ((style.Borders.Top != null) && (style.Borders.Top.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(style.Borders.Top.Width, 0);
				if (w > bo.TopBorderWidth)
				{
					bo.TopBorderColor = Utils.FromWpfColor(style.Borders.Top.Color);
					bo.TopBorderStyle = RtfBorderStyleEnum.Single;
					bo.TopBorderWidth = w;
				}
			}
			if ((style.Borders.Right != null) && (style.Borders.Right.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(style.Borders.Right.Width, 0);
				if (w > bo.RightBorderWidth)
				{
					bo.RightBorderColor = Utils.FromWpfColor(style.Borders.Right.Color);
					bo.RightBorderStyle = RtfBorderStyleEnum.Single;
					bo.RightBorderWidth = (float)GetUnitValue(style.Borders.Right.Width, 1);
				}
			}
			if ((style.Borders.Bottom != null) && (style.Borders.Bottom.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(style.Borders.Bottom.Width, 0);
				if (w > bo.BottomBorderWidth)
				{
					bo.BottomBorderColor = Utils.FromWpfColor(style.Borders.Bottom.Color);
					bo.BottomBorderStyle = RtfBorderStyleEnum.Single;
					bo.BottomBorderWidth = w;
				}
			}
		}
		/// <summary>
		/// A text color other than black becomes the foreground fill. The background comes from
		/// BackColor, or else from a solid brush.
		/// </summary>
		private void SetFillingPattern(RtfBorderObject bo, Style style)
		{
			if (style == null) return;
			if (style.TextColor != Color.Black) bo.ForeFilling = Utils.FromWpfColor(style.TextColor);
			if (!GraphicsUtils.IsColorEmpty(style.BackColor)) bo.BackFilling = Utils.FromWpfColor(style.BackColor);
			else if (style.Brush is SolidBrush) bo.BackFilling = ((SolidBrush)style.Brush).Color;
		}
		/// <summary>
		/// Reads six line definitions by numeric property id without default values. The first four
		/// each fall back to another property id when their own value is null.
		/// </summary>
		private void GetGridLines(Style style, out LineDef left, out LineDef top, out LineDef right, out LineDef bottom, out LineDef vert, out LineDef horz)
		{
			left = (LineDef)style.GetPropValueNoDef(44);
			top = (LineDef)style.GetPropValueNoDef(45);
			right = (LineDef)style.GetPropValueNoDef(46);
			bottom = (LineDef)style.GetPropValueNoDef(47);
			vert = (LineDef)style.GetPropValueNoDef(48);
			horz = (LineDef)style.GetPropValueNoDef(49);
			if (left == null) left = (LineDef)style.GetPropValueNoDef(7);
			if (top == null) top = (LineDef)style.GetPropValueNoDef(8);
			if (right == null) right = (LineDef)style.GetPropValueNoDef(9);
			if (bottom == null) bottom = (LineDef)style.GetPropValueNoDef(10);
		}
		private bool IsGridLines(Style style)
		{
			return IsGridLines(style, false);
		}
		/// <summary>
		/// With cross false, only the four outer lines count. With cross true, the inner vertical
		/// and horizontal lines count as well.
		/// </summary>
		private bool IsGridLines(Style style, bool cross)
		{
			LineDef left, top, right, bottom, vert, horz;
			GetGridLines(style, out left, out top, out right, out bottom, out vert, out horz);
			if (!cross)
			{
				vert = null;
				horz = null;
			}

			return IsGridLines(left, top, right, bottom, vert, horz);
		}
		private bool IsGridLines(LineDef leftLine, LineDef topLine, LineDef rightLine, LineDef bottomLine, LineDef vertLine, LineDef horzLine)
		{
			if ((leftLine != null) && (leftLine.Width != Unit.Empty))
				return true;
			if ((topLine != null) && (topLine.Width != Unit.Empty))
				return true;
			if ((rightLine != null) && (rightLine.Width != Unit.Empty))
				return true;
			if ((bottomLine != null) && (bottomLine.Width != Unit.Empty))
				return true;
			if ((vertLine != null) && (vertLine.Width != Unit.Empty))
				return true;
			if ((horzLine != null) && (horzLine.Width != Unit.Empty))
				return true;
			return false;
		}
		/// <summary>
		/// The inner vertical line is applied to both the left and right sides, and the horizontal
		/// line to the top and bottom, with the same widen-only rule.
		/// </summary>
		private void SetGridLines(RtfBorderObject bo, LineDef vertLine, LineDef horzLine)
		{
			if ((vertLine != null) && (vertLine.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(vertLine.Width, 0);
				if (w > bo.LeftBorderWidth)
				{
					bo.LeftBorderColor = Utils.FromWpfColor(vertLine.Color);
					bo.LeftBorderStyle = RtfBorderStyleEnum.Single;
					bo.LeftBorderWidth = w;
				}
				if (w > bo.RightBorderWidth)
				{
					bo.RightBorderColor = Utils.FromWpfColor(vertLine.Color);
					bo.RightBorderStyle = RtfBorderStyleEnum.Single;
					bo.RightBorderWidth = w;
				}
			}
			if ((horzLine != null) && (horzLine.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(horzLine.Width, 0);
				if (w > bo.TopBorderWidth)
				{
					bo.TopBorderColor = Utils.FromWpfColor(horzLine.Color);
					bo.TopBorderStyle = RtfBorderStyleEnum.Single;
					bo.TopBorderWidth = w;
				}
				if (w > bo.BottomBorderWidth)
				{
					bo.BottomBorderColor = Utils.FromWpfColor(horzLine.Color);
					bo.BottomBorderStyle = RtfBorderStyleEnum.Single;
					bo.BottomBorderWidth = w;
				}
			}
		}
		private void SetGridLines(RtfBorderObject bo, Style style)
		{
			LineDef vertLine, horzLine;
			SetGridLines(bo, style, out vertLine, out horzLine);
		}
		/// <summary>
		/// When any grid line is defined, the four outer lines are applied. Otherwise the style's
		/// borders are used. The inner lines are returned through the out parameters either way, so
		/// callers can apply them to cells.
		/// </summary>
		private void SetGridLines(RtfBorderObject bo, Style style, out LineDef vertLine, out LineDef horzLine)
		{
			vertLine = horzLine = null;
			if ((style == null) || (style.GridLines == null))
				return;
			LineDef leftLine, topLine, rightLine, bottomLine;
			GetGridLines(style, out leftLine, out topLine, out rightLine, out bottomLine, out vertLine, out horzLine);
			if (IsGridLines(leftLine, topLine, rightLine, bottomLine, vertLine, horzLine))
			{
				SetGridLines(bo, leftLine, topLine, rightLine, bottomLine);
			}
			else
			{
				SetBorders(bo, style);
			}
		}
		private void SetGridLines(RtfBorderObject bo, LineDef leftLine, LineDef topLine, LineDef rightLine, LineDef bottomLine)
		{
			if ((leftLine != null) && (leftLine.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(leftLine.Width, 0);
				if (w > bo.LeftBorderWidth)
				{
					bo.LeftBorderColor = Utils.FromWpfColor(leftLine.Color);
					bo.LeftBorderStyle = RtfBorderStyleEnum.Single;
					bo.LeftBorderWidth = w;
				}
			}
			if ((topLine != null) && (topLine.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(topLine.Width, 0);
				if (w > bo.TopBorderWidth)
				{
					bo.TopBorderColor = Utils.FromWpfColor(topLine.Color);
					bo.TopBorderStyle = RtfBorderStyleEnum.Single;
					bo.TopBorderWidth = w;
				}
			}
			if ((rightLine != null) && (rightLine.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(rightLine.Width, 0);
				if (w > bo.RightBorderWidth)
				{
					bo.RightBorderColor = Utils.FromWpfColor(rightLine.Color);
					bo.RightBorderStyle = RtfBorderStyleEnum.Single;
					bo.RightBorderWidth = w;
				}
			}
			if ((bottomLine != null) && (bottomLine.Width != Unit.Empty))
			{
				float w = (float)GetUnitValue(bottomLine.Width, 0);
				if (w > bo.BottomBorderWidth)
				{
					bo.BottomBorderColor = Utils.FromWpfColor(bottomLine.Color);
					bo.BottomBorderStyle = RtfBorderStyleEnum.Single;
					bo.BottomBorderWidth = w;
				}
			}
		}
		/// <summary>
		/// Applies a group style to one cell: the fill goes on the cell and on every object in its
		/// content, then grid lines or borders go on the cell.
		/// </summary>
		private void SetGroupSellaRex(RtfTable table, int row, int col, Style style)
		{
			RtfCell cell = table[row, col];
			SetFillingPattern(cell, style);
			foreach (RtfBorderObject bo in cell.Content)
			{
				SetFillingPattern(bo, style);
			}
			SetGridLines(cell, style);
		}

		/// <summary>
		/// Builds one RtfTable with the render table's size. It sizes rows and columns, fills each
		/// cell by exporting its render object into the cell's content, and then applies row,
		/// column and user groups and the table's inner lines. The finally block restores _content
		/// and appends the table there, even when an error occurs.
		/// </summary>
		private void TableExport(RenderTable rt)
		{
			LineDef left, top, right, botom;
			// Half of each outer grid line width is added to row heights and column widths.
			// Example: 1pt top and bottom lines give bt=bb=0.5, so a 20pt row becomes 21pt.
			float bl = 0, bt = 0, br = 0, bb = 0;
			IRtfContent ric = _content;
			_paraBreak = false;
			int rows = rt.Rows.Count;
			int cols = rt.Cols.Count;

			RtfTable table = new RtfTable(rows, cols);
			table.Owner = _content.Current;
			SetGridLines(table, rt.Style);

			try
			{
				if (rt.Style.GridLines != null)
				{
					IGridLines gl = rt.Style.GridLines;
					if (gl.Left != null)
					{
						bl = (float)GetUnitValue(gl.Left.Width, 0) / 2;
					}
					if (gl.Top != null)
					{
						bt = (float)GetUnitValue(gl.Top.Width, 0) / 2;
					}
					if (gl.Right != null)
					{
						br = (float)GetUnitValue(gl.Right.Width, 0) / 2;
					}
					if (gl.Bottom != null)
					{
						bb = (float)GetUnitValue(gl.Bottom.Width, 0) / 2;
					}
				}

				for (int row = 0; row < rows; row++)
				{
					TableRow tr = rt.Rows[row];
					RtfRow rr = table.Rows[row];
					SetFillingPattern(rr, tr.Style);
					// For a row, the out values are the inner vertical and horizontal lines
					// returned by SetGridLines; the names left and botom hold those lines.
					SetGridLines(rr, tr.Style, out left, out botom);
					if (!tr.Visible)
					{
						// Hidden rows get height -1. Rows whose height stays unset keep whatever
						// height the RtfRow has by default.
						rr.Height = -1;
					}
					else
					{
						float h = 0;
						if (!tr.Height.IsAuto)
						{
							h = (float)GetUnitValue(tr.Height, 0);
						}
						if (h > 0)
						{
							if (h > Tolerance) rr.Height = bt + h + bb;
							else rr.Height = -1;
						}
						else if (FixedPositioning || (rt.ColumnSizingMode != ContentSizingModeEnum.Free))
						{
							foreach (RenderTableFragment rtf in rt.Fragments)
							{
								for (int i = 0; i < rtf.RowsOrdinals.Length; i++)
								{
									if (row == rtf.RowsOrdinals[i])
									{
										h = (float)GetUnitValue(rtf.RowsSizes[i]);
										break;
									}
								}
								if (h > 0)
								{
									if (h > Tolerance) rr.Height = bt + h + bb;
									else rr.Height = -1;
									break;
								}
							}
						}
					}

					for (int col = 0; col < cols; col++)
					{
						TableCol tc = rt.Cols[col];
						RtfCell rc = rr.Cells[col];

						if (!tc.Visible)
						{
							// Hidden columns get width -1, and the zero-width handling below folds
							// them into the previous cell.
							rc.Width = -1;
						}
						else
						{
							float w = 0;
							if (!tc.Width.IsAuto)
							{
								w = (float)GetUnitValue(tc.Width, 0);
							}
							if (w > 0)
							{
								rc.Width = bl + w + br;
							}
							else if (FixedPositioning || (rt.ColumnSizingMode != ContentSizingModeEnum.Free))
							{
								foreach (RenderTableFragment rtf in rt.Fragments)
								{
									for (int i = 0; i < rtf.ColsOrdinals.Length; i++)
									{
										if (col == rtf.ColsOrdinals[i])
										{
											w = (float)GetUnitValue(rtf.ColsSizes[i]);
											break;
										}
									}
									if (w > 0)
									{
										rc.Width = bl + w + br;
										break;
									}
								}
							}
						}

						if (rc.IsVisible)
						{
							TableCell tg = rt.Cells[row, col];
							// Spans from the source cell are copied onto the RTF cell, which may
							// make later cells in the span invisible.
							rc.SetMerged(tg.SpanRows, tg.SpanCols);

							if (rc.Width <= 0)
							{
								// A cell with no usable width is merged into the visible cell to
								// its left, which gains one column as long as the span stays
								// inside the table. The cell itself gets no content.
								if (col > 0)
								{
									RtfCell rp = rr.Cells[col - 1];
									if (rp.IsVisible && (col + rp.MergedColumns < cols))
									{
										rp.SetMerged(rp.MergedRows, rp.MergedColumns + 1);
									}
								}
								continue;
							}

							// Cell style
							Style s = rt.GetSellaRex(row, col);
							SetFillingPattern(rc, s);
							bool grid = false;
							if (IsGridLines(s) || IsBorders(s))
							{
								SetGridLines(rc, s);
								grid = true;
							}

							RenderObject ro = rt.GetCellRenderObject(row, col);
							if ((ro != null) && !(ro is RenderTable))
							{
								s = ro.Style;
							}
							if (!grid)
							{
								SetFillingPattern(rc, s);
								SetGridLines(rc, s);
							}

							// Spacing is stored on the row, so the last visible cell in a row sets
							// the row's cell spacing.
							rr.LeftCellSpacing = (float)GetUnitValue(s.Spacing.Left, 0);
							rr.TopCellSpacing = (float)GetUnitValue(s.Spacing.Top, 0);
							rr.RightCellSpacing = (float)GetUnitValue(s.Spacing.Right, 0);
							rr.BottomCellSpacing = (float)GetUnitValue(s.Spacing.Bottom, 0);

							// Cell content
							if (ro != null)
							{
								// Text angle
								if (Math.Abs(s.TextAngle - 90) < 10)
								{
									rc.TextFlow = RtfTextFlowEnum.BottomToTop;
								}
								if (Math.Abs(s.TextAngle - 270) < 10)
								{
									rc.TextFlow = RtfTextFlowEnum.TopToBottom;
								}

								// The cell becomes the target container with no open paragraph, so
								// the exported content lands inside the cell and does not join
								// text outside it.
								_content = rc.Content;
								_paraBreak = false;
								_paragraph = null;
								ObjectExport(ro);
							}
						}
					}
				}

				// Groups are applied after all the cells, so their fills replace cell fills, while
				// their lines only widen existing borders.
				foreach (TableVectorGroup tvg in rt.RowGroups)
				{
					for (int row = tvg.Position; row <= tvg.LastPosition; row++)
					{
						for (int col = 0; col < cols; col++)
						{
							SetGroupSellaRex(table, row, col, tvg.Style);
						}
					}
				}

				foreach (TableVectorGroup tvg in rt.ColGroups)
				{
					for (int row = 0; row < rows; row++)
					{
						for (int col = tvg.Position; col <= tvg.LastPosition; col++)
						{
							SetGroupSellaRex(table, row, col, tvg.Style);
						}
					}
				}

				foreach (UserCellGroup ucg in rt.UserCellGroups)
				{
					foreach (Rectangle rc in ucg.Ranges)
					{
						// Range rectangles are half-open: Bottom and Right are excluded.
						for (int row = rc.Top; row < rc.Bottom; row++)
						{
							for (int col = rc.Left; col < rc.Right; col++)
							{
								SetGroupSellaRex(table, row, col, ucg.Style);
							}
						}
					}
				}

				// Grid Lines
				SetFillingPattern(table, rt.Style);
				// The table-level inner vertical and horizontal lines, when defined, are then
				// applied to every cell's sides.
				SetGridLines(table, rt.Style, out left, out botom);
				if ((left != null) || (botom != null))
				{
					if (left != null)
					{
						bl = (float)GetUnitValue(left.Width, 0) / 2;
						br = (float)GetUnitValue(left.Width, 0) / 2;
					}

					if (botom != null)
					{
						bt = (float)GetUnitValue(botom.Width, 0) / 2;
						bb = (float)GetUnitValue(botom.Width, 0) / 2;
					}

					for (int row = 0; row < rows; row++)
					{
						RtfRow rr = table.Rows[row];
						for (int col = 0; col < cols; col++)
						{
							RtfCell rc = rr.Cells[col];

							SetGridLines(rc, left, botom);
						}
					}
				}
			}
			finally
			{
				_content = ric;
				_content.Add(table);
			}
		}
		/// <summary>
		/// Counts the objects in a container but leaves bookmarks out, so a container holding only
		/// page or anchor bookmarks counts as empty. A null container gives 0.
		/// </summary>
		static private int GetRealCount(IRtfContent content)
		{
			int nRet = 0;

			if (content != null)
			{
				foreach (RtfObject ro in content)
				{
					// Exclude bookmarks
					if (ro is RtfBookmark) continue;

					nRet++;
				}
			}

			return nRet;
		}

		/// <summary>
		/// Exports an area's children in order. At document level the area's borders go on a
		/// section, and other levels skip the section handling. Siblings sharing a Y position join
		/// one paragraph, and vertical gaps between positioned siblings become paragraph spacing.
		/// </summary>
		private void AreaExport(RenderArea ra)
		{
			IRtfContent ric = _content;
			C1RtfDocument doc = _content as C1RtfDocument;
			_paraBreak = false;
			_paragraph = null;

			if (doc != null)
			{
				RtfSection section = null;
				// A new section with no break is opened only for body-type RenderSections, and
				// only when the current section already has real content. It copies the current
				// column layout, so the page layout carries on.
				if ((GetRealCount(doc.CurrentSection) > 0) && 
					(ra is RenderSection))
				{
					if (ra is RenderSection)
					{
						RenderSection rsp = (RenderSection)ra;

						if ((rsp.Type != SectionTypeEnum.PageHeader) && 
							(rsp.Type != SectionTypeEnum.PageFooter) && 
							(rsp.Type != SectionTypeEnum.Header) && 
							(rsp.Type != SectionTypeEnum.Footer))
						{
							section = new RtfSection();
							section.SectionBreak = RtfSectionBreakEnum.None;
							doc.CurrentSection.Columns.Clone(section);
							_content.Add(section);
						}
					}
				}
				if (section == null) section = doc.CurrentSection;
				SetBorders(section, ra.Style);
				_content = section.Content;
			}

			try
			{
				RenderObject prev = null;
				foreach (RenderObject ro in ra.Children)
				{
					// Same explicit Y as the previous sibling: the paragraph stays open and tab
					// placement starts at 0, so this child goes after a new tab in the same line.
					if ((prev != null) && !prev.Y.IsAuto && !ro.Y.IsAuto && prev.Y.Equals(ro.Y))
					{
						_paraBreak = false;
						_paraTab = 0;
					}
					else
					{
						if (!ro.Y.IsAuto) _paragraph = null;
						else
						{
							// An auto-positioned child in top-to-bottom stacking gets an empty
							// string separator first. This happens only when the container already
							// has more than one real object and the last one does not end a line.
							int n = GetRealCount(_content) - 1;
							if ((_content.Current != null) && _content.Current.BreakLine) n = 0;
							if ((n > 0) && (ra.Stacking == StackingRulesEnum.BlockTopToBottom))
								_content.Add(new RtfString(string.Empty));
						}
					}

					ObjectExport(ro);
					if (prev != null)
					{
						if (!prev.Y.IsAuto && !prev.Height.IsAuto && !ro.Y.IsAuto)
						{
							// Example: previous Y=100 and height 20, this child at Y=150. The gap
							// is 50, which is more than 20, so the current paragraph's space
							// before becomes at least 30.
							float h = (float)GetUnitValue(prev.Height, 1);
							float d = (float)(GetUnitValue(ro.Y, 0) - GetUnitValue(prev.Y, 0));
							if ((_paragraph != null) && (d > h))
								_paragraph.SpacesBefore = (float)Math.Max(_paragraph.SpacesBefore, d - h);
						}
					}

					_paraTab = -1;
					prev = ro;
				}
			}
			finally
			{
				_content = ric;
			}
		}

		/// <summary>
		/// Returns false for content types it does not handle, and ObjectExport then falls back to
		/// drawing the field's fragments. Text spread over several fragments gets a page break and
		/// a new paragraph before each fragment after the first.
		/// </summary>
		private bool FieldExport(RenderField field)
		{
			switch (field.ContentType)
			{
				case RenderField.ContentTypeEnum.Empty:
					return true;
				case RenderField.ContentTypeEnum.Image:
					ImageExport(field.GetRenderedImage(), field);
					return true;
				case RenderField.ContentTypeEnum.Rtf:
					C1RichText c1Rtf = field.GetRenderedC1RichText(field);
					RichTextExport(c1Rtf.GetRtf(), field.Style);
					return true;
				case RenderField.ContentTypeEnum.SubReport:
					ObjectExport(field.SubReport);
					return true;
				case RenderField.ContentTypeEnum.Text:
					bool b = true;
					foreach (RenderFragment rf in field.Fragments)
					{
						if (!b)
						{
							_content.Add(new RtfPageBreak());
							_paragraph = null;
							_paraTab = -1;
						}
						TextExport(field.GetRenderedText(rf), field);
						b = false;
					}
					return true;
			}

			return false;
		}

		private void TextExport(RenderText rt)
		{
			TextExport(rt.Text, rt);
		}

		/// <summary>
		/// Adds text to the paragraph chosen by GetRtfParagraph. If that call did not already add
		/// the paragraph to the container, it is added at the end, which the count taken first
		/// makes it possible to tell.
		/// </summary>
		private void TextExport(string text, RenderObject ro)
		{
			// SPB-886 - Execption expected.
			int contentCount = _content.Count;

			RtfCell cell = null;
			if (_content is RtfObject) cell = ((RtfObject)_content).CellOwner;
			RtfParagraph paragraph = GetRtfParagraph(cell, ro);
			// Paragraph borders are applied only outside table cells, where the cell carries the
			// borders instead.
			if (ro.TableCellInt == null)
			{
				SetBorders(paragraph, ro.Style);
			}

			string s = text;
			object v;
			if (ro.GetCalculatedValue(0, out v))
			{
				// A calculated value replaces the static text. A value that is not a string is
				// converted to its text form.
				s = Convert.ToString(v);
			}

			// Strips one trailing CR LF when the string is longer than two characters, so "A\r\n"
			// becomes "A" while a bare "\r\n" is kept.
			if ((s.Length > 2) && (s.Substring(s.Length - 2, 2) == Environment.NewLine))
				s = s.Substring(0, s.Length - 2);
			if (ro.Style.BackgroundImage != null)
			{
				// A background image goes in as a picture ahead of the text, sized to the render
				// bounds and aligned in the owning cell.
				RtfPicture picture = GetRtfPicture(cell, ro.Style.BackgroundImage, ro.Style.BackgroundImageAlign, GetRenderBounds(ro));
				paragraph.Add(picture);
			}

			if (s.Length > 0)
			{
				RtfObject[] a = TextSplit(s, ro.Style);
				// Tabs and such
				if ((a.Length == 1) && (this._paraTab != -1) && (paragraph.Content.Count > this._paraTab))
				{
					paragraph.Content.Insert(this._paraTab, a[0]);
				}
				else
				{
					foreach (RtfObject ro1 in a)
					{
						paragraph.Add(ro1);
					}
				}
			}

			if (_paragraph == null)
			{
				_paragraph = paragraph;
				// SPB-886
				if (contentCount == _content.Count) _content.Add(paragraph);
			}
			// Top-to-bottom stacking makes the next object start its own paragraph.
			_paraBreak = (ro.Stacking == StackingRulesEnum.BlockTopToBottom);
		}

		private void ImageExport(RenderImage ri)
		{
			ImageExport(ri.Image, ri);
		}
		/// <summary>
		/// Adds an image to the current paragraph, resizing the picture only when its aspect ratio
		/// closely matches the target. ProportionalScale is switched off during sizing and restored
		/// afterwards. A null image exports nothing.
		/// </summary>
		private void ImageExport(Image image, RenderObject ro)
		{
			if (image == null) return;
			int contentCount = _content.Count;

			RtfParagraph paragraph = GetRtfParagraph(ro);
			RtfPicture picture = GetRtfPicture(image, ro.Style);

			bool pscale = picture.ProportionalScale;
			picture.ProportionalScale = false;

			RectangleD rc = GetRenderBounds(ro);
			SizeF sz;
			if (rc.IsEmpty)
			{
				if (ro is RenderImage)
				{
					if (!ro.Width.IsAuto && !ro.Height.IsAuto)
					{
						float w = (float)GetUnitValue(ro.Width, 1);
						float h = (float)GetUnitValue(ro.Height, 1);
						// Fits the image inside an explicit width and height. Example: a 400x200
						// picture in a 100x100 box has ratio 4 against 2, so it becomes 100x50.
						if ((picture.Width / w) > (picture.Height / h))
						{
							sz = new SizeF(w, picture.Height * w / picture.Width);
						}
						else
						{
							sz = new SizeF(picture.Width * h / picture.Height, h);
						}
					}
					else
					{
						// Without explicit size or bounds, the image's pixel size is converted to
						// points.
						sz = new SizeF(
							(float)GetUnitValue(UnitTypeEnum.Pixel, image.Width), 
							(float)GetUnitValue(UnitTypeEnum.Pixel, image.Height)
							);
					}
				}
				else
				{
					sz = new SizeF(
						(float)GetUnitValue(UnitTypeEnum.Pixel, image.Width), 
						(float)GetUnitValue(UnitTypeEnum.Pixel, image.Height)
						);
				}
			}
			else
			{
				sz = new SizeF((float)rc.Width, (float)rc.Height);
			}

			// The target size is applied only if the width and height scale factors differ by less
			// than 0.1, so the picture is never visibly distorted.
			if (Math.Abs(picture.Width / sz.Width - picture.Height / sz.Height) < 0.1)
			{
				picture.Width = sz.Width;
				picture.Height = sz.Height;
			}

			picture.ProportionalScale = pscale;

			SetBorders(picture, ro.Style);

			paragraph.Add(picture);

			if (_paragraph == null)
			{
				_paragraph = paragraph;
				// SPB-886
				if (contentCount == _content.Count) _content.Add(paragraph);
			}
		}
		
		/// <summary>
		/// Builds one paragraph from a paragraph element, always as a new one because _paragraph is
		/// cleared first. Each text or image piece goes into the paragraph, or into a hyperlink
		/// inside it when the piece has a link.
		/// </summary>
		private void ParagraphExport(RenderParagraph rp)
		{
			// SPB-886 - Execption expected.
			int contentCount = _content.Count;

			RtfCell cell = null;
			if (_content is RtfObject) cell = ((RtfObject)_content).CellOwner;

			_paragraph = null;
			RtfParagraph paragraph = GetRtfParagraph(cell, rp);
			SetBorders(paragraph, rp.Style);
			foreach (ParagraphObject po in rp.Content)
			{
				RtfContent content = paragraph.Content;
				RtfHyperlink link = GetRtfHyperlink(po.Style, po.Hyperlink);
				if (link != null)
				{
					paragraph.Add(link);

					content = link.Content;
				}

				if (po is ParagraphText)
				{
					ParagraphText text = (ParagraphText)po;

					string s;
					object v;
					if (text.GetCalculatedValue(0, out v)) 
					{
						s = Convert.ToString(v);
					}
					else
					{
						s = text.Text;
					}

					// Empty text pieces are skipped entirely and do not change the break state.
					if (s.Length == 0) continue;

					RtfObject[] a = TextSplit(s, text.Style);
					for (int j = 0; j < a.Length; j++)
					{
						// A trailing empty object from TextSplit is dropped. If the object before
						// it was not empty, a break is pending, so the next text in top-to-bottom
						// stacking starts after an RtfLineBreak.
						if ((j == (a.Length - 1)) && a[j].IsEmpty)
						{
							if ((j > 0) && !a[j - 1].IsEmpty)
							{
								_paraBreak = true;
							}

							break;
						}
							
							
						if (_paraBreak && (rp.Stacking == StackingRulesEnum.BlockTopToBottom))
						{
							content.Add(new RtfLineBreak());
						}
						// Only pieces styled differently from the paragraph get a border of their
						// own, since the paragraph already has the paragraph style's borders.
						if ((text.Style != rp.Style) && (a[j] is RtfString) && !a[j].IsEmpty)
						{
							SetTextBorder((RtfString)a[j], text.Style);
						}
						
						content.Add(a[j]);
						_paraBreak = false;
					}
				}
				else if (po is ParagraphImage)
				{
					ParagraphImage image = (ParagraphImage)po;

					RtfPicture picture1 = GetRtfPicture(image.Image, image.Style);
					if (image.Style != rp.Style)
					{
						SetBorders(picture1, image.Style);
					}

					content.Add(picture1);
				}
			}

			// SPB-886
			if (contentCount == _content.Count) _content.Add(paragraph);
		}

		private void RichTextExport(RenderRichText rrt)
		{
			RichTextExport(rrt.Rtf, rrt.Style);
		}
		/// <summary>
		/// Parses the rich text into a separate RTF document, puts the style's borders on that
		/// document's main section, and merges the result into the current container. Paragraph
		/// state is reset, so later text does not join a paragraph from before the merge.
		/// </summary>
		private void RichTextExport(string rtf, Style style)
		{
			C1RtfDocument doc = new C1.C1Rtf.C1RtfDocument();
			doc.ParseRtfText(rtf);
			_paraBreak = false;
			_paragraph = null;
			SetBorders(doc.MainSection, style);
			_c1RtfDoc.Merging(doc, _content);
		}

		/// <summary>
		/// Central dispatcher. It skips invisible objects, adds page and anchor bookmarks, wraps
		/// linked content in a hyperlink, and sends each object to its type's exporter. Anything
		/// else is drawn from its fragments on the current page as a picture.
		/// </summary>
		private void ObjectExport(RenderObject ro)
		{
			if (ro == null) return;
			if (ro.Visibility != VisibilityEnum.Visible) return;

			// Check for RTF header.
			bool isHeader = false;
			// Walks the owner chain of the current container. Content inside a header or footer
			// skips copies, page bookmarks and fallback drawing.
			for (RtfObject ri = _content as RtfObject; ri != null; ri = ri.Owner)
			{
				if (ri.Owner is RtfHeaderFooter)
				{
					isHeader = true;
					break;
				}
			}

			if (!Paginated)
			{
				// In non-paginated mode an object is exported at most once; later visits return
				// before anything is added.
				if (_already.ContainsKey(ro)) return;
				_already.Add(ro, PageIndex);
			}

			// An object with no fragment of its own but with copies is exported through those
			// copies.
			if (!isHeader && (ro.FirstFragment == null) && (ro.Copies != null))
			{
				foreach (RenderObject co in ro.Copies)
				{
					ObjectExport(co);
				}
				return;
			}

			if (!isHeader && (ro.Fragments != null) && !(ro.OwnerInt is DocumentTitle))
			{
				foreach (RenderFragment rf in ro.Fragments)
				{
					AddPageBookmark(_content, rf.PageIndex);
				}
			}


			foreach (C1Anchor a in ro.Anchors)
			{
				// Start bookmarks are added before the content and matching end bookmarks after
				// it, so each anchor spans the object's output.
				RtfBookmark bm = new RtfBookmarkStart(a.Name);
				_content.Add(bm);
			}

			bool linked = false;
			IRtfContent irc0 = null;
			RtfParagraph rp0 = _paragraph;
			RtfHyperlink link = GetRtfHyperlink(ro.Style, ro.Hyperlink);
			if (link != null)
			{
				// Linked content goes into a new paragraph that holds the hyperlink. _content and
				// _paragraph point into the link for the export and are restored afterwards.
				RtfParagraph paragraph = GetRtfParagraph(ro.Style);
				paragraph.Add(link);
				_content.Add(paragraph);

				irc0 = _content;
				_content = link.Content;
				_paragraph = null;
				linked = true;
			}

			if (ro is RenderArea)
			{
				AreaExport((RenderArea)ro);
			}
			else if (ro is RenderImage)
			{
				ImageExport((RenderImage)ro);
			}
			else if (ro is RenderParagraph)
			{
				ParagraphExport((RenderParagraph)ro);
			}
			else if (ro is RenderRichText)
			{
				RichTextExport((RenderRichText)ro);
			}
			else if (ro is RenderTable)
			{
				TableExport((RenderTable)ro);
			}
			else if (ro is RenderText)
			{
				TextExport((RenderText)ro);
			}
			else if (!(ro is RenderField) || !FieldExport((RenderField)ro))
			{
				foreach (RenderFragment rf in ro.Fragments)
				{
					if (rf.PageIndex == PageIndex) _alCanvas.Add(rf);
				}
				if (!isHeader && (_alCanvas.Count > 0))
				{
					RtfParagraph paragraph = GetRtfParagraph(ro.Style);
					_content.Add(paragraph);

					IRtfContent irc = _content;
					// Switching _useCanvas off makes CanvasExport produce a picture instead of a
					// canvas, unless the output is paginated. The finally block restores the flag
					// and the container even when drawing fails.
					bool uc = _useCanvas;
					try
					{
						_content = paragraph.Content;
						_useCanvas = false;
						CanvasExport(false);
					}
					finally
					{
						_content = irc;
						_useCanvas = uc;
					}
				}
				_paraBreak = false;
				_paragraph = null;
			}

			if (linked)
			{
				_paragraph = rp0;
				_content = irc0;
			}

			foreach (C1Anchor a in ro.Anchors)
			{
				RtfBookmark bm = new RtfBookmarkEnd(a.Name);
				_content.Add(bm);
			}
    }
		
		/// <summary>
		/// Draws every collected fragment into one EMF and adds it to the current container, as a
		/// drawing canvas or as a picture. Nothing is drawn when the fragments' combined bounds
		/// have no width or height.
		/// </summary>
		private void CanvasExport(bool behind)
		{
			UnitTypeEnum ute = UnitTypeEnum.Document;
			if (Utils.IsC1PrintDocument(Document))
			{
				ute = Utils.AsC1PrintDocument(Document).ResolvedUnit;
			}

			RectangleF full = RectangleF.Empty;
			RectangleD eren = RectangleD.Empty;
			foreach (RenderFragment rf in _alCanvas)
			{
				// Two unions are built: eren in document units, used to size and offset the
				// metafile, and full in points relative to the page margins, used to place the
				// result.
				RectangleD rfrc = rf.Bounds;

				if (full.IsEmpty)
				{
					eren = rfrc;
				}
				else
				{
					double a = Math.Min(eren.Left, rfrc.Left);
					double b = Math.Min(eren.Top, rfrc.Top);
					double c = Math.Max(eren.Right, rfrc.Right);
					double d = Math.Max(eren.Bottom, rfrc.Bottom);
					eren = new RectangleD(a, b, c - a, d - b);
				}

				float x = (float)GetUnitValue(ute, rfrc.X) - _c1RtfDoc.LeftMargin;
				float y = (float)GetUnitValue(ute, rfrc.Y) - _c1RtfDoc.TopMargin;
				float width = (float)GetUnitValue(ute, rfrc.Width);
				float height = (float)GetUnitValue(ute, rfrc.Height);
				RectangleF rec = new RectangleF(x, y, width, height);
				full = full.IsEmpty ? rec : RectangleF.Union(rec, full);
			}

			if ((eren.Width <= 0) || (eren.Height <= 0))
			{
				return;
			}

			C1PrintDocument pd = Utils.AsC1PrintDocument(Document);
			using (Graphics g0 = Graphics.FromHwnd(IntPtr.Zero))
			{
				float dpiX = g0.DpiX;
				float dpiY = g0.DpiY;

				IntPtr hdc = g0.GetHdc();
                RectangleF efull;
                if (pd != null) efull = new RectangleF(0, 0, (float)Math.Round(pd.FromRU(eren.Width, UnitTypeEnum.Pixel, dpiX)), (float)Math.Round(pd.FromRU(eren.Height, UnitTypeEnum.Pixel, dpiY)));
				else efull = new RectangleF(0, 0, (float)Math.Round(eren.Width), (float)Math.Round(eren.Height));
				// The metafile is sized in screen pixels from the union's size, using the screen
				// device context.
				Metafile mf = new Metafile(hdc, efull, MetafileFrameUnit.Pixel, EmfType.EmfOnly);

				using (Graphics g1 = Graphics.FromImage(mf))
				{
					foreach (RenderFragment rf in _alCanvas)
					{
						RectangleD r1 = rf.Bounds;
						// Each fragment is drawn relative to the union's origin. Example: a
						// fragment at (50,80) with the union starting at (50,60) is drawn at
						// (0,20).
						RectangleD r2 = new RectangleD(r1.X - eren.X, r1.Y - eren.Y, r1.Width, r1.Height);
                        Rectangle rec;
                        if (pd != null) rec = pd.FromRU(r2, dpiX, dpiY, false);
						else rec = new Rectangle((int)r2.X, (int)r2.Y, (int)r2.Width, (int)r2.Height);
						rf.Draw(g1, rec, Rectangle.Empty, true, true);
					}
				}
				
				g0.ReleaseHdc(hdc);

				float xres = mf.HorizontalResolution;
				float yres = mf.VerticalResolution;
				// A metafile resolution of zero falls back to the screen DPI, which keeps the
				// scale used for the canvas size finite.
				if (xres == 0) xres = dpiX;
				if (yres == 0) yres = dpiY;
				SizeF msz = new SizeF(full.Width * dpiX / xres, full.Height * dpiY / yres);

				if (UseDrawingCanvas)
				{
					// The canvas is placed relative to the margins at full's coordinates. Behind
					// mode sets both the behind-page flow and the behind-document flag. A canvas
					// with no shapes is not added.
					_c1RtfDoc.MetafileToCanvas(mf, full, full.Size, msz);
					_canvas = _c1RtfDoc.CurrentCanvas;
					_canvas.HorizontalPositionRelation = RtfCanvasRelationEnum.Margin;
					_canvas.VerticalPositionRelation = RtfCanvasRelationEnum.Margin;
					_canvas.CanvasFlow = behind ? RtfCanvasFlowEnum.BehindPage : RtfCanvasFlowEnum.Normal;
					_canvas.IsBehindDocument = behind;
					_canvas.Left = full.Left;
					_canvas.Right = full.Right;
					_canvas.Top = full.Top;
					_canvas.Bottom = full.Bottom;

					if (_canvas.Shapes.Count > 0)
					{
						_content.Add(_canvas);
					}
				}
				else
				{
					RtfPicture picture = new RtfPicture(mf);
					picture.Height = full.Height;
					picture.Width = full.Width;
					_content.Add(picture);
				}

				// Cleared here, so fragments reach the output only once.
				_alCanvas.Clear();
			}
		}

		private bool IsOnlyContainer(RenderObject ro)
		{
			if (ro.Style.IsEmpty())
				return true;
			if (ro.Style.Borders != null)
				return false;
			if (ro.Style.BackgroundImage != null)
				return false;
			if (!ColorUtil.IsColorTransparent(ro.Style.BackColor))
				return false;
			return true;
		}

		/// <summary>
		/// Non-paginated export of a C1PrintDocument. It first groups every page's fragments into a
		/// list per page index, adding a new section entry wherever the column count changes. It
		/// exports the page header and footer once, then classifies each page's fragments into
		/// canvas drawing or flowing content, and exports the flowing content in reading order.
		/// </summary>
		private void ObjectsExport()
		{
			SortedList list = new SortedList();
			C1PrintDocument pd = (C1PrintDocument)Document;

			C1PageSettings ps = pd.PageLayout.PageSettings;
			_c1RtfDoc.PageSize = new SizeF((float)GetUnitValue(ps.Width, 0), (float)GetUnitValue(ps.Height, 0));
			_c1RtfDoc.LeftMargin = (float)GetUnitValue(ps.LeftMargin, 0);
			_c1RtfDoc.TopMargin = (float)GetUnitValue(ps.TopMargin, 0);
			_c1RtfDoc.RightMargin = (float)GetUnitValue(ps.RightMargin, 0);
			_c1RtfDoc.BottomMargin = (float)GetUnitValue(ps.BottomMargin, 0);
			RtfSection rs = _c1RtfDoc.CurrentSection;

			foreach (C1Page c1Page in pd.Pages)
			{
				ArrayList al = null;
				PageIndex = c1Page.Index;

				foreach (RenderFragment fragment in c1Page.Fragments)
				{
					if (list.ContainsKey(PageIndex))
					{
						al = (ArrayList)list[PageIndex];
					}
					else
					{
						al = new ArrayList();
						int cols = c1Page.ResolvedPage.Body.ColumnCount;
						// A change in column count starts a new section that begins a new page. On
						// the first page the current section is changed directly instead.
						if (cols != Math.Max(1, rs.Columns.Count))
						{
							if (PageIndex > 0)
							{
								rs = new RtfSection(_c1RtfDoc.MainSection);
								rs.AutoNewPage = true;
							}

							if (cols > 1)
							{
								RtfColumn column = null;
								float left = _c1RtfDoc.LeftMargin;
								for (int i = 0; i < cols; i++)
								{
									PageColumn pc = c1Page.ResolvedPage.Body[i];
									if (column != null)
									{
										// Each column's right spacing is the gap to the next
										// column. Example: columns at 0-200 and 220-420 give the
										// first column a spacing of 20.
										float x = (float)GetUnitValue((Unit)pc.Bounds.Left, 0);
										column.RightSpacing = x - left;
									}

									column = new RtfColumn();
									column.Width = (float)GetUnitValue((Unit)pc.Bounds.Width, -1);
									left = (float)GetUnitValue((Unit)pc.Bounds.Right, 0);
									rs.Columns.Add(column);
								}
							}

							if (PageIndex > 0)
							{
								al.Add(rs);
							}
						}
						list.Add(PageIndex, al);
					}

					al.Add(fragment);
				}
			}

			// The header and footer are exported once into the main section with PageIndex 0.
			// _content goes back to the document afterwards, even on failure.
			if (pd.PageLayout.PageHeader != null) // SPB-410
			{
				RtfHeader rh = _c1RtfDoc.MainSection.Header;
				try
				{
					PageIndex = 0;

					_content = rh.Content;
					ObjectExport(pd.PageLayout.PageHeader);
				}
				finally
				{
					_content = _c1RtfDoc;
					_paragraph = null;
				}
			}

			if (pd.PageLayout.PageFooter != null) // SPB-410
			{
				RtfFooter rf = _c1RtfDoc.MainSection.Footer;
				try
				{
					PageIndex = 0;

					_content = rf.Content;
					ObjectExport(pd.PageLayout.PageFooter);
				}
				finally
				{
					_content = _c1RtfDoc;
					_paragraph = null;
				}
			}

			_c1RtfDoc.RtfPageAdded += new RtfPageAddedHandler(_c1RtfDoc_RtfPageAdded);

			int nCur = 0;

			foreach (int i in list.Keys)
			{
				PageIndex = i;

				if (i > 0)
				{
					_paraBreak = true;
				}


				if (m_LongOperation != null)
				{
					// Progress is reported as pages done divided by (page count + 1), so it stays
					// below 1 during the loop.
					m_LongOperation(this, new LongOperationEventArgs(++nCur / (1.0 + list.Keys.Count), false));
				}

				ArrayList ol = new ArrayList(); // Sortable.

				foreach (object o in (ArrayList)list[i])
				{
					if (o is RenderFragment)
					{
						RenderFragment rf = (RenderFragment)o;
						if (rf is RenderEmptyFragment) continue;

						if (IsWatermark(rf)) continue;

						RenderObject ro = rf.RenderObject;

						if ((ro == pd.PageLayout.PageHeader) || 
							(ro == pd.PageLayout.PageFooter) || 
							(ro.OwnerInt is DocumentHeader) || 
							(ro.OwnerInt is DocumentFooter))
							continue;

						// Overlays and types that RtfCompotible rejects are always drawn. When the
						// canvas is enabled, non-area objects with an explicit Y or height are
						// drawn as well.
						if (IsOverlay(rf) || !RtfCompotible(ro))
						{
							_alCanvas.Add(rf);
						}
						else
						{
							if (_useCanvas && !(ro is RenderArea))
							{
								if (!ro.Y.IsAuto || !ro.Height.IsAuto)
								{
									_alCanvas.Add(rf);
									continue;
								}
							}

							if (!InPage(ro, true)) continue;

							if (_useCanvas && (ro is RenderArea))
							{
								// An area goes to the canvas if it stacks inline or has an
								// explicit Y. With fixed positioning it also goes there if it has
								// an explicit height or any explicitly positioned child.
								bool c = false;
								if ((ro.Stacking == StackingRulesEnum.InlineLeftToRight) || !ro.Y.IsAuto) c = true;
								else if (!ro.Height.IsAuto) c = FixedPositioning;

								if (!c && FixedPositioning)
								{
									foreach (RenderObject co in ro.Children)
									{
										if (!co.Y.IsAuto || !co.Height.IsAuto)
										{
											c = true;
											break;
										}
									}
								}
					
								if (c)
								{
									_alCanvas.Add(rf);
									continue;
								}
							}

							if (ro is RenderArea)
							{
								// An area that spans pages is exported whole on the page where its
								// first fragmented child, or one of that child's copies, first
								// appears. On every other page it is skipped.
								if (ro.FirstFragment.PageIndex != ro.LastFragment.PageIndex)
								{
									foreach (RenderObject co in ro.Children)
									{
										if (co.FirstFragment != null)
										{
											if (co.FirstFragment.PageIndex != PageIndex) continue;
											else ol.Add(ro);
											break;
										}

										if (co.Copies == null) continue;
										foreach (RenderObject cp in co.Copies)
										{
											if (cp.FirstFragment.PageIndex == PageIndex)
											{
												ol.Add(ro);
												break;
											}
										}
									}
						
									continue;
								}
							}

							// Wide tables
							if (FixedPositioning && (ro is RenderTable) && (((RenderTable)ro).Cols.Count > 63))
							{
								_alCanvas.Add(rf);
							}
							else
							{
								ol.Add(ro);
							}
						}
					}
					else if (o is RtfObject)
					{
						ol.Add(o);
					}
				}

				if (_alCanvas.Count > 0)
				{
					// The canvas for a page after the first follows a page break. Canvas content
					// is written before the flowing content of the same page.
					if (i > 0)
					{
						_c1RtfDoc.PageBreak(); // Produces blank beginning page if empty page is exported: Pages="2"
					}

					CanvasExport(false);
				}

				// The sort puts section entries first, so the section change happens before the
				// page's objects are exported.
				ol.Sort(new RenderObjectComparer());

				foreach (object o in ol)
				{
					if (o is RtfObject)
					{
						if (o is RtfSection)
						{
							rs = (RtfSection)o;
							_c1RtfDoc.Add(rs);
							_content = rs;
						}
						else
						{
							_content.Add((RtfObject)o);
						}
					}
					else if (o is RenderObject)
					{
						RenderObject ro = (RenderObject)o;

						// 2007-03-26 SPB-208 Problem with page break if content is empty: //Pages="3"
						if ((_c1RtfDoc.Count > 0) && (ro.LayoutChangeBefore != null))
						{
							// Layout-change breaks are skipped while the current section has no
							// real content, and they are not repeated when the container already
							// ends with the same break.
							if (!(_content is RtfSection) || (GetRealCount(_content as RtfSection) > 0))
							{
								if ((ro.LayoutChangeBefore is LayoutChangeNewPage) && !(_content.Current is RtfPageBreak))
								{
									_c1RtfDoc.PageBreak();
								}
								else if ((ro.LayoutChangeBefore is LayoutChangeNewColumn) && !(_content.Current is RtfColumnBreak))
								{
									_c1RtfDoc.ColumnBreak();
								}
							}
						}
						ObjectExport(ro);

						// 2007-03-26 SPB-208 Problem with page break if content is empty: //Pages="2"
						if ((_c1RtfDoc.Count > 0) && (ro.LayoutChangeAfter != null))
						{
							if (!(_content is RtfSection) || (GetRealCount(_content as RtfSection) > 0))
							{
								if ((ro.LayoutChangeAfter is LayoutChangeNewPage) && !(_content.Current is RtfPageBreak))
								{
									_c1RtfDoc.PageBreak();
								}
								else if ((ro.LayoutChangeAfter is LayoutChangeNewColumn) && !(_content.Current is RtfColumnBreak))
								{
									_c1RtfDoc.ColumnBreak();
								}
							}
						}
					}
				}

				// If table is the end of page
				if (_content.Current is RtfTable) _content.Add(_c1RtfDoc.GetParagraph(String.Empty));
			}
		}

		/// <summary>
		/// Adds a start and end bookmark pair named for the page's number. The number is the
		/// document's own page number when available, and pageIndex+1 otherwise. Each number is
		/// bookmarked once per run, and the lock serializes access to _pages.
		/// </summary>
		private void AddPageBookmark(IRtfContent content, int pageIndex)
		{
			C1PrintDocument pd = Document as C1PrintDocument;
			int n = 1 + pageIndex;

			if ((pd != null) && pageIndex < PageCount)
			{
				n = pd.Pages[pageIndex].PageNo;
			}

			string bm;
			lock (_pages)
			{
				if (!_pages.Contains(n))
				{
					_pages.Add(n, pageIndex);
					bm = GetNewPageBookmark(n, pageIndex);
					content.Add(new RtfBookmarkStart(bm));
					content.Add(new RtfBookmarkEnd(bm));
				}
			}
		}

		private class RenderObjectComparer : IComparer
		{
			/// <summary>
			/// RTF objects sort before render objects. Render objects are ordered by first-fragment
			/// page, then top, then left, each rounded to a whole unit. Example: tops of 100.4 and
			/// 100.2 round to a difference of 0, so left decides. Missing fragments compare as
			/// equal.
			/// </summary>
			public int Compare(object x, object y)
			{
				RtfObject xRtf = x as RtfObject;
				RtfObject yRtf = y as RtfObject;
				if ((xRtf != null) && (yRtf == null)) return -1;
				if ((xRtf == null) && (yRtf != null)) return 1;

				RenderObject ro = x as RenderObject;
				RenderObject ri = y as RenderObject;

				if ((ro == null) || (ro.FirstFragment == null))
					return 0;
				if ((ri == null) || (ri.FirstFragment == null))
					return 0;

				int n = ro.FirstFragment.PageIndex - ri.FirstFragment.PageIndex;
				if (n != 0) return n;
				
				RectangleD raBounds = ro.FirstFragment.Bounds;
				RectangleD rbBounds = ri.FirstFragment.Bounds;

				n = (int)Math.Round(raBounds.Top - rbBounds.Top);
				if (n != 0)
				{
					return n;
				}
				else
				{
					n = (int)Math.Round(raBounds.Left - rbBounds.Left);
					if (n != 0) return n;
				}

				return n;
			}
		}

		private void _c1RtfDoc_RtfPageAdded(object sender, RtfPageAddedArgs e)
		{
			// The bookmark uses the exporter's current PageIndex, not the page that raised the
			// event.
			AddPageBookmark(e.Content, PageIndex);
		}


		#region Static
		/// <summary>
		/// Tells whether Render object is compatible with RTF export.
		/// </summary>
		/// <param name="ro">The render object</param>
		/// <returns></returns>
		internal static bool RtfCompotible(RenderObject ro)
		{
			// These seven types have exporters in ObjectExport. ObjectsExport draws every other
			// type on the canvas.
			if ((ro is RenderArea) || 
				(ro is RenderImage) || 
				(ro is RenderParagraph) || 
				(ro is RenderRichText) || 
				(ro is RenderTable) || 
				(ro is RenderText) || 
				(ro is RenderField))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sets a document properties.
		/// </summary>
		/// <param name="doc">The doc.</param>
		/// <param name="di">The di.</param>
		internal static void SetDocumentInfo(C1RtfDocument doc, DocumentInfo di)
		{
		  // Copies only informative values: null or empty strings, an empty keyword list and
		  // DateTime.MinValue leave the RTF document's existing properties unchanged.
		  if (di != null)
			{
				string s;

				s = di.Creator;
        if ((s != null) && (s.Length > 0)) doc.Creator = s;
				s = di.Title;
        if ((s != null) && (s.Length > 0)) doc.Info.Title = s;
				s = di.Author;
        if ((s != null) && (s.Length > 0)) doc.Info.Author = s;
        s = di.Operator;
        if ((s != null) && (s.Length > 0)) doc.Info.Operator = s;
        if (di.CreationTime != DateTime.MinValue) doc.Info.CreationTime = di.CreationTime;
				if (di.RevisionTime != DateTime.MinValue) doc.Info.RevisionTime = di.RevisionTime;
        s = di.Subject;
				if ((s != null) && (s.Length > 0)) doc.Info.Subject = s;
				string[] ka = di.Keywords;
        if ((ka != null) && (ka.Length > 0)) doc.Info.Keywords = ka;
        s = di.Company;
				if ((s != null) && (s.Length > 0)) doc.Info.Company = s;
				s = di.Manager;
        if ((s != null) && (s.Length > 0)) doc.Info.Manager = s;
        s = di.Comment;
				if ((s != null) && (s.Length > 0)) doc.Info.Comment = s;
			}
		}
		#endregion //Static
	}
}
