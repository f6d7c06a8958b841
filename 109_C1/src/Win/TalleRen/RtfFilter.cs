using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.TalleRen
{
	/// <summary>
	/// The RtfFilter class encapsulates the output formatting and destination for
	/// reports rendered to MS Word document files (*.rtf files).  Create an instance 
	/// of this class and pass it to one of the <see cref="TalleRen.Render(ExportFilter)"/> methods
	/// to generate a report in MS Word document format.
	/// </summary>
	public partial class RtfFilter : ExportFilter
	{
		internal TalleRen _report;
		internal RtfWriter _writer;
		internal StreamWriter _out;

		private int _currentPage;
		private int _marginLeft, _marginRight, _marginTop, _marginBottom;
		private int _pageHeight, _pageWidth;		
		private SortedList _fonts;
		private ArrayList _colors;
		private bool _embedPictures;
		private Helper _helper;
		private RtfTargetEnum _rtfTarget;
		/// <summary>
		/// Alignment and tab string of the last written paragraph; a paragraph whose alignment
		/// matches it skips writing a new \pard.
		/// </summary>
		internal string _currentParagraphStart = string.Empty;
		internal string _lastColor = string.Empty;

		private static ColorComparer _colorOrder = new ColorComparer();

		/// <summary>
		/// Saves the output to a file.
		/// </summary>
		/// <param name="fileName">Path to the file to output.</param>
		public RtfFilter(string fileName)
		{
            _writer = new RtfWriter(fileName);
			_embedPictures = true;
			_rtfTarget = RtfTargetEnum.Portable;
		}

		/// <summary>
		/// Streams the output to an open stream object.
		/// </summary>
		/// <param name="stream">Stream object render output to.</param>
		public RtfFilter(Stream stream)
		{
			_writer = new RtfWriter(stream);
			_embedPictures = true;
			_rtfTarget = RtfTargetEnum.Portable;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to 
		/// embed pictures in the output.
		/// </summary>
		/// <remarks>
		/// If this property is set to true, pictures will be embedded in
		/// the output document. Otherwise, pictures will be replaced with
		/// appropriate text.
		/// </remarks>
		[DefaultValue(true)]		
		public bool EmbedPictures
		{
			get { return _embedPictures; }
			set { _embedPictures = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating the RTF document target.
		/// </summary>
		/// <remarks>
		/// <para>The <b>NativeWord</b> flag should be used if the document is to be
		/// opened by an MS Word application or if the document is to be opened by
		/// other applications but support for embedded pictures and tables is required.</para>
		/// <para>The <b>Portable</b> value should be used for the most portability across
		/// platforms and applications and does not support embedded pictures or tables.</para>
		/// </remarks>
		public RtfTargetEnum RtfTarget
		{
			get { return _rtfTarget; }
			set { _rtfTarget = value; }
		}

		/// <summary>
		/// When overridden in a derived class, initalizes report rendering.
		/// </summary>
		/// <param name="report">TalleRen object to render.</param>
		public override void StartReport(TalleRen report)
		{
			_paged = true;
			_report = report;

			Initialize();
		}

		/// <summary>
		/// When overridden in a derived class, returns a value indicating
		/// whether the output should be paged for rendering.
		/// </summary>
		/// <returns>True if the document is paged; False if it is not paged.</returns>
		public override bool IsPaged()
		{
			return true;
		}

		/// <summary>
		/// When overridden in a derived class, returns a value indicating
		/// whether the output format handles image derived fields.
		/// </summary>
		/// <returns>True if the document uses images; False if it does not use images.</returns>
		public override bool UsesImages()
		{
			return false;
		}

		/// <summary>
		/// When overridden in a derived class, renders a single report field as a rectangle with optional text and image components.
		/// </summary>
		/// <param name="field">The <see cref="Field"/> object to be rendered.</param>
		/// <param name="rc">The <see cref="Rectangle"/> area to draw the field.</param>
		/// <param name="text">The text to include in the output, or <b>null</b>.</param>
		/// <param name="img">The image to include in the output, or <b>null</b>.</param>
		public override void RenderField(Field field, Rectangle rc, string text, Image img)
		{
			if (_out == null)
				return;

			// Field positions come in page coordinates; RTF tab stops are measured from the left
			// margin, so the margin is taken off.
			rc.X -= _marginLeft;

			// Without picture embedding, a picture field falls back to its text, and it is dropped
			// if it has no text.
			if (img != null && _embedPictures)
			{
				_helper.AddPicture(field, rc.X, rc.Y, img);
			}
			else
			{
				if (text == null || text.Length == 0)
					return;
				_helper.AddText(field, rc.X, rc.Y, text);
			}

		}

		/// <summary>
		/// When overridden in a derived class, writes the end-of-page character used by the
		/// output file or stream format.
		/// </summary>
		public override void NewPage()
		{
			// Held paragraphs belong to the current page, so they are written before the page
			// break.
			_helper.Flush();
			_out.WriteLine("\\page");
			_currentPage++;
		}

		/// <summary>
		/// Ends processing non-overlay content and prepares any text
		/// replacements that need to take place on the overlays.
		/// </summary>
		public override void StartOverlays()
		{
			// Overlay replacements run on the finished RTF text, so the body has to be closed and
			// flushed first.
			EndReport();
		}

		/// <summary>
		/// When overridden in a derived class, finalizes report rendering.
		/// </summary>
		public override void EndReport()
		{
			// A null writer means the document is already closed; that makes this method safe to
			// call more than once, from StartOverlays, Dispose or the renderer.
			if (_out == null)
				return;

			_helper.Flush();
			_out.WriteLine("}");
			_out.Flush();

			Layout l = _report.Layout;
			// Runs after the final brace and flush, so replacements act on the complete document
			// text.
			_writer.PerformRTFStringReplacements(l.m_overlayReplacements);

			// don't let anybody write to stream any more
			_out = null;
		}

		/// <summary>
		/// Releases the unmanaged and disposable managed resources used by the <see cref="RtfFilter"/>.
		/// </summary>
		public override void Dispose()
		{
			EndReport();
		}

		#region ** content generation

		private void Initialize()
		{
			// Order matters: the font and colour tables are built before the prologue is written,
			// and later font and colour indices point into them.
			_out = _writer.BeginRead();
			_currentPage = 1;
			_helper = new Helper(this);

			// gather fonts
			_fonts = new SortedList();
			GatherFonts(_report);

			// gather colors
			_colors = new ArrayList();
			// White and black are always in the table, and the list is sorted, so later IndexOf
			// lookups match the order written to \colortbl.
			_colors.Add(Color.White);
			_colors.Add(Color.Black);
			GatherColors(_report);
			_colors.Sort(_colorOrder);

			Layout l = _report.Layout;
			_pageHeight = (int)l.PageSize.Height;
			_pageWidth = (int)l.PageSize.Width;
			_marginLeft = (int)l.MarginLeft;
			_marginRight = (int)l.MarginRight;
			_marginTop = (int)l.MarginTop;
			// The bottom margin is fixed at 200 twips and does not come from the layout.
			_marginBottom = 200;

			// document prologue
			_out.Write(@"{\rtf1\ansi\deff0");
			// A page size of 100 twips or less in either direction is taken as unset, and no paper
			// size is written.
			if (_pageHeight > 100 && _pageWidth > 100)
				_out.Write(@"\paperh{0}\paperw{1}", _pageHeight, _pageWidth);
			_out.WriteLine(@"\margl{0}\margr{1}\margt{2}\margb{3}", 
				_marginLeft, _marginRight, _marginTop, _marginBottom);

			// font table
			_out.WriteLine("{"+@"\fonttbl");
			// A font with GDI charset 1 (DEFAULT_CHARSET) is written with the charset of the
			// system default font instead.
			byte defCharset = Control.DefaultFont.GdiCharSet;
			for (int i=0; i<_fonts.Count; i++)
			{
				Font f = (Font)_fonts.GetByIndex(i);
				byte charset = f.GdiCharSet == 1 ? defCharset : f.GdiCharSet;
                string fontName = RichTextHelper.Encode(f.Name);
				// Table position i becomes the font number \f{i}; GetRTFFont looks up the same
				// index in the sorted list.
				_out.WriteLine(@"{{\f{0}\fcharset{1}\fnil {2};}}", i, charset, fontName);
			}
			_out.WriteLine("}");

			// color table
			_out.WriteLine("{"+@"\colortbl;");
			for (int i=0; i<_colors.Count; i++)
			{
				Color c = (Color)_colors[i];
				_out.WriteLine(@"\red{0}\green{1}\blue{2};", c.R, c.G, c.B);
			}
			_out.WriteLine("}");

			// document info
			DateTime now = DateTime.Now;
			_out.WriteLine("{"+@"\info");
			_out.WriteLine("  "+@"{{\creatim\yr{0}\mo{1}\dy{2}\hr{3}\min{4}}}", now.Year, now.Month, now.Day, now.Hour, now.Minute);
			ReportInfo ri = _report.ReportInfo;
			Info("title", ri.Title);
			Info("subject", ri.Subject);
			Info("author", ri.Author);
			Info("keywords", ri.Keywords);
			_out.WriteLine("}");
		}
		private void Info(string tag, string value)
		{
			if (value != null && value.Length > 0)
			{
				// Backslashes are escaped first; otherwise the backslashes added for the braces
				// would be doubled as well.
				value = value.Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}");
				_out.WriteLine("  {{\\{0} {1}}}", tag, value);
			}
		}

		private void GatherFonts(TalleRen report)
		{
			foreach (Field f in report.Fields)
			{
				// Fonts are keyed by name only, so two sizes or styles of one face share a single
				// table entry.
				if (!_fonts.Contains(f.Font.Name))
				{
					_fonts.Add(f.Font.Name, f.Font.Font);
				}
				if (f.Subreport != null)
				{
					GatherFonts(f.Subreport);
				}
			}
		}

		private void GatherColors(TalleRen report)
		{
			foreach (Section s in report.Sections)
			{
				if (!_colors.Contains(s.BackColor))
					_colors.Add(s.BackColor);
			}
			foreach (Field f in report.Fields)
			{
				if (!_colors.Contains(f.ForeColor))
					_colors.Add(f.ForeColor);
				if (!_colors.Contains(f.BackColor))
					_colors.Add(f.BackColor);
				if (!_colors.Contains(f.BorderColor))
					_colors.Add(f.BorderColor);
				if (f.Subreport != null)
				{
					GatherColors(f.Subreport);
				}
			}
		}

		#endregion

		#region ** support

		/// <summary>
		/// Returns a reference to the target <see cref="StreamWriter"/>.
		/// </summary>
		protected StreamWriter StreamWriter
		{
			get { return _out; }
		}

		/// <summary>
		/// Returns the RTF left document margin expressed in Twips.
		/// </summary>
		protected int MarginLeft
		{
			get { return _marginLeft; }
		}

		/// <summary>
		/// Returns the RTF top document margin expressed in Twips.
		/// </summary>
		protected int MarginTop
		{
			get { return _marginTop; }
		}

		/// <summary>
		/// Returns the RTF font and color expression for the current <see cref="Field"/>.
		/// </summary>
		/// <param name="field">The current field being rendered.</param>
		/// <returns>Returns the RTF font and color expression for the current <see cref="Field"/>.</returns>
		protected string GetRTFFont(Field field)
		{
			Font font = (Font)field.Font;
			int fi = _fonts.IndexOfKey(font.Name); // find index of the font in the fonts table
			if (fi < 0)
				fi = 0;

			string s = string.Format(@"\f{0}\fs{1}", fi, (int)(font.Size*2.0f));
			s += string.Format(@"\b{0}\i{1}\ul{2}\strike{3}",
				font.Bold ? string.Empty : "0",
				font.Italic ? string.Empty : "0",
				font.Underline ? string.Empty : "0",
				font.Strikeout ? string.Empty : "0"
				);

			int index = _colors.IndexOf(field.ForeColor);
			// The offset of +1 skips the automatic colour entry; a colour missing from the list
			// gives IndexOf -1, which becomes \cf0.
			s += string.Format(@"\cf{0}", index + 1);
			Color back = field.BackColor;
			// A transparent field takes its section's background; white backgrounds get no
			// highlight.
			if (back == Color.Transparent)
				back = field.ParentReport.Sections[field.Section].BackColor;
			if (back != Color.Transparent && back != Color.White)
			{
				index = _colors.IndexOf(back);
				s += string.Format(@"\highlight{0}", index + 1);
			}
			return s;
		}
		#endregion
	}
}
