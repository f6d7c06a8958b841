/*
 * Lays out and draws a chart legend with one entry per series label; each entry is an image cell
 * m_imageWidth wide followed by its label text. After ResolveOrientation, Dock.Bottom selects the
 * horizontal path (rows of entries) and every other value selects the vertical path (columns of
 * entries). The measuring methods work out the grid and store it in shared fields: m_col and
 * m_colser for columns, m_row and m_rowser for rows, plus m_colw, m_rowh, m_hh and m_dx. Draw
 * reads those fields to place the entries, so measuring should run first; Draw measures m_rowh and
 * m_colw itself only when they are zero. Each measuring and drawing method clears m_seriesInfo
 * before calling GetSeriesInfo, which in this class returns that field, so entries appear only
 * when a derived type overrides it.
 */
using System.Drawing;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// LegendBase class. 
	/// This class encapsulates a set of properties that determine display of legends
	/// on 2D and 3D interfaces.
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(C1.Win.DorviRoBase.dorviRoTypeConverter))]
	public class baseChartLegend : baseChartRect
	{
        /// <summary>
        /// Number of columns in the vertical layout; starts at 1.
        /// </summary>
        protected internal int m_col = 1;
		protected internal IChartSeriesInfo m_seriesInfo;
		protected internal int m_imageWidth;
		/// <summary>
		/// The raw setting; ResolveOrientation maps it to the layout that is actually used.
		/// </summary>
		internal Dock orientation;
		protected internal int m_colw;
		/// <summary>
		/// Number of entries per column in the vertical layout.
		/// </summary>
		protected internal int m_colser;
		/// <summary>
		/// Height of the header area (base content plus one extra text line when Text is set),
		/// measured by GetContentHeightVert and used when splitting into columns.
		/// </summary>
		protected internal int m_hh;
		/// <summary>
		/// Height of one entry row; in the Dock.Right layout it instead holds the tallest column's
		/// total height.
		/// </summary>
		protected internal int m_rowh;
		protected internal int m_row = 1;
		/// <summary>
		/// Number of entries per row in the horizontal layout.
		/// </summary>
		protected internal int m_rowser;
		/// <summary>
		/// Extra width added by the style's borders and padding, stored by GetContentWidthHor and
		/// used when GetContentHeightHor splits entries into rows.
		/// </summary>
		protected internal int m_dx;
        protected internal C1.Util.Styles.AlignVertEnum m_alignvert = C1.Util.Styles.AlignVertEnum.Center;
		
		#region Constructors
		/// <summary>
		/// Creates a new object.
		/// </summary>
		/// <param name="c1Style">Parent style object.</param>
		/// <param name="ctrl">Parent object.</param>
		public baseChartLegend(baseChartStyle c1Style, iChartRect ctrl)
			: base(c1Style, ctrl)
		{
			// Text wrapping is turned off so each label is measured on a single line.
			if(c1Style != null)
			{
				m_ChartStyle.utilStyle().SetAttribute(
					C1.Util.Styles.StyleAttributesEnum.Wrap, false);
			}
			m_compass = CompassEnum.East;
			regionCode = 4;
			if(m_ChartStyle != null)
			{
				m_ChartStyle.setAsDefaultStyle(true);
			}
		}
		#endregion

		#region Interface
		protected virtual IChartSeriesInfo GetSeriesInfo()
		{
			return m_seriesInfo;
		}

		#region Overrides

		/// <summary>
		/// The order matters. On the horizontal path, height is measured first because
		/// GetContentHeightHor sets m_row, m_rowser and m_colw, which GetContentWidthHor reads. On
		/// the vertical path, width goes first because GetContentWidthVert sets m_col and m_colser,
		/// which GetContentHeightVert reads.
		/// </summary>
		protected override System.Drawing.Size GetContentSize(System.Drawing.Graphics g, Size sz)
		{
			Size csz = new Size(-1,-1);
			Dock o = ResolveOrientation();
			if (o == Dock.Bottom)
			{
				csz.Height = GetContentHeight(g, sz.Width);
				csz.Width = GetContentWidth(g, sz.Height);
			}
			else
			{
				csz.Width = GetContentWidth(g, sz.Height);
				csz.Height = GetContentHeight(g, sz.Width);
			}
			return csz;
		}
		protected override int GetContentWidth(System.Drawing.Graphics g, int height)
		{
			Dock o = ResolveOrientation();
			if (o == Dock.Bottom)
				return GetContentWidthHor(g, height);
			return GetContentWidthVert(g, height);
		}
		protected int GetContentWidthVert(System.Drawing.Graphics g, int height)
		{
			m_seriesInfo = null;
			int res = base.GetContentWidth (g, height);
			IChartSeriesInfo si = GetSeriesInfo();
			if(si != null)
			{
				if(si.Count > 0)
				{
					int newrow = 0;
					m_col = 1;
					// At this point m_col is 1, so this measures every entry in a single column.
					// It also refreshes m_hh and m_rowh, which the column split below relies on.
					int h = GetContentHeightVert (g, 100000);
					if(m_compass == CompassEnum.North || m_compass == CompassEnum.South)
						height = global::d.a(height);
					string[] labels = si.GetLabels();
					if(Orientation == Dock.Right)
					{
						m_col = 1;
						m_rowh = 0;
						h = 0;
						// Labels are packed into columns greedily by their own heights. For
						// example, heights of 20, 20 and 20 with a limit of 50 give running totals
						// of 20, 40, then 60; 60 is over the limit, so a second column starts with
						// 20.
						for(int i = 0; i < labels.Length; i++)
						{
							int r = m_ChartStyle.GetContentHeight(g, 10000, labels[i], null);
							h += r;
							if(h > height)
							{
								m_col++;
								h = r;
							}
							if(h > m_rowh)
								m_rowh = h;
						}
					}
					else
					{
						if(h > height)
						{
							if(height > m_hh)
								m_col = global::d.c(h - m_hh, height - m_hh) + 1;
							else
								m_col = si.Count;
							if(m_rowh != 0)
							{
								newrow = global::d.c(height - m_hh, m_rowh);
								if(newrow < 1)
									newrow = 1;
							}
						}
						m_colser = global::d.c(si.Count, m_col);
						if(newrow == 0)
							newrow = si.Count;
						// Keeps m_colser between 1 and newrow, and grows it, or adds a column once
						// newrow is reached, until m_colser * m_col covers si.Count.
						while(true)
						{
							if(m_colser > newrow)
								m_colser = newrow;
							if (m_colser < 1)
								m_colser = 1;
							if(m_colser * m_col >= si.Count)
								break;
							if(m_colser < newrow)
								m_colser++;
							else
							{
								m_col++;
								m_colser = global::d.c(si.Count, m_col);
							}
						}
						// A last column that would hold no entries is dropped.
						if(m_colser * (m_col - 1) >= si.Count)
							m_col--;
					}
					if(m_col > si.Count)
						m_col = si.Count;
					// The widest label plus the image cell; the call also sets m_imageWidth as a
					// side effect.
					int wl = MeasureMaxWidth(g, height, labels);
					m_colw = wl;
					if(m_col > 1)
						wl *= m_col;
					Rectangle r1 = new Rectangle(0,0, wl, height);
					r1 = m_ChartStyle.GetInnermostRect(r1);
					// Adds the style's border and padding. For example, wl = 100 with an innermost
					// width of 90 gives 110.
					wl += wl-r1.Width;
					// The result is whichever is larger: the base content width or the legend grid
					// width.
					if(wl > res)
						res = wl;
				}
			}
			return res;
		}
		protected virtual int GetContentWidthHor(System.Drawing.Graphics g, int height)
		{
			m_seriesInfo = null;
			int res = base.GetContentWidth (g, height);
			IChartSeriesInfo si = GetSeriesInfo();
			if(si != null)
			{
				if(si.Count > 0)
				{
					int wl;
					if(this.Orientation == Dock.Left)
					{
						// For Dock.Left, the widest row computed by GetContentHeightHor is used as
						// the width.
						wl = this.m_colw;
					}
					else
					{
						string[] labels = si.GetLabels();
						wl = MeasureMaxWidth(g, height, labels);
						m_colw = wl;
						// The width is the cell width times the entries per row; with a single
						// row, all labels sit side by side.
						if(m_row > 1)
							wl *= m_rowser;
						else
							wl *= labels.Length;
					}
					Rectangle r1 = new Rectangle(0,0, wl, height);
					r1 = m_ChartStyle.GetInnermostRect(r1);
					// Saved for GetContentHeightHor, which subtracts it from the available width
					// before working out entries per row.
					m_dx = wl-r1.Width;
					wl += wl-r1.Width;
					if(wl > res)
						res = wl;
				}
			}
			return res;
		}
		protected override int GetContentHeight(System.Drawing.Graphics g, int width)
		{
			Dock o = ResolveOrientation();
			if (o == Dock.Bottom)
			{
				return GetContentHeightHor(g, width);
			}
			return GetContentHeightVert(g, width);
		}
		protected virtual int GetContentHeightVert(System.Drawing.Graphics g, int width)
		{
			m_seriesInfo = null;
			int res = base.GetContentHeight(g, width);
			IChartSeriesInfo si = GetSeriesInfo();
			// Set here, and again below once the text line is included, so m_hh is the header
			// height even when there are no series.
			m_hh = res;
			if(si != null)
			{
				if(si.Count > 0)
				{
					if(Text != null && Text.Length > 0)
					{
						res += m_ChartStyle.GetContentHeight(g, width, "Ag", null);
					}
					m_hh = res;
					if(this.Orientation == Dock.Right)
						res += this.m_rowh;
					else
					{
						string[] labels = si.GetLabels();
						m_rowh = MeasureMaxHeight(g, width, labels);
						if(m_col > 1)
							res += m_rowh * m_colser;
						else
							res += m_rowh * labels.Length;
					}
				}
			}
			return res;
		}
		protected int GetContentHeightHor(System.Drawing.Graphics g, int width)
		{
			m_seriesInfo = null;
			int lastrow = 0;
			m_row = 1;
			m_rowser = 0;
			// The row state is reset just above so this call measures all entries in one row and
			// refreshes m_colw and m_dx.
			int w = GetContentWidthHor(g, 100000);
			if(m_compass == CompassEnum.East || m_compass == CompassEnum.West)
				width = global::d.a(width);
			int res = base.GetContentHeight (g, width);
			IChartSeriesInfo si = GetSeriesInfo();
			if(si != null)
			{
				if(si.Count > 0)
				{
					string[] labels = si.GetLabels();
					if(this.Orientation == Dock.Left)
					{
						m_row = 1;
						m_colw = 0;
						w = 0;
						m_imageWidth = GetImageWidth(g, 10000);
						// Rows are wrapped greedily by each label's width plus the image cell. For
						// example, widths of 60, 60 and 60 with a limit of 100 give 60, then 120,
						// which is over the limit, so a new row starts with 60.
						for(int i = 0; i < labels.Length; i++)
						{
							int r = m_ChartStyle.GetContentWidth(g, 10000, labels[i], null) +
								m_imageWidth;
							w += r;
							if(w > width)
							{
								m_row++;
								w = r;
							}
							if(w > m_colw)
								m_colw = w;
						}
					}
					else
					{
						// The width > 0 check leaves a zero or negative width as a single row.
						if(w > width && width > 0)
						{
							m_row = global::d.c(w, width) + 1;
							if(m_colw != 0)
							{
								lastrow = global::d.c(width - m_dx, m_colw);
								if(lastrow < 1)
									lastrow = 1;
							}
						}
						this.m_rowser = global::d.c(si.Count, m_row);
						if(lastrow == 0)
							lastrow = si.Count;
						// Mirrors the column loop in GetContentWidthVert: keeps m_rowser within 1
						// and lastrow, and grows it or adds rows until every entry fits.
						while(true)
						{
							if(this.m_rowser > lastrow)
								this.m_rowser = lastrow;
							if(this.m_rowser < 1)
								this.m_rowser = 1;
							if(this.m_rowser * this.m_row >= si.Count)
								break;
							if(this.m_rowser < lastrow)
								this.m_rowser++;
							else
							{
								this.m_row++;
								this.m_rowser = global::d.c(si.Count, m_row);
							}
						}
						// Drops a trailing row that would hold no entries.
						if(this.m_rowser * (this.m_row - 1) >= si.Count)
							this.m_row--;
					}
					if(this.m_row > si.Count)
						this.m_row = si.Count;
					// The height of one text line, measured on the sample string "Ag"; it is added
					// only when Text is set.
					int lh = m_ChartStyle.GetContentHeight(g, width, "Ag", null);
					if(Text != null && Text.Length > 0)
					{
						res += lh;
					}
					m_rowh = MeasureMaxHeight(g, width, labels);
					m_rowh = AdjustRowHeight(m_rowh);
					// Total height is the header plus the number of rows times the adjusted row
					// height.
					res += m_row * m_rowh;
				}
			}
			return res;
		}
		/// <summary>
		/// A hook for derived types to change the row height; here it returns the value unchanged.
		/// </summary>
		protected virtual int AdjustRowHeight(int rh)
		{
			return rh;
		}
		protected virtual int GetImageWidth(System.Drawing.Graphics g, int height)
		{
			// The image cell is as wide as five digit zeros in the style's font.
			return m_ChartStyle.GetContentWidth(g, height, "00000", null);
		}

		/// <summary>
		/// Draws chart legend image.
		/// </summary>
		/// <param name="g">Graphics device.</param>
		/// <param name="r">Rectangle.</param>
		/// <param name="s">String.</param>
		/// <param name="si">Series index.</param>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public virtual void DrawLegendImage(System.Drawing.Graphics g, System.Drawing.Rectangle r, string s, int si)
		{
		}
		#endregion
		#endregion
		#region Interface

		/// <summary>
		/// Draws a content of chart element.
		/// </summary>
		/// <param name="g">Graphics object.</param>
		/// <param name="r">Rectangle.</param>
		[System.ComponentModel.Browsable(false), System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			Dock o = ResolveOrientation();
			if (o == Dock.Bottom)
			{
				DrawHor(g, r);
			}
			else
			{
				DrawVert(g, r);
			}
		}
		/// <summary>
		/// Draws the entries down columns that are m_colw wide, with the image cell to the left of
		/// each label.
		/// </summary>
		protected void DrawVert(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			m_seriesInfo =  null;
			if(m_visible)
			{
				Rectangle rt = (new Rectangle(m_location, m_size));
				if(rt.IntersectsWith(r))
				{
					m_ChartStyle.Draw(g, rt, m_text, m_ChartStyle.Image);
					IChartSeriesInfo si = GetSeriesInfo();
					if(si != null)
					{
						if(si.Count > 0)
						{
							// Falls back to measuring when Draw runs before the sizes were
							// computed.
							if(m_rowh == 0 || m_colw == 0)
							{
								string[] labels = si.GetLabels();
								if(m_rowh == 0)
								{
									m_rowh = MeasureMaxHeight(g, rt.Width, labels);
									m_rowh = AdjustRowHeight(m_rowh);
								}
								if(m_colw == 0)
									m_colw = MeasureMaxWidth(g, rt.Height, labels);
							}
							// rtt keeps the inner area, whose bottom edge is the wrap limit for
							// the Dock.Right layout.
							rt = m_ChartStyle.GetInnermostRect(rt);
							Rectangle rtt = rt;
							int h = m_ChartStyle.GetContentHeight(g, rt.Width, this.m_text, null);
							if(Text != null && Text.Length > 0)
							{
								h += m_ChartStyle.GetContentHeight(g, rt.Width, "Ag", null);
							}
							rt.Y += h;
							// With a fixed size, the entries per column are recomputed from the
							// height left under the header; IsContinious reserves one fewer slot.
							if(SizeDefault.Width > 0 && SizeDefault.Height > 0)
							{
								int hh = rt.Height - h;
								string[] labels = si.GetLabels();
								m_rowh = MeasureMaxHeight(g, rt.Width, labels);
								m_rowh = AdjustRowHeight(m_rowh);
								this.m_colser = global::d.c(hh, m_rowh);
								if(IsContinious)
									this.m_colser--;
								if(this.m_colser < 1)
									this.m_colser = 1;
								m_colw = MeasureMaxWidth(g, rt.Height, labels);
							}
							rt.Height = m_rowh;
							Rectangle r1 = rt;
							r1.Width = m_imageWidth;
							rt.X += m_imageWidth;
							rt.Width -= m_imageWidth;
							// The change-ignore flag and the two alignments changed just below are
							// saved here and restored after the loop.
							bool ignch = this.m_ignoreChanges;
							this.m_ignoreChanges = true;
							var ch = m_ChartStyle.HorizontalAlignment;
							m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
							var cv = m_ChartStyle.VerticalAlignment;
							m_ChartStyle.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center;
							// Only the text before a '\0' is shown; the full string goes to
							// DrawEntryLabel and DrawLegendImage.
							string[] ls = si.GetLabelsUnique();
							Rectangle rtx = rt;
							int c1 = 0;
							int k = 0;
							foreach(string st in ls)
							{
								string ss = st;
								int cz = st.IndexOf('\0');
								if(cz >= 0)
									ss = st.Substring(0, cz);
								if(this.Orientation == Dock.Right)
								{
									// In the Dock.Right layout each label uses its own height, and
									// a new column starts when the next label would pass the inner
									// bottom.
									m_rowh = m_ChartStyle.GetContentHeight(g, this.m_size.Width, ss, null);
									if(rt.Top + m_rowh > rtt.Bottom)
									{
										rtx.X += m_colw;
										rt = rtx;
										r1.X += m_colw;
										c1 = 0;
									}
									rt.Height = m_rowh;
								}
								else
									if (c1 >= this.m_colser && this.m_colser != 0)
									{
										rtx.X += m_colw;
										rt = rtx;
										r1.X += m_colw;
										c1 = 0;
									}
									DrawEntryLabel (g, rt, ss, st);
                                    h = this.m_ChartStyle.GetContentHeight(g, rt.Width, ss, null); 
                                    r1.Y = rt.Y;
									r1.Height = m_rowh;
									DrawLegendImage (g, r1, st, k);
									rt.Y += m_rowh;
									// The entry's hit rectangle is clipped at _right before it is
									// stored for series k.
									Rectangle rtss = new Rectangle(r1.X, r1.Y, m_colw, m_rowh);
									if(rtss.Right > this._right)
										rtss.Width -= rtss.Right - this._right;
								si.SetSeriesRect(k, rtss);
									k++;
									c1++;
								}
								m_ChartStyle.HorizontalAlignment = ch;
								m_ChartStyle.VerticalAlignment = cv;
								this.m_ignoreChanges = ignch;
								// The series info stays stored after drawing.
								m_seriesInfo = si;
							}
						}
					}
				}
		}
		/// <summary>
		/// Draws the entries left to right in rows m_rowh high, wrapping to the next row as needed.
		/// </summary>
		protected void DrawHor(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			m_seriesInfo =  null;
			if(m_visible)
			{
				Rectangle rt = (new Rectangle(m_location, m_size));
				if(rt.IntersectsWith(r))
				{
					m_ChartStyle.Draw(g, rt, m_text, null);
					IChartSeriesInfo si = GetSeriesInfo();
					if(si != null)
					{
						if(si.Count > 0)
						{
							if(m_rowh == 0 || m_colw == 0)
							{
								string[] labels = si.GetLabels();
								if(m_rowh == 0)
								{
									m_rowh = MeasureMaxHeight(g, rt.Width, labels);
									m_rowh = AdjustRowHeight(m_rowh);
								}
								if(m_colw == 0)
									m_colw = MeasureMaxWidth(g, rt.Height, labels);
							}
							rt = m_ChartStyle.GetInnermostRect(rt);

							Rectangle rtt = rt;
							int h = m_ChartStyle.GetContentHeight(g, rt.Width, this.m_text, null);
							if(Text != null && Text.Length > 0)
							{
								h += m_ChartStyle.GetContentHeight(g, rt.Width, "Ag", null);
							}
							rt.Y += h;
							// With a fixed size, the entries per row come from the inner width
							// divided by the cell width; IsContinious reserves one fewer slot.
							if(SizeDefault.Width > 0 && SizeDefault.Height > 0)
							{
								string[] labels = si.GetLabels();
								int ww = rt.Width;
								m_colw = MeasureMaxWidth(g, rt.Height, labels);
								m_rowser = global::d.c(ww, m_colw);
								if(IsContinious)
									m_rowser--;
								if(m_rowser < 1)
									m_rowser = 1;
								m_rowh = MeasureMaxHeight(g, rt.Width, labels);
								m_rowh = AdjustRowHeight(m_rowh);
							}
							rt.Height = m_rowh;
							Rectangle r1 = rt;
							r1.Width = m_imageWidth;
							rt.X += m_imageWidth;
							rt.Width -= m_imageWidth;
							bool ignch = this.m_ignoreChanges;
							this.m_ignoreChanges = true;
							var ch = m_ChartStyle.HorizontalAlignment;
							m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
							var cv = m_ChartStyle.VerticalAlignment;
							m_ChartStyle.VerticalAlignment = m_alignvert;
							string[] ls = si.GetLabelsUnique();
							int k = 0;
							int c1 = 0;
							Rectangle rtx = rt;
							int cw = 0;
							foreach(string st in ls)
							{
								string ss = st;
								int cz = st.IndexOf('\0');
								if(cz >= 0)
									ss = st.Substring(0, cz);
								if(this.Orientation == Dock.Left)
								{
									// In the Dock.Left layout each cell is as wide as its own
									// label plus the image, and the entry wraps to a new row when
									// it would pass the inner right edge.
									this.m_colw = this.m_imageWidth +  m_ChartStyle.GetContentWidth(g, this.m_size.Height, ss, null);
									if(rt.Left + m_colw - this.m_imageWidth > rtt.Right)
									{
										rtx.Y += m_rowh;
										rt = rtx;
										r1.Y += m_rowh;
										cw = 0;
									}
								}
								else
									if (cw >= this.m_rowser && this.m_rowser != 0)
									{
										rtx.Y += m_rowh;
										rt = rtx;
										r1.Y += m_rowh;
										cw = 0;
									}
								DrawEntryLabel (g, rt, ss, st);
								h = m_ChartStyle.GetContentHeight(g, rt.Width, ss, null);
								r1.Y = rt.Y;
								// The image cell sits directly left of the label.
								r1.X = rt.X - r1.Width;
								r1.Height = m_rowh;
								DrawLegendImage (g, r1, st, c1);
								rt.X += m_colw;
								rt.Width -= m_colw;
								// The stored rectangle is as tall as the label's own text, not the
								// full row.
								si.SetSeriesRect (c1, new Rectangle(r1.X, r1.Y, m_colw, h));
								c1++;
								cw++;
							}
							m_ChartStyle.HorizontalAlignment = ch;
							m_ChartStyle.VerticalAlignment = cv;
							this.m_ignoreChanges = ignch;
							m_seriesInfo = si;
						}
					}
				}
			}

		}
		#endregion
		#region Properties


		/// <summary>
		/// Gets or sets orientation of legend.
		/// </summary>
		[System.Xml.Serialization.XmlAttribute,
		System.ComponentModel.DefaultValue(Dock.None)]		
		internal Dock Orientation
		{
			get { return orientation; }
		    set
			{
				orientation = value;
				NotifyChanges();
			}
		}
		#endregion
		#region Implementation
		/// <summary>
		/// None maps to Top for East or West placement and to Bottom otherwise. Left maps to
		/// Bottom, the horizontal path with greedy wrapping, and Right maps to Top, the vertical
		/// path with greedy wrapping. Only Bottom selects the horizontal path.
		/// </summary>
		internal Dock ResolveOrientation()
		{
			if (this.Orientation == Dock.None)
			{
				if(Compass == CompassEnum.East || Compass == CompassEnum.West)
					return Dock.Top;
				return Dock.Bottom;
			}
			else
				if(Orientation == Dock.Left)
				return Dock.Bottom;
			else
				if(this.Orientation == Dock.Right)
				return Dock.Top;
			return Orientation;
		}
		internal void CopyLegendFrom(baseChartLegend legend)
		{
			base.CopyFrom(legend);
			// Sets the field directly, so NotifyChanges is not called, unlike the Orientation
			// setter.
			orientation = legend.orientation;
		}
		internal int MeasureMaxWidth(System.Drawing.Graphics g, int height, string[] ls)
		{
			int result = 0;
			foreach(string st in ls)
			{
				int wh = m_ChartStyle.GetContentWidth(g, height, st, null);
				if(wh > result) result = wh;
			}
			// A side effect: callers rely on m_imageWidth being refreshed here.
			m_imageWidth = GetImageWidth(g, height);
			return result + m_imageWidth;
		}
		internal int MeasureMaxHeight(System.Drawing.Graphics g, int height, string[] ls)
		{
			int result = 0;
			foreach(string st in ls)
			{
				int wh = m_ChartStyle.GetContentHeight(g, height, st, null);
				if(wh > result) result = wh;
			}
			return result;
		}
		/// <summary>
		/// True only when both default coordinates are zero or greater.
		/// </summary>
		internal bool HasValidLocation()
		{
			return LocationDefault.X >= 0 && LocationDefault.Y >= 0;
		}
		/// <summary>
		/// False here; when true, the fixed-size layouts reserve one fewer entry per column or row.
		/// </summary>
		protected virtual bool IsContinious {get {return false;}}
		protected virtual void DrawEntryLabel(System.Drawing.Graphics g,
			System.Drawing.Rectangle r,
			string s,
			string su)
		{
			// Only the display text is drawn; the full string su goes unused in this class.
			m_ChartStyle.DrawContent(g, r, s, null);
		}
		#endregion
	}
}
