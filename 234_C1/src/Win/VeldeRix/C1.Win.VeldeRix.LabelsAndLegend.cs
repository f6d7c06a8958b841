using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Design;
using System.Resources;
using C1.Win.VeldeRix;
using C1.Win.DorviRoBase;
using C1.Util.Licensing;
using C1.Win.DorviRoBase;
using System.Drawing.Drawing2D;
using C1.Util.Localization;
using C1.Util.Styles;
using C1.Util.Styles.Borders;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Collection of <see cref="Chart3DLabel"/> objects.
	/// This collection provides a strong-typed <see cref="IndexOf(Chart3DLabel)" /> function.
	/// </summary>
	[Editor(typeof(Chart3DLabelsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DLabelsCollection : CollectionBase
	{
		internal Chart3DLabels owner;
		internal bool suppressItemDispose;

		internal Chart3DLabelsCollection()
		{
		}

		internal Chart3DLabelsCollection(Chart3DLabels o)
		{
			owner = o;
		}

		/// <summary>
		/// Request to refresh the chart.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (owner != null)
				owner.NotifyChanges();
		}

		/// <summary>
		/// Allows indexed access to the labels in this collection.
		/// </summary>
		public Chart3DLabel this[int index]
		{
			get
			{
				return (Chart3DLabel)InnerList[index];
			}
			set
			{
				InnerList[index] = value;
			}
		}

		/// <summary>
		/// Allows indexed access to the labels in this collection.
		/// </summary>
		public Chart3DLabel this[string name]
		{
			get
			{
				int n = Count;
				for (int i = 0; i < n; i++)
				{
					Chart3DLabel cs = this[i];
					if (cs.Name == name)
						return cs;
				}
				return null;
			}
		}

		internal VeldeRix mChart
		{
			get
			{
				if (owner != null)
					return owner.mChart;
				return null;
			}
		}

		internal void PrepareLabel(Chart3DLabel newLabel)
		{
			// Without a chart no style can be resolved, so the label is left as it is until the
			// collection is attached (see AttachToChart).
			if (mChart == null)
				return;

			if (newLabel.mChart == null)
				newLabel.mChart = mChart;

			if (!newLabel.StyleName.Equals(string.Empty)
				&& newLabel.baseStyle == null)
			{
				// Any failure to resolve or copy the named style is swallowed; the default label
				// style below then applies.
				try
				{
					C1.Util.Styles.Style ds	= mChart.StyleContext.GetStyle(newLabel.StyleName);
					bool bBorder = ds.HasAttribute(StyleAttributesEnum.Border);
					C1.Util.Styles.Borders.Border border = (C1.Util.Styles.Borders.Border)ds.GetAttribute(StyleAttributesEnum.Border);
					baseChartStyle newStyle = new baseChartStyle(ds);
					// Only a style that defines a border has its border and corner radii copied;
					// otherwise the border falls back to its defaults.
					if (bBorder)
					{
						newStyle.Border.BorderStyle = (C1.Win.DorviRoBase.BorderStyleEnum)border.BorderStyle;
						newStyle.Border.Color = border.Color;
						newStyle.Border.Thickness = border.Thickness;
						newStyle.Border.RadLeftTop = border.BottomLeftRadius;
						newStyle.Border.RadRightTop = border.TopLeftRadius;
						newStyle.Border.RadRightBottom = border.TopRightRadius;
						newStyle.Border.RadLeftBottom = border.BottomRightRadius;
					}
					else
					{
						newStyle.Border.RemoveBorder();
					}
					newLabel.setStyle(newStyle);
					newLabel.Style._style = newLabel.baseStyle;

				}
				catch
				{
				}
			}

			// Runs both when the label had no style name and when resolving the named style threw,
			// so every prepared label ends up with a style.
			if (newLabel.baseStyle == null)
			{
				
				C1.Util.Styles.Style style = mChart.AddChildStyle(null, owner.DefaultLabelStyle);
				newLabel.StyleName = style.Name;
				baseChartStyle newStyle = new baseChartStyle(style);
				newStyle.Border.RemoveBorder();
				newLabel.setStyle(newStyle);
				newLabel.Style._style = newLabel.baseStyle;
			}


			// A label that already has a custom name keeps it; only a null or empty name is
			// replaced.
			if (newLabel.customName == null
				|| newLabel.customName.Length == 0)
			{
				// Auto naming tries "Label0", "Label1", ... and takes the first name not used by a
				// label already in the collection. With "Label0" and "Label1" present, the new
				// label gets "Label2".
				int i = 0;
				while (true)
				{
					string name = "Label" + i.ToString();
					// Names are tested by hash only, so a label whose name merely collides with
					// "LabelN" also makes that candidate count as taken; the loop keeps counting
					// until a free one is found.
					long hash = name.GetHashCode();
					bool bOK = true;
					foreach (Chart3DLabel l in this)
					{
						if (hash == l.Name.GetHashCode())
						{
							bOK = false;
							break;
						}
					}
					if (bOK)
					{
						newLabel.customName = name;
						break;
					}

					i++;
				}
			}
		}

		/// <summary>
		/// Items are appended to the inner list first, then prepared, so auto naming already sees
		/// every label of the batch, including unnamed ones.
		/// </summary>
		internal void PrepareLabels(Chart3DLabel[] labels)
		{
			// Call base class AddRange() method.
			InnerList.AddRange(labels);

			// Set up label objects
			foreach (Chart3DLabel lbl in labels)
				PrepareLabel(lbl);
		}

		/// <summary>
		/// Adds a label to the end of the collection.
		/// </summary>
		/// <param name="label">Label object to be added.</param>
		/// <returns>The object's zero-based index within the collection.</returns>
		public int Add(Chart3DLabel label)
		{
			// Preparing before the add lets the name search skip the new label itself. Going
			// through InnerList skips OnInsert and OnInsertComplete, so the repaint is requested
			// here.
			PrepareLabel(label);
			int index = InnerList.Add(label);
			NotifyChanges();
			return index;
		}

		/// <summary>
		/// Inserts a label into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index where the label should be inserted.</param>
		/// <param name="label">Label object to insert.</param>
		public void Insert(int index, Chart3DLabel label)
		{
			PrepareLabel(label);
			InnerList.Insert(index, label);
			NotifyChanges();
		}

		/// <summary>
		/// Adds the string as a label to the end of the collection.
		/// </summary>
		/// <param name="text">The text of the label.</param>
		/// <returns>The object's zero-based index within the collection.</returns>
		public int Add(string text)
		{
			Chart3DLabel cs = new Chart3DLabel();
			cs.Text = text;
			return Add(cs);
		}

		/// <summary>
		/// Adds a new label to the end of the collection.
		/// </summary>
		/// <returns>The newly created label object.</returns>
		public Chart3DLabel AddNewLabel()
		{
			Chart3DLabel lbl = new Chart3DLabel();
			Add(lbl);
			return lbl;
		}

		/// <summary>
		/// Inserts a new label into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index where the label should be inserted.</param>
		/// <returns>The newly created label object.</returns>
		public Chart3DLabel InsertNewLabel(int index)
		{
			Chart3DLabel lbl = new Chart3DLabel();
			Insert(index, lbl);
			return lbl;
		}

		/// <summary>
		/// Removes a label from the collection.
		/// </summary>
		/// <param name="label">Label object to remove.</param>
		public void Remove(Chart3DLabel label)
		{
			List.Remove(label);
		}

		/// <summary>
		/// Finishes the initialization of a newly inserted label.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			// Labels inserted through the IList interface pass here and are styled and named like
			// those added through Add.
			PrepareLabel((Chart3DLabel)value);
			base.OnInsert(index, value);
		}

		/// <summary>
		/// Notifies the owner about changes in the collection.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			NotifyChanges();
		}

		/// <summary>
		/// Disposes the removed label and notifies the owner about changes in the collection.
		/// </summary>
		protected override void OnRemove(int index, object value)
		{
			((Chart3DLabel)value).Dispose();
			NotifyChanges();
		}

		/// <summary>
		/// Disposes the labels of the collection before it is cleared.
		/// </summary>
		protected override void OnClear()
		{
			// Set suppressItemDispose when the labels must stay usable after Clear. Disposal runs
			// from the last item to the first.
			if (!suppressItemDispose)
			{
				for (int i = Count - 1; i >= 0; i--)
				{
					this[i].Dispose();
				}
			}
			base.OnClear();
		}

		/// <summary>
		/// Notifies the owner about changes in the collection.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			NotifyChanges();
		}

		/// <summary>
		/// Determines whether the collection contains a specific label. 
		/// To perform the search, .NET Framework uses the System.Object.Equals(System.Object) method, which performs a reference comparison.
		/// </summary>
		/// <param name="lbl">The label to locate in the collection.</param>
		/// <returns>True if the collection contains the specified value; otherwise, false.</returns>
		public bool Contains(Chart3DLabel lbl)
		{
			return List.Contains(lbl);
		}

		/// <summary>
		/// Copies the entire collection to a compatible one-dimensional Array, starting at the specified target index.
		/// </summary>
		/// <param name="array">The Array of Label objects to copy the collection to. The Array must use zero-based indexing.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(Chart3DLabel[] array, int index)
		{
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Searches for the specified label and returns its zero-based index within the collection.
		/// </summary>
		/// <param name="lbl">The label to locate in the collection.</param>
		/// <returns>The zero-based index of the label within the collection, if found; otherwise, -1.</returns>
		public int IndexOf(Chart3DLabel lbl)
		{
			return List.IndexOf(lbl);
		}

	}

	/// <summary>
	/// Represents a collection of text labels displayed within the chart.
	/// </summary>
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class Chart3DLabels
	{
		private VeldeRix chart;
		private baseChartStyle labelStyle;

		/// <summary>
		/// The handler is unhooked before the style is replaced and hooked again after, so it is
		/// never attached twice.
		/// </summary>
		internal void ApplyStyle(C1.Util.Styles.Style s)
		{
			if (labelStyle != null)
			{
				labelStyle.StyleChanged -= new baseChartStyleEventHandler(OnStyleChanged);
				labelStyle.SetBaseStyle(s);
			}
			else
			{
				// A freshly created style has no handler yet; it is attached below.
				this.labelStyle = new baseChartStyle(s);
			}
			labelStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);
		}

		internal Chart3DLabelsCollection labelItems = new Chart3DLabelsCollection();
		internal Chart3DLabels()
		{
			labelItems.owner = this;
		}

		internal Chart3DLabels(VeldeRix c)
		{
			chart = c;
			// Style
			labelStyle = new baseChartStyle(chart.AddChildStyle("LabelStyleDefault", chart.m_ctrlStyle));
			// The default label background is transparent, so labels do not hide the plot behind
			// them.
			labelStyle.BackColor = Color.Transparent;
			labelStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);

			labelItems.owner = this;
		}

		/// <summary>
		/// Adds a new label and returns the created object. This is a shortcut for Labels.LabelsCollection.AddNewLabel().
		/// </summary>
		/// <returns>The newly created label object.</returns>
		public Chart3DLabel AddNewLabel()
		{
			return LabelsCollection.AddNewLabel();
		}

		/// <summary>
		/// Removes a label from the collection.
		/// </summary>
		/// <param name="label">Label object to remove.</param>
		public void Remove(Chart3DLabel label)
		{
			LabelsCollection.Remove(label);
		}

		/// <summary>
		/// Labels added before a chart existed got no style or name. They are prepared here once
		/// the chart is known.
		/// </summary>
		internal void AttachToChart(VeldeRix c)
		{
			chart = c;
			LabelsCollection.owner = this;
			foreach (Chart3DLabel lbl in LabelsCollection)
			{
				LabelsCollection.PrepareLabel(lbl);
			}
		}

		internal VeldeRix mChart
		{
			get
			{
				return chart;
			}
		}

		internal int Count
		{
			get
			{
				return labelItems.Count;
			}
		}

		/// <summary>
		/// Determines if a label is located inside a given coordinate.
		/// </summary>
		/// <param name="x">Coordinate from left (pixels).</param>
		/// <param name="y">Coordinate from top (pixels).</param>
		/// <param name="labelIndex">Output. The index of a label if any.</param>
		/// <returns>True if a label is located; false otherwise.</returns>
		public bool LabelFromCoord(int x, int y, ref int labelIndex)
		{
			int na;
			labelIndex = HitTestLabel(x, y, out na);
			return (labelIndex >= 0);
		}

		internal int HitTestLabel(int x, int y, out int rCode)
		{
			int n = Count;
			if (n > 0)
			{
				// Searches from the last label to the first. Labels are drawn in index order, so
				// the label drawn on top wins where labels overlap.
				for (int i = n - 1; i >= 0; i--)
				{
					Chart3DLabel lbl = (Chart3DLabel)this[i];
					if (lbl.Visible)
					{
						// A region code of zero means the point misses the label; any other code
						// is returned through rCode.
						int fk = lbl.getRegionCode(x, y);
						if (fk != 0)
						{
							rCode = fk;
							return i;
						}
					}
				}
			}
			rCode = 0;
			return -1;
		}

		/// <summary>
		/// Returns the region code of the label that was hit, not its index; zero when no label is
		/// hit.
		/// </summary>
		internal int HitTestLabelIndex(int xVal, int yVal)
		{
			int na;
			HitTestLabel(xVal, yVal, out na);
			return na;
		}

		internal void DrawLabels(Graphics g, Rectangle r)
		{
			int n = labelItems.Count;
			if (n > 0)
			{
				for (int i = 0; i < n; i++)
				{
					Chart3DLabel lbl = (Chart3DLabel)this[i];
					if (lbl != null && lbl.Visible)
						lbl.Draw(g, r);
				}
			}
		}

		/// <summary>
		/// Forces a repaint of the chart.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			chart.Invalidate();
		}

		void OnStyleChanged(object sender, Win.DorviRoBase.baseChartStyleEventArgs e)
		{
			NotifyChanges();
		}

		/// <summary>
		/// Gets the label default style for the entire collection.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), RefreshProperties(RefreshProperties.Repaint)]
		internal baseChartStyle DefaultLabelStyle
		{
			get
			{
				return labelStyle;
			}
		}

		/// <summary>
		/// Gets the default style for labels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets the default label style"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public Style DefaultStyle
		{
			get
			{
				return chart.DefaultLabelStyle;
			}
		}

		/// <summary>
		/// Gets the collection of labels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets label collection"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] public Chart3DLabelsCollection LabelsCollection
		{
			get
			{
				return labelItems;
			}
		}

		/// <summary>
		/// Allows indexed access to the labels in this collection.
		/// </summary>
		public Chart3DLabel this[int index]
		{
			get
			{
				return labelItems[index];
			}
			set
			{
				labelItems[index] = value;
			}
		}

		/// <summary>
		/// Allows indexed access to the labels in this collection.
		/// </summary>
		public Chart3DLabel this[string name]
		{
			get
			{
				return labelItems[name];
			}
		}

		/// <summary>
		/// Returns the string represantation of the object.
		/// </summary>
		/// <returns>The string instance that represents the object.</returns>
		public override string ToString()
		{
			return LabelsCollection.Count.ToString(CultureInfo.CurrentCulture) + " label(s)";
		}
	}

	/// <summary>
	/// Represents the chart legend object.
	/// </summary>
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class Chart3DLegend : baseChartLegend
	{
		private Chart3DArea mArea;

		private bool mbVisible = false;
		private LegendSeparatorEnum separator;
		private LegendTypeEnum legendType = LegendTypeEnum.Continuous;
		private string mStringFormat = string.Empty;

		internal Chart3DLegend(baseChartStyle s, VeldeRix chart)
			: base(s, chart)
		{
			mArea = chart.ChartArea;
		}

		/// <summary>
		/// Initialize the series info for the legend.
		/// </summary>
		protected override IChartSeriesInfo GetSeriesInfo()
		{
			IChartSeriesInfo ser = base.GetSeriesInfo();
			// Without a series list from the base class, one is built from the first chart group's
			// data.
			if (ser == null && mArea != null)
			{
				ser = new LegendSeriesList(((VeldeRix)m_owner).ChartGroups[0].ChartData, mArea, this);
			}
			return ser;
		}

		LegendSeriesList GetSeries()
		{
			return (LegendSeriesList)GetSeriesInfo();
		}

		/// <summary>
		/// Draws legend image.
		/// </summary>
		/// <param name="g">Graphics context to draw on.</param>
		/// <param name="r">Rectangle to draw image within.</param>
		/// <param name="s">Label text.</param>
		/// <param name="i">Series index.</param>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override void DrawLegendImage(Graphics g, Rectangle r, string s, int i)
		{

			Chart3DDataSet ds = ((VeldeRix)m_owner).ChartGroups[0].ChartData.Set;

			if (ds.DataLayout == DataLayoutEnum.PointData)
			{
				// In point layout, legend entry i maps directly to point series i.
				Chart3DPointSeries ser = ((Chart3DDataSetPoint)ds).SeriesCollection[i];
				// Line
				if (((VeldeRix)m_owner).ChartGroups[0].Elevation.DropLines)
				{
					Pen p = ser.LineStyle.CreatePen();
					Point pt1 = new Point(r.X + (int)p.Width, r.Y + r.Height / 2);
					Point pt2 = new Point(r.X + r.Width - (int)p.Width, r.Y + r.Height / 2);
					g.DrawLine(p, pt1, pt2);
					p.Dispose();
				}
				// Symbol
				int n = r.Height > 4 ? r.Height - 4 : r.Height;
				if (ser.SymbolStyle.Size < n)
					n = ser.SymbolStyle.Size;
				PointMarker sb = new PointMarker((MarkerShape)ser.SymbolStyle.Shape, ser.SymbolStyle.Color, n);
				Color bc = ser.SymbolStyle.OutlineColor;
				if (!bc.IsEmpty)
				{
					sb.OutlineColor = ser.SymbolStyle.OutlineColor;
					// The outline is scaled by the same factor as the symbol. Size 10, outline 2
					// drawn at 6 gives 2*6/10 = 1 in integer math.
					if (ser.SymbolStyle.Size > 0)
						sb.OutlineWidth = ser.SymbolStyle.OutlineWidth * n / ser.SymbolStyle.Size;
					else
						sb.OutlineWidth = 1;
				}
				sb.DrawMarker(g, new PointF(r.X + r.Width / 2, r.Y + r.Height / 2));
				sb.ReleaseResources();
			}
			else
			{
				Chart3DDataSetGrid ls = null;
				if (ds is Chart3DDataSetGrid)
					ls = (Chart3DDataSetGrid)ds;
				if (ls != null)
				{
					LegendOrientationEnum orientation = (LegendOrientationEnum)GetResolvedLayout();
					Chart3DContour con = mArea.ChartGroups[0].Contour;
					// Entries run from the highest level down, so entry i uses level Count-1-i.
					// With 5 levels, entry 0 is level 4.
					Chart3DContourLevel lvl = con.Levels[con.Levels.Count - i - 1];
					int lindex = con.Levels.Count - i - 1;
					RectangleF zoneR = new RectangleF(r.X, r.Y, r.Width, r.Height);
					if (lvl != null)
					{
						// The zone rectangle starts a quarter of the width in and is a quarter
						// narrower.
						zoneR.X += zoneR.Width / 4.0f;
						zoneR.Width -= zoneR.Width / 4.0f;
						if (legendType == LegendTypeEnum.Continuous)
						{
							if (orientation == LegendOrientationEnum.Horizontal)
							{
								zoneR.X += m_colw / 2 + (m_colw - zoneR.Width) / 4.0f;
								zoneR.Width = (float)m_colw;
								zoneR.Y += 0.5f * zoneR.Height;
								zoneR.Height *= 0.375f;
							}
							else
							{
								// In a vertical continuous legend the swatch starts at the middle
								// of the doubled row (see AdjustRowHeight), so zone boundaries
								// line up with the labels.
								zoneR.Y += zoneR.Height / 2.0f;
							}
						}

						if (legendType == LegendTypeEnum.Stepped)
						{
							// A stepped swatch loses an eighth of its height at the top and at the
							// bottom, so neighboring steps stay apart.
							zoneR.Y += zoneR.Height / 8.0f;
							zoneR.Height -= zoneR.Height / 4.0f;
						}

						if (mArea.isLegendZoned)
						{
							// Level 0 has no level below it, so no zone is filled for it. Other
							// levels fill with the color of the level below.
							if (lindex != 0)
							{
								SolidBrush br = new SolidBrush(con.Levels[lindex - 1].Style.FillColor);
								Pen p = new Pen(br.Color);
								g.FillRectangle(br, zoneR);
								g.DrawRectangle(p, zoneR.X, zoneR.Y, zoneR.Width, zoneR.Height);
								p.Dispose();
								br.Dispose();
							}
						}
						if (mArea.isLegendContoured && legendType == LegendTypeEnum.Continuous)
						{
							Pen pn = lvl.Style.LineStyle.CreatePen();
							// Width 0 makes GDI+ draw a one-pixel line whatever the contour line
							// width is.
							pn.Width = 0;
							// When contours are zoned and the elevation is not shaded, the line
							// takes the zone fill color.
							if (mArea.ChartGroups[0].Contour.IsZoned && !((VeldeRix)m_owner).ChartGroups[0].Elevation.IsShaded)
								pn.Color = lvl.Style.FillColor;
							if (orientation == LegendOrientationEnum.Horizontal)
							{
								g.DrawLine(pn, zoneR.X, zoneR.Top, zoneR.X, zoneR.Bottom);
							}
							else
							{
								g.DrawLine(pn, zoneR.Left, zoneR.Top, zoneR.Right, zoneR.Top);
							}
							pn.Dispose();
						}
					}
				}
			}
		}

		/// <summary>
		/// Retrieves chart legend width. Overridden.
		/// </summary>
		/// <param name="g">Graphics context to draw on.</param>
		/// <param name="height">Chart height.</param>
		protected override int GetContentWidthHor(System.Drawing.Graphics g, int height)
		{
			int wid = base.GetContentWidthHor(g, height);
			int zw = 0;
			// In a continuous grid legend, extra width is added for the zone column, and the
			// content offset moves by that column as well.
			if (legendType == LegendTypeEnum.Continuous && mArea.ChartGroups[0].ChartData.Layout != DataLayoutEnum.PointData)
			{
				if (m_row > 1)
				{
					zw = m_colw + ChartDrawing.ScaleWidth(m_colw);
				}
				else
				{
					zw = ChartDrawing.ScaleWidth(m_colw);
				}
				HorizontalOffset += m_colw + ChartDrawing.ScaleWidth(m_colw);
			}
			return wid + zw;
		}

		/// <summary>
		/// Retrieves chart legend height. Overridden.
		/// </summary>
		/// <param name="g">Graphics context to draw on.</param>
		/// <param name="height">Chart height.</param>
		protected override int GetContentHeightVert(System.Drawing.Graphics g, int height)
		{
			int tem = base.GetContentHeightVert(g, height);
			// A zoned continuous legend spanning several columns gets one more row of height.
			if (legendType == LegendTypeEnum.Continuous && m_col > 1 && mArea.ChartGroups[0].ChartData.Layout != DataLayoutEnum.PointData)
			{
				if (mArea.isLegendZoned)
					return tem + m_rowh;
			}
			return tem;
		}

		/// <summary>
		/// Adjust legend row height: for a vertical continuous legend the row is two times bigger than for others.
		/// </summary>
		/// <param name="rh">Original row height.</param>
		/// <returns>Adjusted value.</returns>
		protected override int AdjustRowHeight(int rh)
		{
			// Keep this condition equal to the ones in GetImageWidth and Draw. All three must
			// agree on when the vertical continuous layout applies.
			if (GetResolvedLayout() == ChartMode.ModeB && legendType == LegendTypeEnum.Continuous && mArea.ChartGroups[0].ChartData.Layout != DataLayoutEnum.PointData)
				return 2 * rh;
			return rh;
		}

		/// <summary>
		/// Adjust legend image width for a vertical continuous legend.
		/// </summary>
		/// <param name="g">Graphics context to draw on.</param>
		/// <param name="height">Chart height.</param>
		protected override int GetImageWidth(Graphics g, int height)
		{
			int tem = base.GetImageWidth(g, height);
			if (GetResolvedLayout() == ChartMode.ModeB && legendType == LegendTypeEnum.Continuous && mArea.ChartGroups[0].ChartData.Layout != DataLayoutEnum.PointData)
				return ChartDrawing.ScaleWidth(tem);
			return tem;
		}

		/// <summary>
		/// Draws the chart legend on the given graphics context.
		/// </summary>
		/// <param name="g">The Graphics object in which to draw.</param>
		/// <param name="r">The rectangle to draw onto.</param>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override void Draw(Graphics g, Rectangle r)
		{
			ChartMode o = GetResolvedLayout();
			// Entries are vertically centered except in the vertical continuous grid legend, where
			// they are top aligned.
			m_alignvert = C1.Util.Styles.AlignVertEnum.Center;
			if (o == ChartMode.ModeB && legendType == LegendTypeEnum.Continuous && mArea.ChartGroups[0].ChartData.Layout != DataLayoutEnum.PointData)
				m_alignvert = C1.Util.Styles.AlignVertEnum.Top;
			// Drawing is clipped to the legend bounds, and the caller's clip is put back
			// afterwards.
			Region r0 = g.Clip;
			g.SetClip(new Rectangle(m_location, m_size));
			base.Draw(g, r);
			g.Clip = r0;
		}

		/// <summary>
		/// Gets or sets legend type as a collection of steps.
		/// </summary>
		[XmlAttribute, DefaultValue(LegendTypeEnum.Continuous), LocalizedDescription("Gets or sets the legend type of zoned chart.")] public LegendTypeEnum Type
		{
			get
			{
				return legendType;
			}
			set
			{
				legendType = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets legend format string for the Contour AutoZone vertical legend using numericals.
		/// </summary>
		[LocalizedDescription("Gets or sets the legend format string for numerical values."), XmlAttribute, DefaultValue("")] public string FormatString
		{
			get
			{
				return mStringFormat;
			}
			set
			{
				mStringFormat = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the separator between range values in the Steped legend.
		/// </summary>
		[LocalizedDescription("Gets or sets the separator between range values of a stepped legend."), DefaultValue(LegendSeparatorEnum.Ellipsis), RefreshProperties(RefreshProperties.Repaint), XmlAttribute] public LegendSeparatorEnum Separator
		{
			get
			{
				return separator;
			}
			set
			{
				separator = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets chart legend visibility.
		/// </summary>
		[LocalizedDescription("Gets or sets legend visibility."), XmlAttribute] public bool Visible
		{
			get
			{
				return mbVisible;
			}
			set
			{
				mbVisible = value;
				// mbVisible keeps the requested value. The base visibility follows it only while
				// the area has a legend; UpdateVisibility reapplies it later.
				if (mArea != null && mArea.isLegend)
				{
					m_visible = value;
				}
				NotifyChanges();
			}
		}
		/// <summary>
		/// Gets legend style.
		/// </summary>
		[LocalizedDescription("Gets the legend style.")]
		public Style Style
		{
			get
			{
				return mArea.mChart.LegendStyle;
			}
		}

		///<summary>
		///Request to refresh the chart.
		///</summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void NotifyChanges()
		{
			// Before an area is attached, change notifications are dropped.
			if (mArea != null)
				base.NotifyChanges();
		}

		/// <summary>
		/// Determines if a series is located in the given coordinates.
		/// </summary>
		/// <param name="x">Coordinate on the X axis (pixels).</param>
		/// <param name="y">Coordinate on the Y axis (pixels).</param>
		/// <param name="seriesIndex">Output: the index of the series in question provided that one is found.</param>
		/// <returns>True if any series covers point specified by x and y, otherwise False.</returns>
		public bool SeriesFromCoord(int x, int y, ref int seriesIndex)
		{
			bool ret = false;
			seriesIndex = -1;
			// Returns the first entry whose bounds contain the point. Bounds stay empty until
			// SetSeriesRect sets them.
			foreach (LegendSeriesList.LegendSeriesEntry ser in GetSeries())
			{
				if (ser.bounds.Contains(x, y))
				{
					seriesIndex = ser.seriesIndex;
					ret = true;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Retrieves the bounding rectangle of the series item and its label within the Legend.
		/// </summary>
		/// <param name="seriesIndex">Index of a series to request info for.</param>
		/// <returns>A Rectangle that specify the bounds of the Legend item</returns>
		public Rectangle RectFromSeries(int seriesIndex)
		{
			Rectangle r = Rectangle.Empty;
			foreach (LegendSeriesList.LegendSeriesEntry ser in GetSeries())
			{
				if (ser.seriesIndex == seriesIndex)
				{
					r = ser.bounds;
					break;
				}
			}

			return r;
		}

		/// <summary>
		/// Gets or sets legend orientation.
		/// </summary>
		[DefaultValue(LegendOrientationEnum.Auto), LocalizedDescription("Gets or sets the legend orientation"), RefreshProperties(RefreshProperties.Repaint), XmlAttribute]
		public new LegendOrientationEnum Orientation
		{
			get
			{
				return (LegendOrientationEnum)base.Layout;
			}
			set
			{
				base.Layout = (ChartMode)value;
			}
		}

		/// <summary>
		/// Gets or sets the overall position of the legend within the chart area.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint), Browsable(true), EditorBrowsable(EditorBrowsableState.Always), LocalizedDescription("Gets or sets the general positioning of the legend")]
		public new CompassEnum Compass
		{
			get
			{
				return (CompassEnum)base.Compass;
			}
			set
			{
				base.Compass = (C1.Win.DorviRoBase.CompassEnum)value;
			}
		}

		/// <summary>
		/// Gets if the legend type is contious.
		/// </summary>
		protected override bool IsContinious
		{
			get
			{
				return legendType == LegendTypeEnum.Continuous;
			}
		}

		internal void UpdateVisibility()
		{
			if (mArea.isLegend)
			{
				m_visible = this.mbVisible;
			}
			else
			{
				m_visible = false;
			}
		}

		internal class LegendSeriesList : ArrayList, IChartSeriesInfo
		{
			internal Chart3DData chartData;
			private Chart3DArea mArea;
			private Chart3DLegend mLegend;

			public LegendSeriesList(Chart3DData cd, Chart3DArea ca, Chart3DLegend cl)
			{
				chartData = cd;
				mArea = ca;
				mLegend = cl;
				// Count is the overridden property: the series count for point data, or the
				// contour level count for grid data. It is zero when there is no data set.
				int n = Count;
				for (int i = 0; i < n; i++)
				{
					LegendSeriesEntry xr = new LegendSeriesEntry(i);
					this.Add(xr);
				}
			}

			/// <summary>
			/// Gets a number of series in the collection.
			/// </summary>
			public new int Count
			{
				get
				{
					int count = 0;
					if (chartData.Set != null)
					{
						DataLayoutEnum y = chartData.Set.DataLayout;
						if (y == DataLayoutEnum.PointData)
						{
							count = ((Chart3DDataSetPoint)chartData.Set).SeriesCollection.Count;
						}
						else
						{
							Chart3DDataSetGrid ls = null;
							if (chartData.Set is Chart3DDataSetGrid)
								ls = (Chart3DDataSetGrid)chartData.Set;
							if (ls != null)
							{
								count = mArea.ChartGroups[0].Contour.NumLevels;
							}
						}
					}
					return count;
				}
			}

			/// <summary>
			/// Returns the labels of the collection.
			/// </summary>
			/// <returns>Collection of labels.</returns>
			public string[] GetLabels()
			{
				int n = 0;
				string[] sl = null;
				DataLayoutEnum y = chartData.Set.DataLayout;
				if (y == DataLayoutEnum.PointData)
				{
					Chart3DDataSetPoint cs = (Chart3DDataSetPoint)chartData.Set;
					n = cs.SeriesCollection.Count;
					sl = (string[])Array.CreateInstance(typeof(string), n);
					for (int i = 0; i < n; i++)
					{
						sl[i] = cs.SeriesCollection[i].Label;
					}
				}
				else
				{
					Chart3DDataSetGrid ls = null;
					if (chartData.Set is Chart3DDataSetGrid)
						ls = (Chart3DDataSetGrid)chartData.Set;
					if (ls != null)
					{
						// A continuous legend labels every level. A stepped one labels the ranges
						// between levels, so it has one fewer entry.
						if (mLegend.Type == LegendTypeEnum.Continuous)
						{
							n = mArea.ChartGroups[0].Contour.NumLevels;
						}
						if (mLegend.Type == LegendTypeEnum.Stepped)
						{
							n = mArea.ChartGroups[0].Contour.NumLevels - 1;
						}
						// Ellipsis is used unless Dash is selected; any other separator value also
						// gives " .. ".
						string sp = " .. ";
						if (mLegend.Separator == LegendSeparatorEnum.Dash)
						{
							sp = " - ";
						}
						else if (mLegend.Separator == LegendSeparatorEnum.Ellipsis)
						{
							sp = " .. ";
						}
						sl = (string[])Array.CreateInstance(typeof(string), n);
						for (int i = 0; i < n; i++)
						{
							// Text is filled from the highest index down, matching the reversed
							// level order used when drawing.
							sl[i] = mArea.ChartGroups[0].Contour.GetLegendText(n - 1 - i, mLegend.Type, mLegend.FormatString, sp);
						}
					}
				}
				return sl;
			}

			/// <summary>
			/// Returns labels of the collection without duplicates.
			/// </summary>
			/// <returns>Collection of labels without duplicates.</returns>
			public string[] GetLabelsUnique()
			{
				// No duplicate removal is done here; this returns exactly what GetLabels returns.
				return GetLabels();
			}

			/// <summary>
			/// Sets rectangle coordinates of the series label in the legend area.
			/// </summary>
			/// <param name="i">Index of a label in the collection.</param>
			/// <param name="r">Rectangle coordinates to set.</param>
			public void SetSeriesRect(int i, Rectangle r)
			{
				LegendSeriesEntry xr = (LegendSeriesEntry)this[i];
				if (xr != null)
				{
					xr.bounds = r;
				}
			}

			internal class LegendSeriesEntry
			{
				internal int seriesIndex;
				internal Rectangle bounds = Rectangle.Empty;

				internal LegendSeriesEntry(int i)
				{
					seriesIndex = i;
				}
			}
		}
	}


	/// <summary>
	/// Represents the point in 3D Chart.
	/// </summary>
	[TypeConverterAttribute(typeof(Chart3DPoint.TypeConverter))]
	public struct Chart3DPoint
	{
		private double _x;
		private double _y;
		private double _z;

		/// <param name="x">The x-coordinate of the point.</param>
		/// <param name="y">The y-coordinate of the point.</param>
		/// <param name="z">The z-coordinate of the point.</param>
		public Chart3DPoint(double x, double y, double z)
		{
			this._x = x;
			this._y = y;
			this._z = z;
		}

		/// <summary>
		/// Coverts Chart3DPoint structure to its equivalent String representation.
		/// </summary>
		/// <returns>String representation of Chart3DPoint structure.</returns>
		public override string ToString()
		{
			// The output is separated by semicolons and carries no names, so it does not have the
			// comma "name=value" form that ObjFromString reads.
			return string.Format(CultureInfo.InvariantCulture, "{0}; {1}; {2}", _x, _y, _z);
		}

		/// <summary>
		/// Gets or sets the x coordinate of the point.
		/// </summary>
		[XmlAttribute()]
		public double X
		{
			get { return this._x; }
			set { this._x = value; }
		}

		/// <summary>
		/// Gets or sets the y coordinate of the point.
		/// </summary>
		[XmlAttribute()]
		public double Y
		{
			get { return this._y; }
			set { this._y = value; }
		}

		/// <summary>
		/// Gets or sets the z coordinate of the point.
		/// </summary>
		[XmlAttribute()]
		public double Z
		{
			get { return this._z; }
			set { this._z = value; }
		}

		/// <summary>
		/// Converts the Chart3DPoint structure to and from string.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public class TypeConverter : dorviRoToStringTypeConverter
		{
			/// <summary>
			/// Converts the string to the Chart3DPoint.
			/// </summary>
			/// <param name="obj">Chart3DPoint object provided for the context.</param>
			/// <param name="str">String to convert.</param>
			/// <returns>A Chart3DPoint instance.</returns>
			protected override object ObjFromString(object obj, string str)
			{
				Chart3DPoint pt = (Chart3DPoint)CreateContextObject(obj, typeof(Chart3DPoint));
				if (str != null && !str.Equals(string.Empty))
				{
					// The expected form is "X=1,Y=2,Z=3" with invariant-culture numbers. The parts
					// are read by position, so a parameter's name is ignored; a part without
					// exactly one '=' leaves that coordinate as it was.
					string[] sp = str.Split(new char[] { ',' });
					// On a parse failure the coordinates already parsed are kept and the rest stay
					// as they were.
					try
					{
						string[] param;
						if (sp.Length > 0)
						{
							param = sp[0].Split(new char[] { '=' });
							if (param.Length == 2)
								pt.X = double.Parse(param[1], CultureInfo.InvariantCulture);
						}
						if (sp.Length > 1)
						{
							param = sp[1].Split(new char[] { '=' });
							if (param.Length == 2)
								pt.Y = double.Parse(param[1], CultureInfo.InvariantCulture);
						}
						if (sp.Length > 2)
						{
							param = sp[2].Split(new char[] { '=' });
							if (param.Length == 2)
								pt.Z = double.Parse(param[1], CultureInfo.InvariantCulture);
						}
					}
					catch
					{
					}
				}
				return pt;
			}
		}
	}

	internal class DepthPoint : IComparable
	{
		private double xd;
		private double yd;
		private double zd;
		private double rd;
		private int cur;
		private float xf;
		private float yf;
		internal int sortIndex;

		/// <summary>
		/// Sorts by descending depth so that deeper points come first. At equal depth, the higher
		/// sortIndex comes first, which keeps the order fixed for equal depths.
		/// </summary>
		public int CompareTo(object obj)
		{
			DepthPoint oth = (DepthPoint)obj;
			if (rd > oth.rd)
				return -1;
			if (rd < oth.rd)
				return 1;
			if (this.sortIndex > oth.sortIndex)
				return -1;
			if (this.sortIndex < oth.sortIndex)
				return 1;
			return 0;
		}

		internal void SetPosition(veldeRixVector p)
		{
			xd = p.x;
			yd = p.y;
			zd = p.z;
		}
		internal void SetPositionFloat(float a, float b, float c)
		{
			xd = a;
			yd = b;
			zd = c;
		}

		internal void SetPositionDouble(double a, double b, double c)
		{
			xd = a;
			yd = b;
			zd = c;
		}

		public DepthPoint(Chart3DPoint pt)
		{
			xd = pt.X;
			yd = pt.Y;
			zd = pt.Z;
		}

		public DepthPoint() { 
		}

		public double PosX
		{
			get { return xd; }
			set { xd = value; }
		}

		public double PosY
		{
			get { return yd; }
			set { yd = value; }
		}

		public double PosZ
		{
			get { return zd; }
			set { zd = value; }
		}

		internal double Depth
		{
			get { return rd; }
			set { rd = value; }
		}

		internal float ScreenScale
		{
			get { return xf; }
			set { xf = value; }
		}

		internal float ScreenOffset
		{
			get { return yf; }
			set { yf = value; }
		}

		internal int Index
		{
			get { return cur; }
			set { cur = value; }
		}
	}
}
