/*
 * Draws and drives an in-place editing UI on top of a VeldeRix chart, both on a design surface
 * (through a ChartDesigner) and at run time (directly on the chart). GetHitTest finds the chart
 * region under the cursor, remembers its rectangle and restarts the timer. PaintAdornments then
 * draws the main toolbar, a selection frame and a context toolbar for that region. Chart_Click
 * sends a click to the main toolbar, to the context toolbar, or to inline text editing. The
 * toolbar buttons open menus and dialogs that change the chart's type code (through WizardProps),
 * the layout, the compass position, and the font, fill and border styles. Open menus and dialogs
 * share state through m_inUI, m_crect, m_rect and m_btn_visible, so a click that only closes a
 * menu is not treated as a new action.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Win.VeldeRix;
using C1.Util.Localization;

namespace C1.Win.VeldeRix.Designer
{
	/// <summary>
	/// User interface (glyphs, toolbar, context toolbar, menus, etc.) for ChartDesigner class.
	/// This class's interface is not guaranteed to stay constant between versions, so it is not designed to be inherited from.
	/// </summary>
	public class DesignerUI : C1.Win.DorviRoBase.Designer.BaseDesignerUI
	{
		#region static data
 		/// <summary>
 		/// Tip texts shown by ChartTypeMenuSelect_Handler. Entries are indexed by the chart type
 		/// index, which is also the row of _chartCodes and the image index of the chart type
 		/// button. The strings are localized once, when the class is first used.
 		/// </summary>
 		private static string[] _chart_types = { 
				LocalizationManager.GetString("Bar"), 
				LocalizationManager.GetString("Scatter"), 
				LocalizationManager.GetString("Surface")	}; 
		#endregion

		#region private types
		/// <summary>
		/// Set by ChartRegionFromCoord inside GetHitTest and reset to None on mouse leave. It
		/// decides which context toolbar buttons show, the status text, the element chosen by
		/// UpdateSelection, and whether a click opens the text editor.
		/// </summary>
		private enum ChartRegionEnum {None, Header, Footer, Legend, ChartArea };
		#endregion

		#region private data
		/// <summary>
		/// Set only by the design-time constructor and cleared in Dispose. While it is non-null,
		/// Chart resolves through the designer's control instead of _chart.
		/// </summary>
		private C1.Win.VeldeRix.ChartDesigner _designer;
		private ChartRegionEnum _chartRegion;
		private C1.Win.VeldeRix.VeldeRix _chart;
		/// <summary>
		/// Set by Mouse_Enter and Mouse_Leave. Only the run-time constructor wires those handlers,
		/// so at design time this stays false.
		/// </summary>
		private bool _mouseInside;
    //chart propertires
		private C1.Win.VeldeRix.WizardProps _wp;
		private C1.Win.DorviRoBase.Designer.ImageContextMenu _chartTypeMenu;
		private C1.Win.DorviRoBase.Designer.ImageContextMenu _chartSubTypeMenu;
		private ContextMenu _layoutMenu;
		private ContextMenu _compassMenu;
		#endregion

		/// <summary>
		/// Returns the designer's control cast to VeldeRix whenever a designer is attached.
		/// Otherwise it returns the chart given to the run-time constructor.
		/// </summary>
		private C1.Win.VeldeRix.VeldeRix Chart
		{
			get
			{
				if(_designer!=null)
					return _designer.Control as C1.Win.VeldeRix.VeldeRix;
				return _chart;
			}
		}

		/// <summary>
		/// Treated as selected when there is no designer or no selection service. In that case
		/// adornments and hit testing are always active at run time.
		/// </summary>
		private bool IsSelected
		{
			get
			{
				if(_designer!=null)
				{
					System.ComponentModel.Design.ISelectionService ss = (System.ComponentModel.Design.ISelectionService)_designer.GetServiceInternal(typeof(System.ComponentModel.Design.ISelectionService));
					if(ss!=null)
						return ss.GetComponentSelected(_designer.Component);
				}
				return true;
			}
		}


		/// <summary>
		/// Both constructors set _designer or _chart before calling this, because CreateToolbars
		/// and the event hookups below read Chart. The toolbars must exist before the Paint handler
		/// can fire.
		/// </summary>
		private void Init()
		{
			_toolTip = new C1.Win.DorviRoBase.Designer.BaseDesignerUI.ToolTip(this);
			// GetHitTest stops and restarts this timer whenever the region under the cursor
			// changes.
			m_timer.Tick+=new System.EventHandler(timer_Tick);
			m_timer.Interval = PopupTime;

			CreateToolbars();
			Chart.Paint+=new PaintEventHandler(Chart_Paint);
			Chart.ChartChanged+=new System.EventHandler(Chart_Changed);
		}

		private C1.Win.DorviRoBase.Designer.ElementAdornment ea = new C1.Win.DorviRoBase.Designer.ElementAdornment();
		private Rectangle r = Rectangle.Empty;

		/// <summary>
		/// Design-time constructor. Only Click is hooked on the designer's control, so _mouseInside
		/// never becomes true here.
		/// </summary>
		internal DesignerUI(C1.Win.VeldeRix.ChartDesigner designer)
		{
			m_basedesigner = designer;
			this._designer = designer;
			_designer.Control.Click += new System.EventHandler(this.Chart_Click);
			Init();
		}

		/// <summary>
		/// Routes a click in priority order: the main toolbar first, then the context toolbar (only
		/// while its buttons are shown), then text editing for header, footer or legend. The chart
		/// area never opens the text editor.
		/// </summary>
		protected void Chart_Click(object sender, System.EventArgs e)
		{
			// On a design surface the click is ignored when the designer reports that the
			// component cannot be changed.
			if(!m_isweb && _designer!=null && !_designer.TryRaiseComponentChanging())
				return;
			_toolTip.Text = "";

			// m_inUI is set while a menu or dialog is up. The click that dismisses it is consumed
			// here and clears the flag instead of acting on the chart.
			if(m_inUI)
			{
				m_inUI = false;
				return;
			}

			Point p = GetCursorPosition();

			Rectangle r;
			if(_toolBar != null) 
			{
				r = _toolBar.Rectangle;
				if(r.Contains(p))
				{
					_toolBar.Click(p);
					return;
				}
			}
			//context toolbar has priority over chart elements
			if(_ctxToolBar != null) 
			{
				r = _ctxToolBar.Rectangle;
				if(r.Contains(p) && m_btn_visible)
				{
					_ctxToolBar.Click(p);
					return;
				}
			}

			// The element chosen for the current region. UpdateSelection refreshes it during
			// painting.
			C1.Win.DorviRoBase.baseChartRect crect = Selection;
			if(crect != null)
			{
				if(_chartRegion == ChartRegionEnum.Header || _chartRegion == ChartRegionEnum.Footer || _chartRegion == ChartRegionEnum.Legend)
					EditText(crect, p);
			}
		}

		public void Mouse_Enter(object sender, System.EventArgs e)
		{
			_mouseInside = true;
			// Repaints so that PaintAdornments can draw or drop the dashed run-time border.
			InvalidateNotFireChanged();
		}

		public void Mouse_Leave(object sender, System.EventArgs e)
		{
			_mouseInside = false;
			InvalidateNotFireChanged();
			// Clearing the region after the repaint request is fine, because the repaint runs
			// later and sees None.
			_chartRegion = ChartRegionEnum.None;
		}

		/// <summary>
		/// Run-time constructor. Besides Click it also tracks mouse enter and leave, which drive
		/// the dashed border in PaintAdornments.
		/// </summary>
		public DesignerUI(C1.Win.VeldeRix.VeldeRix chart)
		{
			m_runtime = true;
			this.m_basechart = chart;
			this._chart=chart;
			this._chart.Click += new System.EventHandler(this.Chart_Click);
			this._chart.MouseEnter += new System.EventHandler(this.Mouse_Enter);
			this._chart.MouseLeave += new System.EventHandler(this.Mouse_Leave);
			Init();
		}

		/// <summary>
		/// Only raises a flag. toolBar_BeforePaint does the actual resync of the chart type buttons
		/// on the next toolbar paint.
		/// </summary>
		private void Chart_Changed(object sender, System.EventArgs e)
		{
			m_updateGallery = true;
		}

		/// <summary>
		/// Chart is read before the fields are cleared so the Paint handler can still be detached.
		/// Removing a newly built delegate works because delegates compare equal by target and
		/// method. Each mode unhooks only the handlers its own constructor added, and base.Dispose
		/// runs last.
		/// </summary>
		public override void Dispose()
		{
			if(Chart!=null)
			{
				Chart.Paint-=new PaintEventHandler(Chart_Paint);
			}

			if (m_runtime)
			{
				if(_chart!=null)
				{
					this._chart.Click -= new System.EventHandler(this.Chart_Click);
					this._chart.MouseEnter -= new System.EventHandler(this.Mouse_Enter);
					this._chart.MouseLeave -= new System.EventHandler(this.Mouse_Leave);
					this._chart = null;
				}
			}
			else
			{
				if(_designer!=null)
				{
					if(_designer.Control!=null)
						_designer.Control.Click -= new System.EventHandler(this.Chart_Click);
					_designer = null;
				}
			}
			base.Dispose();
		}

        /// <summary>
        /// Adornments are skipped when the designer has disabled its UI, in web mode, or when
        /// m_drawUI is off.
        /// </summary>
        private void Chart_Paint(object sender, PaintEventArgs e)
		{
			if (_designer != null && !_designer.EnableUI)
				return;
			if(m_isweb)
				return;
			if(m_drawUI)
				PaintAdornments(e);
		}

		/// <summary>
		/// Button order is relied on by index elsewhere. On the main toolbar, 0 is the open/close
		/// toggle, 1 the chart type, 2 the sub-type and 3 the layout. On the context toolbar, 0 is
		/// font, 1 background, 2 border and 3 compass.
		/// </summary>
		private void CreateToolbars()
		{
			//toolbar
			_toolBar = new C1.Win.DorviRoBase.Designer.ChToolBar(Chart);
			_toolBar.Location = new Point(8, 8);

			// The text ">" is the state key that toolBar_Click switches on.
			C1.Win.DorviRoBase.Designer.ChToolBarButton btn = new C1.Win.DorviRoBase.Designer.ChToolBarButton(">");
			btn.StatusText = LocalizationManager.GetString("Open toolbar");
			btn.Images = ImageStore.ToolbarButton;
			btn.ImageIndex = 0;
			btn.Click += new System.EventHandler(this.toolBar_Click);
			_toolBar.Buttons.Add(btn);

			// Starts hidden, so only the toggle button is visible at first. Its ImageIndex later
			// carries the current chart type index.
			btn = new C1.Win.DorviRoBase.Designer.ChToolBarButton(ImageStore.ChartTypes32x32, true);
			btn.StatusText = LocalizationManager.GetString("Chart type");
			btn.ContextMenu = ChartTypeMenu;
			btn.ImageSize = new Size(32, 32);
			btn.Visible = false;
			_toolBar.Buttons.Add(btn);

			// Its ImageIndex later carries the current sub-type index, and its image list is
			// swapped whenever the type changes.
			btn = new C1.Win.DorviRoBase.Designer.ChToolBarButton(ImageStore.Bar32x32, true);
			btn.StatusText = LocalizationManager.GetString("Chart sub-type");
			btn.ContextMenu = ChartSubTypeMenu;
			btn.ImageSize = new Size(32, 32);
			btn.Visible = false;
			_toolBar.Buttons.Add(btn);

			btn = new C1.Win.DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, true);
			btn.ImageIndex = 5;
			btn.ImageSize = new Size(24, 24);
			btn.StatusText = LocalizationManager.GetString("Layout");
			btn.Visible = false;
			btn.ContextMenu = LayoutMenu;
			_toolBar.Buttons.Add(btn);

			_toolBar.BeforePaint += new System.EventHandler(this.toolBar_BeforePaint);

			//context toolbar
			_ctxToolBar = new C1.Win.DorviRoBase.Designer.ChToolBar(Chart);

			btn = new C1.Win.DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			btn.StatusText = LocalizationManager.GetString("Font");
			btn.ImageIndex = 2;
			btn.Click += new System.EventHandler(this.ctxToolBar_Click);
			_ctxToolBar.Buttons.Add(btn);

			btn = new C1.Win.DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			btn.StatusText = LocalizationManager.GetString("Background");
			btn.ImageIndex = 3;
			btn.Click += new System.EventHandler(this.ctxToolBar_Click);
			_ctxToolBar.Buttons.Add(btn);

			btn = new C1.Win.DorviRoBase.Designer.ChToolBarButton(ImageStore.CtxToolbar, false);
			btn.StatusText = LocalizationManager.GetString("Border");
			btn.ImageIndex = 4;
			btn.Click += new System.EventHandler(this.ctxToolBar_Click);
			_ctxToolBar.Buttons.Add(btn);

			// Compass button. It has no text and no Click handler of its own besides menu_Click,
			// so choices go through CompassMenu.
			btn = new C1.Win.DorviRoBase.Designer.ChToolBarButton("", true);
			btn.ContextMenu = CompassMenu;
			_ctxToolBar.Buttons.Add(btn);

			// Every button with a context menu also gets menu_Click, which positions the menu in
			// web mode.
			foreach(C1.Win.DorviRoBase.Designer.ChToolBarButton b in _toolBar.Buttons)
				if(b.ContextMenu!=null)
					b.Click += new System.EventHandler(this.menu_Click);

			foreach(C1.Win.DorviRoBase.Designer.ChToolBarButton b in _ctxToolBar.Buttons)
				if(b.ContextMenu!=null)
					b.Click += new System.EventHandler(this.menu_Click);

		}

		/// <summary>
		/// In web mode, stores a screen point at the button's bottom-left corner, raised by the
		/// caption height. Example: a button with Left 40 and Bottom 60, and a caption height of
		/// 23, gives the client point (40, 37) before it is converted to screen coordinates.
		/// </summary>
		private void menu_Click(object sender, System.EventArgs e)
		{
			if(m_isweb)
			{
				C1.Win.DorviRoBase.Designer.ChToolBarButton b = sender as C1.Win.DorviRoBase.Designer.ChToolBarButton;
				if(b!=null)
				{
					b.MenuPoint = PointToScreen(  
						new Point(b.Rectangle.Left, b.Rectangle.Bottom - SystemInformation.CaptionHeight));
				}
			}
		}
		
		#region toolbar glyphs
		/// <summary>
		/// Runs only after Chart_Changed has set m_updateGallery. It reads the chart's current code
		/// and searches the _chartCodes rows in order, and the first match wins. Example: a code of
		/// 45 is found at row 1, column 2, so the type button shows image 1, the scatter image sets
		/// are loaded and the sub-type button shows image 2.
		/// </summary>
		private void toolBar_BeforePaint(object sender, System.EventArgs e)
		{
			if(m_updateGallery)
			{
				// Cleared before the search, so a code that is not in the table leaves the buttons
				// unchanged and is not searched again until the next change.
				m_updateGallery = false;
				int chart_type = -1, chart_subtype = -1;
				int idx = WizardProps.BitsToInt(WizardProps.GetChartCode(Chart));
				bool found = false;
				// The bound 2 covers the three rows of _chartCodes.
				for(int i=0; i<=2; ++i)
				{
					int[] subtypes = _chartCodes[i];
					for(int j = 0; j<subtypes.Length; ++j)
					{
						if(subtypes[j]==idx)
						{
							chart_type = i;
							chart_subtype = j;
							found = true;
							break;
						}
					}
					if(found)
						break;
				}
				if(found)
				{
					_toolBar.Buttons[1].ImageIndex = chart_type;
					ChartSubTypeMenu.Images = GetSubtypeImages(chart_type, false);
					_toolBar.Buttons[2].Images = GetSubtypeImages(chart_type, true);
					_toolBar.Buttons[2].ImageIndex = chart_subtype;
				}
			}
		}

		/// <summary>
		/// Toggles the toolbar between open and closed by swapping the button text, icon and status
		/// text. Any other button text returns early and is left unchanged.
		/// </summary>
		private void toolBar_Click(object sender, System.EventArgs e)
		{
			C1.Win.DorviRoBase.Designer.ChToolBarButton butt = sender as C1.Win.DorviRoBase.Designer.ChToolBarButton;
			if(butt!=null)
			{
				string txt = butt.Text;
				switch(txt)
				{
					case ">":
					{
						txt = "<";
						butt.ImageIndex = 1;

						butt.StatusText = LocalizationManager.GetString("Close toolbar");
						ShowToolbar(true);
						break;
					}
					case "<":
					{
						txt = ">";
						butt.ImageIndex = 0;
						ShowToolbar(false);
						butt.StatusText = LocalizationManager.GetString("Open toolbar");
						break;
					}
					default:
						return;
				}
				butt.Text = txt;
			}
		}

		#region Context Toolbar Ctx Menu's
		/// <summary>
		/// The button's position in _ctxToolBar picks the action. Index 3, the compass, has no case
		/// here because it works through CompassMenu.
		/// </summary>
		private void ctxToolBar_Click(object sender, System.EventArgs e)
		{
			C1.Win.DorviRoBase.Designer.ChToolBarButton butt = sender as C1.Win.DorviRoBase.Designer.ChToolBarButton;
			if(butt!=null)
			{
				int buttonIndex = _ctxToolBar.Buttons.IndexOf(butt);
				switch(buttonIndex)
				{
					//font: show font dialog
					case 0:
					{
						C1.Win.DorviRoBase.baseChartRect crect = Selection;
						if(crect!=null)
						{
							// Marks a UI as open while the modal font dialog runs, so GetHitTest
							// claims the mouse and the closing click is swallowed.
							m_inUI = true;
							FontDialog fd = new FontDialog();
							fd.Font = crect.Style.Font;
							fd.Color = crect.Style.ForeColor;
							fd.ShowColor = true;
							// Style changes are applied only on OK, inside a batch update so both
							// properties land as one update. The designer is then notified.
							if(fd.ShowDialog()==System.Windows.Forms.DialogResult.OK)
							{
								Chart.StartBatchUpdate();
								crect.Style.Font = fd.Font;
								crect.Style.ForeColor = fd.Color;
								Chart.EndBatchUpdate();
								this.NotifyChanges();
							}
							m_inUI = false;
						}
						break;
					}

					//background: show background dlg
					case 1:
					{
						C1.Win.DorviRoBase.baseChartRect crect = Selection;
						if(crect!=null)
						{
							m_inUI = true;
							FillPickerForm fpf = new FillPickerForm(null);
							fpf.Color1 = crect.Style.BackColor;
							fpf.Color2 = crect.Style.BackColor2;
							fpf.GradientStyle = crect.Style.GradientStyle;
							fpf.HathcStyle = crect.Style.HatchStyle;
							fpf.Opaque = crect.Style.Opaque;
							// The fill values are applied in FillPicker_Closing, not here. m_crect
							// keeps the target element until that handler runs.
							m_crect = crect;

							// The picker opens just below the button, with the button rectangle
							// converted to screen coordinates. PlaceDialog is called after this
							// location is set.
							Rectangle r = butt.Rectangle;
							r = RectangleToScreen(r);
							fpf.Location = new Point(r.Left, r.Bottom);
							fpf.DoEvents = false;
							fpf.Closing += new System.ComponentModel.CancelEventHandler(this.FillPicker_Closing);
							PlaceDialog(fpf);
							fpf.ShowDialog();
						}
						break;
					}

					//border: show border dlg
					case 2:
					{
						C1.Win.DorviRoBase.baseChartRect crect = Selection;
						if(crect!=null)
						{
							m_inUI = true;
							BorderPickerForm bpf = new BorderPickerForm(null);
							// The limits come from the element's border and are set before the
							// current values are copied in.
							bpf.setLimits(crect.Style.Border._thicknessMax, crect.Style.Border._roundingMax);
							bpf.Height += 8;
							bpf.BorderStyle = crect.Style.Border.BorderStyle;
							bpf.Color = crect.Style.Border.Color;
							bpf.Thickness = crect.Style.Border.Thickness;
							bpf.R0 = crect.Style.Border.RadLeftTop;
							bpf.R1 = crect.Style.Border.RadRightTop;
							bpf.R2 = crect.Style.Border.RadRightBottom;
							bpf.R3 = crect.Style.Border.RadLeftBottom;
							// The border values are applied in BorderPicker_Closing, using this
							// saved element.
							m_crect = crect;

							Rectangle r = butt.Rectangle;
							r = RectangleToScreen(r);
							bpf.Location = new Point(r.Left, r.Bottom);
							bpf.DoEvents = false;
							bpf.Closing += new System.ComponentModel.CancelEventHandler(this.BorderPicker_Closing);
							PlaceDialog(bpf);
							bpf.ShowDialog();
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Copies all five fill settings back on every close. The dialog result is not consulted.
		/// m_inUI is cleared here only when a target element was saved.
		/// </summary>
		private void FillPicker_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			FillPickerForm fpf = sender as FillPickerForm;
			if(fpf!=null && m_crect!=null)
			{
				Chart.StartBatchUpdate();
				m_crect.Style.BackColor = fpf.Color1;
				m_crect.Style.BackColor2 = fpf.Color2;
				m_crect.Style.Opaque = fpf.Opaque;
				m_crect.Style.GradientStyle = fpf.GradientStyle;
				m_crect.Style.HatchStyle = fpf.HathcStyle;
				m_inUI = false;
				Chart.EndBatchUpdate();
				this.NotifyChanges();
			}
		}

		/// <summary>
		/// Same pattern as FillPicker_Closing for the border style, color, thickness and four
		/// corner radii, all inside one batch update.
		/// </summary>
		private void BorderPicker_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			BorderPickerForm bpf = sender as BorderPickerForm;
			if(bpf!=null && m_crect!=null)
			{
				Chart.StartBatchUpdate();
				m_crect.Style.Border.BorderStyle = bpf.BorderStyle;
				m_crect.Style.Border.Color = bpf.Color;
				m_crect.Style.Border.Thickness = bpf.Thickness;
				m_crect.Style.Border.RadLeftTop = bpf.R0;
				m_crect.Style.Border.RadRightTop = bpf.R1;
				m_crect.Style.Border.RadRightBottom = bpf.R2;
				m_crect.Style.Border.RadLeftBottom = bpf.R3;
				Chart.EndBatchUpdate();
				m_inUI = false;
				this.NotifyChanges();
			}
		}
		#endregion
		#endregion

		#region ChartType Context Menu
		/// <summary>
		/// Created on first use and bound to the Chart of that moment. Later calls reuse the same
		/// instance.
		/// </summary>
		private C1.Win.VeldeRix.WizardProps WizardProps
		{
			get
			{
				if(_wp==null)
					_wp = new C1.Win.VeldeRix.WizardProps(Chart);
				return _wp;
			}
		}

		/// <summary>
		/// Built on first access with the 64x64 type images. Clicking an item changes the chart,
		/// and hovering an item paints a tip.
		/// </summary>
		private C1.Win.DorviRoBase.Designer.ImageContextMenu ChartTypeMenu
		{
			get
			{
				if(_chartTypeMenu==null)
				{
					_chartTypeMenu = new C1.Win.DorviRoBase.Designer.ImageContextMenu(ImageStore.ChartTypes,
						new System.EventHandler(this.ChartTypeMenuClick_Handler),
						new System.EventHandler(this.ChartTypeMenuSelect_Handler));
					_chartTypeMenu.ImageSize = new Size(64, 64);
				}
				return _chartTypeMenu;
			}
		}

		/// <summary>
		/// Switching the type resets the sub-type to the first entry of that type's row. Example:
		/// picking index 2 sets the code to _chartCodes[2][0], which is 4. The code is then applied
		/// to the chart, and the subtype images of both the menu and the toolbar button follow the
		/// new type.
		/// </summary>
		private void ChartTypeMenuClick_Handler(object sender, System.EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if(mi!=null)
			{
				int index = ChartTypeMenu.GetIndex(mi);
				if(index>=0)
				{
					ChartSubTypeMenu.Images = GetSubtypeImages(index, false);
					_toolBar.Buttons[1].ImageIndex = index;
					_toolBar.Buttons[2].Images = GetSubtypeImages(index, true);
					_toolBar.Buttons[2].ImageIndex = 0;
					WizardProps wp = this.WizardProps;
					wp.SetChartCode(_chartCodes[index][0]);
					wp.ApplyGallery(Chart);
					this.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Places the tip just under the menu, 20 pixels high. If that falls outside the chart or
		/// web mode is on, the tip moves above the menu instead. Example: a menu at (10, 40) with
		/// size 200x70 gives (10, 110, 200, 20). If the chart is only 100 high, Y becomes 40 - 20 -
		/// 2 = 18 and the width becomes 100.
		/// </summary>
		private void ChartTypeMenuSelect_Handler(object sender, System.EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if(mi!=null)
			{
				int index = ChartTypeMenu.GetIndex(mi);
				if(index>=0)
				{
					Rectangle r = new Rectangle(ChartTypeMenu.Location, ChartTypeMenu.Size);
					r.Offset(0, r.Height);
					r.Height = 20;
					if(m_isweb || !Chart.ClientRectangle.Contains(r) )
					{
						r.Y = ChartTypeMenu.Location.Y - r.Height - 2;
						r.Width = 100;
					}
					PaintChartTypeTip(r, _chart_types[index]);
				}
			}
		}

		/// <summary>
		/// Draws directly on a Graphics from CreateGraphics, outside the paint cycle, so the tip
		/// lasts only until the chart next repaints.
		/// </summary>
		protected virtual void PaintChartTypeTip(Rectangle r, string s)
		{
			Graphics g = Chart.CreateGraphics();
			PaintChartTypeTip(g, r, s);
			g.Dispose();
		}

		/// <summary>
		/// A rounded frame with radius 3, filled with the window color, and the text centered both
		/// ways inside it.
		/// </summary>
		protected void PaintChartTypeTip(Graphics g, Rectangle r, string text)
		{
			C1.Win.DorviRoBase.baseChartUtils.DrawRoundRectangle(g, SystemBrushes.Window, SystemPens.Highlight, r, 3);
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Center;
			fmt.LineAlignment = StringAlignment.Center;
			g.DrawString(text, Control.DefaultFont, SystemBrushes.ControlText, r, fmt);
			fmt.Dispose();
		}
		#endregion

		#region ChartSubType Context Menu
		/// <summary>
		/// Starts with the bar images. The images are replaced whenever the chart type changes.
		/// </summary>
		private C1.Win.DorviRoBase.Designer.ImageContextMenu ChartSubTypeMenu
		{
			get
			{
				if (_chartSubTypeMenu == null)
				{
					_chartSubTypeMenu = new C1.Win.DorviRoBase.Designer.ImageContextMenu(
						ImageStore.Bar64x64,
						new System.EventHandler(this.ChartSubTypeMenuClick_Handler),
						new System.EventHandler(this.ChartSubTypeMenuSelect_Handler));
					_chartSubTypeMenu.ImageSize = new Size(64, 64);
				}
				return _chartSubTypeMenu;
			}
		}

		/// <summary>
		/// The chart type is read back from the type button's ImageIndex, so that index must stay
		/// in step with the row of _chartCodes.
		/// </summary>
		private void ChartSubTypeMenuClick_Handler(object sender, System.EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if(mi!=null)
			{
				int index = ChartSubTypeMenu.GetIndex(mi);
				if(index>=0)
				{
					_toolBar.Buttons[2].ImageIndex = index;
					WizardProps wp = this.WizardProps;
					wp.SetChartCode(_chartCodes[_toolBar.Buttons[1].ImageIndex][index]);
					wp.ApplyGallery(Chart);
					this.NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Like the type tip but 30 pixels high. The fallback above the menu shifts 52 pixels left
		/// and widens to 180, and the text is WizardProps' description of the hovered code.
		/// </summary>
		private void ChartSubTypeMenuSelect_Handler(object sender, System.EventArgs e)
		{
			MenuItem mi = sender as MenuItem;
			if(mi!=null)
			{
				int index = ChartSubTypeMenu.GetIndex(mi);
				if(index>=0)
				{
					Rectangle r = new Rectangle(ChartSubTypeMenu.Location, ChartSubTypeMenu.Size);
					r.Offset(0, r.Height);
					r.Height = 30;
					if(m_isweb || !Chart.ClientRectangle.Contains(r) )
					{
						r.Y = ChartSubTypeMenu.Location.Y - r.Height - 2;
						r.X -= 52;
						r.Width = 180;
					}
					PaintChartTypeTip(r, this.WizardProps.GetInfo(_chartCodes[_toolBar.Buttons[1].ImageIndex][index]));
				}
			}
		}
		#endregion

		/// <summary>
		/// Rows follow the chart type index (0, 1, 2) and hold 6, 4 and 9 codes. The column is the
		/// sub-type index, used as the sub-type button's image index.
		/// </summary>
		private readonly int[][] _chartCodes = new int[][] { new int[] { 6, 10, 14, 30, 46,62}, new int[] { 13, 77, 45, 173}, new int[] { 4, 8, 12, 24, 40, 56, 152, 168, 184} };
	
		/// <summary>
		/// Returns 32x32 images for toolbar buttons and 64x64 images for menus. An unknown type
		/// gives null.
		/// </summary>
		private Image[] GetSubtypeImages(int type, bool small)
		{
			switch(type)
			{
				//Bar types
				case 0:
					if(!small)
						return ImageStore.Bar64x64;
					return ImageStore.Bar32x32;
					
				//Scatter
				case 1:
					if(!small)
						return ImageStore.Scatter64x64;
					return ImageStore.Scatter32x32;
					//Surface
				case 2:
					if(!small)
						return ImageStore.Surface64x64;
					return ImageStore.Surface32x32;
				default:
					return null;
			}
		}






		/// <summary>
		/// All three items share Menu_Click, which tells them apart by comparing localized text.
		/// </summary>
		private ContextMenu LayoutMenu
		{
			get
			{
				if(_layoutMenu==null)
				{
					_layoutMenu = new ContextMenu();
					_layoutMenu.MenuItems.Add(LocalizationManager.GetString("Header"), new System.EventHandler(this.Menu_Click));
					_layoutMenu.MenuItems.Add(LocalizationManager.GetString("Footer"), new System.EventHandler(this.Menu_Click));
					_layoutMenu.MenuItems.Add(LocalizationManager.GetString("Legend"), new System.EventHandler(this.Menu_Click));
					_layoutMenu.Popup += new System.EventHandler(this.LayoutMenu_Popup);
				}
				return _layoutMenu;
			}
		}

		/// <summary>
		/// A header or footer counts as shown only when it is visible and has text. m_inUI stays
		/// set until Menu_Click clears it, so if the menu is dismissed without a choice, the next
		/// chart click is swallowed.
		/// </summary>
		private void LayoutMenu_Popup(object sender, System.EventArgs e)
		{
			if(Chart!=null)
			{
				_layoutMenu.MenuItems[0].Checked = Chart.Header.Visible && Chart.Header.Text.Length > 0;
				_layoutMenu.MenuItems[1].Checked = Chart.Footer.Visible && Chart.Footer.Text.Length > 0;
				_layoutMenu.MenuItems[2].Checked = Chart.Legend.Visible;
				this.m_inUI = true;
			}
		}

		/// <summary>
		/// The four items are styled as radio choices, and CompassMenu_Popup checks the current
		/// one.
		/// </summary>
		private ContextMenu CompassMenu
		{
			get
			{
				if(_compassMenu==null)
				{
					_compassMenu = new ContextMenu();
					_compassMenu.MenuItems.Add(LocalizationManager.GetString("North"), new System.EventHandler(this.Menu_Click));
					_compassMenu.MenuItems.Add(LocalizationManager.GetString("South"), new System.EventHandler(this.Menu_Click));
					_compassMenu.MenuItems.Add(LocalizationManager.GetString("West"), new System.EventHandler(this.Menu_Click));
					_compassMenu.MenuItems.Add(LocalizationManager.GetString("East"), new System.EventHandler(this.Menu_Click));
					foreach(MenuItem mi in _compassMenu.MenuItems)
						mi.RadioCheck = true;
					_compassMenu.Popup += new System.EventHandler(this.CompassMenu_Popup);
				}
				return _compassMenu;
			}

		}

		/// <summary>
		/// Stores the current selection in m_rect for Menu_Click and checks the item matching its
		/// compass. With no selection nothing is changed and m_inUI is not set.
		/// </summary>
		private void CompassMenu_Popup(object sender, System.EventArgs e)
		{
			m_rect = Selection;
			if(m_rect!=null)
			{
				foreach(MenuItem mi in _compassMenu.MenuItems)
				{
					mi.Checked = false;
					mi.Enabled = true;
					mi.Visible = true;
				}

				switch(m_rect.Compass)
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
				this.m_inUI = true;
			}
		}

		/// <summary>
		/// Dispatches on the item text, so each label must use the same localization key as its
		/// comparison. check holds the state before the click, and the toggles invert it.
		/// </summary>
		private void Menu_Click(object sender, System.EventArgs e)
		{
			string text = null;
			bool check = false;
			MenuItem mi = sender as MenuItem;
			if(mi!=null)
			{
				text = mi.Text;
				check = mi.Checked;
			}
			if(text!=null && Chart!=null)
			{
				if(text==LocalizationManager.GetString("Header"))
				{
					// Turning on a header that has no text gives it the localized default, so it
					// has something to show.
					Chart.Header.Visible = !check;
					if(Chart.Header.Visible && Chart.Header.Text.Length==0)
						Chart.Header.Text = LocalizationManager.GetString("Header");
				}
				else if(text==LocalizationManager.GetString("Footer"))
				{
					Chart.Footer.Visible = !check;
					if(Chart.Footer.Visible && Chart.Footer.Text.Length==0)
						Chart.Footer.Text = LocalizationManager.GetString("Footer");
				}
				else if(text==LocalizationManager.GetString("Legend"))
				{
					Chart.Legend.Visible = !check;
				}
				else if(text==LocalizationManager.GetString("North"))
				{
					if(m_rect!=null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.North;
						// Hides the context toolbar after the element moves, since its old
						// position no longer matches.
						m_btn_visible = false;
					}
				}
				else if(text==LocalizationManager.GetString("South"))
				{
					if(m_rect!=null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.South;
						m_btn_visible = false;
					}
				}
				else if(text==LocalizationManager.GetString("West"))
				{
					if(m_rect!=null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.West;
						m_btn_visible = false;
					}
				}
				else if(text==LocalizationManager.GetString("East"))
				{
					if(m_rect!=null)
					{
						m_rect.Compass = C1.Win.DorviRoBase.CompassEnum.East;
						m_btn_visible = false;
					}
				}
			}
			// Cleared on every call, including clicks that matched no item.
			this.m_inUI = false;
		}

		#region Adornment
		/// <summary>
		/// Paints nothing while unselected, without a chart, or while dragging. The dashed outline
		/// appears only at run time outside web mode, while the mouse is inside or a UI is open.
		/// The toolbar is hidden while text is being edited, but the status bar is always drawn.
		/// </summary>
		public void PaintAdornments(PaintEventArgs pe)
		{
			if(!IsSelected || Chart==null || m_dragging)
				return;

			Graphics g = pe.Graphics;

			if(_mouseInside || m_inUI) 
				if(_designer==null && !m_isweb)
					ControlPaint.DrawBorder(g, Chart.ClientRectangle, SystemColors.ControlText, ButtonBorderStyle.Dashed);

			// Lays out the toolbar before it is rendered, so the rectangles used by the overlap
			// tests and hit tests are current.
			_toolBar.AutoPosition(g);

			//draw selection
			if(!r.IsEmpty)
			{
				C1.Win.DorviRoBase.baseChartRect crect = Selection;
				if(crect!=null)
				{
					// Refreshes the frame to the element's current rectangle so it follows layout
					// changes.
					r = crect._rect;
				}
				Pen pen = SystemPens.ControlText;
				PaintSelection(g, pen, r);
			}

			if(!m_editing_text)
			{
				if(m_isweb)
					_toolBar.Render(g, Point.Empty);
				else
					_toolBar.Render(g, Chart);
			}
			PaintStatusBar(g);
		}

		/// <summary>
		/// Sets which context buttons show for the region: header, footer and legend show all four,
		/// and the chart area hides font and compass. It then places the context toolbar, avoiding
		/// the main toolbar, and renders it.
		/// </summary>
		private void PaintSelection(Graphics g, Pen pen, Rectangle rect)
		{
			ea.Rectangle = rect;
			string selectedElementText = "";

			switch(_chartRegion)
			{
				case ChartRegionEnum.Header:
				case ChartRegionEnum.Footer:
					selectedElementText = "";
					_ctxToolBar.Buttons[0].Visible = true;
					_ctxToolBar.Buttons[1].Visible = true;
					_ctxToolBar.Buttons[2].Visible = true;
					_ctxToolBar.Buttons[3].Visible = true;
					break;
				case ChartRegionEnum.Legend:
					selectedElementText = "";
					_ctxToolBar.Buttons[0].Visible = true;
					_ctxToolBar.Buttons[1].Visible = true;
					_ctxToolBar.Buttons[2].Visible = true;
					_ctxToolBar.Buttons[3].Visible = true;
					break;
				case ChartRegionEnum.ChartArea:
					_ctxToolBar.Buttons[0].Visible = false;
					_ctxToolBar.Buttons[1].Visible = true;
					_ctxToolBar.Buttons[2].Visible = true;
					_ctxToolBar.Buttons[3].Visible = false;
					break;
			}

			ea.Paint(g, selectedElementText);
			UpdateSelection();

			if (_ctxToolBar != null && m_btn_visible && !m_editing_text)
			{
				Point p = GetCursorPosition();

				// While a menu or dialog is open, the context toolbar keeps its position instead
				// of jumping.
				if(!m_inUI)
					SetContextBarPosition(g, rect);

				// Tries the element's top-right, then bottom-left, then bottom-right corners, and
				// gives up and hides the bar if all three overlap. Example: for a 300x200 element
				// at the origin and an 80x24 bar, the tries are (220, 0), (0, 176) and (220, 176).
				if(_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
				{
					_ctxToolBar.Location = new System.Drawing.Point(
						rect.Right - _ctxToolBar.Rectangle.Width, 
						rect.Location.Y);

					if(_ctxToolBar.Rectangle.IntersectsWith(
						_toolBar.Rectangle) )
					{
						_ctxToolBar.Location = new System.Drawing.Point(
							rect.Left,
							rect.Bottom - _ctxToolBar.Rectangle.Height);

						if(_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
						{
							_ctxToolBar.Location = new System.Drawing.Point(
								rect.Right - _ctxToolBar.Rectangle.Width,
								rect.Bottom - _ctxToolBar.Rectangle.Height);
							if(_ctxToolBar.Rectangle.IntersectsWith(_toolBar.Rectangle))
								m_btn_visible = false;
						}
					}
				}

				if(m_btn_visible)
				{
					if(m_isweb)
						_ctxToolBar.Render(g, Point.Empty);
					else
						_ctxToolBar.Render(g, Chart);
				}
			}
		}

		/// <summary>
		/// Starts at the element's top-left. If the bar is taller than half the element, or the
		/// element is the legend, it moves outside, above or below, to whichever side has more
		/// room. Example: with a chart 400 high, an element from 50 to 120 and a 40-high bar (more
		/// than 35), there are 280 pixels below, so Y becomes 120.
		/// </summary>
		private void SetContextBarPosition(Graphics g, Rectangle rect)
		{
			_ctxToolBar.Location = rect.Location;
			_ctxToolBar.AutoPosition(g);
			Rectangle cr = _ctxToolBar.Rectangle;
			Size s = Chart.Size;

			if(cr.Height > rect.Height / 2  || _chartRegion == ChartRegionEnum.Legend)
			{
				int top = rect.Top;
				int bottom = s.Height - rect.Bottom;
				if(top > bottom)
					_ctxToolBar.Location = new System.Drawing.Point(cr.X, rect.Top - cr.Height);
				else
					_ctxToolBar.Location = new System.Drawing.Point(cr.X, rect.Bottom);
			}

			// If the bar runs past the chart's right edge, its right edge is aligned with the
			// element's right edge.
			if(_ctxToolBar.Location.X + cr.Width > s.Width)
				_ctxToolBar.Location = new System.Drawing.Point(rect.Right - cr.Width, _ctxToolBar.Location.Y);
		}
		#endregion

		/// <summary>
		/// Returns true while a UI is open, over the adornment or either toolbar, and for the
		/// header, footer or legend. It returns false for the chart area or no region. The stored
		/// region does not change while the cursor is over the toolbars, so the context toolbar
		/// stays bound to its element.
		/// </summary>
		public override bool GetHitTest(Point point)
		{
			if(!IsSelected || Chart==null)
			{
				StatusText = "";
				return false;
			}
			if(m_inUI)
				return true;

			Point p = GetCursorPosition();
			if(ea.Contains(p) 
				|| _toolBar.Rectangle.Contains(p)
				|| (m_btn_visible 
				&& _ctxToolBar!=null 
				&& _ctxToolBar.Rectangle.Contains(p)))
			{
				_toolTip.Text = GetToolTipText(p.X, p.Y);
				if(_toolBar.Rectangle.Contains(p))
					r = Rectangle.Empty;
				if(SetStatusText(p.X, p.Y))
					this.InvalidateNotFireChanged();
				return true;
			}

			_chartRegion = this.ChartRegionFromCoord(p.X, p.Y);

			Rectangle tr = Rectangle.Empty;
			bool force_status = false;

			switch(_chartRegion)
			{
				case ChartRegionEnum.Header:
					tr = Chart.Header.baseTitle._rect;
					force_status = true;
					break;
				case ChartRegionEnum.Footer:
					tr = Chart.Footer.baseTitle._rect;
					force_status = true;
					break;
				case ChartRegionEnum.Legend:
					tr = Chart.Legend._rect;
					force_status = true;
					break;
				case ChartRegionEnum.ChartArea:
					tr = Chart.ChartArea._rect;
					break;
				default:
					tr = Rectangle.Empty;
					break;
			}

			bool inv = false;
			// A new region restarts the timer, hides the context toolbar and stores the new
			// rectangle. Hovering within the same region does neither.
			if(tr!=r)
			{
				//start timer
				m_timer.Stop();
				m_btn_visible = false;
				m_timer.Start();
				r = tr;
				inv = true;
			}

			_toolTip.Text = GetToolTipText(p.X, p.Y);
			if(SetStatusText(p.X, p.Y))
				inv = true;
			if(inv)
				this.InvalidateNotFireChanged();
			return force_status;
		}

		/// <summary>
		/// Over the context toolbar it shows the element name. Elsewhere the text elements add a
		/// click-to-edit hint. It returns true only when the text changes, so callers repaint only
		/// then.
		/// </summary>
		private bool SetStatusText(int x, int y)
		{
			string newText = "";

			if(_ctxToolBar.Rectangle.Contains(x, y))
			{
				switch(_chartRegion)
				{
					case ChartRegionEnum.Header:
						newText = LocalizationManager.GetString("Header");
						break;
					case ChartRegionEnum.Footer:
						newText = LocalizationManager.GetString("Footer");
						break;
					case ChartRegionEnum.Legend:
						newText = LocalizationManager.GetString("Legend");
						break;
					case ChartRegionEnum.ChartArea:
						newText = LocalizationManager.GetString("ChartArea");
						break;
				}
			}
			else
			{
				switch(_chartRegion)
				{
					case ChartRegionEnum.Header:
						newText = LocalizationManager.GetString("Header") + ": " + LocalizationManager.GetString("Click to edit text");
						break;
					case ChartRegionEnum.Footer:
						newText = LocalizationManager.GetString("Footer") + ": " + LocalizationManager.GetString("Click to edit text");
						break;
					case ChartRegionEnum.Legend:
						newText = LocalizationManager.GetString("Legend") + ": " + LocalizationManager.GetString("Click to edit text");
						break;
					case ChartRegionEnum.ChartArea:
						newText = LocalizationManager.GetString("ChartArea");
						break;
				}
			}
			if(newText!=m_statusText)
			{
				m_statusText = newText;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks run in a fixed priority (header, footer, legend, chart area), and each element
		/// must also be visible. Overlapping rectangles resolve to the first match.
		/// </summary>
		private ChartRegionEnum ChartRegionFromCoord(int x, int y)
		{
			C1.Win.VeldeRix.VeldeRix c3d = this.Chart;
			if(c3d.Header.baseTitle._rect.Contains(x, y) && c3d.Header.Visible)
				return ChartRegionEnum.Header;

			if(c3d.Footer.baseTitle._rect.Contains(x, y) && c3d.Footer.Visible)
				return ChartRegionEnum.Footer;

			if(c3d.Legend._rect.Contains(x, y) && c3d.Legend.Visible)
				return ChartRegionEnum.Legend;

			if(c3d.ChartArea._rect.Contains(x, y) && c3d.ChartArea.Visible)
				return ChartRegionEnum.ChartArea;

			return ChartRegionEnum.None;
		}

		#region misc service methods
		/// <summary>
		/// Only a design surface is notified. At run time changes are not reported.
		/// </summary>
		private void NotifyChanges()
		{
			if(_designer!=null)
				_designer.NotifyChanges();
		}

		/// <summary>
		/// Maps the region to the chart element used as the selection. For None the selection stays
		/// null.
		/// </summary>
		private void UpdateSelection()
		{
			this.m_selection = null;
			switch(_chartRegion)
			{
				case ChartRegionEnum.Header:
					C1.Win.VeldeRix.VeldeRix c3d = this.Chart;
					m_selection = c3d.Header;
					break;
				case ChartRegionEnum.Footer:
					c3d = this.Chart;
					m_selection = c3d.Footer;
					break;
				case ChartRegionEnum.Legend:
					c3d = this.Chart;
					m_selection = c3d.Legend;
					break;
				case ChartRegionEnum.ChartArea:
					c3d = this.Chart;
					m_selection = c3d.ChartArea;
					break;
			}
		}

		/// <summary>
		/// The editor is placed over the element in screen coordinates with the same size and font.
		/// m_editing_text is set and a repaint requested before the modal ShowDialog, so the
		/// toolbars are not drawn under the editor.
		/// </summary>
		private void EditText(C1.Win.DorviRoBase.baseChartRect crect, Point p)
		{
			m_btn_visible = false;
			m_inUI = true;
			TextForm tf = new TextForm();
			tf.Text = crect.Text;
			tf.TextFont = crect.Style.Font;
			//set location and size for the panel, same as range rect
			m_crect = crect;
			Rectangle r = crect._rect;
			r = RectangleToScreen(r);
			tf.Location = r.Location;
			tf.Size = r.Size;
			tf.Closing += new System.ComponentModel.CancelEventHandler(this.TextForm_Closing);
			m_editing_text = true;
            this.InvalidateNotFireChanged();
			tf.ShowDialog();
		}

		/// <summary>
		/// Only the text is compared and written back, and the designer is notified only when it
		/// changed. The saved element and both UI flags are cleared either way.
		/// </summary>
		private void TextForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextForm tf = sender as TextForm;
			if(tf!=null && m_crect!=null)
			{
				//compare values and notify if changed
				bool changed = false;
				if(m_crect.Text != tf.Text)
				{
					m_crect.Text = tf.Text;
					changed = true;
				}
				m_crect = null;
				m_inUI = false;
				m_editing_text = false;
				if(changed)
					this.NotifyChanges();
			}
		}
		#endregion
	}
}
