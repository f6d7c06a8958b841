/*
 * Provides on-chart editing for the chart, both when hosted by a designer and at run time. Mouse
 * moves run GetHitTest, which records the element under the pointer in _region and its bounds in
 * _status_bar and updates the series and label-anchor hover helpers. Painting uses that state to
 * draw the frame, toolbar and track buttons, and DetermineSelection fills the selection that later
 * clicks, menus and picker dialogs edit. Press, move and release drive DragBegin, DragMove and
 * DragEnd to move a label or its anchor. The m_inUI flag is set while a menu, popup or dialog is
 * open so that hit testing and the closing click are skipped.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using C1.Util.Localization;
using C1.Win.DorviRoBase;
using C1.Win.DorviRoBase.Designer;

namespace C1.Win.DorviRo.Designer
{
	/// <summary>
	/// Base class for Runtime UI for DorviRo widget.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class DesignerUI : BaseDesignerUI
	{
		#region static 
		/// <summary>
		/// Tip texts indexed by chart-type position, in the same order as the cases of
		/// GetWizardProps and ChartTypeImages (0 to 13); OnChartTypeMenuPopup reads this array with
		/// the menu item index, so a new type needs an entry at the matching position.
		/// </summary>
		static string[] _chartTypeTips = new string[]
		{
			LocalizationStrings.GetString("Line"),
			LocalizationStrings.GetString("X-Y"),
			LocalizationStrings.GetString("Step"),
			LocalizationStrings.GetString("Column"),
			LocalizationStrings.GetString("Bar"),
			LocalizationStrings.GetString("Area"),
			LocalizationStrings.GetString("Pie"),
			LocalizationStrings.GetString("Doughnut"),
			LocalizationStrings.GetString("Financial"),
			LocalizationStrings.GetString("Polar/Radar"),
			LocalizationStrings.GetString("Gantt"),
			LocalizationStrings.GetString("Cylindric"),
			LocalizationStrings.GetString("Cone"),
			LocalizationStrings.GetString("Pyramid")
		};
		#endregion

		#region fields 
		/// <summary>
		/// Set only by the designer constructor and cleared in Dispose; while it is non-null, Chart
		/// resolves through the designer's control instead of _chart.
		/// </summary>
		private ChartDesigner _designer;
		/// <summary>
		/// Region last found by GetHitTest; it drives click handling, status text, track-button
		/// visibility, DetermineSelection and the property page that is opened. It is reset to None
		/// on mouse leave and during drags.
		/// </summary>
		private ChartRegionEnum _region;
		/// <summary>
		/// Set only by the runtime constructor; Chart returns it when there is no designer control.
		/// </summary>
		private DorviRo _chart;
		private SeriesHighlighter _dataHelper;
		/// <summary>
		/// True while the text popup from ShowBCRPopUp is open; painting then leaves out the
		/// toolbar and track buttons. flStackPopUp_Closing clears it.
		/// </summary>
		private bool _isPopUpBoxOn;
		private ContextMenu _layoutContextMenu = null;
		private ContextMenu _dataContextMenu = null;
		/// <summary>
		/// When true, GetHitTest returns false at once; the shown code only ever clears it, in
		/// OnLayoutMenuClick.
		/// </summary>
		private bool _locked;
		private ImageMenu _chartTypeMenu = null, _chartSubtypeMenu = null;
		private ContextMenu _compassMenu = null;
		/// <summary>
		/// Axis captured when the compass menu opens so that compass commands apply to the axis
		/// rather than to m_rect; cleared after every layout-menu click.
		/// </summary>
		private Axis _axis = null;
		/// <summary>
		/// Label captured when the label menu opens; the attach commands in OnLayoutMenuClick act
		/// on it.
		/// </summary>
		private Label _selLabel = null;
		private ContextMenu _plotAreaMenu = null;
		private ContextMenu _labelMenu = null;
		/// <summary>
		/// Label being dragged; non-null from a successful DragBegin until DragEnd.
		/// </summary>
		private Label _dragLabel = null;
		/// <summary>
		/// Snapshot of the whole chart taken at drag start; each DragMove draws it back first so
		/// the previous drag indicator disappears.
		/// </summary>
		private Bitmap _dragLabelBitmap = null;
		private DragKind _dragType;
		/// <summary>
		/// Mutable struct held in a field, so SaveFrom and field writes change it in place; it
		/// carries compass and offset for label moves and series/point indexes for anchor snapping.
		/// </summary>
		private LabelDragState _dragLabelOffset;
		/// <summary>
		/// True while the pointer is inside the chart; PaintAdornments uses it to draw the dashed
		/// runtime border.
		/// </summary>
		private bool _track = false;
		private LabelAnchorTracker _labelAnchorTracker;
		private ChartWizard2Form _wizard = null;
		private Axis _selectedAxis = null;
		/// <summary>
		/// Series whose legend label is being edited by the text popup; when non-null, the popup's
		/// text goes to the series label instead of m_crect.Text.
		/// </summary>
		private ChartDataSeries _cds = null;
		private ResizeHandles _resizeHandles = new ResizeHandles();
		/// <summary>
		/// Bounds, in client coordinates, of the element currently framed; empty means nothing is
		/// framed. GetHitTest compares it with the new bounds to decide on a repaint, and
		/// SelectedLabel hit-tests at its center.
		/// </summary>
		private Rectangle _status_bar = Rectangle.Empty;
		/// <summary>
		/// Mouse position in screen coordinates at drag start; every drag offset is measured from
		/// it.
		/// </summary>
		private Point _screen_last = Point.Empty;
		/// <summary>
		/// Last frame drawn during a drag. In anchor drags it is in screen coordinates and is drawn
		/// again to erase it, because reversible drawing undoes itself when repeated.
		/// </summary>
		private Rectangle _frame_rect = Rectangle.Empty;
		/// <summary>
		/// Screen point of the last reversible cross drawn during an anchor drag; empty when none
		/// is on screen.
		/// </summary>
		private Point _label_point = Point.Empty;

		/// <summary>
		/// Creates the helpers, the menus and hooks the chart events.
		/// </summary>
		protected void Init()
		{
			// Must run after _designer or _chart is assigned, since Chart is resolved through them
			// and the helpers keep the chart they are given.
			_dataHelper = new SeriesHighlighter(Chart);
			_labelAnchorTracker = new LabelAnchorTracker(Chart);
			m_toolTip = new BaseDesignerUI.ToolTipHelper(this);
			m_timer.Tick += new EventHandler(timer_Tick);
			// GetHitTest stops and restarts this timer whenever the framed element changes, so the
			// interval counts from that change.
			m_timer.Interval = PopupTime;
			// Builds both toolbars and their buttons; the context menus are created lazily by the
			// properties the buttons read.
			InitMenus();
			// The series highlight is drawn from PaintAfterPlotArea, and the frame, toolbar and
			// buttons from Paint.
			Chart.PaintAfterPlotArea += new PaintEventHandler(chart_PaintAfterPlotArea);
			Chart.Paint += new PaintEventHandler(chart_Paint);
			// Any chart change marks the toolbar gallery stale so OnToolbarButtonClick resyncs the
			// chart-type buttons on the next toolbar click.
			Chart.ChartChanged += new EventHandler(chart_ChartChanged);
		}
		/// <summary>
		/// Designer mode: only the Click event of the designer's control is hooked here, unlike the
		/// runtime constructor, which also hooks the mouse events.
		/// </summary>
		internal DesignerUI(ChartDesigner designer)
			: 
			base()
		{
			m_basedesigner = designer;
			_designer = designer;
			_designer.Control.Click += new EventHandler(chart_Click);
			Init();
		}
		private void chart_PaintAfterPlotArea(object sender, PaintEventArgs e)
		{
			// In web mode the highlight is not drawn from this event.
			if (!m_isweb)
			{
				Draw_DataSelection(e.Graphics);
			}
		}
		/// <summary>
		/// Draw data selection indicator on the given graphic.
		/// </summary>
		/// <param name="g">Graphic to painting</param>
		protected void Draw_DataSelection(Graphics g)
		{
			// m_drawUI is computed here and read later by chart_Paint, so adornments appear only
			// when this ran in the same paint cycle with the component selected and no desktop
			// drag under way.
			m_drawUI = IsSelected && (!m_dragging || m_isweb);
			if (m_drawUI)
			{
				_dataHelper.PaintHighlight(g);
			}
		}
		private void chart_ChartChanged(object sender, EventArgs e)
		{
			// Read and cleared by OnToolbarButtonClick.
			this.m_updateGallery = true;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="DesignerUI"/>.
		/// </summary>
		/// <param name="chart"></param>
		public DesignerUI(DorviRo chart)
			: 
			base()
		{
			// Marks runtime mode; Dispose uses it to choose which set of handlers to unhook.
			m_runtime = true;
			m_basechart = chart;
			_chart = chart;
			_chart.Click += new EventHandler(chart_Click);
			_chart.MouseMove += new MouseEventHandler(Mouse_Move);
			_chart.MouseEnter += new EventHandler(MouseEnter);
			_chart.MouseLeave += new EventHandler(MouseLeave);
			_chart.MouseDown += new MouseEventHandler(Mouse_Down);
			_chart.MouseUp += new MouseEventHandler(Mouse_Up);
			Init();
		}
		/// <summary>
		/// Returns any resources being used to their operating system.
		/// </summary>
		public override void Dispose()
		{
			// Chart reads _chart and _designer, so this unhooking has to happen before either is
			// cleared below.
			if (Chart != null)
			{
				Chart.Paint -= new PaintEventHandler(chart_Paint);
			}
			if (m_runtime)
			{
				// runtime
				if (_chart != null)
				{
					_chart.Click -= new EventHandler(chart_Click);
					_chart.MouseMove -= new MouseEventHandler(Mouse_Move);
					_chart.MouseEnter -= new EventHandler(MouseEnter);
					_chart.MouseLeave -= new EventHandler(MouseLeave);
					_chart.MouseDown -= new MouseEventHandler(Mouse_Down);
					_chart.MouseUp -= new MouseEventHandler(Mouse_Up);
					_chart = null;
				}
			}
			else if (_designer != null)
			{
				// designer
				if (_designer.Control != null)
				{
					_designer.Control.Click -= new EventHandler(chart_Click);
				}
				_designer = null;
			}
			base.Dispose();
		}

		/// <summary>
		/// Paints the interface adorners when the control is selected. 
		/// </summary>
		private void chart_Paint(object sender, PaintEventArgs e)
		{
			// A designer with UI disabled suppresses all adornments; at run time _designer is null
			// and this check passes.
			if (_designer != null && !_designer.EnableUI) return;
			if (m_isweb) return;
			if (m_drawUI)
			{
				PaintAdornments(e);
			}
		}
		#endregion

		#region drag and drop support 
		/// <summary>
		/// Handles MouseMove event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		public void Mouse_Move(object sender, MouseEventArgs e)
		{
			// While dragging, movement only updates the drag feedback and no hit test runs.
			if (m_dragging)
			{
				DragMove(e.X, e.Y);
				return;
			}
			Point pt = new Point(e.X, e.Y);
			GetHitTest(pt);
		}
		/// <summary>
		/// Handles MouseDown event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		public void Mouse_Down(object sender, MouseEventArgs e)
		{
			// Presses on the toolbar, or on the track buttons while they are shown, do not start a
			// drag; chart_Click handles those.
			if (_toolbarHelper != null)
			{
				if (_toolbarHelper.GetRect().Contains(e.X, e.Y))
				{
					return;
				}
			}
			if (_trackHelper != null)
			{
				if (_trackHelper.GetRect().Contains(e.X, e.Y) && m_btn_visible)
				{
					return;
				}
			}
			// DragBegin sets m_dragging even when nothing is grabbed, and the mouse-up DragEnd
			// clears it.
			DragBegin(e.X, e.Y);
		}
		/// <summary>
		/// Handles MouseUp event.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event arguments.</param>
		public void Mouse_Up(object sender, MouseEventArgs e)
		{
			// Every release ends the drag and commits the new label position or anchor.
			DragEnd(false);
		}
		private DorviRo Chart
		{
			get
			{
				// Designer mode returns the control only when it is a DorviRo or derives from it,
				// otherwise null; callers check for null before use.
				if (_designer != null && _designer.Control != null)
				{
					// designer
					object obj = _designer.Control;
					Type tc1 = typeof(DorviRo);
					Type t = obj.GetType();
					if (tc1.IsAssignableFrom(t))
					{
						return (DorviRo)obj;
					}
					return null;
				}
				else
				{
					// runtime
					return _chart;
				}
			}
		}
		private bool IsSelected
		{
			get
			{
				// In a designer, asks the selection service whether the component is selected; at
				// run time, or without that service, it counts as always selected.
				if (_designer != null)
				{
					ISelectionService iss =
					(ISelectionService)((IChartDesigner)_designer).GetServiceInternal(typeof(ISelectionService));
					if (iss != null)
					{
						return iss.GetComponentSelected(_designer.Component);
					}
				}
				return true;
			}
		}
		#endregion

		#region event handlers 
		/// <summary>
		/// Handles the Click event of the chart.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void chart_Click(object sender, EventArgs e)
		{
			// In a designer with click-editing disabled, clicks are ignored; web mode skips this
			// check.
			if (!m_isweb && _designer != null && !_designer.IsClickEditEnabled()) return;
			this.m_toolTip.SetToolTip("");
			// m_inUI set here means the click only closed a menu or dialog, so it is consumed and
			// the flag reset.
			if (m_inUI)
			{
				m_inUI = false;
				return;
			}

			Point pt = GetCursorPosition();
			Rectangle r;

			if (_toolbarHelper != null)
			{
				r = _toolbarHelper.GetRect();
				if (r.Contains(pt))
				{
					_toolbarHelper.MouseClick(pt);
					return;
				}
			}

			if (_trackHelper != null)
			{
				r = _trackHelper.GetRect();
				if (r.Contains(pt) && m_btn_visible)
				{
					_trackHelper.MouseClick(pt);
					return;
				}
			}

			// Selection comes from DetermineSelection during the last paint, so it matches the
			// element framed on screen.
			baseChartRect bcr = Selection;
			if (bcr != null)
			{
				// && binds tighter than ||, so the series-hit test applies only to the legend: a
				// legend click on a series entry falls through to series editing, while other
				// legend clicks open the text popup.
				if (this._region == ChartRegionEnum.Header ||
					this._region == ChartRegionEnum.Footer ||
					this._region == ChartRegionEnum.Legend && _dataHelper.HasHit() == false ||
					this._region == ChartRegionEnum.XAxis ||
					this._region == ChartRegionEnum.YAxis ||
					this._region == ChartRegionEnum.Y2Axis)
				{
					ShowBCRPopUp(bcr, pt);
					return;
				}
			}
			if (_dataHelper.HasHit())
			{
				// Hit group 0 opens the first group's data page and 1 the second's; any other
				// value opens nothing.
				switch (_dataHelper.HitGroup)
				{
					case 0:
						ShowPropertyEditor(PropertyPageFlags.Group0Data, _dataHelper.HitSeries);
						break;
					case 1:
						ShowPropertyEditor(PropertyPageFlags.Group1Data, _dataHelper.HitSeries);
						break;
				}
			}
		}


		// Checks for a popup box when click somewhere in the x-axis, y-axis, plotarea
		// header, footer, legend
		private void ShowBCRPopUp(baseChartRect bcr, Point pt)
		{
			// Hides the track buttons and sets m_inUI so the click that closes the popup is
			// consumed by chart_Click.
			this.m_btn_visible = false; // no track buttons
			this.m_inUI = true;
			TextEditorForm form = new TextEditorForm();
			ChartDataSeries cds =null;
			Rectangle rLabel = Rectangle.Empty;
			if (this._region == ChartRegionEnum.Legend)
			{
				int indexGroup = -1;
				int indexSeries = -1;

				// a click on a legend entry edits the label of that series
				if( Chart.Legend.SeriesFromCoord(pt.X,pt.Y, ref indexGroup, ref indexSeries) == true)
				{
					cds = Chart.ChartGroups[indexGroup].ChartData[indexSeries];
					_cds = cds;
					rLabel = Chart.Legend.RectFromSeries(indexGroup, indexSeries);
					// Narrows the rectangle to the text to the right of the legend symbol: a row
					// spanning x 100 to 200 with the symbol ending at 130 gives X 130 and width
					// 70.
					rLabel.Width = rLabel.Right - cds.LegendEntryRect.Right;
					rLabel.X = cds.LegendEntryRect.Right;
				}
			}
			// Edits the series label when a legend entry was hit, otherwise the element's own
			// text.
			form.SetLabel(cds != null ? cds.Label : bcr.Text);
			form.SetFont(bcr.Style.Font);
			// Kept for flStackPopUp_Closing, which writes the edited text back.
			m_crect = bcr;

			Rectangle rect = bcr._rect;
			
			// Check if the x-axis or y-axis, then position the popup box appropriately
			Axis axis = SelectedAxis;
			// Axes are positioned by their axis bounds, legend entries by the narrowed label
			// rectangle, and everything else by the element rectangle.
			if (axis != null)
				rect = axis._axis.GetBoundingRect();
			else if (!rLabel.IsEmpty)
				rect = rLabel;

			rect = RectangleToScreen(rect);
			form.Location = rect.Location;
			// For a vertical axis, width and height are swapped so the popup lies horizontally: a
			// 20 by 150 axis gives a 150 by 20 popup.
			if (axis != null && axis._axis.IsVerticalAxis())
				rect.Size = new Size(rect.Height, rect.Width);

			form.Size = rect.Size;
			form.Closing += new System.ComponentModel.CancelEventHandler(flStackPopUp_Closing);

			// Set before invalidating so the repaint already leaves out the toolbar and track
			// buttons.
			_isPopUpBoxOn = true;
			InvalidateNotFireChanged();

			// The edit is applied when the popup closes, in flStackPopUp_Closing.
			form.ShowPopup();
		}

		/// <summary>
		/// Handles the MouseEnter event of the chart.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseEnter(object sender, EventArgs e)
		{
			_track = true;
			//
			// always repaint when entering 
			// because the control hasn't been resized while the mouse was outside
			//
			InvalidateNotFireChanged();
		}
		/// <summary>
		/// Handles the MouseHover event of the chart.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public bool MouseHover(object sender, EventArgs e)
		{
			// Clears a pending drag flag only when no label is being dragged; always returns true.
			if (this._dragLabel == null)
			{
				this.m_dragging = false;
			}
			return true;
		}
		/// <summary>
		/// Handles the MouseLeave event of the chart.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public void MouseLeave(object sender, EventArgs e)
		{
			_track = false;
			//
			// always repaint when leaving 
			// because the control hasn't been resized while the mouse was inside
			//
			InvalidateNotFireChanged();
			// Cleared so a later click does not act on a region the pointer has left.
			this._region = ChartRegionEnum.None;
		}


		private ContextMenu LayoutMenu
		{ 
			get
			{
				// Item order Header, Footer, Legend is relied on by OnLayoutMenuPopup, which sets
				// check marks by index.
				if (_layoutContextMenu == null)
				{
					_layoutContextMenu = new ContextMenu();
					_layoutContextMenu.MenuItems.Add(LocalizationStrings.GetString("Header"), new EventHandler(OnLayoutMenuClick));
					_layoutContextMenu.MenuItems.Add(LocalizationStrings.GetString("Footer"), new EventHandler(OnLayoutMenuClick));
					_layoutContextMenu.MenuItems.Add(LocalizationStrings.GetString("Legend"), new EventHandler(OnLayoutMenuClick));
					_layoutContextMenu.Popup += new EventHandler(OnLayoutMenuPopup);
				}
				return _layoutContextMenu;
			}
		}
		private void OnLayoutMenuPopup(object sender, EventArgs e)
		{
			if (Chart != null)
			{
				// Header and footer show as checked only when visible and non-empty, so the next
				// click turns them on and gives them text.
				_layoutContextMenu.MenuItems[0].Checked = Chart.Header.Visible &&
					Chart.Header.Text.Length > 0;
				_layoutContextMenu.MenuItems[1].Checked = Chart.Footer.Visible &&
					Chart.Footer.Text.Length > 0;
				_layoutContextMenu.MenuItems[2].Checked = Chart.Legend.Visible;
				// Marks the menu as open so the click that closes it is not treated as an edit
				// click.
				m_inUI = true;
			}
		}
		private ContextMenu DataMenu
		{ 
			get
			{
				if (_dataContextMenu == null)
				{
					// This menu has no Popup handler, so opening it does not set m_inUI.
					_dataContextMenu = new ContextMenu();
					_dataContextMenu.MenuItems.Add(LocalizationStrings.GetString("Edit data series..."), new EventHandler(OnLayoutMenuClick));
					_dataContextMenu.MenuItems.Add(LocalizationStrings.GetString("Edit data table..."), new EventHandler(OnLayoutMenuClick));
					_dataContextMenu.MenuItems.Add(LocalizationStrings.GetString("Edit data binding..."), new EventHandler(OnLayoutMenuClick));
					_dataContextMenu.MenuItems.Add(LocalizationStrings.GetString("Add ChartType sample data"), new EventHandler(OnLayoutMenuClick));
				}
				return _dataContextMenu;
			}
		}
		private void OnLayoutMenuClick(object sender, EventArgs e)
		{
			// Every command menu routes here; the command is chosen by comparing the item's text
			// with the localized strings, so two items with the same text run the same command.
			string mi = null;
			bool check = false;

			MenuItem menuItem = sender as MenuItem;
			if (menuItem != null)
			{
				mi = menuItem.Text;
				// The checked state before the click; the visibility toggles set the opposite
				// value.
				check = menuItem.Checked;
			}
			if (mi != null && Chart != null)
			{
				if (mi == LocalizationStrings.GetString("Header"))
				{
					Chart.Header.Visible = !check;
					// An empty header made visible gets default text so it takes up space and can
					// be seen.
					if (Chart.Header.Visible && Chart.Header.Text.Length == 0)
					{
						Chart.Header.Text = LocalizationStrings.GetString("Header");
					}
				}
				else if (mi == LocalizationStrings.GetString("Footer"))
				{
					Chart.Footer.Visible = !check;
					if (Chart.Footer.Visible && Chart.Footer.Text.Length == 0)
					{
						Chart.Footer.Text = LocalizationStrings.GetString("Footer");
					}
				}
				else if (mi == LocalizationStrings.GetString("Legend"))
				{
					Chart.Legend.Visible = !check;
				}
				else if (mi == LocalizationStrings.GetString("Edit data series..."))
				{
					ShowPropertyEditor(PropertyPageFlags.Group0Data);
				}
				else if (mi == LocalizationStrings.GetString("Edit data table..."))
				{
					ShowPropertyEditor(PropertyPageFlags.Group0DataTable);
				}
				else if (mi == LocalizationStrings.GetString("Edit data binding..."))
				{
					// Held true during the binding dialog so clicks and hit testing are skipped
					// while it is open.
					m_inUI = true;
					if (_designer != null)
					{
						_designer.EditChartDataBinding(this, EventArgs.Empty);
					}
					else
					{
						Chart.ShowDataBindingDialog();
					}
					m_inUI = false;
				}
				else if (mi == LocalizationStrings.GetString("Add ChartType sample data"))
				{
					// The chart is reset only when ChartWizard2Form.Warn returns true, inside one
					// BeginUpdate/EndUpdate pair.
					if (ChartWizard2Form.Warn())
					{
						Chart.BeginUpdate();
						Chart.Reset();
						Chart.EndUpdate();
						this.Repaint();
					}
				}
				else if (mi == LocalizationStrings.GetString("North"))
				{
					// Compass commands prefer the axis captured when the menu opened and otherwise
					// use the captured selection.
					if (_axis != null)
					{
						_axis.Compass = CompassEnum.North;
					}
					else if (this.m_rect != null)
					{
						this.m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.North;
					}
				}
				else if (mi == LocalizationStrings.GetString("South"))
				{
					if (_axis != null)
					{
						_axis.Compass = CompassEnum.South;
					}
					else if (this.m_rect != null)
					{
						this.m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.South;
					}
				}
				else if (mi == LocalizationStrings.GetString("West"))
				{
					if (_axis != null)
					{
						_axis.Compass = CompassEnum.West;
					}
					else if (this.m_rect != null)
					{
						this.m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.West;
					}
				}
				else if (mi == LocalizationStrings.GetString("East"))
				{
					if (_axis != null)
					{
						_axis.Compass = CompassEnum.East;
					}
					else if (this.m_rect != null)
					{
						this.m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.East;
					}
				}
				else if (mi == LocalizationStrings.GetString("Inverted"))
				{
					this.Chart.ChartArea.Inverted = !menuItem.Checked;
				}
				else if (mi == LocalizationStrings.GetString("Add/Edit labels..."))
				{
					LabelEditorForm editor = new LabelEditorForm();
					editor.SetLabels(Chart.ChartLabels.LabelsCollection);
					this.PlaceDialog(editor);
					if (editor.ShowDialog() == DialogResult.Cancel)
					{
						// Reruns hit testing after the dialog; outside web mode GetHitTest ignores
						// this point and uses the real cursor position.
						GetHitTest(new Point(-1, -1));
					}
				}
				else if (mi == LocalizationStrings.GetString("Attached By Coordinate"))
				{
					if (_selLabel != null)
					{
						AttachLabel(_selLabel, AttachMethodEnum.Coordinate);
					}
				}
				else if (mi == LocalizationStrings.GetString("Attached By Data Coordinate"))
				{
					if (_selLabel != null)
					{
						AttachLabel(_selLabel, AttachMethodEnum.DataCoordinate);
					}
				}
				else if (mi == LocalizationStrings.GetString("Attached By Data Index"))
				{
					if (_selLabel != null)
					{
						AttachLabel(_selLabel, AttachMethodEnum.DataIndex);
					}
				}
			}
			// Menu state is cleared after every command, including commands that matched nothing,
			// and _locked is released here.
			_selLabel = null;
			m_rect = null;
			_axis = null;
			m_inUI = false;
			_locked = false;
		}

		private ImageMenu ChartTypeMenu
		{
			get
			{
				if (_chartTypeMenu == null)
				{
					_chartTypeMenu = new ImageMenu(ChartImages.GetChartTypes(),
						new EventHandler(OnChartTypeMenuClick),
						new EventHandler(OnChartTypeMenuPopup));
				}
				return _chartTypeMenu;
			}
		}
		/// <summary>
		/// Returns the <seealso cref="WizardProps2"/> of the specified chart type.
		/// </summary>
		/// <param name="i">The index of chart type.</param>
		/// <param name="j">The index of chart sub-type.</param>
		/// <returns>An instance of <seealso cref="WizardProps2"/> class.</returns>
		internal WizardProps2 GetWizardProps(int i, int j)
		{
			// Maps a type index (same order as _chartTypeTips) and a sub-type index to a preset;
			// an unknown type gives null, while j is not range-checked here.
			WizardProps2 prop = null;
			switch (i)
			{
				case 0: prop = WizardProps2.propLine[j]; break;
				case 1: prop = WizardProps2.propXY[j]; break;
				case 2: prop = WizardProps2.propStep[j]; break;
				case 3: prop = WizardProps2.propColumn[j]; break;
				case 4: prop = WizardProps2.propBar[j]; break;
				case 5: prop = WizardProps2.propArea[j]; break;
				case 6: prop = WizardProps2.propPie[j]; break;
				case 7: prop = WizardProps2.propDoughnut[j]; break;
				case 8: prop = WizardProps2.propStock[j]; break;
				case 9: prop = WizardProps2.propPolar[j]; break;
				case 10: prop = WizardProps2.propGantt[j]; break;
				case 11: prop = WizardProps2.propCylindric[j]; break;
				case 12: prop = WizardProps2.propCone[j]; break;
				case 13: prop = WizardProps2.propPyramid[j]; break;
			}
			return prop;
		}
		private Image[] ChartTypeImages(int type)
		{
			// Returns null for a type index outside 0 to 13.
			Image[] images = null;
			switch (type)
			{
				case 0: images = ChartImages.GetChartTypeLine(); break;
				case 1: images = ChartImages.GetChartTypeXY(); break;
				case 2: images = ChartImages.GetChartTypeStep(); break;
				case 3: images = ChartImages.GetChartTypeColumn(); break;
				case 4: images = ChartImages.GetChartTypeBar(); break;
				case 5: images = ChartImages.GetChartTypeArea(); break;
				case 6: images = ChartImages.GetChartTypePie(); break;
				case 7: images = ChartImages.GetChartTypeDoughnut(); break;
				case 8: images = ChartImages.GetChartTypeStock(); break;
				case 9: images = ChartImages.GetChartTypePolar(); break;
				case 10: images = ChartImages.GetChartTypeGantt(); break;
				case 11: images = ChartImages.GetChartTypeCylindric(); break;
				case 12: images = ChartImages.GetChartTypeCone(); break;
				case 13: images = ChartImages.GetChartTypePyramid(); break;
			}
			return images;
		}
		private void OnChartTypeMenuClick(object sender, EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem != null)
			{
				// Toolbar buttons are addressed by index in the order InitMenus adds them: 1 is
				// chart type and 2 is sub-type.
				int i = ChartTypeMenu.GetIndex(menuItem);
				if (i >= 0)
				{
					// Choosing a type loads its sub-type images, points button 2 at them and
					// selects sub-type 0, whose preset is then applied.
					ChartSubTypeMenu.SetImages(ChartTypeImages(i));
					_toolbarHelper.GetButtons().GetAt(1).SetImageIndex(i);
					_toolbarHelper.GetButtons().GetAt(2).SetImages(this.ChartSubTypeMenu.GetImages());
					_toolbarHelper.GetButtons().GetAt(2).SetImageIndex(0);
					WizardProps2 prop = GetWizardProps(i, 0);
					if (prop != null)
					{
						Chart.BeginUpdate();
						prop.ApplyTo(Chart);
						Chart.EndUpdate();
						Repaint();
					}
				}
			}
		}
		private void OnChartTypeMenuPopup(object sender, EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem != null)
			{
				int index = ChartTypeMenu.GetIndex(menuItem);
				if (index >= 0)
				{
					// The tip goes directly below the menu, 20 pixels high; if that falls outside
					// the chart or in web mode it moves above: a menu at y 40 gives y 40 - 20 - 2
					// = 18, widened to 180.
					Rectangle r = new Rectangle(ChartTypeMenu.GetMenuPosition(), ChartTypeMenu.GetMenuSize());
					r.Offset(0, r.Height);
					r.Height = 20;
					if (this.m_isweb || !Chart.ClientRectangle.Contains(r))
					{
						r.Y = ChartTypeMenu.GetMenuPosition().Y - r.Height - 2; // 2 for border width
						r.Width = 180;
					}
					PaintChartTypeTip(r, _chartTypeTips[index]);
				}
			}
		}

		/// <summary>
		/// Paints the chart type tip for current chart type. This method is for designer tool only.
		/// </summary>
		/// <param name="g">Graphic to paint.</param>
		/// <param name="r">Bounds of rectangle to be painted.</param>
		/// <param name="text">Text to be painted.</param>
		/// <seealso cref="PaintChartTypeTip(Rectangle, String)"/>
		protected void PaintChartTypeTip(Graphics g, Rectangle r, string text)
		{
			// Draws straight onto the given surface with a rounded border of radius 3 and centered
			// text.
			AxisContainer.FillRoundedRectangle(g, SystemBrushes.Window, SystemPens.Highlight, r, 3);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			g.DrawString(text, Control.DefaultFont, SystemBrushes.ControlText, r, sf);
			sf.Dispose();
		}

		private ImageMenu ChartSubTypeMenu
		{
			get
			{
				if (_chartSubtypeMenu == null)
				{
					// Starts with the XY images; OnChartTypeMenuClick and OnToolbarButtonClick
					// replace them with the images of the current type.
					_chartSubtypeMenu = new ImageMenu(ChartImages.GetChartTypeXY(),
						new EventHandler(OnChartSubTypeMenuClick),
						new EventHandler(OnChartSubTypeMenuPopup));
					_chartSubtypeMenu.SetImageSize(new Size(48, 48));
				}
				return _chartSubtypeMenu;
			}
		}
		private void OnChartSubTypeMenuClick(object sender, EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem != null)
			{
				int j = ChartSubTypeMenu.GetIndex(menuItem);
				if (j >= 0)
				{
					_toolbarHelper.GetButtons().GetAt(2).SetImageIndex(j);
					// The type comes from button 1's image index, so that button must reflect the
					// current type for the right preset to apply.
					WizardProps2 prop = GetWizardProps(_toolbarHelper.GetButtons().GetAt(1).GetImageIndex(), j);
					if (prop != null)
					{
						Chart.BeginUpdate();
						prop.ApplyTo(Chart);
						Chart.EndUpdate();
						Repaint();
					}
				}
			}
		}
		private void OnChartSubTypeMenuPopup(object sender, EventArgs e)
		{
			MenuItem menuItem = sender as MenuItem;
			if (menuItem != null)
			{
				int j = ChartSubTypeMenu.GetIndex(menuItem);
				if (j >= 0)
				{
					WizardProps2 prop = GetWizardProps(_toolbarHelper.GetButtons().GetAt(1).GetImageIndex(), j);
					if (prop != null)
					{
						Rectangle r = new Rectangle(ChartSubTypeMenu.GetMenuPosition(), ChartSubTypeMenu.GetMenuSize());
						r.Offset(0, r.Height);
						// Sub-type tips are 30 pixels high; when moved above the menu they are
						// also shifted 45 pixels left and widened to 180.
						r.Height = 30;
						if (this.m_isweb || !Chart.ClientRectangle.Contains(r))
						{
							r.Y = ChartSubTypeMenu.GetMenuPosition().Y - r.Height - 2; // 2 for border width
							r.X = r.X - 45;
							r.Width = 180;
						}
						PaintChartTypeTip(r, prop.GetInfo());
					}
				}
			}
		}
		/// <summary>
		/// Paints the chart type tip for current chart type. This method is for designer tool only.
		/// This method is virtual.
		/// </summary>
		/// <param name="r">Bounds of rectangle to be painted.</param>
		/// <param name="s">Text to be painted.</param>
		/// <seealso cref="PaintChartTypeTip(Graphics, Rectangle, String)"/>
		protected virtual void PaintChartTypeTip(Rectangle r, string s)
		{
			// Drawn on a fresh surface outside the paint cycle, so the next repaint of the chart
			// erases the tip.
			Graphics g = Chart.CreateGraphics();
			PaintChartTypeTip(g, r, s);
			g.Dispose();
		}


		private ContextMenu CompassMenu
		{
			get
			{
				if (_compassMenu == null)
				{
					// Order North, South, West, East is relied on by OnCompassMenuPopup, which
					// shows, hides and checks items by index.
					_compassMenu = new ContextMenu();
					_compassMenu.MenuItems.Add(LocalizationStrings.GetString("North"), new EventHandler(OnLayoutMenuClick));
					_compassMenu.MenuItems.Add(LocalizationStrings.GetString("South"), new EventHandler(OnLayoutMenuClick));
					_compassMenu.MenuItems.Add(LocalizationStrings.GetString("West"), new EventHandler(OnLayoutMenuClick));
					_compassMenu.MenuItems.Add(LocalizationStrings.GetString("East"), new EventHandler(OnLayoutMenuClick));
					foreach (MenuItem menuItem in _compassMenu.MenuItems)
					{
						menuItem.RadioCheck = true;
					}
					_compassMenu.Popup += new EventHandler(OnCompassMenuPopup);
				}
				return _compassMenu;
			}
		}
		private void OnCompassMenuPopup(object sender, EventArgs e)
		{
			// The selection is captured when the menu opens because the click handler runs later
			// and reads m_rect and _axis.
			m_rect = Selection;
			_axis = SelectedAxis;
			// With nothing selected, item states are left as they were and m_inUI is not set.
			if (this.m_rect != null)
			{
				// reset
				foreach (MenuItem menuItem in _compassMenu.MenuItems)
				{
					menuItem.Checked = false;
					menuItem.Enabled = true;
					menuItem.Visible = true;
				}

				if (_axis != null)
				{ // for a axis
					// Vertical axes offer only West and East, horizontal axes only North and
					// South.
					if (_axis._axis.IsVerticalAxis())
					{
						CompassMenu.MenuItems[0].Visible = false;
						CompassMenu.MenuItems[1].Visible = false;
					}
					else
					{
						CompassMenu.MenuItems[2].Visible = false;
						CompassMenu.MenuItems[3].Visible = false;
					}
				}

				// determine check state
				switch (this.m_rect.Compass)
				{
					case C1.Win.DorviRoBase.CompassEnum.North:
						CompassMenu.MenuItems[0].Checked = true;
						break;
					case C1.Win.DorviRoBase.CompassEnum.South:
						CompassMenu.MenuItems[1].Checked = true;
						break;
					case C1.Win.DorviRoBase.CompassEnum.West:
						CompassMenu.MenuItems[2].Checked = true;
						break;
					case C1.Win.DorviRoBase.CompassEnum.East:
						CompassMenu.MenuItems[3].Checked = true;
						break;
				}
				m_inUI = true;
			}
		}
		private ContextMenu PlotAreaMenu
		{
			get
			{
				if (_plotAreaMenu == null)
				{
					_plotAreaMenu = new ContextMenu();
					_plotAreaMenu.MenuItems.Add(LocalizationStrings.GetString("Inverted"), new EventHandler(OnLayoutMenuClick));
					_plotAreaMenu.MenuItems.Add("-");
					_plotAreaMenu.MenuItems.Add(LocalizationStrings.GetString("Add/Edit labels..."), new EventHandler(OnLayoutMenuClick));
					_plotAreaMenu.Popup += new EventHandler(OnPlotAreaMenuPopup);
				}
				return _plotAreaMenu;
			}
		}
		private void OnPlotAreaMenuPopup(object sender, EventArgs e)
		{
			// Reflects the current Inverted state so the click toggles it.
			this._plotAreaMenu.MenuItems[0].Checked = Chart.ChartArea.Inverted;
			m_inUI = true;
		}

		private ContextMenu LabelMenu
		{
			get
			{
				if (_labelMenu == null)
				{
					// Order Coordinate, DataCoordinate, DataIndex is relied on by
					// OnLabelMenuPopup.
					_labelMenu = new ContextMenu();
					_labelMenu.MenuItems.Add(LocalizationStrings.GetString("Attached By Coordinate"), new EventHandler(OnLayoutMenuClick));
					_labelMenu.MenuItems.Add(LocalizationStrings.GetString("Attached By Data Coordinate"), new EventHandler(OnLayoutMenuClick));
					_labelMenu.MenuItems.Add(LocalizationStrings.GetString("Attached By Data Index"), new EventHandler(OnLayoutMenuClick));
					foreach (MenuItem menuItem in _labelMenu.MenuItems)
					{
						menuItem.RadioCheck = true;
					}
					_labelMenu.Popup += new EventHandler(OnLabelMenuPopup);
				}
				return _labelMenu;
			}
		}
		private void OnLabelMenuPopup(object sender, EventArgs e)
		{
			// Captured here because OnLayoutMenuClick reads _selLabel after the menu closes.
			_selLabel = SelectedLabel;
			if (_selLabel != null)
			{
				// reset
				foreach (MenuItem menuItem in this._labelMenu.MenuItems)
				{
					menuItem.Checked = false;
				}

				// determine check state
				switch (this._selLabel.AttachMethod)
				{
					case AttachMethodEnum.Coordinate:
						_labelMenu.MenuItems[0].Checked = true;
						break;
					case AttachMethodEnum.DataCoordinate:
						_labelMenu.MenuItems[1].Checked = true;
						break;
					case AttachMethodEnum.DataIndex:
						_labelMenu.MenuItems[2].Checked = true;
						break;
				}
			}
			// Set even when no label is found, so the closing click is consumed either way.
			m_inUI = true;
		}


		/// <summary>
		/// Gets a value indicating whether <see cref="Mouse_Down"/> has been called and <see cref="Mouse_Up"/> hasn't been called. 
		/// </summary>
		public bool Dragging
		{
			get
			{
				// True only for a label or anchor drag; m_dragging alone is also true after a
				// press that grabbed nothing.
				return m_dragging && _dragLabel != null;
			}
		}
		/// <summary>
		/// Starts dragging region where the mouse is down at.
		/// </summary>
		/// <param name="x">Mouse x.</param>
		/// <param name="y">Mouse y.</param>
		public bool DragBegin(int x, int y)
		{
			// Set before any check, so a press on empty space still counts as dragging until
			// release, and hit testing and adornment painting pause meanwhile.
			m_dragging = true;

			if (Chart == null) return false;

			// A framed label is moved as a whole; otherwise the anchor of a hovered label can be
			// dragged.
			Label label = SelectedLabel;
			if (label != null)
			{
				if (_dragLabelBitmap != null)
				{
					// A snapshot left from an earlier drag is released before a new one is taken.
					_dragLabelBitmap.Dispose();
				}

				// Web mode renders the snapshot at the size from GetSize.
				if(m_isweb)
					_dragLabelBitmap = (Bitmap)Chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp, GetSize());
				else
					_dragLabelBitmap = (Bitmap)Chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);
				_screen_last = Control.MousePosition;
				_dragLabel = label;
				// Starts from the label's current compass and offset; DragMove updates them and
				// DragEnd applies them.
				_dragLabelOffset.SaveFrom(label);
				_dragType = DragKind.MoveLabel;
				return true;
			}

			// try label anchor -- only the pin of unselected labels can be dragged
			if (_labelAnchorTracker.HoveredLabel != null)
			{
				_screen_last = Control.MousePosition;
				_dragLabel = _labelAnchorTracker.HoveredLabel;
				// Records the current data point so DragMove can tell when snapping reaches a
				// different point.
				_dragLabelOffset.SeriesIndex = _dragLabel.AttachMethodData.SeriesIndex;
				_dragLabelOffset.PointIndex = _dragLabel.AttachMethodData.PointIndex;
				_dragType = DragKind.MoveAnchor;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Dragging the current dragged region.
		/// </summary>
		/// <param name="x">Mouse x.</param>
		/// <param name="y">Mouse y.</param>
		public bool DragMove(int x, int y)
		{
			if (Chart == null)
				return false;
			
			if (_dragLabel != null)
			{
				// During a drag the track buttons and the status frame are hidden and the region
				// is cleared.
				m_btn_visible = false;
				_status_bar = Rectangle.Empty;
				this._region = ChartRegionEnum.None;

				if (_dragType == DragKind.MoveLabel)
				{
					// Label moves restore the snapshot and draw the new feedback on top, so only
					// one indicator is ever visible.
					Graphics g = CreateGraphics();
					// background to be recovered
					if (_dragLabelBitmap != null)
					{
						// In web mode the snapshot is drawn at (2, 2) instead of the origin.
						if(m_isweb)
							g.DrawImageUnscaled(_dragLabelBitmap, 2, 2, _dragLabelBitmap.Width, _dragLabelBitmap.Height);
						else
							g.DrawImageUnscaled(_dragLabelBitmap, 0, 0, _dragLabelBitmap.Width, _dragLabelBitmap.Height);
					}

					// draw selection indicator and axis
					Point pt = _dragLabel._label.cornerLocations[0];
					int length = _dragLabelOffset.Offset;
					int length02 = (int)(length / Math.Sqrt(2));
					Pen pen = new Pen(Color.Blue);
					pen.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4, 6, false);
					pen.CustomStartCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4, 6, false);
					g.DrawLine(pen, new Point(pt.X, pt.Y - length), new Point(pt.X, pt.Y + length));
					g.DrawLine(pen, new Point(pt.X - length, pt.Y), new Point(pt.X + length, pt.Y));
					g.DrawLine(pen, new Point(pt.X - length02, pt.Y - length02), new Point(pt.X + length02, pt.Y + length02));
					g.DrawLine(pen, new Point(pt.X - length02, pt.Y + length02), new Point(pt.X + length02, pt.Y - length02));

					// update label rect
					Point mousePt = Control.MousePosition;
					// Start minus current, so the negated values in Offset move the rectangle by
					// the mouse's travel: moving 10 right gives offsetX -10 and a shift of +10.
					int offsetX = _screen_last.X - mousePt.X;
					int offsetY = _screen_last.Y - mousePt.Y;
					Rectangle labelRect = _dragLabel._label._rect;
					labelRect.Offset(-offsetX, -offsetY);
					// Snaps the moved rectangle to a compass position around the anchor and
					// records compass and offset in _dragLabelOffset.
					labelRect = AdjustLabelRect(_dragLabel, labelRect);
					pen.Width = 2;
					g.DrawRectangle(pen, labelRect);
					pen.Dispose();
					g.Dispose();
					_frame_rect = labelRect;

					return true;
				}
				else if (_dragType == DragKind.MoveAnchor)
				{
					Point mousePt = Control.MousePosition;

					// background to be recovered
					if (!_frame_rect.IsEmpty)
					{
						ControlPaint.DrawReversibleFrame(_frame_rect, SystemColors.Control, FrameStyle.Thick);
						_frame_rect = Rectangle.Empty;
					}
					if (!_label_point.IsEmpty)
					{
						Point pt = _label_point;
						ControlPaint.DrawReversibleLine(new Point(pt.X - 5, pt.Y), new Point(pt.X + 5, pt.Y), SystemColors.Control);
						ControlPaint.DrawReversibleLine(new Point(pt.X, pt.Y - 5), new Point(pt.X, pt.Y + 5), SystemColors.Control);
						_label_point = Point.Empty;
					}

					// draw new
					Rectangle labelRect = Rectangle.Empty;
					Point newPt = Point.Empty;
					// Data-index anchors snap to the nearest data point of the label's group: the
					// cursor goes to client coordinates, then to a series/point, then back to that
					// point's pixel position in screen coordinates.
					if (_dragLabel.AttachMethod == AttachMethodEnum.DataIndex)
					{
						int gorup = _dragLabel.AttachMethodData.GroupIndex;
						if (gorup >= 0)
						{
							newPt = mousePt;
							mousePt = Chart.PointToClient(mousePt);
							int series = -1, point = -1, iPoint = -1;
							if (Chart.ChartGroups[gorup].CoordToDataIndex(mousePt.X, mousePt.Y, CoordinateFocusEnum.XandYCoord, ref series, ref point, ref iPoint))
							{
								if (series >= 0 && point >= 0)
								{
									// The x and y parameters are reused as output values here, so
									// their incoming values are overwritten.
									if (Chart.ChartGroups[gorup].DataIndexToCoord(series, point, ref x, ref y))
									{
										newPt.X = x;
										newPt.Y = y;
										newPt = Chart.PointToScreen(newPt);                                         

										// The cursor is moved onto the snapped point only when it
										// becomes a different data point, so the pointer is not
										// reset on every move.
										if (series != _dragLabelOffset.SeriesIndex || point != _dragLabelOffset.PointIndex)
										{
											System.Windows.Forms.Cursor.Position = newPt;
											_dragLabelOffset.SeriesIndex = series;
											_dragLabelOffset.PointIndex = point;
										}

										// The label rectangle moves by the same amount as the
										// anchor, from its current anchor to the snapped point.
										int offsetX = _dragLabel._label.cornerLocations[0].X - x;
										int offsetY = _dragLabel._label.cornerLocations[0].Y - y;
										labelRect = _dragLabel._label._rect;
										labelRect.Offset(-offsetX, -offsetY);
									}
								}
							}
						}
					}
					else // point coord, data coord
					{
						// Pixel and data-coordinate anchors follow the mouse freely.
						int offsetX = _screen_last.X - mousePt.X;
						int offsetY = _screen_last.Y - mousePt.Y;
						labelRect = _dragLabel._label._rect;
						labelRect.Offset(-offsetX, -offsetY);
						newPt = mousePt;
					}

					// When no data point was found the cross is not drawn, and _label_point stays
					// empty, so nothing is erased next time.
					if (!newPt.IsEmpty)
					{
						ControlPaint.DrawReversibleLine(new Point(newPt.X - 5, newPt.Y), new Point(newPt.X + 5, newPt.Y), SystemColors.Control);
						ControlPaint.DrawReversibleLine(new Point(newPt.X, newPt.Y - 5), new Point(newPt.X, newPt.Y + 5), SystemColors.Control);
						_label_point = newPt;
					}

					if (!labelRect.IsEmpty)
					{
						// Reversible drawing works in screen coordinates, so the client rectangle
						// is converted first.
						labelRect = RectangleToScreen(labelRect);
						ControlPaint.DrawReversibleFrame(labelRect, SystemColors.Control, FrameStyle.Thick);
						_frame_rect = labelRect;
					}

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Chooses the compass from the angle between the label's center and its anchor, using y
		/// pointing down: an anchor at (100,100) with a center at (60,100) gives an angle of 0, so
		/// the label sits West of the anchor. At a shared boundary the first matching branch wins,
		/// and angles beyond plus or minus 157.5 map to East.
		/// </summary>
		private Rectangle AdjustLabelRect(Label label, Rectangle rect)
		{
			// the point of attacthment
			Point pt = label._label.cornerLocations[0];

			// the center of the label rectangle as reference point
			float w2 = rect.Width * 0.5f;
			float h2 = rect.Height * 0.5f;
			Point ptRef = rect.Location;
			ptRef.Offset((int)w2, (int)h2);

			double tx, ty;
			tx = pt.X - ptRef.X;
			ty = pt.Y - ptRef.Y;
			double angle = (System.Math.Atan2(ty, tx)) * 180.0 / Math.PI;
			if (angle >= -22.5 && angle <= 22.5) 
				_dragLabelOffset.Compass = LabelCompassEnum.West;
			else if (angle >= 22.5 && angle <= 67.5)
				_dragLabelOffset.Compass = LabelCompassEnum.NorthWest;
			else if (angle >= 67.5 && angle <= 112.5)
				_dragLabelOffset.Compass = LabelCompassEnum.North;
			else if (angle >= 112.5 && angle <= 157.5)
				_dragLabelOffset.Compass = LabelCompassEnum.NorthEast;
			else if (angle >= -67.5 && angle <= -22.5)
				_dragLabelOffset.Compass = LabelCompassEnum.SouthWest;
			else if (angle >= -112.5 && angle <= -67.5)
				_dragLabelOffset.Compass = LabelCompassEnum.South;
			else if (angle >= -157.5 && angle <= -112.5)
				_dragLabelOffset.Compass = LabelCompassEnum.SouthEast;
			else
				_dragLabelOffset.Compass = LabelCompassEnum.East;

			// Straight directions keep the gap between anchor and near edge and center the label
			// across; diagonal ones keep the distance to the nearest corner and place that corner
			// offset divided by the square root of 2 away on both axes.
			double cornerHypotenuse, dx, dy;
			switch (_dragLabelOffset.Compass)
			{
				case LabelCompassEnum.South: 
					// For example, an anchor at y 100 with the rectangle's top at 130 gives an
					// offset of 30; overlapping rectangles give a negative offset.
					_dragLabelOffset.Offset = rect.Top - pt.Y;
					rect.X = pt.X - (int)w2;
					rect.Y = pt.Y + _dragLabelOffset.Offset;
					break;
				case LabelCompassEnum.North:
					_dragLabelOffset.Offset = pt.Y - rect.Bottom;
					rect.X = pt.X - (int)w2;
					rect.Y = pt.Y - _dragLabelOffset.Offset - rect.Height;
					break;
				case LabelCompassEnum.East:
					_dragLabelOffset.Offset = rect.Left - pt.X;
					rect.X = pt.X + _dragLabelOffset.Offset;
					rect.Y = pt.Y - (int)h2;
					break;
				case LabelCompassEnum.West:
					_dragLabelOffset.Offset = pt.X - rect.Right;
					rect.X = pt.X - _dragLabelOffset.Offset - rect.Width;
					rect.Y = pt.Y - (int)h2;
					break;

				case LabelCompassEnum.NorthWest: 
					// Example: anchor (100,100) and bottom-right corner (80,70) give dx -20 and dy
					// -30, offset 36 and step 25, so the rectangle's right and bottom both end at
					// 75.
					dx = rect.Right - pt.X;
					dy = rect.Bottom - pt.Y;
					_dragLabelOffset.Offset = (int)Math.Sqrt(dx * dx + dy * dy);
					cornerHypotenuse = (int)(_dragLabelOffset.Offset / Math.Sqrt(2));
					rect.X = pt.X - (int)cornerHypotenuse - rect.Width;
					rect.Y = pt.Y - (int)cornerHypotenuse - rect.Height;
					break;
				case LabelCompassEnum.NorthEast:
					dx = rect.Left - pt.X;
					dy = rect.Bottom - pt.Y;
					_dragLabelOffset.Offset = (int)Math.Sqrt(dx * dx + dy * dy);
					cornerHypotenuse = (int)(_dragLabelOffset.Offset / Math.Sqrt(2));
					rect.X = pt.X + (int)cornerHypotenuse;
					rect.Y = pt.Y - (int)cornerHypotenuse - rect.Height;
					break;
				case LabelCompassEnum.SouthWest:
					dx = rect.Right - pt.X;
					dy = rect.Top - pt.Y;
					_dragLabelOffset.Offset = (int)Math.Sqrt(dx * dx + dy * dy);
					cornerHypotenuse = (int)(_dragLabelOffset.Offset / Math.Sqrt(2));
					rect.X = pt.X - (int)cornerHypotenuse - rect.Width;
					rect.Y = pt.Y + (int)cornerHypotenuse ;
					break;
				case LabelCompassEnum.SouthEast:
					dx = rect.Left - pt.X;
					dy = rect.Top - pt.Y;
					_dragLabelOffset.Offset = (int)Math.Sqrt(dx * dx + dy * dy);
					cornerHypotenuse = (int)(_dragLabelOffset.Offset / Math.Sqrt(2));
					rect.X = pt.X + (int)cornerHypotenuse;
					rect.Y = pt.Y + (int)cornerHypotenuse;
					break;
			}
			return rect;
		}

		/// <summary>
		/// Ends dragging and applies the new position of the dragged label.
		/// </summary>
		/// <param name="cancel"></param>
		public bool DragEnd(bool cancel)
		{
			// Cleared first, so every release ends the drag state even when the chart is gone.
			m_dragging = false;

			if (Chart == null) return false;

			if (_dragLabel != null)
			{
				Point screen_current = Control.MousePosition;

				// Start minus end; the pixel branch subtracts these, so a move of 10 to the right
				// adds 10 to X.
				int offsetX = _screen_last.X - screen_current.X;
				int offsetY = _screen_last.Y - screen_current.Y;

				if (_dragType == DragKind.MoveLabel)
				{
					// update label rect
					this.Chart.BeginUpdate();
					// Only the compass and offset from the last AdjustLabelRect are stored; the
					// label's position comes from them.
					_dragLabelOffset.ApplyTo(_dragLabel);
					this.Chart.EndUpdate();
				}
				else if (_dragType == DragKind.MoveAnchor)
				{
					AttachMethodEnum method = _dragLabel.AttachMethod;
					switch (method)
					{
						case AttachMethodEnum.Coordinate:
							Chart.BeginUpdate();
							_dragLabel.AttachMethodData.X -= offsetX;
							_dragLabel.AttachMethodData.Y -= offsetY;
							Chart.EndUpdate();
							break;
						// Data anchors are turned into pixels, shifted by the mouse travel, turned
						// back into data values and clamped to the axis range; group 0 uses the Y
						// axis and all others Y2. If any conversion fails, the label keeps its old
						// data.
						case AttachMethodEnum.DataCoordinate:
							{
								int grp = _dragLabel.AttachMethodData.GroupIndex;
								if (grp < 0)
									break;
								int x = -1, y = -1;
								if (!Chart.ChartGroups[grp].DataCoordToCoord(_dragLabel.AttachMethodData.X, _dragLabel.AttachMethodData.Y,
									ref x, ref y))
									break;
								x -= offsetX;
								y -= offsetY;
								double dataX = -1, dataY = -1;
								if (!Chart.ChartGroups[grp].CoordToDataCoord(x, y, ref dataX, ref dataY))
									break;
								Axis axisX = Chart.ChartArea.AxisX;
								Axis axisY = grp == 0 ? Chart.ChartArea.AxisY : Chart.ChartArea.AxisY2;
								if (dataX < axisX.Min)
									dataX = axisX.Min;
								else if (dataX > axisX.Max)
									dataX = axisX.Max;
								if (dataY < axisY.Min)
									dataY = axisY.Min;
								else if (dataY > axisY.Max)
									dataY = axisY.Max;
								Chart.BeginUpdate();
								_dragLabel.AttachMethodData.X = dataX;
								_dragLabel.AttachMethodData.Y = dataY;
								Chart.EndUpdate();
							}
							break;
						// Data-index anchors attach to the point under the final cursor; the label
						// is unchanged when no point is found.
						case AttachMethodEnum.DataIndex:
							{
								int grp = _dragLabel.AttachMethodData.GroupIndex;
								if (grp < 0) break;
								screen_current = Chart.PointToClient(screen_current);
								int series = -1, point = -1, iPoint = -1;
								if (Chart.ChartGroups[grp].CoordToDataIndex(screen_current.X, screen_current.Y, CoordinateFocusEnum.XandYCoord, ref series, ref point, ref iPoint))
								{
									if (series >= 0 && point >= 0)
									{
										Chart.BeginUpdate();
										_dragLabel.AttachMethodData.SeriesIndex = series;
										_dragLabel.AttachMethodData.PointIndex = point;
										Chart.EndUpdate();
									}
								}
							}
							break;
					}
				}
				// Drag state is reset for every drag type, including ones whose commit was
				// skipped.
				_frame_rect = Rectangle.Empty;
				_label_point = Point.Empty;
				_dragType = DragKind.None;
				_dragLabel = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the region who the mouse hit at.
		/// </summary>
		/// <param name="x">Test point x.</param>
		/// <param name="y">Test point y.</param>
		/// <returns>The chart region at the given point, axes included.</returns>
		private ChartRegionEnum GetRegion(int x, int y)
		{
			// Axis are not in the chart collection?
			ChartRegionEnum region = Chart.ChartRegionFromCoord(x, y);
			if (region == ChartRegionEnum.ChartArea || region == ChartRegionEnum.PlotArea)
			{
				if (this.Chart.ChartArea.AxisX._axis.GetBoundingRect().Contains(x, y))
				{
					region = ChartRegionEnum.XAxis;
				}
				else if (this.Chart.ChartArea.AxisY._axis.GetBoundingRect().Contains(x, y))
				{
					region = ChartRegionEnum.YAxis;
				}
				else if (this.Chart.ChartArea.AxisY2._axis.GetBoundingRect().Contains(x, y))
				{
					region = ChartRegionEnum.Y2Axis;
				}
			}
			return region;
		}
		/// <summary>
		/// Tests which part of the chart is at the given point and updates the adornments.
		/// </summary>
		/// <param name="point">Test point.</param>
		/// <returns>Returns <c>true</c> if the point hits an editable part.</returns>
		public override bool GetHitTest(Point point)
		{
			// Nothing is hit-tested while the component is unselected or the chart is missing, and
			// the status text is cleared.
			if (!IsSelected || Chart == null)
			{
				StatusText = "";
				return false;
			}
			if (_locked) return false;
			// unvisable because of Dialog opening
			if (this.m_inUI) return true;

			// Test continuously while dragging only when in device
			if (this.m_dragging && !m_isweb)
			{
				return false;
			}

			Point pt = point;
			// Outside web mode the argument is replaced by the real cursor position, so calls with
			// (-1, -1) simply force a fresh test.
			if (!m_isweb)
			{
				pt = Control.MousePosition;
				pt = Chart.PointToClient(pt);
			}


			// Are we over any of the UIs? Selection handles, toolbar or track buttons?
			if (_resizeHandles.ContainsPoint(pt) || (_toolbarHelper.GetRect().Contains(pt) || (m_btn_visible && _trackHelper.GetRect().Contains(pt))))
			{
				this.m_toolTip.SetToolTip(GetToolTipText(pt.X, pt.Y));
				if (_toolbarHelper.GetRect().Contains(pt))
				{
					// Pointing at the toolbar drops the element frame.
					_status_bar = Rectangle.Empty;
				}
				if (UpdateStatusText(pt.X, pt.Y))
				{
					InvalidateNotFireChanged();
				}
				return true;
			}

			this._region = GetRegion(pt.X, pt.Y);

			// Find any regions that hit test the mouse is at
			Rectangle rect = Rectangle.Empty;
			// True marks an editable element; plot area and chart area leave it false unless a
			// data series is hit.
			bool ret = false;
			switch (this._region)
			{
				case ChartRegionEnum.XAxis:
					rect = Chart.ChartArea.AxisX._axis.GetBoundingRect();
					ret = true;
					break;
				case ChartRegionEnum.YAxis:
					rect = Chart.ChartArea.AxisY._axis.GetBoundingRect();
					ret = true;
					break;
				case ChartRegionEnum.Y2Axis:
					rect = Chart.ChartArea.AxisY2._axis.GetBoundingRect();
					ret = true;
					break;
				case ChartRegionEnum.PlotArea:
					rect = Chart.ChartArea.PlotArea._plotarea._rect;
					break;
				case ChartRegionEnum.Header:
					rect = Chart.Header.BaseTitle._rect;
					ret = true;
					break;
				case ChartRegionEnum.Footer:
					rect = Chart.Footer.BaseTitle._rect;
					ret = true;
					break;
				case ChartRegionEnum.Legend:
					rect = Chart.Legend.BaseLegend._rect;
					ret = true;
					break;
				case ChartRegionEnum.ChartArea:
					// A chart-area hit inside the plot rectangle is treated as the plot area.
					if (Chart.ChartArea.PlotArea._plotarea._rect.Contains(pt.X, pt.Y))
					{
						this._region = ChartRegionEnum.PlotArea;
						rect = Chart.ChartArea.PlotArea._plotarea._rect;
					}
					else
					{
						rect = Chart.ChartArea._area._rect;
					}
					break;
				case ChartRegionEnum.ChartLabel:
					int index = -1;
					if (Chart.ChartLabels.LabelFromCoord(pt.X, pt.Y, ref index) && index >= 0)
					{
						if (Chart.ChartLabels[index]._label.visible)
						{
							rect = Chart.ChartLabels[index]._label._rect;
						}
						else
						{
							// Hidden labels cannot be framed, so the region becomes None.
							rect = Rectangle.Empty;
							this._region = ChartRegionEnum.None;
						}
					}
					break;

				default:
					rect = Rectangle.Empty;
					break;
			}

			bool needRepaint = false;
			// When the framed element changes, the track buttons are hidden and m_timer restarted,
			// then the new bounds are stored and a repaint requested.
			if (rect != _status_bar)
			{
				// if re-draw, hide others immediately
				m_timer.Stop();
				m_btn_visible = false;
				m_timer.Start();

				_status_bar = rect;
				needRepaint = true;
			}
			
			// label anchor mouse tracking
			if (_labelAnchorTracker.HitTest(pt.X, pt.Y))
			{
				needRepaint = true;
			}

			// data object mouse tracking
			bool ignoreScrollBar = _labelAnchorTracker.HoveredLabel != null || this._region == ChartRegionEnum.ChartLabel;
			if (_dataHelper.UpdateHit(pt.X, pt.Y, ignoreScrollBar))
			{
				needRepaint = true;
			}

			// Select the data object
			if (_dataHelper.HasHit())
			{
				ret = true;
			}

			this.m_toolTip.SetToolTip(GetToolTipText(pt.X, pt.Y));
			if (UpdateStatusText(pt.X, pt.Y))
			{
				needRepaint = true;
			}

			if (needRepaint)
			{
				InvalidateNotFireChanged();
			}
			return ret;
		}
		/// <summary>
		/// Changes the way the label is attached, keeping its current position.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="method"></param>
		private void AttachLabel(Label label, AttachMethodEnum method)
		{
			// Converts the anchor's current pixel position into the new method's form so the label
			// stays where it is; hidden labels and an unchanged method are ignored.
			if (label != null)
			{
				if (!label.Visible) return;
				if (method != label.AttachMethod)
				{
					Chart.BeginUpdate();
					switch (method)
					{
						case AttachMethodEnum.Coordinate:
							label.AttachMethodData.X = label._label.cornerLocations[0].X;
							label.AttachMethodData.Y = label._label.cornerLocations[0].Y;
							break;
						case AttachMethodEnum.DataCoordinate:
							// A negative group index defaults to group 0 before converting.
							if (label.AttachMethodData.GroupIndex < 0)
							{
								label.AttachMethodData.GroupIndex = 0;
							}
							int gorup = label.AttachMethodData.GroupIndex;
							double dataX = 0, dataY = 0;
							// If the conversion fails, the old X and Y remain but the method is
							// still switched below.
							if (Chart.ChartGroups[gorup].CoordToDataCoord(label._label.cornerLocations[0].X,
								label._label.cornerLocations[0].Y, ref dataX, ref dataY))
							{
								label.AttachMethodData.X = dataX;
								label.AttachMethodData.Y = dataY;
							}
							break;
						case AttachMethodEnum.DataIndex:
							if (label.AttachMethodData.GroupIndex < 0)
							{
								label.AttachMethodData.GroupIndex = 0;
							}
							gorup = label.AttachMethodData.GroupIndex;
							int series = -1, point = -1, iPoint = -1;
							if (Chart.ChartGroups[gorup].CoordToDataIndex(
								label._label.cornerLocations[0].X,
								label._label.cornerLocations[0].Y,
								CoordinateFocusEnum.XandYCoord,
								ref series, ref point, ref iPoint))
							{
								label.AttachMethodData.SeriesIndex = series;
								label.AttachMethodData.PointIndex = point;
							}
							break;
					}
					label.AttachMethod = method;
					Chart.EndUpdate();
				}
			}
		}
		/// <summary>
		/// Returns true only when the text changed, so callers repaint only then. Over the track
		/// buttons the framed element is named; otherwise anchor hover wins, then a data hit, then
		/// the region.
		/// </summary>
		private bool UpdateStatusText(int x, int y)
		{
			String text = "";

			if (_trackHelper.GetRect().Contains(x, y))
			{
				switch (this._region)
				{
					case ChartRegionEnum.XAxis: text = LocalizationStrings.GetString("Axis") + "X"; break;
					case ChartRegionEnum.YAxis: text = LocalizationStrings.GetString("Axis") + "Y"; break;
					case ChartRegionEnum.Y2Axis: text = LocalizationStrings.GetString("Axis") + "Y2"; break;
					case ChartRegionEnum.PlotArea: text = LocalizationStrings.GetString("PlotArea"); break;
					case ChartRegionEnum.Header: text = LocalizationStrings.GetString("Header"); break;
					case ChartRegionEnum.Footer: text = LocalizationStrings.GetString("Footer"); break;
					case ChartRegionEnum.Legend: text = LocalizationStrings.GetString("Legend"); break;
					case ChartRegionEnum.ChartArea: text = LocalizationStrings.GetString("ChartArea"); break;
					case ChartRegionEnum.ChartLabel: text = LocalizationStrings.GetString("Label"); break;
				}
			}
			else
			{
				if (_labelAnchorTracker.HoveredLabel != null)
				{
					text = LocalizationStrings.GetString("LabelAnchor: Drag to move label");
				}
				else if (_dataHelper.HasHit())
				{
					text = LocalizationStrings.GetString("Data") + ": " + LocalizationStrings.GetString("Click to edit");
				}
				else
				{
					switch (this._region)
					{
						case ChartRegionEnum.XAxis: text = LocalizationStrings.GetString("Axis") + "X: " + LocalizationStrings.GetString("Click to edit text"); break;
						case ChartRegionEnum.YAxis: text = LocalizationStrings.GetString("Axis") + "Y: " + LocalizationStrings.GetString("Click to edit text"); break;
						case ChartRegionEnum.Y2Axis: text = LocalizationStrings.GetString("Axis") + "Y2: " + LocalizationStrings.GetString("Click to edit text"); break;
						case ChartRegionEnum.PlotArea: text = LocalizationStrings.GetString("PlotArea"); break;
						case ChartRegionEnum.Header: text = LocalizationStrings.GetString("Header") + ": " + LocalizationStrings.GetString("Click to edit text"); break;
						case ChartRegionEnum.Footer: text = LocalizationStrings.GetString("Footer") + ": " + LocalizationStrings.GetString("Click to edit text"); break;
						case ChartRegionEnum.Legend: text = LocalizationStrings.GetString("Legend") + ": " + LocalizationStrings.GetString("Click to edit text"); break;
						case ChartRegionEnum.ChartArea: text = LocalizationStrings.GetString("ChartArea"); break;
						case ChartRegionEnum.ChartLabel: text = LocalizationStrings.GetString("Label: Drag to change compass and offset"); break;
					}
				}
			}

			if (text != m_statusText)
			{
				m_statusText = text;
				return true;
			}
			return false;
		}
		#endregion

		#region status Bar and Region popup
		/// <summary>
		/// Paints the interface adorners when the control is selected. 
		/// </summary>
		/// <param name="pe"></param>
		public void PaintAdornments(PaintEventArgs pe)
		{
			// Nothing is drawn while unselected, without a chart, or during a desktop drag.
			if (!IsSelected || Chart == null || m_dragging && !m_isweb) return;
			Graphics g = pe.Graphics;
			if (_track || m_inUI)
			{
				// The dashed border is drawn only at run time outside web mode.
				if (_designer == null && !m_isweb) // runtime
				{
					ControlPaint.DrawBorder(g, this.Chart.ClientRectangle,
						SystemColors.ControlText, ButtonBorderStyle.Dashed);
				}
			}
			_labelAnchorTracker.PaintHovered(g);
			_toolbarHelper.Draw(g);

			// Draw the status rectangle with button text
			if (!this._status_bar.IsEmpty)
			{
				// The frame is refreshed from the element's current bounds on every paint, because
				// layout can move it; a selected axis takes priority.
				Axis axis = SelectedAxis;
				if (axis != null)
				{
					this._status_bar = axis._axis.GetBoundingRect();
				}
				else
				{
					baseChartRect bcr = Selection;
					if (bcr != null)
					{
						this._status_bar = bcr._rect;
					}
				}

				Pen pen = SystemPens.ControlText;
				this.DrawRectangleAndButtons(g, pen, this._status_bar);
			}

			// The toolbar is left out while the text popup is open.
			if (!this._isPopUpBoxOn)
			{
				if (m_isweb)
				{
					_toolbarHelper.Draw(g, Point.Empty);					
				}
				else
				{
					_toolbarHelper.Draw(g, (Control)Chart);
				}
			}

			PaintStatusBar(g);
		}
		private void DrawRectangleAndButtons(Graphics g, Pen p, Rectangle r)
		{
			_resizeHandles.SetBounds(r);
			string text = "";
			Label label = null;

			// visibility of the track buttons: properties, text, font, background, border, compass, plot area, label
			bool[] visible = null;
			switch (this._region)
			{
				case ChartRegionEnum.Header:
				case ChartRegionEnum.Footer:
					visible = new bool[] { true, false, true, true, true, true, false, false };
					break;
				case ChartRegionEnum.Legend:
					visible = new bool[] { true, true, true, true, true, true, false, false };
					break;
				case ChartRegionEnum.PlotArea:
					visible = new bool[] { true, false, false, true, false, false, true, false };
					text = "Edit plot area ...";
					break;
				case ChartRegionEnum.XAxis:
				case ChartRegionEnum.YAxis:
				case ChartRegionEnum.Y2Axis:
					visible = new bool[] { true, false, true, false, false, true, false, false };
					text = "Edit x-axis ...";
					break;
				case ChartRegionEnum.ChartArea:
					visible = new bool[] { true, false, false, true, true, false, false, false };
					text = "Edit chart area ...";
					break;
				case ChartRegionEnum.ChartLabel:
					visible = new bool[] { true, true, true, true, true, false, false, true };
					label = SelectedLabel;
					break;
			}
			if (visible != null)
			{
				for (int i = 0; i < visible.Length; i++)
				{
					_trackHelper.GetButtons().GetAt(i).SetVisible(visible[i]);
				}
			}

			_resizeHandles.DrawSelection(g, text);
			if (label != null)
			{
				_labelAnchorTracker.PaintAnchor(g, label);
			}
			// Click and menu handlers read Selection and SelectedAxis, so they act on the element
			// framed by the last paint.
			DetermineSelection();

			if (m_btn_visible && !_isPopUpBoxOn)
			{
				if (!m_inUI)
				{
					// The buttons are repositioned only when no menu or dialog is open, so they
					// stay put under an open menu.
					PositionTrackButtons(g, r);
				}

				// move the track buttons to another corner when they cover the toolbar
				if (_trackHelper.GetRect().IntersectsWith(_toolbarHelper.GetRect()))
				{
					_trackHelper.SetLocation(new Point(r.Right - _trackHelper.GetRect().Width, r.Location.Y));
					if (_trackHelper.GetRect().IntersectsWith(_toolbarHelper.GetRect()))
					{
						_trackHelper.SetLocation(new Point(r.Left, r.Bottom - _trackHelper.GetRect().Height));
						if (_trackHelper.GetRect().IntersectsWith(_toolbarHelper.GetRect()))
						{
							_trackHelper.SetLocation(new Point(r.Right - _trackHelper.GetRect().Width, r.Bottom - _trackHelper.GetRect().Height));
							if (_trackHelper.GetRect().IntersectsWith(_toolbarHelper.GetRect()))
							{
								m_btn_visible = false;
							}
						}
					}
				}

				if (m_btn_visible)
				{
					if (m_isweb)
					{
						_trackHelper.Draw(g, Point.Empty);
						return;
					}
					_trackHelper.Draw(g, (Control)Chart);
				}
			}
		}
		private void PositionTrackButtons(Graphics g, Rectangle r)
		{
			// The buttons start at the frame's top-left and are drawn once there; their rectangle
			// is read after that.
			_trackHelper.SetLocation(r.Location);
			_trackHelper.Draw(g);
			Rectangle rrect = _trackHelper.GetRect();

			Size size = Chart.Size;
			// Buttons taller than half the frame, and all legend buttons, move above or below the
			// frame, whichever side has more room: with a chart height of 400 and a frame from 50
			// to 300, the top has 50 and the bottom 100, so they go below.
			if (rrect.Height > r.Height / 2 || this._region == ChartRegionEnum.Legend)
			{
				int t = r.Top;
				int b = size.Height - r.Bottom;
				if (t > b)
					_trackHelper.SetLocation(new Point(rrect.X, r.Top - rrect.Height));
				else
					_trackHelper.SetLocation(new Point(rrect.X, r.Bottom));
			}

			// Buttons that would overflow the chart's right edge are aligned to the frame's right
			// edge.
			if (_trackHelper.GetLocation().X + rrect.Width > size.Width)
				_trackHelper.SetLocation(new Point(r.Right - rrect.Width, _trackHelper.GetLocation().Y));
		}
		private void ShowPropertyEditor(PropertyPageFlags flags)
		{
			ShowPropertyEditor(flags, -1);
		}
		private void ShowPropertyEditor(PropertyPageFlags flags, int iSeries)
		{
			// Guarded by m_inUI so a second editor cannot open while one is showing; the dialog is
			// modal and the flag is cleared after it closes.
			if (Chart == null || m_inUI) return;

			m_inUI = true;
			_wizard = new ChartWizard2Form(Chart, null, false);
			_wizard.ActiveNode = flags;
			_wizard.HideTree = true;
			_wizard.SeriesIndex = iSeries;
			_wizard.Designer = _designer;
			PlaceDialog(_wizard);
			_wizard.ShowDialog();
			m_inUI = false;
		}
		private void PropertyEditorRegion()
		{
			if (Chart == null || m_inUI) return;

			m_inUI = true;
			_wizard = new ChartWizard2Form(Chart, null, false);
			// Each region opens its own page; any other region opens all pages.
			switch (_region)
			{
				case ChartRegionEnum.XAxis:
					_wizard.ActiveNode = PropertyPageFlags.AxisX;
					break;
				case ChartRegionEnum.YAxis:
					_wizard.ActiveNode = PropertyPageFlags.AxisY;
					break;
				case ChartRegionEnum.Y2Axis:
					_wizard.ActiveNode = PropertyPageFlags.AxisY2;
					break;
				case ChartRegionEnum.PlotArea:
					_wizard.ActiveNode = PropertyPageFlags.AppearancePlotArea;
					break;
				case ChartRegionEnum.Header:
					_wizard.ActiveNode = PropertyPageFlags.AppearanceHeader;
					break;
				case ChartRegionEnum.Footer:
					_wizard.ActiveNode = PropertyPageFlags.AppearanceFooter;
					break;
				case ChartRegionEnum.Legend:
					_wizard.ActiveNode = PropertyPageFlags.AppearanceLegend;
					break;
				case ChartRegionEnum.ChartArea:
					_wizard.ActiveNode = PropertyPageFlags.AppearanceChartArea;
					break;
				default:
					_wizard.ActiveNode = PropertyPageFlags.All;
					break;
			}
			_wizard.HideTree = true;
			_wizard.Designer = _designer;
			PlaceDialog(_wizard);
			_wizard.ShowDialog();
			m_inUI = false;
		}
		private Label SelectedLabel
		{
			get
			{
				// Labels are found at the center of the current frame, not at the cursor, so this
				// returns the label currently framed; any other region gives null.
				if (_region == ChartRegionEnum.ChartLabel)
				{
					int x = _status_bar.X + _status_bar.Width / 2;
					int y = _status_bar.Y + _status_bar.Height / 2;
					int index = -1;
					if (Chart.ChartLabels.LabelFromCoord(x, y, ref index) && index >= 0)
					{
						return Chart.ChartLabels[index];
					}
				}
				return null;
			}
		}
		private Axis SelectedAxis
		{
			get
			{
				return _selectedAxis;
			}
		}
		/// <summary>
		/// Determines what is selected currently
		/// </summary>
		private void DetermineSelection()
		{
			// Cleared first, so regions without a case leave nothing selected.
			m_selection = null;
			this._selectedAxis = null;
			switch (_region)
			{
				case ChartRegionEnum.XAxis:
					m_selection = Chart._chartarea.GetAxisX();
					this._selectedAxis = Chart.ChartArea.AxisX;
					break;
				case ChartRegionEnum.YAxis:
					m_selection = Chart._chartarea.GetAxisY();
					this._selectedAxis = Chart.ChartArea.AxisY;
					break;
				case ChartRegionEnum.Y2Axis:
					m_selection = Chart._chartarea.GetAxisY2();
					this._selectedAxis = Chart.ChartArea.AxisY2;
					break;
				case ChartRegionEnum.PlotArea:
					m_selection = Chart._chartarea.GetPlotArea();
					break;
				case ChartRegionEnum.Header:
					m_selection = Chart.Header;
					break;
				case ChartRegionEnum.Footer:
					m_selection = Chart.Footer;
					break;
				case ChartRegionEnum.Legend:
					m_selection = Chart.Legend;
					break;
				case ChartRegionEnum.ChartArea:
					m_selection = Chart._chartarea;
					break;
				case ChartRegionEnum.ChartLabel:
					Label label = SelectedLabel;
					if (label != null)
					{
						m_selection = label._label;
					}
					break;
				default:
					break;
			}
		}
		/// <summary>
		/// Add all the track menu items.
		/// </summary>
		private void InitMenus()
		{
			// The toolbar sits at (8, 8) with buttons in a fixed order that other methods use by
			// index: 0 toggle, 1 chart type, 2 sub-type, 3 layout, 4 data. All but the toggle
			// start hidden.
			this._toolbarHelper = new Toolbar(Chart);
			this._toolbarHelper.SetLocation(new Point(8, 8));
			ToolbarButton menuToggleButton = new ToolbarButton(">");
			menuToggleButton.SetToolTipText(LocalizationStrings.GetString("Open toolbar"));
			menuToggleButton.SetImages(ChartImages.GetEmpty());
			menuToggleButton.SetImageIndex(0);
			menuToggleButton.AddClickHandler(new EventHandler(OnShowToolbarButtonClick));
			this._toolbarHelper.GetButtons().Add(menuToggleButton);

			ToolbarButton chartTypeButton = new ToolbarButton(ChartImages.GetChartTypes(), true);
			chartTypeButton.SetToolTipText(LocalizationStrings.GetString("Chart type"));
			chartTypeButton.SetMenu((ContextMenu)ChartTypeMenu);
			chartTypeButton.SetImageSize(new Size(24, 24));
			chartTypeButton.SetVisible(false);
			this._toolbarHelper.GetButtons().Add(chartTypeButton);

			ToolbarButton chartSubTypeButton = new ToolbarButton(ChartImages.GetChartTypeLine(), true);
			chartSubTypeButton.SetToolTipText(LocalizationStrings.GetString("Chart sub-type"));
			chartSubTypeButton.SetMenu((ContextMenu)ChartSubTypeMenu);
			chartSubTypeButton.SetImageSize(new Size(24, 24));
			chartSubTypeButton.SetVisible(false);
			this._toolbarHelper.GetButtons().Add(chartSubTypeButton);

			ToolbarButton menu = new ToolbarButton(ChartImages.GetMenuImages(), true);
			menu.SetImageIndex(5);
			menu.SetToolTipText(LocalizationStrings.GetString("Layout"));
			menu.SetVisible(false);
			menu.SetMenu(LayoutMenu);
			this._toolbarHelper.GetButtons().Add(menu);

			menu = new ToolbarButton(ChartImages.GetMenuImages(), true);
			menu.SetImageIndex(6);
			menu.SetToolTipText(LocalizationStrings.GetString("Data"));
			menu.SetVisible(false);
			menu.SetMenu(DataMenu);
			this._toolbarHelper.GetButtons().Add(menu);

			this._toolbarHelper.AddClickHandler(new EventHandler(OnToolbarButtonClick));

			this._trackHelper = new Toolbar(Chart);

			// Properties, Edit text, Font, Background and Border buttons use the image of the same index
			string[] trackTexts = new string[] { "Properties", "Edit text", "Font", "Background", "Border" };
			for (int i = 0; i < trackTexts.Length; i++)
			{
				ToolbarButton b = new ToolbarButton(ChartImages.GetMenuImages(), false);
				b.SetToolTipText(LocalizationStrings.GetString(trackTexts[i]));
				b.SetImageIndex(i);
				b.AddClickHandler(new EventHandler(OnBCRButtonClick));
				this._trackHelper.GetButtons().Add(b);
			}

			// compass, plot area and label menus
			foreach (ContextMenu contextMenu in new ContextMenu[] { CompassMenu, PlotAreaMenu, LabelMenu })
			{
				ToolbarButton menuButton = new ToolbarButton("", true);
				menuButton.SetMenu(contextMenu);
				this._trackHelper.GetButtons().Add(menuButton);
			}

			// Every menu button on both toolbars gets OnSubMenuHover as an extra click handler.
			foreach (ToolbarButton button in this._toolbarHelper.GetButtons())
			{
				if (button.GetMenu() != null)
				{
					button.AddClickHandler(new EventHandler(OnSubMenuHover));
				}
			}

			foreach (ToolbarButton button in this._trackHelper.GetButtons())
			{
				if (button.GetMenu() != null)
				{
					button.AddClickHandler(new EventHandler(OnSubMenuHover));
				}
			}
		}
		private void OnSubMenuHover(object sender, EventArgs e)
		{
			// Only in web mode is the popup placed explicitly: below the button, moved up by the
			// caption height.
			if (m_isweb)
			{
				ToolbarButton button = sender as ToolbarButton;
				if (button != null)
				{
					button.SetPopupLocation(PointToScreen(new Point(button.GetBounds().Left, button.GetBounds().Bottom - SystemInformation.CaptionHeight)));
				}
			}
		}
		private void OnShowToolbarButtonClick(object sender, EventArgs e)
		{
			ToolbarButton button = sender as ToolbarButton;
			if (button != null)
			{
				// The button text is the toggle state: ">" means closed and "<" means open, with
				// image 0 and 1 respectively.
				if (button.GetText() == "<")
				{
					button.SetText(">");
					button.SetImageIndex(0);
					this.ShowToolbar(false);
					button.SetToolTipText(LocalizationStrings.GetString("Open toolbar"));
				}
				else if (button.GetText() == ">")
				{
					button.SetText("<");
					button.SetImageIndex(1);
					button.SetToolTipText(LocalizationStrings.GetString("Close toolbar"));
					ShowToolbar(true);
				}
			}
		}
		private void OnToolbarButtonClick(object sender, EventArgs e)
		{
			// Runs only after a chart change; it finds the current type and sub-type in the
			// gallery and updates buttons 1 and 2 to match.
			if (m_updateGallery)
			{
				m_updateGallery = false;
				int i = -1, j = -1;
				WizardProps2.FindInGallery(Chart, ref i, ref j);
				_toolbarHelper.GetButtons().GetAt(1).SetImageIndex(i);
				ChartSubTypeMenu.SetImages(ChartTypeImages(i));
				_toolbarHelper.GetButtons().GetAt(2).SetImages(this.ChartSubTypeMenu.GetImages());
				_toolbarHelper.GetButtons().GetAt(2).SetImageIndex(j);
			}
		}
		private void OnBCRButtonClick(object sender, EventArgs e)
		{
			ToolbarButton button = sender as ToolbarButton;
			if (button != null)
			{
				// The button's index in the track toolbar picks the command, in the order
				// InitMenus added them.
				int n = this._trackHelper.GetButtons().IndexOf(button);
				switch (n)
				{
					case 0: // property
						// On a framed label, Properties opens the label editor with that label
						// selected; otherwise it opens the property page for the region.
						Label label = SelectedLabel;
						if (label != null)
						{
							LabelEditorForm editor = new LabelEditorForm();
							editor.SetLabels(Chart.ChartLabels.LabelsCollection);
							editor.SetSelected(label);
							if (editor.ShowDialog() == DialogResult.Cancel)
							{
								GetHitTest(new Point(-1, -1));
							}
						}
						else
						{
							this.PropertyEditorRegion();
						}
						break;
					case 1: // text
						// Uses the same text popup as ShowBCRPopUp, without the legend and axis
						// handling, and caps its size at the element's bounds.
						baseChartRect clickedBCR = Selection;
						if (clickedBCR != null)
						{
							this.m_inUI = true;

							// Draw the popup box of labels
							TextEditorForm form = new TextEditorForm();
							form.SetLabel(clickedBCR.Text);
							form.SetFont(clickedBCR.Style.Font);
							this.m_crect = clickedBCR;

							Rectangle rect = clickedBCR._rect;
							rect = RectangleToScreen(rect);
							form.Location = rect.Location;
							form.Size = rect.Size;
							form.MaximumSize = form.Size;
							form.Closing += new System.ComponentModel.CancelEventHandler(flStackPopUp_Closing);

							m_btn_visible = false;
							form.ShowPopup();
						}
						break;
					case 2: // font
						clickedBCR = Selection;
						if(clickedBCR == null)
							break;
						this.m_inUI = true;

						// The font dialog is modal and includes color; the style changes only on
						// OK.
						FontDialog fontDialog = new FontDialog();
						fontDialog.Font = clickedBCR.Style.Font;
						fontDialog.Color = clickedBCR.Style.ForeColor;
						fontDialog.ShowColor = true;
						if (fontDialog.ShowDialog() == DialogResult.OK)
						{
							Chart.BeginUpdate();
							clickedBCR.Style.Font = fontDialog.Font;
							clickedBCR.Style.ForeColor = fontDialog.Color;
							Chart.EndUpdate();
							Repaint();
						}
						this.m_inUI = false;
						break;
					case 3: // background
						clickedBCR = Selection;
						if(clickedBCR == null)
							break;
						this.m_inUI = true;

						// The fill picker is not modal, so m_inUI stays set until
						// flStackPopUp_Closing_B applies the values.
						FillPickerForm fillPicker = new FillPickerForm(null);
						fillPicker.Color1 = clickedBCR.Style.BackColor;
						fillPicker.Color2 = clickedBCR.Style.BackColor2;
						fillPicker.GradientStyle = (C1.Win.DorviRo.GradientStyleEnum)clickedBCR.Style.GradientStyle;
						fillPicker.HathcStyle = (C1.Win.DorviRo.HatchStyleEnum)clickedBCR.Style.HatchStyle;
						fillPicker.Opaque = clickedBCR.Style.Opaque;
						this.m_crect = clickedBCR;

						Rectangle r = button.GetBounds();
						r = RectangleToScreen(r);
						fillPicker.Location = new Point(r.Left, r.Bottom);
						fillPicker.SetAutoHide(false);
						fillPicker.Closing += new System.ComponentModel.CancelEventHandler(flStackPopUp_Closing_B);
						PlaceDialog(fillPicker);
						fillPicker.ShowPicker();
						break;
					case 4: // border
						clickedBCR = Selection;
						if (clickedBCR != null)
						{
							this.m_inUI = true;

							BorderPickerForm roundPicker = new BorderPickerForm(null);
							// R0 to R3 are the corner radii taken clockwise from the top-left.
							roundPicker.RangeOfThickness(clickedBCR.Style.Border._thicknessMax, clickedBCR.Style.Border._roundingMax);
							roundPicker.Height += 8;
							roundPicker.BorderStyle = (BorderStyleEnum)clickedBCR.Style.Border.BorderStyle;
							roundPicker.Color = clickedBCR.Style.Border.Color;
							roundPicker.Thickness = clickedBCR.Style.Border.Thickness;
							roundPicker.R0 = clickedBCR.Style.Border.RadLeftTop;
							roundPicker.R1 = clickedBCR.Style.Border.RadRightTop;
							roundPicker.R2 = clickedBCR.Style.Border.RadRightBottom;
							roundPicker.R3 = clickedBCR.Style.Border.RadLeftBottom;
							this.m_crect = clickedBCR;

							Rectangle r1 = button.GetBounds();
							r1 = RectangleToScreen(r1);
							roundPicker.Location = new Point(r1.Left, r1.Bottom);
							((PickerFormBase)roundPicker).SetAutoHide(false);
							roundPicker.Closing += new System.ComponentModel.CancelEventHandler(flStackPopUp_Closing_A);
							PlaceDialog(roundPicker);
							roundPicker.ShowPicker();
						}
						break;
				}
			}
		}

		void flStackPopUp_Closing_A(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Applies every border value from the picker when it closes and clears m_inUI.
			BorderPickerForm roundPicker = sender as BorderPickerForm;

			if (roundPicker != null)
			{
				if (this.m_crect != null)
				{
					Chart.BeginUpdate();
					this.m_crect.Style.Border.BorderStyle = (C1.Win.DorviRoBase.BorderStyleEnum)roundPicker.BorderStyle;
					this.m_crect.Style.Border.Color = roundPicker.Color;
					this.m_crect.Style.Border.Thickness = roundPicker.Thickness;
					this.m_crect.Style.Border.RadLeftTop = roundPicker.R0;
					this.m_crect.Style.Border.RadRightTop = roundPicker.R1;
					this.m_crect.Style.Border.RadRightBottom = roundPicker.R2;
					this.m_crect.Style.Border.RadLeftBottom = roundPicker.R3;
					Chart.EndUpdate();
					this.m_inUI = false;
					Repaint();
				}
			}
		}
		void flStackPopUp_Closing_B(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Applies colors, opacity, gradient and hatch from the picker when it closes and
			// clears m_inUI.
			FillPickerForm fillPicker = sender as FillPickerForm;

			if (fillPicker != null)
			{
				if (this.m_crect != null)
				{
					Chart.BeginUpdate();
					this.m_crect.Style.BackColor = fillPicker.Color1;
					this.m_crect.Style.BackColor2 = fillPicker.Color2;
					this.m_crect.Style.Opaque = fillPicker.Opaque;
					this.m_crect.Style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)fillPicker.GradientStyle;
					this.m_crect.Style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)fillPicker.HathcStyle;
					this.m_inUI = false;
					Chart.EndUpdate();
					Repaint();
				}
			}
		}
		private void flStackPopUp_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Writes the text only when it changed, to the series label if one was captured and to
			// the element otherwise, then clears the popup state.
			TextEditorForm form = sender as TextEditorForm;

			if (form != null)
			{
				if (this.m_crect != null)
				{
					bool change = false;
					if (_cds != null)
					{
						if (_cds.Label != form.GetText())
						{
							_cds.Label = form.GetText();
							change = true;
						}
					}
					else if (this.m_crect.Text != form.GetText())
					{
						this.m_crect.Text = form.GetText();
						change = true;
					}
					this.m_crect = null;
					_cds = null;
					this.m_inUI = false;
					this._isPopUpBoxOn = false;
					if (change) Repaint();
				}
			}
		}
		#endregion

		#region helpers 
		/// <summary>
		/// Sets the highlighted series directly and requests a repaint without running a hit test.
		/// </summary>
		internal void SetHighlight(int group, int series)
		{
			_dataHelper.HitGroup = group;
			_dataHelper.HitSeries = series;
			InvalidateNotFireChanged();
		}
		private void Repaint()
		{
			// Raises ComponentChanged only in a designer; at run time this does nothing.
			if (_designer != null)
			{
				_designer.RaiseComponentChanged();
			}
		}

		/// <summary>
		/// Compass and Offset serve label moves; SeriesIndex and PointIndex serve anchor snapping.
		/// </summary>
		private struct LabelDragState
		{
			public LabelCompassEnum Compass;
			public int Offset;
			public int SeriesIndex;
			public int PointIndex;
			public void SaveFrom(Label label)
			{
				Compass = label.Compass;
				Offset = label.Offset;
			}
			public void ApplyTo(Label label)
			{
				label.Compass = Compass;
				label.Offset = Offset;
			}
		}

		private class LabelAnchorTracker
		{
			public Label HoveredLabel;
			private DorviRo _chart;
			public LabelAnchorTracker(DorviRo chart)
			{
				this._chart = chart;
			}
			/// <summary>
			/// Finds the first label, in collection order, whose anchor is within 5 pixels (squared
			/// distance under 25), and returns true only when the hovered label changes.
			/// </summary>
			public bool HitTest(int x, int y)
			{
				Label found = null;
				LabelsCollection labels = this._chart.ChartLabels.LabelsCollection;
				for (int i = 0; i < labels.Count; i++)
				{
					Point pt = labels[i]._label.cornerLocations[0];
					float dx = pt.X - x;
					float dy = pt.Y - y;
					if (dx * dx + dy * dy < 25f)
					{
						found = labels[i];
						break;
					}
				}
				if (!object.ReferenceEquals(HoveredLabel, found))
				{
					HoveredLabel = found;
					return true;
				}
				return false;
			}
			public void PaintHovered(Graphics g)
			{
				PaintAnchor(g, HoveredLabel);
			}
			public void PaintAnchor(Graphics g, Label label)
			{
				if (label != null)
				{
					Point pt = label._label.cornerLocations[0];
					// An anchor coordinate of int.MinValue means the anchor has no position, so
					// nothing is drawn.
					if (pt.X != int.MinValue && pt.Y != int.MinValue)
					{
						Pen pen = SystemPens.ControlText;
						g.DrawEllipse(pen, pt.X - 5, pt.Y - 5, 10, 10);
						g.DrawLine(pen, pt.X - 7, pt.Y, pt.X + 7, pt.Y);
						g.DrawLine(pen, pt.X, pt.Y - 7, pt.X, pt.Y + 7);
						ResizeHandles.DrawHandles(g, label._label._rect);
					}
				}
			}
		}

		private class SeriesHighlighter
		{
			private DorviRo _chart;
			/// <summary>
			/// HitGroup and HitSeries are -1 when nothing is hit; HasHit requires both to be set.
			/// </summary>
			public int HitGroup = -1;
			public int HitSeries = -1;
			public int HitPoint = -1;
			public SeriesHighlighter(DorviRo chart)
			{
				_chart = chart;
			}
			public bool UpdateHit(int x, int y, bool ignore)
			{
				// When ignoring, any current hit is cleared, and the return value says whether
				// that changed anything.
				if (ignore)
				{
					if (!HasHit())
					{
						return false;
					}
					HitGroup = -1;
					HitSeries = -1;
					return true;
				}
				if (_chart._chartarea.GetPlotRegion()._rect.Contains(x, y))
				{
					for (int i = 0; i < _chart.ChartGroups.ChartGroupsCollection.Count; i++)
					{
						int series = -1;
						ChartGroup group = _chart.ChartGroups[i];
						bool hit = false;
						SeriesHitTester tester = (object)group.PlotHitTester as SeriesHitTester;
						bool hasPolygons = group.ChartType == Chart2DTypeEnum.Histogram && group.PlotHitTester != null &&
							(tester.Markers != null || tester.Polygons3D != null);
						// Area charts and histograms with polygon data use an exact test; other
						// types allow a 3-pixel tolerance.
						if (group.ChartType == Chart2DTypeEnum.Area | hasPolygons)
						{
							hit = HitTester.IsHitOnSeries(group, x, y, ref series);
						}
						else
						{
							hit = HitTester.IsHitOnSeriesWithThreshold(group, x, y, 3, ref series);
						}
						// The first group with a hit wins, and later groups are not tested; false
						// means the same series stays hit.
						if (hit)
						{
							if (HitGroup != i || HitSeries != series)
							{
								HitGroup = i;
								HitSeries = series;
								return true;
							}
							return false;
						}
					}
				}
				else if (_chart.Legend.BaseLegend._rect.Contains(x, y))
				{
					int group = -1;
					int series = -1;
					// The point must fall inside the series' legend entry rectangle, not just its
					// row.
					if (_chart.Legend.SeriesFromCoord(x, y, ref group, ref series) &&
						_chart.ChartGroups[group].ChartData[series].LegendEntryRect.Contains(x, y))
					{
						if (HitGroup != group || HitSeries != series)
						{
							HitGroup = group;
							HitSeries = series;
							return true;
						}
						return false;
					}
				}
				// A miss clears any previous hit and reports a change.
				if (HitGroup != -1 || HitSeries != -1)
				{
					HitGroup = -1;
					HitSeries = -1;
					return true;
				}
				return false;
			}
			public void PaintHighlight(Graphics g)
			{
				if (HitGroup != -1 && HitSeries != -1)
				{
					ChartGroup group = _chart.ChartGroups[HitGroup];
					// A series index left over from before series were removed is skipped.
					if (HitSeries >= group.ChartData.SeriesList.Count)
					{
						return;
					}
					ChartDataSeries series = group.ChartData[HitSeries];
					Rectangle plotRect = _chart._chartarea.GetPlotRegion()._rect;
					// Inflated by 2 so points on the plot edge still get handles.
					plotRect.Inflate(2, 2);
					Chart2DTypeEnum chartType = group.ChartType;
					// Cylinder bars are highlighted point by point like XY charts.
					if (group.Bar.Appearance == BarAppearanceEnum.Cylinder)
					{
						chartType = Chart2DTypeEnum.XYPlot;
					}
					switch (chartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Polar:
						case Chart2DTypeEnum.Radar:
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.Step:
							for (int count = series.PointData.Length, i = 0; i < count; i++)
							{
								int px = -1;
								int py = -1;
								if (group.DataIndexToCoord(HitSeries, i, ref px, ref py) && plotRect.Contains(px, py))
								{
									DrawPointHandles(g, px, py);
								}
							}
							break;
						case Chart2DTypeEnum.Bar:
						case Chart2DTypeEnum.HiLo:
						case Chart2DTypeEnum.HiLoOpenClose:
						case Chart2DTypeEnum.Candle:
						case Chart2DTypeEnum.Gantt:
							for (int count = series.PointData.Length, i = 0; i < count; i++)
							{
								RectangleF bounds = group.GetPointBounds(HitSeries, i);
								// && binds tighter than ||: non-empty bounds always get handles,
								// and for Gantt, bounds with zero or negative width or height also
								// do, as long as they are not all zero.
								if (!bounds.IsEmpty || bounds != RectangleF.Empty && chartType == Chart2DTypeEnum.Gantt)
								{
									bounds.Inflate(3f, 3f);
									DrawRectHandles(g, bounds);
								}
							}
							break;
						case Chart2DTypeEnum.Pie:
							for (int count = series.PointData.Length, i = 0; i < count; i++)
							{
								RectangleF bounds = group.GetPointBounds(HitSeries, i);
								// Pie slices draw a line from the slice bounds' location to the
								// point's data coordinate, skipping bounds with an empty location
								// or size.
								if (!bounds.Location.IsEmpty && !bounds.Size.IsEmpty)
								{
									int px = -1;
									int py = -1;
									if (group.DataIndexToCoord(HitSeries, i, ref px, ref py))
									{
										DrawLineHandles(g, bounds.X, bounds.Y, px, py);
									}
								}
							}
							break;
						case Chart2DTypeEnum.Area:
						case Chart2DTypeEnum.Histogram:
							{
								SeriesHitTester tester = (object)group.PlotHitTester as SeriesHitTester;
								if (tester.Hits != null && tester.Hits.Count != 0)
								{
									// Polygons hit by the hit tester are scanned from last to
									// first, and each one belonging to the hit series gets
									// outlined.
									for (int i = tester.Hits.Count - 1; i >= 0; i--)
									{
										SeriesRenderBase.PointGroup pointGroup = tester.Hits[i] as SeriesRenderBase.PointGroup;
										if (pointGroup != null && pointGroup.GetIndex() == HitSeries)
										{
											DrawPolygonHandles(g, pointGroup.GetPoints());
										}
									}
								}
								break;
							}
					}
					if (_chart.Legend.Visible)
					{
						// The legend entry is inset 4 pixels on each side horizontally before
						// drawing handles.
						Rectangle legendRect = series.LegendEntryRect;
						legendRect.Inflate(-4, 0);
						DrawRectHandles(g, legendRect);
					}
				}
			}
			private void DrawPolygonHandles(Graphics g, PointF[] points)
			{
				Pen pen = SystemPens.ControlText;
				Brush brush = Brushes.White;
				g.DrawPolygon(pen, points);
				foreach (PointF pt in points)
				{
					// Handles are 4 by 4 squares, filled white and outlined, centered on each
					// vertex.
					g.FillRectangle(brush, pt.X - 2f, pt.Y - 2f, 4f, 4f);
					g.DrawRectangle(pen, pt.X - 2f, pt.Y - 2f, 4f, 4f);
				}
			}
			private void DrawLineHandles(Graphics g, float x1, float y1, float x2, float y2)
			{
				Pen pen = SystemPens.ControlText;
				Brush brush = Brushes.White;
				g.DrawLine(pen, x1, y1, x2, y2);
				g.FillRectangle(brush, x1 - 2f, y1 - 2f, 4f, 4f);
				g.DrawRectangle(pen, x1 - 2f, y1 - 2f, 4f, 4f);
				g.FillRectangle(brush, x2 - 2f, y2 - 2f, 4f, 4f);
				g.DrawRectangle(pen, x2 - 2f, y2 - 2f, 4f, 4f);
			}
			private void DrawRectHandles(Graphics g, RectangleF r)
			{
				Pen pen = SystemPens.ControlText;
				Brush brush = Brushes.White;
				g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
				PointF[] corners = new PointF[]
				{
					new PointF(r.Left, r.Top),
					new PointF(r.Left, r.Bottom),
					new PointF(r.Right, r.Bottom),
					new PointF(r.Right, r.Top)
				};
				foreach (PointF pt in corners)
				{
					g.FillRectangle(brush, pt.X - 2f, pt.Y - 2f, 4f, 4f);
					g.DrawRectangle(pen, pt.X - 2f, pt.Y - 2f, 4f, 4f);
				}
			}
			private void DrawPointHandles(Graphics g, int x, int y)
			{
				// A data point is marked by a 14 by 14 box centered on it.
				RectangleF r = new RectangleF(x - 7, y - 7, 14f, 14f);
				DrawRectHandles(g, r);
			}
			public bool HasHit()
			{
				return HitGroup != -1 && HitSeries != -1;
			}
		}

		/// <summary>
		/// Tells DragMove and DragEnd whether the whole label or only its anchor is moving.
		/// </summary>
		private enum DragKind
		{
			None,
			MoveLabel,
			MoveAnchor,
		}
		#endregion
	}
}
