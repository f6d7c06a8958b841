/*
 * Provides an interactive editing layer over a DorviRo chart, used either under a designer (the
 * internal constructor) or attached straight to a chart control (the public constructor). Mouse
 * movement drives GetHitTest, which decides which chart element is under the pointer and stores it
 * in _chartRegion and the selection rectangle r. It also updates the data-series and label-anchor
 * highlights, the tooltip and the status text, and invalidates when any of these change. Painting
 * then draws the highlights, the selection frame, a main toolbar and a context toolbar.
 * UpdateSelection runs during painting and records the element that the click, menu and dialog
 * handlers later edit. The m_inUI flag marks an open menu or modal dialog, which makes hit tests
 * return early and lets the click that closes a menu be swallowed. DragBegin, DragMove and DragEnd
 * move a chart label or its anchor and write the result back to the chart when the mouse is
 * released.
 */
namespace C1.Win.DorviRo.Designer
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Windows.Forms.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Design;
	using System.Data;
	using System.Text;
	using System.Reflection;

	using C1.Win.DorviRoBase.Designer;
	using C1.Util.Localization;
	using Label = C1.Win.DorviRo.Label;

	/// <summary>
	/// The two attributes hide the type from property grids and code completion. Runtime use is
	/// marked by m_runtime, which Dispose reads to decide which event subscriptions to remove.
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
	public class DesignerUI : BaseDesignerUI
	{
		/// <summary>
		/// Set only by the designer constructor. When it is non-null, Chart reads the chart from
		/// the designer's control instead of from _chart.
		/// </summary>
		ChartDesigner _designer;
		/// <summary>
		/// Region under the mouse as last decided by GetHitTest. SelectedLabel, UpdateSelection,
		/// SetStatusText, PaintSelection, both ShowProperties overloads and chart_Click all branch
		/// on it.
		/// </summary>
		ChartRegionEnum _chartRegion;
		DorviRo _chart;
		DataHitInfo _dataHitInfo;
		/// <summary>
		/// True while the modal TextForm opened by EditText is showing. PaintAdornments and
		/// PaintSelection then skip rendering the toolbars, and TextForm_Closing clears it.
		/// </summary>
		bool _editing_text = false;

		/// <summary>
		/// Shared tail of both constructors, so _designer or _chart must already be assigned
		/// because every step reads Chart. The helpers are built around the chart that Chart
		/// resolves to at this moment. The timer is wired before CreateToolbars, and CreateToolbars
		/// also builds every context menu.
		/// </summary>
		protected void Init()
		{
			_dataHitInfo = new DataHitInfo(Chart); 
			_labelAnchor = new LabelAnchor(Chart);
			_toolTip = new ToolTip(this);
			// GetHitTest stops and restarts this timer each time the hit rectangle changes.
			m_timer.Tick +=new EventHandler(timer_Tick);
			m_timer.Interval = PopupTime;
			CreateToolbars();
			Chart.PaintAfterPlotArea += new System.Windows.Forms.PaintEventHandler(Chart_PaintAfterPlotArea);
			Chart.Paint +=new PaintEventHandler(Chart_Paint);
			// A chart change only raises a flag. toolBar_BeforePaint recomputes the type and
			// sub-type gallery images on the next toolbar paint instead of on every change.
			Chart.ChartChanged += new EventHandler(Chart_Changed);
		}

		//.........................................................................
		internal DesignerUI(ChartDesigner designer)
		{
			// The base field and the typed field keep the same designer object. Dispose clears
			// only the typed one.
			m_basedesigner = designer;
			_designer = designer;
			_designer.Control.Click +=new EventHandler(chart_Click);
			Init();
		}

		//-------------------------------------------------
		private void Chart_PaintAfterPlotArea(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (!m_isweb)
			{
				Draw_DataSelection(e.Graphics);
			}
		}

		//-------------------------------------------------
		protected void Draw_DataSelection(Graphics g)
		{
			// m_drawUI is computed only here and then read by Chart_Paint, so adornments appear
			// only in paint cycles where this pass has run. During a desktop drag nothing is
			// drawn. Web rendering draws even while dragging.
			m_drawUI = IsSelected && (!m_dragging || m_isweb);
			if (m_drawUI)
			{
				_dataHitInfo.Draw(g);
			}
		}

		private void Chart_Changed(object sender, EventArgs e)
		{
			m_updateGallery = true;
		}

		//.........................................................................
		public DesignerUI(DorviRo chart)
		{
			m_runtime = true;
			m_basechart = chart;
			_chart = chart;

			_chart.Click +=new EventHandler(chart_Click);
			_chart.MouseMove += new MouseEventHandler(Mouse_Move);
			_chart.MouseEnter +=new EventHandler(MouseEnter);
			_chart.MouseLeave +=new EventHandler(MouseLeave);
			_chart.MouseDown +=new MouseEventHandler(Mouse_Down);
			_chart.MouseUp +=new MouseEventHandler(Mouse_Up);
			Init();
		}

		//.........................................................................
		public override void Dispose()
		{
			if (Chart != null)
			{
				Chart.Paint -=new PaintEventHandler(Chart_Paint);
				Chart.PaintAfterPlotArea -= new System.Windows.Forms.PaintEventHandler(Chart_PaintAfterPlotArea);
				Chart.ChartChanged -= new EventHandler(Chart_Changed);
			}
			if (m_runtime)
			{
				if (_chart != null)
				{
					_chart.Click -=new EventHandler(chart_Click);
					_chart.MouseMove -= new MouseEventHandler(Mouse_Move);
					_chart.MouseEnter -=new EventHandler(MouseEnter);
					_chart.MouseLeave -=new EventHandler(MouseLeave);
					_chart.MouseDown -=new MouseEventHandler(Mouse_Down);
					_chart.MouseUp -=new MouseEventHandler(Mouse_Up);
					_chart = null;
				}
			}
			else
			{
				if (_designer != null)
				{
					if (_designer.Control != null)
						_designer.Control.Click -=new EventHandler(chart_Click);
					_designer = null;
				}
			}
			base.Dispose ();
		}

		C1.Win.DorviRoBase.Designer.ElementAdornment ea = new C1.Win.DorviRoBase.Designer.ElementAdornment();
		Rectangle r = Rectangle.Empty;

		private void Chart_Paint(object sender, PaintEventArgs e)
		{
			// When the designer reports its UI as disabled, nothing is painted.
			if( _designer != null && !_designer.EnableUI )
				return;

			if (m_isweb)
			{
				return;
			}
			// Adornments appear only if the preceding after-plot-area pass decided to draw them.
			if (m_drawUI)
			{
				PaintAdornments(e);
			}
		}

		/// <summary>
		/// Screen position of the mouse when a drag began. DragMove and DragEnd measure the drag
		/// delta from it.
		/// </summary>
		Point _dragStart = Point.Empty;
		/// <summary>
		/// Last reversible frame and cross drawn by an anchor drag, in screen coordinates. DragMove
		/// redraws them to erase them before drawing new ones, and DragEnd clears them.
		/// </summary>
		Rectangle _prev_dragged_rect = Rectangle.Empty;
		Point _prev_dragged_point = Point.Empty;
		Point _prevPoint = Point.Empty;

		/// <summary>
		/// While dragging, the pointer moves only the drag feedback and hit testing is suspended.
		/// DragMove reads Control.MousePosition itself rather than using the event coordinates.
		/// </summary>
		public void Mouse_Move(object sender, MouseEventArgs e)
		{
			if (m_dragging)
			{
				DragMove(e.X, e.Y);
				return;
			}
			Point p = new Point(e.X, e.Y);
			GetHitTest(p);
		}

		/// <summary>
		/// A press on the main toolbar, or on the context toolbar while it is visible, starts no
		/// drag. That click is left to chart_Click.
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

		public void Mouse_Up(object sender, MouseEventArgs e)
		{
			DragEnd(false);
		}

		//.........................................................................
		// PARAMETERS
		DorviRo Chart
		{
			// At design time the designer's control is re-checked on every access. A runtime
			// instance returns _chart, which Dispose sets to null.
			get
			{
				if (_designer != null && _designer.Control != null)
				{
					// Design-time charts come from the designer control. A control that is not a
					// DorviRo yields null.
					object o = _designer.Control;
					Type e = typeof(DorviRo);
					Type c = o.GetType();
					if (e.IsAssignableFrom(c))
						return (DorviRo)o;
					else
						return null;
				}
				return _chart;
			}
		}

		bool IsSelected
		{
			// At design time this asks the selection service whether the chart component is
			// selected. At runtime, or when no service is available, it returns true, so
			// adornments always show.
			get
			{
				if (_designer != null)
				{
					System.ComponentModel.Design.ISelectionService s = (System.ComponentModel.Design.ISelectionService)((IChartDesigner)_designer).GetServiceInternal(typeof(System.ComponentModel.Design.ISelectionService));
					if (s != null)
					{
						return s.GetComponentSelected(_designer.Component);
					}
				}
				return true;
			}
		}

		//.........................................................................
		protected void chart_Click(object sender, EventArgs e)
		{
			if (!m_isweb)
				if (_designer != null && !_designer.TryRaiseComponentChanging())
					return;

			_toolTip.Text = "";
			// Popup handlers set m_inUI, so the click that dismisses a menu is swallowed once here
			// instead of reaching the chart.
			if (m_inUI)
			{
				m_inUI = false;
				return;
			}
			Point p = GetCursorPosition();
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
			C1.Win.DorviRoBase.baseChartRect crect = Selection;
			if (crect != null)
			{
				// Header, footer and the three axes always open text editing. The legend does so
				// only when no legend entry is highlighted as data; with a data hit the click
				// falls through to the series properties below.
				if (_chartRegion == ChartRegionEnum.Header || _chartRegion == ChartRegionEnum.Footer ||
					(_chartRegion == ChartRegionEnum.Legend && !_dataHitInfo.Active) ||
					(_chartRegion == ChartRegionEnum.XAxis || _chartRegion == ChartRegionEnum.YAxis ||
					_chartRegion == ChartRegionEnum.Y2Axis))
				{
					EditText(crect, p);
					return;
				}
			}
			if (_dataHitInfo.Active)
			{
				// Only group indices 0 and 1 map to property pages, with the hit series
				// preselected. Any other group index does nothing.
				switch (_dataHitInfo.GroupIndex)
				{
					case 0:
						ShowProperties(PropertyPageFlags.Group0Data, _dataHitInfo.SeriesIndex);
						break;
					case 1:
						ShowProperties(PropertyPageFlags.Group1Data, _dataHitInfo.SeriesIndex);
						break;
				}
			}
		}

		/// <summary>
		/// Opens a modal TextForm over the element, in screen coordinates. A legend click on a
		/// series entry edits that series' label (stored in _ds) instead of the legend text. The
		/// box then covers only the entry's text, to the right of its legend image. For an axis the
		/// box covers the axis's extended rectangle. _editing_text is set and the chart invalidated
		/// before ShowDialog, so the repaint hides the toolbars during editing. TextForm_Closing
		/// writes the text back.
		/// </summary>
		void EditText(C1.Win.DorviRoBase.baseChartRect crect, Point p)
		{
			m_btn_visible = false;
			m_inUI = true;
			TextForm frm = new TextForm();

			ChartDataSeries ds = null;
			Rectangle rl = Rectangle.Empty;
			if (_chartRegion == ChartRegionEnum.Legend)
			{
				int gi = -1;
				int si = -1;
				if (Chart.Legend.SeriesFromCoord(p.X, p.Y, ref gi, ref si))
				{
					ds = Chart.ChartGroups[gi].ChartData[si];
					_ds = ds;
					rl = Chart.Legend.RectFromSeries(gi, si);
					// Trims the entry to the part right of the legend image. Example: an entry
					// with X 10 and Width 100 (Right 110) and an image ending at 30 gives Width 80
					// at X 30, spanning 30 to 110.
					rl.Width = rl.Right - ds.LegendImageRect.Right;
					rl.X = ds.LegendImageRect.Right;
				}
			}

			frm.Text = ds != null ? ds.Label : crect.Text;
			frm.TextFont = crect.Style.Font;
			m_crect = crect;
			Rectangle r = crect._rect;
			Axis axis = SelectedAxis;
			if (axis != null)
			{
				r = axis._axis.GetExtendedRectangle();
			}
			else if (!rl.IsEmpty)
			{
				r = rl;
			}
			r = RectangleToScreen(r);
			frm.Location = r.Location;
			// A vertical axis's extended rectangle is tall and narrow, so its size is swapped to
			// keep the edit box horizontal. For example, 40 by 300 becomes 300 by 40.
			if (axis != null && axis._axis.isVertical)
			{
				r.Size = new Size(r.Height, r.Width);
			}
			frm.Size = r.Size;
			frm.Closing += new CancelEventHandler(TextForm_Closing);
			_editing_text = true;
			InvalidateNotFireChanged();
			frm.ShowDialog();
		}

		//.........................................................................
		//
		//         EVENT HANDLERS
		//
		public void MouseEnter(object sender, EventArgs e)
		{
			_mouseInside = true;
			InvalidateNotFireChanged();
		}

		/// <summary>
		/// Clears m_dragging when no label was captured. DragBegin sets m_dragging even when
		/// nothing was grabbed.
		/// </summary>
		public bool MouseHover(object sender, EventArgs e)
		{
			if (_dragged_lbl == null)
			{
				m_dragging = false;
			}
			return true;
		}

		public void MouseLeave(object sender, EventArgs e)
		{
			_mouseInside = false;
			InvalidateNotFireChanged();
			// Forgets the region so nothing stays selected after the pointer leaves.
			_chartRegion = ChartRegionEnum.None;
		}

		//////////////////////////////////////////////////
		//
		//						POP UP MENUS
		//
		#region Layout
		//--------------------------------------------------------
		private ContextMenu _layoutMenu = null;
		/// <summary>
		/// Created lazily on first use. LayoutMenu_Popup checks items by position 0 to 2, and
		/// Menu_Click identifies them by localized caption, so order and captions must stay in step
		/// with both.
		/// </summary>
		private ContextMenu LayoutMenu
		{
			get
			{
				if (_layoutMenu == null)
				{
					_layoutMenu = new ContextMenu();
					_layoutMenu.MenuItems.Add(C1Localizer.GetString("Header"), new EventHandler(Menu_Click));
					_layoutMenu.MenuItems.Add(C1Localizer.GetString("Footer"), new EventHandler(Menu_Click));
					_layoutMenu.MenuItems.Add(C1Localizer.GetString("Legend"), new EventHandler(Menu_Click));
					_layoutMenu.Popup += new EventHandler(LayoutMenu_Popup);
				}
				return _layoutMenu;
			}
		}

		//------------------------------------------------------
		private void LayoutMenu_Popup(object sender, EventArgs e)
		{
			if (Chart != null)
			{
				// Header and footer appear checked only when visible and non-empty. Menu_Click
				// uses the checked state to decide which way to toggle.
				_layoutMenu.MenuItems[0].Checked = (Chart.Header.Visible && Chart.Header.Text.Length > 0);
				_layoutMenu.MenuItems[1].Checked = (Chart.Footer.Visible && Chart.Footer.Text.Length > 0);
				_layoutMenu.MenuItems[2].Checked = Chart.Legend.Visible;
				// Marks a menu as open, so hit tests return early and the click that closes the
				// menu is ignored by chart_Click.
				m_inUI = true;
			}
		}
		#endregion

		#region Data
		//--------------------------------------------------------
		private ContextMenu _dataMenu = null;
		private ContextMenu DataMenu
		{
			get
			{
				if (_dataMenu == null)
				{
					_dataMenu = new ContextMenu();
					_dataMenu.MenuItems.Add(C1Localizer.GetString("Edit data series..."), new EventHandler(Menu_Click));
					_dataMenu.MenuItems.Add(C1Localizer.GetString("Edit data table..."), new EventHandler(Menu_Click));
					_dataMenu.MenuItems.Add(C1Localizer.GetString("Edit data binding..."), new EventHandler(Menu_Click));
					_dataMenu.MenuItems.Add(C1Localizer.GetString("Add ChartType sample data"), new EventHandler(Menu_Click));
				}
				return _dataMenu;
			}
		}

		private bool _menu_active = false;

		/// <summary>
		/// Shared click handler for every context menu, dispatched by comparing the item's caption
		/// with localized strings. Each branch acts on Chart or on targets captured when the menu
		/// opened (_axis, m_rect, _lbl). Afterwards those targets and the UI flags are cleared,
		/// whichever item was chosen.
		/// </summary>
		private void Menu_Click(object sender, EventArgs e)
		{
			string txt = null;
			bool chk = false;
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				txt = item.Text;
				chk = item.Checked;
			}
			if (txt != null && Chart != null)
			{
				if (txt == C1Localizer.GetString("Header"))
				{
					// Toggles relative to the checked state set at popup. When the header becomes
					// visible with empty text, it gets the localized default caption, so that it
					// is not blank.
					Chart.Header.Visible = !chk;
					if (Chart.Header.Visible && Chart.Header.Text.Length == 0)
					{
						Chart.Header.Text = C1Localizer.GetString("Header");
					}
				}
				else if (txt == C1Localizer.GetString("Footer"))
				{
					Chart.Footer.Visible = !chk;
					if (Chart.Footer.Visible && Chart.Footer.Text.Length == 0)
					{
						Chart.Footer.Text = C1Localizer.GetString("Footer");
					}
				}
				else if (txt == C1Localizer.GetString("Legend"))
				{
					Chart.Legend.Visible = !chk;
				}
				else if (txt == C1Localizer.GetString("Edit data series..."))
				{
					ShowProperties(PropertyPageFlags.Group0Data);
				}
				else if (txt == C1Localizer.GetString("Edit data table..."))
				{
					ShowProperties(PropertyPageFlags.Group0DataTable);
				}
				else if (txt == C1Localizer.GetString("Edit data binding..."))
				{
					// m_inUI brackets the binding dialog so hit tests pause while it is open.
					m_inUI = true;
					if (_designer != null)
					{
						_designer.doEditDataBinding(this, EventArgs.Empty);
					}
					else
					{
						Chart.ShowDataBindingDialog();
					}
					m_inUI = false;
				}
				else if (txt == C1Localizer.GetString("Add ChartType sample data"))
				{
					// Sample data is added only after the user confirms. The batch update groups
					// the changes before the designer is notified.
					if (ChartWizard2Form.CheckWithUser())
					{
						Chart.StartBatchUpdate();
						Chart._addSampleData();
						Chart.EndBatchUpdate();
						NotifyChanges();
					}
				}
				// Compass menu
				else if (txt == C1Localizer.GetString("North"))
				{
					// An axis captured at popup takes precedence over the general selection, and
					// the two compass enums are different types. The same pattern repeats for
					// South, West and East.
					if (_axis != null)
					{
						_axis.Compass = CompassEnum.North;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.North;
					}
				}
				else if (txt == C1Localizer.GetString("South"))
				{
					if (_axis != null)
					{
						_axis.Compass = CompassEnum.South;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.South;
					}
				}
				else if (txt == C1Localizer.GetString("West"))
				{
					if (_axis != null)
					{
						_axis.Compass = CompassEnum.West;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.West;
					}
				}
				else if (txt == C1Localizer.GetString("East"))
				{
					if (_axis != null)
					{
						_axis.Compass = CompassEnum.East;
					}
					else if (m_rect != null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.East;
					}
				}
				// PlotArea & Chart Area menu
				else if (txt == C1Localizer.GetString("Inverted"))
				{
					// Flips the state that PlotAreaMenu_Popup copied into the item's checked mark.
					Chart.ChartArea.Inverted = !item.Checked;
				}
				else if (txt == C1Localizer.GetString("Add/Edit labels..."))
				{
					EditLabelsForm frm = new EditLabelsForm();
					frm.List = Chart.ChartLabels.LabelsCollection;
					PlaceDialog(frm);
					DialogResult res = frm.ShowDialog();
					if (res == DialogResult.Cancel)
					{
						// After a cancelled label dialog, the hit test is re-run. On the desktop
						// the (-1,-1) point is replaced by the current mouse position; on the web
						// it lies outside the chart.
						GetHitTest(new Point(-1, -1));
					}
				}
				else if (txt == C1Localizer.GetString("Attached By Coordinate"))
				{
					if (_lbl != null)
					{
						ChangeAttachment(_lbl, AttachMethodEnum.Coordinate);
					}
				}
				else if (txt == C1Localizer.GetString("Attached By Data Coordinate"))
				{
					if (_lbl != null)
					{
						ChangeAttachment(_lbl, AttachMethodEnum.DataCoordinate);
					}
				}
				else if (txt == C1Localizer.GetString("Attached By Data Index"))
				{
					if (_lbl != null)
					{
						ChangeAttachment(_lbl, AttachMethodEnum.DataIndex);
					}
				}
			}
			// Every menu click ends here, so stale popup targets never carry over to the next
			// menu.
			_lbl = null;
			m_rect = null;
			_axis = null;
			m_inUI = false;
			_menu_active = false;
		}

		#endregion

		#region Toolbar
		ImageContextMenu _chartTypeMenu;
		/// <summary>
		/// The index of the chosen item is used directly as the chart-type index by GetProps,
		/// GetSubtypeImages and _chart_types. Those tables and this image list must therefore keep
		/// the same order, covering types 0 to 13.
		/// </summary>
		private ImageContextMenu ChartTypeMenu
		{
			get
			{
				if (_chartTypeMenu == null)
				{
					_chartTypeMenu = new ImageContextMenu(ImageStore.ChartTypes32x32,
						new EventHandler(ChartTypeMenuClick_Handler), new EventHandler(ChartTypeMenuSelect_Handler));
				}
				return _chartTypeMenu;
			}
		}

		//..............................
		internal WizardProps2 GetProps(int type, int subtype)
		{
			WizardProps2 props = null;
			switch (type)
			{
				case 0:
					props = WizardProps2.propLine[subtype];
					break;
				case 1:
					props = WizardProps2.propXY[subtype];
					break;
				case 2:
					props = WizardProps2.propStep[subtype];
					break;
				case 3:
					props = WizardProps2.propColumn[subtype];
					break;
				case 4:
					props = WizardProps2.propBar[subtype];
					break;
				case 5:
					props = WizardProps2.propArea[subtype];
					break;
				case 6:
					props = WizardProps2.propPie[subtype];
					break;
				case 7:
					props = WizardProps2.propDoughnut[subtype];
					break;
				case 8:
					props = WizardProps2.propStock[subtype];
					break;
				case 9:
					props = WizardProps2.propPolar[subtype];
					break;
				case 10:
					props = WizardProps2.propGantt[subtype];
					break;
				case 11:
					props = WizardProps2.propCylindric[subtype];
					break;
				case 12:
					props = WizardProps2.propCone[subtype];
					break;
				case 13:
					props = WizardProps2.propPyramid[subtype];
					break;
			}
			return props;
		}

		//..............................
		private Image[] GetSubtypeImages(int type)
		{
			Image[] imgs = null;
			switch (type)
			{
				case 0:
					imgs = ImageStore.Line64x64;
					break;
				case 1:
					imgs = ImageStore.XY64x64;
					break;
				case 2:
					imgs = ImageStore.Step64x64;
					break;
				case 3:
					imgs = ImageStore.Col64x64;
					break;
				case 4:
					imgs = ImageStore.Bar64x64;
					break;
				case 5:
					imgs = ImageStore.Area64x64;
					break;
				case 6:
					imgs = ImageStore.Pie64x64;
					break;
				case 7:
					imgs = ImageStore.Doughnut64x64;
					break;
				case 8:
					imgs = ImageStore.Stock64x64;
					break;
				case 9:
					imgs = ImageStore.Polar64x64;
					break;
				case 10:
					imgs = ImageStore.Gantt64x64;
					break;
				case 11:
					imgs = ImageStore.Cyl64x64;
					break;
				case 12:
					imgs = ImageStore.Con64x64;
					break;
				case 13:
					imgs = ImageStore.Pyr64x64;
					break;
			}
			return imgs;
		}

		/// <summary>
		/// Choosing a type updates button 1's image, loads that type's sub-type images into the
		/// sub-type menu and button 2, and resets to sub-type 0. It then applies that preset inside
		/// a batch update and notifies the designer.
		/// </summary>
		private void ChartTypeMenuClick_Handler(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				int i = ChartTypeMenu.GetIndex(item);
				if (i >= 0)
				{
					ChartSubTypeMenu.Images = GetSubtypeImages(i);
					_toolBar.Buttons[1].ImageIndex = i;
					_toolBar.Buttons[2].Images = ChartSubTypeMenu.Images;
					_toolBar.Buttons[2].ImageIndex = 0;
					WizardProps2 props = GetProps(i, 0);
					if (props != null)
					{
						Chart.StartBatchUpdate();
						props.ApplyTo(Chart);
						Chart.EndBatchUpdate();
						NotifyChanges();
					}
				}
			}
		}

		private void ChartTypeMenuSelect_Handler(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				int i = ChartTypeMenu.GetIndex(item);
				if (i >= 0)
				{
					// Places the tip directly under the menu. If it would fall outside the chart's
					// client area, or on the web, it moves above the menu with width 180. For
					// example, a menu at Y 100 with height 200 gives a tip at Y 300; flipped, it
					// goes to 100 - 20 - 2 = 78.
					Rectangle r = new Rectangle(ChartTypeMenu.Location, ChartTypeMenu.Size);
					r.Offset(0, r.Height);
					r.Height = 20;
					if (m_isweb || !Chart.ClientRectangle.Contains(r))
					{
						r.Y = ChartTypeMenu.Location.Y - r.Height - 2;
						r.Width = 180;
					}
					PaintChartTypeTip(r, _chart_types[i]);
				}
			}
		}

		//..............................
		protected void PaintChartTypeTip(Graphics g, Rectangle r, string text)
		{
			Utils.DrawRoundRectangle(g, SystemBrushes.Window, SystemPens.Highlight, r, 3);
			StringFormat sf = new StringFormat();
			sf.Alignment = StringAlignment.Center;
			sf.LineAlignment = StringAlignment.Center;
			g.DrawString(text, Control.DefaultFont, SystemBrushes.ControlText, r, sf);
			sf.Dispose();
		}


		ImageContextMenu _chartSubTypeMenu;
		private ImageContextMenu ChartSubTypeMenu
		{
			get
			{
				if (_chartSubTypeMenu == null)
				{
					// Starts with the X-Y images. ChartTypeMenuClick_Handler and
					// toolBar_BeforePaint replace them whenever the type changes.
					_chartSubTypeMenu = new ImageContextMenu(ImageStore.XY64x64,
						new EventHandler(ChartSubTypeMenu_Handler), new EventHandler(ChartSubTypeMenuSelect_Handler));
					_chartSubTypeMenu.ImageSize = new Size(48,48);
				}
				return _chartSubTypeMenu;
			}
		}

		/// <summary>
		/// The current chart type is taken from button 1's ImageIndex, so that toolbar button holds
		/// the type selection used to look up sub-type presets.
		/// </summary>
		private void ChartSubTypeMenu_Handler(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				int i = ChartSubTypeMenu.GetIndex(item);
				if (i >= 0)
				{
					_toolBar.Buttons[2].ImageIndex = i;
					WizardProps2 props = GetProps(_toolBar.Buttons[1].ImageIndex, i);
					if (props != null)
					{
						Chart.StartBatchUpdate();
						props.ApplyTo(Chart);
						Chart.EndBatchUpdate();
						NotifyChanges();
					}
				}
			}
		}

		private void ChartSubTypeMenuSelect_Handler(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			if (item != null)
			{
				int i = ChartSubTypeMenu.GetIndex(item);
				if (i >= 0)
				{
					WizardProps2 props = GetProps(_toolBar.Buttons[1].ImageIndex, i);
					if (props != null)
					{
						// Same placement as the type tip but 30 high. When flipped above, it also
						// shifts 45 pixels left.
						Rectangle r = new Rectangle(ChartSubTypeMenu.Location, ChartSubTypeMenu.Size);
						r.Offset(0, r.Height);
						r.Height = 30;
						if (m_isweb || !Chart.ClientRectangle.Contains(r))
						{
							r.Y = ChartSubTypeMenu.Location.Y - r.Height - 2;
							r.X -= 45;
							r.Width = 180;
						}
						PaintChartTypeTip(r, props.GetInfo());
					}
				}
			}
		}

		/// <summary>
		/// Draws on a Graphics created directly on the chart, outside the chart's own paint pass,
		/// so the chart's next repaint does not reproduce it.
		/// </summary>
		protected virtual void PaintChartTypeTip(Rectangle r, string s)
		{
			Graphics g = Chart.CreateGraphics();
			PaintChartTypeTip(g, r, s);
			g.Dispose();
		}

		private ContextMenu _compassMenu = null;
		/// <summary>
		/// Items are radio-checked and addressed by position: 0 North, 1 South, 2 West, 3 East.
		/// CompassMenu_Popup relies on this order.
		/// </summary>
		private ContextMenu CompassMenu
		{
			get
			{
				if (_compassMenu == null)
				{
					_compassMenu = new ContextMenu();
					_compassMenu.MenuItems.Add(C1Localizer.GetString("North"), new EventHandler(Menu_Click));
					_compassMenu.MenuItems.Add(C1Localizer.GetString("South"), new EventHandler(Menu_Click));
					_compassMenu.MenuItems.Add(C1Localizer.GetString("West"), new EventHandler(Menu_Click));
					_compassMenu.MenuItems.Add(C1Localizer.GetString("East"), new EventHandler(Menu_Click));
					foreach (MenuItem item in _compassMenu.MenuItems)
					{
						item.RadioCheck = true;
					}
					_compassMenu.Popup += new EventHandler(CompassMenu_Popup);
				}
				return _compassMenu;
			}
		}

		private Axis _axis;
		private Label _lbl;
		/// <summary>
		/// Captures the selection and axis for Menu_Click, resets every item, then hides the two
		/// directions that do not fit the axis. A vertical axis offers only West and East; a
		/// horizontal one offers only North and South. The current compass is then checked. With no
		/// selection the menu is left unchanged and m_inUI is not set.
		/// </summary>
		private void CompassMenu_Popup(object sender, EventArgs e)
		{
			m_rect = Selection;
			_axis = SelectedAxis;
			if (m_rect != null)
			{
				foreach (MenuItem item in _compassMenu.MenuItems)
				{
					item.Checked = false;
					item.Enabled = true;
					item.Visible = true;
				}
				if (_axis != null)
				{
					if (_axis.m_axis.isVertical)
					{
						CompassMenu.MenuItems[0].Visible = false; // north
						CompassMenu.MenuItems[1].Visible = false; // south
					}
					else
					{
						CompassMenu.MenuItems[2].Visible = false; // west
						CompassMenu.MenuItems[3].Visible = false; // east
					}
				}
				switch (m_rect.Compass)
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

		private ContextMenu _plotAreaMenu = null;
		/// <summary>
		/// Item 1 is a separator, so the only indices that matter are 0 (Inverted, read by
		/// PlotAreaMenu_Popup) and 2.
		/// </summary>
		private ContextMenu PlotAreaMenu
		{
			get
			{
				if (_plotAreaMenu == null)
				{
					_plotAreaMenu = new ContextMenu();
					_plotAreaMenu.MenuItems.Add(C1Localizer.GetString("Inverted"), new EventHandler(Menu_Click));
					_plotAreaMenu.MenuItems.Add("-");
					_plotAreaMenu.MenuItems.Add(C1Localizer.GetString("Add/Edit labels..."), new EventHandler(Menu_Click));
					_plotAreaMenu.Popup += new EventHandler(PlotAreaMenu_Popup);
				}
				return _plotAreaMenu;
			}
		}

		private void PlotAreaMenu_Popup(object sender, EventArgs e)
		{
			_plotAreaMenu.MenuItems[0].Checked = Chart.ChartArea.Inverted;
			m_inUI = true;
		}

		private ContextMenu _labelMenu = null;
		private ContextMenu LabelMenu
		{
			get
			{
				if (_labelMenu == null)
				{
					_labelMenu = new ContextMenu();
					_labelMenu.MenuItems.Add(C1Localizer.GetString("Attached By Coordinate"), new EventHandler(Menu_Click));
					_labelMenu.MenuItems.Add(C1Localizer.GetString("Attached By Data Coordinate"), new EventHandler(Menu_Click));
					_labelMenu.MenuItems.Add(C1Localizer.GetString("Attached By Data Index"), new EventHandler(Menu_Click));
					foreach (MenuItem item in _labelMenu.MenuItems)
					{
						item.RadioCheck = true;
					}
					_labelMenu.Popup += new EventHandler(LabelMenu_Popup);
				}
				return _labelMenu;
			}
		}

		/// <summary>
		/// Remembers the label for Menu_Click and checks its current attach method. m_inUI is set
		/// even when no label is under the selection.
		/// </summary>
		private void LabelMenu_Popup(object sender, EventArgs e)
		{
			_lbl = SelectedLabel;
			if (_lbl != null)
			{
				foreach (MenuItem item in _labelMenu.MenuItems)
				{
					item.Checked = false;
				}
				switch (_lbl.AttachMethod)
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
			m_inUI = true;
		}
		#endregion

		#region Drag & Drop
		/// <summary>
		/// Label moves the label around its anchor, changing compass and offset. LabelAnchor moves
		/// the attach point itself.
		/// </summary>
		enum DragElement
		{
			None, Label, LabelAnchor
		};
		DragElement _dragElement;
		Label _dragged_lbl;

		/// <summary>
		/// True only while a label or anchor was actually captured. m_dragging alone is also set by
		/// a DragBegin that grabbed nothing.
		/// </summary>
		public bool Dragging
		{
			get
			{
				return m_dragging && _dragged_lbl != null;
			}
		}
		/// <summary>
		/// Working copy edited during a drag and applied in DragEnd. Compass and Offset serve label
		/// drags. SeriesIndex and PointIndex track the data point an anchor has snapped to.
		/// </summary>
		struct LabelInfo
		{
			public LabelCompassEnum Compass;
			public int Offset;
			public int SeriesIndex;
			public int PointIndex;

			public void FromLabel(Label lbl)
			{
				Compass = lbl.Compass;
				Offset = lbl.Offset;
			}

			public void ToLabel(Label lbl)
			{
				lbl.Compass = Compass;
				lbl.Offset = Offset;
			}
		}
		LabelInfo _labelInfo;
		bool _mouseInside;

		//..............................
		public bool DragBegin(int x, int y)
		{
			m_dragging = true;
			if (Chart == null)
			{
				return false;
			}
			Label lbl = SelectedLabel;
			if (lbl != null)
			{
				if (_bm != null)
				{
					// Each drag replaces the previous snapshot, and the old bitmap is disposed
					// first.
					_bm.Dispose(); // release bitmap
				}
				if (m_isweb)
				{
					_bm = (Bitmap)Chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp, GetSize());
				}
				else
				{
					_bm = (Bitmap)Chart.GetImage(System.Drawing.Imaging.ImageFormat.Bmp);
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

		//..............................
		Bitmap _bm;

		/// <summary>
		/// Draws drag feedback only; nothing on the chart changes until DragEnd. In label mode it
		/// repaints the snapshot and draws an eight-way arrow star at the anchor whose arms equal
		/// the current offset. It then draws the label frame moved by the mouse delta and snapped
		/// by AdjustPosition. Returns false when no chart is available or nothing was grabbed.
		/// </summary>
		public bool DragMove(int x, int y)
		{
			if (Chart == null)
			{
				return false;
			}
			if (_dragged_lbl != null)
			{
				m_btn_visible = false;
				// Clearing the hit rectangle and region hides the selection frame and context
				// toolbar while dragging.
				r = Rectangle.Empty;
				_chartRegion = ChartRegionEnum.None;
				if (_dragElement == DragElement.Label)
				{
					Graphics g = CreateGraphics();
					if (_bm != null)
					{
						if (m_isweb)
							g.DrawImageUnscaled(_bm, 2, 2, _bm.Width, _bm.Height);
						else
							g.DrawImageUnscaled(_bm, 0, 0, _bm.Width, _bm.Height);
					}
					Point p = _dragged_lbl._label.m_pointConnect[0];
					int offset = _labelInfo.Offset;
					// Diagonal arms use offset divided by √2 so they match the straight arms in
					// length. For example, an offset of 20 gives 14 on each axis.
					int offs = (int)(offset / System.Math.Sqrt(2));
					Pen pen = new Pen(System.Drawing.Color.Blue);
					pen.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4f, 6f, false);
					pen.CustomStartCap = new System.Drawing.Drawing2D.AdjustableArrowCap(4f, 6f, false);
					g.DrawLine(pen, new Point(p.X, p.Y - offset), new Point(p.X, p.Y + offset));
					g.DrawLine(pen, new Point(p.X - offset, p.Y), new Point(p.X + offset, p.Y));
					g.DrawLine(pen, new Point(p.X - offs, p.Y - offs), new Point(p.X + offs, p.Y + offs));
					g.DrawLine(pen, new Point(p.X - offs, p.Y + offs), new Point(p.X + offs, p.Y - offs));
					Point mp = Control.MousePosition;
					// The delta is start minus current, so offsetting by its negation makes the
					// frame follow the mouse. For example, a start at (100,100) and a current
					// position of (130,90) give dx -30 and dy 10, moving the frame right 30 and up
					// 10.
					int dx = _dragStart.X - mp.X;
					int dy = _dragStart.Y - mp.Y;
					Rectangle r = _dragged_lbl._label._rect;
					r.Offset(-dx, -dy);
					r = AdjustPosition(_dragged_lbl, r);
					pen.Width = 2;
					g.DrawRectangle(pen, r);
					pen.Dispose();
					g.Dispose();
					_prev_dragged_rect = r;
					return true;
				}
				else if (_dragElement == DragElement.LabelAnchor)
				{
					Point cpos = Control.MousePosition;
					if (!_prev_dragged_rect.IsEmpty)
					{
						ControlPaint.DrawReversibleFrame(_prev_dragged_rect,
							SystemColors.Control,
							FrameStyle.Thick);
						_prev_dragged_rect = Rectangle.Empty;
					}
					if (!_prev_dragged_point.IsEmpty)
					{
						Point p = _prev_dragged_point;
						ControlPaint.DrawReversibleLine(
							new Point(p.X - 5, p.Y),
							new Point(p.X + 5, p.Y),
							SystemColors.Control);
						ControlPaint.DrawReversibleLine(
							new Point(p.X, p.Y - 5),
							new Point(p.X, p.Y + 5),
							SystemColors.Control);
						_prev_dragged_point = Point.Empty;
					}
					Rectangle draggedRectangle = Rectangle.Empty;
					Point remembered = Point.Empty;
					// With a DataIndex attachment the anchor snaps to the nearest data point of
					// its group. The pointer is converted to client coordinates, looked up, and
					// converted back to that point's screen position. The label frame moves by the
					// distance from the old anchor to that point.
					if (_dragged_lbl.AttachMethod == AttachMethodEnum.DataIndex)
					{
						int gi = _dragged_lbl.AttachMethodData.GroupIndex;
						if (gi >= 0)
						{
							remembered = cpos;
							cpos = Chart.PointToClient(cpos);
							int si = -1;
							int sp = -1;
							int pp = -1;
							if (Chart.ChartGroups[gi].CoordToDataIndex(cpos.X, cpos.Y, CoordinateFocusEnum.XandYCoord, ref si, ref sp, ref pp))
							{
								int nx = -1;
								int ny = -1;
								if (si >= 0 && sp >= 0)
								{
									if (Chart.ChartGroups[gi].DataIndexToCoord(si, sp, ref nx, ref ny))
									{
										remembered.X = nx;
										remembered.Y = ny;
										remembered = Chart.PointToScreen(remembered);
										if (si != _labelInfo.SeriesIndex || sp != _labelInfo.PointIndex)
										{
											// Moves the system cursor onto the snapped point, but
											// only when it differs from the last one, so the
											// cursor is not pulled back on every small move.
											Cursor.Position = remembered;
											_labelInfo.SeriesIndex = si;
											_labelInfo.PointIndex = sp;
										}
										int dx = _dragged_lbl._label.m_pointConnect[0].X - nx;
										int dy = _dragged_lbl._label.m_pointConnect[0].Y - ny;
										draggedRectangle = _dragged_lbl._label._rect;
										draggedRectangle.Offset(-dx, -dy);
									}
								}
							}
						}
					}
					else
					{
						int dx = _dragStart.X - cpos.X;
						int dy = _dragStart.Y - cpos.Y;
						draggedRectangle = _dragged_lbl._label._rect;
						draggedRectangle.Offset(-dx, -dy);
						remembered = cpos;
					}
					// remembered is in screen coordinates in both branches, matching the
					// reversible drawing calls. The cross is 10 pixels wide.
					if (!remembered.IsEmpty)
					{
						ControlPaint.DrawReversibleLine(
							new Point(remembered.X - 5, remembered.Y),
							new Point(remembered.X + 5, remembered.Y),
							SystemColors.Control);
						ControlPaint.DrawReversibleLine(
							new Point(remembered.X, remembered.Y - 5),
							new Point(remembered.X, remembered.Y + 5),
							SystemColors.Control);
						_prev_dragged_point = remembered;
					}
					if (!draggedRectangle.IsEmpty)
					{
						draggedRectangle = RectangleToScreen(draggedRectangle);
						ControlPaint.DrawReversibleFrame(draggedRectangle,
							SystemColors.Control,
							FrameStyle.Thick);
						_prev_dragged_rect = draggedRectangle;
					}
					return true;
				}
			}
			return false;
		}

		//.........................................
		private Rectangle AdjustPosition(Label lbl, Rectangle r)
		{
			Point p = lbl._label.m_pointConnect[0];
			float w2 = r.Width * 0.5f;
			float h2 = r.Height * 0.5f;
			Point center = r.Location;
			center.Offset((int)w2, (int)h2);
			double dx = p.X - center.X;
			double dy = p.Y - center.Y;
			// Screen y grows downward. An angle near 0 means the anchor lies right of the label's
			// centre (label West); near 90 it lies below (label North). For example, a centre at
			// (100,100) and an anchor at (100,150) give 90 and North. Shared bounds such as
			// exactly 22.5 go to the first matching test, and anything beyond ±157.5 is East.
			double angle = System.Math.Atan2(dy, dx) * 180 / System.Math.PI;
			if (angle >= -22.5 && angle <= 22.5)
			{
				_labelInfo.Compass = LabelCompassEnum.West;
			}
			else if (angle >= 22.5 && angle <= 67.5)
			{
				_labelInfo.Compass = LabelCompassEnum.NorthWest;
			}
			else if (angle >= 67.5 && angle <= 112.5)
			{
				_labelInfo.Compass = LabelCompassEnum.North;
			}
			else if (angle >= 112.5 && angle <= 157.5)
			{
				_labelInfo.Compass = LabelCompassEnum.NorthEast;
			}
			else if (angle >= -67.5 && angle <= -22.5)
			{
				_labelInfo.Compass = LabelCompassEnum.SouthWest;
			}
			else if (angle >= -112.5 && angle <= -67.5)
			{
				_labelInfo.Compass = LabelCompassEnum.South;
			}
			else if (angle >= -157.5 && angle <= -112.5)
			{
				_labelInfo.Compass = LabelCompassEnum.SouthEast;
			}
			else
			{
				_labelInfo.Compass = LabelCompassEnum.East;
			}
			int offs;
			// For straight sides, the offset is the gap between the facing edge and the anchor,
			// and the rectangle is re-centred on the anchor's axis. The gap is negative when the
			// edge passes the anchor. North example: anchor (100,150), Top 80, height 40, width 60
			// gives Offset 30, X 70 and Y 80.
			switch (_labelInfo.Compass)
			{
				case LabelCompassEnum.South:
					_labelInfo.Offset = r.Top - p.Y;
					r.X = p.X - (int)w2;
					r.Y = p.Y + _labelInfo.Offset;
					break;
				case LabelCompassEnum.North:
					_labelInfo.Offset = p.Y - r.Bottom;
					r.X = p.X - (int)w2;
					r.Y = p.Y - _labelInfo.Offset - r.Height;
					break;
				case LabelCompassEnum.East:
					_labelInfo.Offset = r.Left - p.X;
					r.X = p.X + _labelInfo.Offset;
					r.Y = p.Y - (int)h2;
					break;
				case LabelCompassEnum.West:
					_labelInfo.Offset = p.X - r.Right;
					r.X = p.X - _labelInfo.Offset - r.Width;
					r.Y = p.Y - (int)h2;
					break;
				case LabelCompassEnum.NorthWest:
					// Diagonal offset is the distance from the nearest corner to the anchor, and
					// that corner is placed offs = offset/√2 from it on both axes. For example,
					// Right 90, Bottom 130 and anchor (100,150) give sqrt(500), truncated to 22,
					// and offs 15.
					dx = r.Right - p.X;
					dy = r.Bottom - p.Y;
					_labelInfo.Offset = (int)System.Math.Sqrt((dx * dx) + (dy * dy));
					offs = (int)(_labelInfo.Offset / System.Math.Sqrt(2));
					r.X = p.X - offs - r.Width;
					r.Y = p.Y - offs - r.Height;
					break;
				case LabelCompassEnum.NorthEast:
					dx = r.Left - p.X;
					dy = r.Bottom - p.Y;
					_labelInfo.Offset = (int)System.Math.Sqrt((dx * dx) + (dy * dy));
					offs = (int)(_labelInfo.Offset / System.Math.Sqrt(2));
					r.X = p.X + offs;
					r.Y = p.Y - offs - r.Height;
					break;
				case LabelCompassEnum.SouthWest:
					dx = r.Right - p.X;
					dy = r.Top - p.Y;
					_labelInfo.Offset = (int)System.Math.Sqrt((dx * dx) + (dy * dy));
					offs = (int)(_labelInfo.Offset / System.Math.Sqrt(2));
					r.X = p.X - offs - r.Width;
					r.Y = p.Y + offs;
					break;
				case LabelCompassEnum.SouthEast:
					dx = r.Left - p.X;
					dy = r.Top - p.Y;
					_labelInfo.Offset = (int)System.Math.Sqrt((dx * dx) + (dy * dy));
					offs = (int)(_labelInfo.Offset / System.Math.Sqrt(2));
					r.X = p.X + offs;
					r.Y = p.Y + offs;
					break;
			}
			return r;
		}

		//..............................
		public bool DragEnd(bool cancel)
		{
			m_dragging = false;
			if (Chart == null)
			{
				return false;
			}
			if (_dragged_lbl != null)
			{
				Point p = Control.MousePosition;
				int dx = _dragStart.X - p.X;
				int dy = _dragStart.Y - p.Y;
				if (_dragElement == DragElement.Label)
				{
					Chart.StartBatchUpdate();
					_labelInfo.ToLabel(_dragged_lbl);
					Chart.EndBatchUpdate();
				}
				else if (_dragElement == DragElement.LabelAnchor)
				{
					switch (_dragged_lbl.AttachMethod)
					{
						case AttachMethodEnum.Coordinate:
							Chart.StartBatchUpdate();
							_dragged_lbl.AttachMethodData.X -= dx;
							_dragged_lbl.AttachMethodData.Y -= dy;
							Chart.EndBatchUpdate();
							break;
						case AttachMethodEnum.DataCoordinate:
							int gi = _dragged_lbl.AttachMethodData.GroupIndex;
							if (gi < 0) break;
							int cx = -1;
							int cy = -1;
							if (!Chart.ChartGroups[gi].DataCoordToCoord(_dragged_lbl.AttachMethodData.X, _dragged_lbl.AttachMethodData.Y, ref cx, ref cy)) break;
							cx -= dx;
							cy -= dy;
							double x = -1;
							double y = -1;
							if (!Chart.ChartGroups[gi].CoordToDataCoord(cx, cy, ref x, ref y)) break;
							Axis axisx = Chart.ChartArea.AxisX;
							// Group 0 is clamped against the Y axis and every other group against
							// Y2.
							Axis axisy = gi == 0 ? Chart.ChartArea.AxisY : Chart.ChartArea.AxisY2;
							// Clamping keeps the anchor inside the axis range. For example, with X
							// running from 0 to 10, a computed 12.5 becomes 10.
							if (x < axisx.Min) x = axisx.Min;
							else if (x > axisx.Max) x = axisx.Max;
							if (y < axisy.Min) y = axisy.Min;
							else if (y > axisy.Max) y = axisy.Max;
							Chart.StartBatchUpdate();
							_dragged_lbl.AttachMethodData.X = x;
							_dragged_lbl.AttachMethodData.Y = y;
							Chart.EndBatchUpdate();
							break;
						case AttachMethodEnum.DataIndex:
							gi = _dragged_lbl.AttachMethodData.GroupIndex;
							if (gi >= 0)
							{
								p = Chart.PointToClient(p);
								int si = -1;
								int sp = -1;
								int pp = -1;
								if (Chart.ChartGroups[gi].CoordToDataIndex(p.X, p.Y, CoordinateFocusEnum.XandYCoord, ref si, ref sp, ref pp))
								{
									if (si >= 0 && sp >= 0)
									{
										Chart.StartBatchUpdate();
										_dragged_lbl.AttachMethodData.SeriesIndex = si;
										_dragged_lbl.AttachMethodData.PointIndex = sp;
										Chart.EndBatchUpdate();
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

		#endregion
		//////////////////////////////////////////////////
		//
		//						QUERY UI COMPONENTS
		//
		private ChartRegionEnum ChartRegionFromCoord(int x, int y)
		{
			ChartRegionEnum cr = Chart.ChartRegionFromCoord(x, y);
			if (cr == ChartRegionEnum.ChartArea || cr == ChartRegionEnum.PlotArea)
			{
				if (Chart.ChartArea.AxisX._axis.GetExtendedRectangle().Contains(x, y))
				{
					cr = ChartRegionEnum.XAxis;
				}
				else if (Chart.ChartArea.AxisY._axis.GetExtendedRectangle().Contains(x, y))
				{
					cr = ChartRegionEnum.YAxis;
				}
				else if (Chart.ChartArea.AxisY2._axis.GetExtendedRectangle().Contains(x, y))
				{
					cr = ChartRegionEnum.Y2Axis;
				}
			}
			return cr;
		}

		/// <summary>
		/// Returns whether the main toolbar's extra buttons should show: true for axes, header,
		/// footer, legend or an active data hit. It exits early when not selected, while a menu is
		/// active or during a desktop drag, and returns true while a dialog or menu is open. On the
		/// desktop the point argument is replaced by the current mouse position.
		/// </summary>
		public override bool GetHitTest(Point point)
		{
			if (!IsSelected || Chart == null)
			{
				StatusText = "";
				return false;
			}
			if (_menu_active)
			{
				return false;
			}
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
				p = Chart.PointToClient(p);
			}
			// Over the adornment, main toolbar or visible context toolbar, only the tooltip and
			// status are updated. The current selection is kept, so the context toolbar stays
			// reachable.
			if (ea.Contains(p) || _toolBar.Rectangle.Contains(p) || (m_btn_visible && _ctxToolBar.Rectangle.Contains(p)))
			{
				_toolTip.Text = GetToolTipText(p.X, p.Y);
				// Over the main toolbar the selection rectangle is cleared, so no frame is drawn
				// under it.
				if (_toolBar.Rectangle.Contains(p)) r = Rectangle.Empty;
				if (SetStatusText(p.X, p.Y))
				{
					InvalidateNotFireChanged();
				}
				return true;
			}
			_chartRegion = ChartRegionFromCoord(p.X, p.Y);
			bool toolbarVisible = false;
			Rectangle rnew = Rectangle.Empty;
			switch (_chartRegion)
			{
				case ChartRegionEnum.XAxis:
					rnew = Chart.ChartArea.AxisX._axis.GetExtendedRectangle();
					toolbarVisible = true;
					break;
				case ChartRegionEnum.YAxis:
					rnew = Chart.ChartArea.AxisY._axis.GetExtendedRectangle();
					toolbarVisible = true;
					break;
				case ChartRegionEnum.Y2Axis:
					rnew = Chart.ChartArea.AxisY2._axis.GetExtendedRectangle();
					toolbarVisible = true;
					break;
				case ChartRegionEnum.PlotArea:
					rnew = Chart.ChartArea.PlotArea._plotarea._rect;
					break;
				case ChartRegionEnum.Header:
					rnew = Chart.Header.m_title._rect;
					toolbarVisible = true;
					break;
				case ChartRegionEnum.Footer:
					rnew = Chart.Footer.m_title._rect;
					toolbarVisible = true;
					break;
				case ChartRegionEnum.Legend:
					rnew = Chart.Legend.m_legend._rect;
					toolbarVisible = true;
					break;
				case ChartRegionEnum.ChartArea:
					// A ChartArea hit inside the plot rectangle is promoted to PlotArea.
					if (Chart.ChartArea.PlotArea._plotarea._rect.Contains(p.X, p.Y))
					{
						_chartRegion = ChartRegionEnum.PlotArea;
						rnew = Chart.ChartArea.PlotArea._plotarea._rect;
					}
					else
					{
						rnew = Chart.ChartArea._area._rect;
					}
					break;
				case ChartRegionEnum.ChartLabel:
					int li = -1;
					if (Chart.ChartLabels.LabelFromCoord(p.X, p.Y, ref li) && li >= 0)
					{
						// A label whose layout is not valid is treated as no hit at all.
						if (Chart.ChartLabels[li]._label.m_valid)
						{
							rnew = Chart.ChartLabels[li]._label._rect;
						}
						else
						{
							rnew = Rectangle.Empty;
							_chartRegion = ChartRegionEnum.None;
						}
					}
					break;
				default:
					rnew = Rectangle.Empty;
					break;
			}
			bool inv = false;
			// A new hit rectangle hides the context toolbar and restarts the timer.
			if (rnew != r)
			{
				m_timer.Stop();
				m_btn_visible = false;
				m_timer.Start();
				r = rnew;
				inv = true;
			}
			if (_labelAnchor.Test(p.X, p.Y))
			{
				inv = true;
			}
			// When a label or its anchor is under the mouse, the data test runs in clear mode and
			// drops any series highlight, so label handling wins.
			bool onlyToolbar = _labelAnchor.Label != null || _chartRegion == ChartRegionEnum.ChartLabel;
			if (_dataHitInfo.Test(p.X, p.Y, onlyToolbar))
			{
				inv = true;
			}
			if (_dataHitInfo.Active)
			{
				toolbarVisible = true;
			}
			_toolTip.Text = GetToolTipText(p.X, p.Y);
			if (SetStatusText(p.X, p.Y))
			{
				inv = true;
			}
			if (inv)
			{
				InvalidateNotFireChanged();
			}
			return toolbarVisible;
		}

		/// <summary>
		/// Tracks the label whose anchor point is under the mouse. Test is called from GetHitTest;
		/// Draw is called when painting adornments and the selected label.
		/// </summary>
		class LabelAnchor
		{
			public Label Label;
			private DorviRo _chart;

			public LabelAnchor(DorviRo chart)
			{
				_chart = chart;
			}

			/// <summary>
			/// A hit needs a squared distance strictly below 25, so within 5 pixels; the first
			/// label in collection order wins. For example, an anchor at (50,50) and the mouse at
			/// (53,54) give 25, which is a miss. Returns true only when the hit label changes, so
			/// the caller invalidates only then.
			/// </summary>
			public bool Test(int x, int y)
			{
				Label hitLabel = null;
				LabelsCollection lc = _chart.ChartLabels.LabelsCollection;
				for (int i = 0; i < lc.Count; i++)
				{
					Point lp = lc[i]._label.m_pointConnect[0];
					float dx = lp.X - x;
					float dy = lp.Y - y;
					if (dx * dx + dy * dy < 25)
					{
						hitLabel = lc[i];
						break;
					}
				}
				if (this.Label != hitLabel)
				{
					this.Label = hitLabel;
					return true;
				}
				return false;
			}

			public void Draw(Graphics g)
			{
				Draw(g, Label);
			}

			public void Draw(Graphics g, Label lbl)
			{
				if (lbl != null)
				{
					Point p = lbl._label.m_pointConnect[0];
					// Points marked with int.MinValue in either coordinate are not drawn.
					if (p.X != int.MinValue && p.Y != int.MinValue)
					{
						Pen pen = SystemPens.ControlText;
						g.DrawEllipse(pen, p.X - 5, p.Y - 5, 10, 10);
						g.DrawLine(pen, p.X - 7, p.Y, p.X + 7, p.Y);
						g.DrawLine(pen, p.X, p.Y - 7, p.X, p.Y + 7);
						C1.Win.DorviRoBase.Designer.ElementAdornment.Paint(g, lbl._label._rect);
					}
				}
			}
		}
		LabelAnchor _labelAnchor;

		//.........................................
		private void ChangeAttachment(Label lbl, AttachMethodEnum am)
		{
			if (lbl != null && lbl.Visible && am != lbl.AttachMethod)
			{
				Chart.StartBatchUpdate();
				Point p = lbl._label.m_pointConnect[0];
				int gi;
				switch (am)
				{
					case AttachMethodEnum.Coordinate:
						lbl.AttachMethodData.X = p.X;
						lbl.AttachMethodData.Y = p.Y;
						break;
					case AttachMethodEnum.DataCoordinate:
						if (lbl.AttachMethodData.GroupIndex < 0)
						{
							lbl.AttachMethodData.GroupIndex = 0;
						}
						gi = lbl.AttachMethodData.GroupIndex;
						double x = 0;
						double y = 0;
						if (Chart.ChartGroups[gi].CoordToDataCoord(p.X, p.Y, ref x, ref y))
						{
							lbl.AttachMethodData.X = x;
							lbl.AttachMethodData.Y = y;
						}
						break;
					case AttachMethodEnum.DataIndex:
						if (lbl.AttachMethodData.GroupIndex < 0)
						{
							lbl.AttachMethodData.GroupIndex = 0;
						}
						gi = lbl.AttachMethodData.GroupIndex;
						int si = -1;
						int pi = -1;
						int dist = -1;
						if (Chart.ChartGroups[gi].CoordToDataIndex(p.X, p.Y, CoordinateFocusEnum.XandYCoord, ref si, ref pi, ref dist))
						{
							lbl.AttachMethodData.SeriesIndex = si;
							lbl.AttachMethodData.PointIndex = pi;
						}
						break;
				}
				lbl.AttachMethod = am;
				Chart.EndBatchUpdate();
			}
		}

		//.........................................
		private bool SetStatusText(int x, int y)
		{
			string text = "";
			string clickToEdit = C1Localizer.GetString("Click to edit text");
			if (_ctxToolBar.Rectangle.Contains(x, y))
			{
				switch (_chartRegion)
				{
					case ChartRegionEnum.XAxis:
						text = C1Localizer.GetString("Axis") + "X";
						break;
					case ChartRegionEnum.YAxis:
						text = C1Localizer.GetString("Axis") + "Y";
						break;
					case ChartRegionEnum.Y2Axis:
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
					case ChartRegionEnum.ChartLabel:
						text = C1Localizer.GetString("Label");
						break;
				}
			}
			else if (_labelAnchor.Label != null)
			{
				text = C1Localizer.GetString("LabelAnchor: Drag to move label");
			}
			else if (_dataHitInfo.Active)
			{
				text = C1Localizer.GetString("Data") + ": " + C1Localizer.GetString("Click to edit");
			}
			else
			{
				switch (_chartRegion)
				{
					case ChartRegionEnum.XAxis:
						text = C1Localizer.GetString("Axis") + "X: " + clickToEdit;
						break;
					case ChartRegionEnum.YAxis:
						text = C1Localizer.GetString("Axis") + "Y: " + clickToEdit;
						break;
					case ChartRegionEnum.Y2Axis:
						text = C1Localizer.GetString("Axis") + "Y2: " + clickToEdit;
						break;
					case ChartRegionEnum.PlotArea:
						text = C1Localizer.GetString("PlotArea");
						break;
					case ChartRegionEnum.Header:
						text = C1Localizer.GetString("Header") + ": " + clickToEdit;
						break;
					case ChartRegionEnum.Footer:
						text = C1Localizer.GetString("Footer") + ": " + clickToEdit;
						break;
					case ChartRegionEnum.Legend:
						text = C1Localizer.GetString("Legend") + ": " + clickToEdit;
						break;
					case ChartRegionEnum.ChartArea:
						text = C1Localizer.GetString("ChartArea");
						break;
					case ChartRegionEnum.ChartLabel:
						text = C1Localizer.GetString("Label: Drag to change compass and offset");
						break;
				}
			}
			if (text != m_statusText)
			{
				m_statusText = text;
				return true;
			}
			return false;
		}

		//.........................................
		public void PaintAdornments(PaintEventArgs pe)
		{
			if (!IsSelected || Chart == null || (m_dragging && !m_isweb))
			{
				return;
			}
			Graphics g = pe.Graphics;
			if (_mouseInside || m_inUI)
			{
				if (_designer == null && !m_isweb)
				{
					ControlPaint.DrawBorder(g, Chart.ClientRectangle, SystemColors.ControlText, ButtonBorderStyle.Dashed);
				}
			}
			_labelAnchor.Draw(g);
			_toolBar.AutoPosition(g);
			if (!r.IsEmpty)
			{
				// The frame is re-read from the current selection so it follows layout changes.
				// This uses the selection recorded by the previous UpdateSelection.
				Axis axis = SelectedAxis;
				if (axis != null)
				{
					r = axis._axis.GetExtendedRectangle();
				}
				else
				{
					C1.Win.DorviRoBase.baseChartRect crect = Selection;
					if (crect != null)
					{
						r = crect._rect;
					}
				}
				PaintSelection(g, SystemPens.ControlText, r);
			}
			if (!_editing_text)
			{
				if (m_isweb)
				{
					_toolBar.Render(g, Point.Empty);
				}
				else
				{
					_toolBar.Render(g, (Control)Chart);
				}
			}
			PaintStatusBar(g);
		}

		/// <summary>
		/// Each visibility array maps to the eight context buttons in CreateToolbars order:
		/// properties, edit text, font, background, border, compass, plot-area menu, label menu.
		/// For example, header and footer show properties, font, background, border and compass.
		/// With no matching region the previous visibility is kept.
		/// </summary>
		private void PaintSelection(Graphics g, Pen pen, Rectangle rect)
		{
			ea.Rectangle = rect;
			string text = "";
			Label lbl = null;
			bool[] visible = null;
			switch (_chartRegion)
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
					lbl = SelectedLabel;
					break;
			}
			if (visible != null)
			{
				for (int i = 0; i < visible.Length; i++)
				{
					_ctxToolBar.Buttons[i].Visible = visible[i];
				}
			}
			ea.Paint(g, text);
			if (lbl != null)
			{
				_labelAnchor.Draw(g, lbl);
			}
			// Records the selection here, during paint, so the click and menu handlers act on the
			// element last framed.
			UpdateSelection();
			if (m_btn_visible && !_editing_text)
			{
				if (!m_inUI)
				{
					SetContextBarPosition(g, rect);
				}
				// If the context bar overlaps the main toolbar, it tries the rectangle's
				// top-right, then bottom-left, then bottom-right corner. If all four overlap, the
				// bar is hidden.
				if (_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
				{
					_ctxToolBar.Location = new Point(rect.Right - _ctxToolBar.Rectangle.Width, rect.Location.Y);
					if (_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
					{
						_ctxToolBar.Location = new Point(rect.Left, rect.Bottom - _ctxToolBar.Rectangle.Height);
						if (_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
						{
							_ctxToolBar.Location = new Point(rect.Right - _ctxToolBar.Rectangle.Width, rect.Bottom - _ctxToolBar.Rectangle.Height);
							if (_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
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
						_ctxToolBar.Render(g, Point.Empty);
					}
					else
					{
						_ctxToolBar.Render(g, (Control)Chart);
					}
				}
			}
		}

		/// <summary>
		/// Starts at the element's top-left corner, inside it. If the bar is taller than half the
		/// element, or the element is the legend, the bar moves outside, above or below toward the
		/// larger free space. For example, Top 20 and Bottom 60 in a chart 300 high put it at Y 60.
		/// If the bar runs past the right edge, it is right-aligned to the element.
		/// </summary>
		private void SetContextBarPosition(Graphics g, Rectangle rect)
		{
			_ctxToolBar.Location = rect.Location;
			_ctxToolBar.AutoPosition(g);
			Rectangle barRect = _ctxToolBar.Rectangle;
			Size chartSize = Chart.Size;
			if (barRect.Height > rect.Height / 2 || _chartRegion == ChartRegionEnum.Legend)
			{
				int spaceAbove = rect.Top;
				int spaceBelow = chartSize.Height - rect.Bottom;
				if (spaceAbove > spaceBelow)
				{
					_ctxToolBar.Location = new Point(barRect.X, rect.Top - barRect.Height);
				}
				else
				{
					_ctxToolBar.Location = new Point(barRect.X, rect.Bottom);
				}
			}
			if (_ctxToolBar.Location.X + barRect.Width > chartSize.Width)
			{
				_ctxToolBar.Location = new Point(rect.Right - barRect.Width, _ctxToolBar.Location.Y);
			}
		}

		//.........................................
		private ChartWizard2Form _frm;

		/// <summary>
		/// A series index of -1 means no series is preselected.
		/// </summary>
		private void ShowProperties(PropertyPageFlags pp)
		{
			ShowProperties(pp, -1);
		}

		private void ShowProperties(PropertyPageFlags pp, int si)
		{
			// m_inUI doubles as a re-entrancy guard: no second wizard opens while UI is already
			// showing.
			if (Chart == null || m_inUI)
			{
				return;
			}
			m_inUI = true;
			_frm = new ChartWizard2Form(Chart, null, false);
			_frm.ActiveNode = pp;
			_frm.HideTree = true;
			_frm.SeriesIndex = si;
			_frm.Designer = _designer;
			PlaceDialog(_frm);
			_frm.ShowDialog();
			m_inUI = false;
		}

		/// <summary>
		/// Chooses the wizard page from the current region; unknown regions open every page.
		/// </summary>
		private void ShowProperties()
		{
			if (Chart == null || m_inUI)
			{
				return;
			}
			m_inUI = true;
			_frm = new ChartWizard2Form(Chart, null, false);
			switch (_chartRegion)
			{
				case ChartRegionEnum.XAxis:
					_frm.ActiveNode = PropertyPageFlags.AxisX;
					break;
				case ChartRegionEnum.YAxis:
					_frm.ActiveNode = PropertyPageFlags.AxisY;
					break;
				case ChartRegionEnum.Y2Axis:
					_frm.ActiveNode = PropertyPageFlags.AxisY2;
					break;
				case ChartRegionEnum.PlotArea:
					_frm.ActiveNode = PropertyPageFlags.AppearancePlotArea;
					break;
				case ChartRegionEnum.Header:
					_frm.ActiveNode = PropertyPageFlags.AppearanceHeader;
					break;
				case ChartRegionEnum.Footer:
					_frm.ActiveNode = PropertyPageFlags.AppearanceFooter;
					break;
				case ChartRegionEnum.Legend:
					_frm.ActiveNode = PropertyPageFlags.AppearanceLegend;
					break;
				case ChartRegionEnum.ChartArea:
					_frm.ActiveNode = PropertyPageFlags.AppearanceChartArea;
					break;
				default:
					_frm.ActiveNode = PropertyPageFlags.All;
					break;
			}
			_frm.HideTree = true;
			_frm.Designer = _designer;
			PlaceDialog(_frm);
			_frm.ShowDialog();
			m_inUI = false;
		}

		private Label SelectedLabel
		{
			get
			{
				// Finds the label at the centre of the last hit rectangle rather than at the
				// mouse, so it returns the label that was framed. Outside the ChartLabel region it
				// returns null.
				if (_chartRegion == ChartRegionEnum.ChartLabel)
				{
					int x = r.X + r.Width / 2;
					int y = r.Y + r.Height / 2;
					int li = -1;
					if (Chart.ChartLabels.LabelFromCoord(x, y, ref li) && li >= 0)
					{
						return Chart.ChartLabels[li];
					}
				}
				return null;
			}
		}

		private Axis _selectedAxis = null;
		private Axis SelectedAxis
		{
			get
			{
				return _selectedAxis;
			}
		}

		/// <summary>
		/// Rebuilds the selection from scratch. Only axis regions set _selectedAxis, which makes
		/// menus and painting treat the selection as an axis.
		/// </summary>
		private void UpdateSelection()
		{
			m_selection = null;
			_selectedAxis = null;
			switch (_chartRegion)
			{
				case ChartRegionEnum.XAxis:
					m_selection = Chart._chartarea.AxisX;
					_selectedAxis = Chart.ChartArea.AxisX;
					break;
				case ChartRegionEnum.YAxis:
					m_selection = Chart._chartarea.AxisY;
					_selectedAxis = Chart.ChartArea.AxisY;
					break;
				case ChartRegionEnum.Y2Axis:
					m_selection = Chart._chartarea.AxisY2;
					_selectedAxis = Chart.ChartArea.AxisY2;
					break;
				case ChartRegionEnum.PlotArea:
					m_selection = Chart._chartarea.PlotArea;
					break;
				case ChartRegionEnum.Header:
					C1.Win.DorviRoBase.baseChart bc = Chart;
					m_selection = bc.Header;
					break;
				case ChartRegionEnum.Footer:
					bc = Chart;
					m_selection = bc.Footer;
					break;
				case ChartRegionEnum.Legend:
					bc = Chart;
					m_selection = bc.Legend;
					break;
				case ChartRegionEnum.ChartArea:
					m_selection = Chart._chartarea;
					break;
				case ChartRegionEnum.ChartLabel:
					Label lbl = SelectedLabel;
					if (lbl != null)
					{
						m_selection = lbl._label;
					}
					break;
			}
		}
		//.........................................
		class DataHitInfo
		{
			private DorviRo _chart;
			public int GroupIndex = -1;
			public int SeriesIndex = -1;
			public int PointIndex = -1;

			public DataHitInfo(DorviRo chart)
			{
				_chart = chart;
			}

			/// <summary>
			/// In clear mode it only drops an active hit and reports whether there was one. In the
			/// plot area groups are tested in order and the first hit wins. In the legend only an
			/// entry's image counts. Anything else clears the hit. Returns true whenever the stored
			/// hit changes.
			/// </summary>
			public bool Test(int x, int y, bool clear)
			{
				if (clear)
				{
					if (!Active) return false;
					GroupIndex = -1;
					SeriesIndex = -1;
					return true;
				}
				if (_chart._chartarea._plotarea._rect.Contains(x, y))
				{
					for (int gi = 0; gi < _chart.ChartGroups.ChartGroupsCollection.Count; gi++)
					{
						int si = -1;
						ChartGroup cg = _chart.ChartGroups[gi];
						bool hit = false;
						// A histogram is tested like an area chart only when its plot cache holds
						// area points or polygons; otherwise it uses the other TestSeries
						// overload.
						bool histo = cg.ChartType == Chart2DTypeEnum.Histogram && cg.m_plotCache != null && (((xyCache)(object)cg.m_plotCache).areaPointsList != null || ((xyCache)(object)cg.m_plotCache).polyList != null);
						if (cg.ChartType == Chart2DTypeEnum.Area || histo)
						{
							hit = C1.Win.DorviRo.Utils.TestSeries(cg, x, y, ref si);
						}
						else
						{
							hit = C1.Win.DorviRo.Utils.TestSeries(cg, x, y, 3, ref si);
						}
						if (hit)
						{
							if (GroupIndex != gi || SeriesIndex != si)
							{
								GroupIndex = gi;
								SeriesIndex = si;
								return true;
							}
							return false;
						}
					}
				}
				else if (_chart.Legend.m_legend._rect.Contains(x, y))
				{
					int gi = -1;
					int si = -1;
					if (_chart.Legend.SeriesFromCoord(x, y, ref gi, ref si))
					{
						if (_chart.ChartGroups[gi].ChartData[si].LegendImageRect.Contains(x, y))
						{
							if (GroupIndex != gi || SeriesIndex != si)
							{
								GroupIndex = gi;
								SeriesIndex = si;
								return true;
							}
							return false;
						}
					}
				}
				if (GroupIndex != -1 || SeriesIndex != -1)
				{
					GroupIndex = -1;
					SeriesIndex = -1;
					return true;
				}
				return false;
			}

			/// <summary>
			/// Draws handles around every element of the highlighted series, plus its legend image
			/// when the legend is visible. If the series index is no longer valid for the group, it
			/// draws nothing. Bars with cylinder appearance are marked as points instead of
			/// rectangles.
			/// </summary>
			public void Draw(Graphics g)
			{
				if (GroupIndex != -1 && SeriesIndex != -1)
				{
					ChartGroup cg = _chart.ChartGroups[GroupIndex];
					if (SeriesIndex >= cg.ChartData.SeriesList.Count)
					{
						return;
					}
					ChartDataSeries cds = cg.ChartData[SeriesIndex];
					Rectangle rect = _chart._chartarea._plotarea._rect;
					// Point markers are drawn only inside the plot rectangle grown by 2 pixels.
					rect.Inflate(2, 2);
					Chart2DTypeEnum ct = cg.ChartType;
					if (cg.Bar.Appearance == BarAppearanceEnum.Cylinder)
					{
						ct = Chart2DTypeEnum.XYPlot;
					}
					switch (ct)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Bubble:
						case Chart2DTypeEnum.Step:
						case Chart2DTypeEnum.Radar:
						case Chart2DTypeEnum.Polar:
							int count = cds.PointData.Length;
							for (int i = 0; i < count; i++)
							{
								int x = -1;
								int y = -1;
								if (cg.DataIndexToCoord(SeriesIndex, i, ref x, ref y) && rect.Contains(x, y))
								{
									DrawHotZone(g, x, y);
								}
							}
							break;
						case Chart2DTypeEnum.Bar:
						case Chart2DTypeEnum.HiLo:
						case Chart2DTypeEnum.HiLoOpenClose:
						case Chart2DTypeEnum.Candle:
						case Chart2DTypeEnum.Gantt:
							count = cds.PointData.Length;
							for (int i = 0; i < count; i++)
							{
								RectangleF r = cg.DataIndexToRectF(SeriesIndex, i);
								// RectangleF.IsEmpty is true for zero or negative width or height.
								// A Gantt bar is therefore still marked when it has zero size but
								// a non-zero position.
								if (!r.IsEmpty || (r != RectangleF.Empty && ct == Chart2DTypeEnum.Gantt))
								{
									r.Inflate(3, 3);
									DrawHotZone(g, r);
								}
							}
							break;
						case Chart2DTypeEnum.Pie:
							count = cds.PointData.Length;
							for (int i = 0; i < count; i++)
							{
								// Pie slices are marked by a line from the slice rectangle's
								// corner to the point's coordinate, with handles at both ends.
								RectangleF r = cg.DataIndexToRectF(SeriesIndex, i);
								if (!r.Location.IsEmpty && !r.Size.IsEmpty)
								{
									int x = -1;
									int y = -1;
									if (cg.DataIndexToCoord(SeriesIndex, i, ref x, ref y))
									{
										DrawHotZone(g, r.X, r.Y, x, y);
									}
								}
							}
							break;
						case Chart2DTypeEnum.Area:
						case Chart2DTypeEnum.Histogram:
							xyCache cache = cg.m_plotCache as xyCache;
							if (cache.pathPointsList != null && cache.pathPointsList.Count > 0)
							{
								for (int i = cache.pathPointsList.Count - 1; i >= 0; i--)
								{
									noCache.pathPoints pp = cache.pathPointsList[i] as noCache.pathPoints;
									if (pp != null && pp.SeriesIndex == SeriesIndex)
									{
										PointF[] pts = pp.PathPoints;
										DrawHotZone(g, pts);
									}
								}
							}
							break;
					}
					if (_chart.Legend.Visible)
					{
						Rectangle r = cds.LegendImageRect;
						// The legend image box is narrowed by 4 pixels on each side.
						r.Inflate(-4, 0);
						DrawHotZone(g, r);
					}
				}
			}

			/// <summary>
			/// Each DrawHotZone overload outlines its shape and puts a 4-pixel white handle on each
			/// vertex, end point or corner.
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
			/// A 14-pixel square centred on the point.
			/// </summary>
			private void DrawHotZone(Graphics g, int x, int y)
			{
				RectangleF r = new RectangleF(x - 7, y - 7, 14, 14);
				DrawHotZone(g, r);
			}

			public bool Active
			{
				get
				{
					return GroupIndex != -1 && SeriesIndex != -1;
				}
			}
		}
		/// <summary>
		/// Series whose legend label EditText is editing. TextForm_Closing writes to it instead of
		/// the element's text, then clears it.
		/// </summary>
		ChartDataSeries _ds;
		//.............................................
		private void CreateToolbars()
		{
			_toolBar = new ChToolBar(Chart);
			_toolBar.Location = new Point(8, 8);
			ChToolBarButton b0 = new ChToolBarButton(">");
			b0.StatusText = C1Localizer.GetString("Open toolbar");
			b0.Images = ImageStore.ToolbarButton;
			b0.ImageIndex = 0;
			b0.Click +=new EventHandler(toolBar_Click);
			_toolBar.Buttons.Add(b0);
			ChToolBarButton b1 = new ChToolBarButton(ImageStore.ChartTypes32x32, true);
			b1.StatusText = C1Localizer.GetString("Chart type");
			b1.ContextMenu = ChartTypeMenu;
			b1.ImageSize = new Size(24, 24);
			b1.Visible = false;
			_toolBar.Buttons.Add(b1);
			ChToolBarButton b2 = new ChToolBarButton(ImageStore.Line64x64, true);
			b2.StatusText = C1Localizer.GetString("Chart sub-type");
			b2.ContextMenu = ChartSubTypeMenu;
			b2.ImageSize = new Size(24, 24);
			b2.Visible = false;
			_toolBar.Buttons.Add(b2);
			ChToolBarButton b3 = new ChToolBarButton(ImageStore.CtxToolbar, true);
			b3.ImageIndex = 5;
			b3.StatusText = C1Localizer.GetString("Layout");
			b3.Visible = false;
			b3.ContextMenu = LayoutMenu;
			_toolBar.Buttons.Add(b3);
			ChToolBarButton b4 = new ChToolBarButton(ImageStore.CtxToolbar, true);
			b4.ImageIndex = 6;
			b4.StatusText = C1Localizer.GetString("Data");
			b4.Visible = false;
			b4.ContextMenu = DataMenu;
			_toolBar.Buttons.Add(b4);
			_toolBar.BeforePaint +=new EventHandler(toolBar_BeforePaint);
			_ctxToolBar = new ChToolBar(Chart);
			ChToolBarButton b = new ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Properties");
			b.ImageIndex = 0;
			b.Click +=new EventHandler(ctxToolBar_Click);
			_ctxToolBar.Buttons.Add(b);
			b = new ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Edit text");
			b.ImageIndex = 1;
			b.Click +=new EventHandler(ctxToolBar_Click);
			_ctxToolBar.Buttons.Add(b);
			b = new ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Font");
			b.ImageIndex = 2;
			b.Click +=new EventHandler(ctxToolBar_Click);
			_ctxToolBar.Buttons.Add(b);
			b = new ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Background");
			b.ImageIndex = 3;
			b.Click +=new EventHandler(ctxToolBar_Click);
			_ctxToolBar.Buttons.Add(b);
			b = new ChToolBarButton(ImageStore.CtxToolbar, false);
			b.StatusText = C1Localizer.GetString("Border");
			b.ImageIndex = 4;
			b.Click +=new EventHandler(ctxToolBar_Click);
			_ctxToolBar.Buttons.Add(b);
			// compass menu
			b = new ChToolBarButton("", true);
			b.ContextMenu = CompassMenu;
			_ctxToolBar.Buttons.Add(b);
			// plotarea menu
			b = new ChToolBarButton("", true);
			b.ContextMenu = PlotAreaMenu;
			_ctxToolBar.Buttons.Add(b);
			// label menu
			b = new ChToolBarButton("", true);
			b.ContextMenu = LabelMenu;
			_ctxToolBar.Buttons.Add(b);
			// Every button with a menu, on either toolbar, also gets menu_Click.
			foreach (ChToolBarButton item in _toolBar.Buttons)
			{
				if (item.ContextMenu != null)
				{
					item.Click += new EventHandler(menu_Click);
				}
			}
			foreach (ChToolBarButton item in _ctxToolBar.Buttons)
			{
				if (item.ContextMenu != null)
				{
					item.Click += new EventHandler(menu_Click);
				}
			}
		}

		private void menu_Click(object sender, EventArgs e)
		{
			// Only web rendering needs the menu point set. It is placed under the button and
			// raised by the window caption height.
			if (m_isweb)
			{
				ChToolBarButton _button = sender as ChToolBarButton;
				if (_button != null)
				{
					_button.MenuPoint = this.PointToScreen(new Point(_button.Rectangle.Left, _button.Rectangle.Bottom - SystemInformation.CaptionHeight));
				}
			}
		}

		private void toolBar_Click(object sender, EventArgs e)
		{
			ChToolBarButton _button = sender as ChToolBarButton;
			if (_button != null)
			{
				// The button's text doubles as its state: ">" opens the toolbar and "<" closes it.
				switch (_button.Text)
				{
					case "<":
						_button.Text = ">";
						_button.ImageIndex = 0;
						ShowToolbar(false);
						_button.StatusText = C1Localizer.GetString("Open toolbar");
						break;
					case ">":
						_button.Text = "<";
						_button.ImageIndex = 1;
						_button.StatusText = C1Localizer.GetString("Close toolbar");
						ShowToolbar(true);
						break;
				}
			}
		}

		private void toolBar_BeforePaint(object sender, EventArgs e)
		{
			// Runs only after a chart change. It finds the current type and sub-type in the
			// gallery and syncs buttons 1 and 2. Both start at -1; if they stay -1, the sub-type
			// images are null.
			if (m_updateGallery)
			{
				m_updateGallery = false;
				int t = -1;
				int subt = -1;
				WizardProps2.FindInGallery(this.Chart, ref t, ref subt);
				_toolBar.Buttons[1].ImageIndex = t;
				ChartSubTypeMenu.Images = GetSubtypeImages(t);
				_toolBar.Buttons[2].Images = ChartSubTypeMenu.Images;
				_toolBar.Buttons[2].ImageIndex = subt;
			}
		}

		private void ctxToolBar_Click(object sender, EventArgs e)
		{
			ChToolBarButton btn = sender as ChToolBarButton;
			if (btn != null)
			{
				// Dispatches by button position. 0 opens properties: the label editor when a label
				// is selected, otherwise the wizard. 1 edits text, 2 font, 3 fill, 4 border. Font
				// is applied on OK. Text, fill and border are written back by their Closing
				// handlers through m_crect.
				int bi = _ctxToolBar.Buttons.IndexOf(btn);
				switch (bi)
				{
					case 0:
						Label lbl = SelectedLabel;
						if (lbl != null)
						{
							EditLabelsForm frm = new EditLabelsForm();
							frm.List = Chart.ChartLabels.LabelsCollection;
							frm.SelectedObject = lbl;
							DialogResult res = frm.ShowDialog();
							if (res == DialogResult.Cancel)
							{
								GetHitTest(new Point(-1, -1));
							}
							break;
						}
						ShowProperties();
						break;
					case 1:
						C1.Win.DorviRoBase.baseChartRect crect = Selection;
						if (crect != null)
						{
							m_inUI = true;
							TextForm frm = new TextForm();
							frm.Text = crect.Text;
							frm.TextFont = crect.Style.Font;

							m_crect = crect;
							Rectangle r = crect._rect;
							r = RectangleToScreen(r);
							frm.Location = r.Location;
							frm.Size = r.Size;
							// The text box cannot grow beyond the element it covers.
							frm.MaximumSize = frm.Size;
							frm.Closing += new CancelEventHandler(TextForm_Closing);
							m_btn_visible = false;
							frm.ShowDialog();
						}
						break;
					case 2:
						crect = Selection;
						if (crect != null)
						{
							m_inUI = true;
							FontDialog fd = new FontDialog();
							fd.Font = crect.Style.Font;
							fd.Color = crect.Style.ForeColor;
							fd.ShowColor = true;
							if (fd.ShowDialog() == DialogResult.OK)
							{
								Chart.StartBatchUpdate();
								crect.Style.Font = fd.Font;
								crect.Style.ForeColor = fd.Color;
								Chart.EndBatchUpdate();
								NotifyChanges();
							}
							m_inUI = false;
						}
						break;
					case 3:
						crect = Selection;
						if (crect != null)
						{
							m_inUI = true;
							FillPickerForm frm = new FillPickerForm(null);
							frm.Color1 = crect.Style.BackColor;
							frm.Color2 = crect.Style.BackColor2;
							frm.GradientStyle = (GradientStyleEnum)crect.Style.GradientStyle;
							frm.HathcStyle = (HatchStyleEnum)crect.Style.HatchStyle;
							frm.Opaque = crect.Style.Opaque;							
							m_crect = crect;
							Rectangle r = btn.Rectangle;
							r = RectangleToScreen(r);
							frm.Location = new Point(r.Left, r.Bottom);
							frm.DoEvents = false;
							frm.Closing += new CancelEventHandler(FillPicker_Closing);
							PlaceDialog(frm);
							frm.ShowDialog();
						}
						break;
					case 4:
						crect = Selection;
						if (crect != null)
						{
							m_inUI = true;
							BorderPickerForm frm = new BorderPickerForm(null);
							frm.setLimits(crect.Style.Border._thicknessMax, crect.Style.Border._roundingMax);
							frm.Height += 8;
							frm.BorderStyle = (BorderStyleEnum)crect.Style.Border.BorderStyle;
							frm.Color = crect.Style.Border.Color;
							frm.Thickness = crect.Style.Border.Thickness;
							frm.R0 = crect.Style.Border.RadLeftTop;
							frm.R1 = crect.Style.Border.RadRightTop;
							frm.R2 = crect.Style.Border.RadRightBottom;
							frm.R3 = crect.Style.Border.RadLeftBottom;
							m_crect = crect;
							Rectangle r = btn.Rectangle;
							r = RectangleToScreen(r);
							frm.Location = new Point(r.Left, r.Bottom);
							frm.DoEvents = false;
							frm.Closing += new CancelEventHandler(BorderPicker_Closing);
							PlaceDialog(frm);
							frm.ShowDialog();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Copies all five fill values back into the style whenever the picker closes, then clears
		/// m_inUI and notifies the designer.
		/// </summary>
		private void FillPicker_Closing(object sender, CancelEventArgs e)
		{
			FillPickerForm form = sender as FillPickerForm;
			if (form != null && m_crect != null)
			{
				Chart.StartBatchUpdate();
				m_crect.Style.BackColor = form.Color1;
				m_crect.Style.BackColor2 = form.Color2;
				m_crect.Style.Opaque = form.Opaque;
				m_crect.Style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)form.GradientStyle;
				m_crect.Style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)form.HathcStyle;
				m_inUI = false;
				Chart.EndBatchUpdate();
				NotifyChanges();
			}
		}

		/// <summary>
		/// Writes the edited text to the series label when a legend entry was edited, otherwise to
		/// the element. The designer is notified only when the text actually changed. State is
		/// cleared so the next edit starts fresh.
		/// </summary>
		private void TextForm_Closing(object sender, CancelEventArgs e)
		{
			TextForm form = sender as TextForm;
			if (form != null && m_crect != null)
			{
				bool txtChanged = false;
				if (_ds != null)
				{
					if (_ds.Label != form.Text)
					{
						_ds.Label = form.Text;
						txtChanged = true;
					}
				}
				else
				{
					if (m_crect.Text != form.Text)
					{
						m_crect.Text = form.Text;
						txtChanged = true;
					}
				}
				m_crect = null;
				_ds = null;
				m_inUI = false;
				_editing_text = false;
				if (txtChanged)
				{
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Copies border style, colour, thickness and all four corner radii back into the style
		/// when the picker closes.
		/// </summary>
		private void BorderPicker_Closing(object sender, CancelEventArgs e)
		{
			BorderPickerForm form = sender as BorderPickerForm;
			if (form != null && m_crect != null)
			{
				Chart.StartBatchUpdate();
				m_crect.Style.Border.BorderStyle = (C1.Win.DorviRoBase.BorderStyleEnum)form.BorderStyle;
				m_crect.Style.Border.Color = form.Color;
				m_crect.Style.Border.Thickness = form.Thickness;
				m_crect.Style.Border.RadLeftTop = form.R0;
				m_crect.Style.Border.RadRightTop = form.R1;
				m_crect.Style.Border.RadRightBottom = form.R2;
				m_crect.Style.Border.RadLeftBottom = form.R3;
				Chart.EndBatchUpdate();
				m_inUI = false;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Sets the highlighted series from outside without a hit test and repaints.
		/// </summary>
		internal void SetDataInfo(int gi, int si)
		{
			_dataHitInfo.GroupIndex = gi;
			_dataHitInfo.SeriesIndex = si;
			InvalidateNotFireChanged();
		}

		/// <summary>
		/// Only a designer is told of changes; a runtime instance has nothing to notify.
		/// </summary>
		private void NotifyChanges()
		{
			if (_designer != null)
			{
				_designer.NotifyChanges();
			}
		}

		/// <summary>
		/// Localized once when the type initializes. Positions 0 to 13 must match the type indices
		/// used by GetProps, GetSubtypeImages and the type menu's tips.
		/// </summary>
		private static string[] _chart_types = new string[]
		{		C1Localizer.GetString("Line"), C1Localizer.GetString("X-Y"), C1Localizer.GetString("Step"), C1Localizer.GetString("Column"), C1Localizer.GetString("Bar"), C1Localizer.GetString("Area"), 
				C1Localizer.GetString("Pie"), C1Localizer.GetString("Doughnut"), C1Localizer.GetString("Financial"), C1Localizer.GetString("Polar/Radar"), 
				C1Localizer.GetString("Gantt"), C1Localizer.GetString("Cylindric"), C1Localizer.GetString("Cone"), C1Localizer.GetString("Pyramid")
		};
	}
}
