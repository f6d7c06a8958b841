/*
 * Writes a report as an RTF document by buffering the rendered fields of each page and emitting
 * them as tab-aligned RTF paragraphs. StartReport builds the RTF header, font table, color table
 * and info group from every field and section, including subreports. RenderField then queues each
 * field's text or picture into a PageBuffer, which groups fields into LineBuffers by vertical
 * position. NewPage and EndReport flush the buffer in top-to-bottom order and write vertical
 * spacers between lines. EndReport closes the RTF group and the stream, and later calls do nothing
 * once the writer is cleared.
 */
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using C1.FenleVel;
using System.Drawing.Text;

namespace C1.TalleRen
{
	/// <summary>
	/// Specifies filter for exporting to RTF format while processing a report document.
	/// </summary>
	/// <remarks>
	/// Use this filter with the Export method to export TalleRen to the Rich Text Format. 
	/// </remarks>
    public class RtfFilter : ExportFilter
	{
		/// <summary>
		/// Report being exported; set by StartReport and read by Init and EndReport, so StartReport
		/// must run before any rendering.
		/// </summary>
		internal TalleRen		_ownerReport;

		internal ExportStream		_exportStream;
		/// <summary>
		/// Writer for the RTF text; stays null until StartReport and is cleared by EndReport, and
		/// that null is the guard that makes rendering and repeated EndReport calls do nothing.
		/// </summary>
		internal StreamWriter		_sw;

		int						_pageCount;
		/// <summary>
		/// Page geometry copied from the report layout in Init, in the same units that are written
		/// as RTF twips; Flush and RenderField use these for vertical placement and the left shift.
		/// </summary>
		int						_marginLeft, _marginRight, _marginTop, _marginBottom;
		int						_pageHeight;
		int						_pageWidth;

		/// <summary>
		/// Fonts deduplicated by name; a font's position here is its RTF \f number, and position 0
		/// is always the control default font.
		/// </summary>
		FontTable				_slFonts;
		/// <summary>
		/// Colors in sorted order; a color at index j is written as RTF color j+1, because the
		/// color table starts with an empty entry.
		/// </summary>
		System.Collections.ArrayList _alColors;

        internal string			_currentFont = string.Empty;

		bool					_embedPics;

