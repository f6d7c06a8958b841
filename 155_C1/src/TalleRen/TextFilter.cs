/*
 * Exports a report as plain text by turning each section's rendered fields into a grid of
 * characters. StartReport measures the report font and fixes the column count, either from
 * MaxTextWidth or from the widest left-to-right chain of fields found by GetAutoColCount.
 * RenderField collects each field and its bounds into the innermost open section record. When that
 * section ends, or a nested section starts, ProcessSection wraps the texts into lines and maps the
 * bounds to character rows and columns. It then writes them into a reused line buffer and flushes
 * that buffer to the export stream. Font metrics are cached per Font, so each font is measured
 * once.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel;
using C1.FenleVel.Util;

namespace C1.TalleRen
{
    /// <summary>
    /// Represents an object based on the ExportFilter abstract class for 
    /// exporting reports to plain text format.
    /// </summary>
	public class TextFilter : ExportFilter
	{
        #region Internal types
        /// <summary>
        /// Per-section state kept on the _sections stack: the section's top-left position, the
        /// fields rendered into it, and whether a nested section has already started inside it.
        /// Once that flag is set, fields with nothing above them are placed from row 1, and an
        /// empty section pads one blank line.
        /// </summary>
        private class SectionRec
        {
            public bool AfterSubReports;
            public Point LeftTop;
            public List<FieldSectionRec> Fields = new List<FieldSectionRec>();
        }

		// FontMetrics class
        private class FontMetrics {
			/// <summary>
			/// Average character width and line height of a font, both converted from pixels to
			/// twips so that field bounds in twips can be divided by them.
			/// </summary>
			public double    AveCharWidth;
			public double    Height;
		}

		// FontMetricsCache class
        private class FontMetricsCache {
			/// <summary>
			/// Measures a font through GDI: it creates a native font handle, selects it into the DC
			/// of a bitmap-backed Graphics, reads TEXTMETRIC, then restores the previous font,
			/// deletes the handle and releases the DC. Only then does it read DpiX and DpiY,
			/// because a Graphics cannot be used while its HDC is held. Width is converted with the
			/// horizontal DPI and height with the vertical DPI.
			/// </summary>
			FontMetrics GetFontMetrics2(Font font)
			{
				FontMetrics ret;
                using (GraphicsHolder holder = GraphicsHolder.FromBitmap())
				{
					IntPtr hFont = GraphicsUtils.CreateFontHandle(font, holder.Graphics);
					IntPtr dc = holder.Graphics.GetHdc();
					IntPtr oldFont = C1.Util.Win.Win32.SelectObject(dc, hFont);
					C1.Util.Win.Win32.TEXTMETRIC tm = new C1.Util.Win.Win32.TEXTMETRIC();
					C1.Util.Win.Win32.GetTextMetrics(dc, ref tm);
					C1.Util.Win.Win32.SelectObject(dc, oldFont);
					C1.Util.Win.Win32.DeleteObject(hFont);
					holder.Graphics.ReleaseHdc();
                    ret = new FontMetrics
                    {
                        AveCharWidth = Utils.ConvertUnits((double)tm.tmAveCharWidth, UnitTypeEnum.Pixel, UnitTypeEnum.Twip, holder.Graphics.DpiX),
                        Height = Utils.ConvertUnits((double)tm.tmHeight, UnitTypeEnum.Pixel, UnitTypeEnum.Twip, holder.Graphics.DpiY)
                    };
				}
				return ret;
			}

			/// <summary>
			/// Keyed by Font, whose equality compares font properties, so equal fonts share one
			/// measurement; entries are never removed.
			/// </summary>
			Dictionary<Font, FontMetrics> _data = new Dictionary<Font, FontMetrics>();

			public FontMetrics GetFontMetrics(Font font)
			{
				FontMetrics ret;
				if(_data.TryGetValue(font, out ret))
					return ret;
				ret = GetFontMetrics2(font);
				_data.Add(font, ret);
				return ret;
			}
		}

		// FieldRec class
		private class FieldRec
		{
			public Field Field;
			/// <summary>
			/// Completed routes that contain this field. CheckRoute fills this list when a route
			/// has no further field to the right, and reads it to skip fields already reached
			/// through this one.
			/// </summary>
			private List<Route> _routes = new List<Route>();

			public FieldRec(Field field)
			{
				Field = field;
			}

			public List<Route> Routes
			{
				get { return _routes; }
			}

			public double Left
			{
				get { return Field.Left; }
			}
			public double Top
			{
				get { return Field.Top; }
			}
			public double Width
			{
				get { return Field.Width; }
			}
			public double Height
			{
				get { return Field.Height; }
			}
			public double Right
			{
				get { return Field.Left + Field.Width; }
			}
			public double Bottom
			{
				get { return Field.Top + Field.Height; }
			}

			/// <summary>
			/// Linear scan of every route's field list, returning true at the first route that
			/// contains this field.
			/// </summary>
			public bool ExistsInRoutes(List<Route> routes)
			{
				foreach(Route route in routes)
					if(route.Fields.Contains(this))
						return true;
				return false;
			}
		}

		// Route class
		private class Route
		{
			/// <summary>
			/// Chain of fields ordered left to right, where each field lies wholly right of the
			/// previous one and overlaps it vertically.
			/// </summary>
			public List<FieldRec> Fields
			{
				get { return _fields; }
			}

			private List<FieldRec> _fields = new List<FieldRec>();
		}

		// FieldRecLeftComparer class
		private class FieldRecLeftComparer : IComparer<FieldRec>
		{
			private FieldRecLeftComparer()
			{}

			public static readonly FieldRecLeftComparer Instance = new FieldRecLeftComparer();

			/// <summary>
			/// Orders by left edge only; Math.Sign turns the double difference into -1, 0 or 1, so
			/// fields with equal Left compare equal.
			/// </summary>
			public int Compare(FieldRec x, FieldRec y)
			{
				return Math.Sign(x.Field.Left - y.Field.Left);
			}
		}

		// Line class
		private class Line
		{
			/// <summary>
			/// Slice of FieldSectionRec.Text given as a start index and a character count, with
			/// trailing spaces already excluded by the wrapping methods.
			/// </summary>
			public int From;
			public int Length;

			public Line(int from, int length)
			{
				From = from;
				Length = length;
			}
		}

		// FieldSectionRec class
		private class FieldSectionRec
		{
			public Field Field;
			/// <summary>
			/// Bounds is the rectangle passed to RenderField. TxtBounds is the same field in
			/// character cells (X column, Y row, Width columns, Height rows), filled in by
			/// ProcessSection and CalcFieldPos.
			/// </summary>
			public Rectangle Bounds;
			public string Text;
			public FontMetrics FontMetrics;
			public List<Line> Lines = new List<Line>();
			/// <summary>
			/// Set once CalcFieldPos has placed the field, so recursion from neighbouring fields
			/// places each field only once.
			/// </summary>
			public bool Processed;
			public bool CanGrow;
			public bool CanShrink;
			public FieldAlignEnum Align;
			public Rectangle TxtBounds;

			public FieldSectionRec(Field field, Rectangle bounds, string text, FontMetrics fontMetrics)
			{
				this.Field = field;
				Bounds = bounds;
				Text = text;
				this.FontMetrics = fontMetrics;
				this.CanGrow = field.CanGrow;
				this.CanShrink = field.CanShrink;
				this.Align = Field.Align;
			}
		}

		// StringBuffer class
		private class StringBuffer
		{
			/// <summary>
			/// Row builders are reused across sections: Clear empties them but keeps the objects,
			/// and _count tracks how many rows are in use.
			/// </summary>
			private List<StringBuilder> _data = new List<StringBuilder>();
			private int _count;
			
			public void Clear()
			{
				_count = 0;
				foreach(StringBuilder builder in _data)
					builder.Length = 0;
			}

			/// <summary>
			/// Overwrites characters at column x of row y, first padding the row with spaces when
			/// it is shorter than x + s.Length; where writes overlap, the later one wins. Example:
			/// row "ab" with Write(4, y, "cd") is padded to 6 characters and becomes "ab  cd". An
			/// empty s still raises the row count, which ProcessSection uses to add blank lines.
			/// </summary>
			public void Write(int x, int y, string s)
			{
				_count = Math.Max(_count, y+1);
				while(_data.Count < _count)
					_data.Add(new StringBuilder());
				var builder = _data[y];
				if ( builder.Length < x + s.Length )
					builder.Append(' ', x + s.Length - builder.Length);
				for ( int i = 0; i < s.Length; i++ )
					builder[x + i] = s[i];
			}
			
			public int Count
			{
				get { return _count; }
			}
			
			/// <summary>
			/// Returns the row with trailing spaces removed, so rows that were only padded come
			/// back empty.
			/// </summary>
			public string this[int index]
			{
				get { return _data[index].ToString().TrimEnd(); }
			}
		}
		#endregion

        // m_bDef.. : defaults
        const bool c_DefPaged = false;
        const int c_DefMaxTextWidth = -1;

        TalleRen _ownerReport;
        FontMetricsCache _fontMetricsCache = new FontMetricsCache();
        bool _paged;
        /// <summary>
        /// Zero or less means StartReport computes the column count with GetAutoColCount.
        /// </summary>
        int _maxTextWidth = -1;
        FontMetrics _reportFontMetrics;
        /// <summary>
        /// Number of character columns that the printable page width maps to; set in StartReport
        /// and used to scale field widths into columns.
        /// </summary>
        int _actualColumnCount;
        /// <summary>
        /// Stack of open sections; the last entry receives the fields that RenderField collects.
        /// </summary>
        List<SectionRec> _sections = new List<SectionRec>();
        StringBuffer _stringBuffer = new StringBuffer();
        ExportStream _exportStream;

        /// <summary>
        /// Creates a new instance of the TextFilter class.
        /// </summary>
        /// <param name="fileName">Name of the file to export to.</param>
        public TextFilter(string fileName)
        {
            _exportStream = new ExportStream(fileName);
        }

        /// <summary>
        /// Creates a new instance of the TextFilter class.
        /// </summary>
        /// <param name="stream">Stream to export to.</param>
        public TextFilter(Stream stream)
        {
            _exportStream = new ExportStream(stream);
        }

        /// <summary>
        /// Clears the reference after disposing, so a Dispose call after EndReport does not dispose
        /// the stream again.
        /// </summary>
        void DisposeStream()
        {
            if (_exportStream != null)
            {
                _exportStream.Dispose();
                _exportStream = null;
            }
        }

        /// <summary>
        /// Printable width: page width minus the left and right margins of the owner report's
        /// layout.
        /// </summary>
        double GetPageWidth()
		{
            return _ownerReport.Layout._pageWidth - _ownerReport.Layout._marginLeft - _ownerReport.Layout._marginRight;
		}

		/// <summary>
		/// Splits Text into Lines of at most width characters. Each pass advances pos by up to
		/// width characters, stopping early at CR or LF. At a line break, FindEndOfLineBreak moves
		/// pos past the break. Otherwise FindWrapPosition adjusts pos to a word-wrap point, and
		/// trailing spaces are trimmed from the line. A width of zero or less leaves Lines empty,
		/// so the field prints nothing.
		/// </summary>
		void WrapText(FieldSectionRec fsr, int width)
		{
			if(width <= 0)
				return;
            int pos = 0;
			while(pos < fsr.Text.Length)
			{
                int from = pos;
				// advance pos by max
				for(; pos < fsr.Text.Length && pos-from < width && fsr.Text[pos] != '\r' && fsr.Text[pos] != '\n'; pos++)
                    ;

				// find line break position
                int end;
                // Here pos stopped before the end of the text, either on a CR/LF or because width
                // characters were taken.
                if(pos < fsr.Text.Length)
                {
                    if(fsr.Text[pos] == '\r' || fsr.Text[pos] == '\n')
                    {
                        end = pos;
                        C1TextBase.FindEndOfLineBreak(fsr.Text, ref pos);
                    }
                    else
                    {
                        // NOTE: overloaded FindLineBreak(string, wwr, from, ref to)
                        TextLayoutBase.FindWrapPosition(fsr.Text, WordWrapMode.Normal, from, ref pos);
                        end = pos;
                    }
                }
                else
                {
                    end = pos;
                }

				// skip white space
                while(end > from && fsr.Text[end-1] == ' ') --end;

				// Example: for the slice "hello " the trailing space is dropped, so the Line has
				// From 0 and Length 5.
				fsr.Lines.Add(new Line(from, end-from));
			}
		}
		
		/// <summary>
		/// Splits Text only at CR/LF, with no width limit; ProcessSection later cuts lines that are
		/// too long to the field width. A break at the end of the text adds no empty last line,
		/// because the loop stops once pos reaches the end.
		/// </summary>
		void WrapTextCrLf(FieldSectionRec fsr)
        {
			int pos = 0;
			while(pos < fsr.Text.Length)
			{
				// break on cr-lf
				int from = pos;
				for(; pos < fsr.Text.Length && fsr.Text[pos] != '\r' && fsr.Text[pos] != '\n'; pos++)
                    ;

				// find actual cr-lf end
                int end = pos;
                C1TextBase.FindEndOfLineBreak(fsr.Text, ref pos);

				// skip white space
				int from2 = end;
				while(from2 > from && fsr.Text[from2-1] == ' ') --from2;

				fsr.Lines.Add(new Line(from, from2-from));
			}
		}
        
		/// <summary>
		/// Extends a route depth-first from flds[index]. Every later field (the list is sorted by
		/// Left) that starts at or right of this field's right edge, overlaps it vertically and is
		/// not in one of this field's completed routes forks a copy of the route that ends with it.
		/// When no such field exists, the route is complete: it is added to routes and to each
		/// member's Routes list.
		/// </summary>
		void CheckRoute(Route route, List<Route> routes, List<FieldRec> flds, int index)
		{
			FieldRec cell = flds[index];
			bool isLast = true;
			for(int i=index+1; i<flds.Count; ++i)
			{
				FieldRec cell2 = flds[i];
				if(!cell2.ExistsInRoutes(cell.Routes))
				if(Utils.TwipsFC.LEQ(cell.Right, flds[i].Left))
				if(Utils.TwipsFC.IsPiecesIntersect(flds[i].Top, flds[i].Bottom, cell.Top, cell.Bottom))
				{
					Route route2 = new Route();
					route2.Fields.AddRange(route.Fields);
					route2.Fields.Add(cell2);
					CheckRoute(route2, routes, flds, i);
					isLast = false;
				}
			}
			if(isLast)
			{
				routes.Add(route);
				foreach(FieldRec fld in route.Fields)
					fld.Routes.Add(route);
			}
		}
		
		/// <summary>
		/// Measures, for each visible section, the widest row of text in characters and returns the
		/// maximum over all sections. A route's width is the gap from the left edge, plus each
		/// field's width in characters of its own font, plus the gaps between fields and the gap to
		/// the right edge of the page. All gaps are counted in report-font characters, so fields in
		/// narrower fonts widen the grid.
		/// </summary>
		int GetAutoColCount()
		{
			int ret = 0;
			List<FieldRec> flds = new List<FieldRec>();
			List<Route> routes = new List<Route>();
			double pageWidth = GetPageWidth();
			for(int isec=0; isec<_ownerReport.Sections.Count; ++isec)
            {
				Section section = _ownerReport.Sections[isec];
				if(!section.Visible) continue;

				flds.Clear();

				foreach(Field fld in _ownerReport.Sections[isec].Fields)
					if(!string.IsNullOrEmpty(fld.Text))
						flds.Add(new FieldRec(fld));
				// A visible section with no text fields counts as the page width in report-font
				// characters, e.g. 11520 twips / 120 twips per char = 96
				// columns.
				if(flds.Count<=0)
				{
					ret = Math.Max(ret, Utils.Round(pageWidth/_reportFontMetrics.AveCharWidth));
					continue;
				}

				// take all fields, sort by left
				flds.Sort(FieldRecLeftComparer.Instance);

				// volk through the fields, looking for routes:
				// locate first element of route, then iterate through all others
				routes.Clear();
				// A field starts a route only if no earlier field lies wholly to its left with
				// vertical overlap; CheckRoute then grows every chain from it.
				for(int i=0; i<flds.Count; ++i)
				{
					FieldRec fld = flds[i];
					int j;
					for(j=i-1; j>=0; j--)
						if( Utils.TwipsFC.LEQ(flds[j].Right, fld.Left) && 
							Utils.TwipsFC.IsPiecesIntersect(flds[j].Top, flds[j].Bottom, fld.Top, fld.Bottom) )
						{
							break;
						}
					if(j<0)
					{
						Route route = new Route();
						route.Fields.Add(fld);
						CheckRoute(route, routes, flds, i);
					}
				}
				
				// calculate each route to find out what column count is
				foreach(Route route in routes)
				{
					// Example: a route with one field at Left 1440 and Width 2880, a 120-twip
					// font, the same report font and an 11520-twip page gives 12 + 24 + 60 = 96
					// columns.
					int cols = Utils.Round(route.Fields[0].Left / _reportFontMetrics.AveCharWidth);
					for(int i=0; i<route.Fields.Count; ++i)
					{
						cols += Utils.Round(route.Fields[i].Width / _fontMetricsCache.GetFontMetrics((Font)route.Fields[i].Field.Font).AveCharWidth);
						if(i<route.Fields.Count-1)
							cols += Utils.Round((route.Fields[i+1].Left - route.Fields[i].Right) / _reportFontMetrics.AveCharWidth);
					}
					cols += Utils.Round((pageWidth - route.Fields[route.Fields.Count-1].Right) / _reportFontMetrics.AveCharWidth);
					ret = Math.Max(ret, cols);
				}
			}
			return ret;
		}

		/// <summary>
		/// Places a field in character cells relative to its nearest neighbours rather than by
		/// absolute position, so text that grew pushes later fields right and down. The left
		/// neighbour is the vertically overlapping field wholly to the left with the largest
		/// TxtBounds.Right. The neighbour above is the horizontally overlapping field wholly above
		/// with the largest TxtBounds.Bottom. Both are placed first through recursion.
		/// </summary>
		void CalcFieldPos(SectionRec sr, FieldSectionRec fsr)
		{
			FieldSectionRec left = null;
			foreach(FieldSectionRec f in sr.Fields)
				if(!ReferenceEquals(f, fsr))
					if(f.Bounds.Right <= fsr.Bounds.Left)
						if(Utils.IsPiecesIntersect(fsr.Bounds.Top, fsr.Bounds.Bottom, f.Bounds.Top, f.Bounds.Bottom))
						{
							if(!f.Processed)
								CalcFieldPos(sr, f);
							if(left == null || left.TxtBounds.Right < f.TxtBounds.Right)
								left = f;
						}

			FieldSectionRec above = null;
			foreach(FieldSectionRec f in sr.Fields)
				if(!ReferenceEquals(f, fsr))
					if(f.Bounds.Bottom <= fsr.Bounds.Top)
						if(Utils.IsPiecesIntersect(fsr.Bounds.Left, fsr.Bounds.Right, f.Bounds.Left, f.Bounds.Right))
						{
							if(!f.Processed)
								CalcFieldPos(sr, f);
							if(above == null || above.TxtBounds.Bottom < f.TxtBounds.Bottom)
								above = f;
						}

			// With no field above, the row is the offset from the section top in report-font
			// lines, clamped at 0, or row 1 once nested sections have started. With a field above,
			// the twip gap below it is converted to lines and added to its text bottom. Example: a
			// field 480 twips below a neighbour whose text ends at row 3, with 240-twip lines,
			// lands on row 5.
			if(above == null)
			{
				if(sr.AfterSubReports)
					fsr.TxtBounds.Y = 1;
				else
					fsr.TxtBounds.Y = Math.Max(0, Utils.Round((fsr.Bounds.Y - sr.LeftTop.Y) / _reportFontMetrics.Height));
			}
			else
				fsr.TxtBounds.Y = above.TxtBounds.Bottom + Utils.Round((fsr.Bounds.Y - above.Bounds.Bottom) / _reportFontMetrics.Height);
			
			// Example: a field 600 twips right of a neighbour whose text ends at column 10, with
			// 120-twip characters, starts at column 15.
			if(left == null)
				fsr.TxtBounds.X = Math.Max(0, Utils.Round((fsr.Bounds.X - sr.LeftTop.X) / _reportFontMetrics.AveCharWidth)); 
			else
				fsr.TxtBounds.X = left.TxtBounds.Right + Utils.Round((fsr.Bounds.X - left.Bounds.Right) / _reportFontMetrics.AveCharWidth); 

			fsr.Processed = true;
		}

		/// <summary>
		/// Lays out one section and writes it out: it sizes each field in cells, wraps its text and
		/// places it with CalcFieldPos. It then renders the fields into the cleared StringBuffer
		/// with vertical and horizontal alignment, pads blank lines for the section's remaining
		/// render height, and writes every buffer row to the stream.
		/// </summary>
		void ProcessSection(SectionRec sr, double sectionRenderHeight)
		{
			double pageWidth = GetPageWidth();
			int height = 0;
			foreach(FieldSectionRec fsr in sr.Fields)
			{
				// Scales the field width by columns per page width. Example: 2880 twips on an
				// 11520-twip page with 96 columns gives 24 columns.
				fsr.TxtBounds.Width = Utils.Round(fsr.Bounds.Width * _actualColumnCount / pageWidth);
                if (fsr.Field.WordWrap)
                    WrapText(fsr, fsr.TxtBounds.Width);
                else
                    WrapTextCrLf(fsr);

                // Height in rows. With both CanGrow and CanShrink it is exactly the wrapped line
                // count. Otherwise the design height in the field's own line heights (at least 1)
                // is raised to the line count for CanGrow or lowered to it for CanShrink. Example:
                // 720 twips with 240-twip lines is 3 rows, so 5 wrapped lines take 5 rows with
                // CanGrow and 3 rows with CanShrink alone or neither flag.
                if (fsr.CanGrow && fsr.CanShrink)
                {
                    fsr.TxtBounds.Height = fsr.Lines.Count;
                }
                else
                {
                    fsr.TxtBounds.Height = Math.Max(1, Utils.Round(fsr.Bounds.Height / fsr.FontMetrics.Height));
                    if (fsr.CanGrow) fsr.TxtBounds.Height = Math.Max(fsr.Lines.Count, fsr.TxtBounds.Height);
                    else if (fsr.CanShrink) fsr.TxtBounds.Height = Math.Min(fsr.Lines.Count, fsr.TxtBounds.Height);
                }

				// Lowest field bottom, used below to count the blank lines that follow the last
				// field.
				height = Math.Max(height, fsr.Bounds.Bottom);
			}
			
			// set text bounds
			foreach(FieldSectionRec fsr in sr.Fields)
			{
				// Fields already placed through recursion from another field are skipped.
				if(!fsr.Processed)
					CalcFieldPos(sr, fsr);
            }

            // write to buffer
            _stringBuffer.Clear();
            foreach(FieldSectionRec fsr in sr.Fields)
			{
                // valign
				int ofs = 0;
                // The vertical offset applies only when there are fewer lines than rows: Middle
                // alignments center with integer division, Bottom alignments push text to the last
                // row, and all others keep 0.
                if (fsr.Lines.Count < fsr.TxtBounds.Height)
                {
                    switch (fsr.Align)
                    {
                        case FieldAlignEnum.LeftMiddle:
                        case FieldAlignEnum.CenterMiddle:
                        case FieldAlignEnum.RightMiddle:
                        case FieldAlignEnum.JustMiddle:
                            ofs = (fsr.TxtBounds.Height - fsr.Lines.Count) / 2;
                            break;
                        case FieldAlignEnum.LeftBottom:
                        case FieldAlignEnum.CenterBottom:
                        case FieldAlignEnum.RightBottom:
                        case FieldAlignEnum.JustBottom:
                            ofs = fsr.TxtBounds.Height - fsr.Lines.Count;
                            break;
                    }
                }

                int i = fsr.TxtBounds.Y + ofs;
                // Lines beyond the row count are dropped, which is how fixed-height fields clip
                // their text.
                for(int line=0; line<fsr.TxtBounds.Height && line<fsr.Lines.Count; ++line)
				{
					Line l = fsr.Lines[line];
					// Trim also removes leading whitespace, so indentation inside a field is not
					// kept.
					string txt = fsr.Text.Substring(l.From, l.Length).Trim();
                    if (!string.IsNullOrEmpty(txt))
                    {
                        // halignL
                        int ofs2 = 0;
                        // Center and Right alignments shift the text within the cell width, while
                        // Left and Just alignments start at the cell's column. Text wider than the
                        // cell is cut to the cell width, which mainly affects lines from
                        // WrapTextCrLf.
                        if (txt.Length < fsr.TxtBounds.Width)
                        {
                            switch (fsr.Align)
                            {
                                case FieldAlignEnum.CenterTop:
                                case FieldAlignEnum.CenterBottom:
                                case FieldAlignEnum.CenterMiddle:
                                    ofs2 = (fsr.TxtBounds.Width - txt.Length) / 2;
                                    break;
                                case FieldAlignEnum.RightTop:
                                case FieldAlignEnum.RightBottom:
                                case FieldAlignEnum.RightMiddle:
                                    ofs2 = fsr.TxtBounds.Width - txt.Length;
                                    break;
                            }
                        }
                        else if (txt.Length > fsr.TxtBounds.Width)
                        {
                            txt = txt.Substring(0, fsr.TxtBounds.Width);
                        }

                        _stringBuffer.Write(fsr.TxtBounds.X + ofs2, i, txt);
                    }
					++i;
				}
			}
			
			int lines;
			// Blank lines fill the part of the render height below the lowest field. Example: a
			// render height of 1440, a lowest bottom 960 below the section top and 240-twip lines
			// give 2 blank lines. A section with no fields emits its whole height in lines, or 1
			// line once nested sections have started; a negative count adds nothing.
			if(sr.Fields.Count > 0)
                lines = Utils.Round((sectionRenderHeight - (height - sr.LeftTop.Y)) / _reportFontMetrics.Height);
            else if (sr.AfterSubReports)
                lines = 1;
            else
                lines = Utils.Round(sectionRenderHeight / _reportFontMetrics.Height);

            for (; lines > 0; --lines)
                _stringBuffer.Write(0, _stringBuffer.Count, string.Empty);

            for (int i = 0; i < _stringBuffer.Count; i++)
            {
                string s = _stringBuffer[i];
                _exportStream.StreamWriter.WriteLine(s);
            }
		}

        #region implementation
        /// <summary>
        /// Releases all resources used by an instance of the TextFilter class.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            DisposeStream();
        }

        /// <summary>
        /// Called at the start of a report.
        /// </summary>
        /// <param name="report">The report being rendered.</param>
        public override void StartReport(TalleRen report)
        {
            // The report font metrics must be set before GetAutoColCount runs, because it divides
            // by them.
            _ownerReport = report;
            _reportFontMetrics = _fontMetricsCache.GetFontMetrics((Font)_ownerReport.Font);
            if(_maxTextWidth > 0)
                _actualColumnCount = _maxTextWidth;
            else
                _actualColumnCount = GetAutoColCount();
        }

        /// <summary>
        /// Called at the end of a report.
        /// </summary>
        public override void EndReport()
        {
            // Closes the stream with the layout's overlay replacements and then releases it, so
            // nothing can be written after this.
            Layout layout = _ownerReport.GetLayout();
            _exportStream.Close(layout._overlayReplacements);

            DisposeStream();
        }

        /// <summary>
        /// Called at the beginning of a Section instance.
        /// </summary>
        /// <param name="section">The section being rendered.</param>
        /// <param name="x">X-coordinate of the section.</param>
        /// <param name="y">Y-coordinate of the section.</param>
        public override void StartSection(Section section, double x, double y)
        {
            // A section that starts while another is open is nested. The outer section's fields
            // are written out, using the space down to the new section's y as their height, then
            // the outer record is emptied and flagged.
            if(_sections.Count > 0)
            {
                SectionRec sr = _sections[_sections.Count-1];
                if(!sr.AfterSubReports)
                    ProcessSection(sr, y - sr.LeftTop.Y);
                sr.AfterSubReports = true;
                sr.Fields.Clear();
            }

            // Coordinates are rounded to integers to match the integer Rectangle bounds passed to
            // RenderField.
            SectionRec sr2 = new SectionRec { LeftTop = new Point(Utils.Round(x), Utils.Round(y)) };
            _sections.Add(sr2);
        }
        
        /// <summary>
        /// Called at the end of a Section instance.
        /// </summary>
        /// <param name="section">The section being rendered.</param>
        public override void EndSection(Section section)
        {
            // An EndSection with no open section is ignored; otherwise the innermost section is
            // written using its full render height and then popped.
            if(_sections.Count<=0)
                return;
            SectionRec sr = _sections[_sections.Count-1];
            ProcessSection(sr, section.RenderHeight);
            _sections.RemoveAt(_sections.Count-1);
		}
		
        /// <summary>
        /// Called on each field to be overriden with custom clasess.
        /// </summary>
        /// <param name="field">A Field object.</param>
        /// <param name="rc">The field's bounds.</param>
        /// <param name="text">The text to output.</param>		
        /// <param name="img">The image to output for picture fields or null.</param>		
        public override void RenderField(Field field, Rectangle rc, string text, Image img)
        {
            // Only non-empty, unrotated text is collected; the img argument is ignored, and fields
            // arriving outside any section are dropped.
            if(string.IsNullOrEmpty(text))
                return;
            if(!C1TextBase.AngleFC.EQ(field.TextAngle, 0f))
                return;
			if(_sections.Count<=0)
				return;
			
            FieldSectionRec fsr = new FieldSectionRec(field, rc, text, _fontMetricsCache.GetFontMetrics((Font)field.Font));
            _sections[_sections.Count-1].Fields.Add(fsr);
        }

		/// <summary>
		/// Checks whether to set a new page.
		/// </summary>
        /// <returns>True if the report is paged; otherwise, false.</returns>
        public override bool IsPaged()
        {
            return _paged;
        }           

		/// <summary>
		/// Sets a new page.
		/// </summary>
        public override void NewPage()
        {
            //Using ANSI form-feed
            _exportStream.StreamWriter.WriteLine('\f');
        }

		/// <summary>
		/// Determines whether this exporter needs image data.
		/// </summary>
        /// <returns>False.</returns>
        public override bool UsesImages()
        {
            // RenderField never uses image data, so none is requested.
            return false;
	    }

        #endregion

		/// <summary>
		/// Gets or sets whether to set a new page
        /// after each TalleRen section (<c>true</c>) or not (default <c>false</c>).
		/// </summary>
        public bool Paged
        {
            get { return _paged; }
            set { _paged = value; }
        }
		
        /// <summary>
        /// Gets or sets the maximum text size (in characters) of the resulting stream.
        /// TextFilter will automatically adjust this number unless it is 
        /// set to a value greater than zero.
        /// </summary>
        public int MaxTextWidth
        {
            get { return _maxTextWidth; }
            set { _maxTextWidth = value; }
        }

        /// <summary>
        /// Gets or sets the encoding applied to the output stream.
        /// </summary>
        public Encoding Encoding
        {
            // Delegates to the export stream, which EndReport and Dispose release, so this must be
            // set before either is called.
            get { return _exportStream.Encoding; }
            set { _exportStream.Encoding = value; }
        }
    }
}
