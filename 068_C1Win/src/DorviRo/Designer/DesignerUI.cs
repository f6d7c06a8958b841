/*
 * Adds on-chart editing to a DorviRo chart, either at design time through a ChartDesigner or at
 * runtime when built directly on a chart. Mouse movement goes to GetHitTest, which sets the
 * current region (m_hittest) and its rectangle (m_hitRect), updates the label-anchor and series
 * hover helpers, and refreshes the status text. Painting then draws the selection handles,
 * toolbars and highlights for that state. Clicks are routed to the toolbars, an inline text box or
 * a property page. Mouse down, move and up drive DragBegin, DragMove and DragEnd to move labels or
 * their anchors. The m_inUI flag is shared by every menu, dialog and popup; while it is set, hit
 * testing is frozen and the next click is swallowed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;

using System.ComponentModel.Design;
using System.Drawing.Design;

using Controls = C1.Win.DorviRoBase.Designer;

using C1.Util.Localization;
using C1.Win.DorviRoBase;
using C1.Win.DorviRoBase.Designer;
using C1.Win.DorviRo.Designer;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Chart designer UI wrapper.
	/// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class DesignerUI : Controls.BaseDesignerUI
	{
		/// <summary>
		/// Holds the label placement being edited during a drag. DragBegin loads compass and offset
		/// for MoveLabel, or series and point index for MoveAnchor. DragMove and GetLabelHitInfo
		/// update the copy in place through the labelAnchorInfo field, and DragEnd writes it back
		/// to the label.
		/// </summary>
		private struct LabelDragState
		{
			public LabelCompassEnum compass;
			public int offset;
            public int seriesIndex;
            public int pointIndex;

			/// <summary>
			/// Copies only compass and offset; seriesIndex and pointIndex are filled separately by
			/// DragBegin when an anchor drag starts.
			/// </summary>
			public void LoadFromLabel(Label info)
			{
				compass = info.Compass;
				offset = info.Offset;
			}
			public void ApplyToLabel(Label info)
			{
				info.Compass = compass;
				info.Offset = offset;
			}
		}

		/// <summary>
		/// Tracks which chart label has its first anchor point under the cursor. DragBegin,
		/// UpdateTooltip and GetHitTest read hoverLabel to decide whether an anchor drag or anchor
		/// tooltip applies.
		/// </summary>
		private class LabelHitTester
		{
			public Label hoverLabel = null;
			private DorviRo _chart = null;

			public LabelHitTester(DorviRo chart)
			{
				_chart = chart;
			}

			/// <summary>
			/// Scans labels in collection order and takes the first whose anchor point is strictly
			/// within 5 pixels. For example, an anchor at (100,100) with the cursor at (103,103)
			/// gives 18 and is hit, while (103,104) gives 25 and is not. Returns true only when the
			/// hovered label changes, including a change to null, so the caller repaints only then.
			/// </summary>
			public bool UpdateHoverLabel(int x, int y)
			{
				Label label = null;
				LabelsCollection labels = _chart.ChartLabels.LabelsCollection;
				for (int i=0; i<labels.Count; i++)
				{
					// Only AnchorPoints[0] is tested, so the collection is expected to hold at
					// least one anchor point for every label.
					Point point = labels[i]._label.AnchorPoints[0];
					float dx = point.X - x;
					float dy = point.Y - y;
					if ((dx*dx + dy*dy) < 25) // 5 pixels
					{
						label = labels[i];
						break;
					}
				}

				if (hoverLabel != label)
				{
					hoverLabel = label;
					return true;
				}
				return false;
			}

			public void DrawHoverLabel(Graphics g)
			{
				DrawLabelMarker(g, hoverLabel);
			}

			/// <summary>
			/// Draws nothing when there is no label or when either anchor coordinate is
			/// int.MinValue. Otherwise it draws a 10 pixel circle with a 14 pixel crosshair on the
			/// anchor and selection handles around the label's own rectangle.
			/// </summary>
			public void DrawLabelMarker(Graphics g, Label label)
			{
				if (label != null)
				{
					Point point = label._label.AnchorPoints[0];
					if (point.X != int.MinValue && point.Y != int.MinValue)
					{
						Pen pen = SystemPens.ControlText;
						g.DrawEllipse(pen, point.X-5, point.Y-5, 10, 10);
						g.DrawLine(pen, point.X-7, point.Y, point.X+7, point.Y);
						g.DrawLine(pen, point.X, point.Y-7, point.X, point.Y+7);
						ResizeHandles.DrawSelection(g, label._label._rect);
					}
				}
			}
		}

		/// <summary>
		/// Remembers the group and series under the cursor, found either in the plot area or in the
		/// legend. It draws box handles on that series' points, bars or pie slices, and around its
		/// legend entry. HasSelection is what chart_Click and GetHitTest use to decide that a data
		/// series, not a region, is the target.
		/// </summary>
		private class SeriesHighlighter
		{
			private DorviRo _chart = null;
			public int hoveredGroup = -1;
			public int hoveredSeries = -1;
			public int hoveredPoint = -1;

			public SeriesHighlighter(DorviRo chart)
			{
				_chart = chart;
			}

			/// <summary>
			/// Returns true whenever the hover state changed, which tells GetHitTest to repaint.
			/// When clear is true, no hit test is done: any current highlight is dropped, and true
			/// is returned only if one existed.
			/// </summary>
			public bool UpdateSeriesHover(int x, int y, bool clear)
			{
				if (clear)
				{
					if (!HasSelection)
						return false;
					hoveredGroup = -1;
					hoveredSeries = -1;
					return true;
				}

				// Groups are tried in index order with a 3 pixel tolerance. The first group that
				// reports a series returns at once, whether or not the hover changed. If no group
				// hits, control falls through to the reset at the end.
				if (_chart._chartarea.GetPlotArea()._rect.Contains(x, y))
				{
					for (int i=0; i<_chart.ChartGroups.ChartGroupsCollection.Count; i++)
					{
						int index = -1;
						ChartGroup group = _chart.ChartGroups[i];
						if (HitTestHelper.HitTestSeriesWithTolerance(group, x, y, 3, ref index))
						{
							if (hoveredGroup != i || hoveredSeries != index)
							{
								hoveredGroup = i;
								hoveredSeries = index;
								return true;
							}
							return false;
						}
					}
				}
				else if (((baseChartRect)_chart.Legend.baseLegend)._rect.Contains(x, y))
				{
					int groupIndex = -1;
					int seriesIndex = -1;
					if (_chart.Legend.SeriesFromCoord(x, y, ref groupIndex, ref seriesIndex))
					{
						ChartDataSeries series = _chart.ChartGroups[groupIndex].ChartData[seriesIndex];
						if (series.bounds.Contains(x, y))
						{
							if (hoveredGroup != groupIndex || hoveredSeries != seriesIndex)
							{
								hoveredGroup = groupIndex;
								hoveredSeries = seriesIndex;
								return true;
							}
							return false;
						}
					}
				}

				// Nothing was hit, so any earlier highlight is cleared and reported as a change.
				if (hoveredGroup != -1 || hoveredSeries != -1)
				{
					hoveredGroup = -1;
					hoveredSeries = -1;
					return true;
				}
				return false;
			}

			/// <summary>
			/// The series index is checked against the current series count because the highlight
			/// may outlive a data change. Cylinder bars are treated as an XY plot, so they get
			/// point markers instead of bar rectangles.
			/// </summary>
			public void DrawSeriesHighlight(Graphics g)
			{
				if (hoveredGroup != -1 && hoveredSeries != -1)
				{
					ChartGroup group = _chart.ChartGroups[hoveredGroup];
					if (hoveredSeries >= group.ChartData.SeriesList.Count)
						return;

					ChartDataSeries series = group.ChartData[hoveredSeries];
					Rectangle rect = _chart._chartarea.GetPlotArea()._rect;
					// The plot rectangle is widened by 2 pixels so points lying exactly on its
					// border still get a marker; points outside it are skipped.
					rect.Inflate(2,2);
					Chart2DTypeEnum charttype = group.ChartType;
					if (group.Bar.Appearance == BarAppearanceEnum.Cylinder)
						charttype = Chart2DTypeEnum.XYPlot;
					switch (charttype)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Area:
						case Chart2DTypeEnum.Polar:
						case Chart2DTypeEnum.Radar:
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.Step:
							// Each point whose pixel position can be resolved is marked with a 14
							// by 14 box centred on it.
							int ptnum = series.PointData.Length;
							for (int i=0; i<ptnum; i++)
							{
								int x = -1;
								int y = -1;
								if (group.DataIndexToCoord(hoveredSeries, i, ref x, ref y)
									&& rect.Contains(x, y))
									this.DrawPoint(g, x, y);
							}
							break;

						case Chart2DTypeEnum.Bar:
						case Chart2DTypeEnum.HiLo:
						case Chart2DTypeEnum.HiLoOpenClose:
						case Chart2DTypeEnum.Candle:
							// Empty point rectangles are skipped; the others are widened by 3
							// pixels on every side so the handles sit just outside the bar.
							int barnum = series.PointData.Length;
							for (int i=0; i<barnum; i++)
							{
								RectangleF barrect = group.GetPointRect(hoveredSeries, i);
								if (!barrect.IsEmpty)
								{
									barrect.Inflate(3, 3);
									this.DrawRect(g, barrect);
								}
							}
							break;

						case Chart2DTypeEnum.Pie:
							// For each slice, a line is drawn from the top-left corner of the
							// slice's point rectangle to the slice's data coordinate, with a
							// handle at both ends.
							int pienum = series.PointData.Length;
							for (int i=0; i<pienum; i++)
							{
								RectangleF piearea = group.GetPointRect(hoveredSeries, i);
								int x = -1;
								int y = -1;
								if (group.DataIndexToCoord(hoveredSeries, i, ref x, ref y))
									this.DrawPieLine(g, piearea.X, piearea.Y, x, y);
							}
							break;
					}

					// The legend entry frame is narrowed by 4 pixels on the left and right so its
					// corner handles stay inside the entry.
					if (_chart.Legend.Visible)
					{
						Rectangle legendrect = series.bounds;
						legendrect.Inflate(-4, 0);
						this.DrawRect(g, legendrect);
					}
				}
			}

			/// <summary>
			/// Draws the line, then a 4 by 4 white square with an outline centred on each end, so
			/// the handles cover the line ends.
			/// </summary>
			private void DrawPieLine(Graphics g, float x1, float y1, float x2, float y2)
			{
				Pen pen = SystemPens.ControlText;
				Brush brush = Brushes.White;
				g.DrawLine(pen, x1, y1, x2, y2);
				g.FillRectangle(brush, x1-2f, y1-2f, 4f, 4f);
				g.DrawRectangle(pen, x1-2f, y1-2f, 4f, 4f);
				g.FillRectangle(brush, x2-2f, y2-2f, 4f, 4f);
				g.DrawRectangle(pen, x2-2f, y2-2f, 4f, 4f);
			}

			/// <summary>
			/// Draws the outline, then a white 4 by 4 handle centred on each corner. System pens
			/// are used so the adornments follow the current system colours.
			/// </summary>
			private void DrawRect(Graphics g, RectangleF rect)
			{
				Pen pen = SystemPens.ControlText;
				Brush brush = Brushes.White;
				g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
				g.FillRectangle(brush, rect.Left-2f, rect.Top-2f, 4f, 4f);
				g.DrawRectangle(pen, rect.Left-2f, rect.Top-2f, 4f, 4f);
				g.FillRectangle(brush, rect.Left-2f, rect.Bottom-2f, 4f, 4f);
				g.DrawRectangle(pen, rect.Left-2f, rect.Bottom-2f, 4f, 4f);
				g.FillRectangle(brush, rect.Right-2f, rect.Bottom-2f, 4f, 4f);
				g.DrawRectangle(pen, rect.Right-2f, rect.Bottom-2f, 4f, 4f);
				g.FillRectangle(brush, rect.Right-2f, rect.Top-2f, 4f, 4f);
				g.DrawRectangle(pen, rect.Right-2f, rect.Top-2f, 4f, 4f);
			}

			/// <summary>
			/// The box spans 7 pixels on each side of the point, for example (93,93) to (107,107)
			/// for a point at (100,100).
			/// </summary>
			private void DrawPoint(Graphics g, int x, int y)
			{
				RectangleF rect = new RectangleF(x-7f, y-7f, 14f, 14f);
				this.DrawRect(g, rect);
			}

			/// <summary>
			/// Requires both group and series; hoveredPoint plays no part here.
			/// </summary>
			public bool HasSelection
			{
				get { return hoveredGroup != -1 && hoveredSeries != -1; }
			}
		}

		/// <summary>
		/// MoveLabel changes a label's compass and offset around a fixed anchor; MoveAnchor moves
		/// the anchor itself, in the way the label's attach method defines.
		/// </summary>
		private enum DragMode
		{
			None = 0,
			MoveLabel = 1,
			MoveAnchor = 2,
		}

        private ChartDesigner _chartdesigner;
        
		private SeriesHighlighter _selector;
		private ContextMenu m_contextmenu_layout;
		private ContextMenu m_contextmenu_data;
		private ImageContextMenu m_contextmenu_charttype;
		private ImageContextMenu m_contextmenu_charttype2;
		private ContextMenu m_contextmenu_compass;
		private ContextMenu m_contextmenu_plotarea;
		private ContextMenu m_contextmenu_label;
		private LabelDragState labelAnchorInfo;
		private LabelHitTester _anchor;
		private ChartWizard2Form _wizard2;

		/// <summary>
		/// Selection handles around the current region. GetHitTest treats a cursor over them like a
		/// cursor over a toolbar, so the region and highlight stay as they are.
		/// </summary>
		private ResizeHandles m_headerfooterctrl = new ResizeHandles();
		/// <summary>
		/// Rectangle of the region last hit. GetHitTest compares it by value to detect a region
		/// change, and PaintAdornments refreshes it from the live element bounds.
		/// </summary>
		private Rectangle m_hitRect = Rectangle.Empty;
		/// <summary>
		/// Current chart region under the cursor. It drives the secondary toolbar layout, tooltips,
		/// the selection, the property page choice and click handling.
		/// </summary>
		private ChartRegionEnum m_hittest = ChartRegionEnum.None;
		private DorviRo m_dorviro = null;
		/// <summary>
		/// Set while the inline text box is open. It hides both toolbars and is cleared by
		/// EditBox_Closing.
		/// </summary>
		private bool m_hide_all_ctrl = false;
		/// <summary>
		/// Checked by GetHitTest, which returns false at once while it is set; ContextMenu_OnClick
		/// resets it.
		/// </summary>
		private bool m_init_label_ui = false;
		/// <summary>
		/// Axis captured when the compass menu opens, so a compass choice goes to the axis instead
		/// of the generic selection.
		/// </summary>
		private Axis x_axis = null;
		/// <summary>
		/// Label captured when the label menu opens; it is the target of the attach-method
		/// commands.
		/// </summary>
		private Label m_label = null;
		/// <summary>
		/// Screen position of the mouse when the drag began; every drag delta is measured from it.
		/// </summary>
		private Point m_startpos = Point.Empty;
		/// <summary>
		/// Label being dragged. It is non-null only between a successful DragBegin and DragEnd, and
		/// Dragging, DragMove and DragEnd all test it.
		/// </summary>
		private Label m_tooltip = null;
		/// <summary>
		/// Last drag frame. In MoveAnchor mode it is in screen coordinates and is erased by drawing
		/// the same reversible frame again.
		/// </summary>
		private Rectangle m_tooltiprect = Rectangle.Empty;
		/// <summary>
		/// Last anchor crosshair drawn in screen coordinates during MoveAnchor; Point.Empty means
		/// none is on screen.
		/// </summary>
		private Point m_oldEndPoint = Point.Empty;
		/// <summary>
		/// Bitmap of the chart taken at the start of a label move. DragMove draws it on every move
		/// to erase the previous frame, and it is disposed only when the next label move starts.
		/// </summary>
		private Bitmap m_image = null;
		private DragMode m_dragMode = DragMode.None;
		private bool m_mouseenter = false;
		/// <summary>
		/// Axis chosen by InvalidateSelection for an axis region, or null for any other region.
		/// </summary>
		private Axis m_selectedAxis = null;
		/// <summary>
		/// Legend series whose label is being edited in the inline text box. It is set by
		/// ShowContextMenu and consumed by EditBox_Closing, which then writes to the series label
		/// instead of the element text.
		/// </summary>
		private ChartDataSeries selectedLegendEntry = null;
	
		/// <summary>
		/// Initializes the designer UI.
		/// </summary>
		protected void Init()
		{
            // Both helpers and the toolbars read Chart, so each constructor must set
            // _chartdesigner or m_dorviro before calling Init.
            _selector = new SeriesHighlighter(Chart);
            _anchor = new LabelHitTester(Chart);

            toolTipController = new ToolTipController(this);
            
			// GetHitTest stops and restarts this timer whenever the hit region changes.
			m_timer.Tick += new EventHandler(timer_Tick);
			m_timer.Interval = PopupTime;

			// The toolbar must exist before CreateContextMenu, which walks the primary toolbar's
			// buttons to attach menu click handlers.
			this.CreateToolbar();
			this.CreateContextMenu();
			Chart.PaintAfterPlotArea += new PaintEventHandler(PaintAfterPlotArea);
			Chart.Paint +=new PaintEventHandler(chart_Paint);
			Chart.ChartChanged += new EventHandler(Chart_Changed);
		}

		private void PaintAfterPlotArea(object sender, PaintEventArgs e)
		{
			// Series highlights are drawn from this event, after the plot area, and never in web
			// mode.
			if (!(m_isweb))
			{
				Draw_DataSelection(e.Graphics);
			}
		}

		/// <summary>
		/// Draw data selection.
		/// </summary>
		/// <param name="g"></param>
		protected void Draw_DataSelection(Graphics g)
		{
			// Draw adornments.
			m_drawUI = IsSelected && !(m_dragging && !(m_isweb));
			if (m_drawUI)
			{
				_selector.DrawSeriesHighlight(g);
			}
		}
		
		/// <summary>
		/// Only marks the gallery stale. chart_ChartChanged, registered as the primary toolbar's
		/// paint handler, resyncs the chart type buttons on the next toolbar paint.
		/// </summary>
		private void Chart_Changed(object sender, EventArgs e)
		{
			m_updateGallery = true;
		}

		#region Constructors

		/// <summary>
		/// Design-time constructor. Only the control's Click is subscribed here and m_runtime stays
		/// false, so Dispose takes the designer branch.
		/// </summary>
		internal DesignerUI(ChartDesigner designer)
		{
			m_basedesigner = designer;
			_chartdesigner = designer;
			
			_chartdesigner.Control.Click += new EventHandler(chart_Click);
			Init();
		}

		/// <summary>
		/// DorviRo runtime- and design-mode constructor.
		/// </summary>
		/// <param name="chart"></param>
		public DesignerUI(DorviRo chart)
		{
			// Runtime constructor. The six chart events subscribed below are exactly the ones
			// Dispose removes when m_runtime is set.
			m_runtime = true;
			m_basechart = chart;
			m_dorviro = chart;

			m_dorviro.Click += new EventHandler(chart_Click);
			m_dorviro.MouseMove += new MouseEventHandler(Mouse_Move);
			m_dorviro.MouseEnter += new EventHandler(MouseEnter);
			m_dorviro.MouseLeave += new EventHandler(MouseLeave);
			m_dorviro.MouseDown += new MouseEventHandler(Mouse_Down);
			m_dorviro.MouseUp += new MouseEventHandler(Mouse_Up);
			Init();
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Called when the Dispose method is called.
		/// </summary>
		public override void Dispose()
		{
			// Fresh delegates are used to unsubscribe; C# delegate equality compares target and
			// method, so they match the handlers added earlier. After disposal Chart returns null,
			// which many methods here check for.
			if (Chart != null)
			{
				Chart.Paint -= new PaintEventHandler(chart_Paint);
			}

            if (m_runtime)
            {
                if (m_dorviro != null)
                {
                    m_dorviro.Click -= new EventHandler(chart_Click);
                    m_dorviro.MouseMove -= new MouseEventHandler(Mouse_Move);
                    m_dorviro.MouseEnter -= new EventHandler(MouseEnter);
                    m_dorviro.MouseLeave -= new EventHandler(MouseLeave);
                    m_dorviro.MouseDown -= new MouseEventHandler(Mouse_Down);
                    m_dorviro.MouseUp -= new MouseEventHandler(Mouse_Up);
                    m_dorviro = null;
                }
            }
            else
            {
                if (_chartdesigner != null)
                {
                    if (_chartdesigner.Control != null)
                    {
                        _chartdesigner.Control.Click -= new EventHandler(chart_Click);
                    }
                    _chartdesigner = null;
                }
            }
			base.Dispose ();
		}

		private void chart_Paint(object sender, PaintEventArgs e)
		{
			// In the designer, adornments are skipped while the designer reports its UI disabled;
			// they are never drawn in web mode.
			if ((_chartdesigner != null) && (!_chartdesigner.EnableUI)) 
				return;

			if (m_isweb)
				return;

			if (m_drawUI)
			{
				PaintAdornments(e);
			}
		}

		#endregion

		#region Mouse Handling

		/// <summary>
		/// Conditional Mouse_Move event handler.
		/// </summary>
		public void Mouse_Move(Object sender, MouseEventArgs e)
		{
            // During a drag every move goes to DragMove and hit testing is skipped, so the region,
            // highlight and toolbar state stay frozen until the mouse is released.
            if (m_dragging)
            {
                DragMove(e.X, e.Y);
                return;
            }
			Point point = new Point(e.X, e.Y);
            GetHitTest(point);
		}

		/// <summary>
		/// Conditional Mouse_Down event handler.
		/// </summary>
		public void Mouse_Down(Object sender, MouseEventArgs e)
		{
			// A press over the primary toolbar, or over the secondary toolbar while it is shown,
			// starts no drag, so the click can reach the toolbar in chart_Click.
			if (this.PrimaryToolbar != null)
			{
				if (PrimaryToolbar.GetBounds().Contains(e.X, e.Y))
				{
					return;
				}
			}

			if (this.SecondaryToolbar != null)
			{
				if (SecondaryToolbar.GetBounds().Contains(e.X, e.Y) && m_btn_visible)
				{
					return;
				}
			}

			// DragBegin sets m_dragging even when nothing can be dragged.
			DragBegin(e.X, e.Y);
		}

		/// <summary>
		/// Conditional Mouse_Up event handler.
		/// </summary>
		public void Mouse_Up(Object sender, MouseEventArgs e)
		{
			// Every release commits: cancel is always false.
			DragEnd(false);
		}

		#endregion

		#region Public Properties

		private DorviRo Chart
		{
			get
			{
				// At design time the component is returned only if it is a DorviRo or a subclass,
				// and null otherwise. At runtime the chart passed to the constructor is returned.
				if (_chartdesigner != null && _chartdesigner.Control != null)
				{
                    object component = _chartdesigner.Control;
                    Type baseType = typeof(DorviRo);
                    Type type = component.GetType();
                    bool isBaseType = baseType.IsAssignableFrom(type);

                    if (isBaseType)
                        return (DorviRo)component;
                    else
						return null;
				}
				return m_dorviro;
			}
		}

		private bool IsSelected
		{
			get
			{
				// At design time this asks the selection service whether the chart component is
				// selected. Without a designer or without the service it counts as selected.
				if (_chartdesigner != null)
				{
					ISelectionService select = (ISelectionService)_chartdesigner.GetDesignService(typeof(ISelectionService));
					if (select != null)
					{
						return select.GetComponentSelected(_chartdesigner.Component);
					}
				}
				// runtime: always selected.
				return true;
			}
		}

		#endregion

		#region Chart Background Edit

        /// <summary>
        /// Handles chart clicks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		protected void chart_Click(object sender, System.EventArgs e)
        {
            // kill status bar
            toolTipController.SetCurrentText("");

			// Menu popups, dialogs and the inline text box set m_inUI. The first click after one
			// of them only clears the flag, so the click that dismissed a popup does not also act
			// on the chart.
			if (this.m_inUI)
			{ // escape the click latency
				this.m_inUI = false;
				return;
			}
			
			// Toolbar hits are resolved first and stop the click, so a toolbar drawn over an
			// element never also triggers that element.
			Point point = GetCursorPosition();
            if (this.PrimaryToolbar != null)
            {
                if (this.PrimaryToolbar.GetBounds().Contains(point))
                {
                    this.PrimaryToolbar.ClickAt(point);
                    return;
                }
            }
            if (this.SecondaryToolbar != null)
            {
                if (this.SecondaryToolbar.GetBounds().Contains(point) && m_btn_visible)
                {
                    this.SecondaryToolbar.ClickAt(point);
                    return;
                }
            }

			baseChartRect selection = this.Selection;
			if (selection != null)
			{
				// Header, footer, axes and legend text open the inline text box. The legend does
				// so only when no series is hovered, because hovering a legend entry's symbol
				// selects the series, and that case is handled by the branch below.
				if (m_hittest == ChartRegionEnum.Header || m_hittest == ChartRegionEnum.Footer
					|| (m_hittest == ChartRegionEnum.Legend && !_selector.HasSelection)
					|| m_hittest == ChartRegionEnum.XAxis || m_hittest == ChartRegionEnum.YAxis || m_hittest == ChartRegionEnum.Y2Axis)
				{ // Edit properties
					this.ShowContextMenu(selection, point);
					return;
				}
			}
			if (_selector.HasSelection)
			{ // Edit properties
				// Only groups 0 and 1 have data pages; the hovered series index is passed so the
				// page opens on that series.
				switch (_selector.hoveredGroup)
				{
					case 0:
						this.ShowOnePage(PropertyPageFlags.Group0Data, _selector.hoveredSeries);
						break;
					case 1:
						this.ShowOnePage(PropertyPageFlags.Group1Data, _selector.hoveredSeries);
						break;
				}
				return;
			}
		}

		/// <summary>
		/// Despite its name, this opens a PopupEditBox over the clicked element to edit its text.
		/// It hides the toolbars and sets m_inUI until EditBox_Closing runs.
		/// </summary>
		private void ShowContextMenu(baseChartRect rect, Point point)
		{
			m_btn_visible = false;
			this.m_inUI = true;

			PopupEditBox editbox = new PopupEditBox();
            ChartDataSeries series = null;

            Rectangle legendEntryRect = Rectangle.Empty;
            // For a legend entry, the box covers only the text part, right of series.bounds, and
            // it edits the series label instead of the legend's own text.
            if (m_hittest == ChartRegionEnum.Legend)
            {
                int groupIndex = -1;
                int seriesIndex = -1;
                if (Chart.Legend.SeriesFromCoord(point.X, point.Y, ref groupIndex, ref seriesIndex))
                {
                    series = Chart.ChartGroups[groupIndex].ChartData[seriesIndex];
                    this.selectedLegendEntry = series;
                    legendEntryRect = Chart.Legend.RectFromSeries(groupIndex, seriesIndex);
                    // Width is computed before X moves because it needs the original Right. For
                    // example, an entry at X=10 with Width=90 and bounds.Right=30 becomes X=30 and
                    // Width=70.
                    legendEntryRect.Width = legendEntryRect.Right - series.bounds.Right;
                    legendEntryRect.X = series.bounds.Right;
                }
            }
            
            editbox.SetText((series != null) ? series.Label : rect.Text);
			editbox.SetFont(rect.Style.Font);
			m_crect = rect;
			Rectangle popuprect = rect._rect;
			Axis axis = SelectedAxis;
			if (axis != null)
			{
				popuprect = axis._axis.GetBounds();
			}
			else if (!legendEntryRect.IsEmpty)
			{
				popuprect = legendEntryRect;
			}
			// The edit box is a popup placed in screen coordinates, so the client rectangle is
			// converted first.
			popuprect = RectangleToScreen(popuprect);
			editbox.Location = popuprect.Location;

            // For a vertical axis, width and height are swapped so the box stays horizontal. For
            // example, axis bounds of 30 by 200 give a 200 by 30 box at the same top-left corner.
            if (axis != null && axis._axis.IsVertical())
            {
				popuprect.Size = new Size(popuprect.Height, popuprect.Width);
            }
			editbox.Size = popuprect.Size;

			editbox.Closing += new CancelEventHandler(EditBox_Closing);
			m_hide_all_ctrl = true;
			this.InvalidateNotFireChanged();
			editbox.Popup();
		}

		/// <summary>
		/// Handles the mouse entering the chart.
		/// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		public void MouseEnter(Object sender, EventArgs e)
		{
			// m_mouseenter makes PaintAdornments draw the dashed border around a runtime chart.
			m_mouseenter = true;
			this.InvalidateNotFireChanged();
		}

		/// <summary>
		/// Handles the mouse hovering over the chart.
		/// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		public bool MouseHover(Object sender, EventArgs e)
		{
			// DragBegin sets m_dragging even when nothing was picked, which freezes hit testing.
			// Hovering with no label being dragged clears it again. This method always returns
			// true.
			if (this.m_tooltip == null)
			{ // raise DragEnd after hovering.
				m_dragging = false;
			}
			return true;
		}

		/// <summary>
		/// Handles the mouse leaving the chart.
		/// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		public void MouseLeave(Object sender, EventArgs e)
		{
			// Clearing the region stops clicks and tooltips from acting on the last element once
			// the cursor has left.
			m_mouseenter = false;
			this.InvalidateNotFireChanged();
			// clear hittest region.
			m_hittest = ChartRegionEnum.None;
		}

		/// <summary>
		/// Created on first use. Items 0 to 2 are header, footer and legend, in the fixed order
		/// that ContextMenu_Popup indexes. ContextMenu_OnClick dispatches on the localized caption,
		/// so each caption must be unique across all the menus it serves.
		/// </summary>
		private ContextMenu LayoutMenu
		{
			get
			{
				if ( m_contextmenu_layout == null )
				{
					m_contextmenu_layout = new ContextMenu();
					m_contextmenu_layout.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Header"), new EventHandler(ContextMenu_OnClick));
					m_contextmenu_layout.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Footer"), new EventHandler(ContextMenu_OnClick));
                    m_contextmenu_layout.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Legend"), new EventHandler(ContextMenu_OnClick));
					m_contextmenu_layout.Popup +=new EventHandler(ContextMenu_Popup);
				}
				return m_contextmenu_layout;
			}
		}
		
		private void ContextMenu_Popup(object sender, EventArgs e)
		{
			if (Chart != null)
			{
				// Header and footer show as checked only when visible with non-empty text, so an
				// empty visible header can be turned on again with a text filled in.
				this.m_contextmenu_layout.MenuItems[0].Checked = Chart.Header.Visible && Chart.Header.Text.Length > 0;
				this.m_contextmenu_layout.MenuItems[1].Checked = Chart.Footer.Visible && Chart.Footer.Text.Length > 0;
				this.m_contextmenu_layout.MenuItems[2].Checked = Chart.Legend.Visible;
				// Setting m_inUI freezes hit testing while the menu is open and swallows the click
				// that follows.
				this.m_inUI = true;
			}
		}

        /// <summary>
        /// No popup handler is attached, so opening this menu does not set m_inUI.
        /// </summary>
        private ContextMenu DataMenu
        {
            get
            {
                if (this.m_contextmenu_data == null)
                {
                    this.m_contextmenu_data = new ContextMenu();
                    this.m_contextmenu_data.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Edit data series..."), new EventHandler(ContextMenu_OnClick));
                    this.m_contextmenu_data.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Edit data table..."), new EventHandler(ContextMenu_OnClick));
                    this.m_contextmenu_data.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Edit data binding..."), new EventHandler(ContextMenu_OnClick));
                }
                return this.m_contextmenu_data;
            }
        }
		/// <summary>
		/// Shared handler for every text context menu. It works out the command by comparing the
		/// clicked item's caption with the localized strings. The Checked state at click time is
		/// inverted for toggles. Whatever branch runs, the state captured at popup time and m_inUI
		/// are cleared at the end.
		/// </summary>
		private void ContextMenu_OnClick(object sender, EventArgs e)
		{
			string caption = null;
			bool check = false;
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				caption = item.Text;
				check = item.Checked;
			}
			if (caption != null && Chart != null)
			{
				if (caption == C1.Util.Localization.LocalizationManager.GetString("Header"))
				{
					// Turning the header on with empty text fills in the localized word "Header",
					// so the element has a visible size to hit-test and edit. The footer branch
					// does the same.
					Chart.Header.Visible = !check;
					if (Chart.Header.Visible && Chart.Header.Text.Length == 0)
						Chart.Header.Text = C1.Util.Localization.LocalizationManager.GetString("Header");
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Footer"))
				{
					Chart.Footer.Visible = !check;
					if (Chart.Footer.Visible && Chart.Footer.Text.Length == 0)
						Chart.Footer.Text = C1.Util.Localization.LocalizationManager.GetString("Footer");
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Legend"))
				{
					Chart.Legend.Visible = !check;
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Edit data series..."))
				{
					this.ShowOnePage(PropertyPageFlags.Group0Data);
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Edit data table..."))
				{
					this.ShowOnePage(PropertyPageFlags.Group0DataTable);
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Edit data binding..."))
				{
					// m_inUI stays set while the binding dialog is open, so mouse movement over
					// the chart does not change the selection meanwhile.
					m_inUI = true;
					if (_chartdesigner != null)
					{
						_chartdesigner.OnEditDataBindingClick(this, EventArgs.Empty);
					}
					else
					{
						this.Chart.ShowDataBindingDialog();
					}
					m_inUI = false;
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("North"))
				{
					// Compass commands go to the axis captured by ContextMenu_Compass_Popup when
					// there is one, and otherwise to the captured chart rectangle. If neither was
					// captured, nothing changes.
					if (x_axis != null)
					{
						x_axis.Compass = CompassEnum.North;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.North;
					}
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("South"))
				{
					if (x_axis != null)
					{
						x_axis.Compass = CompassEnum.South;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.South;
					}
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("West"))
				{
					if (x_axis != null)
					{
						x_axis.Compass = CompassEnum.West;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.West;
					}
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("East"))
				{
					if (x_axis != null)
					{
						x_axis.Compass = CompassEnum.East;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.East;
					}
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Inverted"))
				{
					// item is non-null here, because a caption is set only when the sender is a
					// MenuItem.
					this.Chart.ChartArea.Inverted = !item.Checked;
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Add/Edit labels..."))
				{
					LabelDialog dialog = new LabelDialog();
					dialog.SetLabelsCollection(this.Chart.ChartLabels.LabelsCollection);
					PlaceDialog(dialog);
					dialog.ShowDialog();
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Attached By Coordinate"))
				{
					// The three attach-method commands act on the label captured by
					// ContextMenu_Label_Popup. SetAnchorMethod converts the anchor so the label
					// stays where it is.
					if (m_label != null)
					{
						this.SetAnchorMethod(m_label, AttachMethodEnum.Coordinate);
					}
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Attached By Data Coordinate"))
				{
					if (m_label != null)
					{
						this.SetAnchorMethod(m_label, AttachMethodEnum.DataCoordinate);
					}
				}
				else if (caption == C1.Util.Localization.LocalizationManager.GetString("Attached By Data Index"))
				{
					if (m_label != null)
					{
						this.SetAnchorMethod(m_label, AttachMethodEnum.DataIndex);
					}
				}
			}
			// clear
			m_label = null;
			// Reset after every command, so a later menu never acts on a stale axis, rectangle or
			// label.
			m_rect = null;
			x_axis = null;
			m_inUI = false;
			m_init_label_ui = false;
		}

		/// <summary>
		/// Position in this image list is the chart family index. The same index selects
		/// GetChartPreset's family, GetSubTypeImages' images and __ChartTypeNames' caption, so
		/// those four orderings (0 to 13) must stay aligned.
		/// </summary>
		private ImageContextMenu ChartTypeMenu
		{
			get
			{
				if (m_contextmenu_charttype == null)
				{
					m_contextmenu_charttype = new ImageContextMenu(
						ChartImageResources.ChartTypeImages(),
						new EventHandler(ContextMenu_ChartType_Select),
						new EventHandler(ContextMenu_ChartType_Preview));
				}
				return m_contextmenu_charttype;
			}
		}

		/// <summary>
		/// index1 picks the preset family and index2 the preset within it. An index1 outside 0 to
		/// 13 yields null, which callers treat as nothing to apply.
		/// </summary>
		private ChartPreset GetChartPreset(int index1, int index2)
		{
			ChartPreset c = null;
            int type_index = index1;
			switch (type_index)
			{
				case 0:
					c = ChartPreset.XYPlotPresets[index2];
					break;
				case 1:
					c = ChartPreset.XYBubblePresets[index2];
					break;
				case 2:
					c = ChartPreset.StepPresets[index2];
					break;
				case 3:
					c = ChartPreset.BarPresets[index2];
					break;
				case 4:
					c = ChartPreset.InvertedBarPresets[index2];
					break;
				case 5:
					c = ChartPreset.AreaPresets[index2];
					break;
				case 6:
					c = ChartPreset.PiePresets[index2];
					break;
				case 7:
					c = ChartPreset.DoughnutPresets[index2];
					break;
				case 8:
					c = ChartPreset.HiLoPresets[index2];
					break;
				case 9:
					c = ChartPreset.PolarPresets[index2];
					break;
				case 10:
					c = ChartPreset.GanttPresets[index2];
					break;
				case 11:
					c = ChartPreset.CylinderBarPresets[index2];
					break;
				case 12:
					c = ChartPreset.ConeBarPresets[index2];
					break;
				case 13:
					c = ChartPreset.PyramidBarPresets[index2];
					break;
			}
			return c;
		}

		/// <summary>
		/// Returns the subtype images for a family index, or null for any index outside 0 to 13,
		/// including -1.
		/// </summary>
		private Image[] GetSubTypeImages(int index)
		{
			int type_index = index;
			switch (type_index)
			{
				case 0:
					return ChartImageResources.LineImages();
				case 1:
					return ChartImageResources.XYImages();
				case 2:
					return ChartImageResources.StepImages();
				case 3:
					return ChartImageResources.ColumnImages();
				case 4:
					return ChartImageResources.BarImages();
				case 5:
					return ChartImageResources.AreaImages();
				case 6:
					return ChartImageResources.PieImages();
				case 7:
					return ChartImageResources.DoughnutImages();
				case 8:
					return ChartImageResources.StockImages();
				case 9:
					return ChartImageResources.PolarImages();
				case 10:
					return ChartImageResources.GanttImages();
				case 11:
					return ChartImageResources.CylinderImages();
				case 12:
					return ChartImageResources.ConeImages();
				case 13:
					return ChartImageResources.PyramidImages();
				default:
					return null;
			}
		}

		/// <summary>
		/// The toolbar button positions come from CreateToolbar: 1 is the chart type and 2 the
		/// subtype. A family change resets the subtype to 0 and applies that family's first preset.
		/// </summary>
		private void ContextMenu_ChartType_Select(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				int index1 = this.ChartTypeMenu.GetItemIndex(item);
				if (index1 >= 0)
				{
					this.ChartSubTypeMenu.SetImages(this.GetSubTypeImages(index1));
					PrimaryToolbar.GetItems().GetItem(1).SetImageIndex(index1);
					PrimaryToolbar.GetItems().GetItem(2).SetImages(this.ChartSubTypeMenu.GetImages());
					PrimaryToolbar.GetItems().GetItem(2).SetImageIndex(0);

					ChartPreset c = GetChartPreset(index1, 0);
					if (c != null)
					{
						// Every property change in this file is wrapped in this
						// ForceAllowAutoScale and RestoreAllowAutoScale pair. GalleryChanged then
						// lets the designer refresh.
						this.Chart.ForceAllowAutoScale();
						c.ApplyToChart(this.Chart);
						this.Chart.RestoreAllowAutoScale();
						this.GalleryChanged();
					}
				}
			}
		}

		private void ContextMenu_ChartType_Preview(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				int index1 = this.ChartTypeMenu.GetItemIndex(item);
				if (index1 >= 0)
				{
					// bounding rect.
					Rectangle rect = new Rectangle(this.ChartTypeMenu.GetMenuLocation(), this.ChartTypeMenu.GetPreferredSize());
					rect.Offset(0, rect.Height);
					rect.Height = 20;
                    if (!(m_isweb))
                    {
                        if (!(this.Chart.ClientRectangle.Contains(rect)))
                        {
							rect.Y = this.ChartTypeMenu.GetMenuLocation().Y-rect.Height-2;
                        }
					}
					this.PaintChartTypeTip(rect, __ChartTypeNames[index1]);
				}
			}
		}

        /// <summary>
        /// Tip captions indexed by the same family index as the chart type menu.
        /// </summary>
        private static string[] __ChartTypeNames = new string[]
            {
                C1.Util.Localization.LocalizationManager.GetString("Line"),
            	C1.Util.Localization.LocalizationManager.GetString("X-Y"),
            	C1.Util.Localization.LocalizationManager.GetString("Step"),
            	C1.Util.Localization.LocalizationManager.GetString("Column"),
            	C1.Util.Localization.LocalizationManager.GetString("Bar"),
            	C1.Util.Localization.LocalizationManager.GetString("Area"),
            	C1.Util.Localization.LocalizationManager.GetString("Pie"),
            	C1.Util.Localization.LocalizationManager.GetString("Doughnut"),
            	C1.Util.Localization.LocalizationManager.GetString("Financial"),
            	C1.Util.Localization.LocalizationManager.GetString("Polar/Radar"),
            	C1.Util.Localization.LocalizationManager.GetString("Gantt"),
            	C1.Util.Localization.LocalizationManager.GetString("Cylindric"),
            	C1.Util.Localization.LocalizationManager.GetString("Cone"),
            	C1.Util.Localization.LocalizationManager.GetString("Pyramid"),
            };

		/// <summary>
		/// Paints a chart type tip.
		/// </summary>
		protected void PaintChartTypeTip(Graphics g, Rectangle r, string text)
		{
			ChartDesignerUtilities.DrawRoundedRectangle(g, SystemBrushes.Window, SystemPens.Highlight, (RectangleF)r, 3);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;
			g.DrawString(text, Control.DefaultFont, SystemBrushes.ControlText, (RectangleF)r, format);
			format.Dispose();
		}

		/// <summary>
		/// Starts with the XY images and 48 by 48 items; ContextMenu_ChartType_Select and
		/// chart_ChartChanged replace the images when the family changes.
		/// </summary>
		private ImageContextMenu ChartSubTypeMenu
		{
			get
			{
				if (m_contextmenu_charttype2 == null)
				{
					m_contextmenu_charttype2 = new ImageContextMenu(ChartImageResources.XYImages(),
						new EventHandler(ContextMenu_ChartSubType_Select),
						new EventHandler(ContextMenu_ChartSubType_Preview));
					m_contextmenu_charttype2.SetImageSize(new Size(48, 48));
				}
				return m_contextmenu_charttype2;
			}
		}

		private void ContextMenu_ChartSubType_Select(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				int index2 = this.ChartSubTypeMenu.GetItemIndex(item);
				if (index2 >= 0)
				{
					PrimaryToolbar.GetItems().GetItem(2).SetImageIndex(index2);
					// The family is read back from primary toolbar button 1's image index, so that
					// button must track the current family; the two handlers above keep it in
					// step.
					ChartPreset c = GetChartPreset(PrimaryToolbar.GetItems().GetItem(1).GetImageIndex(), index2);
					if (c != null)
					{
						this.Chart.ForceAllowAutoScale();
						c.ApplyToChart(this.Chart);
						this.Chart.RestoreAllowAutoScale();
						this.GalleryChanged();
					}
				}
			}
		}

		private void ContextMenu_ChartSubType_Preview(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				int index2 = this.ChartSubTypeMenu.GetItemIndex(item);
				if (index2 >= 0)
				{
					ChartPreset c = GetChartPreset(PrimaryToolbar.GetItems().GetItem(1).GetImageIndex(), index2);
					if (c != null)
					{
						// bounding rect.
						Rectangle rect = new Rectangle(this.ChartSubTypeMenu.GetMenuLocation(), this.ChartSubTypeMenu.GetPreferredSize());
						rect.Offset(0, rect.Height);
						// 30 pixels instead of 20, because the preset description may take two
						// lines.
						rect.Height = 30; // two lines.
						if (!(m_isweb))
						{
							if (!(this.Chart.ClientRectangle.Contains(rect)))
							{
								rect.Y = this.ChartSubTypeMenu.GetMenuLocation().Y-rect.Height-2;
							}
						}
						this.PaintChartTypeTip(rect, c.Describe());
					}
				}
			}
		}

		/// <summary>
		/// Paints a chart type tip on the chart.
		/// </summary>
		protected virtual void PaintChartTypeTip(Rectangle r, string s)
		{
			Graphics g = this.Chart.CreateGraphics();
			this.PaintChartTypeTip(g, r, s);
			g.Dispose();
		}

		/// <summary>
		/// Radio items in the order North, South, West, East; ContextMenu_Compass_Popup shows,
		/// hides and checks them by those indices.
		/// </summary>
		private ContextMenu CompassMenu
		{
			get
			{
				if (m_contextmenu_compass == null)
				{
					m_contextmenu_compass = new ContextMenu();
					m_contextmenu_compass.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("North"), new EventHandler(ContextMenu_OnClick));
					m_contextmenu_compass.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("South"), new EventHandler(ContextMenu_OnClick));
					m_contextmenu_compass.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("West"), new EventHandler(ContextMenu_OnClick));
					m_contextmenu_compass.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("East"), new EventHandler(ContextMenu_OnClick));
					foreach (MenuItem item in m_contextmenu_compass.MenuItems)
					{
						item.RadioCheck = true;
					}
					m_contextmenu_compass.Popup +=new EventHandler(ContextMenu_Compass_Popup);
				}
				return m_contextmenu_compass;
			}
		}

		private void ContextMenu_Compass_Popup(object sender, EventArgs e)
		{
			// The selection and axis are captured at popup time, because m_hittest may change
			// before an item is clicked.
			m_rect = Selection;
			x_axis = SelectedAxis;
			if (m_rect != null)
			{
				foreach (MenuItem item in m_contextmenu_compass.MenuItems)
				{
					item.Checked = false; // reset
					item.Enabled = true;
					item.Visible = true;
				}
				// A vertical axis can only sit west or east, and a horizontal axis only north or
				// south, so the two compass items that do not apply are hidden. Other elements
				// show all four.
				if (x_axis != null)
				{
					if (x_axis._axis.IsVertical())
					{
						this.CompassMenu.MenuItems[0].Visible = false;
						this.CompassMenu.MenuItems[1].Visible = false;
					}
					else
					{
						this.CompassMenu.MenuItems[2].Visible = false;
						this.CompassMenu.MenuItems[3].Visible = false;
					}
				}
				switch (m_rect.Compass)
				{
					case C1.Win.DorviRoBase.CompassEnum.North:
						this.CompassMenu.MenuItems[0].Checked = true;
						break;
					case C1.Win.DorviRoBase.CompassEnum.South:
						this.CompassMenu.MenuItems[1].Checked = true;
						break;
					case C1.Win.DorviRoBase.CompassEnum.West:
						this.CompassMenu.MenuItems[2].Checked = true;
						break;
					case C1.Win.DorviRoBase.CompassEnum.East:
						this.CompassMenu.MenuItems[3].Checked = true;
						break;
				}
				// m_inUI is set only when there is a selection to act on.
				this.m_inUI = true;
			}
		}

		/// <summary>
		/// Item 1 is a separator with no handler; item 0 is the Inverted toggle that
		/// ContextMenu_PlotArea_Popup checks.
		/// </summary>
		private ContextMenu PlotAreaMenu
		{
			get
			{
				if (m_contextmenu_plotarea == null)
				{
					m_contextmenu_plotarea = new ContextMenu();
					m_contextmenu_plotarea.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Inverted"), new EventHandler(ContextMenu_OnClick));
					m_contextmenu_plotarea.MenuItems.Add("-");
					m_contextmenu_plotarea.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Add/Edit labels..."), new EventHandler(ContextMenu_OnClick));
					m_contextmenu_plotarea.Popup +=new EventHandler(ContextMenu_PlotArea_Popup);
				}
				return m_contextmenu_plotarea;
			}
		}

		private void ContextMenu_PlotArea_Popup(object sender, EventArgs e)
		{
			this.m_contextmenu_plotarea.MenuItems[0].Checked = this.Chart.ChartArea.Inverted;
			this.m_inUI = true;
		}

		/// <summary>
		/// Radio items in the order Coordinate, DataCoordinate, DataIndex, matching the indices
		/// ContextMenu_Label_Popup checks.
		/// </summary>
		private ContextMenu LabelMenu
		{
			get
			{
				if (m_contextmenu_label == null)
				{
					m_contextmenu_label = new ContextMenu();
					m_contextmenu_label.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Attached By Coordinate"), new EventHandler(ContextMenu_OnClick));
					m_contextmenu_label.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Attached By Data Coordinate"), new EventHandler(ContextMenu_OnClick));
					m_contextmenu_label.MenuItems.Add(C1.Util.Localization.LocalizationManager.GetString("Attached By Data Index"), new EventHandler(ContextMenu_OnClick));
					foreach (MenuItem item in m_contextmenu_label.MenuItems)
					{
						item.RadioCheck = true;
					}
					m_contextmenu_label.Popup += new EventHandler(ContextMenu_Label_Popup);
				}
				return m_contextmenu_label;
			}
		}

		private void ContextMenu_Label_Popup(object sender, EventArgs e)
		{
			// The label under the current hit region is captured for ContextMenu_OnClick. m_inUI
			// is set even when there is no label.
			m_label = SelectedLabel;
			if (m_label != null)
			{
				foreach (MenuItem item in m_contextmenu_label.MenuItems)
				{
					item.Checked = false; // reset
				}
				switch (m_label.AttachMethod)
				{
					case AttachMethodEnum.Coordinate:
						this.m_contextmenu_label.MenuItems[0].Checked = true;
						break;
					case AttachMethodEnum.DataCoordinate:
						this.m_contextmenu_label.MenuItems[1].Checked = true;
						break;
					case AttachMethodEnum.DataIndex:
						this.m_contextmenu_label.MenuItems[2].Checked = true;
						break;
				}
			}
			this.m_inUI = true;
		}

		#endregion

		#region element drag support

		/// <summary>
		/// Development only property. 
		/// This property applies when a mouse button is pressed over the control, 
		/// until it is released.
		/// </summary>
		/// <returns></returns>
		public bool Dragging
		{
			// True only while a label is actually being dragged, not merely while the button is
			// held.
			get { return m_dragging && this.m_tooltip != null; }
		}

		/// <summary>
		/// Development only function.
		/// </summary>
		public bool DragBegin(int x, int y)
		{
			// m_dragging is set first, so hit testing stops even when Chart is null or nothing can
			// be dragged. A label body under the hit region takes priority over a hovered anchor.
			// Returns true only when a drag actually started.
			m_dragging = true;
			if ( Chart == null )
				return false;

			Label label = SelectedLabel;
			if (label != null)
			{
                if (m_image != null)
				{
					// The previous snapshot is disposed before a new one replaces it; the snapshot
					// is taken as a bitmap so DragMove can draw it back unscaled.
					m_image.Dispose();
				}
				if (m_isweb)
				{
                    m_image = (Bitmap)Chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp, GetSize());
				}
				else
				{
                    m_image = (Bitmap)Chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);
				}

				m_startpos = Control.MousePosition;
				m_tooltip = label;
                labelAnchorInfo.LoadFromLabel(label);
				m_dragMode = DragMode.MoveLabel;

				return true;
			}

			// No label body is selected, but an anchor is under the cursor, so the anchor will be
			// moved. Its current series and point index are remembered, so DragMove can tell when
			// the snapped point changes.
			if (_anchor.hoverLabel != null)
			{
				m_startpos = Control.MousePosition;
				m_tooltip = _anchor.hoverLabel;
				labelAnchorInfo.seriesIndex = m_tooltip.AttachMethodData.SeriesIndex;
				labelAnchorInfo.pointIndex = m_tooltip.AttachMethodData.PointIndex;
				m_dragMode = DragMode.MoveAnchor;

				return true;
			}
			return false;
		}

		/// <summary>
		/// Development only function.
		/// </summary>
		public bool DragMove(int x, int y)
		{
			// Returns false, and draws nothing, unless a label drag is active.
			if (Chart == null)
				return false;

			if (m_tooltip != null)
			{
				// The secondary toolbar is hidden and the hit region cleared, so once the drag
				// ends the next hit test starts afresh.
				m_btn_visible = false;
				m_hitRect = Rectangle.Empty;
				m_hittest = ChartRegionEnum.None;

                if (m_dragMode == DragMode.MoveLabel)
				{ // drag label arrow and label itself.
					// The label move draws straight onto the control. First the start snapshot is
					// drawn to erase the last frame, in web mode at a 2 pixel offset. Then the
					// arrows and the new frame are drawn over it.
					System.Drawing.Graphics g = CreateGraphics();
					if (m_image != null)
					{
                        if (m_isweb)
						{
							g.DrawImageUnscaled(m_image, 2, 2, m_image.Width, m_image.Height);
                        }
						else
						{
                            g.DrawImageUnscaled(m_image, 0, 0, m_image.Width, m_image.Height);
                        }
                    }

					// Gets label anchor point
					Point pp1 = m_tooltip._label.AnchorPoints[0];
                    
					// Eight arrows as long as the current offset spread from the anchor. The
					// diagonal ones use offset divided by √2 on each axis so they have the same
					// length. For example, an offset of 20 gives diagonal steps of 14.
					int radius = labelAnchorInfo.offset;
                    int m_distance = (int)((double)radius / (System.Math.Sqrt(2)));
                    
                    // Draws nail point
					Pen greenPen = new Pen(Color.Blue);
					greenPen.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4f, 6f, false);
					greenPen.CustomStartCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4f, 6f, false);
					// Draws +
					g.DrawLine(greenPen, new Point(pp1.X, pp1.Y - radius), new Point(pp1.X, pp1.Y + radius)); 
					g.DrawLine(greenPen, new Point(pp1.X - radius, pp1.Y), new Point(pp1.X + radius, pp1.Y));
					// Draws x
					g.DrawLine(greenPen, new Point(pp1.X - m_distance, pp1.Y - m_distance), 
						                    new Point(pp1.X + m_distance, pp1.Y + m_distance));
					g.DrawLine(greenPen, new Point(pp1.X - m_distance, pp1.Y + m_distance), 
						                    new Point(pp1.X + m_distance, pp1.Y - m_distance));

					// 1. always use client coord to Label rect.
					Point mousePos = Control.MousePosition;
					// The frame is the label's rectangle shifted by the mouse movement since
					// DragBegin. For example, a start at (500,300) and a current position of
					// (520,290) give xPos=-20 and yPos=10, so the rectangle moves by (20,-10).
					int xPos = m_startpos.X - mousePos.X;
					int yPos = m_startpos.Y - mousePos.Y;
					Rectangle rect2 = m_tooltip._label._rect;
					rect2.Offset(-xPos, -yPos);
                    
					// 2. calculates compass.
					rect2 = this.GetLabelHitInfo(m_tooltip, rect2);

                    greenPen.Width = 2f;
					g.DrawRectangle(greenPen, rect2);
					greenPen.Dispose();
					g.Dispose();
					m_tooltiprect = rect2;

					return true;
                    
				}
				else if (m_dragMode == DragMode.MoveAnchor)
				{
					// The anchor move uses reversible drawing in screen coordinates, where drawing
					// the same shape a second time erases it. So the previous frame and crosshair
					// are drawn again, and forgotten, before anything new is drawn.
					Point point = Control.MousePosition;
					if (!m_tooltiprect.IsEmpty)
					{
						ControlPaint.DrawReversibleFrame(m_tooltiprect, SystemColors.Control, FrameStyle.Thick); // clear
						m_tooltiprect = Rectangle.Empty;
					}
					if (!m_oldEndPoint.IsEmpty)
					{
						Point pp = m_oldEndPoint;
						ControlPaint.DrawReversibleLine(new Point(pp.X-5, pp.Y), new Point(pp.X+5, pp.Y), SystemColors.Control);
						ControlPaint.DrawReversibleLine(new Point(pp.X, pp.Y-5), new Point(pp.X, pp.Y+5), SystemColors.Control);
						m_oldEndPoint = Point.Empty;
					}

					Rectangle drawrect = Rectangle.Empty;
					Point new_anchor = Point.Empty;

					// For data-index labels the anchor snaps to the nearest data point of the
					// label's group. When the point changes, the system cursor jumps onto it. The
					// frame is shifted by the distance between the current anchor and that point.
					if (this.m_tooltip.AttachMethod == AttachMethodEnum.DataIndex)
					{
						int groupIndex = this.m_tooltip.AttachMethodData.GroupIndex;
						if (groupIndex >= 0)
						{
							new_anchor = point;
							// new_anchor keeps the screen position while point becomes client
							// coordinates for the data lookup.
							point = this.Chart.PointToClient(point);
							int seriesIndex = -1;
							int pointIndex = -1;
							int fiveSeries = -1;
							if (this.Chart.ChartGroups[groupIndex].CoordToDataIndex(point.X, point.Y, CoordinateFocusEnum.XandYCoord,
								ref seriesIndex, ref pointIndex, ref fiveSeries)
								&& seriesIndex >= 0 && pointIndex >= 0)
							{
								if (this.Chart.ChartGroups[groupIndex].DataIndexToCoord(seriesIndex, pointIndex, ref x, ref y) == true)
								{
									new_anchor.X = x;
									new_anchor.Y = y;
									new_anchor = this.Chart.PointToScreen(new_anchor);
									if (seriesIndex != labelAnchorInfo.seriesIndex || pointIndex != labelAnchorInfo.pointIndex)
									{
										System.Windows.Forms.Cursor.Position = new_anchor;
										labelAnchorInfo.seriesIndex = seriesIndex;
										labelAnchorInfo.pointIndex = pointIndex;
									}
									// translate from the original coordinates.
									int x_move_distance = this.m_tooltip._label.AnchorPoints[0].X - x;
									int y_move_distance = this.m_tooltip._label.AnchorPoints[0].Y - y;
									drawrect = this.m_tooltip._label._rect;
									drawrect.Offset(-x_move_distance, -y_move_distance);
								}
							}
						}
					}
					else
					{
						// For coordinate and data-coordinate labels the frame and crosshair simply
						// follow the mouse, with no snapping.
						int xPos = this.m_startpos.X - point.X;
						int yPos = this.m_startpos.Y - point.Y;
						drawrect = this.m_tooltip._label._rect;
						drawrect.Offset(-xPos, -yPos);
						new_anchor = point;
					}

					// Point.Empty marks that no crosshair position was found, for example when the
					// data lookup failed.
					if (!new_anchor.IsEmpty)
					{ // refresh here.
						ControlPaint.DrawReversibleLine(new Point(new_anchor.X-5, new_anchor.Y),
							new Point(new_anchor.X+5, new_anchor.Y), SystemColors.Control);
						ControlPaint.DrawReversibleLine(new Point(new_anchor.X, new_anchor.Y-5),
							new Point(new_anchor.X, new_anchor.Y+5), SystemColors.Control);
						m_oldEndPoint = new_anchor;
					}
					if (!drawrect.IsEmpty)
					{
						// The label rectangle is in client coordinates, while the reversible frame
						// needs screen coordinates.
						drawrect = RectangleToScreen(drawrect);
						ControlPaint.DrawReversibleFrame(drawrect, SystemColors.Control, FrameStyle.Thick);
						m_tooltiprect = drawrect;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Calculates the label compass and offset for a dragged label rectangle.
		/// </summary>
		private Rectangle GetLabelHitInfo(Label label, Rectangle rect)
		{
			Point pp1 = label._label.AnchorPoints[0];
            
			float w = rect.Width * 0.5f;
			float h = rect.Height * 0.5f;
			Point cp = rect.Location;
            cp.Offset((int)w, (int)h);
			double diffx = pp1.X - cp.X;
			double diffy = pp1.Y - cp.Y;
			// For example, an anchor at (100,100) with the label centre at (60,100) gives diffx 40
			// and diffy 0, an angle of 0, and therefore West.
			double angle = System.Math.Atan2(diffy, diffx) * 180/System.Math.PI;
            if (angle >= -22.5 && angle <= 22.5)
			{
				labelAnchorInfo.compass = LabelCompassEnum.West;
            }
			else if (angle >= 22.5 && angle <= 67.5)
			{
				labelAnchorInfo.compass = LabelCompassEnum.NorthWest;
            }
			else if (angle >= 67.5 && angle <= 112.5)
			{
				labelAnchorInfo.compass = LabelCompassEnum.North;
            }
			else if (angle >= 112.5 && angle <= 157.5)
			{
				labelAnchorInfo.compass = LabelCompassEnum.NorthEast;
            }
			else if (angle >= -67.5 && angle <= -22.5)
			{
				labelAnchorInfo.compass = LabelCompassEnum.SouthWest;
            }
			else if (angle >= -112.5 && angle <= -67.5)
			{
				labelAnchorInfo.compass = LabelCompassEnum.South;
            }
			else if (angle >= -157.5 && angle <= -112.5)
			{
				labelAnchorInfo.compass = LabelCompassEnum.SouthEast;
            }
			else
			{
				labelAnchorInfo.compass = LabelCompassEnum.East;
            }

            // calculates offset value from anchor point.
			switch (labelAnchorInfo.compass)
			{
				// For the four straight directions, the offset is the gap between the nearest edge
				// and the anchor, and the rectangle is centred on the anchor across that axis. The
				// gap can be negative when the rectangle overlaps the anchor. For example, West
				// with the anchor at X=100, Right=80 and Width=40 gives offset 20 and X=40.
				case LabelCompassEnum.South :
					labelAnchorInfo.offset = rect.Top - pp1.Y;
                    rect.X = pp1.X - (int)w;
					rect.Y = pp1.Y + labelAnchorInfo.offset;
					break;
				case LabelCompassEnum.North :
					labelAnchorInfo.offset = pp1.Y - rect.Bottom;
					rect.X = pp1.X - (int)w;
					rect.Y = pp1.Y - labelAnchorInfo.offset - rect.Height;
					break;
				case LabelCompassEnum.East :
					labelAnchorInfo.offset = rect.Left - pp1.X;
					rect.X = pp1.X + labelAnchorInfo.offset;
					rect.Y = pp1.Y - (int)h;
					break;
				case LabelCompassEnum.West :
					labelAnchorInfo.offset = pp1.X - rect.Right;
					rect.X = pp1.X - labelAnchorInfo.offset - rect.Width;
					rect.Y = pp1.Y - (int)h;
					break;
				// For the diagonals, the offset is the rounded-down distance from the nearest
				// corner to the anchor, and that corner is placed offset/√2 away on both axes. For
				// example, NorthWest with Right=80, Bottom=90 and the anchor at (100,100) gives
				// √500, which is 22. That puts the corner 15 pixels left of and above the anchor.
				// Diagonal offsets are never negative.
				case LabelCompassEnum.NorthWest:
					diffx = rect.Right - pp1.X;
					diffy = rect.Bottom - pp1.Y;
					labelAnchorInfo.offset = (int)System.Math.Sqrt(diffx*diffx + diffy*diffy);
					int new_offset2 = (int)(labelAnchorInfo.offset/(System.Math.Sqrt(2)));
					rect.X = pp1.X - new_offset2 - rect.Width;
					rect.Y = pp1.Y - new_offset2 - rect.Height;
					break;
				case LabelCompassEnum.NorthEast:
					diffx = rect.Left - pp1.X;
					diffy = rect.Bottom - pp1.Y;
					labelAnchorInfo.offset = (int)System.Math.Sqrt(diffx*diffx + diffy*diffy);
					new_offset2 = (int)(labelAnchorInfo.offset/(System.Math.Sqrt(2)));
					rect.X = pp1.X + new_offset2;
					rect.Y = pp1.Y - new_offset2 - rect.Height;
					break;
				case LabelCompassEnum.SouthWest:
					diffx = rect.Right - pp1.X;
					diffy = rect.Top - pp1.Y;
					labelAnchorInfo.offset = (int)System.Math.Sqrt(diffx*diffx + diffy*diffy);
					new_offset2 = (int)(labelAnchorInfo.offset/(System.Math.Sqrt(2)));
					rect.X = pp1.X - new_offset2 - rect.Width;
					rect.Y = pp1.Y + new_offset2;
					break;
				case LabelCompassEnum.SouthEast:
					diffx = rect.Left - pp1.X;
					diffy = rect.Top - pp1.Y;
					labelAnchorInfo.offset = (int)System.Math.Sqrt(diffx*diffx + diffy*diffy);
					new_offset2 = (int)(labelAnchorInfo.offset/(System.Math.Sqrt(2)));
					rect.X = pp1.X + new_offset2;
					rect.Y = pp1.Y + new_offset2;
					break;
			}
			return rect;
		}

		/// <summary>
		/// Development only function.
		/// </summary>
		public bool DragEnd(bool cancel)
		{
			// m_dragging is always cleared, even when no label was being dragged.
			m_dragging = false;
			if ( Chart == null )
				return false;

			if (this.m_tooltip != null)
			{
				// The movement since DragBegin is measured in screen pixels. For example, moving
				// 15 right and 5 down gives xPos=-15 and yPos=5.
				Point mousePos = Control.MousePosition;
				int xPos = m_startpos.X - mousePos.X;
				int yPos = m_startpos.Y - mousePos.Y;

                // A label move writes back the compass and offset last computed by DragMove. If
                // the mouse never moved, these are the values loaded at DragBegin.
                if (m_dragMode == DragMode.MoveLabel)
				{
					this.Chart.ForceAllowAutoScale();
                    labelAnchorInfo.ApplyToLabel(m_tooltip);
					this.Chart.RestoreAllowAutoScale();
                }
				else if (m_dragMode == DragMode.MoveAnchor)
				{
					int groupIndex;
					switch (this.m_tooltip.AttachMethod)
					{
						// Coordinate anchors are pixel positions, so the movement is applied
						// directly. With the example above, X grows by 15 and Y by 5.
						case AttachMethodEnum.Coordinate:
							this.Chart.ForceAllowAutoScale();
							// offset
							this.m_tooltip.AttachMethodData.X -= xPos;
							this.m_tooltip.AttachMethodData.Y -= yPos;
							this.Chart.RestoreAllowAutoScale();
							break;
						case AttachMethodEnum.DataCoordinate:
							// A data-coordinate anchor goes through pixels: it is converted to
							// pixels, moved, then converted back to data. Any conversion that
							// fails leaves the label untouched.
							groupIndex = this.m_tooltip.AttachMethodData.GroupIndex;
							if (groupIndex < 0)
								break;
							int x = -1;
							int y = -1;
							if (this.Chart.ChartGroups[groupIndex].DataCoordToCoord(this.m_tooltip.AttachMethodData.X, this.m_tooltip.AttachMethodData.Y, 
								ref x, ref y) == false)
								break;
							// translate mouse position
							x -= xPos;
							y -= yPos;
							double data_x = -1;
							double data_y = -1;
							if (this.Chart.ChartGroups[groupIndex].CoordToDataCoord(x, y, ref data_x, ref data_y) == false)
								break;
							Axis axis_x = this.Chart.ChartArea.AxisX;
							// Group 0 is measured against the Y axis and any other group against
							// Y2. The result is clamped to the axis minimum and maximum, so the
							// anchor cannot leave the plotted range.
							Axis axis_y = (groupIndex == 0) ? this.Chart.ChartArea.AxisY : this.Chart.ChartArea.AxisY2;
							if (data_x < axis_x.Min)
							{
								data_x = axis_x.Min;
							}
							else if (data_x > axis_x.Max)
							{
								data_x = axis_x.Max;
							}
							if (data_y < axis_y.Min)
							{
								data_y = axis_y.Min;
							}
							else if (data_y > axis_y.Max)
							{
								data_y = axis_y.Max;
							}
							this.Chart.ForceAllowAutoScale();
							this.m_tooltip.AttachMethodData.X = data_x;
							this.m_tooltip.AttachMethodData.Y = data_y;
							this.Chart.RestoreAllowAutoScale();
							break;
						case AttachMethodEnum.DataIndex:
							groupIndex = this.m_tooltip.AttachMethodData.GroupIndex;
							if (groupIndex >= 0)
							{
								// A data-index anchor takes the data point under the final mouse
								// position; if no point is found, the old indices remain.
								mousePos = this.Chart.PointToClient(mousePos);
								int seriesIndex = -1;
								int pointIndex = -1;
								int fiveSeries = -1;
								if (this.Chart.ChartGroups[groupIndex].CoordToDataIndex(mousePos.X, mousePos.Y, CoordinateFocusEnum.XandYCoord,
									ref seriesIndex, ref pointIndex, ref fiveSeries) == true
									&& seriesIndex >= 0 && pointIndex >= 0)
								{
									this.Chart.ForceAllowAutoScale();
									this.m_tooltip.AttachMethodData.SeriesIndex = seriesIndex;
									this.m_tooltip.AttachMethodData.PointIndex = pointIndex;
									this.Chart.RestoreAllowAutoScale();
								}
							}
							break;
					}
				}
				// The drag state is reset, but the start snapshot is kept until the next label
				// move disposes it.
				this.m_tooltiprect = Rectangle.Empty;
				this.m_oldEndPoint = Point.Empty;
				this.m_dragMode = DragMode.None;
				this.m_tooltip = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the chart region at the given coordinates, including the axes.
		/// </summary>
        private ChartRegionEnum GetChartRegionFromCoord(int x, int y)
        {
            ChartRegionEnum hitFlag = Chart.ChartRegionFromCoord(x, y);

            if (hitFlag == ChartRegionEnum.ChartArea || hitFlag == ChartRegionEnum.PlotArea)
			{
				//last check XYZAxis.
                if (Chart.ChartArea.AxisX._axis.GetBounds().Contains(x, y))
                {
                    hitFlag = ChartRegionEnum.XAxis;
                }
                else if (Chart.ChartArea.AxisY._axis.GetBounds().Contains(x, y))
                {
                    hitFlag = ChartRegionEnum.YAxis;
                }
                else if (Chart.ChartArea.AxisY2._axis.GetBounds().Contains(x, y))
                {
                    hitFlag = ChartRegionEnum.Y2Axis;
                }
			}
			return hitFlag;
        }

		/// <summary>
		/// Overrides GetHitTest.
		/// </summary>
		public override bool GetHitTest(Point point)
		{
			if (!IsSelected || Chart == null)
			{
                StatusText = "";
                return false;
            }

			if (m_init_label_ui)
				return false;

			if (m_inUI)
				return true;

			if (m_dragging && !(m_isweb))
			{
				return false;
			}
			
			Point pt = point;
			if (!(m_isweb))
			{
				pt = Control.MousePosition;
				pt = this.Chart.PointToClient(pt);
			}

			// Over the handles or a toolbar, only the tooltip is refreshed, so the region under
			// the toolbar keeps its highlight and the secondary toolbar stays reachable.
			if (m_headerfooterctrl.HitTest(pt) || this.PrimaryToolbar.GetBounds().Contains(pt)
				|| ( m_btn_visible && this.SecondaryToolbar.GetBounds().Contains(pt) ) )
			{
                toolTipController.SetCurrentText(this.GetToolTipText(pt.X, pt.Y));
				if (this.UpdateTooltip(pt.X, pt.Y))
                {
                    InvalidateNotFireChanged();
                }
                return true;
			}

			m_hittest = GetChartRegionFromCoord(pt.X, pt.Y);
			Rectangle hitrect = Rectangle.Empty;
			bool has_control_box = false;
			int index;

			switch (m_hittest)
            {
                case ChartRegionEnum.XAxis:
                    hitrect = Chart.ChartArea.AxisX._axis.GetBounds();
                    has_control_box = true;
                    break;

                case ChartRegionEnum.YAxis:
                    hitrect = Chart.ChartArea.AxisY._axis.GetBounds();
                    has_control_box = true;
                    break;

                case ChartRegionEnum.Y2Axis:
                    hitrect = Chart.ChartArea.AxisY2._axis.GetBounds();
                    has_control_box = true;
                    break;

                case ChartRegionEnum.PlotArea:
                    hitrect = Chart.ChartArea.PlotArea._plotarea._rect;
					break;

				case ChartRegionEnum.Header:
					hitrect = Chart.Header._text._rect;
					has_control_box = true;
					break;

				case ChartRegionEnum.Footer:
					hitrect = Chart.Footer._text._rect;
					has_control_box = true;
					break;

				case ChartRegionEnum.Legend:
					hitrect = ((baseChartRect)Chart.Legend.baseLegend)._rect;
					has_control_box = true;
					break;

				case ChartRegionEnum.ChartArea:
					hitrect = ((baseChartRect)Chart.ChartArea._area)._rect;
					break;

				// A hidden label is treated as no hit, so invisible labels cannot be selected or
				// edited.
				case ChartRegionEnum.ChartLabel:
					index = -1;
					if (Chart.ChartLabels.LabelFromCoord(pt.X, pt.Y, ref index))
					{
						if (index >= 0)
						{
							if (Chart.ChartLabels[index]._label.Visible)
							{
								hitrect = Chart.ChartLabels[index]._label._rect;
							}
							else
							{
								hitrect = Rectangle.Empty;
								m_hittest = ChartRegionEnum.None;
							}
						}
					}
					break;

				default:
					hitrect = Rectangle.Empty;
					break;
			}

			bool update_all = false;
			// A region change hides the secondary toolbar and restarts the popup timer.
			if (hitrect != m_hitRect)
			{
				m_timer.Stop();
				m_btn_visible = false;
				m_timer.Start();
				m_hitRect = hitrect;
				update_all = true;
			}
			bool anchorHit = _anchor.UpdateHoverLabel(pt.X, pt.Y);
            if (anchorHit)
            {
                update_all = true;
            }

			// While the cursor is on a label or a label anchor, any series highlight is cleared,
			// so only one kind of target is active at a time.
			bool special_hit = _anchor.hoverLabel != null || m_hittest == ChartRegionEnum.ChartLabel;
			bool hitSeriesElement = _selector.UpdateSeriesHover(pt.X, pt.Y, special_hit);
            if (hitSeriesElement)
			{
				update_all = true;
			}
            // A hovered series also counts as having controls, so GetHitTest reports true for it.
            if (_selector.HasSelection)
            {
                has_control_box = true;
			}
                
                toolTipController.SetCurrentText(GetToolTipText(pt.X, pt.Y));
                if (this.UpdateTooltip(pt.X, pt.Y))
                {
                    update_all = true;
                }

                // The chart is repainted only when the region, the hover or the status text
                // actually changed.
                if (update_all)
                {
                    InvalidateNotFireChanged();
                }
                return has_control_box;
        }
		
		#endregion

        #region helpers

        /// <summary>
        /// Switches a label to another attach method, converting its current anchor pixel position
        /// into the new form so the label does not jump on screen. It does nothing for a null or
        /// hidden label, or when the method is unchanged. A negative group index becomes 0. If the
        /// conversion fails, the old data is kept but the method still changes.
        /// </summary>
        private void SetAnchorMethod(Label label, AttachMethodEnum method)
		{
			if (label != null && label.Visible && method != label.AttachMethod)
			{
                Chart.ForceAllowAutoScale();
				// for all three method, the label.Offset saves.
				System.Drawing.Point point = label._label.AnchorPoints[0];
			
				switch (method)
				{
					case AttachMethodEnum.Coordinate:
						// just assign the X and Y members.
						label.AttachMethodData.X = point.X;
						label.AttachMethodData.Y = point.Y;
						break;
					case AttachMethodEnum.DataCoordinate:
						// get the DataCoordinates as well as the GroupIndex.
						if (label.AttachMethodData.GroupIndex < 0)
							label.AttachMethodData.GroupIndex = 0;
						int grpidx = label.AttachMethodData.GroupIndex;
                        double dataX = 0d;
						double dataY = 0d;

                        if (Chart.ChartGroups[grpidx].CoordToDataCoord(point.X, point.Y, ref dataX, ref dataY))
						{
                            label.AttachMethodData.X = dataX;
							label.AttachMethodData.Y = dataY;
						}
						break;
					case AttachMethodEnum.DataIndex:
						// get the series and point index, also the new group index.
						if (label.AttachMethodData.GroupIndex < 0)
							label.AttachMethodData.GroupIndex = 0;
						grpidx = label.AttachMethodData.GroupIndex;
						int six = -1;
						int pix = -1;
						int fix = -1;
                        
                        if (Chart.ChartGroups[grpidx].CoordToDataIndex(point.X, point.Y, CoordinateFocusEnum.XandYCoord, ref six, ref pix, ref fix))
						{
							label.AttachMethodData.SeriesIndex = six;
							label.AttachMethodData.PointIndex = pix;
						}
						break;
				}
				// assign the new anchor method.
				label.AttachMethod = method;
                Chart.RestoreAllowAutoScale();
			}
        }

        /// <summary>
        /// Picks the status text, sets m_statusText, and returns true only when the text changed.
        /// Priority runs from the secondary toolbar (region name only), to a hovered anchor, to a
        /// hovered series, to the region with its editing hint. For example, over the X axis with
        /// nothing hovered the text is "Axis" followed by "X: Click to edit text".
        /// </summary>
        private bool UpdateTooltip(int x, int y)
        {
            string tip = "";
            if (this.SecondaryToolbar.GetBounds().Contains(x, y))
            {
                switch (this.m_hittest)
                {
                    case ChartRegionEnum.XAxis:
                        tip = C1.Util.Localization.LocalizationManager.GetString("Axis") + "X";
                        break;
                    case ChartRegionEnum.YAxis:
                        tip = C1.Util.Localization.LocalizationManager.GetString("Axis") + "Y";
                        break;
                    case ChartRegionEnum.Y2Axis:
                        tip = C1.Util.Localization.LocalizationManager.GetString("Axis") + "Y2";
                        break;
                    case ChartRegionEnum.PlotArea:
                        tip = C1.Util.Localization.LocalizationManager.GetString("PlotArea");
                        break;
                    case ChartRegionEnum.Header:
                        tip = C1.Util.Localization.LocalizationManager.GetString("Header");
                        break;
                    case ChartRegionEnum.Footer:
                        tip = C1.Util.Localization.LocalizationManager.GetString("Footer");
                        break;
                    case ChartRegionEnum.Legend:
                        tip = C1.Util.Localization.LocalizationManager.GetString("Legend");
                        break;
                    case ChartRegionEnum.ChartArea:
                        tip = C1.Util.Localization.LocalizationManager.GetString("ChartArea");
                        break;
                    case ChartRegionEnum.ChartLabel:
                        tip = C1.Util.Localization.LocalizationManager.GetString("Label");
                        break;
                }
            }
            else if (_anchor.hoverLabel != null)
            {
                tip = C1.Util.Localization.LocalizationManager.GetString("LabelAnchor: Drag to move label");
            }
            else if (_selector.HasSelection)
            {
                tip = C1.Util.Localization.LocalizationManager.GetString("Data") + ": " + C1.Util.Localization.LocalizationManager.GetString("Click to edit");
            }
            else 
            {
                switch (m_hittest)
				{
					case ChartRegionEnum.XAxis :
						tip = C1.Util.Localization.LocalizationManager.GetString("Axis") + "X: " + C1.Util.Localization.LocalizationManager.GetString("Click to edit text");
						break;
                    case ChartRegionEnum.YAxis:
                        tip = C1.Util.Localization.LocalizationManager.GetString("Axis") + "Y: " + C1.Util.Localization.LocalizationManager.GetString("Click to edit text");
                        break;
                    case ChartRegionEnum.Y2Axis:
                        tip = C1.Util.Localization.LocalizationManager.GetString("Axis") + "Y2: " + C1.Util.Localization.LocalizationManager.GetString("Click to edit text");
                        break;
					case ChartRegionEnum.PlotArea :
                        tip = C1.Util.Localization.LocalizationManager.GetString("PlotArea");
						break;
					case ChartRegionEnum.Header :
                        tip = C1.Util.Localization.LocalizationManager.GetString("Header") + ": " + C1.Util.Localization.LocalizationManager.GetString("Click to edit text");
						break;
					case ChartRegionEnum.Footer :
                        tip = C1.Util.Localization.LocalizationManager.GetString("Footer") + ": " + C1.Util.Localization.LocalizationManager.GetString("Click to edit text");
						break;
					case ChartRegionEnum.Legend :
                        tip = C1.Util.Localization.LocalizationManager.GetString("Legend") + ": " + C1.Util.Localization.LocalizationManager.GetString("Click to edit text");
						break;
					case ChartRegionEnum.ChartArea :
                        tip = C1.Util.Localization.LocalizationManager.GetString("ChartArea");
						break;
					case ChartRegionEnum.ChartLabel :
                        tip = C1.Util.Localization.LocalizationManager.GetString("Label: Drag to change compass and offset");
						break;
				}
			}

			if (tip != m_statusText)
			{
				m_statusText = tip;
				return true;
			}
			return false;
        }
		#endregion

		#region paint helpers

		/// <summary>
		/// Render the adornment, editable chart object.
		/// </summary>
		/// <param name="pe"></param>
		public void PaintAdornments(PaintEventArgs pe)
		{
			// Nothing is drawn when the component is not selected, when there is no chart, or
			// during a non-web drag.
			if (!IsSelected || Chart == null || (m_dragging && !(m_isweb)))
				return;

			Graphics g = pe.Graphics;

			if (this.m_mouseenter || this.m_inUI)
			{ // draw adornments here
                // The dashed client border is drawn only on a runtime chart, while the mouse is
                // inside or a popup is open.
                if (_chartdesigner == null && !m_isweb)
				{
					ControlPaint.DrawBorder(g, ((Control)Chart).ClientRectangle, SystemColors.ControlText, ButtonBorderStyle.Dashed);
				}
			}

			_anchor.DrawHoverLabel(g);

            // The primary toolbar layout is updated before the selection is drawn, because
            // Draw_ControlPoints checks the secondary toolbar against the primary toolbar's
            // bounds.
            this.PrimaryToolbar.UpdateLayout(g);

			if (!m_hitRect.IsEmpty)
			{
				baseChartRect selection = null;
				// m_hitRect is refreshed from the live bounds of the axis or selection, so the
				// handles follow an element that has moved. SelectedAxis still holds what
				// InvalidateSelection computed on the previous paint, because that call comes
				// later, inside Draw_ControlPoints.
				Axis axis = SelectedAxis;
				if (axis != null)
				{
					m_hitRect = axis._axis.GetBounds();
				}
				else
				{
					selection = this.Selection;
					if (selection != null)
					{
						m_hitRect = selection._rect;
					}
				}
                
                Pen pen = SystemPens.ControlText;
                this.Draw_ControlPoints(g, pen, m_hitRect);
			}

            if (!m_hide_all_ctrl)
            {
                if (m_isweb)
                {
                    this.PrimaryToolbar.Paint(g, Point.Empty);
                }
                else
                {
                    this.PrimaryToolbar.PaintAtCursor(g, Chart);
                }
            }

            // The status bar is painted last so it lies over every other adornment.
            PaintStatusBar(g);
		}

		/// <summary>
		/// Draw UI on designer chart.
		/// </summary>
		private void Draw_ControlPoints(Graphics g, Pen pen, Rectangle rect)
		{
			// Secondary toolbar items by index, as built in CreateContextMenu: 0 Properties, 1
			// Edit text, 2 Font, 3 Background, 4 Border, 5 compass menu, 6 plot area menu, 7 label
			// menu. Each region shows only the items that apply to it.
			this.m_headerfooterctrl.SetSelectionRect(rect);
			string s = "";
			Label label = null;

			switch (m_hittest)
			{
				case ChartRegionEnum.Header :
				case ChartRegionEnum.Footer :
					SecondaryToolbar.GetItems().GetItem(0).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(1).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(2).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(3).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(4).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(5).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(6).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(7).SetVisible(false);
					break;
				case ChartRegionEnum.Legend :
					SecondaryToolbar.GetItems().GetItem(0).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(1).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(2).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(3).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(4).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(5).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(6).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(7).SetVisible(false);
					break;
				case ChartRegionEnum.PlotArea :
					SecondaryToolbar.GetItems().GetItem(0).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(1).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(2).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(3).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(4).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(5).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(6).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(7).SetVisible(false);
					s = "Edit plot area ...";
					break;
				case ChartRegionEnum.XAxis :
				case ChartRegionEnum.YAxis :
				case ChartRegionEnum.Y2Axis :
					SecondaryToolbar.GetItems().GetItem(0).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(1).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(2).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(3).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(4).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(5).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(6).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(7).SetVisible(false);
                    s = "Edit x-axis ...";
					break;
				case ChartRegionEnum.ChartArea :
					SecondaryToolbar.GetItems().GetItem(0).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(1).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(2).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(3).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(4).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(5).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(6).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(7).SetVisible(false);
                    s = "Edit chart area ...";
					break;
				case ChartRegionEnum.ChartLabel :
					SecondaryToolbar.GetItems().GetItem(0).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(1).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(2).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(3).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(4).SetVisible(true);
					SecondaryToolbar.GetItems().GetItem(5).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(6).SetVisible(false);
					SecondaryToolbar.GetItems().GetItem(7).SetVisible(true);
					// For a label, its anchor marker is drawn as well, showing where the label is
					// attached.
					label = SelectedLabel;
					break;
			}

			m_headerfooterctrl.Draw(g, s);

			if (label != null)
			{
				this._anchor.DrawLabelMarker(g, label);
			}

            // The selection and axis are recomputed here for the current region, so the menus and
            // toolbar buttons act on what is now highlighted.
            InvalidateSelection();

            if (m_btn_visible && (!m_hide_all_ctrl))
            {
                // The toolbar is not moved while a popup is open, so it stays beside the menu it
                // opened.
                if (m_inUI == false)
                {
                    this.AdjustContextMenu(g, rect);
                }

                // If the toolbar overlaps the primary toolbar, the top-right, bottom-left and
                // bottom-right corners of the element are tried in turn. When all of them overlap,
                // the secondary toolbar is hidden.
                if (this.SecondaryToolbar.GetBounds().IntersectsWith(this.PrimaryToolbar.GetBounds()))
                {
                    this.SecondaryToolbar.SetOrigin(new Point( rect.Right - this.SecondaryToolbar.GetBounds().Width, rect.Location.Y));
                    if (this.SecondaryToolbar.GetBounds().IntersectsWith(this.PrimaryToolbar.GetBounds()))
                    {
                        this.SecondaryToolbar.SetOrigin(new Point( rect.Left, rect.Bottom - this.SecondaryToolbar.GetBounds().Height));
                        if (this.SecondaryToolbar.GetBounds().IntersectsWith(this.PrimaryToolbar.GetBounds()))
                        {
                            this.SecondaryToolbar.SetOrigin(new Point( rect.Right - this.SecondaryToolbar.GetBounds().Width, rect.Bottom - this.SecondaryToolbar.GetBounds().Height));
                            if (this.SecondaryToolbar.GetBounds().IntersectsWith(this.PrimaryToolbar.GetBounds()))
                            {
                                m_btn_visible = false;
                            }
                        }
                    }
                }

                if ( m_btn_visible )
                {
                    if (m_isweb)
                    {
                        this.SecondaryToolbar.Paint(g, Point.Empty);
                    }
                    else
                    {
                        this.SecondaryToolbar.PaintAtCursor(g, Chart);
                    }
                }
            }
        }

		/// <summary>
		/// Move the position of context menu.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		private void AdjustContextMenu(Graphics g, Rectangle rect)
		{
			// The toolbar starts at the element's top-left corner. If it is taller than half the
			// element, or the element is the legend, it moves above or below the element,
			// whichever side has more room. If it would run past the chart's right edge, it is
			// right-aligned with the element. For example, with Top=40, Bottom=200 and a chart
			// height of 300, there are 40 pixels above and 100 below, so it goes below at Y=200.
			this.SecondaryToolbar.SetOrigin(rect.Location);
			this.SecondaryToolbar.UpdateLayout(g);
			Rectangle menurect = this.SecondaryToolbar.GetBounds();
			Size size = Chart.Size;
			if ( menurect.Height > rect.Height/2 || m_hittest == ChartRegionEnum.Legend )
			{ // adjust y-pos
				int dis1 = rect.Top;
				int dis2 = size.Height-rect.Bottom;
				if (dis1 > dis2)
				{
                    this.SecondaryToolbar.SetOrigin(new Point(menurect.X, rect.Top-menurect.Height));
				}
				else
				{
                    this.SecondaryToolbar.SetOrigin(new Point(menurect.X, rect.Bottom));
				}
			}
			if (SecondaryToolbar.GetOrigin().X+menurect.Width > size.Width)
			{ // adjust x-pos
                this.SecondaryToolbar.SetOrigin(new Point(rect.Right-menurect.Width, SecondaryToolbar.GetOrigin().Y));
			}
		}

        private void ShowOnePage(PropertyPageFlags flag)
        {
            // Opens the page with no particular series chosen (-1).
            this.ShowOnePage(flag, -1);
        }

        private void ShowOnePage(PropertyPageFlags flag, int seriesindex)
        {
            // Ignored while another popup is open. m_inUI stays set for as long as the modal
            // wizard is shown, with its tree hidden so only the requested page appears.
            if (Chart == null || m_inUI)
            {
                return;
            }
            m_inUI = true;
            _wizard2 = new ChartWizard2Form(Chart, null, false);
            _wizard2.ActiveNode = flag;
            _wizard2.HideTree = true;
            _wizard2.SeriesIndex = seriesindex;
            _wizard2.Designer = _chartdesigner;

            PlaceDialog(_wizard2);
            _wizard2.ShowDialog();
            m_inUI = false;
        }

		/// <summary>
		/// Context menu selection evaluator.
		/// </summary>
		private void ShowPropertyDialog()
		{
			if (Chart == null || m_inUI)
			{
				return;
			}
			this.m_inUI = true;
			this._wizard2 = new ChartWizard2Form(Chart, null, false);
			// Maps the current region to its property page; a series, a label or no region opens
			// every page.
			switch (m_hittest)
			{
				case ChartRegionEnum.XAxis:
					this._wizard2.ActiveNode = PropertyPageFlags.AxisX;
					break;
				case ChartRegionEnum.YAxis:
					this._wizard2.ActiveNode = PropertyPageFlags.AxisY;
					break;
				case ChartRegionEnum.Y2Axis:
					this._wizard2.ActiveNode = PropertyPageFlags.AxisY2;
					break;
				case ChartRegionEnum.PlotArea:
					this._wizard2.ActiveNode = PropertyPageFlags.AppearancePlotArea;
					break;
				case ChartRegionEnum.Header:
					this._wizard2.ActiveNode = PropertyPageFlags.AppearanceHeader;
					break;
				case ChartRegionEnum.Footer:
					this._wizard2.ActiveNode = PropertyPageFlags.AppearanceFooter;
					break;
				case ChartRegionEnum.Legend:
					this._wizard2.ActiveNode = PropertyPageFlags.AppearanceLegend;
					break;
				case ChartRegionEnum.ChartArea:
					this._wizard2.ActiveNode = PropertyPageFlags.AppearanceChartArea;
					break;
				default:
					this._wizard2.ActiveNode = PropertyPageFlags.All;
					break;
			}
			this._wizard2.HideTree = true;
			this._wizard2.Designer = _chartdesigner;

			PlaceDialog(this._wizard2);
			this._wizard2.ShowDialog();
			this.m_inUI = false;
		}

		private Label SelectedLabel
		{
			get
			{
				// label
				if (m_hittest == ChartRegionEnum.ChartLabel)
				{
					// The label is looked up at the centre of the stored hit rectangle, not at the
					// cursor, so it stays the same while the cursor moves within it. The result is
					// null unless the region is a chart label.
					int x = m_hitRect.X + m_hitRect.Width/2;
					int y = m_hitRect.Y + m_hitRect.Height/2;
					int index = -1;
					if (Chart.ChartLabels.LabelFromCoord(x, y, ref index) == true)
						if (index >= 0)
							return Chart.ChartLabels[index];
				}
				return null;
			}
		}

		private Axis SelectedAxis
		{
			get { return this.m_selectedAxis; }
		}

		private void InvalidateSelection()
		{
			// Everything is cleared first, so regions without an element, such as None, leave no
			// selection and no axis.
			m_selection = null;
			m_selectedAxis = null;
			switch (m_hittest)
			{
				case ChartRegionEnum.XAxis:
					m_selection = Chart._chartarea.GetXAxis();
					m_selectedAxis = this.Chart.ChartArea.AxisX;
					break;
				case ChartRegionEnum.YAxis:
					m_selection = Chart._chartarea.GetYAxis();
					m_selectedAxis = this.Chart.ChartArea.AxisY;
					break;
				case ChartRegionEnum.Y2Axis:
					m_selection = Chart._chartarea.GetY2Axis();
					m_selectedAxis = this.Chart.ChartArea.AxisY2;
					break;
				case ChartRegionEnum.PlotArea:
					m_selection = Chart._chartarea.GetPlotAreaSelection();
					break;
				case ChartRegionEnum.Header:
					m_selection = ((baseChart)Chart).Header;
					break;
				case ChartRegionEnum.Footer:
					m_selection = ((baseChart)Chart).Footer;
					break;
				case ChartRegionEnum.Legend:
					m_selection = ((baseChart)Chart).Legend;
					break;
				case ChartRegionEnum.ChartArea:
					m_selection = Chart._chartarea;
					break;
				case ChartRegionEnum.ChartLabel:
					Label label = SelectedLabel;
					if (label != null)
						m_selection = label._label;
					break;
			}
		}

		private void CreateToolbar()
		{
			this.PrimaryToolbar = new ButtonStrip(Chart);
			// Button order matters: 0 is the open and close toggle, 1 the chart type, 2 the
			// subtype, 3 layout and 4 data. Only button 0 starts visible; the others are hidden
			// until the toggle opens the toolbar.
			this.PrimaryToolbar.SetOrigin(new Point(8, 8)); // margin

			// Simple is always visible.
			ToolbarButton toolbtn = new ToolbarButton(">");
			toolbtn.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Open toolbar"));
			toolbtn.SetImages(ChartImageResources.ToolbarButtonImages());
			toolbtn.SetImageIndex(0);
			toolbtn.AddClickHandler(new EventHandler(Toolbtn_Click));
			PrimaryToolbar.GetItems().Add(toolbtn);

			// Main
			toolbtn = new ToolbarButton(ChartImageResources.ChartTypeImages(), true);
			toolbtn.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Chart type"));
			toolbtn.SetMenu(this.ChartTypeMenu);
			toolbtn.SetCustomImageSize(new Size(24, 24));
			toolbtn.SetVisible(false);
			PrimaryToolbar.GetItems().Add(toolbtn);

			toolbtn = new ToolbarButton(ChartImageResources.LineImages(), true);
			toolbtn.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Chart sub-type"));
			toolbtn.SetMenu(this.ChartSubTypeMenu);
			toolbtn.SetCustomImageSize(new Size(24, 24));
			toolbtn.SetVisible(false);
			PrimaryToolbar.GetItems().Add(toolbtn);

			// Appearance
			toolbtn = new ToolbarButton(ChartImageResources.ToolbarImages(), true);
			toolbtn.SetImageIndex(5);
			toolbtn.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Layout"));
			toolbtn.SetVisible(false);
			toolbtn.SetMenu(this.LayoutMenu);
			PrimaryToolbar.GetItems().Add(toolbtn);

			// Data
            toolbtn = new ToolbarButton(ChartImageResources.ToolbarImages(), true);
            toolbtn.SetImageIndex(6);
            toolbtn.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Data"));
            toolbtn.SetVisible(false);
            toolbtn.SetMenu(this.DataMenu);
            PrimaryToolbar.GetItems().Add(toolbtn);

			// chart_ChartChanged runs on every primary toolbar paint and resyncs the gallery
			// buttons when the chart has changed.
			PrimaryToolbar.AddPaintHandler(new EventHandler(chart_ChartChanged));
		}

		private void CreateContextMenu()
		{
			// menu.
			this.SecondaryToolbar = new ButtonStrip(Chart);
			ToolbarButton menuitem;

            // Items 0 to 4 share m_contextmenu_PerformHandler, which tells them apart by their
            // index in the strip, so this order must match its switch.
            menuitem = new ToolbarButton(ChartImageResources.ToolbarImages(), false);
			menuitem.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Properties"));
			menuitem.SetImageIndex(0);
			menuitem.AddClickHandler(new EventHandler(m_contextmenu_PerformHandler));
			SecondaryToolbar.GetItems().Add(menuitem);

			menuitem = new ToolbarButton(ChartImageResources.ToolbarImages(), false);
			menuitem.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Edit text"));
			menuitem.SetImageIndex(1);
			menuitem.AddClickHandler(new EventHandler(m_contextmenu_PerformHandler));
			SecondaryToolbar.GetItems().Add(menuitem);

			menuitem = new ToolbarButton(ChartImageResources.ToolbarImages(), false);
			menuitem.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Font"));
			menuitem.SetImageIndex(2);
			menuitem.AddClickHandler(new EventHandler(m_contextmenu_PerformHandler));
			SecondaryToolbar.GetItems().Add(menuitem);

			menuitem = new ToolbarButton(ChartImageResources.ToolbarImages(), false);
			menuitem.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Background"));
			menuitem.SetImageIndex(3);
			menuitem.AddClickHandler(new EventHandler(m_contextmenu_PerformHandler));
			SecondaryToolbar.GetItems().Add(menuitem);

			menuitem = new ToolbarButton(ChartImageResources.ToolbarImages(), false);
			menuitem.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Border"));
			menuitem.SetImageIndex(4);
			menuitem.AddClickHandler(new EventHandler(m_contextmenu_PerformHandler));
			SecondaryToolbar.GetItems().Add(menuitem);

			// compass
			menuitem = new ToolbarButton("", true);
			menuitem.SetMenu(this.CompassMenu);
			SecondaryToolbar.GetItems().Add(menuitem);

			// plotarea inversion
			menuitem = new ToolbarButton("", true);
			menuitem.SetMenu(this.PlotAreaMenu);
			SecondaryToolbar.GetItems().Add(menuitem);

			// label config
			menuitem = new ToolbarButton("", true);
			menuitem.SetMenu(this.LabelMenu);
			SecondaryToolbar.GetItems().Add(menuitem);

			// Every button that owns a menu, in either strip, also gets m_toolbar_Clicked, so the
			// menu can be placed in web mode.
			foreach (ToolbarButton item in PrimaryToolbar.GetItems())
			{
				if (item.GetMenu() != null)
				{
					item.AddClickHandler(new EventHandler(m_toolbar_Clicked));
				}
			}
			foreach (ToolbarButton item in SecondaryToolbar.GetItems())
			{
				if (item.GetMenu() != null)
				{
					item.AddClickHandler(new EventHandler(m_toolbar_Clicked));
				}
			}
		}

		private void m_toolbar_Clicked(object sender, EventArgs e)
		{
			// Only in web mode is the dropdown placed at the button's bottom-left corner in screen
			// coordinates, moved up by one caption height.
			if (m_isweb)
			{
				ToolbarButton item = sender as ToolbarButton;
                if (item != null)
                {
                    item.SetMenuLocation(this.PointToScreen(
                        new Point(item.GetVisibleBounds().Left, item.GetVisibleBounds().Bottom - SystemInformation.CaptionHeight)));
                }
			}
		}

		private void Toolbtn_Click(object sender, EventArgs e)
		{
			ToolbarButton item = sender as ToolbarButton;
			if (item != null)
			{
                // The button text doubles as its state: ">" means closed and "<" open. Each click
                // swaps the text, the image and the tip, and shows or hides the other buttons.
                switch (item.GetText())
                {
                    case "<":
                        item.SetText(">");
                        item.SetImageIndex(0);
                        this.ShowToolbar(false);
                        item.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Open toolbar"));
                        break;
                    case ">":
                        item.SetText("<");
                        item.SetImageIndex(1);
                        item.SetTipText(C1.Util.Localization.LocalizationManager.GetString("Close toolbar"));
                        this.ShowToolbar(true);
                        break;
                }

			}
		}

		private void chart_ChartChanged(object sender, System.EventArgs e)
		{
			// The chart's current family and subtype indices are read back, so the gallery buttons
			// reflect changes made anywhere else. If the family index stays -1, the subtype images
			// become null.
			if (m_updateGallery)
			{
				//force gallery update
				m_updateGallery = false;
				int index1 = -1;
				int index2 = -1;
				ChartPreset.ReadChartIndex(Chart, ref index1, ref index2);
				this.PrimaryToolbar.GetItems().GetItem(1).SetImageIndex(index1);

				this.ChartSubTypeMenu.SetImages(this.GetSubTypeImages(index1));
				this.PrimaryToolbar.GetItems().GetItem(2).SetImages(this.ChartSubTypeMenu.GetImages());
				this.PrimaryToolbar.GetItems().GetItem(2).SetImageIndex(index2);
			} 
		}
		
		private void m_contextmenu_PerformHandler(object sender, EventArgs e)
		{
			ToolbarButton item = sender as ToolbarButton;
			if (item != null)
			{
				Label label;
				baseChartRect selection;
				// Acts on the strip index of the clicked button, as built in CreateContextMenu,
				// against the current selection.
				switch (this.SecondaryToolbar.GetItems().IndexOf(item))
				{
					case 0:
						// Properties opens the label dialog on the selected label, or the property
						// wizard for the current region.
						label = SelectedLabel;
						if (label != null)
						{
							LabelDialog dialog = new LabelDialog();
							dialog.SetLabelsCollection(this.Chart.ChartLabels.LabelsCollection);
							dialog.SetSelectedLabel(label);
							dialog.ShowDialog();
						}
						else
						{
							this.ShowPropertyDialog();
						}
						break;
					case 1:
						selection = this.Selection;
						if (selection != null)
						{
							this.m_inUI = true;
							PopupEditBox editbox = new PopupEditBox();
							editbox.SetText(selection.Text);
							editbox.SetFont(selection.Style.Font);
							m_crect = selection;
							Rectangle rect = selection._rect;
							rect = RectangleToScreen(rect);
							editbox.Location = rect.Location;
							editbox.Size = rect.Size;
							// Capping MaximumSize at the element's size keeps the edit box from
							// growing past the element it covers.
							editbox.MaximumSize = editbox.Size;
							editbox.Closing += new CancelEventHandler(EditBox_Closing);
							m_btn_visible = false;
							editbox.Popup();
						}
						break;
					case 2:
						selection = this.Selection;
						if (selection != null)
						{
							this.m_inUI = true;
							// The font dialog is modal, and the font and colour change only when
							// it returns OK.
							FontDialog dialog = new FontDialog();
							dialog.Font = selection.Style.Font;
							dialog.Color = selection.Style.ForeColor;
							dialog.ShowColor = true;
							if (dialog.ShowDialog() == DialogResult.OK)
							{
								this.Chart.ForceAllowAutoScale();
								selection.Style.Font = dialog.Font;
								selection.Style.ForeColor = dialog.Color;
								this.Chart.RestoreAllowAutoScale();
								this.GalleryChanged();
							}
							this.m_inUI = false;
						}
						break;
					case 3:
						selection = this.Selection;
						if (selection != null)
						{
							this.m_inUI = true;
							// The fill and border pickers are not modal. m_crect holds the target,
							// and the Closing handlers apply the values and clear m_inUI.
							FillPickerForm form = new FillPickerForm(null);
							form.Color1 = selection.Style.BackColor;
							form.Color2 = selection.Style.BackColor2;
							form.GradientStyle = (GradientStyleEnum)selection.Style.GradientStyle;
							form.HathcStyle = (HatchStyleEnum)selection.Style.HatchStyle;
							form.Opaque = selection.Style.Opaque;
							m_crect = selection;
							Rectangle menurect = item.GetVisibleBounds();
							menurect = RectangleToScreen(menurect);
							form.Location = new Point(menurect.Left, menurect.Bottom);
							form.SetWaitForResult(false);
							form.Closing += new CancelEventHandler(FillPickerForm_Closing);
							form.DoShowInChartDesigner();
						}
						break;
					case 4:
						selection = this.Selection;
						if (selection != null)
						{
							this.m_inUI = true;
							BorderPickerForm form = new BorderPickerForm(null);
							// The border picker is made 8 pixels taller than its default height.
							form.Height += 8;
							form.BorderStyle = (BorderStyleEnum)selection.Style.Border.BorderStyle;
							form.Color = selection.Style.Border.Color;
							form.Thickness = selection.Style.Border.Thickness;
							form.R0 = selection.Style.Border.RadLeftTop;
							form.R1 = selection.Style.Border.RadRightTop;
							form.R2 = selection.Style.Border.RadRightBottom;
							form.R3 = selection.Style.Border.RadLeftBottom;
							m_crect = selection;
							Rectangle menurect = item.GetVisibleBounds();
							menurect = RectangleToScreen(menurect);
							form.Location = new Point(menurect.Left, menurect.Bottom);
							((DropDownForm)form).SetWaitForResult(false);
							form.Closing += new CancelEventHandler(BorderPickerForm_Closing);
							form.DoShowInChartDesigner();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Applies every fill setting from the picker to m_crect as soon as the picker closes, then
		/// releases m_inUI and refreshes the designer.
		/// </summary>
		private void FillPickerForm_Closing(object sender, CancelEventArgs e)
		{
			FillPickerForm form = sender as FillPickerForm;
			if (form != null)
			{
				if (m_crect != null)
				{
					this.Chart.ForceAllowAutoScale();
					m_crect.Style.BackColor = form.Color1;
					m_crect.Style.BackColor2 = form.Color2;
					m_crect.Style.Opaque = form.Opaque;
					m_crect.Style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)form.GradientStyle;
					m_crect.Style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)form.HathcStyle;
					this.m_inUI = false;
					this.Chart.RestoreAllowAutoScale();
					GalleryChanged();				
				}
			}
		}

		private void EditBox_Closing(object sender, CancelEventArgs e)
		{
			PopupEditBox editbox = sender as PopupEditBox;
			if (editbox != null)
			{
				if (m_crect != null)
				{
					// A legend entry edit writes the series label; any other edit writes the
					// element text. The designer is refreshed only when the text really changed,
					// while the popup state is cleared in both cases.
					bool changed = false;
                    if (selectedLegendEntry != null)
                    {
                        if (selectedLegendEntry.Label != editbox.GetText())
                        {
                            selectedLegendEntry.Label = editbox.GetText();
                            changed = true;
                        }
                    }
                    else if (m_crect.Text != editbox.GetText())
					{
						m_crect.Text = editbox.GetText();
						changed = true;
					}
                    
					m_crect = null;
                    selectedLegendEntry = null;
					this.m_inUI = false;
					m_hide_all_ctrl = false;
					if (changed)
						this.GalleryChanged();
				}
			}
		}

		/// <summary>
		/// Copies the border style, colour, thickness and the four corner radii, R0 to R3 running
		/// left-top, right-top, right-bottom, left-bottom, onto the element that opened the picker.
		/// </summary>
		private void BorderPickerForm_Closing(object sender, CancelEventArgs e)
		{
			BorderPickerForm form = sender as BorderPickerForm;
			if (form != null)
			{
				if (m_crect != null)
				{
					this.Chart.ForceAllowAutoScale();
					m_crect.Style.Border.BorderStyle = (C1.Win.DorviRoBase.BorderStyleEnum)form.BorderStyle;
					m_crect.Style.Border.Color = form.Color;
					m_crect.Style.Border.Thickness = form.Thickness;
					m_crect.Style.Border.RadLeftTop = form.R0;
					m_crect.Style.Border.RadRightTop = form.R1;
					m_crect.Style.Border.RadRightBottom = form.R2;
					m_crect.Style.Border.RadLeftBottom = form.R3;
					this.Chart.RestoreAllowAutoScale();
					this.m_inUI = false;
					this.GalleryChanged();
				}
			}
		}

		/// <summary>
		/// Lets other code set the series highlight directly. The next GetHitTest may replace it
		/// with whatever is under the cursor.
		/// </summary>
		internal void SetHighlightedSeries(int groupIndex, int seriesIndex)
        {
			this._selector.hoveredGroup = groupIndex;
			this._selector.hoveredSeries = seriesIndex;
			this.InvalidateNotFireChanged();
        }

		private void GalleryChanged()
		{
			// At design time the designer refreshes its state after a change; at runtime this does
			// nothing.
			if (this._chartdesigner != null)
			{
				this._chartdesigner.RefreshDesignerState();
			}
        }
		#endregion

    }
}