		/// <summary>
		/// Holds the lines of the page now being built; created in Init and emptied on every Flush.
		/// </summary>
		PageBuffer				_pageBuffer;
		private RtfTargetEnum _rtfTarget;
		/// <summary>
		/// Tab-stop string of the last \pard written; shared by every LineBuffer so an unchanged
		/// tab layout is not written again, even across pages.
		/// </summary>
		internal string			_currentTabs = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="RtfFilter"/> class.
		/// </summary>
        /// <param name="fileName">A string containing the path of the file to save the exported document to.</param>
        public RtfFilter(string fileName)
		{
			_exportStream = new ExportStream(fileName);
			_embedPics = true;
			_rtfTarget = RtfTargetEnum.Portable;
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="RtfFilter"/> class.
		/// </summary>
		/// <remarks>
		/// Use this constructor if you want the report to be exported to an in-memory stream (e.g. for sending as email).
		/// </remarks>
		/// <param name="stream">The stream to which the filter will export the report to.</param>
        public RtfFilter(Stream stream)
		{
			_exportStream = new ExportStream(stream);
			_embedPics = true;
			_rtfTarget = RtfTargetEnum.Portable;
        }

		/// <summary>
		/// Determines whether images should be exported as images or converted to RTF.
		/// </summary>
        /// <value></value>
		/// <returns>
		/// <see langword="true"/> if images should be exported as embedded image, <see langword="false"/> 
		/// if images should be converted to RTF, the default value is <see langword="true"/>.
		/// </returns>
		/// <remarks>
		/// The RTF format supports only 256 colors per image. This means the quality of images exported
		/// as JPEG or PNG will be significantly lower.
		/// </remarks>
		public bool EmbedPictures
		{
			get 
			{ 
				return _embedPics;
			}
			set 
			{ 
				_embedPics = value;
			}
		}

		/// <summary>
		/// Determines the portability of the RTF document. 
		/// </summary>
		/// <remarks>
		/// The RTF document can be exported to be more portable between different platforms 
		/// such as MAC or WINDOWS at the expense of large document size.
		/// </remarks>
		public RtfTargetEnum RtfTarget
		{
			get 
			{ 
				return _rtfTarget;
			}
			set 
			{ 
				_rtfTarget = value;
			}
		}
		
        /// <summary>
		/// Starts the report.
		/// </summary>
		/// <param name="report">An instance of a <see cref="TalleRen"/> object. The object specifies
		/// the <see cref="TalleRen"/> to start.</param>
		public override void StartReport(TalleRen report)
		{
			_disposed = true;
			// Init reads this report, so it must be assigned first.
			_ownerReport = report;
			Init();
		}

		/// <summary>
		/// Determines whether the filter can output a paginated report.
		/// </summary>
		/// <returns>
		/// Returns <see langword="true"/> if the filter supports pagination, 
		/// <see langword="false"/> otherwise.
		/// </returns>
		public override bool IsPaged()
		{
			return true;
		}

		/// <summary>
		/// Determines whether the filter supports drawing images.       
		/// </summary>
		/// <returns>
		/// Returns <see langword="true"/>  if the filter supports images in the report output overwise <see langword="false"/>.
		/// </returns>
		public override bool UsesImages()
		{
			return false;
		}

		/// <summary>
		/// Renders the content of a <see cref="Field"/> at a specified location.
		/// </summary>
		/// <param name="field">An instance of a <see cref="Field"/> to render.</param>
		/// <param name="rc">A <see cref="Rectangle"/> specifying the target location.</param>
		/// <param name="text">A string containing the text to render.</param>
		/// <param name="img"> An object which inherits from the <see cref="System.Drawing.Image"/> class.
		/// This object is used as an image for rendering.</param>
		public override void RenderField(Field field, Rectangle rc, string text, System.Drawing.Image img)
		{
			// Nothing is written before StartReport or after EndReport.
			if (_sw == null)
				return;

			// Fields one unit wide or high or smaller are dropped.
			if (rc.Width <= 1 || rc.Height <= 1)
				return;  

			// use margins
			rc.X -= _marginLeft;
			// The X shift above makes positions relative to the left margin, because RTF tab stops
			// are measured from the margin. Images are kept as pictures only when EmbedPictures is
			// on; otherwise they fall through to the text path.
			if (img != null && _embedPics)
			{
				_pageBuffer.Add(field, rc, img);
			}
			else
			{ 
				// Empty fields are output only if they have a visible background or border, which
				// is drawn as a small bitmap; empty transparent fields produce nothing.
				if (text == null || text.Length == 0)
				{
					if (!field.BackColor.IsColorTransparent() 
						|| field.BorderStyle != BorderStyleEnum.Transparent)
					{
						if (rc.Width <= 0)
						{
							rc.Width = Utils.Round(Utils.ConvertUnits(1, UnitTypeEnum.Pixel, UnitTypeEnum.Twip, GraphicsUtils.ScreenDpiX, GraphicsUtils.ScreenDpiX));
						}
						if (rc.Height <= 0)
						{
							rc.Height = Utils.Round(Utils.ConvertUnits(1, UnitTypeEnum.Pixel, UnitTypeEnum.Twip, GraphicsUtils.ScreenDpiY, GraphicsUtils.ScreenDpiY));
						}

						// Twips are turned into screen pixels for the bitmap; for example, 1440
						// twips at 96 dpi give 96 pixels, with at least 1 pixel per side.
						int wid = Utils.Round(Utils.ConvertUnits(rc.Width, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, GraphicsUtils.ScreenDpiX, GraphicsUtils.ScreenDpiX));
						int hei = Utils.Round(Utils.ConvertUnits(rc.Height, UnitTypeEnum.Twip, UnitTypeEnum.Pixel, GraphicsUtils.ScreenDpiY, GraphicsUtils.ScreenDpiY));
						wid = Math.Max(1, wid);
						hei = Math.Max(1, hei);

						using (Bitmap bmp = new Bitmap(wid, hei))
						{
							using (Graphics g = Graphics.FromImage(bmp))
							{
								// Fills the whole bitmap with the field's back color, then draws
								// the border over it with a one-pixel pen.
								using (var backBrush = new SolidBrush(field.BackColor.FromWpfColor()))
									g.FillRectangle(backBrush, 0, 0, wid, hei);
								if (field.BorderStyle != BorderStyleEnum.Transparent)
								{
									using (var borderPen = new Pen(field.BorderColor.FromWpfColor(), 1))
									{
										switch (field.BorderStyle)
										{
											case BorderStyleEnum.Dash:
												borderPen.DashStyle = DashStyle.Dash;
												break;
											case BorderStyleEnum.DashDot:
												borderPen.DashStyle = DashStyle.DashDot;
												break;
											case BorderStyleEnum.DashDotDot:
												borderPen.DashStyle = DashStyle.DashDotDot;
												break;
											case BorderStyleEnum.Dot:
												borderPen.DashStyle = DashStyle.Dash;
												break;
											case BorderStyleEnum.Solid:
												borderPen.DashStyle = DashStyle.Solid;
												break;
										}
										g.DrawRectangle(borderPen, 0, 0, wid, hei);
									}
								}
							}
							// Add turns the bitmap into an RTF string at once, so disposing the
							// bitmap when the using block ends does not affect the output.
							_pageBuffer.Add(field, rc, bmp);
						}
					}
				}
				else
					_pageBuffer.Add(field, rc.X, rc.Y, text);
			}

		}

        /// <summary>
		/// Starts a new page.
		/// </summary>
        public override void NewPage()
		{
			// Lines gathered for the current page are written before the page break, so fields
			// never cross it.
			_pageBuffer.Flush();

            // Emits the RTF page break after the flushed content.
            _sw.WriteLine("\\page");
            _pageCount++;
		}

		/// <summary>
		/// Starts the overlays by ending the report output.
		/// </summary>
		public override void StartOverlays()
		{
			EndReport();
		}

		/// <summary>
		/// Ends the report.
		/// </summary>
        public override void EndReport()
		{
			// Makes repeated calls safe: StartOverlays, Dispose and a direct call may all reach
			// here, and only the first one writes.
			if (_sw == null)
				return;

			//render rest of page buffer
			_pageBuffer.Flush();

			// Closes the outer {\rtf1 group opened in Init.
			_sw.WriteLine("}");
			_sw.Flush();

			Layout layout = _ownerReport.GetLayout();
			// The stream is closed with the layout's overlay replacements, which are applied when
			// it closes.
			_exportStream.Close(layout._overlayReplacements);

			// Clearing the writer turns every later RenderField, EndReport and Dispose call into a
			// no-op.
			_sw = null;
		}

		/// <summary>
		/// Releases all resources used by the <see cref="RtfFilter"/> class.
		/// </summary>
		public override void Dispose()
		{
			EndReport();
		}

		//------------------------------------------------------------------------------------
		// implementation
		private void Init()
		{
			// Order matters here: the fonts and colors of all fields must be collected before the
			// header is written, because RTF needs both tables before any body text.
			_sw = _exportStream.StreamWriter;
			_pageCount = 1;

			_pageBuffer = new PageBuffer(this); 

			// The default control font goes in first, so it becomes \f0, the fallback that
			// GetRTFFont uses for unknown fonts.
			_slFonts = new FontTable();
			_slFonts.Add(Control.DefaultFont);
			AddFonts(_ownerReport);

			// White and black are always in the table. After sorting, the list order is the color
			// table order that GetRTFFont looks up.
			_alColors = new System.Collections.ArrayList();
			_alColors.Add(System.Drawing.Color.White);
			_alColors.Add(System.Drawing.Color.Black);
			AddColors(_ownerReport);
			_alColors.Sort(_clrComparer);

			Layout layout = _ownerReport.Layout;
			_pageHeight = (int)layout.PageSize.Height ;
			_pageWidth = (int)layout.PageSize.Width ;
			_marginLeft = (int)layout.MarginLeft ;
			_marginRight = (int)layout.MarginRight ;
			// The top margin is half the layout's top margin and the bottom margin is fixed at 200
			// twips; Flush uses the same values to find the usable page height.
			_marginTop = (int)layout.MarginTop / 2;
			_marginBottom = 200;
			
			_sw.Write("{\\rtf1\\ansi\\deff0");
			// Paper size is written only when both dimensions exceed 100; otherwise the reader's
			// default paper is used.
			if (_pageHeight > 100 && _pageWidth > 100) 
            {
				_sw.Write("\\paperh{0}\\paperw{1}", _pageHeight, _pageWidth);
			}
			_sw.WriteLine("\\margl{0}\\margr{1}\\margt{2}\\margb{3}", _marginLeft, _marginRight, _marginTop, _marginBottom);

			_sw.WriteLine("{\\fonttbl");
			// A font with GDI charset 1 gets the default font's charset instead.
			byte defaultCharSet = Control.DefaultFont.GdiCharSet;
			for (int i=0; i<_slFonts.Count; i++) 
            {
				System.Drawing.Font font = _slFonts[i] as System.Drawing.Font;

				byte fontCharSet = font.GdiCharSet == 1 ? defaultCharSet : font.GdiCharSet;   
				string FontName = RtfUtil.EscapeRtf(font.Name);

				_sw.WriteLine("{{\\f{0}\\fcharset{1}\\fnil {2};}}", i, fontCharSet, FontName);
			}
			_sw.WriteLine("}");

			// The empty entry after \colortbl is color 0, which is why color indexes are offset by
			// one elsewhere.
			_sw.WriteLine("{\\colortbl;");
			for (int i=0; i<_alColors.Count; i++) 
            {
				// The list can hold both System.Drawing and WPF colors, because section back
				// colors are added unconverted, so each entry is converted before its RGB values
				// are written.
				System.Drawing.Color color = _alColors[i] is System.Drawing.Color ? (System.Drawing.Color)_alColors[i] : ((System.Windows.Media.Color)_alColors[i]).FromWpfColor();
				_sw.WriteLine("\\red{0}\\green{1}\\blue{2};", color.R, color.G, color.B);
			}
			_sw.WriteLine("}");

			// Creation time comes from the local clock at export time.
			DateTime now = DateTime.Now;
			_sw.WriteLine("{\\info");
			_sw.WriteLine("  {{\\creatim\\yr{0}\\mo{1}\\dy{2}\\hr{3}\\min{4}}}", now.Year, now.Month, now.Day, now.Hour, now.Minute);
			ReportInfo info = _ownerReport.ReportInfo;
			WriteInfo("title", info.Title);
			WriteInfo("subject", info.Subject);
			WriteInfo("author", info.Author);
			WriteInfo("keywords", info.Keywords);
			_sw.WriteLine("}");
		}

		private void WriteInfo(string tag, string info)
		{
			// Empty or null values write no tag at all; only opening braces are escaped before the
			// value goes inside its group.
			if (info != null && info.Length > 0)
			{
				info = info.Replace("{", "\\{");
				_sw.WriteLine("  {{\\{0} {1}}}", tag, info);
			}
		}

		private void AddFonts(TalleRen report)
		{
			// Recurses into subreports so their fonts are in the table before any of their fields
			// render.
			foreach (Field field in report.Fields) 
            {
				if (!_slFonts.Contains(field.Font.Font)) 
                {
					_slFonts.Add(field.Font.Font);
				}

				if (field.Subreport != null) 
                {
					AddFonts(field.Subreport);
				}
			}
		}

		private void AddColors(TalleRen report)
		{
			// Section back colors are added as they are; field colors are converted to
			// System.Drawing colors first. Contains skips duplicates before the list is sorted.
			foreach (Section sect in report.Sections) 
            {
				if (!_alColors.Contains(sect.BackColor)) 
                {
					_alColors.Add(sect.BackColor);
				}
			}

			foreach (Field field in report.Fields) 
            {
				if (!_alColors.Contains(field.ForeColor.FromWpfColor())) 
                {
					_alColors.Add(field.ForeColor.FromWpfColor());
				}
				if (!_alColors.Contains(field.BackColor.FromWpfColor())) 
                {
					_alColors.Add(field.BackColor.FromWpfColor());
				}
				if (!_alColors.Contains(field.BorderColor.FromWpfColor())) 
                {
					_alColors.Add(field.BorderColor.FromWpfColor());
				}

				if (field.Subreport != null) 
                {
					AddColors(field.Subreport);
				}
			}
		}

		/// <summary>
		/// Exposes the writer and geometry to derived filters, which write only between StartReport
		/// and EndReport.
		/// </summary>
		protected StreamWriter StreamWriter 
        {
            get { return _sw; }
		}

		protected int MarginLeft 
        {
			get { return _marginLeft; }
		}

		protected int MarginTop 
        {
            get { return _marginTop; }
		}

		/// <summary>
		/// Builds the RTF character formatting for a field: font index, size, style toggles,
		/// foreground color and, optionally, highlight.
		/// </summary>
		protected string GetRTFFont(Field field, bool ignoreBackColor)
		{
			System.Drawing.Font font = field.Font.Font;

			// Fonts are matched by name only, so a font missing from the table falls back to \f0.
			int i = _slFonts.IndexOf(font);
            if (i < 0) i = 0;
			string strFont = string.Format("\\f{0}", i);

			// RTF sizes are in half-points; a 10-point font gives \fs20.
			strFont += string.Format("\\fs{0}", (int)(font.Size * 2));

			strFont += string.Format("\\b{0}\\i{1}\\ul{2}\\strike{3}", 
				font.Bold ? string.Empty : "0", 
				font.Italic ? string.Empty : "0", 
				font.Underline ? string.Empty : "0", 
				font.Strikeout ? string.Empty : "0");

			// The +1 skips the empty color table entry; a color not found gives -1, which becomes
			// \cf0.
			int j = _alColors.IndexOf(field.ForeColor.FromWpfColor());
			strFont += string.Format("\\cf{0}", j + 1);
			System.Drawing.Color back = field.BackColor.FromWpfColor();
			// A transparent field shows its section's background, so that color is used for the
			// highlight.
			if (back == System.Drawing.Color.Transparent) {
				back = field._ownerReport.Sections[field.Section].BackColor.FromWpfColor();
			}
			// Images pass ignoreBackColor, and white or transparent backgrounds get no highlight,
			// leaving the default page color.
			if (!ignoreBackColor && !back.IsColorTransparent() && !back.IsColorWhite())
			{
				j = _alColors.IndexOf(back);
				strFont += string.Format("\\highlight{0}", j + 1);
			}

			return strFont;
		}

        private static ColorComparer _clrComparer = new ColorComparer();

        /// <summary>
        /// Name-keyed font list: Add ignores a second font with the same name, so size and style
        /// differences share one entry and the first font's charset wins.
        /// </summary>
        private class FontTable
        {
            List<string> _names = new List<string>();
            List<System.Drawing.Font> _fonts = new List<System.Drawing.Font>();

            public void Add(System.Drawing.Font font)
            {
                if (_names.IndexOf(font.Name) != -1) return;
                _names.Add(font.Name);
                _fonts.Add(font);
            }

            public int IndexOf(System.Drawing.Font font)
            {
                return _names.IndexOf(font.Name);
            }

            public bool Contains(System.Drawing.Font font)
            {
                return _names.IndexOf(font.Name)>=0;
            }

            public int Count
            {
                get { return _names.Count; }
            }

            public System.Drawing.Font this[int index]
            {
                get
                {
                    return _fonts[index];
                }
            }
        }



		//------------------------------------------------------------------------------------
        #region PageBuffer

        private class PageBuffer
        {
            /// <summary>
            /// Gathers one page's fields as lines, keyed by vertical position, until Flush writes
            /// them in order.
            /// </summary>
            private RtfFilter _owner;
            private System.Collections.ArrayList _lines;

            //---------------------------------
            internal PageBuffer(RtfFilter owner)
            {
                _owner = owner;
                _lines = new System.Collections.ArrayList();
            }

            //---------------------------------
            internal void Add(Field field, double x, double y, string text)
            {
                // Fields already holding RTF are kept as one raw line without wrapping; other text
                // is split at line breaks and wrapped.
                if (field.RTF)
                {
                    int hei = (int)(field.Font.Size * 20);
                    LineBuffer lb = FindClosestLine(field, y, hei);

                    lb.Add(field, x, y, RtfUtil.EncodeUnicodeChars(text), true, false);
                    return;
                }
                // Each paragraph is placed below the previous one using the height AddParagraph
                // returns; for example, two lines of 10-point text move y down by 400.
                text = text.Replace("\r\n", "\n");
                string[] arr = text.Split('\n');
                foreach (string str in arr)
                {
                    y += AddParagraph(field, x, y, str);
                }
            }

            //---------------------------------
            internal int AddParagraph(Field field, double x, double y, string text)
            {
                // Line height in twips is the point size times 20, so 10 points give 200.
                int hei = (int)(field.Font.Size * 20);
                using (GraphicsHolder gh = GraphicsHolder.FromBitmap())
                {
                    // The field width is turned from twips to pixels at the measuring DPI, plus 2
                    // pixels of slack; 2880 twips at 96 dpi give 194.
                    int width = (int)Math.Round(field.Width / 1440.0 * gh.DpiX) + 2;
                    SizeF sz = gh.Graphics.MeasureString(text, field.Font.Font);
                    if (sz.Width <= width)
                    {
                        AddSingleLine(field, x, y, text);
                        return hei;
                    }

                    // Keeps the last break character whose preceding text still fits. At the first
                    // break character where the text before it overflows, the text is cut there
                    // and the rest is wrapped again.
                    int brk = -1;       // breaking chars can be space, punctuation etc.
                    const string brkChars = " ,.:;?-()\t";
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (brkChars.IndexOf(text[i]) >= 0)
                        {
                            sz = gh.Graphics.MeasureString(text.Substring(0, i), field.Font.Font);
                            if (sz.Width <= width)
                            {
                                brk = i;
                            }
                            else
                            {
                                // If no earlier break fit, the first overflowing break character
                                // is used, so the line is wider than the field.
                                if (brk < 0) brk = i;

                                // A space at the cut is dropped; a punctuation character stays at
                                // the end of the first line. Either way the rest starts after it.
                                char nextC = text[brk];
                                AddSingleLine(field, x, y, text.Substring(0, brk + (nextC == ' ' ? 0 : 1)));
                                // The returned height is the sum over all wrapped lines, so the
                                // caller's y lands below the whole paragraph.
                                return hei + AddParagraph(field, x, y + hei, text.Substring(brk + 1));
                            }
                        }
                    }

                    // Text wider than the field but with no break character whose preceding text
                    // overflows is kept whole on one line.
                    AddSingleLine(field, x, y, text);
                    return hei;
                }
            }

            //---------------------------------
            internal void AddSingleLine(Field field, double x, double y, string text)
            {
                int hei = (int)(field.Font.Size * 20);
                LineBuffer lb = FindClosestLine(field, y, hei);
                lb.Add(field, x, y, text, false, false);
            }

            //---------------------------------
            internal void Add(Field field, Rectangle rc, System.Drawing.Image img)
            {
                // The picture is placed by its top edge and the field's font height, not by the
                // picture height.
                int hei = (int)(field.Font.Size * 20);
                LineBuffer lb = FindClosestLine(field, rc.Top, hei);
                // Converted to an RTF picture string now, using the chosen portability target, and
                // stored raw so it is not escaped.
                string s = RtfUtil.ImageToRTF(field, img, rc.Width, rc.Height, _owner._rtfTarget);
                lb.Add(field, rc.X, rc.Y, s, true, true);
            }

            //---------------------------------
            private LineBuffer FindClosestLine(Field field, double y, double hei)
            {
                // Finds a line whose vertical center is within half a line height of the new
                // item's center and whose fields are all from the same section; if several fit,
                // the nearest wins, and if none fit a new line is made.
                LineBuffer best = null;

                // For example, y=1000 and hei=200 give center 1100. A line with top 1020 and
                // height 200 has center 1120, a distance of 20, which is below 100, so the item
                // joins it.
                int center = (int)(y + hei / 2);
                int delta = 0;
                foreach (LineBuffer lb in _lines)
                {
                    int lbDelta = Math.Abs(lb._top + lb._height / 2 - center);
                    if (lbDelta < hei / 2)
                    {
                        if (best == null || lbDelta < delta)
                        {
                            // #40694: only search the same section
                            bool suitable = true;
                            foreach (FieldBuffer fb in lb._fields)
                            {
                                if (fb._field.Section != field.Section)
                                {
                                    suitable = false;
                                    break;
                                }
                            }
                            if (suitable)
                            {
                                best = lb;
                                delta = lbDelta;
                            }
                        }
                    }
                }

                if (best == null)
                {
                    best = new LineBuffer(_owner, (int)y, (int)hei);
                    _lines.Add(best);
                }

                return best;
            }


            //---------------------------------
            internal void Flush()
            {
                // Lines are written top to bottom whatever order the fields arrived in.
                _lines.Sort(_lbComparer);
                // Usable height between the top and bottom margins, used to keep spacing from
                // pushing a line past the page.
                int pageHei = _owner._pageHeight - _owner._marginTop - _owner._marginBottom;
                int y = _owner._marginTop;

                foreach (LineBuffer lb in _lines)
                {
                    // Gap between the end of the previous line and this line's top. It is clamped
                    // so the line's bottom stays within the usable height, then scaled to 70%.
                    int delta = lb._top - y;
                    if (delta + y + lb._height > pageHei) delta = pageHei - y - lb._height;
                    delta = (int)(delta * .7);   // font height is not accurate, so we need to compensate the vertical space a little bit.

                    // Only gaps over 100 twips after scaling get a spacer: a tiny empty paragraph
                    // with that much space before it. For example, a 500 gap becomes 350 and
                    // writes \sb349, while a 140 gap becomes 98 and writes nothing.
                    if (delta > 100)
                    {
                        _owner._sw.WriteLine(@"{{\fs2\sb{0}\par}}", delta - 1);
                    }

                    // The next gap is measured from this line's bottom, which includes any growth
                    // from taller fields.
                    y = lb._top + lb._height;
                    lb.Render();
                }
                // Emptied so the next page starts with no lines.
                _lines.Clear();
            }

            //---------------------------------
            private static LineBufferComparer _lbComparer = new LineBufferComparer();
        }

