/*
 * Measures and draws a chart legend that lists series entries, each as an image slot followed by a
 * label, laid out either in columns or, when GetResolvedLayout yields ModeC, in rows. Measuring
 * goes through GetContentSize, whose width and height passes feed each other through shared
 * fields: column or row counts, entries per column or row, row height, entry width and image
 * width. Draw reads those same fields to place every entry and reports each entry's rectangle back
 * to the series through SetSeriesRect. Subclasses supply the series data, the entry images, label
 * drawing and row-height changes through the virtual members.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Util.Styles;
using C1.Util;

namespace C1.Win.DorviRoBase
{
    /// <summary>
    /// Represents the base class for all other Chart legends.
    /// </summary>
    [TypeConverter(typeof(dorviRoTypeConverter))]
    public class baseChartLegend : baseChartRect
    {
        #region Constructors
        /// <summary>
        /// Creates an instance of baseChartLegend object associated with provided C1Style object and visualization control.
        /// </summary>
        public baseChartLegend(baseChartStyle c1Style, iChartRect ctrl)
            : base(c1Style, ctrl)
        {
            // Wrapping is turned off in the style only when a style object was passed in, so
            // legend labels are measured and drawn with Wrap set to false.
            if (c1Style != null)
            {
                this.m_ChartStyle.utilStyle().SetAttribute(StyleAttributesEnum.Wrap, false);
            }
            // A new legend starts on the east side, which GetResolvedLayout turns into the column
            // layout while Layout stays ModeA.
            m_compass = CompassEnum.East;
            m_hAlign = 4;
            if (m_ChartStyle != null)
            {
                m_ChartStyle.setAsDefaultStyle(true);
            }
        }
        #endregion Constructors

        #region Internal members
        /// <summary>
        /// Series entries cached by the last completed DrawVert or DrawHor. Every measuring and
        /// drawing method clears it before calling GetSeriesInfo, and in this class GetSeriesInfo
        /// only returns this field, so after the clear entries can come only from an override.
        /// </summary>
        protected internal IChartSeriesInfo m_seriesInfo = null;
        /// <summary>
        /// Width of the image slot in front of each label. It is set as a side effect of
        /// MeasureMaxWidth and of the ModeD branch of GetContentHeightHor, and the draw methods
        /// shift labels right by it.
        /// </summary>
        protected internal int m_imageWidth = 0;
        /// <summary>
        /// Requested layout. Measuring and drawing choose rows or columns from GetResolvedLayout,
        /// but the ModeD and ModeE checks read this field directly to switch to per-entry flowing.
        /// </summary>
        internal ChartMode LayoutMode = ChartMode.ModeA;
        /// <summary>
        /// Number of columns in the column layout, worked out by GetContentWidthVert.
        /// </summary>
        protected internal int m_col = 1;
        /// <summary>
        /// Width of one entry: the widest label plus the image slot. In ModeD it holds the widest
        /// row total after GetContentHeightHor, and each entry's own width while DrawHor runs.
        /// </summary>
        protected internal int m_colw = 0;
        /// <summary>
        /// Entries stacked in each column of the column layout; DrawVert starts a new column after
        /// this many.
        /// </summary>
        protected internal int m_colser = 0;
        /// <summary>
        /// Height taken by the base content and title line above the entries, set by
        /// GetContentHeightVert; GetContentWidthVert subtracts it when counting how many entries
        /// fit a column.
        /// </summary>
        protected internal int HeaderHeight = 0;
        /// <summary>
        /// Vertical alignment for entry labels in DrawHor; DrawVert always centres them.
        /// </summary>
        protected internal AlignVertEnum m_alignvert = AlignVertEnum.Center;
        /// <summary>
        /// Number of rows in the row layout, worked out by GetContentHeightHor.
        /// </summary>
        protected internal int m_row = 1;
        /// <summary>
        /// Height of one entry row. During ModeE measuring it holds the tallest column total
        /// instead, and during ModeE drawing the current entry's own height.
        /// </summary>
        protected internal int m_rowh = 0;
        /// <summary>
        /// Entries placed in each row of the row layout; DrawHor starts a new row after this many.
        /// </summary>
        protected internal int m_rowser = 0;
        /// <summary>
        /// Width the style's insets take from a row, found in GetContentWidthHor as measured width
        /// minus innermost width; GetContentHeightHor removes it before counting entries per row.
        /// </summary>
        protected internal int HorizontalOffset = 0;
        #endregion

        #region externals
        [DefaultValue(ChartMode.ModeA)]
        [XmlAttribute]
        internal ChartMode Layout
        {
            get
            {
                return LayoutMode;
            }

            set
            {
                LayoutMode = value;
                // A change made here raises NotifyChanges, while CopyFrom writes LayoutMode
                // directly and raises none.
                NotifyChanges();
            }
        }
        #endregion externals

        #region methods
        /// <summary>
        /// Gets the series information shown in the legend.
        /// </summary>
        /// <returns></returns>
        protected virtual IChartSeriesInfo GetSeriesInfo()
        {
            // Returns the cache, which every caller has just set to null, so in this class a
            // legend shows entries only when a subclass overrides this.
            return m_seriesInfo;
        }

        /// <summary>
        /// Maps the requested mode onto one of two paths; callers only compare the result with
        /// ModeC (rows) and treat anything else as columns. ModeA follows the compass: East or West
        /// gives ModeB, North gives ModeC. ModeD gives ModeC and ModeE gives ModeB; any other mode
        /// is returned unchanged.
        /// </summary>
        internal ChartMode GetResolvedLayout()
        {
            if (LayoutMode == ChartMode.ModeA)
            {
                if (Compass == CompassEnum.East || Compass == CompassEnum.West)
                {
                    return ChartMode.ModeB;
                }
                else
                {
                    return ChartMode.ModeC;
                }
            }
            else if (LayoutMode == ChartMode.ModeD)
            {
                return ChartMode.ModeC;
            }
            else if (LayoutMode == ChartMode.ModeE)
            {
                return ChartMode.ModeB;
            }
            else
            {
                return LayoutMode;
            }
        }

        /// <summary>
        /// Copies the properties of the provided baseChartLegend object into this object.
        /// </summary>
        /// <param name="src">Source <see cref="baseChartLegend"/> object.</param>
        internal void CopyFrom(baseChartLegend src)
        {
            base.CopyFrom(src);
            this.LayoutMode = src.LayoutMode;
        }

        /// <summary>
        /// Returns the tallest label measured at the given width, or 0 for an empty array.
        /// </summary>
        internal int MeasureMaxHeight(Graphics g, int width, string[] arr)
        {
            int res = 0;
            foreach (string s in arr)
            {
                int hs = m_ChartStyle.GetContentHeight(g, width, s, null);
                if (hs > res)
                {
                    res = hs;
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the widest label plus the image slot, and stores the slot width in m_imageWidth
        /// as a side effect the draw methods depend on. For example labels of 80 and 95 with a slot
        /// of 30 give 125.
        /// </summary>
        internal int MeasureMaxWidth(Graphics g, int height, string[] arr)
        {
            int res = 0;
            foreach (string s in arr)
            {
                int hs = m_ChartStyle.GetContentWidth(g, height, s, null);
                if (hs > res)
                {
                    res = hs;
                }
            }
            m_imageWidth = GetImageWidth(g, height);
            return res + m_imageWidth;
        }

        internal bool HasValidLocation()
        {
            // True only when both coordinates of LocationDefault are zero or more.
            return LocationDefault.X >= 0 && LocationDefault.Y >= 0;
        }
        #endregion

        /// <summary>
        /// Hook for subclasses to change a measured row height; it is applied in
        /// GetContentHeightHor and in both draw paths.
        /// </summary>
        protected virtual int AdjustRowHeight(int rh)
        {
            return rh;
        }

        /// <summary>
        /// Gets the width of the legend required to display all the content of the Legend.
        /// This method is aware of the Compass property when calculating
        /// </summary>
        /// <param name="g">A <see cref="Graphics"/> object used for drawing operation.</param>
        /// <param name="sz">Size of the the parent rectangle.</param>
        /// <returns></returns>
        protected override System.Drawing.Size GetContentSize(System.Drawing.Graphics g, Size sz)
        {
            Size szRes = new Size(-1, -1);
            ChartMode ori = GetResolvedLayout();
            // Order matters: for rows the height pass fixes m_row, m_rowser and, in ModeD, m_colw,
            // which the width pass then multiplies out; for columns the width pass fixes m_col,
            // m_colser and m_rowh, which the height pass then uses.
            if (ori == ChartMode.ModeC)
            {
                szRes.Height = GetContentHeight(g, sz.Width);
                szRes.Width = GetContentWidth(g, sz.Height);
            }
            else
            {
                szRes.Width = GetContentWidth(g, sz.Height);
                szRes.Height = GetContentHeight(g, sz.Width);
            }
            return szRes;
        }

        protected override int GetContentWidth(System.Drawing.Graphics g, int height)
        {
            ChartMode ori = GetResolvedLayout();
            if (ori == ChartMode.ModeC)
            {
                return GetContentWidthHor(g, height);
            }
            else
            {
                return GetContentWidthVert(g, height);
            }
        }

        /// <summary>
        /// Works out how many columns the entries need to fit the given height, then returns that
        /// many entry widths plus the style's insets, or the base width if larger. It leaves m_col,
        /// m_colser, m_colw and m_rowh for GetContentHeightVert and DrawVert.
        /// </summary>
        protected int GetContentWidthVert(Graphics g, int height)
        {
            m_seriesInfo = null;
            int res = base.GetContentWidth(g, height);
            IChartSeriesInfo s = GetSeriesInfo();
            if (s != null && s.Count > 0)
            {
                int trih = 0;
                m_col = 1;
                // With m_col just reset to 1 this is the height of every entry in one column under
                // unlimited space; the call also sets HeaderHeight and, outside ModeE, m_rowh,
                // both used below.
                int hmax = GetContentHeightVert(g, 100000);
                if (m_compass == CompassEnum.North || m_compass == CompassEnum.South)
                {
                    height = ChartDrawing.adjustHeight(height);
                }
                string[] labels = s.GetLabels();

                // ModeE flows entries by their own heights. With height 50 and labels 20, 20, 20
                // tall, the running total goes 20, 40, then 60 passes 50, so a second column
                // starts at 20; m_rowh ends as 40, the tallest column.
                if (LayoutMode == ChartMode.ModeE)
                {
                    m_col = 1;
                    m_rowh = 0;
                    hmax = 0;
                    for (int i = 0; i < labels.Length; i++)
                    {
                        int h = m_ChartStyle.GetContentHeight(g, 10000, labels[i], null);
                        hmax += h;
                        if (hmax > height)
                        {
                            m_col++;
                            hmax = h;
                        }
                        if (hmax > m_rowh)
                        {
                            m_rowh = hmax;
                        }
                    }
                }
                else
                {

                    // First estimate of columns, only when one column overflows. With hmax 230,
                    // HeaderHeight 30 and height 130 it is 200 over 100 rounded up, plus 1, so 3.
                    // If the header leaves no room, each entry gets its own column.
                    if (hmax > height)
                    {
                        if (height > HeaderHeight)
                        {
                            m_col = ChartDrawing.doDivWithCeiling(hmax - HeaderHeight, height - HeaderHeight) + 1;
                        }
                        else
                        {
                            m_col = s.Count;
                        }

                        if (m_rowh != 0)
                        {
                            // Caps entries per column at what fits below the header, at least 1;
                            // height 130, header 30 and rows of 20 give 5.
                            trih = ChartDrawing.doDivWithCeiling(height - HeaderHeight, m_rowh);
                            if (trih < 1)
                            {
                                trih = 1;
                            }
                        }
                    }

                    m_colser = ChartDrawing.doDivWithCeiling(s.Count, m_col);

                    // When everything fit in one column there is no cap besides the entry count.
                    if (trih == 0)
                    {
                        trih = s.Count;
                    }

                    // Clamps entries per column to 1..trih and grows it until the columns hold
                    // every entry, adding a column once the cap is hit. With 7 entries, 2 columns
                    // and a cap of 3: 4 clamps to 3, 6 is short, so 3 columns of 3 end the loop.
                    // The loop ends because m_col keeps growing.
                    while (true)
                    {
                        if (m_colser > trih)
                        {
                            m_colser = trih;
                        }
                        if (m_colser < 1)
                        {
                            m_colser = 1;
                        }
                        if ((m_colser * m_col) >= s.Count)
                        {
                            break;
                        }
                        if (m_colser < trih)
                        {
                            m_colser++;
                        }
                        else
                        {
                            m_col++;
                            m_colser = ChartDrawing.doDivWithCeiling(s.Count, m_col);
                        }
                    }
                    if (m_colser * (m_col - 1) >= s.Count)
                    {
                        m_col--;
                    }
                }
                // Never more columns than there are entries.
                if (m_col > s.Count)
                {
                    m_col = s.Count;
                }
                int w = MeasureMaxWidth(g, height, labels);
                m_colw = w;
                if (m_col > 1)
                {
                    w = w * m_col;
                }
                Rectangle r = new Rectangle(0, 0, w, height);
                r = this.m_ChartStyle.GetInnermostRect(r);
                // Adds the style's insets back: 120 wide with an innermost width of 110 gives 130.
                w = w + w - r.Width;
                if (w > res)
                {
                    res = w;
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the width of one row plus the style's insets, or the base width if larger. ModeD
        /// reuses m_colw, the widest row total from GetContentHeightHor; other modes multiply one
        /// entry width by the entries in a row.
        /// </summary>
        protected virtual int GetContentWidthHor(Graphics g, int height)
        {
            m_seriesInfo = null;
            //get defaults from C1Style
            int res = base.GetContentWidth(g, height);
            IChartSeriesInfo s = GetSeriesInfo();
            if (s != null && s.Count > 0)
            {
                //Legend width
                int w;

                if (LayoutMode == ChartMode.ModeD)
                {
                    w = m_colw;
                }
                else
                {
                    string[] labels = s.GetLabels();
                    w = MeasureMaxWidth(g, height, labels);
                    m_colw = w;
                    // With one row every label sits in it, which is what the 100000-wide probe at
                    // the start of GetContentHeightHor relies on.
                    if (m_row > 1)
                    {
                        w = w * m_rowser;
                    }
                    else
                    {
                        w = w * labels.Length;
                    }
                }

                Rectangle r = new Rectangle(0, 0, w, height);
                r = this.m_ChartStyle.GetInnermostRect(r);
                // Kept so GetContentHeightHor can subtract the insets before counting entries per
                // row.
                HorizontalOffset = w - r.Width;
                w = w + w - r.Width;
                if (w > res)
                {
                    res = w;
                }
            }
            return res;
        }

        protected override int GetContentHeight(System.Drawing.Graphics g, int width)
        {
            ChartMode ori = GetResolvedLayout();
            if (ori == ChartMode.ModeC)
            {
                return GetContentHeightHor(g, width);
            }
            else
            {
                return GetContentHeightVert(g, width);
            }
        }

        /// <summary>
        /// Returns the header height plus the stacked entry rows for the column layout, and records
        /// HeaderHeight and m_rowh on the way.
        /// </summary>
        protected virtual int GetContentHeightVert(Graphics g, int width)
        {
            m_seriesInfo = null;
            //get defaults from C1Style
            int res = base.GetContentHeight(g, width);
            IChartSeriesInfo s = GetSeriesInfo();
            // Set before the series check so an empty legend still reports its header height.
            HeaderHeight = res;
            if (s != null && s.Count > 0)
            {

                if (this.Text != null && this.Text.Length > 0)
                {
                    // A non-empty Text adds one more line of "Ag" height on top of the base
                    // height.
                    res += m_ChartStyle.GetContentHeight(g, width, "Ag", null);
                }
                HeaderHeight = res;
                if (LayoutMode == ChartMode.ModeE)
                {
                    // In ModeE, m_rowh holds the tallest column's total height from
                    // GetContentWidthVert, so it is added once.
                    res += m_rowh;
                }
                else
                {
                    //current height needed to display all entries
                    string[] labels = s.GetLabels();

                    m_rowh = MeasureMaxHeight(g, width, labels);

                    // With several columns only m_colser rows are stacked; 7 entries in 3 columns
                    // of 3 with rows of 20 add 60.
                    if (m_col > 1)
                    {
                        res += m_rowh * m_colser;
                    }
                    else
                    {
                        res += m_rowh * labels.Length;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Works out how many rows the entries need to fit the given width and returns the base
        /// height plus the title line plus that many rows, leaving m_row, m_rowser, m_rowh and
        /// m_colw for GetContentWidthHor and DrawHor.
        /// </summary>
        protected int GetContentHeightHor(Graphics g, int width)
        {
            m_seriesInfo = null;
            int trih = 0;
            m_row = 1;
            m_rowser = 0;
            //get defaults from C1Style
            int wmax = GetContentWidthHor(g, 100000);
            if (m_compass == CompassEnum.East || m_compass == CompassEnum.West)
            {
                width = ChartDrawing.adjustHeight(width);
            }
            int res = base.GetContentHeight(g, width);
            IChartSeriesInfo s = GetSeriesInfo();
            if (s != null && s.Count > 0)
            {
                string[] labels = s.GetLabels();
                // ModeD wraps entries by their own widths. With width 200 and entries 90, 80, 70
                // wide, the running total goes 90, 170, then 240 passes 200, so row 2 starts at
                // 70; m_colw ends as 170, the widest row.
                if (LayoutMode == ChartMode.ModeD)
                {
                    m_row = 1;
                    m_colw = 0;
                    wmax = 0;
                    m_imageWidth = GetImageWidth(g, 10000);
                    for (int i = 0; i < labels.Length; i++)
                    {
                        int w = m_ChartStyle.GetContentWidth(g, 10000, labels[i], null) + m_imageWidth;
                        wmax += w;
                        if (wmax > width)
                        {
                            m_row++;
                            wmax = w;
                        }
                        if (wmax > m_colw)
                        {
                            m_colw = wmax;
                        }
                    }
                }
                else
                {
                    //calculate number of rows needed (m_row) to fit in width
                    if (wmax > width && width > 0)
                    {
                        // First estimate of rows: wmax 500 and width 200 give 3 plus 1, so 4,
                        // which the loop and the trailing-row check below can reduce.
                        m_row = ChartDrawing.doDivWithCeiling(wmax, width) + 1;

                        if (m_colw != 0)
                        {
                            //maximum number of entries (m_rowser) per column if we would have fixed number of rows
                            trih = ChartDrawing.doDivWithCeiling(width - HorizontalOffset, m_colw);
                            if (trih < 1)
                            {
                                trih = 1;
                            }
                        }
                    }
                    //number of items in the row
                    m_rowser = ChartDrawing.doDivWithCeiling(s.Count, m_row);


                    //!= 0 already calculated number of Legend items ...
                    if (trih == 0)
                    {
                        trih = s.Count;
                    }
                    // Same search as the column loop in GetContentWidthVert, with rows in place of
                    // columns and trih as the cap on entries per row.
                    while (true)
                    {
                        if (m_rowser > trih)
                        {
                            m_rowser = trih;
                        }
                        if (m_rowser < 1)
                        {
                            m_rowser = 1;
                        }
                        if ((m_rowser * m_row) >= s.Count)
                        {
                            break;
                        }
                        if (m_rowser < trih)
                        {
                            m_rowser++;
                        }
                        else
                        {
                            m_row++;
                            m_rowser = ChartDrawing.doDivWithCeiling(s.Count, m_row);
                        }
                    }
                    // Drops a trailing row that the rounding in the loop left empty. For example,
                    // 5 entries with 4 rows of 2 fit in 3 rows.
                    if (m_rowser * (m_row - 1) >= s.Count)
                    {
                        m_row--;
                    }
                }
                if (m_row > s.Count)
                {
                    m_row = s.Count;
                }
                // The "Ag" height stands for the title line and is added only when Text is
                // non-empty.
                int hTextHeight = m_ChartStyle.GetContentHeight(g, width, "Ag", null);
                if (this.Text != null && this.Text.Length > 0)
                {
                    res += hTextHeight;
                }
                m_rowh = MeasureMaxHeight(g, width, labels);
                m_rowh = AdjustRowHeight(m_rowh);
                // Every row gets the same height, the tallest label after AdjustRowHeight.
                res += m_row * m_rowh;

            }
            return res;
        }

        protected virtual int GetImageWidth(Graphics g, int height)
        {
            // The image slot is as wide as the text "00000" in the legend style; subclasses can
            // override this.
            return m_ChartStyle.GetContentWidth(g, height, "00000", null);
        }

        #region public
        /// <summary>
        /// Draws a legend image at specified rectangular
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void DrawLegendImage(Graphics g, Rectangle r, string s, int si)
        {
        }
        #endregion public

        /// <summary>
        /// Draws the Legend object on a provided Graphics.
        /// </summary>
        /// <param name="g">A <see cref="Graphics"/> object used for drawing operation.</param>
        /// <param name="r">A <see cref="Rectangle"/> object specifying in the current clipping region.</param>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Draw(Graphics g, Rectangle r)
        {
            // The same resolved mode that chose the measuring path chooses the drawing path, so
            // both read the fields in the same sense.
            ChartMode ori = GetResolvedLayout();
            if (ori == ChartMode.ModeC)
            {
                DrawHor(g, r);
            }
            else
            {
                DrawVert(g, r);
            }
        }

        /// <summary>
        /// Draws the header and then each entry top to bottom, starting a new column when one is
        /// full, and records each entry's rectangle with SetSeriesRect.
        /// </summary>
        protected void DrawVert(Graphics g, Rectangle r)
        {
            m_seriesInfo = null;
            if (m_visible)
            {
                Rectangle all = new Rectangle(m_location, m_size);
                if (all.IntersectsWith(r))
                {
                    // Draws the background, border, title and style image over the whole legend
                    // before the entries.
                    m_ChartStyle.Draw(g, all, m_text, m_ChartStyle.Image);
                    IChartSeriesInfo series = GetSeriesInfo();
                    if (series != null && series.Count > 0)
                    {
                        // Fallback for a draw that comes before any measuring pass has filled the
                        // row height or entry width.
                        if (m_rowh == 0 || m_colw == 0)
                        {
                            string[] labels = series.GetLabels();
                            if (m_rowh == 0)
                            {
                                m_rowh = MeasureMaxHeight(g, all.Width, labels);
                                m_rowh = AdjustRowHeight(m_rowh);
                            }
                            if (m_colw == 0)
                            {
                                m_colw = MeasureMaxWidth(g, all.Height, labels);
                            }
                        }
                        all = m_ChartStyle.GetInnermostRect(all);
                        Rectangle totalArea = all;

                        // Header height is the title text plus one extra "Ag" line, matching what
                        // GetContentHeightVert reserved.
                        int th = m_ChartStyle.GetContentHeight(g, all.Width, m_text, null);

                        if (this.Text != null && this.Text.Length > 0)
                        {
                            th += m_ChartStyle.GetContentHeight(g, all.Width, "Ag", null);
                        }

                        all.Y += th;
                        // When both fixed size dimensions are positive, column capacity comes from
                        // the space left: h 100 and rows of 20 give 5 per column, or 4 if
                        // IsContinious.
                        if ((this.SizeDefault.Width > 0) && (this.SizeDefault.Height > 0))
                        {
                            int h = all.Height - th;
                            string[] arr2 = series.GetLabels();
                            m_rowh = MeasureMaxHeight(g, all.Width, arr2);
                            m_rowh = AdjustRowHeight(m_rowh);
                            m_colser = ChartDrawing.doDivWithCeiling(h, m_rowh);
                            if (IsContinious)
                            {
                                m_colser--;
                            }
                            if (m_colser < 1)
                            {
                                m_colser = 1;
                            }
                            m_colw = MeasureMaxWidth(g, all.Height, arr2);
                        }
                        // Each entry is m_rowh high, with the image slot at the left edge of the
                        // column and the label to its right.
                        all.Height = m_rowh;
                        Rectangle imageRect = all;
                        imageRect.Width = m_imageWidth;
                        all.X += m_imageWidth;
                        all.Width -= m_imageWidth;

                        // Entry labels are drawn left-aligned and vertically centred;
                        // m_ignoreChanges stays raised while the style is altered, and both
                        // alignments and the flag are put back after the loop.
                        bool oldFlag = m_ignoreChanges;
                        m_ignoreChanges = true;
                        AlignHorzEnum oldAlign = this.m_ChartStyle.HorizontalAlignment;
                        this.m_ChartStyle.HorizontalAlignment = AlignHorzEnum.Near;
                        AlignVertEnum oldAlignVert = this.m_ChartStyle.VerticalAlignment;
                        this.m_ChartStyle.VerticalAlignment = AlignVertEnum.Center;
                        string[] arr = series.GetLabelsUnique();
                        Rectangle clear = all;
                        int cc = 0, ssc = 0;
                        foreach (string s in arr)
                        {
                            // Text from the first '\0' on is not shown; the full string still goes
                            // to DrawLegendImage and as the second string to DrawEntryLabel.
                            string su = s;
                            int i = s.IndexOf('\0');
                            if (i >= 0)
                            {
                                su = s.Substring(0, i);
                            }

                            // In ModeE an entry that would run past the inner bottom moves to the
                            // top of the next column: top 180 plus height 30 exceeds a bottom of
                            // 200.
                            if (LayoutMode == ChartMode.ModeE)
                            {
                                m_rowh = this.m_ChartStyle.GetContentHeight(g, this.m_size.Width, su, null);
                                if (all.Top + m_rowh > totalArea.Bottom)
                                {
                                    clear.X += m_colw;
                                    all = clear;
                                    imageRect.X += m_colw;
                                    cc = 0;
                                }
                                all.Height = m_rowh;
                            }
                            else
                            {
                                // Other modes start a new column after m_colser entries, moving
                                // right by m_colw and back to the top.
                                if ((cc >= m_colser) && (m_colser != 0))
                                {
                                    clear.X += m_colw;
                                    all = clear;
                                    imageRect.X += m_colw;
                                    cc = 0;
                                }
                            }
                            DrawEntryLabel(g, all, su, s);
                            th = m_ChartStyle.GetContentHeight(g, all.Width, su, null);
                            imageRect.Y = all.Y;
                            imageRect.Height = m_rowh;
                            DrawLegendImage(g, imageRect, s, ssc);
                            all.Y += m_rowh;
                            // The reported rectangle covers the image and label across one entry
                            // width and is cut off at ChartRight.
                            Rectangle sr = new Rectangle(imageRect.X, imageRect.Y, m_colw, m_rowh);
                            if (sr.Right > ChartRight) // crop to chartbase rectangle
                                sr.Width -= sr.Right - ChartRight;
                            series.SetSeriesRect(ssc, sr);
                            ssc++;
                            cc++;
                        }
                        m_ChartStyle.HorizontalAlignment = oldAlign;
                        m_ChartStyle.VerticalAlignment = oldAlignVert;
                        m_ignoreChanges = oldFlag;

                        // The cache is filled only after a full draw, so it stays null when the
                        // legend is hidden or outside the clip.
                        m_seriesInfo = series;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the header and then each entry left to right, starting a new row when one is full,
        /// and records each entry's rectangle with SetSeriesRect.
        /// </summary>
        protected void DrawHor(Graphics g, Rectangle r)
        {
            m_seriesInfo = null;
            if (m_visible)
            {
                Rectangle all = new Rectangle(m_location, m_size);
                if (all.IntersectsWith(r))
                {
                    // Unlike DrawVert, the row layout draws the style without its image.
                    m_ChartStyle.Draw(g, all, m_text, null);
                    IChartSeriesInfo series = GetSeriesInfo();
                    if (series != null && series.Count > 0)
                    {
                        if (m_rowh == 0 || m_colw == 0)
                        {
                            string[] labels = series.GetLabels();
                            if (m_rowh == 0)
                            {
                                m_rowh = MeasureMaxHeight(g, all.Width, labels);
                                m_rowh = AdjustRowHeight(m_rowh);
                            }
                            if (m_colw == 0)
                            {
                                m_colw = MeasureMaxWidth(g, all.Height, labels);

                            }
                        }
                        all = m_ChartStyle.GetInnermostRect(all);

                        Rectangle totalArea = all;

                        int th = m_ChartStyle.GetContentHeight(g, all.Width, m_text, null);
                        if (this.Text != null && this.Text.Length > 0)
                        {
                            th += m_ChartStyle.GetContentHeight(g, all.Width, "Ag", null);
                        }
                        all.Y += th;

                        // A fixed size sets entries per row from the inner width: width 400 and
                        // entries 125 wide give 4, or 3 if IsContinious.
                        if ((this.SizeDefault.Width > 0) && (this.SizeDefault.Height > 0))
                        {
                            string[] arr2 = series.GetLabels();
                            int w = all.Width;
                            m_colw = MeasureMaxWidth(g, all.Height, arr2);
                            m_rowser = ChartDrawing.doDivWithCeiling(w, m_colw);
                            if (IsContinious)
                            {
                                m_rowser--;
                            }
                            if (m_rowser < 1)
                            {
                                m_rowser = 1;
                            }
                            m_rowh = MeasureMaxHeight(g, all.Width, arr2);
                            m_rowh = AdjustRowHeight(m_rowh);
                        }
                        all.Height = m_rowh;
                        Rectangle ri = all;
                        ri.Width = m_imageWidth;
                        all.X += m_imageWidth;
                        all.Width -= m_imageWidth;

                        bool oldFlag = m_ignoreChanges;
                        m_ignoreChanges = true;
                        AlignHorzEnum oldAlign = this.m_ChartStyle.HorizontalAlignment;
                        this.m_ChartStyle.HorizontalAlignment = AlignHorzEnum.Near;
                        AlignVertEnum oldAlignVert = this.m_ChartStyle.VerticalAlignment;
                        this.m_ChartStyle.VerticalAlignment = m_alignvert;
                        string[] arr = series.GetLabelsUnique();
                        int sc = 0;
                        Rectangle clear = all;
                        int cc = 0;
                        foreach (string s in arr)
                        {
                            string su = s;
                            int i = s.IndexOf('\0');
                            if (i >= 0)
                            {
                                su = s.Substring(0, i);
                            }

                            // ModeD takes each entry's own width; since all.Left already sits past
                            // the image slot, the test checks whether the entry's right end passes
                            // the inner right edge.
                            if (LayoutMode == ChartMode.ModeD)
                            {
                                m_colw = m_imageWidth + this.m_ChartStyle.GetContentWidth(g, this.m_size.Height, su, null);
                                if (all.Left + m_colw - m_imageWidth > totalArea.Right)
                                {
                                    clear.Y += m_rowh;
                                    all = clear;
                                    ri.Y += m_rowh;
                                    cc = 0;
                                }
                            }
                            else
                            {
                                if ((cc >= m_rowser) && (m_rowser != 0))
                                {
                                    clear.Y += m_rowh;
                                    all = clear;
                                    ri.Y += m_rowh;
                                    cc = 0;
                                }
                            }
                            DrawEntryLabel(g, all, su, s);

                            th = m_ChartStyle.GetContentHeight(g, all.Width, su, null);

                            ri.Y = all.Y;
                            // The image goes immediately left of its label.
                            ri.X = all.X - ri.Width;
                            ri.Height = m_rowh;
                            DrawLegendImage(g, ri, s, sc);
                            all.X += m_colw;
                            all.Width -= m_colw;
                            // The reported height is the label's text height rather than the row
                            // height, and the rectangle is not cut at ChartRight.
                            series.SetSeriesRect(sc, new Rectangle(ri.X, ri.Y, m_colw, th));
                            sc++;
                            cc++;
                        }

                        m_ChartStyle.HorizontalAlignment = oldAlign;
                        m_ChartStyle.VerticalAlignment = oldAlignVert;
                        m_ignoreChanges = oldFlag;

                        m_seriesInfo = series;
                    }
                }
            }
        }

        /// <summary>
        /// When true, fixed-size layouts hold one entry fewer per column or row.
        /// </summary>
        protected virtual bool IsContinious
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Draws a legend labels for a specified rectangle.
        /// </summary>
        protected virtual void DrawEntryLabel(Graphics g, Rectangle r, string s, string su)
        {
            // The first string is the label cut at '\0', the second the full label; this version
            // draws only the first.
            m_ChartStyle.DrawContent(g, r, s, null);
        }
    }
}
