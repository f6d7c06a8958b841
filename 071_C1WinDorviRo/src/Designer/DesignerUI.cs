/*
 * Adds an in-place editing layer on top of a DorviRo chart. It works either inside the forms
 * designer, when built from a ChartDesigner, or at run time, when built from the chart itself.
 * Each mouse move runs GetHitTest, which sorts the pointer into a ChartRegionEnum and keeps that
 * element's bounds in r. It also updates the label-anchor and data-series hover state, the tooltip
 * and the status text, and invalidates the chart only when something changed. Painting then uses
 * that state to draw the selection, a main toolbar and a context toolbar whose buttons depend on
 * the region. Clicks, context menus and picker dialogs write back into the selected element
 * between StartBatchUpdate and EndBatchUpdate and then call NotifyChanges. Label and anchor
 * dragging is a DragBegin, DragMove, DragEnd sequence over shared fields, and m_inUI marks an open
 * menu or dialog so that hit testing and nested dialogs pause.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Util.Localization;
using C1.Win.DorviRoBase.Designer;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// The two attributes hide the class from code-completion lists and from the property browser,
	/// although it stays public.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
	public class DesignerUI : C1.Win.DorviRoBase.Designer.BaseDesignerUI
	{
		/// <summary>
		/// Set only by the designer-time constructor; at run time it stays null. That null is how
		/// Chart, IsSelected, NotifyChanges and the property dialogs tell the two modes apart.
		/// </summary>
		private ChartDesigner _designer;
		/// <summary>
		/// The region found by the last hit test. Clicks, menus, toolbar button visibility and
		/// UpdateSelection all read it. MouseLeave and DragMove reset it to None, so a click after
		/// leaving or dragging edits nothing.
		/// </summary>
		private ChartRegionEnum _chartRegion;
		private DorviRo _chart;
		/// <summary>
		/// Tracks which data series (group and series index) is under the pointer. It is created
		/// once in Init against the chart that is current at that moment.
		/// </summary>
		private DataHitInfo _dataHitInfo;

		/// <summary>
		/// True only while the in-place TextForm opened by EditText is showing. While it is set,
		/// PaintAdornments skips the main toolbar and PaintSelection skips the context toolbar so
		/// they do not cover the edit box; TextForm_Closing clears it.
		/// </summary>
		private bool _editing_text;

		/// <summary>
		/// Shared setup for both constructors. It must run after _designer or _chart is assigned,
		/// because Chart reads them, and the helpers, toolbars and chart event subscriptions all
		/// capture that chart reference here. The timer interval comes from PopupTime; GetHitTest
		/// restarts the timer whenever the hovered rectangle changes.
		/// </summary>
		protected void Init()
		{
			_dataHitInfo = new DataHitInfo(this.Chart);
			_labelAnchor = new LabelAnchor(this.Chart);
			_toolTip = new ToolTip(this);
			// The timer is stopped and restarted by GetHitTest each time the hovered element
			// changes, with m_btn_visible cleared first.
			m_timer.Tick += new EventHandler(timer_Tick);
			m_timer.Interval = PopupTime;
			// Toolbar creation needs Chart, because both toolbars are constructed over it.
			this.CreateToolbars();

			// PaintAfterPlotArea draws the hovered-series highlight inside the chart's own paint
			// sequence, while Paint draws the remaining adornments.
			this.Chart.PaintAfterPlotArea += new System.Windows.Forms.PaintEventHandler(this.Chart_PaintAfterPlotArea);
			this.Chart.Paint += new System.Windows.Forms.PaintEventHandler(this.Chart_Paint);
			// ChartChanged only raises a flag; the toolbar's gallery images are refreshed lazily
			// in toolBar_BeforePaint.
			this.Chart.ChartChanged += new EventHandler(this.Chart_Changed);
		}
		ElementAdornment ea = new ElementAdornment();
		/// <summary>
		/// Bounds of the element under the pointer, in chart client coordinates, as of the last hit
		/// test; Rectangle.Empty when there is none. GetHitTest compares new bounds against it to
		/// detect a change, PaintAdornments draws a selection only when it is non-empty, and
		/// SelectedLabel looks up the label at its centre.
		/// </summary>
		Rectangle r = Rectangle.Empty;
		/// <summary>
		/// Localized chart-type names, indexed the same way as GetProps, GetSubtypeImages and the
		/// ChartTypes32x32 images (0 for Line up to 13 for Pyramid). ChartTypeMenuSelect_Handler
		/// shows the entry for the hovered menu item as a tip. The strings are resolved once, when
		/// the class is first used.
		/// </summary>
		static string[] _chart_types = new string[]
			{
				C1Localizer.GetString("Line"), C1Localizer.GetString("X-Y"), C1Localizer.GetString("Step"), C1Localizer.GetString("Column"), C1Localizer.GetString("Bar"), C1Localizer.GetString("Area"), C1Localizer.GetString("Pie"), C1Localizer.GetString("Doughnut"), C1Localizer.GetString("Financial"), C1Localizer.GetString("Polar/Radar"), C1Localizer.GetString("Gantt"), C1Localizer.GetString("Cylindric"), C1Localizer.GetString("Cone"), C1Localizer.GetString("Pyramid")
			};
		/// <summary>
		/// Screen position of the mouse when a label or anchor drag began. DragMove and DragEnd
		/// subtract the current position from it to get the drag delta.
		/// </summary>
		Point _dragStart = Point.Empty;
		/// <summary>
		/// The last rectangle drawn as drag feedback. In anchor drags it is in screen coordinates
		/// and is drawn again with reversible (XOR) drawing to erase it.
		/// </summary>
		Rectangle _prev_dragged_rect = Rectangle.Empty;
		/// <summary>
		/// Screen position of the last reversible cross drawn during an anchor drag, or Point.Empty
		/// when none is on screen.
		/// </summary>
		Point _prev_dragged_point = Point.Empty;
		Point _prevPoint = Point.Empty;

		/// <summary>
		/// Designer-time constructor. Only the designer control's Click event is subscribed here;
		/// the run-time constructor hooks the mouse events as well.
		/// </summary>
		internal DesignerUI(ChartDesigner designer) : base()
		{
			this.m_basedesigner = designer;

			this._designer = designer;
			_designer.Control.Click += new EventHandler(this.chart_Click);

			this.Init();
		}

		/// <summary>
		/// Hovered-series markers are drawn only on the desktop path; the web path skips this
		/// event.
		/// </summary>
		private void Chart_PaintAfterPlotArea(object sender, PaintEventArgs e)
		{
			if (!m_isweb)
			{
				Draw_DataSelection(e.Graphics);
			}
		}

		/// <summary>
		/// Recomputes m_drawUI on each plot-area pass: the component must be selected and either no
		/// drag is running or the chart is in web mode. Chart_Paint reads the same flag to decide
		/// whether to draw adornments, so both paint passes agree.
		/// </summary>
		protected void Draw_DataSelection(Graphics g)
		{
			m_drawUI = this.IsSelected && (!m_dragging || m_isweb);
			if (m_drawUI)
			{
				_dataHitInfo.Draw(g);
			}
		}

		/// <summary>
		/// Only sets the flag; toolBar_BeforePaint later looks the chart up in the gallery and
		/// updates the type and sub-type buttons, so repeated changes cost one lookup per paint.
		/// </summary>
		private void Chart_Changed(object sender, System.EventArgs e)
		{
			m_updateGallery = true;
		}

		/// <summary>
		/// Run-time constructor. It marks the instance as run-time, which changes how Dispose
		/// unsubscribes, and hooks every mouse event it needs directly on the chart.
		/// </summary>
		public DesignerUI(DorviRo chart) : base() 
		{
			m_runtime = true;
			this.m_basechart = chart;

			this._chart = chart;
			this._chart.Click += new EventHandler(this.chart_Click);
			this._chart.MouseMove += new MouseEventHandler(this.Mouse_Move);
			this._chart.MouseEnter += new EventHandler(this.MouseEnter);
			this._chart.MouseLeave += new EventHandler(this.MouseLeave);
			this._chart.MouseDown += new MouseEventHandler(this.Mouse_Down);
			this._chart.MouseUp += new MouseEventHandler(this.Mouse_Up);

			this.Init();
		}

		/// <summary>
		/// Detaches handlers according to the mode chosen in the constructor. The Paint handler is
		/// removed first, while Chart can still resolve through _designer or _chart, because those
		/// fields are nulled further down.
		/// </summary>
		public override void Dispose()
		{
			if (this.Chart != null)
			{
				this.Chart.Paint -= new PaintEventHandler(this.Chart_Paint);
			}

			if (m_runtime)
			{
				if (this._chart != null)
				{
					this._chart.Click -= new EventHandler(this.chart_Click);
					this._chart.MouseMove -= new MouseEventHandler(this.Mouse_Move);
					this._chart.MouseEnter -= new EventHandler(this.MouseEnter);
					this._chart.MouseLeave -= new EventHandler(this.MouseLeave);
					this._chart.MouseDown -= new MouseEventHandler(this.Mouse_Down);
					this._chart.MouseUp -= new MouseEventHandler(this.Mouse_Up);
					this._chart = null;
				}
			}
			else
			{
				if (this._designer != null)
				{
					if (this._designer.Control != null)
					{
						_designer.Control.Click -= new EventHandler(this.chart_Click);
					}
					this._designer = null;
				}
			}		
	
			base.Dispose ();
		}

		/// <summary>
		/// Adornments are suppressed when the designer has EnableUI turned off, and always in web
		/// mode. Otherwise they follow m_drawUI from the latest plot-area pass.
		/// </summary>
		private void Chart_Paint(object sender, PaintEventArgs e)
		{
			if ((this._designer != null) && !this._designer.EnableUI)
			{
				return;
			}
			if (m_isweb)
			{
				return;
			}
			if (m_drawUI)
			{
				this.PaintAdornments(e);
			}
		}

		/// <summary>
		/// Set by MouseEnter and MouseLeave; PaintAdornments uses it to decide whether to draw the
		/// dashed run-time border.
		/// </summary>
		private bool _mouseInside;
		/// <summary>
		/// While a drag is active the move feeds DragMove, which reads the mouse position itself.
		/// Otherwise the position goes to GetHitTest, which refreshes hover state and invalidates
		/// when needed.
		/// </summary>
		public void Mouse_Move(object sender, MouseEventArgs e)
		{
			if (m_dragging)
			{
				this.DragMove(e.X, e.Y);
				return;
			}
			Point p = new Point(e.X, e.Y);
			this.GetHitTest(p);
		}

		/// <summary>
		/// A press over the main toolbar, or over the context toolbar while it is shown, is left
		/// for chart_Click to handle as a button press. Any other press starts DragBegin, which
		/// sets m_dragging even when nothing draggable is under the pointer.
		/// </summary>
		public void Mouse_Down(object sender, MouseEventArgs e)
		{
			if (_toolBar != null)
			{
				if (_toolBar.Rectangle.Contains(e.X, e.Y))
				{
					return;
				}
			}
			if (_ctxToolBar != null)
			{
				if (_ctxToolBar.Rectangle.Contains(e.X, e.Y) && m_btn_visible)
				{
					return;
				}
			}

			DragBegin(e.X, e.Y);
		}

		/// <summary>
		/// Every button release ends a drag as a commit. DragEnd returns at once when no label or
		/// anchor was being dragged, but it still clears m_dragging.
		/// </summary>
		public void Mouse_Up(object sender, MouseEventArgs e)
		{
			DragEnd(false);
		}

		#region Private
		/// <summary>
		/// In the designer the chart comes from the designer's control and is null when that
		/// control is not a DorviRo. At run time it is the chart passed in.
		/// </summary>
		private DorviRo Chart
		{
			// IsAssignableFrom accepts DorviRo and any subclass, so a derived chart control on the
			// design surface is still recognised.
			get
			{
				if (this._designer != null && this._designer.Control != null)
				{
					object co = this._designer.Control;
					Type t1 = typeof(DorviRo);
					Type t2 = co.GetType();
					if (t1.IsAssignableFrom(t2))
					{
						return co as DorviRo;
					}

					return null;
				}

				return this._chart;
			}
		}

		/// <summary>
		/// Asks the designer's selection service whether this component is selected. At run time,
		/// or when no service is returned, it reports true, so the run-time UI never depends on
		/// selection.
		/// </summary>
		private bool IsSelected
		{
			get
			{
				if (this._designer != null)
				{
					ISelectionService selsvc = (ISelectionService)((IChartDesigner)_designer).GetServiceInternal(typeof(ISelectionService));
					if (selsvc != null)
					{
						return selsvc.GetComponentSelected(_designer.Component);
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Central click dispatcher, tried in a fixed order: toolbar buttons first, then in-place
		/// text editing for header, footer, legend and axes, then the data-series property page. In
		/// the designer the click is dropped if TryRaiseComponentChanging refuses. A click arriving
		/// while m_inUI is set is the one that closed a menu or dialog, so it only clears the flag.
		/// </summary>
		protected void chart_Click(object sender, EventArgs e)
		{
			if (!m_isweb && (_designer != null) && !_designer.TryRaiseComponentChanging())
			{
				return;
			}

			this._toolTip.Text = "";

			if (m_inUI)
			{
				m_inUI = false;
				return;
			}
			Point p = this.GetCursorPosition();
			Rectangle r;

			if (_toolBar != null)
			{
				r = _toolBar.Rectangle;
				if (r.Contains(p))
				{
					_toolBar.Click(p);
					return;
				}
			}
			if (_ctxToolBar != null)
			{
				r = _ctxToolBar.Rectangle;
				if (r.Contains(p) && m_btn_visible)
				{
					_ctxToolBar.Click(p);
					return;
				}
			}

			// Selection comes from the base class; it is the element recorded by UpdateSelection
			// during the last paint.
			DorviRoBase.baseChartRect crect = this.Selection;
			if (crect != null)
			{
				// Legend text is edited only when no series is hovered; a hovered legend series
				// falls through to the data property page below.
				if (this._chartRegion == ChartRegionEnum.Header ||
					this._chartRegion == ChartRegionEnum.Footer ||
					((this._chartRegion == ChartRegionEnum.Legend) && !_dataHitInfo.Active) ||
					this._chartRegion == ChartRegionEnum.xAxis ||
					this._chartRegion == ChartRegionEnum.yAxis ||
					this._chartRegion == ChartRegionEnum.y2Axis)
				{
					this.EditText(crect, p);
					return;
				}
			}

			if (_dataHitInfo.Active)
			{
				// Only groups 0 and 1 map to data property pages; any other group index opens
				// nothing.
				switch (_dataHitInfo.GroupIndex)
				{
					case 0:
						this.ShowProperties(PropertyPageFlags.PP_DAT_DATA1, _dataHitInfo.SeriesIndex);
						break;
					case 1:
						this.ShowProperties(PropertyPageFlags.PP_DAT_DATA2, _dataHitInfo.SeriesIndex);
						break;
				}
			}
		}

		/// <summary>
		/// Opens a modal TextForm laid over the element's text. TextForm_Closing writes the result
		/// back using m_crect and _ds, which are set here. For a legend entry the series label is
		/// edited instead of the legend caption, and the edit box covers only the text to the right
		/// of the legend image.
		/// </summary>
		private void EditText(DorviRoBase.baseChartRect crect, Point p)
		{
			this.m_btn_visible = false;
			m_inUI = true;
			TextForm f = new TextForm();
			
			ChartDataSeries ds = null;
			Rectangle lrect = Rectangle.Empty;
			if (this._chartRegion == ChartRegionEnum.Legend)
			{
				int gi = -1, si = -1;
				if (this.Chart.Legend.SeriesFromCoord(p.X, p.Y, ref gi, ref si))
				{
					ds = this.Chart.ChartGroups[gi].ChartData[si];
					_ds = ds;
					lrect = this.Chart.Legend.RectFromSeries(gi, si);
					// Narrows the entry to its text part. For example, an entry spanning X 100 to
					// 180 with the image ending at 120 becomes X 120, width 60.
					lrect.Width = lrect.Right - ds.LegendImageRect.Right;
					lrect.X = ds.LegendImageRect.Right;
				}
			}

			f.Text = (ds != null) ? ds.Label : crect.Text;
			f.TextFont = crect.Style.Font;
			m_crect = crect;

			Rectangle r = crect._rect;
			// Axes use their extended rectangle, which GetHitTest also used to detect them, so the
			// edit box matches the highlighted area.
			Axis a = this.SelectedAxis;
			if (a != null)
			{
				r = a._axis.GetExtendedRectangle();
			}
			else if (!lrect.IsEmpty)
			{
				r = lrect;
			}
			r = this.RectangleToScreen(r);

			f.Location = r.Location;
			// A vertical axis's rectangle is tall and thin, so it is swapped to a horizontal box;
			// 20 by 200 becomes 200 by 20. Location was already taken from the unswapped
			// rectangle.
			if ((a != null) && a._axis.isVertical)
			{
				r.Size = new Size(r.Height, r.Width);
			}
			f.Size = r.Size;
			f.Closing += new CancelEventHandler(this.TextForm_Closing);
			_editing_text = true;
			// The repaint happens before the modal dialog opens, so the toolbars are already
			// hidden by _editing_text while editing.
			this.InvalidateNotFireChanged();
			f.ShowDialog();
		}

		public void MouseEnter(object sender, System.EventArgs e)
		{
			this._mouseInside = true;
			this.InvalidateNotFireChanged();
		}
		/// <summary>
		/// When no label is being dragged, this clears the m_dragging left by a press on empty
		/// space. Without it GetHitTest would keep returning early until the mouse button is
		/// released. It always reports true.
		/// </summary>
		public bool MouseHover(object sender, System.EventArgs e)
		{
			if (_dragged_lbl == null)
			{
				m_dragging = false;
			}
			return true;
		}
		/// <summary>
		/// Resetting the region means a later click without a fresh hit test finds nothing to edit,
		/// and the highlight disappears on the next paint.
		/// </summary>
		public void MouseLeave(object sender, System.EventArgs e)
		{
			this._mouseInside = false;
			this.InvalidateNotFireChanged();
			_chartRegion = ChartRegionEnum.None;
		}

		private ContextMenu _layoutMenu;
		/// <summary>
		/// Built lazily on first use. Menu_Click matches items by their localized text, so item
		/// captions must stay the same strings that Menu_Click compares against.
		/// </summary>
		private ContextMenu LayoutMenu
		{
			get
			{
				if (this._layoutMenu == null)
				{
					_layoutMenu = new ContextMenu();
					_layoutMenu.MenuItems.Add(C1Localizer.GetString("Header"), new EventHandler(this.Menu_Click));
					_layoutMenu.MenuItems.Add(C1Localizer.GetString("Footer"), new EventHandler(this.Menu_Click));
					_layoutMenu.MenuItems.Add(C1Localizer.GetString("Legend"), new EventHandler(this.Menu_Click));
					_layoutMenu.Popup += new EventHandler(this.LayoutMenu_Popup);
				}
				return _layoutMenu;
			}
		}
		/// <summary>
		/// A header or footer is shown as checked only when it is visible and has text, so an empty
		/// visible title reads as off. Setting m_inUI makes the click that closes the menu get
		/// swallowed by chart_Click.
		/// </summary>
		private void LayoutMenu_Popup(object sender, EventArgs e)
		{
			if (this.Chart != null)
			{
				_layoutMenu.MenuItems[0].Checked = this.Chart.Header.Visible && this.Chart.Header.Text.Length > 0;
				_layoutMenu.MenuItems[1].Checked = this.Chart.Footer.Visible && this.Chart.Footer.Text.Length > 0;
				_layoutMenu.MenuItems[2].Checked = this.Chart.Legend.Visible;
				m_inUI = true;
			}
		}

		private ContextMenu _dataMenu;
		/// <summary>
		/// Built lazily; each item routes through Menu_Click by its caption. This menu has no Popup
		/// handler, so m_inUI is not raised when it opens.
		/// </summary>
		private ContextMenu DataMenu
		{
			get
			{
				if (this._dataMenu == null)
				{
					_dataMenu = new ContextMenu();
					_dataMenu.MenuItems.Add(C1Localizer.GetString("Edit data series..."), new EventHandler(this.Menu_Click));
					_dataMenu.MenuItems.Add(C1Localizer.GetString("Edit data table..."), new EventHandler(this.Menu_Click));
					_dataMenu.MenuItems.Add(C1Localizer.GetString("Edit data binding..."), new EventHandler(this.Menu_Click));
					_dataMenu.MenuItems.Add(C1Localizer.GetString("Add ChartType sample data"), new EventHandler(this.Menu_Click));
				}
				return _dataMenu;
			}
		}

		/// <summary>
		/// Cleared at the end of every Menu_Click; while it is true GetHitTest returns immediately
		/// without changing hover state.
		/// </summary>
		private bool _menu_active;
		/// <summary>
		/// Single handler for every text menu: the clicked item's caption is compared against the
		/// localized strings, and b holds the item's check state from before the click. Compass and
		/// label commands act on _axis, m_rect and _lbl, which the matching Popup handler captured.
		/// All of that shared state is cleared at the end, whichever branch ran.
		/// </summary>
		private void Menu_Click(object sender, EventArgs e)
		{
			string s = null;
			bool b = false;

			MenuItem m = sender as MenuItem;
			if (m != null)
			{
				s = m.Text;
				b = m.Checked;
			}

			if ((s != null) && (this.Chart != null))
			{
				if (s == C1Localizer.GetString("Header"))
				{
					// A toggle: a checked item means the title is shown, so clicking hides it.
					// Turning a title on while its text is empty fills in a default caption so
					// something appears.
					this.Chart.Header.Visible = !b;
					if (this.Chart.Header.Visible && this.Chart.Header.Text.Length == 0)
					{
						this.Chart.Header.Text = C1Localizer.GetString("Header");
					}
				}
				else if (s == C1Localizer.GetString("Footer"))
				{
					this.Chart.Footer.Visible = !b;
					if (this.Chart.Footer.Visible && this.Chart.Footer.Text.Length == 0)
					{
						this.Chart.Footer.Text = C1Localizer.GetString("Footer");
					}
				}
				else if (s == C1Localizer.GetString("Legend"))
				{
					this.Chart.Legend.Visible = !b;
				}
				else if (s == C1Localizer.GetString("Edit data series..."))
				{
					this.ShowProperties(PropertyPageFlags.PP_DAT_SERIES);
				}
				else if (s == C1Localizer.GetString("Edit data table..."))
				{
					this.ShowProperties(PropertyPageFlags.PP_DAT_DATA);
				}
				else if (s == C1Localizer.GetString("Edit data binding..."))
				{
					// m_inUI is held across the binding dialog so hit testing and nested dialogs
					// stay paused while it is open.
					m_inUI = true;
					if (this._designer != null)
					{
						this._designer.doEditDataBinding(this, EventArgs.Empty);
					}
					else
					{
						this.Chart.ShowDataBindingDialog();
					}
					m_inUI = false;
				}
				else if (s == C1Localizer.GetString("Add ChartType sample data"))
				{
					// Sample data is added only after the user confirms, and the batch update
					// makes the change one repaint before the designer is notified.
					if (ChartWizard2Form.CheckWithUser())
					{
						this.Chart.StartBatchUpdate();
						this.Chart._addSampleData();
						this.Chart.EndBatchUpdate();
						this.NotifyChanges();
					}
				}
				else if (s == C1Localizer.GetString("North"))
				{
					// The axis captured at popup wins over the generic selection, so axis compass
					// changes go through the Axis wrapper rather than the base rectangle.
					if (this._axis != null)
					{
						_axis.Compass = CompassEnum.North;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = DorviRoBase.CompassEnum.North;
					}
				}
				else if (s == C1Localizer.GetString("South"))
				{
					if (this._axis != null)
					{
						_axis.Compass = CompassEnum.South;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = DorviRoBase.CompassEnum.South;
					}
				}
				else if (s == C1Localizer.GetString("West"))
				{
					if (this._axis != null)
					{
						_axis.Compass = CompassEnum.West;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = DorviRoBase.CompassEnum.West;
					}
				}
				else if (s == C1Localizer.GetString("East"))
				{
					if (this._axis != null)
					{
						_axis.Compass = CompassEnum.East;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = DorviRoBase.CompassEnum.East;
					}
				}
				else if (s == C1Localizer.GetString("Inverted"))
				{
					// The new state is the inverse of the item's check mark, which
					// PlotAreaMenu_Popup set from the current value.
					this.Chart.ChartArea.Inverted = !m.Checked;
				}
				else if (s == C1Localizer.GetString("Add/Edit labels..."))
				{
					EditLabelsForm f = new EditLabelsForm();
					f.List = this.Chart.ChartLabels.LabelsCollection;
					PlaceDialog(f);
					// After a cancel, hover state is recomputed. Outside web mode GetHitTest
					// ignores the passed point and reads the real mouse position, so the argument
					// only acts as a placeholder.
					if (f.ShowDialog() == DialogResult.Cancel)
					{
						this.GetHitTest(new Point(-1, -1));
					}
				}
				else if (s == C1Localizer.GetString("Attached By Coordinate"))
				{
					// _lbl was captured by LabelMenu_Popup; if no label was selected then, the
					// attachment commands do nothing.
					if (_lbl != null)
					{
						this.ChangeAttachment(_lbl, AttachMethodEnum.DataCoordinate);
					}
				}
				else if (s == C1Localizer.GetString("Attached By Data Coordinate"))
				{
					if (_lbl != null)
					{
						this.ChangeAttachment(_lbl, AttachMethodEnum.ChartDataCoordinate);
					}
				}
				else if (s == C1Localizer.GetString("Attached By Data Index"))
				{
					if (_lbl != null)
					{
						this.ChangeAttachment(_lbl, AttachMethodEnum.DataIndex);
					}
				}
			}

			_lbl = null;
			this.m_rect = null;
			this._axis = null;
			m_inUI = false;
			_menu_active = false;
		}

		private ImageContextMenu _chartTypeMenu;
		/// <summary>
		/// Built lazily with the 32x32 chart-type images. Clicking an item applies that type, and
		/// hovering an item paints a tip.
		/// </summary>
		private ImageContextMenu ChartTypeMenu
		{
			get
			{
				if (this._chartTypeMenu == null)
				{
					this._chartTypeMenu = new ImageContextMenu(ImageStore.ChartTypes32x32, new EventHandler(this.ChartTypeMenuClick_Handler), new EventHandler(this.ChartTypeMenuSelect_Handler));
				}
				return this._chartTypeMenu;
			}
		}

		/// <summary>
		/// Maps a gallery type index (0 to 13, in the same order as _chart_types) to its
		/// WizardProps2 preset array and picks the entry at subtype. For example, type 3 with
		/// subtype 1 returns propColumn[1]. Any other type index returns null, which callers treat
		/// as "nothing to apply".
		/// </summary>
		internal WizardProps2 GetProps(int type, int subtype)
		{
			WizardProps2 p = null;
			switch(type)
			{
				case 0:
					p = WizardProps2.propLine[subtype];
					break;
				case 1:
					p = WizardProps2.propXY[subtype];
					break;
				case 2:
					p = WizardProps2.propStep[subtype];
					break;
				case 3:
					p = WizardProps2.propColumn[subtype];
					break;
				case 4:
					p = WizardProps2.propBar[subtype];
					break;
				case 5:
					p = WizardProps2.propArea[subtype];
					break;
				case 6:
					p = WizardProps2.propPie[subtype];
					break;
				case 7:
					p = WizardProps2.propDoughnut[subtype];
					break;
				case 8:
					p = WizardProps2.propStock[subtype];
					break;
				case 9:
					p = WizardProps2.propPolar[subtype];
					break;
				case 10:
					p = WizardProps2.propGantt[subtype];
					break;
				case 11:
					p = WizardProps2.propCylindric[subtype];
					break;
				case 12:
					p = WizardProps2.propCone[subtype];
					break;
				case 13:
					p = WizardProps2.propPyramid[subtype];
					break;
			}
			return p;
		}

		/// <summary>
		/// Returns the 64x64 sub-type image set for a gallery type index, using the same numbering
		/// as GetProps. An unmatched index, such as -1, gives null.
		/// </summary>
		private System.Drawing.Image[] GetSubtypeImages(int type)
		{
			System.Drawing.Image[] images = null;
			switch(type)
			{
				case 0:
					images = ImageStore.Line64x64;
					break;
				case 1:
					images = ImageStore.XY64x64;
					break;
				case 2:
					images = ImageStore.Step64x64;
					break;
				case 3:
					images = ImageStore.Col64x64;
					break;
				case 4:
					images = ImageStore.Bar64x64;
					break;
				case 5:
					images = ImageStore.Area64x64;
					break;
				case 6:
					images = ImageStore.Pie64x64;
					break;
				case 7:
					images = ImageStore.Doughnut64x64;
					break;
				case 8:
					images = ImageStore.Stock64x64;
					break;
				case 9:
					images = ImageStore.Polar64x64;
					break;
				case 10:
					images = ImageStore.Gantt64x64;
					break;
				case 11:
					images = ImageStore.Cyl64x64;
					break;
				case 12:
					images = ImageStore.Con64x64;
					break;
				case 13:
					images = ImageStore.Pyr64x64;
					break;
			}
			return images;
		}

		/// <summary>
		/// Choosing a type stores its index in the ImageIndex of main-toolbar button 1, which the
		/// sub-type handlers later read as the current type. It also loads that type's sub-type
		/// images into button 2 and its menu, resets the sub-type to 0 and applies the first preset
		/// of that type.
		/// </summary>
		private void ChartTypeMenuClick_Handler(object sender, System.EventArgs e)
		{
			MenuItem m = sender as MenuItem;
			if (m != null)
			{
				int idx = this._chartTypeMenu.GetIndex(m);
				if (idx >= 0)
				{
					this.ChartSubTypeMenu.Images = this.GetSubtypeImages(idx);
					this._toolBar.Buttons[1].ImageIndex = idx;
					_toolBar.Buttons[2].Images = this.ChartSubTypeMenu.Images;
					_toolBar.Buttons[2].ImageIndex = 0;
					WizardProps2 wp = GetProps(idx, 0);
					if (wp != null)
					{
						this.Chart.StartBatchUpdate();
						wp.ApplyTo(this.Chart);
						this.Chart.EndBatchUpdate();
						this.NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Paints a name tip for the hovered type. It goes in a 20-pixel strip right under the
		/// menu, at the menu's width, or 2 pixels above the menu at width 180 when the strip does
		/// not fit inside the chart or in web mode. Example: a menu at (10,40) sized 200x150 gives
		/// (10,190,200,20); in a chart 200 high that strip does not fit, so Y becomes 40-20-2=18.
		/// </summary>
		private void ChartTypeMenuSelect_Handler(object sender, System.EventArgs e)
		{
			MenuItem m = sender as MenuItem;
			if (m != null)
			{
				int idx = this._chartTypeMenu.GetIndex(m);
				if (idx >= 0)
				{
					Rectangle r = new Rectangle(_chartTypeMenu.Location, _chartTypeMenu.Size);
					r.Offset(0, r.Height);
					r.Height = 20;
					if (m_isweb || !this.Chart.ClientRectangle.Contains(r))
					{
						r.Y = _chartTypeMenu.Location.Y - r.Height - 2;
						r.Width = 180;
					}
					this.PaintChartTypeTip(r, _chart_types[idx]);
				}
			}
		}

		/// <summary>
		/// Draws the tip as a rounded box (corner value 3) filled with the window colour and
		/// outlined in the highlight colour, with the text centred both ways.
		/// </summary>
		protected void PaintChartTypeTip(Graphics g, Rectangle r, string text)
		{
			Utils.DrawRoundRectangle(g, SystemBrushes.Window, SystemPens.Highlight, r, 3);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			g.DrawString(text, Control.DefaultFont, SystemBrushes.ControlText, r, sf);
			sf.Dispose();
		}

		private ImageContextMenu _chartSubTypeMenu;
		/// <summary>
		/// Starts with the XY images only as a placeholder set; the type handlers and
		/// toolBar_BeforePaint replace Images whenever the type changes. Items show at 48x48.
		/// </summary>
		private ImageContextMenu ChartSubTypeMenu
		{
			get
			{
				if (this._chartSubTypeMenu == null)
				{
					this._chartSubTypeMenu = new ImageContextMenu(ImageStore.XY64x64, new EventHandler(this.ChartSubTypeMenu_Handler), new EventHandler(this.ChartSubTypeMenuSelect_Handler));
					this._chartSubTypeMenu.ImageSize = new Size(48, 48);
				}
				return this._chartSubTypeMenu;
			}
		}

		/// <summary>
		/// Combines the type stored in button 1's ImageIndex with the chosen sub-type index,
		/// applies that preset in one batch and notifies the designer.
		/// </summary>
		private void ChartSubTypeMenu_Handler(object sender, System.EventArgs e)
		{
			MenuItem m = sender as MenuItem;
			if (m != null)
			{
				int idx = this._chartSubTypeMenu.GetIndex(m);
				if (idx >= 0)
				{
					this._toolBar.Buttons[2].ImageIndex = idx;
					WizardProps2 wp = GetProps(_toolBar.Buttons[1].ImageIndex, idx);
					if (wp != null)
					{
						this.Chart.StartBatchUpdate();
						wp.ApplyTo(this.Chart);
						this.Chart.EndBatchUpdate();
						this.NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Like the type tip, but 30 pixels high and showing the preset's description. When moved
		/// above the menu it is also shifted 45 pixels left so the wider 180-pixel box sits closer
		/// to the menu's centre.
		/// </summary>
		private void ChartSubTypeMenuSelect_Handler(object sender, System.EventArgs e)
		{
			MenuItem m = sender as MenuItem;
			if (m != null)
			{
				int idx = this._chartSubTypeMenu.GetIndex(m);
				if (idx >= 0)
				{
					WizardProps2 wp = GetProps(_toolBar.Buttons[1].ImageIndex, idx);
					if (wp != null)
					{
						Rectangle r = new Rectangle(_chartSubTypeMenu.Location, _chartSubTypeMenu.Size);
						r.Offset(0, r.Height);
						r.Height = 30;
						if (m_isweb || !this.Chart.ClientRectangle.Contains(r))
						{
							r.Y = _chartSubTypeMenu.Location.Y - r.Height - 2;
							r.X -=  45;
							r.Width = 180;
						}
						this.PaintChartTypeTip(r, wp.GetInfo());
					}
				}
			}
		}


		/// <summary>
		/// Draws immediately on a Graphics taken from the chart window, outside any paint pass. It
		/// is virtual, so a derived class can render the tip elsewhere.
		/// </summary>
		protected virtual void PaintChartTypeTip(Rectangle r, string s)
		{
			Graphics g = this.Chart.CreateGraphics();
			this.PaintChartTypeTip(g, r, s);
			g.Dispose();
		}

		private ContextMenu _compassMenu;
		/// <summary>
		/// Four radio items (North, South, West, East) whose order matters: CompassMenu_Popup hides
		/// and checks them by index 0 to 3.
		/// </summary>
		private ContextMenu CompassMenu
		{
			get
			{
				if (this._compassMenu == null)
				{
					_compassMenu = new ContextMenu();
					_compassMenu.MenuItems.Add(C1Localizer.GetString("North"), new EventHandler(this.Menu_Click));
					_compassMenu.MenuItems.Add(C1Localizer.GetString("South"), new EventHandler(this.Menu_Click));
					_compassMenu.MenuItems.Add(C1Localizer.GetString("West"), new EventHandler(this.Menu_Click));
					_compassMenu.MenuItems.Add(C1Localizer.GetString("East"), new EventHandler(this.Menu_Click));
					foreach (MenuItem m in _compassMenu.MenuItems)
					{ m.RadioCheck = true; }
					_compassMenu.Popup += new EventHandler(this.CompassMenu_Popup);
				}
				return _compassMenu;
			}
		}
		
		Axis _axis;
		/// <summary>
		/// Captures the selection and axis for Menu_Click and resets all items. A vertical axis
		/// hides North and South and a horizontal one hides West and East, leaving only the sides
		/// that axis can take. Then the current compass is radio-checked. Nothing is prepared when
		/// there is no selection.
		/// </summary>
		private void CompassMenu_Popup(object sender, EventArgs e)
		{
			this.m_rect = this.Selection;
			_axis = this.SelectedAxis;
			if (m_rect != null)
			{
				foreach (MenuItem m in _compassMenu.MenuItems)
				{ 
					m.Checked = false; 
					m.Enabled = true;
					m.Visible = true;
				}

				if (_axis != null)
				{
					if (_axis.m_axis.isVertical)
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
					case DorviRoBase.CompassEnum.North:
						this.CompassMenu.MenuItems[0].Checked = true; break;
					case DorviRoBase.CompassEnum.South:
						this.CompassMenu.MenuItems[1].Checked = true; break;
					case DorviRoBase.CompassEnum.West:
						this.CompassMenu.MenuItems[2].Checked = true; break;
					case DorviRoBase.CompassEnum.East:
						this.CompassMenu.MenuItems[3].Checked = true; break;
				}
				m_inUI = true;
			}
		}

		private ContextMenu _plotAreaMenu;
		/// <summary>
		/// Item 0 is the Inverted toggle that PlotAreaMenu_Popup checks; item 1 is a separator with
		/// no handler.
		/// </summary>
		private ContextMenu PlotAreaMenu
		{
			get
			{
				if (_plotAreaMenu == null)
				{
					_plotAreaMenu = new ContextMenu();
					_plotAreaMenu.MenuItems.Add(C1Localizer.GetString("Inverted"), new EventHandler(this.Menu_Click));
					_plotAreaMenu.MenuItems.Add("-");
					_plotAreaMenu.MenuItems.Add(C1Localizer.GetString("Add/Edit labels..."), new EventHandler(this.Menu_Click));
					_plotAreaMenu.Popup += new EventHandler(this.PlotAreaMenu_Popup);
				}
				return _plotAreaMenu;
			}
		}
		private void PlotAreaMenu_Popup(object sender, EventArgs e)
		{
			_plotAreaMenu.MenuItems[0].Checked = this.Chart.ChartArea.Inverted;
			m_inUI = true;
		}

		private ContextMenu _labelMenu;
		/// <summary>
		/// The three attachment items are in the order LabelMenu_Popup checks them by index:
		/// coordinate, data coordinate, data index.
		/// </summary>
		private ContextMenu LabelMenu
		{
			get
			{
				if (_labelMenu == null)
				{
					_labelMenu = new ContextMenu();
					_labelMenu.MenuItems.Add(C1Localizer.GetString("Attached By Coordinate"), new EventHandler(this.Menu_Click));
					_labelMenu.MenuItems.Add(C1Localizer.GetString("Attached By Data Coordinate"), new EventHandler(this.Menu_Click));
					_labelMenu.MenuItems.Add(C1Localizer.GetString("Attached By Data Index"), new EventHandler(this.Menu_Click));
					foreach (MenuItem m in _labelMenu.MenuItems)
					{ m.RadioCheck = true; }
					_labelMenu.Popup += new EventHandler(this.LabelMenu_Popup);
				}
				return _labelMenu;
			}
		}
		
		Label _lbl;
		/// <summary>
		/// Captures the label under the last hit rectangle into _lbl for Menu_Click and
		/// radio-checks its current attach method. m_inUI is raised even when no label is found.
		/// </summary>
		private void LabelMenu_Popup(object sender, EventArgs e)
		{
			_lbl = this.SelectedLabel;
			if (_lbl != null)
			{
				foreach (MenuItem m in _labelMenu.MenuItems)
				{ m.Checked = false; }
				switch(_lbl.AttachMethod)
				{
					case AttachMethodEnum.DataCoordinate:
						this._labelMenu.MenuItems[0].Checked = true;
						break;
					case AttachMethodEnum.ChartDataCoordinate:
						this._labelMenu.MenuItems[1].Checked = true;
						break;
					case AttachMethodEnum.DataIndex:
						this._labelMenu.MenuItems[2].Checked = true;
						break;
				}
			}
			m_inUI = true;
		}
		#endregion

		#region Drag & Drop

		#region Data

		/// <summary>
		/// True only while a label or an anchor is actually being dragged, not merely while the
		/// button is down over empty space.
		/// </summary>
		public bool Dragging { get { return this.m_dragging && (_dragged_lbl != null); } }
		Label _dragged_lbl;
		/// <summary>
		/// Snapshot of the whole chart taken when a label drag starts. Each DragMove blits it back
		/// first to wipe the previous feedback. A new drag disposes the old snapshot before
		/// replacing it.
		/// </summary>
		Bitmap _bm;
		
		enum DragElement
		{
			None,
			Label,
			LabelAnchor,
		}
		DragElement _dragElement;

		/// <summary>
		/// Working copy of a label's placement during a drag. Compass and Offset are rebuilt by
		/// AdjustPosition on every move and copied into the label by ToLabel on release.
		/// SeriesIndex and PointIndex track the data point an index-attached anchor is snapped to.
		/// </summary>
		struct LabelInfo
		{
			public LabelCompassEnum Compass;
			public int Offset;
			public int SeriesIndex;
			public int PointIndex;
			public void FromLabel(Label lbl)
			{
				this.Compass = lbl.Compass;
				this.Offset = lbl.Offset;
			}
			public void ToLabel(Label lbl)
			{
				lbl.Compass = this.Compass;
				lbl.Offset = this.Offset;
			}
		}
		LabelInfo _labelInfo;
		#endregion

		/// <summary>
		/// Decides what a press starts dragging. The selected label (found from the last hit
		/// rectangle) wins over a hovered anchor. m_dragging is set before any check, so hit
		/// testing pauses even when this returns false. A label drag records a chart snapshot
		/// (sized by GetSize in web mode) and the label's compass and offset; an anchor drag
		/// records the attached series and point.
		/// </summary>
		public bool DragBegin(int x, int y)
		{
			this.m_dragging = true;
			if (this.Chart == null)
			{
				return false;
			}
			Label lbl = this.SelectedLabel;
			if (lbl != null)
			{
				if (_bm != null)
				{
					_bm.Dispose();
				}
				if (m_isweb) 
				{
					_bm = (Bitmap)this.Chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp, this.GetSize());
				} 
				else 
				{
					_bm = (Bitmap)this.Chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);
				}
				_dragStart = Control.MousePosition;
				_dragged_lbl = lbl;
				_labelInfo.FromLabel(lbl);
				_dragElement = DragElement.Label;
				return true;
			}
			else if (_labelAnchor.Label != null)
			{
				_dragStart = Control.MousePosition;
				_dragged_lbl = _labelAnchor.Label;
				_labelInfo.SeriesIndex = _dragged_lbl.AttachMethodData.SeriesIndex;
				_labelInfo.PointIndex = _dragged_lbl.AttachMethodData.PointIndex;
				_dragElement = DragElement.LabelAnchor;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Draws drag feedback for the current mouse position. A label drag paints over a fresh
		/// copy of the snapshot. An anchor drag uses reversible screen drawing, where drawing the
		/// same frame twice restores the pixels. Returns false when no chart is available or
		/// nothing is being dragged.
		/// </summary>
		public bool DragMove(int x, int y)
		{
			if (this.Chart == null)
			{
				return false;
			}
			if (_dragged_lbl != null)
			{
				this.m_btn_visible = false;
				r = Rectangle.Empty;
				this._chartRegion = ChartRegionEnum.None;
				if (_dragElement == DragElement.Label)
				{
					// Painting over the restored snapshot makes the feedback from the previous
					// move vanish, so nothing has to be erased explicitly.
					Graphics g = this.CreateGraphics();
					if (_bm != null)
					{
						if (m_isweb)
						{
							g.DrawImageUnscaled(_bm, 2, 2, _bm.Width, _bm.Height);
						}
						else
						{
							g.DrawImageUnscaled(_bm, 0, 0, _bm.Width, _bm.Height);
						}
					}
					// Draws a star of four double-headed arrows around the label's connection
					// point, each reaching Offset from it. The diagonals use Offset divided by the
					// square root of 2 on each axis so their ends sit at the same distance; Offset
					// 20 gives 14. Offset is the value from the previous move, because
					// AdjustPosition below updates it.
					Point pt = _dragged_lbl._label.m_pointConnect[0];
					int o = this._labelInfo.Offset;
					int oo = (int)(o / Math.Sqrt(2));
					Pen blue = new Pen(Color.Blue);
					blue.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4, 6, false);
					blue.CustomStartCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4, 6, false);
					g.DrawLine(blue, new Point(pt.X, pt.Y - o), new Point (pt.X, pt.Y + o));
					g.DrawLine(blue, new Point(pt.X - o, pt.Y), new Point (pt.X + o, pt.Y));
					g.DrawLine(blue, new Point(pt.X - oo, pt.Y - oo), new Point (pt.X + oo, pt.Y + oo));
					g.DrawLine(blue, new Point(pt.X - oo, pt.Y + oo), new Point (pt.X + oo, pt.Y - oo));

					Point pos = Control.MousePosition;
					// The delta is start minus current, so it is subtracted to move the label
					// rectangle along with the mouse.
					int deltaX = _dragStart.X - pos.X;
					int deltaY = _dragStart.Y - pos.Y;

					Rectangle rLabel = _dragged_lbl._label._rect;
					rLabel.Offset(- deltaX, - deltaY);
					// Snaps the raw dragged rectangle to a compass position around the connection
					// point and records compass and offset for DragEnd.
					rLabel = AdjustPosition(_dragged_lbl, rLabel);

					blue.Width = 2;
					g.DrawRectangle(blue, rLabel);
					blue.Dispose();
					g.Dispose();
					_prev_dragged_rect = rLabel;
					return true;
				}
				else if (_dragElement == DragElement.LabelAnchor)
				{
					Point pos = Control.MousePosition;
					// Reversible drawing is its own inverse, so the previous frame and cross are
					// drawn again first to erase them before the new ones are drawn.
					if (!_prev_dragged_rect.IsEmpty)
					{
						ControlPaint.DrawReversibleFrame(_prev_dragged_rect, SystemColors.Control, System.Windows.Forms.FrameStyle.Thick);
						this._prev_dragged_rect = Rectangle.Empty;
					}
					if (!_prev_dragged_point.IsEmpty)
					{
						Point prev = _prev_dragged_point;
						ControlPaint.DrawReversibleLine(new Point(prev.X - 5, prev.Y), new Point(prev.X + 5, prev.Y), SystemColors.Control);
						ControlPaint.DrawReversibleLine(new Point(prev.X, prev.Y - 5), new Point(prev.X , prev.Y + 5), SystemColors.Control);
						_prev_dragged_point = Point.Empty;
					}

					Rectangle r = Rectangle.Empty;
					Point pt = Point.Empty;

					switch(this._dragged_lbl.AttachMethod)
					{
						// Index-attached anchors snap to the nearest data point of the label's
						// group. The mouse position is converted to client coordinates, resolved
						// to a series and point, and turned back into that point's pixel position.
						// x and y are reused as output variables here.
						case AttachMethodEnum.DataIndex:
							int gi = _dragged_lbl.AttachMethodData.GroupIndex;
							if (gi >= 0)
							{
								pt = pos;
								pos = this.Chart.PointToClient(pos);
								int si = -1, pi = -1, il = -1;
								if (this.Chart.ChartGroups[gi].CoordToDataIndex(pos.X, pos.Y, CoordinateFocusEnum.ValueX, ref si, ref pi, ref il))
								{
									if ((si >= 0) && (pi >= 0))
									{
										if (this.Chart.ChartGroups[gi].DataIndexToCoord(si, pi, ref x, ref y))
										{
											pt.X = x;
											pt.Y = y;
											pt = this.Chart.PointToScreen(pt);
											// Only when the snapped point changes is the cursor
											// moved onto it and the new indices recorded, so the
											// cursor is not pulled back on every move within the
											// same point.
											if ((si != this._labelInfo.SeriesIndex)
												|| (pi != _labelInfo.PointIndex))
											{
												Cursor.Position = pt;
												this._labelInfo.SeriesIndex = si;
												this._labelInfo.PointIndex = pi;
											}

											// The frame is the label rectangle moved by the same
											// amount as the anchor moves from its current
											// connection point to the snapped data point.
											int dx = this._dragged_lbl._label.m_pointConnect[0].X - x;
											int dy = this._dragged_lbl._label.m_pointConnect[0].Y - y;

											r = this._dragged_lbl._label._rect;
											r.Offset(- dx, - dy);
										}
									}
								}
							}
							break;
						// Other attach methods follow the raw mouse: the frame moves by the drag
						// delta and the cross sits at the cursor.
						default:
						{
							int deltaX = _dragStart.X - pos.X;
							int deltaY = _dragStart.Y - pos.Y;

							r = this._dragged_lbl._label._rect;
							r.Offset(- deltaX, - deltaY);
							pt = pos;
							break;
						}
					}
					// Point.Empty doubles as "no cross", so a cross exactly at screen origin would
					// not be drawn or remembered.
					if (!pt.IsEmpty)
					{
							ControlPaint.DrawReversibleLine(new Point(pt.X - 5, pt.Y), new Point(pt.X + 5, pt.Y), SystemColors.Control);
							ControlPaint.DrawReversibleLine(new Point(pt.X, pt.Y - 5), new Point(pt.X , pt.Y + 5), SystemColors.Control);
							this._prev_dragged_point = pt;
					}
					if (!r.IsEmpty)
					{
						r = this.RectangleToScreen(r);
						ControlPaint.DrawReversibleFrame(r, SystemColors.Control, System.Windows.Forms.FrameStyle.Thick);
						this._prev_dragged_rect = r;
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Chooses the label's compass side from the angle between the label's centre and the
		/// connection point, then rebuilds the rectangle at that side. It also stores compass and
		/// offset in _labelInfo. Screen Y grows downwards, so an angle of 0 means the point lies to
		/// the right of the label, which puts the label to the West.
		/// </summary>
		private Rectangle AdjustPosition(Label lbl, Rectangle r)
		{
			Point connectPoint = lbl._label.m_pointConnect[0];
			float w2  = r.Width * 0.5f;
			float h2 = r.Height * 0.5f;
			Point p = r.Location;
			p.Offset((int)w2, (int)h2);
			double _x = connectPoint.X - p.X;
			double _y = connectPoint.Y - p.Y;
			double angle = Math.Atan2(_y, _x) * 180.0 / Math.PI;
			// The sectors are 45 degrees wide and tested in order, so a boundary angle such as
			// 22.5 goes to the first matching side (West here). Angles beyond ±157.5 fall to East.
			if (angle >= -22.5 && angle <= 22.5)
			{
				this._labelInfo.Compass = LabelCompassEnum.West;
			}
			else if (angle >= 22.5 && angle <= 67.5)
			{
				this._labelInfo.Compass = LabelCompassEnum.NorthWest;
			}
			else if (angle >= 67.5 && angle <= 112.5)
			{
				this._labelInfo.Compass = LabelCompassEnum.North;
			}
			else if (angle >= 112.5 && angle <= 157.5)
			{
				this._labelInfo.Compass = LabelCompassEnum.NorthEast;
			}
			else if (angle >= -67.5 && angle <= -22.5)
			{
				this._labelInfo.Compass = LabelCompassEnum.SouthWest;
			}
			else if (angle >= -112.5 && angle <= -67.5)
			{
				this._labelInfo.Compass = LabelCompassEnum.South;
			}
			else if (angle >= -157.5 && angle <= -112.5)
			{
				this._labelInfo.Compass = LabelCompassEnum.SouthEast;
			}
			else
			{
				this._labelInfo.Compass = LabelCompassEnum.East;
			}
			int oo;
			// Cardinal sides measure the gap from the near edge to the point along one axis and
			// centre the label on the other. Example: point (100,100), label 40x20 at (120,90)
			// gives angle 180, so East; the offset is 120-100=20, and the result is (120,90). The
			// offset can be negative when the label overlaps the point.
			switch (this._labelInfo.Compass)
			{
				case LabelCompassEnum.South:
					this._labelInfo.Offset = r.Top - connectPoint.Y;
					r.X = connectPoint.X - (int)w2;
					r.Y = connectPoint.Y + this._labelInfo.Offset;
					break;
				case LabelCompassEnum.North:
					this._labelInfo.Offset = connectPoint.Y - r.Bottom;
					r.X = connectPoint.X - (int)w2;
					r.Y = connectPoint.Y - this._labelInfo.Offset - r.Height;
					break;
				case LabelCompassEnum.East:
					this._labelInfo.Offset = r.Left - connectPoint.X;
					r.X = connectPoint.X + this._labelInfo.Offset;
					r.Y = connectPoint.Y - (int)h2;
					break;
				case LabelCompassEnum.West:
					this._labelInfo.Offset = connectPoint.X - r.Right;
					r.X = connectPoint.X - this._labelInfo.Offset - r.Width;
					r.Y = connectPoint.Y - (int)h2;
					break;
				// Diagonal sides use the straight-line distance from the near corner to the point
				// as the offset, then place that corner at offset divided by root 2 on both axes.
				// Example: point (100,100), label 40x20 at (50,50) gives angle 53, so NorthWest;
				// the corner (90,70) yields offset 31 and 21 per axis, and the result is (39,59).
				case LabelCompassEnum.NorthWest:
					_x = r.Right - connectPoint.X;
					_y = r.Bottom - connectPoint.Y;
					this._labelInfo.Offset = (int)Math.Sqrt(_x*_x+ _y*_y);
					oo = (int)(this._labelInfo.Offset / Math.Sqrt(2));
					r.X = connectPoint.X - oo - r.Width;
					r.Y = connectPoint.Y - oo - r.Height;
					break;
				case LabelCompassEnum.NorthEast:
					_x = r.Left - connectPoint.X;
					_y = r.Bottom - connectPoint.Y;
					this._labelInfo.Offset = (int)Math.Sqrt(_x*_x+ _y*_y);
					oo = (int)(this._labelInfo.Offset / Math.Sqrt(2));
					r.X = connectPoint.X + oo;
					r.Y = connectPoint.Y - oo - r.Height;
					break;
				case LabelCompassEnum.SouthWest:
					_x = r.Right - connectPoint.X;
					_y = r.Top - connectPoint.Y;
					this._labelInfo.Offset = (int)Math.Sqrt(_x*_x+ _y*_y);
					oo = (int)(this._labelInfo.Offset / Math.Sqrt(2));
					r.X = connectPoint.X - oo - r.Width;
					r.Y = connectPoint.Y + oo;
					break;
				case LabelCompassEnum.SouthEast:
					_x = r.Left - connectPoint.X;
					_y = r.Top - connectPoint.Y;
					this._labelInfo.Offset = (int)Math.Sqrt(_x*_x+ _y*_y);
					oo = (int)(this._labelInfo.Offset / Math.Sqrt(2));
					r.X = connectPoint.X + oo;
					r.Y = connectPoint.Y + oo;
					break;
			}
			return r;
		}
		/// <summary>
		/// Commits the drag. A label drag copies the compass and offset that the last DragMove
		/// computed. An anchor drag writes new attach data according to the label's attach method.
		/// Drag state is reset afterwards, and false is returned when nothing was being dragged.
		/// </summary>
		public bool DragEnd(bool cancel)
		{
			this.m_dragging = false;
			if (this.Chart == null)
			{
				return false;
			}
			if (_dragged_lbl != null)
			{
				Point pos = Control.MousePosition;
				int deltaX = _dragStart.X - pos.X;
				int deltaY = _dragStart.Y - pos.Y;
				if (this._dragElement == DragElement.Label)
				{
					this.Chart.StartBatchUpdate();
					this._labelInfo.ToLabel(this._dragged_lbl);
					this.Chart.EndBatchUpdate();
				}
				else if (this._dragElement == DragElement.LabelAnchor)
				{
					int gi; 
					switch (this._dragged_lbl.AttachMethod)
					{
						// Pixel-attached labels shift by the drag distance. Start (300,200) and
						// release (310,195) give deltas -10 and 5, so X grows by 10 and Y falls by
						// 5.
						case AttachMethodEnum.DataCoordinate:
							this.Chart.StartBatchUpdate();
							this._dragged_lbl.AttachMethodData.X -= deltaX;
							this._dragged_lbl.AttachMethodData.Y -= deltaY;
							this.Chart.EndBatchUpdate();
							break;
						// Data-attached labels go data to pixels, are shifted by the drag, go back
						// to data, and are clamped into the axis range so the anchor cannot leave
						// the plotted scale. Any failed conversion leaves the label unchanged.
						case AttachMethodEnum.ChartDataCoordinate:
							gi = _dragged_lbl.AttachMethodData.GroupIndex;
							if (gi < 0)
							{
								break;
							}

							int xx = -1, yy = -1;
							if (!this.Chart.ChartGroups[gi].DataCoordToCoord(_dragged_lbl.AttachMethodData.X, _dragged_lbl.AttachMethodData.Y, ref xx, ref yy))
							{
								break;
							}
							xx -= deltaX;
							yy -= deltaY;
							double dx = -1.0, dy = -1.0;
							if (!this.Chart.ChartGroups[gi].CoordToDataCoord(xx, yy, ref dx, ref dy))
							{
								break;
							}

							Axis ax = this.Chart.ChartArea.AxisX;
							// Group 0 is measured against the Y axis; any other group uses Y2.
							Axis ay = (gi == 0) ? this.Chart.ChartArea.AxisY : this.Chart.ChartArea.AxisY2;

							if (dx < ax.Min)
							{
								dx = ax.Min;
							}
							else if (dx > ax.Max)
							{
								dx = ax.Max;
							}
							if (dy < ay.Min)
							{
								dy = ay.Min;
							}
							else if (dy > ay.Max)
							{
								dy = ay.Max;
							}


							this.Chart.StartBatchUpdate();
							this._dragged_lbl.AttachMethodData.X = dx;
							this._dragged_lbl.AttachMethodData.Y = dy;
							this.Chart.EndBatchUpdate();
							break;
						// Index-attached labels re-resolve the release point to the nearest series
						// and point of their group. A release over no point keeps the old indices.
						case AttachMethodEnum.DataIndex:
							gi = _dragged_lbl.AttachMethodData.GroupIndex;
							if (gi >= 0)
							{
								pos = this.Chart.PointToClient(pos);
								int si = -1, pi = -1, il = -1;
								if (this.Chart.ChartGroups[gi].CoordToDataIndex(pos.X, pos.Y, CoordinateFocusEnum.ValueX, ref si, ref pi, ref il))
								{
									if ((si >= 0) && (pi >= 0))
									{
										this.Chart.StartBatchUpdate();
										this._dragged_lbl.AttachMethodData.SeriesIndex = si; 
										this._dragged_lbl.AttachMethodData.PointIndex = pi; 
										this.Chart.EndBatchUpdate();
									}
								}
							}
							break;
					}
				}
				_prev_dragged_rect = Rectangle.Empty;
				_prev_dragged_point = Point.Empty;
				_dragElement = DragElement.None;
				_dragged_lbl = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Refines the chart's own region result. Inside the chart or plot area, a point on an
		/// axis's extended rectangle counts as that axis, checked X first, then Y, then Y2, so X
		/// wins where they overlap.
		/// </summary>
		private ChartRegionEnum ChartRegionFromCoord(int x, int y)
		{
			ChartRegionEnum reg = this.Chart.ChartRegionFromCoord(x, y);
			if ((reg == ChartRegionEnum.ChartArea) || (reg == ChartRegionEnum.PlotArea))
			{
				if (this.Chart.ChartArea.AxisX._axis.GetExtendedRectangle().Contains(x, y))
				{
					reg = ChartRegionEnum.xAxis;
				}
				else if (this.Chart.ChartArea.AxisY._axis.GetExtendedRectangle().Contains(x, y))
				{
					reg = ChartRegionEnum.yAxis;
				}
				else if (this.Chart.ChartArea.AxisY2._axis.GetExtendedRectangle().Contains(x, y))
				{
					reg = ChartRegionEnum.y2Axis;
				}
			}
			return reg;
		}
		LabelAnchor _labelAnchor;
		/// <summary>
		/// Hover engine, called on each mouse move and after dialogs. Outside web mode the point
		/// argument is replaced by the current mouse position in client coordinates. Returns true
		/// for clickable hits: axes, header, footer, legend and hovered data series. Plot area and
		/// chart area alone are selected but not counted as hits. It invalidates only when the
		/// rectangle, anchor, series or status text changed.
		/// </summary>
		public override bool GetHitTest(System.Drawing.Point point)
		{
			if (!this.IsSelected || (this.Chart == null))
			{
				StatusText = "";
				return false;
			}
			if (this._menu_active)
			{
				return false;
			}
			// While a menu or dialog is open, the last state is kept and a hit is reported without
			// recomputing anything.
			if (m_inUI)
			{
				return true;
			}
			
			if (m_dragging && !m_isweb)
			{
				return false;
			}
			Point p = point;
			if (!m_isweb)
			{
				p = Control.MousePosition;
				p = this.Chart.PointToClient(p);
			}

			// Over the toolbars, only tooltip and status are updated, and region and hover state
			// are left as they were so the context toolbar stays attached to its element. Over the
			// main toolbar r is cleared, so no selection frame is drawn under it.
			if (this.ea.Contains(p) || this._toolBar.Rectangle.Contains(p) || (this.m_btn_visible && this._ctxToolBar.Rectangle.Contains(p)))
			{
				this._toolTip.Text = this.GetToolTipText(p.X, p.Y);
				if (this._toolBar.Rectangle.Contains(p))
				{
					this.r = Rectangle.Empty;
				}
				if (this.SetStatusText(p.X, p.Y))
				{
					this.InvalidateNotFireChanged();
				}
				return true;
			}

			_chartRegion = this.ChartRegionFromCoord(p.X, p.Y);
			Rectangle rect = Rectangle.Empty;
			bool hit = false;
			switch (_chartRegion)
			{
				case ChartRegionEnum.xAxis:
					rect = this.Chart.ChartArea.AxisX._axis.GetExtendedRectangle();
					hit = true;
					break;
				case ChartRegionEnum.yAxis:
					rect = this.Chart.ChartArea.AxisY._axis.GetExtendedRectangle();
					hit = true;
					break;
				case ChartRegionEnum.y2Axis:
					rect = this.Chart.ChartArea.AxisY2._axis.GetExtendedRectangle();
					hit = true;
					break;
				case ChartRegionEnum.PlotArea:
					rect = this.Chart.ChartArea.PlotArea._plotarea._rect;
					break;
				case ChartRegionEnum.Header:
					rect = this.Chart.Header.m_title._rect;
					hit = true;
					break;
				case ChartRegionEnum.Footer:
					rect = this.Chart.Footer.m_title._rect;
					hit = true;
					break;
				case ChartRegionEnum.Legend:
					rect = this.Chart.Legend.m_legend._rect;
					hit = true;
					break;
				// The chart-area region is split further: a point inside the plot rectangle
				// becomes PlotArea, anything else selects the outer chart area.
				case ChartRegionEnum.ChartArea:
				{
					if (this.Chart.ChartArea.PlotArea._plotarea._rect.Contains(p.X, p.Y))
					{
						_chartRegion = ChartRegionEnum.PlotArea;
						rect = this.Chart.ChartArea.PlotArea._plotarea._rect;
					}
					else
					{
						rect = this.Chart.ChartArea._area._rect;
					}
					break;
				}
				case ChartRegionEnum.Label:
				{
					int idx = -1;
					if (this.Chart.ChartLabels.LabelFromCoord(p.X, p.Y, ref idx) && (idx >= 0))
					{
						// A label that is not marked valid is treated as no selection at all, so
						// nothing is highlighted for it.
						if (this.Chart.ChartLabels[idx]._label.m_valid)
						{
							rect = this.Chart.ChartLabels[idx]._label._rect;
						}
						else
						{
							rect = Rectangle.Empty;
							this._chartRegion = ChartRegionEnum.None;
						}
					}
					break;
				}
				default:
					rect = Rectangle.Empty;
					break;
			}

			bool changed = false;
			// A new element restarts the timer with the context toolbar hidden.
			if (rect != this.r)
			{
				this.m_timer.Stop();
				this.m_btn_visible = false;
				this.m_timer.Start();
				this.r = rect;
				changed = true;
			}

			if (this._labelAnchor.Test(p.X, p.Y))
			{
				changed = true;
			}

			// Hovering an anchor or a label clears any series highlight, so those targets take
			// priority over data under them.
			bool clear = (this._labelAnchor.Label != null) || (this._chartRegion == ChartRegionEnum.Label);
			if (this._dataHitInfo.Test(p.X, p.Y, clear))
			{
				changed = true;
			}
			if (this._dataHitInfo.Active)
			{
				hit = true;
			}

			_toolTip.Text = this.GetToolTipText(p.X, p.Y);
			if (this.SetStatusText(p.X, p.Y))
			{
				changed = true;
			}

			if (changed)
			{
				this.InvalidateNotFireChanged();
			}

			return hit;
		}

		/// <summary>
		/// Switches a visible label to another attach method while keeping it where it is on
		/// screen. The current connection point is converted into the new method's data: pixels as
		/// they are, data coordinates of the label's group, or the nearest series and point. A
		/// negative group index is first set to 0. If a conversion fails the previous data is kept,
		/// but the method still changes.
		/// </summary>
		private void ChangeAttachment(Label lbl, AttachMethodEnum am)
		{
			if ((lbl != null) && lbl.Visible)
			{
				if (am != lbl.AttachMethod)
				{
					Point p;
					this.Chart.StartBatchUpdate();
					p = lbl._label.m_pointConnect[0];
					switch (am)
					{
						case AttachMethodEnum.DataCoordinate:
							lbl.AttachMethodData.X = p.X;
							lbl.AttachMethodData.Y = p.Y;
							break;
						case AttachMethodEnum.ChartDataCoordinate:
						{
							if (lbl.AttachMethodData.GroupIndex < 0)
							{
								lbl.AttachMethodData.GroupIndex = 0;
							}
							int gi = lbl.AttachMethodData.GroupIndex;
							double dx=0, dy=0;
							if (this.Chart.ChartGroups[gi].CoordToDataCoord(p.X, p.Y, ref dx, ref dy))
							{
								lbl.AttachMethodData.X = dx;
								lbl.AttachMethodData.Y = dy;
							}
						}
							break;
						case AttachMethodEnum.DataIndex:
						{
							if (lbl.AttachMethodData.GroupIndex < 0)
							{
								lbl.AttachMethodData.GroupIndex = 0;
							}
							int gi = lbl.AttachMethodData.GroupIndex;
							int si=-1, pi=-1, il=-1;
							if (this.Chart.ChartGroups[gi].CoordToDataIndex(p.X, p.Y, CoordinateFocusEnum.ValueX, ref si, ref pi, ref il))
							{
								lbl.AttachMethodData.SeriesIndex = si;
								lbl.AttachMethodData.PointIndex = pi;
							}
						}
							break;
					}
					lbl.AttachMethod = am;
					this.Chart.EndBatchUpdate();
				}
			}
		}

		/// <summary>
		/// Builds the status-bar text. Over the context toolbar it names the selected element;
		/// otherwise it gives a hint for the hovered anchor, series or region, with anchors taking
		/// priority over series. Returns true only when the text differs from the stored text, so
		/// callers repaint just on change.
		/// </summary>
		private bool SetStatusText(int x, int y)
		{
			string text = "";
			if (_ctxToolBar.Rectangle.Contains(x, y))
			{
				switch (this._chartRegion)
				{
					case ChartRegionEnum.xAxis:
						text = C1Localizer.GetString("Axis") + "X";
						break;
					case ChartRegionEnum.yAxis:
						text = C1Localizer.GetString("Axis") + "Y";
						break;
					case ChartRegionEnum.y2Axis:
						text = C1Localizer.GetString("Axis") + "Y2";
					break;
					case ChartRegionEnum.PlotArea:
						text = C1Localizer.GetString("PlotArea");
						break;
					case ChartRegionEnum.Header:
						text = C1Localizer.GetString("Header");
						break;
					case ChartRegionEnum.Footer:
						text = C1Localizer.GetString("Footer");
						break;
					case ChartRegionEnum.Legend:
						text = C1Localizer.GetString("Legend");
						break;
					case ChartRegionEnum.ChartArea:
						text = C1Localizer.GetString("ChartArea");
						break;
					case ChartRegionEnum.Label:
						text = C1Localizer.GetString("Label");
						break;
				}
			}
			else if (this._labelAnchor.Label != null)
			{
				text = C1Localizer.GetString("LabelAnchor: Drag to move label");
			}
			else if (this._dataHitInfo.Active)
			{
				text = C1Localizer.GetString("Data") + ": " + C1Localizer.GetString("Click to edit");
			}
			else
			{
				switch (this._chartRegion)
				{
					case ChartRegionEnum.xAxis:
						text = C1Localizer.GetString("Axis") + "X: " + C1Localizer.GetString("Click to edit text");
						break;
					case ChartRegionEnum.yAxis:
						text = C1Localizer.GetString("Axis") + "Y: " + C1Localizer.GetString("Click to edit text");
						break;
					case ChartRegionEnum.y2Axis:
						text = C1Localizer.GetString("Axis") + "Y2: " + C1Localizer.GetString("Click to edit text");
					break;
					case ChartRegionEnum.PlotArea:
						text = C1Localizer.GetString("PlotArea");
						break;
					case ChartRegionEnum.Header:
						text = C1Localizer.GetString("Header") + ": " + C1Localizer.GetString("Click to edit text");
						break;
					case ChartRegionEnum.Footer:
						text = C1Localizer.GetString("Footer") + ": " + C1Localizer.GetString("Click to edit text");
						break;
					case ChartRegionEnum.Legend:
						text = C1Localizer.GetString("Legend") + ": " + C1Localizer.GetString("Click to edit text");
						break;
					case ChartRegionEnum.ChartArea:
						text = C1Localizer.GetString("ChartArea");
						break;
					case ChartRegionEnum.Label:
						text = C1Localizer.GetString("Label: Drag to change compass and offset");
						break;
				}
			}
			if (text != this.m_statusText)
			{
				this.m_statusText = text;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Paints the designer layer: the run-time dashed border, the hovered anchor, the selection
		/// with its context toolbar, the main toolbar and the status bar. Nothing is drawn during a
		/// desktop drag, so the snapshot and XOR feedback are not overpainted.
		/// </summary>
		public void PaintAdornments(System.Windows.Forms.PaintEventArgs pe)
		{
			if (!this.IsSelected || (this.Chart == null))
			{
				return;
			}
			if (m_dragging && !m_isweb)
			{
				return;
			}
			Graphics g = pe.Graphics;
			if (this._mouseInside || m_inUI)
			{
				// The dashed border is a run-time cue only and appears while the mouse is over the
				// chart or a menu or dialog is open.
				if ((_designer == null) && (!m_isweb))
				{
					ControlPaint.DrawBorder(g, this.Chart.ClientRectangle, SystemColors.ControlText, ButtonBorderStyle.Dashed);
				}
			}

			this._labelAnchor.Draw(g);
			this._toolBar.AutoPosition(g);
			// r is refreshed from the axis or element recorded at the previous UpdateSelection, so
			// the frame follows any layout change since the hit test.
			if (!r.IsEmpty)
			{
				Axis ax = this.SelectedAxis;
				if (ax != null)
				{
					r = ax._axis.GetExtendedRectangle();
				}
				else
				{
					DorviRoBase.baseChartRect selection = this.Selection;
					if (selection != null)
					{
						r = selection._rect;
					}
				}
				Pen p = SystemPens.ControlText;

				this.PaintSelection(g, p, r);
			}
			if (!this._editing_text)
			{
				if (m_isweb)
				{
					this._toolBar.Render(g, Point.Empty);
				}
				else
				{
					this._toolBar.Render(g, this.Chart);
				}
			}	
			
			this.PaintStatusBar(g);
		}


		/// <summary>
		/// Sets the context-toolbar buttons for the region. By CreateToolbars order they are 0
		/// properties, 1 edit text, 2 font, 3 background, 4 border, 5 compass menu, 6 plot-area
		/// menu and 7 label menu. It then paints the selection, records the selection for the next
		/// paint, and places the context toolbar where it does not overlap the main one.
		/// </summary>
		private void PaintSelection(Graphics g, Pen pen, Rectangle rect)
		{
			this.ea.Rectangle = rect;
			string s = "";
			Label lbl = null;
			switch (_chartRegion)
			{
				case ChartRegionEnum.Header:
				case ChartRegionEnum.Footer:
					_ctxToolBar.Buttons[0].Visible = true;
					_ctxToolBar.Buttons[1].Visible = false;
					_ctxToolBar.Buttons[2].Visible = true;
					_ctxToolBar.Buttons[3].Visible = true;
					_ctxToolBar.Buttons[4].Visible = true;
					_ctxToolBar.Buttons[5].Visible = true;
					_ctxToolBar.Buttons[6].Visible = false;
					_ctxToolBar.Buttons[7].Visible = false;
					break;
				case ChartRegionEnum.Legend:
					_ctxToolBar.Buttons[0].Visible = true;
					_ctxToolBar.Buttons[1].Visible = true;
					_ctxToolBar.Buttons[2].Visible = true;
					_ctxToolBar.Buttons[3].Visible = true;
					_ctxToolBar.Buttons[4].Visible = true;
					_ctxToolBar.Buttons[5].Visible = true;
					_ctxToolBar.Buttons[6].Visible = false;
					_ctxToolBar.Buttons[7].Visible = false;
					break;
				case ChartRegionEnum.PlotArea:
					_ctxToolBar.Buttons[0].Visible = true;
					_ctxToolBar.Buttons[1].Visible = false;
					_ctxToolBar.Buttons[2].Visible = false;
					_ctxToolBar.Buttons[3].Visible = true;
					_ctxToolBar.Buttons[4].Visible = false;
					_ctxToolBar.Buttons[5].Visible = false;
					_ctxToolBar.Buttons[6].Visible = true;
					_ctxToolBar.Buttons[7].Visible = false;
					s = "Edit plot area ...";
					break;
				case ChartRegionEnum.xAxis:
				case ChartRegionEnum.yAxis:
				case ChartRegionEnum.y2Axis:
					_ctxToolBar.Buttons[0].Visible = true;
					_ctxToolBar.Buttons[1].Visible = false;
					_ctxToolBar.Buttons[2].Visible = true;
					_ctxToolBar.Buttons[3].Visible = false;
					_ctxToolBar.Buttons[4].Visible = false;
					_ctxToolBar.Buttons[5].Visible = true;
					_ctxToolBar.Buttons[6].Visible = false;
					_ctxToolBar.Buttons[7].Visible = false;
					s = "Edit x-axis ...";
					break;
				case ChartRegionEnum.ChartArea:
					_ctxToolBar.Buttons[0].Visible = true;
					_ctxToolBar.Buttons[1].Visible = false;
					_ctxToolBar.Buttons[2].Visible = false;
					_ctxToolBar.Buttons[3].Visible = true;
					_ctxToolBar.Buttons[4].Visible = true;
					_ctxToolBar.Buttons[5].Visible = false;
					_ctxToolBar.Buttons[6].Visible = false;
					_ctxToolBar.Buttons[7].Visible = false;
					s = "Edit chart area ...";
					break;
				case ChartRegionEnum.Label:
					_ctxToolBar.Buttons[0].Visible = true;
					_ctxToolBar.Buttons[1].Visible = true;
					_ctxToolBar.Buttons[2].Visible = true;
					_ctxToolBar.Buttons[3].Visible = true;
					_ctxToolBar.Buttons[4].Visible = true;
					_ctxToolBar.Buttons[5].Visible = false;
					_ctxToolBar.Buttons[6].Visible = false;
					_ctxToolBar.Buttons[7].Visible = true;
					lbl = this.SelectedLabel;
					break;
			}
			this.ea.Paint(g, s);

			if (lbl != null)
			{
				_labelAnchor.Draw(g, lbl);
			}

			// Updated after drawing, so Selection and SelectedAxis used by clicks and menus
			// describe the element painted just now.
			this.UpdateSelection();
			if (this.m_btn_visible && !this._editing_text)
			{
				Point pt = Control.MousePosition;
				pt = this.Chart.PointToClient(pt);

				// While a menu or dialog is open the bar keeps its place, so the open menu's
				// button does not jump.
				if (!this.m_inUI)
				{
					this.SetContextBarPosition(g, rect);
				}

				// When the default spot overlaps the main toolbar, the element's other corners are
				// tried in turn: top-right, bottom-left, bottom-right. If all four overlap, the
				// bar is hidden for this paint.
				if (this._ctxToolBar.Rectangle.IntersectsWith(this._toolBar.Rectangle))
				{
					this._ctxToolBar.Location = new Point(rect.Right - this._ctxToolBar.Rectangle.Width, rect.Location.Y);
					if (this._ctxToolBar.Rectangle.IntersectsWith(this._toolBar.Rectangle))
					{
						this._ctxToolBar.Location = new Point(rect.Left, rect.Bottom - this._ctxToolBar.Rectangle.Height);
						if (this._ctxToolBar.Rectangle.IntersectsWith(this._toolBar.Rectangle))
						{
							this._ctxToolBar.Location = new Point(rect.Right - this._ctxToolBar.Rectangle.Width, rect.Bottom - this._ctxToolBar.Rectangle.Height);
							if (this._ctxToolBar.Rectangle.IntersectsWith(this._toolBar.Rectangle))
							{
								this.m_btn_visible = false;
							}
						}
					}
				}

				if (this.m_btn_visible)
				{
					if (m_isweb)
					{
						this._ctxToolBar.Render(g, Point.Empty);
					}
					else
					{
						this._ctxToolBar.Render(g, this.Chart);
					}
				}
			}
		}

		/// <summary>
		/// Puts the context toolbar at the element's top-left. If the bar is taller than half the
		/// element, or the element is the legend, it goes outside instead, above or below on
		/// whichever side has more room. Example: an element from Y 30 to 300 in a chart 400 high
		/// has 30 above and 100 below, so the bar goes at Y 300. A bar running past the chart's
		/// right edge is aligned to the element's right edge.
		/// </summary>
		private void SetContextBarPosition(Graphics g, Rectangle rect)
		{
			this._ctxToolBar.Location = rect.Location;
			this._ctxToolBar.AutoPosition(g);

			Rectangle rec = this._ctxToolBar.Rectangle;
			Size sz = this.Chart.Size;
			if ((rec.Height > rect.Height / 2) || (this._chartRegion == ChartRegionEnum.Legend))
			{
				int dtop = rect.Top;
				int dbot = sz.Height - rect.Bottom;
				if (dtop > dbot)
				{
					this._ctxToolBar.Location = new Point(rec.X, rect.Top - rec.Height);
				}
				else
				{
					this._ctxToolBar.Location = new Point(rec.X, rect.Bottom);
				}
			}
			if (this._ctxToolBar.Location.X + rec.Width > sz.Width)
			{
				this._ctxToolBar.Location = new Point(rect.Right - rec.Width, this._ctxToolBar.Location.Y);
			}
		}

		private void ShowProperties(PropertyPageFlags pp)
		{
			this.ShowProperties(pp, -1);
		}

		/// <summary>
		/// Opens the property wizard with its tree hidden, on page pp with series si (-1 for none).
		/// The m_inUI check stops a second dialog opening from an event raised while one is already
		/// up. The flag is cleared when the modal dialog returns.
		/// </summary>
		private void ShowProperties(PropertyPageFlags pp, int si)
		{
			if ((this.Chart == null) || (m_inUI))
			{
				return;
			}
			m_inUI = true;
			_frm = new ChartWizard2Form(this.Chart, null, false);
			_frm.ActiveNode = pp;
			_frm.HideTree = true;
			_frm.SeriesIndex = si;
			_frm.Designer = _designer;
			PlaceDialog(_frm);
			_frm.ShowDialog();
			m_inUI = false;
		}

		/// <summary>
		/// Same as the overload above, but the page is chosen from the current region; anything
		/// unmatched opens the general chart-type page.
		/// </summary>
		private void ShowProperties()
		{
			if ((this.Chart == null) || (m_inUI))
			{
				return;
			}
			m_inUI = true;
			_frm = new ChartWizard2Form(this.Chart, null, false);
			switch (_chartRegion)
			{
				case ChartRegionEnum.xAxis :
					_frm.ActiveNode = PropertyPageFlags.PP_AXES_BOTTOM; break;
				case ChartRegionEnum.yAxis :
					_frm.ActiveNode = PropertyPageFlags.PP_AXES_LEFT; break;
				case ChartRegionEnum.y2Axis :
					_frm.ActiveNode = PropertyPageFlags.PP_AXES_RIGHT; break;
				case ChartRegionEnum.PlotArea :
					_frm.ActiveNode = PropertyPageFlags.PP_LAYOUT_PLOTAREA_3D; break;	// use maximum possible depth
				case ChartRegionEnum.Header :
					_frm.ActiveNode = PropertyPageFlags.PP_LAYOUT_HEADER; break;
				case ChartRegionEnum.Footer :
					_frm.ActiveNode = PropertyPageFlags.PP_LAYOUT_FOOTER; break;
				case ChartRegionEnum.Legend :
					_frm.ActiveNode = PropertyPageFlags.PP_LAYOUT_LEGEND; break;
				case ChartRegionEnum.ChartArea :
					_frm.ActiveNode = PropertyPageFlags.PP_LAYOUT_CHARTAREA; break;
				default :
					_frm.ActiveNode = PropertyPageFlags.PP_General_TYPE; break;
			}
			_frm.HideTree = true;
			_frm.Designer = _designer;
			PlaceDialog(_frm);
			_frm.ShowDialog();
			m_inUI = false;
		}

		/// <summary>
		/// The most recently opened property wizard, replaced on each ShowProperties call.
		/// </summary>
		private ChartWizard2Form _frm;

		/// <summary>
		/// Looks up the label at the centre of the last hit rectangle, so it depends on GetHitTest
		/// having run with the Label region. It returns null for every other region.
		/// </summary>
		private Label SelectedLabel
		{
			get
			{
				if (this._chartRegion == ChartRegionEnum.Label)
				{
					int x = r.X + r.Width / 2;
					int y = r.Y + r.Height / 2;
					int idx = -1;
					if (this.Chart.ChartLabels.LabelFromCoord(x, y, ref idx) && (idx >= 0))
					{
						return this.Chart.ChartLabels[idx];
					}
				}
				return null;
			}
		}

		Axis _selectedAxis;
		/// <summary>
		/// Filled only by UpdateSelection, which runs while painting a selection, so it can lag
		/// behind the region until the next paint.
		/// </summary>
		private Axis SelectedAxis
		{
			get
			{
				return _selectedAxis;
			}
		}

		/// <summary>
		/// Records the hovered element for the base class (m_selection, internal chart objects)
		/// and, for axes, the public Axis wrapper used for extended rectangles and compass menus.
		/// The header, footer and legend are read through the base chart type.
		/// </summary>
		private void UpdateSelection()
		{
			this.m_selection = null;
			this._selectedAxis = null;
			switch (this._chartRegion)
			{
				case ChartRegionEnum.xAxis:
					m_selection = this.Chart._chartarea.AxisX;
					_selectedAxis = this.Chart.ChartArea.AxisX;
					break;
				case ChartRegionEnum.yAxis:
					m_selection = this.Chart._chartarea.AxisY;
					_selectedAxis = this.Chart.ChartArea.AxisY;
					break;
				case ChartRegionEnum.y2Axis:
					m_selection = this.Chart._chartarea.AxisY2;
					_selectedAxis = this.Chart.ChartArea.AxisY2;
					break;
				case ChartRegionEnum.PlotArea:
					m_selection = this.Chart._chartarea.PlotArea;
					break;
				case ChartRegionEnum.Header:
					DorviRoBase.baseChart bchart = this.Chart as DorviRoBase.baseChart;
					m_selection = bchart.Header;
					break;
				case ChartRegionEnum.Footer:
					bchart = this.Chart as DorviRoBase.baseChart;
					m_selection = bchart.Footer;
					break;
				case ChartRegionEnum.Legend:
					bchart = this.Chart as DorviRoBase.baseChart;
					m_selection = bchart.Legend;
					break;
				case ChartRegionEnum.ChartArea:
					m_selection = this.Chart._chartarea;
					break;
				case ChartRegionEnum.Label:
					Label lbl = this.SelectedLabel;
					if (lbl != null)
					{
						m_selection = lbl._label;
					}
					break;
			}
		}

		/// <summary>
		/// Builds both toolbars. Main-toolbar indices are fixed by use elsewhere: 0 is the
		/// open/close toggle, 1 the chart type (its ImageIndex holds the current type), 2 the
		/// sub-type, 3 layout, 4 data. Buttons 1 to 4 start hidden. Context-toolbar indices 0 to 7
		/// are relied on by PaintSelection and ctxToolBar_Click.
		/// </summary>
		private void CreateToolbars()
		{
			this._toolBar = new DorviRoBase.Designer.ChToolBar(this.Chart);
			this._toolBar.Location = new System.Drawing.Point(8, 8);
			DorviRoBase.Designer.ChToolBarButton b;
			
			b = new DorviRoBase.Designer.ChToolBarButton(">");
			b.StatusText = C1Localizer.GetString("Open toolbar");
			b.Images = ImageStore.ToolbarButton;
			b.ImageIndex = 0;
			b.Click += new EventHandler(this.toolBar_Click);
			this._toolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton(ImageStore.ChartTypes32x32, true);
			b.StatusText = C1Localizer.GetString("Chart type");
			b.ContextMenu = this.ChartTypeMenu;
			b.ImageSize = new Size(24, 24);
			b.Visible = false;
			this._toolBar.Buttons.Add(b);
			
			b = new DorviRoBase.Designer.ChToolBarButton(ImageStore.Line64x64, true);
			b.StatusText = C1Localizer.GetString("Chart sub-type");
			b.ContextMenu = this.ChartSubTypeMenu;
			b.ImageSize = new Size(24, 24);
			b.Visible = false;
			this._toolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, true);
			b.ImageIndex = 5;
			b.StatusText = C1Localizer.GetString("Layout");
			b.Visible = false;
			b.ContextMenu = this.LayoutMenu;
			this._toolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, true);
			b.ImageIndex = 6;
			b.StatusText = C1Localizer.GetString("Data");
			b.Visible = false;
			b.ContextMenu = this.DataMenu;
			this._toolBar.Buttons.Add(b);

			this._toolBar.BeforePaint += new EventHandler(this.toolBar_BeforePaint);

			// The context toolbar's five action buttons share ctxToolBar_Click, which tells them
			// apart by index; the last three only open menus.
			_ctxToolBar = new DorviRoBase.Designer.ChToolBar(this.Chart);

			b = new DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Properties");
			b.ImageIndex = 0;
			b.Click += new EventHandler(this.ctxToolBar_Click);
			this._ctxToolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Edit text");
			b.ImageIndex = 1;
			b.Click += new EventHandler(this.ctxToolBar_Click);
			this._ctxToolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Font");
			b.ImageIndex = 2;
			b.Click += new EventHandler(this.ctxToolBar_Click);
			this._ctxToolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Background");
			b.ImageIndex = 3;
			b.Click += new EventHandler(this.ctxToolBar_Click);
			this._ctxToolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Border");
			b.ImageIndex = 4;
			b.Click += new EventHandler(this.ctxToolBar_Click);
			this._ctxToolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton("", true);
			b.ContextMenu = this.CompassMenu;
			this._ctxToolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton("", true);
			b.ContextMenu = this.PlotAreaMenu;
			this._ctxToolBar.Buttons.Add(b);

			b = new DorviRoBase.Designer.ChToolBarButton("", true);
			b.ContextMenu = this.LabelMenu;
			this._ctxToolBar.Buttons.Add(b);

			// Buttons with a context menu also get menu_Click, which places their menu in web
			// mode.
			foreach (DorviRoBase.Designer.ChToolBarButton bb in this._toolBar.Buttons)
			{
				if (bb.ContextMenu != null)
				{
					bb.Click += new EventHandler(this.menu_Click);
				}
			}
			foreach (DorviRoBase.Designer.ChToolBarButton bb in this._ctxToolBar.Buttons)
			{
				if (bb.ContextMenu != null)
				{
					bb.Click += new EventHandler(this.menu_Click);
				}
			}
		}

		private void menu_Click(object sender, EventArgs e)
		{
			if (this.m_isweb)
			{
				// in web mode, always move context menu, but dot move it in desktop mode, so last pressed button context menu can be seen also when this appears to be selected/hot object in chart.
				DorviRoBase.Designer.ChToolBarButton b = sender as DorviRoBase.Designer.ChToolBarButton;
				if (b != null)
				{
					// The menu point is the button's bottom-left corner in screen coordinates,
					// raised by one caption height.
					b.MenuPoint = this.PointToScreen(new Point(b.Rectangle.Left, b.Rectangle.Bottom - SystemInformation.CaptionHeight));
				}
			}
		}

		/// <summary>
		/// The button's text doubles as its state: "&gt;" means closed and "&lt;" means open. Image
		/// index 0 and 1 and the status hint switch with it.
		/// </summary>
		private void toolBar_Click(object sender, EventArgs e)
		{
			DorviRoBase.Designer.ChToolBarButton b = sender as DorviRoBase.Designer.ChToolBarButton;
			if (b != null)
			{
				string s = b.Text;
				switch (s)
				{
					case "<" :
						b.Text = ">";
						b.ImageIndex = 0;
						this.ShowToolbar(false);
						b.StatusText = C1Localizer.GetString("Open toolbar");
						break;
					case ">" :
						b.Text = "<";
						b.ImageIndex = 1;
						b.StatusText = C1Localizer.GetString("Close toolbar");
						this.ShowToolbar(true);
						break;
				}
			}
		}

		/// <summary>
		/// Runs only after Chart_Changed has set the flag. It finds the chart's current type and
		/// sub-type in the gallery and syncs buttons 1 and 2 and the sub-type menu images. If the
		/// lookup leaves a type of -1, GetSubtypeImages returns null.
		/// </summary>
		private void toolBar_BeforePaint(object sender, EventArgs e)
		{
			if (m_updateGallery)
			{
				this.m_updateGallery = false;

				int type = -1, subtype = -1;
				WizardProps2.FindInGallery(this.Chart, ref type, ref subtype);
				this._toolBar.Buttons[1].ImageIndex = type;
				this.ChartSubTypeMenu.Images = this.GetSubtypeImages(type);
				_toolBar.Buttons[2].Images = this.ChartSubTypeMenu.Images;
				_toolBar.Buttons[2].ImageIndex = subtype;
			}
		}

		/// <summary>
		/// Handles the five action buttons by index. Font applies on OK right away. Text,
		/// background and border show forms whose Closing handlers write back through m_crect and
		/// clear m_inUI.
		/// </summary>
		private void ctxToolBar_Click(object sender, EventArgs e)
		{
			DorviRoBase.Designer.ChToolBarButton b = sender as DorviRoBase.Designer.ChToolBarButton;
			if (b != null)
			{
				int idx = this._ctxToolBar.Buttons.IndexOf(b);
				switch (idx)
				{
					case 0:	// properties
						// For a label, the labels editor opens with that label preselected; any
						// other element opens the property page that matches its region.
						Label lbl = this.SelectedLabel;
						if (lbl != null)
						{
							EditLabelsForm f = new EditLabelsForm();
							f.List = this.Chart.ChartLabels.LabelsCollection;
							f.SelectedObject = lbl;
							if (f.ShowDialog() == DialogResult.Cancel)
							{
								this.GetHitTest(new Point(-1, -1));
							}
						}
						else
						{
							this.ShowProperties();
						}
						break;
					case 1:	// text
					{
						DorviRoBase.baseChartRect crect = this.Selection;
						if (crect != null)
						{
							m_inUI = true;
							TextForm f = new TextForm();
							f.Text = crect.Text;
							f.TextFont = crect.Style.Font;
							m_crect = crect;
							Rectangle r = crect._rect;
							r = this.RectangleToScreen(r);
							f.Location = r.Location;
							f.Size = r.Size;
							// The size cap keeps the edit box from growing past the element it
							// covers.
							f.MaximumSize = f.Size;
							f.Closing += new CancelEventHandler(this.TextForm_Closing);
							this.m_btn_visible = false;
							f.ShowDialog();
						}
					}
						break;
					case 2:	// font
					{
						DorviRoBase.baseChartRect crect = this.Selection;
						if (crect != null)
						{
							m_inUI = true;
							FontDialog fdlg = new FontDialog();
							fdlg.Font = crect.Style.Font;
							fdlg.Color = crect.Style.ForeColor;
							fdlg.ShowColor = true;
							if (fdlg.ShowDialog() == DialogResult.OK)
							{
								this.Chart.StartBatchUpdate();
								crect.Style.Font = fdlg.Font;
								crect.Style.ForeColor = fdlg.Color;
								this.Chart.EndBatchUpdate();
								this.NotifyChanges();
							}
							m_inUI = false;
						}
					}
						break;
					case 3:	// background
					{
						DorviRoBase.baseChartRect crect = this.Selection;
						if (crect != null)
						{
							m_inUI = true;
							FillPickerForm f = new FillPickerForm(null);
							f.Color1 = crect.Style.BackColor;
							f.Color2 = crect.Style.BackColor2;
							f.GradientStyle = crect.Style.GradientStyle;
							f.HathcStyle = crect.Style.HatchStyle;
							f.Opaque = crect.Style.Opaque;
							m_crect = crect;
							Rectangle r = b.Rectangle;
							r = this.RectangleToScreen(r);
							// The picker opens just under the pressed button, converted to screen
							// coordinates, before PlaceDialog adjusts it.
							f.Location = new Point(r.Left, r.Bottom);
							f.DoEvents = false;
							f.Closing += new CancelEventHandler(this.FillPicker_Closing);
							this.PlaceDialog(f);
							f.ShowDialog();
						}
					}
						break;
					case 4:	// border
					{
						DorviRoBase.baseChartRect crect = this.Selection;
						if (crect != null)
						{
							m_inUI = true;
							BorderPickerForm f = new BorderPickerForm(null);
							// The picker is limited to the element's own maximum thickness and
							// rounding.
							f.setLimits(crect.Style.Border._thicknessMax, crect.Style.Border._roundingMax);
							f.Height += 8;
							f.BorderStyle = crect.Style.Border.BorderStyle;
							f.Color = crect.Style.Border.Color;
							f.Thickness = crect.Style.Border.Thickness;
							f.R0 = crect.Style.Border.RadLeftTop;
							f.R1 = crect.Style.Border.RadRightTop;
							f.R2 = crect.Style.Border.RadRightBottom;
							f.R3 = crect.Style.Border.RadLeftBottom;
							m_crect = crect;
							Rectangle r = b.Rectangle;
							r = this.RectangleToScreen(r);
							f.Location = new Point(r.Left, r.Bottom);
							f.DoEvents = false;
							f.Closing += new CancelEventHandler(this.BorderPicker_Closing);
							this.PlaceDialog(f);
							f.ShowDialog();
						}
					}
						break;
				}
			}
		}

		/// <summary>
		/// The picker's fill settings are copied into the element captured when it opened, in one
		/// batch, and the designer is then notified.
		/// </summary>
		private void FillPicker_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			FillPickerForm fp = sender as FillPickerForm;
			if (fp != null)
			{
				if (m_crect != null)
				{
					this.Chart.StartBatchUpdate();
					m_crect.Style.BackColor = fp.Color1;
					m_crect.Style.BackColor2 = fp.Color2;
					m_crect.Style.Opaque = fp.Opaque;
					m_crect.Style.GradientStyle = fp.GradientStyle;
					m_crect.Style.HatchStyle = fp.HathcStyle;
					this.Chart.EndBatchUpdate();
					m_inUI = false;
					this.NotifyChanges();
				}
			}
		}

		ChartDataSeries _ds;
		/// <summary>
		/// Writes the edited text back to the legend series label when EditText found one,
		/// otherwise to the element's text. The designer is notified only when the text actually
		/// changed. All shared edit state is cleared so the next edit starts clean.
		/// </summary>
		private void TextForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextForm fp = sender as TextForm;
			if (fp != null)
			{
				if (m_crect != null)
				{
					bool changed = false;
					if (this._ds != null)
					{
						if (this._ds.Label != fp.Text)
						{
							this._ds.Label = fp.Text;
							changed = true;
						}
					}
					else
					{
						if (this.m_crect.Text != fp.Text)
						{
							this.m_crect.Text = fp.Text;
							changed = true;
						}
					}
					this.m_crect = null;
					this._ds = null;
					m_inUI = false;
					this._editing_text = false;
					if (changed)
					{
						this.NotifyChanges();
					}
				}
			}
		}

		/// <summary>
		/// Copies style, colour, thickness and the four corner radii into the captured element in
		/// one batch, then clears m_inUI and notifies the designer.
		/// </summary>
		private void BorderPicker_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			BorderPickerForm fp = sender as BorderPickerForm;
			if (fp != null)
			{
				if (m_crect != null)
				{
					this.Chart.StartBatchUpdate();
					m_crect.Style.Border.BorderStyle = fp.BorderStyle;
					m_crect.Style.Border.Color = fp.Color;
					m_crect.Style.Border.Thickness = fp.Thickness;
					m_crect.Style.Border.RadLeftTop = fp.R0;
					m_crect.Style.Border.RadRightTop = fp.R1;
					m_crect.Style.Border.RadRightBottom = fp.R2;
					m_crect.Style.Border.RadLeftBottom = fp.R3;
					this.Chart.EndBatchUpdate();
					m_inUI = false;
					this.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Sets the highlighted series from outside and repaints. The indices are not checked here;
		/// Draw skips a series index past the end of the group.
		/// </summary>
		internal void SetDataInfo(int gi, int si)
		{
			this._dataHitInfo.GroupIndex = gi;
			this._dataHitInfo.SeriesIndex = si;
			this.InvalidateNotFireChanged();
		}

		/// <summary>
		/// Hover helper for label connection points. Test keeps the first label whose connection
		/// point is strictly within 5 pixels of the pointer. A pointer 3 and 4 pixels away gives a
		/// squared distance of 25, which does not count.
		/// </summary>
		class LabelAnchor
		{
			public Label Label;
			DorviRo _chart;
			public LabelAnchor(DorviRo chart)
			{
				this._chart = chart;
			}
			public bool Test(int x, int y)
			{
				Label newLabel = null;
				LabelsCollection lbls = this._chart.ChartLabels.LabelsCollection;
				for (int i = 0; i < lbls.Count; i++)
				{
					Point pt = lbls[i]._label.m_pointConnect[0];
					float dx = pt.X - x;
					float dy = pt.Y - y;
					if (dx * dx + dy * dy < 25)
					{
						newLabel = lbls[i];
						break;
					}
				}
				// Reports true only when the hovered label changes, including to or from none, so
				// GetHitTest repaints only then.
				if (this.Label != newLabel)
				{
					this.Label = newLabel;
					return true;
				}
				return false;
			}
			public void Draw(Graphics g)
			{
				this.Draw(g, this.Label);
			}
			/// <summary>
			/// Draws a 10-pixel circle with a 14-pixel cross at the connection point and frames the
			/// label's rectangle. A connection point at Int32.MinValue on either axis is skipped.
			/// </summary>
			public void Draw(Graphics g, Label lbl)
			{
				if (lbl != null)
				{
					Point pos = lbl._label.m_pointConnect[0];
					if (pos.X!=Int32.MinValue && pos.Y!=Int32.MinValue)
					{
						Pen pen = SystemPens.ControlText;
						g.DrawEllipse(pen, pos.X - 5, pos.Y - 5, 10, 10);
						g.DrawLine(pen, pos.X - 7, pos.Y, pos.X + 7, pos.Y);
						g.DrawLine(pen, pos.X, pos.Y - 7, pos.X, pos.Y + 7);
						ElementAdornment.Paint(g, lbl._label._rect);
					}
				}
			}
		}

		/// <summary>
		/// Hover state for a data series: -1 in GroupIndex or SeriesIndex means no series is
		/// hovered.
		/// </summary>
		class DataHitInfo
		{
			DorviRo _chart;
			public int GroupIndex = -1;
			public int SeriesIndex = -1;
			public int PointIndex = -1;
			public DataHitInfo(DorviRo chart)
			{
				this._chart = chart;
			}
			/// <summary>
			/// With clear set, it only drops an existing highlight. Otherwise the plot area is
			/// searched group by group and the first group reporting a series wins; in the legend
			/// only the series' legend image counts. Any miss resets the indices. Returns true only
			/// when the hovered series changed.
			/// </summary>
			public bool Test(int x, int y, bool clear)
			{
				if (clear)
				{
					if (!this.Active)
					{
						return false;
					}
					this.GroupIndex = -1;
					this.SeriesIndex = -1;
					return true;
				}
				if (this._chart._chartarea._plotarea._rect.Contains(x, y))
				{
					for (int gi = 0; gi < this._chart.ChartGroups.ChartGroupsCollection.Count; gi++)
					{
						int si = -1;
						ChartGroup grp = this._chart.ChartGroups[gi];
						// Pie groups, and interactive-path groups whose cache holds area points or
						// polygons, use the exact test. Other groups use the TestSeries overload
						// that takes an extra value of 3.
						bool trst = grp.ChartType == Chart2DTypeEnum.InteractiveTempPath && grp.m_plotCache != null && (((xyCache)grp.m_plotCache).areaPointsList != null || ((xyCache)grp.m_plotCache).polyList != null); // variable for testing availability of InteractiveTempPath path.
						if (grp.ChartType == Chart2DTypeEnum.Pie ||
							trst) // if InteractiveTempPath available then it will be used for targeting exact pie slice which was hit, instead of TestSeries on plotarea which could give wrong index because of the state of the cache.
						{
							if (C1.Win.DorviRo.Utils.TestSeries(grp, x, y, ref si))
							{
								if ((this.GroupIndex != gi) || (this.SeriesIndex != si))
								{
									this.GroupIndex = gi;
									this.SeriesIndex = si;
									return true;
								}
								return false;
							}
						}
						else
						{
							if (C1.Win.DorviRo.Utils.TestSeries(grp, x, y, 3, ref si))
							{
								if ((this.GroupIndex != gi) || (this.SeriesIndex != si))
								{
									this.GroupIndex = gi;
									this.SeriesIndex = si;
									return true;
								}
								return false;
							}
						}
					}
				}
				else if (this._chart.Legend.m_legend._rect.Contains(x, y))
				{
					int gi = -1, si = -1;
					if (this._chart.Legend.SeriesFromCoord(x, y, ref gi, ref si))
					{
						if (this._chart.ChartGroups[gi].ChartData[si].LegendImageRect.Contains(x, y))
						{
							if ((this.GroupIndex != gi) || (this.SeriesIndex != si))
							{
								this.GroupIndex = gi;
								this.SeriesIndex = si;
								return true;
							}
							return false;
						}
					}
				}
				if ((this.GroupIndex != -1) || (this.SeriesIndex != -1))
				{
					this.GroupIndex = -1;
					this.SeriesIndex = -1;
					return true;
				}
				return false;
			}
			/// <summary>
			/// Highlights every point of the hovered series in a shape that suits the chart type,
			/// then its legend image when the legend is visible. Stale indices past the end of the
			/// group draw nothing.
			/// </summary>
			public void Draw(Graphics g)
			{
				if ((this.GroupIndex != -1) && (this.SeriesIndex != -1))
				{
					ChartGroup grp = this._chart.ChartGroups[this.GroupIndex];
					if (this.SeriesIndex >= grp.ChartData.SeriesList.Count)
					{
						return;
					}
					ChartDataSeries ds = grp.ChartData[this.SeriesIndex];

					Rectangle r = this._chart._chartarea._plotarea._rect;
					r.Inflate(2, 2);

					Chart2DTypeEnum ct = grp.ChartType;
					// Overlapped bars are drawn like XY points, so each bar gets a point marker
					// instead of a rectangle.
					if (grp.Bar.Appearance == BarAppearanceEnum.Overlapped)
					{
						ct = Chart2DTypeEnum.XYPlot;
					}
					switch (ct)
					{
						case Chart2DTypeEnum.XYPlot :
						case Chart2DTypeEnum.PntPlot :
						case Chart2DTypeEnum.Spline :
						case Chart2DTypeEnum.StepXY :
						case Chart2DTypeEnum.CandleArms:
							for (int i = 0, s = ds.PointData.Length; i < s; i++)
							{
								int x = -1, y = -1;
								if (grp.DataIndexToCoord(this.SeriesIndex, i, ref x, ref y))
								{
									// Markers falling outside the plot rectangle, widened by 2
									// pixels on each side, are skipped.
									if (r.Contains(x, y))
									{
										this.DrawHotZone(g, x, y);
									}
								}
							}
							break;
						case Chart2DTypeEnum.Area :
						case Chart2DTypeEnum.Bar :
						case Chart2DTypeEnum.Step :
						case Chart2DTypeEnum.Candle:
						case Chart2DTypeEnum.HighLowOpenClose:						
							for (int i = 0, s = ds.PointData.Length; i < s; i++)
							{
								RectangleF cr = grp.DataIndexToRectF(this.SeriesIndex, i);
								// Empty rectangles normally mean there is no bar to draw.
								// High-low-open-close rectangles are still drawn when they differ
								// from RectangleF.Empty, even if zero-sized.
								if (!cr.IsEmpty || (cr != RectangleF.Empty && ct == Chart2DTypeEnum.HighLowOpenClose))
								{
									cr.Inflate(3, 3);
									this.DrawHotZone(g, cr);
								}
							}
							break;
						case Chart2DTypeEnum.Bubble :
							for (int i = 0, s = ds.PointData.Length; i < s; i++)
							{
								RectangleF cr = grp.DataIndexToRectF(this.SeriesIndex, i);
								// Bubbles draw a line from the rectangle's location to the point's
								// coordinate, with handles at both ends, and only when both
								// location and size are non-empty.
								if (!cr.Location.IsEmpty)
								{
									if (!cr.Size.IsEmpty)
									{
										int px = -1, py = -1;
										if (grp.DataIndexToCoord(this.SeriesIndex, i, ref px, ref py))
										{
											this.DrawHotZone(g, cr.X, cr.Y, px, py);
										}
									}
								}
							}
							break;
						case Chart2DTypeEnum.Pie :
						case Chart2DTypeEnum.InteractiveTempPath :
							// Pie and interactive-path slices are outlined from the group's cached
							// path points, walked from last to first, keeping only paths of the
							// hovered series.
							xyCache cc = grp.m_plotCache as xyCache;
							if (cc.pathPointsList != null && cc.pathPointsList.Count != 0)
							{
								for (int i = cc.pathPointsList.Count - 1; i >= 0; i--)
								{
									noCache.pathPoints pp = cc.pathPointsList[i] as noCache.pathPoints;
									if 	(pp != null && pp.SeriesIndex == SeriesIndex)
									{
										PointF[] pts = pp.PathPoints;
										this.DrawHotZone(g, pts);
									}
								}
							}
							break;
					}
					if (this._chart.Legend.Visible)
					{
						Rectangle rb = ds.LegendImageRect;
						// The legend image is narrowed by 4 pixels on each side before it is
						// framed.
						rb.Inflate(-4, 0);
						this.DrawHotZone(g, rb);
					}
				}
			}
			/// <summary>
			/// Outlines a polygon and puts a 4x4 white handle on each vertex.
			/// </summary>
			private void DrawHotZone(Graphics g, PointF[] pts)
			{
				Pen pen = SystemPens.ControlText;
				Brush brush = Brushes.White;
				g.DrawPolygon(pen, pts);
				foreach (PointF p in pts)
				{
					g.FillRectangle(brush, p.X - 2, p.Y - 2, 4, 4);
					g.DrawRectangle(pen, p.X - 2, p.Y - 2, 4, 4);
				}
			}
			private void DrawHotZone(Graphics g, float x1, float y1, float x2, float y2)
			{
				Pen pen = SystemPens.ControlText;
				Brush brush = Brushes.White;
				g.DrawLine(pen, x1, y1, x2, y2);
				g.FillRectangle(brush, x1 - 2, y1 - 2, 4, 4);
				g.DrawRectangle(pen, x1 - 2, y1 - 2, 4, 4);
				g.FillRectangle(brush, x2 - 2, y2 - 2, 4, 4);
				g.DrawRectangle(pen, x2 - 2, y2 - 2, 4, 4);
			}
			/// <summary>
			/// Frames the rectangle and puts a 4x4 white handle centred on each of its four
			/// corners.
			/// </summary>
			private void DrawHotZone(Graphics g, RectangleF r)
			{
				Pen pen = SystemPens.ControlText;
				Brush brush = Brushes.White;
				g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
				g.FillRectangle(brush, r.Left - 2, r.Top - 2, 4, 4);
				g.DrawRectangle(pen, r.Left - 2, r.Top - 2, 4, 4);
				g.FillRectangle(brush, r.Left - 2, r.Bottom - 2, 4, 4);
				g.DrawRectangle(pen, r.Left - 2, r.Bottom - 2, 4, 4);
				g.FillRectangle(brush, r.Right - 2, r.Bottom - 2, 4, 4);
				g.DrawRectangle(pen, r.Right - 2, r.Bottom - 2, 4, 4);
				g.FillRectangle(brush, r.Right - 2, r.Top - 2, 4, 4);
				g.DrawRectangle(pen, r.Right - 2, r.Top - 2, 4, 4);
			}
			/// <summary>
			/// A single point becomes a 14x14 square centred on it, drawn with the rectangle
			/// overload.
			/// </summary>
			private void DrawHotZone(Graphics g, int x, int y)
			{
				RectangleF p = new RectangleF(x - 7, y - 7, 14, 14);
				this.DrawHotZone(g, p);
			}

			public bool Active
			{
				get
				{
					return (this.GroupIndex != -1) && (this.SeriesIndex != -1);
				}
			}
		}
		/// <summary>
		/// Only the designer is told about changes; at run time this does nothing, and the chart's
		/// own events cover the update.
		/// </summary>
		void NotifyChanges()
		{
			if (this._designer != null)
			{
				this._designer.NotifyChanges();
			}
		}
		#endregion
	}
}