        #endregion

        //------------------------------------------------------------------------------------
        #region LineBuffer

        private class LineBuffer
        {
            private RtfFilter _owner;
            internal System.Collections.ArrayList _fields;
            internal int _top;
            /// <summary>
            /// Top in twips, fixed when the line is made; the height only grows, to the tallest
            /// font added.
            /// </summary>
            internal int _height;

            //---------------------------------
            internal LineBuffer(RtfFilter owner, int y, int height)
            {
                _owner = owner;
                _fields = new System.Collections.ArrayList();

                _top = y;
                _height = height;
            }

            //---------------------------------
            internal void Add(Field field, double x, double y, string text, bool raw, bool ignoreBackColor)
            {
                // A taller font raises the line height, and that changes the spacing Flush
                // computes after this line.
                int hei = Math.Max(_height, (int)(field.Font.Size * 20));
                _height = hei;

                FieldBuffer fb = new FieldBuffer(_owner, field, x, text, raw, ignoreBackColor);
                _fields.Add(fb);
            }

            //---------------------------------
            internal void Render()
            {
                // Fields are sorted left to right, and all tab strings are built before any field
                // renders, because GetRtfTab sets the _tab flag that Render reads.
                _fields.Sort(_fbComparer);
                string tab = string.Empty;
                foreach (FieldBuffer fb in _fields)
                {
                    tab += fb.GetRtfTab();
                }

                // A new \pard with tab stops is written only when the layout differs from the last
                // one written.
                if (tab != _owner._currentTabs)
                {
                    _owner._sw.WriteLine(@"\pard{0}", tab);
                    _owner._currentTabs = tab;
                }

                foreach (FieldBuffer fb in _fields)
                {
                    fb.Render();
                }
                // Each line buffer becomes exactly one RTF paragraph.
                _owner._sw.WriteLine(@"\par");
            }

