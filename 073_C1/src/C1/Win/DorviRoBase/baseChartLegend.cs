/*
 * Measures and draws a chart legend that lists one entry per series, each an image cell followed
 * by its label, laid out in columns (vertical) or in rows (horizontal). GetContentSize and Draw
 * both resolve the layout through EffectiveOrientation and then use the vertical or horizontal
 * pair of width and height measurers. These share their results through the m_ fields: column and
 * row counts, entries per column or row, row height, column width, header height and image width.
 * Measuring must run in the order GetContentSize uses, because each pair's second call reads
 * counts that the first one stored. Draw reuses those fields to place the entries and reports each
 * entry's bounds back through SetSeriesRect.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Xml;
using System.ComponentModel;
using C1.Util.Compatibility;

namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Legend region of the chart. The series it lists come from GetSeriesInfo, which subclasses
	/// may override, and each entry's marker is drawn by the overridable DrawLegendImage, which
	/// does nothing here.
	/// </summary>
	[TypeConverter(typeof(dorviRoTypeConverter))]
	public class baseChartLegend : baseChartRect
	{
		/// <summary>
		/// Series source read by the base GetSeriesInfo. Every measure and draw method clears it
		/// first, and the draw methods store the series they used back into it once all entries are
		/// placed.
		/// </summary>
		protected internal IChartSeriesInfo m_seriesInfo;

		/// <summary>
		/// Raw orientation setting. Layout decisions use EffectiveOrientation, but the wrapped
		/// variants are still tested against this field directly.
		/// </summary>
		internal BaseLegendOrientation orientation;

		/// <summary>
		/// Number of entry columns in vertical layout, set by GetContentWidthVert.
		/// </summary>
		protected internal int m_col = 1;
		/// <summary>
		/// Vertical alignment applied to labels while DrawHor runs; DrawVert always centers labels
		/// vertically.
		/// </summary>
		protected internal global::C1.Util.Styles.AlignVertEnum m_alignvert = global::C1.Util.Styles.AlignVertEnum.Center;

		/// <summary>
		/// Column width: the widest label plus m_imageWidth, or, in HorizontalWrapped layout, the
		/// widest row.
		/// </summary>
		protected internal int m_colw;
		/// <summary>
		/// Entries per column in vertical layout; DrawVert makes no column breaks while it is 0.
		/// </summary>
		protected internal int m_colser;
		/// <summary>
		/// Height of the header above the entries: the base content height plus one text line when
		/// Text is set.
		/// </summary>
		protected internal int m_hh;
		/// <summary>
		/// Width of the image cell to the left of each label, refreshed as a side effect of
		/// GetMaxLabelWidth.
		/// </summary>
		protected internal int m_imageWidth;
		/// <summary>
		/// Number of entry rows in horizontal layout, set by GetContentHeightHor.
		/// </summary>
		protected internal int m_row = 1;
		/// <summary>
		/// Row height, normally the tallest label; in VerticalWrapped layout it is the tallest
		/// column.
		/// </summary>
		protected internal int m_rowh;
		/// <summary>
		/// Entries per row in horizontal layout; DrawHor makes no row breaks while it is 0.
		/// </summary>
		protected internal int m_rowser;
		/// <summary>
		/// Width that the style's innermost rectangle takes off the horizontal content width.
		/// GetContentWidthHor stores it, and GetContentHeightHor subtracts it from the available
		/// width when counting entries per row.
		/// </summary>
		protected internal int m_dx;

		public baseChartLegend(baseChartStyle c1Style, iChartRect ctrl)
			: base(c1Style, ctrl)
	    {
		    // Turns the style's Wrap attribute off; this is skipped when no style is passed.
		    if (c1Style != null)
		    {
			    m_ChartStyle.utilStyle().SetAttribute(global::C1.Util.Styles.StyleAttributesEnum.Wrap, false);
		    }
		    // Legends dock on the east side by default, which EffectiveOrientation maps to
		    // vertical layout under Auto.
		    m_compass = CompassEnum.East;
		    RegionCode = 4;
		    if (m_ChartStyle != null)
		    {
			    m_ChartStyle.setAsDefaultStyle(true);
		    }
	    }

		/// <summary>
		/// Reduces the setting to Horizontal or Vertical. Auto follows the docking side (East or
		/// West gives Vertical, any other side gives Horizontal), and each wrapped variant maps to
		/// its plain direction.
		/// </summary>
		internal BaseLegendOrientation EffectiveOrientation()
		{
			if (this.orientation == BaseLegendOrientation.Auto)
			{
				if (this.Compass == CompassEnum.East || this.Compass == CompassEnum.West)
				{
					return BaseLegendOrientation.Vertical;
				}
				return BaseLegendOrientation.Horizontal;
			}
			else if (this.orientation == BaseLegendOrientation.HorizontalWrapped)
			{
				return BaseLegendOrientation.Horizontal;
			}
			else if (this.orientation == BaseLegendOrientation.VerticalWrapped)
			{
				return BaseLegendOrientation.Vertical;
			}
			return this.orientation;
		}

		/// <summary>
		/// Supplies the series to list. This base version returns m_seriesInfo, which each calling
		/// method has just cleared.
		/// </summary>
		protected virtual IChartSeriesInfo GetSeriesInfo()
		{
			return this.m_seriesInfo;
		}
		
		/// <summary>
		/// Horizontal layout measures height first because GetContentHeightHor sets m_row, m_rowser
		/// and m_colw, which GetContentWidthHor reads. Vertical layout measures width first because
		/// GetContentWidthVert sets m_col and m_colser, which GetContentHeightVert reads.
		/// </summary>
		protected override Size GetContentSize(Graphics g, Size sz)
		{
			Size size = new Size(-1, -1);
			BaseLegendOrientation lvert = this.EffectiveOrientation();
			if (lvert == BaseLegendOrientation.Horizontal)
			{
				size.Height = GetContentHeight(g, sz.Width);
				size.Width = GetContentWidth(g, sz.Height);
			}
			else
			{
				size.Width = GetContentWidth(g, sz.Height);
				size.Height = GetContentHeight(g, sz.Width);
			}
			return size;
		}

		/// <summary>
		/// Dispatches on the effective orientation. When called alone, its horizontal branch relies
		/// on m_row, m_rowser and m_colw left over from the last height pass.
		/// </summary>
		protected override int GetContentWidth(Graphics g, int height)
	    {
			BaseLegendOrientation lvert = this.EffectiveOrientation();
		    if (lvert == BaseLegendOrientation.Horizontal)
		    {
				return this.GetContentWidthHor(g, height);
		    }
			return this.GetContentWidthVert(g, height);
	    }

	    /// <summary>
	    /// Decides how many columns the vertical legend needs to fit the given height. It returns
	    /// the wider of the base content width and that many columns of widest label plus image,
	    /// with the style's inset added.
	    /// </summary>
	    protected int GetContentWidthVert(Graphics g, int height)
	    {
		    this.m_seriesInfo = null;
		    int num = base.GetContentWidth(g, height);
		    IChartSeriesInfo seriesInfo = this.GetSeriesInfo();
		    if (seriesInfo != null && seriesInfo.Count > 0)
		    {
			    int num2 = 0;
			    this.m_col = 1;
				// Measures all entries stacked in one column, since m_col was just set to 1. The
				// call also sets m_hh and, outside VerticalWrapped, m_rowh.
				int height_c = GetContentHeightVert(g, 100000);		// adding label wrapping..
			    if (this.m_compass == CompassEnum.North || this.m_compass == CompassEnum.South)
			    {
				    height = RoundingHelper.a(height);
			    }
			    string[] array = seriesInfo.GetLabels();
			    // Wrapped columns break at the first label that would push the running height past
			    // the available height, and that label starts the next column. For height 50 and
			    // labels 20, 20 and 20 high, the sums run 20, 40, then 60 > 50, so m_col becomes 2
			    // and m_rowh becomes the tallest column, 40.
			    if (this.orientation == BaseLegendOrientation.VerticalWrapped)
			    {
				    this.m_col = 1;
				    this.m_rowh = 0;
				    height_c = 0;
				    for (int i = 0; i < array.Length; i++)
				    {
					    int num3 = this.m_ChartStyle.GetContentHeight(g, 10000, array[i], null);
					    height_c += num3;
					    if (height_c > height)
					    {
						    this.m_col++;
						    height_c = num3;
					    }
					    if (height_c > this.m_rowh)
					    {
						    this.m_rowh = height_c;
					    }
				    }
			    }
			    else
			    {
				    // The single column does not fit. The column count comes from the space left
				    // under the header, or becomes one column per series when the header alone
				    // fills the height; num2 then caps how many rows fit under the header, never
				    // below 1.
				    if (height_c > height)
				    {
					    if (height > this.m_hh)
					    {
						    this.m_col = RoundingHelper.c(height_c - this.m_hh, height - this.m_hh) + 1;
					    }
					    else
					    {
						    this.m_col = seriesInfo.Count;
					    }
					    if (this.m_rowh != 0)
					    {
						    num2 = RoundingHelper.c(height - this.m_hh, this.m_rowh);
						    if (num2 < 1)
						    {
							    num2 = 1;
						    }
					    }
				    }
				    this.m_colser = RoundingHelper.c(seriesInfo.Count, this.m_col);
				    // With no measured cap, a column may hold every series.
				    if (num2 == 0)
				    {
					    num2 = seriesInfo.Count;
				    }
				    // Grows entries per column up to the num2 cap and adds a column only once the
				    // cap is reached, until columns times entries covers every series. For 5
				    // series in 2 columns with a cap of 4, a start of 2 entries gives 2×2 = 4 < 5,
				    // so it rises to 3 and stops at 3×2 = 6.
				    while (true)
				    {
					    if (this.m_colser > num2)
					    {
						    this.m_colser = num2;
					    }
					    if (this.m_colser < 1)
					    {
						    this.m_colser = 1;
					    }
					    if (this.m_colser * this.m_col >= seriesInfo.Count)
					    {
						    break;
					    }
					    if (this.m_colser < num2)
					    {
						    this.m_colser++;
					    }
					    else
					    {
						    this.m_col++;
						    this.m_colser = RoundingHelper.c(seriesInfo.Count, this.m_col);
					    }
				    }
				    // Drops a trailing column that would receive no entries. For example, with 6
				    // series and 3 entries per column, m_col of 3 gives 3×2 = 6, so it drops to 2.
				    if (this.m_colser * (this.m_col - 1) >= seriesInfo.Count)
				    {
					    this.m_col--;
				    }
			    }
			    // More columns than series would leave empty columns, so the count is capped by
			    // the series count.
			    if (this.m_col > seriesInfo.Count)
			    {
				    this.m_col = seriesInfo.Count;
			    }
			    int num4 = this.GetMaxLabelWidth(g, height, array);
			    this.m_colw = num4;
			    if (this.m_col > 1)
			    {
				    num4 *= this.m_col;
			    }
			    // Comparing a rectangle of the raw width with the style's innermost rectangle
			    // gives the inset the style takes off, and adding it back yields the outer width.
			    // For 100 of entries and an innermost width of 90, the result is 110.
			    Rectangle rect = new Rectangle(0, 0, num4, height);
			    rect = this.m_ChartStyle.GetInnermostRect(rect);
			    num4 +=	(num4 - rect.Width);
			    if (num4 > num)
			    {
				    num = num4;
			    }
		    }
		    return num;
	    }

	    /// <summary>
	    /// Returns the wider of the base content width and the row of entries. In HorizontalWrapped
	    /// layout the row is the widest one recorded in m_colw; otherwise it is the widest label
	    /// plus image, times entries per row, or times all labels for a single row. The style's
	    /// inset is added and kept in m_dx.
	    /// </summary>
	    protected virtual int GetContentWidthHor(Graphics g, int height)
	    {
		    this.m_seriesInfo = null;
		    int num = base.GetContentWidth(g, height);
		    IChartSeriesInfo seriesInfo = this.GetSeriesInfo();
		    if (seriesInfo != null && seriesInfo.Count > 0)
		    {
			    int num2;
			    if (this.orientation == BaseLegendOrientation.HorizontalWrapped)
			    {
				    num2 = this.m_colw;
			    }
			    else
			    {
				    string[] array = seriesInfo.GetLabels();
				    num2 = this.GetMaxLabelWidth(g, height, array);
				    this.m_colw = num2;
				    if (this.m_row > 1)
				    {
					    num2 *= this.m_rowser;
				    }
				    else
				    {
					    num2 *= array.Length;
				    }
			    }
			    Rectangle rect = new Rectangle(0, 0, num2, height);
			    rect = this.m_ChartStyle.GetInnermostRect(rect);
			    this.m_dx = (num2 - rect.Width);
			    num2 += (num2 - rect.Width);
			    if (num2 > num)
			    {
				    num = num2;
			    }
		    }
		    return num;
	    }

	    /// <summary>
	    /// Dispatches on the effective orientation; its vertical branch relies on m_col and
	    /// m_colser from the width pass.
	    /// </summary>
	    protected override int GetContentHeight(Graphics g, int width)
	    {
			BaseLegendOrientation lvert = this.EffectiveOrientation();
		    if (lvert == BaseLegendOrientation.Horizontal)
		    {
				return this.GetContentHeightHor(g, width);
		    }
			return this.GetContentHeightVert(g, width);
	    }

	    /// <summary>
	    /// Returns the header height plus the entries. In VerticalWrapped layout the entries take
	    /// the tallest column from the width pass; otherwise they take the tallest label times
	    /// entries per column, or times all labels for a single column. m_hh is set before the
	    /// series check, so the header height is known even with no series.
	    /// </summary>
	    protected virtual int GetContentHeightVert(Graphics g, int width)
	    {
		    this.m_seriesInfo = null;
		    int num = base.GetContentHeight(g, width);
		    IChartSeriesInfo seriesInfo = this.GetSeriesInfo();
		    this.m_hh = num;
		    if (seriesInfo != null && seriesInfo.Count > 0)
		    {
			    // A non-empty title adds one line of text height, measured from a sample string.
			    if (this.Text != null && this.Text.Length > 0)
			    {
				    num += this.m_ChartStyle.GetContentHeight(g, width, "Ag", null);
			    }
			    this.m_hh = num;
			    if (this.orientation == BaseLegendOrientation.VerticalWrapped)
			    {
				    num += this.m_rowh;
			    }
			    else
			    {
				    string[] array = seriesInfo.GetLabels();
					this.m_rowh = this.GetMaxLabelHeight(g, width, array);
				    if (this.m_col > 1)
				    {
					    num += this.m_rowh * this.m_colser;
				    }
				    else
				    {
					    num += this.m_rowh * array.Length;
				    }
			    }
		    }
		    return num;
	    }

	    /// <summary>
	    /// Decides how many rows the horizontal legend needs within the given width. It returns the
	    /// header height plus rows times the adjusted row height, and resets m_row and m_rowser
	    /// first so that the probe below measures all entries side by side.
	    /// </summary>
	    protected int GetContentHeightHor(Graphics g, int width)
	    {
		    this.m_seriesInfo = null;
		    int num = 0;
		    this.m_row = 1;
		    this.m_rowser = 0;
			// Width of all entries in one row; the call also refreshes m_dx and, outside
			// HorizontalWrapped, m_colw.
			int width_c = GetContentWidthHor(g, 100000);		// adding label wrapping..
		    if (this.m_compass == CompassEnum.East || this.m_compass == CompassEnum.West)
		    {
			    width = RoundingHelper.a(width);
		    }
		    int num2 = base.GetContentHeight(g, width);
		    IChartSeriesInfo seriesInfo = this.GetSeriesInfo();
		    if (seriesInfo != null && seriesInfo.Count > 0)
		    {
			    string[] array = seriesInfo.GetLabels();
				// Wrapped rows break at the first entry (label plus image cell) that would push
				// the running width past the available width. For width 100 and entries 40 wide,
				// the sums run 40, 80, then 120 > 100, so m_row becomes 2 and m_colw becomes the
				// widest row, 80.
				if (this.orientation == BaseLegendOrientation.HorizontalWrapped)
				{
					this.m_row = 1;
					this.m_colw = 0;
					width_c = 0;
					m_imageWidth = GetImageWidth(g, 10000);
					for (int i = 0; i < array.Length; i++)
					{
						int num3 = m_ChartStyle.GetContentWidth(g, 10000, array[i], null) + m_imageWidth;
						width_c += num3;
						if (width_c > width)
						{
							this.m_row++;
							width_c = num3;
						}
						if (width_c > this.m_colw)
						{
							this.m_colw = width_c;
						}
					}
				}
				else
				{
					// When one row is too wide and a width is known, the row count grows with the
					// overflow. num caps entries per row at what fits after the style's inset,
					// never below 1. The loop below then balances entries per row against rows,
					// just as the vertical pass does for columns.
					if (width_c > width && width > 0)
					{
						this.m_row = RoundingHelper.c(width_c, width) + 1;
						if (this.m_colw != 0)
						{
							num = RoundingHelper.c(width - m_dx, this.m_colw);
							if (num < 1)
							{
								num = 1;
							}
						}
					}
					this.m_rowser = RoundingHelper.c(seriesInfo.Count, this.m_row);
					if (num == 0)
					{
						num = seriesInfo.Count;
					}
					while (true)
					{
						if (this.m_rowser > num)
						{
							this.m_rowser = num;
						}
						if (this.m_rowser < 1)
						{
							this.m_rowser = 1;
						}
						if (this.m_rowser * this.m_row >= seriesInfo.Count)
						{
							break;
						}
						if (this.m_rowser < num)
						{
							this.m_rowser++;
						}
						else
						{
							this.m_row++;
							this.m_rowser = RoundingHelper.c(seriesInfo.Count, this.m_row);
						}
					}
					// Drops a trailing row that would have no entries.
					if (this.m_rowser * (this.m_row - 1) >= seriesInfo.Count)
					{
						this.m_row--;
					}
				}
			    // More rows than series would leave empty rows, so the row count is capped by the
			    // series count.
			    if (this.m_row > seriesInfo.Count)
			    {
				    this.m_row = seriesInfo.Count;
			    }
			    // Height of one sample text line, added only when a title is shown.
			    int num4 = this.m_ChartStyle.GetContentHeight(g, width, "Ag", null);
			    if (this.Text != null && this.Text.Length > 0)
			    {
				    num2 += num4;
			    }
			    this.m_rowh = this.GetMaxLabelHeight(g, width, array);
			    // Subclasses may change the row height here; the total is the header plus every
			    // row at that height.
			    this.m_rowh = this.AdjustRowHeight(this.m_rowh);
			    num2 += this.m_row * this.m_rowh;
		    }
		    return num2;
	    }

	    /// <summary>
	    /// Hook for subclasses to change the per-entry row height; the base returns it unchanged.
	    /// </summary>
	    protected virtual int AdjustRowHeight(int rh)
	    {
		    return rh;
	    }

		/// <summary>
		/// Tallest of the labels measured at the given width; an empty array gives 0.
		/// </summary>
		internal int GetMaxLabelHeight(Graphics g, int width, string[] labels)
	    {
			int rowh = 0;
			int num;
			foreach (string text in labels)
			{
				num = this.m_ChartStyle.GetContentHeight(g, width, text, null);
				if (num > rowh)
				{
					rowh = num;
				}
			}
			return rowh;
		}

		/// <summary>
		/// Widest label at the given height plus the image cell width. It also stores that image
		/// width in m_imageWidth, which the draw methods use to split each entry into image and
		/// label. An empty array yields just the image width.
		/// </summary>
		internal int GetMaxLabelWidth(Graphics g, int height, string[] labels)
		{
			int colw = 0;
			int num;
			foreach (string text in labels)
			{
				num = this.m_ChartStyle.GetContentWidth(g, height, text, null);
				if (num > colw)
				{
					colw = num;
				}
			}
			m_imageWidth = GetImageWidth(g, height);
			return colw + m_imageWidth;
		}

		/// <summary>
		/// The default image cell is as wide as five digits measured in the legend style;
		/// subclasses may size it differently.
		/// </summary>
		protected virtual int GetImageWidth(Graphics g, int height)
		{
			return this.m_ChartStyle.GetContentWidth(g, height, "00000", null);
		}

	    /// <summary>
	    /// Hook that draws the marker for series index si in cell r; the base draws nothing.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
	    public virtual void DrawLegendImage(Graphics g, Rectangle r, string s, int si)
	    {
	    }

	    /// <summary>
	    /// Draws the legend through the layout that matches EffectiveOrientation.
	    /// </summary>
	    [EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
	    public override void Draw(Graphics g, Rectangle r)
	    {
		    BaseLegendOrientation lvert = this.EffectiveOrientation();
		    if (lvert == BaseLegendOrientation.Horizontal)
		    {
			    this.DrawHor(g, r);
			    return;
		    }
			this.DrawVert(g, r);
	    }

	    /// <summary>
	    /// Draws the vertical legend. The style's background and title fill the whole box, then
	    /// entries run down each column from just below the title. Drawing moves to the next column
	    /// after m_colser entries or, in VerticalWrapped layout, when the next label would pass the
	    /// inner bottom edge.
	    /// </summary>
	    protected void DrawVert(Graphics g, Rectangle r)
	    {
		    m_seriesInfo = null;
		    if (this.m_visible)
		    {
			    Rectangle rectangle = new Rectangle(this.m_location, this.m_size);
			    // Nothing is drawn unless the legend is visible and its box meets the area being
			    // painted.
			    if (rectangle.IntersectsWith(r))
			    {
				    m_ChartStyle.Draw( g, rectangle, m_text, m_ChartStyle.Image);
				    IChartSeriesInfo seriesInfo = GetSeriesInfo();
				    if (seriesInfo != null && seriesInfo.Count > 0)
				    {
					    // Fills in the row height or column width when no measuring pass has set
					    // them.
					    if (this.m_rowh == 0 || this.m_colw == 0)
					    {
						    string[] labels = seriesInfo.GetLabels();
						    if (this.m_rowh == 0)
						    {
							    this.m_rowh = this.GetMaxLabelHeight(g, rectangle.Width, labels);
							    this.m_rowh = this.AdjustRowHeight(this.m_rowh);
						    }
						    if (this.m_colw == 0)
						    {
							    this.m_colw = GetMaxLabelWidth(g, rectangle.Height, labels);
						    }
					    }
					    // Entries start inside the style's innermost rectangle, shifted down by
					    // the text height plus one extra line when a title is set. rectangle2
					    // keeps the unshifted inner bounds for the wrap test.
					    rectangle = m_ChartStyle.GetInnermostRect(rectangle);
					    Rectangle rectangle2 = rectangle;
					    int num = m_ChartStyle.GetContentHeight(g, rectangle.Width, m_text, null);
					    if (Text != null && Text.Length > 0)
					    {
						    num += m_ChartStyle.GetContentHeight(g, rectangle.Width, "Ag", null);
					    }
					    rectangle.Y += num;
					    Size sizeDefault = this.SizeDefault;
					    // With a positive default size, entries per column are recomputed from the
					    // height left under the title instead of coming from measuring. A
					    // continuous legend gives up one slot, and at least one entry per column
					    // remains.
					    if (sizeDefault.Width > 0 && this.SizeDefault.Height > 0)
					    {
						    int height = rectangle.Height - num;
						    string[] labels2 = seriesInfo.GetLabels();
						    this.m_rowh = this.GetMaxLabelHeight(g, rectangle.Width, labels2);
						    this.m_rowh = this.AdjustRowHeight(this.m_rowh);
						    this.m_colser = RoundingHelper.c(height, this.m_rowh);
						    if (this.IsContinious)
						    {
							    this.m_colser--;
						    }
						    if (this.m_colser < 1)
						    {
							    this.m_colser = 1;
						    }
						    this.m_colw = GetMaxLabelWidth(g, rectangle.Height, labels2);
					    }
					    // Each entry is one row tall; r2 is the image cell on the left, and the
					    // label rectangle starts after it.
					    rectangle.Height = this.m_rowh;
					    Rectangle r2 = rectangle;
						r2.Width = m_imageWidth;
						rectangle.X += m_imageWidth;
						rectangle.Width -= m_imageWidth;
					    // The flag is held true while the style's alignment is overridden for the
					    // labels; all three values are restored after the loop.
					    bool ignoreChanges = this.m_ignoreChanges;
					    this.m_ignoreChanges = true;
						global::C1.Util.Styles.AlignHorzEnum horizontalAlignment = this.m_ChartStyle.HorizontalAlignment;
						this.m_ChartStyle.HorizontalAlignment = global::C1.Util.Styles.AlignHorzEnum.Near;
						global::C1.Util.Styles.AlignVertEnum verticalAlignment = this.m_ChartStyle.VerticalAlignment;
					    this.m_ChartStyle.VerticalAlignment = global::C1.Util.Styles.AlignVertEnum.Center;
					    // Entries come from the unique labels. Any text after a NUL character is
					    // passed to the hooks but not shown as the label.
					    string[] labelsUnique = seriesInfo.GetLabelsUnique();
					    Rectangle rect = rectangle;
					    int num2 = 0;
					    int num3 = 0;
					    string[] array = labelsUnique;
					    for (int i = 0; i < array.Length; i++)
					    {
						    string text = array[i];
						    string text2 = text;
						    int num4 = text.IndexOf('\0');
						    if (num4 >= 0)
						    {
							    text2 = text.Substring(0, num4);
						    }
						    if (this.orientation == BaseLegendOrientation.VerticalWrapped)
						    {
							    this.m_rowh = m_ChartStyle.GetContentHeight(g, this.m_size.Width, text2, null);
							    // A new column resets the label position to the column top, one
							    // column width to the right, and moves the image cell along with
							    // it.
							    if (rectangle.Top + this.m_rowh > rectangle2.Bottom)
							    {
								    rect.X += this.m_colw;
								    rectangle = rect;
								    r2.X += this.m_colw;
								    num2 = 0;
							    }
							    rectangle.Height = this.m_rowh;
						    }
						    else if (num2 >= this.m_colser && this.m_colser != 0)
						    {
							    rect.X += this.m_colw;
							    rectangle = rect;
							    r2.X += this.m_colw;
							    num2 = 0;
						    }
						    DrawEntryLabel(g, rectangle, text2, text);
						    num = m_ChartStyle.GetContentHeight(g, rectangle.Width, text2, null);
						    r2.Y = rectangle.Y;
						    r2.Height = this.m_rowh;
						    this.DrawLegendImage(g, r2, text, num3);
						    rectangle.Y += this.m_rowh;
						    // The bounds reported for series num3 span image and label, and are
						    // cut back where they would pass _right.
						    Rectangle bounds = new Rectangle(r2.X, r2.Y, this.m_colw, this.m_rowh);
						    if (bounds.Right > this._right)
						    {
							    bounds.Width -= bounds.Right - this._right;
						    }
						    seriesInfo.SetSeriesRect(num3, bounds);
						    num3++;
						    num2++;
					    }
					    this.m_ChartStyle.HorizontalAlignment = horizontalAlignment;
					    this.m_ChartStyle.VerticalAlignment = verticalAlignment;
					    this.m_ignoreChanges = ignoreChanges;
					    // The series just drawn are kept in m_seriesInfo afterwards.
					    this.m_seriesInfo = seriesInfo;
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// Draws the horizontal legend, laying entries left to right and moving down one row after
	    /// m_rowser entries or, in HorizontalWrapped layout, when the next label would pass the
	    /// inner right edge. Labels use m_alignvert for vertical alignment.
	    /// </summary>
	    protected void DrawHor(Graphics g, Rectangle r)
	    {
		    this.m_seriesInfo = null;
		    if (this.m_visible)
		    {
			    Rectangle rectangle = new Rectangle(this.m_location, this.m_size);
			    if (rectangle.IntersectsWith(r))
			    {
				    // Unlike DrawVert, this passes no style image to the background draw.
				    this.m_ChartStyle.Draw(g, rectangle, this.m_text, null);
				    IChartSeriesInfo seriesInfo = this.GetSeriesInfo();
				    if (seriesInfo != null && seriesInfo.Count > 0)
				    {
					    if (this.m_rowh == 0 || this.m_colw == 0)
					    {
						    string[] labels = seriesInfo.GetLabels();
						    if (this.m_rowh == 0)
						    {
								this.m_rowh = this.GetMaxLabelHeight(g, rectangle.Width, labels);
							    this.m_rowh = this.AdjustRowHeight(this.m_rowh);
						    }
						    if (this.m_colw == 0)
						    {
							    m_colw = GetMaxLabelWidth(g, rectangle.Height, labels);
						    }
					    }
					    rectangle = this.m_ChartStyle.GetInnermostRect(rectangle);
					    Rectangle rectangle2 = rectangle;
					    int num = this.m_ChartStyle.GetContentHeight(g, rectangle.Width, this.m_text, null);
					    if (this.Text != null && this.Text.Length > 0)
					    {
						    num += this.m_ChartStyle.GetContentHeight(g, rectangle.Width, "Ag", null);
					    }
					    rectangle.Y += num;
					    Size sizeDefault = this.SizeDefault;
					    // With a positive default size, entries per row are recomputed from the
					    // inner width and the widest entry. A continuous legend gives up one slot,
					    // keeping at least one.
					    if (sizeDefault.Width > 0 && this.SizeDefault.Height > 0)
					    {
						    string[] labels2 = seriesInfo.GetLabels();
						    int width = rectangle.Width;
						    this.m_colw = GetMaxLabelWidth(g, rectangle.Height, labels2);
						    this.m_rowser = RoundingHelper.c(width, this.m_colw);
						    if (this.IsContinious)
						    {
							    this.m_rowser--;
						    }
						    if (this.m_rowser < 1)
						    {
							    this.m_rowser = 1;
						    }
						    this.m_rowh = this.GetMaxLabelHeight(g, rectangle.Width, labels2);
						    this.m_rowh = this.AdjustRowHeight(this.m_rowh);
					    }
					    rectangle.Height = this.m_rowh;
					    Rectangle r2 = rectangle;
						r2.Width = m_imageWidth;
						rectangle.X += m_imageWidth;
						rectangle.Width -= m_imageWidth;
						bool ignoreChanges = this.m_ignoreChanges;
					    this.m_ignoreChanges = true;
						global::C1.Util.Styles.AlignHorzEnum horizontalAlignment = this.m_ChartStyle.HorizontalAlignment;
						this.m_ChartStyle.HorizontalAlignment = global::C1.Util.Styles.AlignHorzEnum.Near;
						global::C1.Util.Styles.AlignVertEnum verticalAlignment = this.m_ChartStyle.VerticalAlignment;
					    this.m_ChartStyle.VerticalAlignment = this.m_alignvert;
					    string[] labelsUnique = seriesInfo.GetLabelsUnique();
					    int num2 = 0;
					    Rectangle rect = rectangle;
					    int num3 = 0;
					    string[] array = labelsUnique;
					    for (int i = 0; i < array.Length; i++)
					    {
						    string text = array[i];
						    string text2 = text;
						    int num4 = text.IndexOf('\0');
						    if (num4 >= 0)
						    {
							    text2 = text.Substring(0, num4);
						    }
						    if (this.orientation == BaseLegendOrientation.HorizontalWrapped)
						    {
							    // In wrapped rows each entry is as wide as its own label plus
							    // image cell, so entries pack tightly. The wrap test compares the
							    // label's right edge with the inner right edge.
							    this.m_colw = this.m_imageWidth + this.m_ChartStyle.GetContentWidth(g, this.m_size.Height, text2, null);
							    if (rectangle.Left + this.m_colw - this.m_imageWidth > rectangle2.Right)
							    {
								    rect.Y += this.m_rowh;
								    rectangle = rect;
								    r2.Y += this.m_rowh;
								    num2 = 0;
							    }
						    }
						    else if (num2 >= this.m_rowser && this.m_rowser != 0)
						    {
							    rect.Y += this.m_rowh;
							    rectangle = rect;
							    r2.Y += this.m_rowh;
							    num2 = 0;
						    }
						    DrawEntryLabel(g, rectangle, text2, text);
						    num = this.m_ChartStyle.GetContentHeight(g, rectangle.Width, text2, null);
						    r2.Y = rectangle.Y;
						    // The image cell sits immediately left of the label, and the label
						    // rectangle then advances by this entry's width.
						    r2.X = rectangle.X - r2.Width;
						    r2.Height = this.m_rowh;
						    this.DrawLegendImage(g, r2, text, num3);
						    rectangle.X += this.m_colw;
						    rectangle.Width -= this.m_colw;
						    // Reported bounds start at the image cell and are as tall as the label
						    // text rather than the row.
						    seriesInfo.SetSeriesRect(num3, new Rectangle(r2.X, r2.Y, this.m_colw, num));
						    num3++;
						    num2++;
					    }
						this.m_ChartStyle.HorizontalAlignment = horizontalAlignment;
					    this.m_ChartStyle.VerticalAlignment = verticalAlignment;
					    this.m_ignoreChanges = ignoreChanges;
					    this.m_seriesInfo = seriesInfo;
				    }
			    }
		    }
	    }

	    /// <summary>
	    /// Layout setting exposed to XML serialization; changing it calls NotifyChanges.
	    /// </summary>
	    [DefaultValue(BaseLegendOrientation.Auto)]
	    [System.Xml.Serialization.XmlAttribute]
	    internal BaseLegendOrientation Orientation
	    {
		    get
		    {
			    return this.orientation;
		    }
		    set
		    {
			    this.orientation = value;
			    NotifyChanges();
		    }
	    }

	    /// <summary>
	    /// Copies the base settings first and then the orientation.
	    /// </summary>
	    internal void CopyFrom(baseChartLegend source)
	    {
		    base.CopyFrom(source);
		    this.orientation = source.orientation;
	    }

	    /// <summary>
	    /// True when both coordinates of the default location are non-negative.
	    /// </summary>
	    internal bool HasValidDefaultLocation()
	    {
		    Point locationDefault = this.LocationDefault;
		    return locationDefault.X >= 0 && this.LocationDefault.Y >= 0;
	    }

		/// <summary>
		/// When true, the fixed-size branches of DrawVert and DrawHor allow one entry fewer per
		/// column or row.
		/// </summary>
		protected virtual bool IsContinious
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Draws the visible label s. su is the full entry string, including any text after a NUL,
		/// for overrides to use.
		/// </summary>
		protected virtual void DrawEntryLabel(Graphics g, Rectangle r, string s, string su)
		{
			m_ChartStyle.DrawContent(g, r, s, null);
		}

	}
}
