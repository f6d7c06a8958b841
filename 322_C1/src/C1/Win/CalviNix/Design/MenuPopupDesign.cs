/*
 * A design-time form of the menu popup that lets a developer edit a menu bar's command links
 * inside the designer. The constructor takes designer services from the bar's site, subscribes to
 * selection, component-removal and active-designer events, and builds a glyph controller and a
 * main floatie toolbar. Mouse moves activate the adorner of the link under the cursor and repaint
 * its border, and clicks are passed to design helpers. Unplug pops down or closes the popup unless
 * it is already closing, and drops all three subscriptions; it runs from Dispose, when the bar is
 * removed, and on selection changes that leave the parent link unselected.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Security.Permissions;
using System.Security;

using C1.Win.CalviNix;
using C1.Win.CalviNix.Design;
using C1.Util.Licensing;
using C1.Util.Design;
using C1.Util.Design.Floaties;

namespace C1.Win.CalviNix.Design
{
	internal class MenuPopupDesign : MenuPopup, IBarDesignerHost, IFloatieHost, IServiceProvider, IInheritanceInfo, IDesignedComponentHost
	{
		/// <summary>
		/// Client-space offset that IFloatieHost.Position turns into screen coordinates, placing
		/// the floatie 26 pixels right of and 7 pixels above the popup's client origin.
		/// </summary>
		static readonly Point s_menuOffset = new Point(26, -7);

		/// <summary>
		/// The two extended styles are stripped in CreateParams; WM_ACTIVATE and WA_INACTIVE are
		/// matched in WndProc to close the popup when it loses activation.
		/// </summary>
		const int WS_EX_TOPMOST = 0x00000008;
		const int WS_EX_NOACTIVATE = 0x08000000;
		const int WM_ACTIVATE = 0x001C;
		const int WA_INACTIVE = 0;

		//----------------------------------------------------------
		#region Fields

		ISelectionService _selectionService;

		IComponentChangeService _ccs;

		IDesignerEventService _des;

		// owner control
		Control _designedControl;

		IBarInternal _bar;

		CalviNixLink _clUnderMouse;

		GlyphController _manager;

		MainFloatie _mainFloatie;

		// The popup must be neither topmost nor non-activating.
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;

				// Clears both bits from whatever the base popup asks for, so this window can be
				// activated and later receive the WM_ACTIVATE with WA_INACTIVE that WndProc closes
				// on.
				cp.ExStyle &= ~(WS_EX_NOACTIVATE | WS_EX_TOPMOST);
				return cp;
			}
		}

		#endregion

		//----------------------------------------------------------
		#region Constructor

		public MenuPopupDesign(BarAddIn barAddIn, CalviNixLink cl, Point pscreen) : base(barAddIn, cl, pscreen)
		{
			// Every service lookup below goes through this bar's Site, so the bar is expected to
			// be sited when the popup is built.
			_bar = _barAddIn.Bar;
			
			IDesignerHost dh = _bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (dh != null)
			{
				_designedControl = dh.RootComponent as Control;
				if (_designedControl != null)
				{
					// MasterForm becomes the form holding the root component, which can be null if
					// the root control is not on a form; the popup's Owner follows it.
					_barAddIn.Bar.MasterForm = _designedControl.FindForm();
					// ensure we have same owner form to prevent Windows from hiding out window behind IDE shell
					this.Owner = _barAddIn.Bar.MasterForm;

					if (this.Owner == null)
					{
						// Just in case it needs another solution, we'll topmost it.
						this.TopMost = true;
					}
				}
			}

			// Each of the three subscriptions made here is removed in Unplug; until then the
			// services hold a reference to this popup through the handlers.
			_selectionService = _bar.Site.GetService(typeof(ISelectionService)) as ISelectionService;
			if (_selectionService != null)
			{
				_selectionService.SelectionChanged += new EventHandler (OnSelectionChanged);
			}

			_ccs = _bar.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (_ccs != null)
			{
				_ccs.ComponentRemoving += new ComponentEventHandler (OnComponentRemoving);
			}
			
			_des = _bar.Site.GetService(typeof(IDesignerEventService)) as IDesignerEventService;
			if (_des != null)
			{
				_des.ActiveDesignerChanged += new ActiveDesignerEventHandler(OnActiveDesignerChanged);
			}

			// Runs last because RefreshGlyphList enumerates _bar.CommandLinks and the floatie
			// buttons act on _bar.
			InitializeFloatieSupport();
		}

		#endregion

		//----------------------------------------------------------
		#region Destructor

		/// <summary>
		/// Dispose
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			// Unplug runs on both the disposing and the finalizer path, before the floatie and
			// glyph controller are released.
			Unplug();
			InplaceEditForm.CloseCurrent();
			if (disposing)
			{
				if (_mainFloatie != null)
				{
					_mainFloatie.Dispose();
					_mainFloatie = null;
				}
				if (_manager != null)
				{
					// Removing with new delegate instances works because delegates compare equal
					// when their target and method match.
					_manager.ToolWindowShowing -= new EventHandler(this._manager_BeforeShowForm);
					_manager.ToolWindowClosed -= new EventHandler(this._manager_AfterHideForm);
					_manager.Dispose();
					_manager = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion
		//----------------------------------------------------------
		#region IServiceProvider implementation
		object IServiceProvider.GetService(Type serviceType)
		{
			// Forwards every request to the bar's site, so glyphs and floaties that use this popup
			// as their provider see the same designer services as the bar.
			return _bar.Site.GetService(serviceType);
		}

		#endregion
		//----------------------------------------------------------
		#region IFloatieHost implementation
		// Called when the floatie is showing.
		Control IFloatieHost.Control
		{
			get { return this; }
		}

		Control IDesignedComponentHost.LogicalParent
		{
			get
			{
				// A toolbar or main menu at the top of the bar chain is the logical parent; any
				// other top bar falls back to the designed root control.
				IBarInternal ibi = _bar.TopBar;
				if (ibi is C1ToolBar || ibi is C1MainMenu)
				{
					return ibi as Control;
				}
				return _designedControl;
			}
		}

		IComponent IDesignedComponentHost.DesignedComponent
		{
			get
			{
				return _bar as IComponent;
			}
		}

		bool IFloatieHost.ControlSelected
		{
			get
			{
				// The floatie counts as selected whenever the UI is enabled, since AllowHitTest
				// ignores its glyph argument.
				return ((IBarDesignerHost)this).AllowHitTest(null);
			}
		}

		// Return the form that holds the floatie.
		Form IFloatieHost.OwnerForm
		{
			get
			{
				return this;
			}
		}

		IDesignerEventService IFloatieHost.DesignerEventService
		{
			get { return _des; }
		}

		//Determines whether the mouse is inside the floatie.
		bool IFloatieHost.InsideOwner
		{
			get
			{
				// MousePosition is in screen coordinates, so it is converted to client space
				// before the hit test.
				return this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition));
			}
		}

		// The point to place the floatie on the screen.
		Point IFloatieHost.Position
		{
			get
			{
				return this.PointToScreen(s_menuOffset);
			}
		}

		double IFloatieHost.Opacity
		{
			get
			{
				return 1.0;
			}
		}

		void IFloatieHost.OnFloatieShowing()
		{
		}

		void IFloatieHost.OnFloatieHidden()
		{
		}

		#endregion
		//-------------------------------------------------------
		#region IBarDesignerHost implementation
		ComponentDesigner IBarDesignerHost.Designer
		{
			get { return _bar.BarDesigner as CalviNixMenuDesigner; }
		}

		IServiceProvider IBarDesignerHost.Provider
		{
			get { return this; }
		}
		BehaviorService IBarDesignerHost.BehaviorService
		{
			get { return (BehaviorService)_bar.Site.GetService(typeof(BehaviorService)); }
		}

		ISelectionService IBarDesignerHost.SelectionService
		{
			get { return _selectionService; }
		}
		bool IBarDesignerHost.EnableUI
		{
			get
			{
				// UI is enabled only when the top bar's designer, if the top bar is a toolbar or
				// main menu whose designer is an IBarDesignerHost, also enables it, and this bar
				// has a designer that is not inherited read-only. An inherited read-only bar thus
				// returns false, which turns off hit testing and the hover border in OnPaint.
				bool enable = true;
				IBarInternal tb = _bar.TopBar;
				if (tb is C1ToolBar || tb is C1MainMenu)
				{
					IBarDesigner tbd = DesignHelper.GetBarDesigner(tb);
					if (tbd != null && tbd is IBarDesignerHost)
					{
						enable = ((IBarDesignerHost)tbd).EnableUI;
					}
				}
				return enable &&
					_bar.BarDesigner != null && 
					_bar.BarDesigner.InheritanceAttribute != 
					InheritanceAttribute.InheritedReadOnly;
			}
		}
		bool IBarDesignerHost.AllowHitTest(GlyphBase glyph)
		{
			if (!((IBarDesignerHost)this).EnableUI)
				return false;
			return true;
		}

		#endregion

		//-------------------------------------------------------
		#region IInheritanceInfo implementation

		InheritanceAttribute	IInheritanceInfo.InheritanceAttribute
		{
			get
			{
				return _bar.BarDesigner.InheritanceAttribute;
			}
		}

		#endregion

		//-------------------------------------------------------
		#region Main Floatie public methods and properties

		/// <summary>
		/// Help floatie.
		/// </summary>
		internal MainFloatie MainFloatie
		{
			get { return _mainFloatie; }
		}
		#endregion
		//----------------------------------------------------------
		#region Protected methods

		/// <summary>
		/// Override to hide the mini-toolbar.
		/// </summary>
		protected override void	OnInternalShow()
		{
			base.OnInternalShow ();
			
			// Hides the root designer's popup floatie while this popup shows, then rebuilds the
			// glyphs from the current command links.
			RootBarDesigner rbd = DesignHelper.GetRootBarDesigner(_bar.TopBar);
			if (rbd != null)
			{
				rbd.HidePopupFloatie();
			}

			RefreshGlyphList();
		}

		void RefreshGlyphList()
		{
			if (_manager == null) return;
			// The list is cleared and rebuilt: one CommandLinkAdorner per non-service link, where
			// FindCommandLinkGlyph skips a link already added in this pass, followed by one
			// TextGlyph appended last.
			_manager.Glyphs.Clear();
			foreach (CalviNixLink cl in _bar.CommandLinks)
			{
				if (!cl.IsServiceLink)
				{
					if (_manager.FindCommandLinkGlyph(cl) == null)
						_manager.Glyphs.Add(new CommandLinkAdorner(cl, this, _manager));
				}
			}
			_manager.Glyphs.Add(new TextGlyph(this, _manager));
			_manager.RefreshGlyphs();
		}

		void	InitializeFloatieSupport()
		{
			// Menu Glyph Manager
			_manager = new GlyphController(this);
			_manager.ToolWindowShowing += new EventHandler( this._manager_BeforeShowForm );
			_manager.ToolWindowClosed += new EventHandler( this._manager_AfterHideForm );
			RefreshGlyphList();
			CreateMainFloatie();
		}

		/// <summary>
		/// While a tool window from the glyph controller is open, floatie help is off and the bar
		/// designer's refresh is suppressed; the closing handler below restores both and refreshes
		/// the glyphs.
		/// </summary>
		void _manager_BeforeShowForm(object sender, System.EventArgs e)
		{
			if (_mainFloatie != null)
				_mainFloatie.ShowHelp = false;
			_bar.BarDesigner.SuppressRefresh = true;
		}
		void _manager_AfterHideForm(object sender, System.EventArgs e)
		{
			if (_mainFloatie != null)
				_mainFloatie.ShowHelp = true;
			_bar.BarDesigner.SuppressRefresh = false;
			_manager.RefreshGlyphs();
		}
		void	CreateMainFloatie()
		{
			// Five buttons in this order: append link, edit links collection, command properties,
			// menu appearance and side caption. The first two hide the floatie and act at once;
			// the other three open drop-down forms anchored on the clicked button.
			_mainFloatie = new MainFloatie(this);
			ToolStripButton btnAddItem = new ToolStripButton();
			btnAddItem.Image = ImageStore.NewLink;
			btnAddItem.Click += new EventHandler(OnBtnAddItemClick);
			btnAddItem.ToolTipText = Localization.DesignStrings.AddCmdLinkTip;
			_mainFloatie.Items.Add(btnAddItem);

			ToolStripButton btnEditLinks = new ToolStripButton();
			btnEditLinks.Image = ImageStore.EditLinks;
			btnEditLinks.Click += new EventHandler(OnBtnEditLinksClick);
			btnEditLinks.ToolTipText = Localization.DesignStrings.AddCmdLinksTip;
			_mainFloatie.Items.Add(btnEditLinks);

			ToolStripButton btnEditProps = new ToolStripButton();
			btnEditProps.Image = ImageStore.MenuProps;
			btnEditProps.Click += new EventHandler(OnEditCommandPropsClick);
			btnEditProps.ToolTipText = Localization.DesignStrings.EditCmdPropsTip;
			_mainFloatie.Items.Add(btnEditProps);

			ToolStripButton btnEditAppearance = new ToolStripButton();
			btnEditAppearance.Image = ImageStore.MenuAppearance;
			btnEditAppearance.Click += new EventHandler(OnEditMenuAppearanceClick);
			btnEditAppearance.ToolTipText = Localization.DesignStrings.EditMenuAppearanceTip;
			_mainFloatie.Items.Add(btnEditAppearance);

			ToolStripButton btnSideCaptionProps = new ToolStripButton();
			btnSideCaptionProps.Image = ImageStore.MenuSideBarProps;
			btnSideCaptionProps.Click += new EventHandler(OnSideCaptionPropsClick);
			btnSideCaptionProps.ToolTipText = Localization.DesignStrings.EditMenuSideCaptionTip;
			_mainFloatie.Items.Add(btnSideCaptionProps);
		}

		void OnBtnAddItemClick(object sender, System.EventArgs e)
		{
			_mainFloatie.Hide();

			// Hides the floatie, then appends a new command link to the bar through the design
			// helper.
			DesignHelper.InsertCommandLink(_bar, null, true, null, null, null, Localization.DesignStrings.DsgnVerbAppend, null);
		}
		void OnBtnEditLinksClick(object sender, System.EventArgs e)
		{
			_mainFloatie.Hide();
			// Opens the property editor for the bar's CommandLinks collection.
			DesignHelper.EditPropertyValue(_bar.BarDesigner as ComponentDesigner, _bar, "CommandLinks");
		}

		void OnEditCommandPropsClick(object sender, System.EventArgs e)
		{
			_manager.ShowFloatieDropDown(null, _mainFloatie, sender as ToolStripItem, new CommandPropsForm(_bar));
		}

		void OnEditMenuAppearanceClick(object sender, System.EventArgs e)
		{
			_manager.ShowFloatieDropDown(null, _mainFloatie, sender as ToolStripItem, new CommandMenuAppearanceForm(_bar));
		}

		void OnSideCaptionPropsClick(object sender, System.EventArgs e)
		{
			_manager.ShowFloatieDropDown(null, _mainFloatie, sender as ToolStripItem, new SideCaptionPropsForm(_bar));
		}

		void	Unplug()
		{
			// The IsClosing check keeps a popup that is already closing from being popped down
			// again. If the bar is on the current stack, its children and the bar itself are
			// popped down; otherwise only this window is closed.
			if (!IsClosing)
			{
				if (CalviNixStack.CurrentStack.Contains(_barAddIn.Bar))
				{
					_barAddIn.PopDownAllChildren();
					_barAddIn.Bar.PopDown(false);
				}
				else
				{
					Close();
				}
			}
			if (_selectionService != null)
			{
				_selectionService.SelectionChanged  -= new EventHandler (OnSelectionChanged);
			}
			// Nulling each service after unsubscribing makes a later Unplug call, such as from
			// Dispose after OnComponentRemoving, skip the removals.
			_selectionService = null;
			if (_ccs != null)
			{
				_ccs.ComponentRemoving -= new ComponentEventHandler(this.OnComponentRemoving);
			}
			_ccs = null;
			
			if (_des != null)
			{
				_des.ActiveDesignerChanged -= new ActiveDesignerEventHandler(OnActiveDesignerChanged);
			}
			_des = null;
		}

		protected override bool DrawShadow
		{
			get { return false; }
		}
		
		protected override bool ShowTab
		{
			get { return false; }
		}

		void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			// Only removal of the bar this popup shows unplugs it; other components are ignored.
			if (e.Component == _barAddIn.Bar)
			{
				Unplug();
			}
		}

		void	OnSelectionChanged (object sender, EventArgs e)
		{
			// It's OK if the bar has 'primary selection'.
			IBarDesigner dsgn = _barAddIn.Bar.BarDesigner;
			if (dsgn != null && dsgn.BarHasPrimarySelection)
				return;

			// When the designer is showing flat glyphs, we must not
			// remove this child on selection changed, because our parent cl
			// stays selected whenever it's showing children.  So we should check
			// here if our parent is the selected object, and not close if it is.
			// If our parent was closed while its child is visible, the child should
			// close.
			if (_selectionService != null)
			{
				// Selecting the parent link or its command keeps this popup open and clears
				// CurrentCL; any other primary selection falls through to Unplug.
				if (_selectionService.PrimarySelection == _parentCommandLink ||
					_selectionService.PrimarySelection == _parentCommandLink.Command)
				{
					_barAddIn.CurrentCL = null;
					return;
				}
			}
			Unplug();
		}

		void	OnActiveDesignerChanged (object sender, ActiveDesignerEventArgs e)
		{
			// Switching to another designer pops down every bar, including this popup.
			BarAddIn.PopDownAll(false);
		}

		/// <summary>
		/// Left empty so deactivation does not reach the base handler; closing on loss of
		/// activation is done in WndProc instead.
		/// </summary>
		protected override void	OnDeactivate (EventArgs e)
		{
		}

		protected override void OnKeyDown (KeyEventArgs e)
		{
			// Marks the key unhandled so it continues on to other handlers.
			e.Handled = false;
		}

		protected override void OnMouseEnter (EventArgs e)
		{
			// We don't want to send this to the base.
		}

		protected override void OnMouseMove (MouseEventArgs e)
		{
			// When the link under the mouse changes, the old link's glyph is refreshed and the new
			// one's activated, and both links' inflated bounds are invalidated. Moving from link A
			// to link B repaints A without a border and B with one.
			CalviNixLink cl = _barAddIn.CommandLinkAtPoint(e.X, e.Y);
			if (cl != _clUnderMouse)
			{
				CommandLinkAdorner gl;
				if (_clUnderMouse != null)
				{
					gl = _manager.FindCommandLinkGlyph(_clUnderMouse);
					if (gl != null)
						gl.Refresh();
				}
				gl = _manager.FindCommandLinkGlyph(cl);
				if (gl != null)
					gl.Activate();

				if (_clUnderMouse != null)
				{
					this.Invalidate( GraphicsHelpers.GetInflatedRect(_clUnderMouse.Bounds));
				}
				_clUnderMouse = cl;
				if (_clUnderMouse != null)
				{
					this.Invalidate( GraphicsHelpers.GetInflatedRect(_clUnderMouse.Bounds));
				}
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if (((IBarDesignerHost)this).EnableUI&&
				_clUnderMouse != null)
			{
				// The border and sizing handles are drawn around the hovered link only while the
				// UI is enabled.
				GraphicsHelpers.DrawBorder(e.Graphics, _clUnderMouse.Bounds);
				GraphicsHelpers.DrawSizingHandles(e.Graphics, _clUnderMouse.Bounds, false, Rectangle.Empty);
			}
		}

		protected override void OnMouseHover(EventArgs e)
		{
			// We don't want to send this to the base.
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Mouse-downs reach the design helper only while the bar is sited.
			if (_barAddIn.Bar.Site != null)
				DesignHelper.HandleBarMouseDown(_barAddIn.Bar, e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// We don't want to send this to the base.
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_barAddIn.Bar.Site == null)
			{
				return;
			}

			if (e.Button == MouseButtons.Right)
			{
				// The click point is converted to screen coordinates, where the bar's context menu
				// is shown.
				Point clientPt = this.PointToScreen(new Point(e.X, e.Y));
				DesignHelper.ShowBarContextMenu(_barAddIn.Bar, clientPt);
			}
		}

		protected override void OnMouseLeave (EventArgs e)
		{
			// We don't want to send this to the base.
		}

		protected override void WndProc (ref Message m)
		{
			switch (m.Msg)
			{
				case WM_ACTIVATE:
					// Deactivation closes the popup, and the message is still passed to the base
					// handler afterwards.
					if ((int)m.WParam == WA_INACTIVE)
					{
						// Got deactivated.  Close.
						this.Close();
					}
					// Send to base
					base.WndProc (ref m);
					break;
				default:
					// Send to base
					base.WndProc (ref m);
					break;
			}
		}

		#endregion
		//-------------------------------------------------------------
	}
}