            //---------------------------------
            private static FieldBufferComparer _fbComparer = new FieldBufferComparer();
        }

        #endregion

        //------------------------------------------------------------------------------------
        #region FieldBuffer

        private class FieldBuffer
        {
            /// <summary>
            /// Holds one field's ready-to-write content: escaped or raw text, formatting string,
            /// optional link and horizontal extent for its tab stop.
            /// </summary>
            internal RtfFilter _owner;
            internal Field _field;
            internal string _strFont;
            internal string _text;
            internal string _linkValue;

            internal int _left;
            internal int _right;

            internal FieldAlignEnum _align;
            internal bool _tab;

            //---------------------------------
            internal FieldBuffer(RtfFilter owner, Field field, double x,
                                    string text, bool raw, bool ignoreBackColor)
            {
                _owner = owner;
                _field = field;

                _left = (int)x;
                _right = (int)(x + field.Width);

                _align = field.Align;

                _linkValue = field.LinkValue;
                // Raw text (RTF fields and pictures) is written as it is; plain text is escaped
                // for RTF.
                _text = raw ? text : RtfUtil.EscapeRtf(text);

                // Formatting is computed now, against the font and color tables built in Init.
                _strFont = owner.GetRTFFont(field, ignoreBackColor);

                _tab = false;
            }

