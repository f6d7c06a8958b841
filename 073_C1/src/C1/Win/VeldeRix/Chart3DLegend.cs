/*
 * Adapts the shared chart legend base to a 3D chart: it decides how many legend entries exist and
 * what each one says, draws the swatch beside each entry, and adjusts the base layout sizes for a
 * continuous contour legend. Entries come from chart group 0 only: either one per point series, or
 * one per contour level listed from the highest level down. SeriesInfoList holds one entry per
 * item along with the bounds stored by SetSeriesRect, which SeriesFromCoord and RectFromSeries
 * then search. Property setters go through NotifyChanges, which does nothing until the chart area
 * reference has been assigned.
 */
namespace C1.Win.VeldeRix 
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using System.Collections;
    using C1.Win.DorviRoBase;
    using System.Xml.Serialization;
    using C1.Util;
    using C1.Util.Localization;
    
	/// <summary>
	/// Legend settings for the 3D chart, shown as an expandable node in a property grid; it reads
	/// chart group 0 of its owner and the owner's chart area.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Chart3DLegend : baseChartLegend 
    {
        /// <summary>
        /// Chart area taken from the owner at construction; most methods use it without a check,
        /// while NotifyChanges, Visible and GetSeriesInfo treat null as not ready.
        /// </summary>
        Chart3DArea ta;
        /// <summary>
        /// Requested visibility; the base m_visible follows it only while the chart area shows a
        /// legend (see ApplyVisibility).
        /// </summary>
        bool _visible = false;
		/// <summary>
		/// Continuous lists one label per contour level and Zoned one per band between levels, so
		/// Zoned has one fewer label.
		/// </summary>
		LegendTypeEnum _type = LegendTypeEnum.Continuous;
		
        /// <summary>
        /// Format handed to the contour for each level's legend text.
        /// </summary>
        string _formatString = string.Empty;

		internal Chart3DLegend(baseChartStyle cs, VeldeRix c):base(cs, c) 
        {
            ta = c.ChartArea;
        }

        /// <summary>
        /// Prefers whatever series info the base supplies; only when it has none and the chart area
        /// is known is a SeriesInfoList built over chart group 0's data.
        /// </summary>
        protected override C1.Win.DorviRoBase.IChartSeriesInfo GetSeriesInfo()
        {
            IChartSeriesInfo m_legengSeriesInfo =  base.GetSeriesInfo();
            if (m_legengSeriesInfo == null && ta != null)
            {
                m_legengSeriesInfo = new SeriesInfoList(((VeldeRix)m_owner).ChartGroups[0].ChartData, ta, this);
            }
            return m_legengSeriesInfo;
        }

        /// <summary>
        /// Assumes the info is a SeriesInfoList; any other IChartSeriesInfo from the base makes
        /// this cast throw InvalidCastException, and a null result passes through as null.
        /// </summary>
        private SeriesInfoList mSeriesInfo()
        {
            return (SeriesInfoList) GetSeriesInfo();
        }

		#region "Methods"

		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override void DrawLegendImage(Graphics g, Rectangle r, string s, int i) {
            // Item i is read from chart group 0's data set: point data draws series i, grid data
            // draws contour level Count - i - 1, and any other kind of set draws nothing.
            Chart3DDataSet ds = ((VeldeRix)m_owner).ChartGroups[0].ChartData.Set;
            if (ds.DataLayout == DataLayoutEnum.PointData)
            {
                Chart3DDataSetPoint dsp = (Chart3DDataSetPoint)ds;
                Chart3DPointSeries curSeries = dsp.SeriesCollection[i];
                // With drop lines on, a horizontal line crosses the middle of the cell, pulled in
                // from each side by the pen width so its ends stay inside r.
                if (((VeldeRix)m_owner).ChartGroups[0].Elevation.DropLines)
                {
                    Pen DrawPen = curSeries.LineStyle.a();
                    Point start = new Point(r.X + (int)DrawPen.Width, r.Y + r.Height / 2);
                    Point end = new Point(r.X + r.Width - (int)DrawPen.Width, r.Y + r.Height / 2);
                    g.DrawLine(DrawPen, start, end);
                    DrawPen.Dispose();
                }
                int symbolMaxSize;
                // The symbol keeps a two-pixel margin when the cell allows it and is never larger
                // than its own size: height 20 with size 10 gives 10, height 20 with size 30 gives
                // 16, and height 3 gives at most 3.
                symbolMaxSize = (r.Height - 4) > 0 ? (r.Height - 4) : r.Height;
                if (curSeries.SymbolStyle.Size < symbolMaxSize)
                    symbolMaxSize = curSeries.SymbolStyle.Size;
                SymbolDrawer Sym = new SymbolDrawer((C1.Win.DorviRoBase.SymbolShapeEnum)curSeries.SymbolStyle.Shape, curSeries.SymbolStyle.Color, symbolMaxSize);
                // An outline is set only when a color is given; its width shrinks in the same
                // ratio as the symbol (width 2 at size 20 drawn at 10 gives 1), and size 0 uses
                // width 1 so there is no division by zero.
                if (!curSeries.SymbolStyle.OutlineColor.IsEmpty)
                {
                    Sym.b(curSeries.SymbolStyle.OutlineColor);
                    if (curSeries.SymbolStyle.Size > 0)
                    {
                        Sym.b((curSeries.SymbolStyle.OutlineWidth * symbolMaxSize) / curSeries.SymbolStyle.Size);
                    }
                    else
                    {
                        Sym.b(1);
                    }
                }

                // The symbol is centred in the cell.
                Sym.e(g, new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
                Sym.b();
            }
            else
            {
                Chart3DDataSetGrid gds = null;
                if (ds is Chart3DDataSetGrid)
                {
                    gds = (Chart3DDataSetGrid)ds;
                }
                if (gds != null)
                {
                    LegendOrientationEnum style = (LegendOrientationEnum)EffectiveOrientation();
                    Chart3DContour Con = ta.chartGroups[0].Contour;
                    // Legend items run from the top level down: with 5 levels, item 0 is level 4
                    // and item 4 is level 0.
                    Chart3DContourLevel level = Con.Levels[Con.Levels.Count - i - 1];
                    int index = Con.Levels.Count - i - 1;
                    RectangleF rectLevel = new RectangleF(r.X, r.Y, r.Width, r.Height);
                    if (level != null)
                    {
                        // Every swatch gives up the left quarter of the cell: width 40 becomes X +
                        // 10 with width 30.
                        rectLevel.X += rectLevel.Width / 4;
                        rectLevel.Width -= rectLevel.Width / 4;
                        if (_type == LegendTypeEnum.Continuous)
                        {
                            // In a horizontal continuous legend the swatch is one column wide and
                            // is shifted right by half a column plus a quarter of the leftover
                            // width; its top starts at half the row height, and it is 0.375 of
                            // that height tall.
                            if (style == LegendOrientationEnum.Horizontal)
                            {
                                rectLevel.X += m_colw / 2 + (m_colw - rectLevel.Width) / 4;
                                rectLevel.Width = m_colw;
                                rectLevel.Y += 0.5f * rectLevel.Height;
                                rectLevel.Height *= 0.375f;
                            }
                            else
                            {
                                // In a vertical legend the swatch top moves to the middle of the
                                // row, which is where the level line is drawn.
                                rectLevel.Y += rectLevel.Height / 2;
                            }
                        }
                        if (_type == LegendTypeEnum.Zoned)
                        {
                            // Zoned swatches lose an eighth at the top and at the bottom: height
                            // 16 becomes Y + 2 with height 12.
                            rectLevel.Y += rectLevel.Height / 8;
                            rectLevel.Height -= rectLevel.Height / 4;
                        }
                        // The band drawn for a level takes the fill color of the level below it,
                        // so level 0, having none below, gets no fill.
                        if (ta.isLegendZoned && index != 0)
                        {
                            SolidBrush sb = new SolidBrush(Con.Levels[index - 1].Style.FillColor);
                            Pen pen = new Pen(sb.Color);
                            g.FillRectangle(sb, rectLevel);
                            g.DrawRectangle(pen, rectLevel.X, rectLevel.Y, rectLevel.Width, rectLevel.Height);
                            pen.Dispose();
                            sb.Dispose();
                        }
                        // Level lines appear only in a continuous legend when the area draws
                        // contours; they take the level's fill color instead of its line color
                        // when the contour is zoned and the elevation is not shaded.
                        if (ta.isLegendContoured && _type == LegendTypeEnum.Continuous)
                        {
                            Pen pen = level.Style.LineStyle.a();
                            if (ta.chartGroups[0].Contour.IsZoned && !((VeldeRix)m_owner).ChartGroups[0].Elevation.IsShaded)
                            {
                                pen.Color = level.Style.FillColor;
                            }
                            // A horizontal legend marks the level with a vertical line at the
                            // swatch's left edge; a vertical legend marks it with a horizontal
                            // line along the top.
                            if (style == LegendOrientationEnum.Horizontal)
                            {
                                g.DrawLine(pen, rectLevel.X, rectLevel.Top, rectLevel.X, rectLevel.Bottom);
                            }
                            else
                            {
                                g.DrawLine(pen, rectLevel.Left, rectLevel.Top, rectLevel.Right, rectLevel.Top);
                            }
                            pen.Dispose();
                        }
                    }
                }
            }							
		}
        /// <summary>
        /// For a continuous legend with a non-default layout, the content is widened by
        /// MathUtil.a(m_colw), plus one more column when there is more than one row, and m_dx moves
        /// by a column plus that amount on every call whatever the row count.
        /// </summary>
        protected override int GetContentWidthHor(Graphics g, int height)
        {
            int rtn = base.GetContentWidthHor(g, height);
            int cb = 0;
			if (_type == LegendTypeEnum.Continuous && ta.chartGroups[0].ChartData.Layout != ChartLayoutEnum.Default)
			{
				if (m_row > 1)
				{
					cb = m_colw + MathUtil.a(m_colw);
				}
				else
				{
					cb = MathUtil.a(m_colw);
				}
                m_dx += m_colw + MathUtil.a(m_colw);
			}
            return rtn + cb;
        }

       	/// <summary>
       	/// Adds one row height only for a continuous, zone-filled legend with a non-default layout
       	/// spread over more than one column.
       	/// </summary>
       	protected override int GetContentHeightVert(Graphics g, int height)
        {
            int rtn = base.GetContentHeightVert(g, height);
			if(_type == LegendTypeEnum.Continuous && m_col > 1 && ta.chartGroups[0].ChartData.Layout != ChartLayoutEnum.Default && ta.isLegendZoned)
			{
                return rtn + m_rowh;
			}
            return rtn;
        }

		/// <summary>
		/// Horizontal continuous legends with a non-default layout get double-height rows, so 14
		/// becomes 28; Draw aligns text to the top of such rows, and DrawLegendImage places the
		/// swatch from mid-row down.
		/// </summary>
		protected override int AdjustRowHeight(int rh)
		{
			LegendOrientationEnum location = (LegendOrientationEnum)EffectiveOrientation();
			if(location == LegendOrientationEnum.Horizontal && _type == LegendTypeEnum.Continuous && ta.chartGroups[0].ChartData.Layout != ChartLayoutEnum.Default)
			{
				return 2 * rh;
			}
			return rh;

        }

        /// <summary>
        /// Under the same condition as AdjustRowHeight the image width is passed through
        /// MathUtil.a; otherwise the base width stands.
        /// </summary>
        protected override int GetImageWidth(Graphics g, int height)
        {
            int rtn = base.GetImageWidth(g, height);
            LegendOrientationEnum style = (LegendOrientationEnum)EffectiveOrientation();
            if(style == LegendOrientationEnum.Horizontal && _type == LegendTypeEnum.Continuous && ta.chartGroups[0].ChartData.Layout != ChartLayoutEnum.Default)
            {
                return MathUtil.a(rtn);
            }
            return rtn;
        }

        /// <summary>
        /// Resets vertical alignment to Center on every draw and switches it to Top for a
        /// horizontal continuous legend with a non-default layout, then lets the base draw clipped
        /// to this legend's own location and size.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override void Draw(Graphics g, Rectangle r) 
        {
			LegendOrientationEnum style = (LegendOrientationEnum)EffectiveOrientation();
			m_alignvert = C1.Util.Styles.AlignVertEnum.Center;
			if(style == LegendOrientationEnum.Horizontal && _type == LegendTypeEnum.Continuous && ta.chartGroups[0].ChartData.Layout != ChartLayoutEnum.Default)
			{
				m_alignvert = C1.Util.Styles.AlignVertEnum.Top;
			}
			// Get the drawing region
			Region r0 = g.Clip;
			// The clip keeps base drawing inside the legend bounds; the saved region is put back
			// afterwards so later chart drawing is not confined to the legend.
			g.SetClip(new Rectangle(m_location, m_size));
			base.Draw(g, r);
			// Restore back to original drawing region
			g.Clip = r0;
		}
		#endregion

		#region "Properties"

		/// <summary>
		/// Changing the type changes the label count and the swatch geometry, so the setter raises
		/// NotifyChanges.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(LegendTypeEnum.Continuous)]
        [DescriptionText("Gets or sets the legend type of zoned chart.")]
		public LegendTypeEnum Type {
			get { 
				return _type; 
			}
			set { 
				_type = value; 
				NotifyChanges();
			}
		}

        /// <summary>
        /// Passed unchanged to Contour.GetLegendText for every level label; setting it raises
        /// NotifyChanges.
        /// </summary>
        [XmlAttribute]
        internal string FormatString
        {
            get
            {
                return _formatString;
            }
            set
            {
                _formatString = value;
                NotifyChanges();
            }
        }
        
		/// <summary>
		/// The value is always stored, but the base visibility changes only while the chart area
		/// exists and shows a legend; otherwise ApplyVisibility can bring it in line.
		/// </summary>
		[XmlAttribute]
        [DescriptionText("Gets or sets legend visibility.")]
		public bool Visible 
        {
			get 
            { 
				return _visible; 
			}
			set 
            { 
				_visible = value; 
                if (ta != null && ta.isLegend) m_visible = value;				
				NotifyChanges();
			}
		}
        
        /// <summary>
        /// Returns the chart's shared legend style, so changes made through it act on that style
        /// object; it needs the chart area to be set.
        /// </summary>
        [DescriptionText("Gets the legend style.")]
        public Style Style
        {
            get
            {
                return ta.mChart.LegendStyle;
            }
        }
        
        /// <summary>
        /// Any call made before ta is assigned, including one made during base construction, is
        /// dropped.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
		public override void NotifyChanges()
		{
            if (ta != null)
            {
                base.NotifyChanges();
            }
		}
        
        /// <summary>
        /// Returns the first entry whose stored bounds contain the point and writes its index; on a
        /// miss, seriesIndex is -1. Entries never given bounds keep Rectangle.Empty, which contains
        /// no point.
        /// </summary>
        public bool SeriesFromCoord(int x, int y, ref int seriesIndex) 
		{
            bool rtn = false;
            seriesIndex = -1;
            SeriesInfoList legendSeries = mSeriesInfo();
            foreach(SeriesInfoList.SeriesEntry item in legendSeries)
            {
                if(item.Bounds.Contains(x,y))
                {
                    seriesIndex = item.SeriesIndex;
                    rtn = true;
                    break;
                }
            }
            return rtn;
		}

        /// <summary>
        /// Returns the bounds stored for the first entry with that index, or Rectangle.Empty when
        /// no entry matches or none was stored.
        /// </summary>
        public System.Drawing.Rectangle RectFromSeries(int seriesIndex) 
		{
			Rectangle result = Rectangle.Empty;
            SeriesInfoList legendSeries = mSeriesInfo();
            foreach(SeriesInfoList.SeriesEntry item in legendSeries)
            {
                if(item.SeriesIndex == seriesIndex)
                {
                    result = item.Bounds;
                    break;
                }
            }
            return result;
        }

		/// <summary>
		/// Hides the base property to expose the 3D enum; values cross by cast, so both enums must
		/// keep matching numeric values.
		/// </summary>
		[XmlAttribute]
		[DefaultValue(LegendOrientationEnum.Auto)]
        [DescriptionText("Gets or sets the legend orientation")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public new LegendOrientationEnum Orientation 
		{
			get 
			{ 
				return (LegendOrientationEnum)base.Orientation; 
			}
			set 
			{ 
				base.Orientation = (BaseLegendOrientation)value;
			}
		}

		/// <summary>
		/// Hides the base Compass with the local enum, converting by cast in both directions, so
		/// the two enums must keep matching numeric values.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
        [DescriptionText("Gets or sets the general positioning of the legend")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		public new CompassEnum Compass {
			get { 
				return (CompassEnum)base.Compass; 
			}
			set { 
				base.Compass = (C1.Win.DorviRoBase.CompassEnum)value; 
			}
		}
        #endregion

        /// <summary>
        /// Tells the base whether the legend is continuous, which is true only for
        /// LegendTypeEnum.Continuous.
        /// </summary>
        protected override bool IsContinious
        {
            get
            {
                return this._type == LegendTypeEnum.Continuous;
            }
        }
		#region internal

		/// <summary>
		/// Base visibility mirrors Visible only when the chart area shows a legend; otherwise the
		/// legend is hidden.
		/// </summary>
		internal void ApplyVisibility()
		{            
            if( ta.isLegend)
            {
                m_visible = _visible;
            }
            else
            {
                m_visible = false;
            }
		}
		#endregion
		#region "class SeriesInfoList"
        /// <summary>
        /// One SeriesEntry per legend item, built once from the data at construction; the Count
        /// below is recomputed from the data on each read, so it can differ from the stored entries
        /// if series or levels change later.
        /// </summary>
        internal class SeriesInfoList : System.Collections.ArrayList, C1.Win.DorviRoBase.IChartSeriesInfo
        {
            internal Chart3DData chartData;
            Chart3DArea _sp;
            Chart3DLegend _owner;
            public SeriesInfoList(Chart3DData cd, Chart3DArea sp, Chart3DLegend owner)
            {
                chartData = cd;
                _sp = sp;
                _owner = owner;

                // This Count is the data-driven property declared below, which hides
                // ArrayList.Count, so one entry is added per series or contour level.
                int count = Count;
                for (int i = 0; i < count; i++)
                {
                    SeriesEntry item = new SeriesEntry(i);
                    Add(item);
                }                
            }
            #region IChartSeriesInfo interface

            /// <summary>
            /// The series count for point data, the contour level count for grid data, and 0 when
            /// there is no data set or it is neither kind. Calls through ArrayList or ICollection
            /// still see the stored entry count.
            /// </summary>
            public int Count
            {
                get
                {
                    int rtn = 0;
                    if (chartData.Set != null)
                    {
                        if (chartData.Set.DataLayout == DataLayoutEnum.PointData)
                        {
                            Chart3DDataSetPoint ds = (Chart3DDataSetPoint)chartData.Set;
                            rtn = ds.SeriesCollection.Count;
                        }
                        else
                        {
                            Chart3DDataSetGrid gds = null;
                            if (chartData.Set is Chart3DDataSetGrid)
                            {
                                gds = (Chart3DDataSetGrid)chartData.Set;
                            }
                            if (gds != null)
                            {
                                rtn = _sp.chartGroups[0].Contour.NumLevels;
                            }
                        }
                    }
                    return rtn;
                }
            }
            /// <summary>
            /// Point data yields each series label in order. Grid data yields NumLevels labels for
            /// Continuous and NumLevels - 1 for Zoned, in reverse so the first label belongs to the
            /// top level: with 4 levels and Zoned, the labels ask for indices 2, 1, 0. A set of
            /// neither kind gives null.
            /// </summary>
            public string[] GetLabels()
            {
                int count = 0;
                string[] rtn = null;
                if (chartData.Set.DataLayout == DataLayoutEnum.PointData)
                {
                    Chart3DDataSetPoint ds = (Chart3DDataSetPoint)chartData.Set;
                    count = ds.SeriesCollection.Count;
                    rtn = (string[])Array.CreateInstance(typeof(string), count);
                    for (int i = 0; i < count; i++)
                    {
                        rtn[i] = ds.SeriesCollection[i].Label;
                    }
                }
                else
                {
                    Chart3DDataSetGrid gds = null;
                    if (chartData.Set is Chart3DDataSetGrid)
                    {
                        gds = (Chart3DDataSetGrid)chartData.Set;
                    }
                    if (gds != null)
                    {
                        if(_owner.Type == LegendTypeEnum.Continuous)
                        {
                            count = _sp.chartGroups[0].Contour.NumLevels;
                        }
                        if(_owner.Type == LegendTypeEnum.Zoned)
                        {
                            count = _sp.chartGroups[0].Contour.NumLevels - 1;
                        }
                        rtn = (string[])Array.CreateInstance(typeof(string), count);
                        for (int i = 0; i < count; i++)
                        {
                            rtn[i] = _sp.chartGroups[0].Contour.GetLegendText(count - 1 - i, _owner.Type, _owner.FormatString);                            
                        }
                    }
                }
                return rtn;
            }
            /// <summary>
            /// No de-duplication is done: this returns the same content as GetLabels.
            /// </summary>
            public string[] GetLabelsUnique()
            {
                return GetLabels();
            }
            /// <summary>
            /// The index must lie within the entries built at construction, or ArrayList's indexer
            /// throws ArgumentOutOfRangeException.
            /// </summary>
            public void SetSeriesRect(int seriesIndex, Rectangle rect)
            {
                SeriesEntry item = (SeriesEntry)this[seriesIndex];
                if (item != null)
                {
                    item.Bounds = rect;
                }
            }
            #endregion

            /// <summary>
            /// Pairs a legend item index with the rectangle the layout gave it; Bounds stays empty
            /// until SetSeriesRect runs.
            /// </summary>
            internal class SeriesEntry
            {
                internal int SeriesIndex = 0;
                internal Rectangle Bounds = Rectangle.Empty;
                internal SeriesEntry(int index)
                {
                    this.SeriesIndex = index;
                }
            }
        }
		#endregion "class SeriesInfoList"
    }
}