            //---------------------------------
            internal string GetRtfTab()
            {
                // Chooses the tab stop for the field's alignment. A position of 0 makes no stop,
                // so the field is written at the start of the paragraph without a \tab.
                string tab = "";
                switch (_align)
                {
                    // General alignment right-aligns numeric text at the right edge and
                    // left-aligns other text at the left edge.
                    case FieldAlignEnum.General:
                        if (Util.Types.IsNumeric(_text))
                        {
                            if (_right > 0)
                                tab = string.Format("\\tqr\\tx{0}", _right);
                        }
                        else if (_left > 0)
                            tab = string.Format("\\tql\\tx{0}", _left);
                        break;
                    // Centered fields get a center tab at the midpoint; left 1440 and right 4320
                    // give \tqc\tx2880.
                    case FieldAlignEnum.CenterTop:
                    case FieldAlignEnum.CenterBottom:
                    case FieldAlignEnum.CenterMiddle:
                        if (_left + _right > 0)
                            tab = string.Format("\\tqc\\tx{0}", (_left + _right) / 2);
                        break;
                    case FieldAlignEnum.RightTop:
                    case FieldAlignEnum.RightBottom:
                    case FieldAlignEnum.RightMiddle:
                        if (_right > 0)
                            tab = string.Format("\\tqr\\tx{0}", _right);
                        break;
                    default:
                        if (_left > 0)
                            tab = string.Format("\\tql\\tx{0}", _left);
                        break;
                }
                // Remembers that a stop exists so Render writes the matching \tab.
                if (tab.Length > 0)
                    _tab = true;

                return tab;
            }

            //---------------------------------
            internal void Render()
            {
                // Moves to this field's tab stop before its text.
                if (_tab)
                {
                    _owner._sw.Write(@"\tab");
                }

                // Fields with empty text write nothing except the \tab, if any.
                if (_text.Length > 0)
                {
                    _owner._sw.Write("{{{0} ", _strFont);
                    if (_linkValue != null && _linkValue.Length > 0)
                    {
                        // Backslashes in the link become forward slashes before it goes into the
                        // HYPERLINK instruction.
                        string link = _linkValue.Replace('\\', '/');

                        // Opens three groups: the field, its result and an inner group for the
                        // text. The closing "}}}" below ends all three.
                        string link_Prefix = "{\\field{\\*\\fldinst{HYPERLINK \"" + link + "\"}}{\\fldrslt{";
						_owner._sw.Write(link_Prefix);
                    }
                    _owner._sw.Write(_text);

                    if (_linkValue != null && _linkValue.Length > 0)
                    {
						_owner._sw.Write("}}}");
                    }
                    // Closes the group opened with the font formatting.
                    _owner._sw.Write("}");
                }
            }
        }

        #endregion

        //------------------------------------------------------------------------------------
        #region Comparers

        private class ColorComparer : System.Collections.IComparer 
        {
			/// <summary>
			/// Orders colors by their OLE value, converting WPF colors first, so either kind of
			/// entry in the color list can be compared.
			/// </summary>
			int System.Collections.IComparer.Compare(Object x, Object y) 
            {
				int ox = ((x is System.Drawing.Color) ? ColorTranslator.ToOle((System.Drawing.Color)x) : ColorTranslator.ToOle(((System.Windows.Media.Color)x).FromWpfColor()));
				int oy = ((y is System.Drawing.Color) ? ColorTranslator.ToOle((System.Drawing.Color)y) : ColorTranslator.ToOle(((System.Windows.Media.Color)y).FromWpfColor()));
				return ox - oy;
			}
		}

        private class LineBufferComparer : System.Collections.IComparer
        {
            int System.Collections.IComparer.Compare(object x, object y)
            {
                // Orders lines by top position so Flush writes them from top to bottom.
                return ((LineBuffer)x)._top - ((LineBuffer)y)._top;
            }
        }

        private class FieldBufferComparer : System.Collections.IComparer
        {
            int System.Collections.IComparer.Compare(object x, object y)
            {
                // Orders fields by left edge so tab stops rise from left to right, as RTF expects.
                return ((FieldBuffer)x)._left - ((FieldBuffer)y)._left;
            }
        }

        #endregion
    }
}
