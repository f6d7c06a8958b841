/*
 * A menu bar control that is always docked to the top and hands its layout, painting, mouse
 * handling and drop-down popups to a MainMenuAddIn. The control itself holds the command link
 * collections, a visual-style descriptor and the form it is attached to. Whenever that attachment
 * is worked out again (parent change, InitLayout, or a MasterForm that is missing or disposed),
 * RestoreForm unhooks the old form before ConnectForm hooks Resize and Layout on the new one, so
 * the handlers are never attached twice. Giving the control explicit colors or a background image
 * moves VisualStyle to Custom. Setting any style other than System clears theme state and custom
 * appearance, then rebuilds the style descriptor. ThemeChanged applies theme values to the bar and
 * passes the theme on to its child menus.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using C1.Win.CalviNix.Design;
using C1.Win.C1SuperTooltip;
using C1.Win.CalviNix.Localization;
using System.Drawing.Drawing2D;
using ThemeSupport = C1.Win.C1Themes.Shared.IC1ThemeControl;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Represents the main menu of a form.
	/// </summary>
	[DesignerCategory("Form")]
	[C1Description("C1MainMenu", "Creates main menu of a form.")]
	[ToolboxBitmap(typeof(C1MainMenu), "C1MainMenu.png")]
	[ToolboxItem(true)]
	[Designer(typeof(C1MainMenuDesigner))]
	[LicenseProvider()]
	public class C1MainMenu : Control, IBarInternal, ICalviNixBar, IC1StyledControl, ISupportSuperTooltip, ThemeSupport, ILicenseInfo
	{
	   	#region Internal
		/// <summary>
		/// Checks the license for this type first, then runs the shared initialization.
		/// </summary>
		public C1MainMenu()
		{
			LicenseGuard.ValidateLicense(typeof(C1MainMenu), this);
			Init();
		}

		/// <summary>
		/// Runs the same initialization without the license check. The designTime argument is never
		/// read.
		/// </summary>
		internal C1MainMenu(bool designTime)
		{
			Init();
		}

		/// <summary>
		/// The add-in and the link collections are created before the style descriptor.
		/// RecreateStyleDescriptor clears the used flag on the command links, so those collections
		/// must already exist.
		/// </summary>
		private void Init()
		{
			DoubleBuffered = true;
			_barAddIn = new MainMenuAddIn(this);
			_visibleLinks = new C1VisibleLinks(this);
			_commandLinks = new CalviNixLinks(this);
			_ambientVisualStyleMonitor = new ControlAmbientBinding(this, "VisualStyle");
			((IC1StyledControl)this).RecreateStyleDescriptor();
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// Writes base.Dock directly, because the public Dock property is hidden by a version
			// that ignores writes.
			base.Dock = DockStyle.Top;
			//reset default values
			base.TabStop = false;
		}

		private CalviNixHolder _commandHolder = null;
		private C1VisibleLinks _visibleLinks = null;
		private CalviNixLinks _commandLinks = null;
		private VisualStyleDescriptor _styleDescriptor = null;
		private ControlAmbientBinding _ambientVisualStyleMonitor;
		private MainMenuAddIn _barAddIn = null;
		/// <summary>
		/// The control whose Resize and Layout events are hooked. It is the form found by FindForm,
		/// or the master parent when there is no form. It is null while the menu is detached.
		/// </summary>
		private Control _form = null;
		/// <summary>
		/// Becomes true once a non-null Font is assigned. While it is false, Font reports the
		/// system menu font instead of the inherited one.
		/// </summary>
		private bool _ownFont = false;
		private MdiSysMenuManager _mdi = null;
		private bool _backImageInImageBar = false;
		private bool _hideFirstDelimiter = false;
		/// <summary>
		/// Null means the value is inherited from the command holder's ShowMenuTooltips. True or
		/// false is an explicit setting that gets serialized.
		/// </summary>
		private bool? _showToolTips = null;
		
		/// <summary>
		/// An instance set on this menu. When it is null, SuperTooltip falls back to the command
		/// holder's tooltip.
		/// </summary>
		private C1SuperTooltipBase _superTooltip = null;
		
		/// <summary>
		/// Backing delegates for the public events. The custom add/remove accessors below fill
		/// them, and the On... methods and IBarInternal hooks invoke them only when they are
		/// non-null.
		/// </summary>
		private EventHandler _wrapChangedEvent = null;
		private EventHandler _showToolTipsChangedEvent = null;
		private EventHandler _canMergeChangedEvent = null;
		private EventHandler _backHiColorChangedEvent = null;
		private EventHandler _foreHiColorChangedEvent = null;
		private CommandLinkEventHandler _currentLinkChangedEvent = null;
		private MeasureLinkEventHandler _measureLinkEvent = null;
		private DrawLinkEventHandler _drawLinkEvent = null;
		private DrawBarEventHandler _drawBarEvent = null;
		private LayoutLinkEventHandler _layoutLinkEvent = null;
		private EventHandler _visualStyleChangedEvent = null;
		/// <summary>
		/// True only after ThemeChanged has applied a theme whose VisualStyle entry is System.
		/// While it is true, VisualStyle and VisualStyleBase are not serialized.
		/// </summary>
		private bool _useThemes = false;
		private ThemeReader _themeProxy = null;
		/// <summary>
		/// The font most recently taken from a theme. It is reset later only if Font still equals
		/// it, so a font the user chose afterwards survives.
		/// </summary>
		private Font _themedFont = null;
		/// <summary>
		/// Padding most recently pushed onto command links by a theme. When the theme changes, only
		/// links whose padding still equals this value are updated.
		/// </summary>
		private Padding _itemsPadding = Padding.Empty;
		
		private VisualStyle _visualStyle = VisualStyle.System;
		private Color _foreHiColor = Color.Empty;
		private Color _backHiColor = Color.Empty;
		private IntPtr _handle = IntPtr.Zero;
		private bool _filterAccessKeys = true;

		/// <summary>
		/// The style descriptor and the ambient monitor are released only when disposing is true.
		/// Unhooking the form and closing popups happen on both paths.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_ambientVisualStyleMonitor != null)
				{
					_ambientVisualStyleMonitor.Dispose();
					_ambientVisualStyleMonitor = null;
				}
				if (_styleDescriptor != null)
				{
					_styleDescriptor.Dispose();
				}
				_styleDescriptor = null;
			}
			RestoreForm();
			// When this menu is on the current popup stack, every open drop-down is closed so none
			// outlives the menu.
			if (CalviNixStack.CurrentStack.Contains(this))
			{
				BarAddIn.PopDownAll(false);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds handlers without checking for existing ones. Every caller runs RestoreForm first,
		/// which keeps each handler attached once.
		/// </summary>
		private void ConnectForm()
		{
			_form.Resize += new EventHandler(this.OnResize);
			_form.Layout += new LayoutEventHandler(this.OnLayout);
		}

		/// <summary>
		/// Removing a new delegate instance works because delegate equality compares the target and
		/// the method, not the instance.
		/// </summary>
		private void RestoreForm()
		{
			if (_form != null)
			{
				_form.Resize -= new EventHandler(this.OnResize);
				_form.Layout -= new LayoutEventHandler(this.OnLayout);
			}
			_form = null;
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new MenuBarAccessible(this);
		}

		[Browsable(false), DefaultValue(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool FilterAccessKeys
		{
			get
			{
				return _filterAccessKeys;
			}
			set
			{
				_filterAccessKeys = value;
			}
		}

		C1VisibleLinks IBarInternal.VisibleLinks
		{
			get
			{
				return _visibleLinks;
			}
		}
		/// <summary>
		/// Links that did not fit on the bar; the add-in holds them for the overflow menu.
		/// </summary>
		C1VisibleLinks IBarInternal.MoreLinks
		{
			get
			{
				return _barAddIn.MoreMenuLinks;
			}
		}
		void IBarInternal.ClearExtension()
		{
			_barAddIn.ResetLinks();
		}
		Control IC1StyledControl.Control
		{
			get 
			{
				return this;
			}
		}
		bool ICalviNixBar.BarLikeMenu
		{
			get
			{
				return false;              
			}
		}
		CalviNixHolder IBarInternal.CommandHolder
		{
			get
			{
				return _commandHolder;
			}
		}

		#region IC1StyledControl Members

		/// <summary>
		/// Font and the color members pass the control's own values to the style system. BackColor
		/// goes through the hiding property, which falls back to descriptor defaults. ForeColor
		/// reads the base value directly.
		/// </summary>
		Font IC1StyledControl.Font
		{
			get { return this.Font; }
		}
		Color IC1StyledControl.ForeColor
		{
			get { return base.ForeColor; }
		}
		Color IC1StyledControl.BackColor
		{
			get { return this.BackColor; }
		}
		Color IC1StyledControl.BackHiColor
		{
			get { return this.BackHiColor; }
		}
		Color IC1StyledControl.ForeHiColor
		{
			get { return this.ForeHiColor; }
		}
		#endregion

		/// <summary>
		/// The last style other than System that was assigned to VisualStyle. ICalviNixBar.Renderer
		/// chooses the command bar renderer from this value.
		/// </summary>
		private VisualStyle _visualStyleBase = VisualStyle.System;

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public VisualStyle VisualStyleBase
		{
			get { return _visualStyleBase; }
			set { _visualStyleBase = value; }
		}
		#endregion

		#region IBarInternal Members
		ISite IBarInternal.Site
		{
			get
			{
				return this.Site;
			}
		}
		/// <summary>
		/// Outside design mode this does nothing until a command holder is assigned. In the
		/// designer it lays out and repaints even without a holder.
		/// </summary>
		void IBarInternal.Refresh()
		{
			if (CommandHolder == null && !DesignMode)
			{
				return;
			}
			try
			{
				_barAddIn.OnLayout();
				Invalidate();
			}
			catch
			{
          
			}
		}
		void IBarInternal.Invalidate()
		{
			this.Invalidate();
		}
		void IBarInternal.Invalidate(Rectangle rc)
		{
			Invalidate(rc);
		}

		/// <summary>
		/// PopUp and PopDown only forward to the add-in.
		/// </summary>
		void IBarInternal.PopUp(IBarInternal sender, CalviNixLink link)
		{
			if (_barAddIn != null)
			{
				_barAddIn.OnPopUp(sender, link);
			}
		}

		void IBarInternal.PopDown(bool animate)
		{
			if (_barAddIn != null)
			{
				_barAddIn.OnPopDown(animate);
			}
		}

		/// <summary>
		/// Works out the form again when none is tracked or the tracked one is disposed. Returns
		/// null when the tracked control is not a Form, for example a master parent from
		/// MiscHelper. In that case the value is not worked out again, because _form is neither
		/// null nor disposed.
		/// </summary>
		Form IBarInternal.MasterForm
		{
			get
			{
				if (_form == null || _form.IsDisposed)
				{
					RestoreForm();
					_form = this.FindForm();
					if (_form != null)
					{
                        ConnectForm();
					}
				}
				return _form as Form;
			}
			// Rewires only when the value changes, so assigning the current form leaves the
			// handlers alone.
			set
			{
				if (_form != value)
				{
                    RestoreForm();
					_form = value;
					if (_form != null)
					{
                        ConnectForm();
					}
				}          
			}
		}
		/// <summary>
		/// Returns the tracked control as it is, Form or not, without trying to resolve it again.
		/// </summary>
		Control IBarInternal.MasterParent
		{
			get
			{
				return _form;
			}
		}

		/// <summary>
		/// The holder is set first, which rebuilds the style descriptor, and then the master form
		/// is wired.
		/// </summary>
		void IBarInternal.SetHolderAndMasterForm(CalviNixHolder holder, Form masterForm)
		{
			CommandHolder = holder;
			((IBarInternal)this).MasterForm = masterForm;
		}
		Form IBarInternal.MenuForm
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Starts at Parent, not at this control, and returns the nearest IContainerControl
		/// ancestor, or null. For example, a menu on a UserControl hosted in a Form returns the
		/// UserControl.
		/// </summary>
		IContainerControl IBarInternal.ActivationMaster
		{
			get
			{
				Control parent = this.Parent;
				while (parent != null)
				{
					if (parent is IContainerControl)
					{
						return parent as IContainerControl;
					}
					parent = parent.Parent;
				}
				return null;
			}
		}
		bool IBarInternal.ContainsScreenPoint(Point pt)
		{
			return ClientRectangle.Contains(PointToClient(pt));
		}
		/// <summary>
		/// Reports whether the screen point is inside the bar. ctrl is the first child in Controls
		/// order whose own client area contains the point, and stays null when none does or the
		/// point is outside the bar.
		/// </summary>
		bool IBarInternal.ContainsScreenPoint(Point screenPoint, out Control ctrl)
		{
			bool bRet = this.ClientRectangle.Contains(this.PointToClient(screenPoint));
			ctrl = null;
			if (bRet)
			{
				foreach (Control contr in this.Controls)					
				{
					if (contr.ClientRectangle.Contains(contr.PointToClient(screenPoint)))
					{
						ctrl = contr;
						break;
					}
				}
			}	
			return bRet;
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get
			{
				return _styleDescriptor;
			}
		}
		void IC1StyledControl.StyleDescriptorChanged()
		{
			this.Invalidate();
		}
		/// <summary>
		/// Uses the same rule as serialization, so it is false while themed or while an ambient
		/// style is in effect.
		/// </summary>
		bool IC1StyledControl.VisualStyleOwn 
		{
			get { return this.ShouldSerializeVisualStyle(); }
		}
		BarAddIn IBarInternal.BarAddIn
		{
			get
			{
				return _barAddIn;
			}
		}
		/// <summary>
		/// A main menu is always a top-level bar: it has no parent bar and no parent link, and
		/// TopBar is the menu itself.
		/// </summary>
		IBarInternal IBarInternal.ParentBar
		{
			get
			{
				return null;
			}
		}
		IBarInternal IBarInternal.TopBar
		{
			get
			{
				return this;
			}
		}
		CalviNixLink IBarInternal.ParentLink
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// Asks the command of each non-null link to refresh its state, for example enabled or
		/// checked, before display.
		/// </summary>
		void IBarInternal.QueryCommandsStatus()
		{
			foreach (CalviNixLink link in CommandLinks)
			{
				if (link != null)
				{
					link.Command.StateQuery();
				}
			}
		}
		bool IBarInternal.DesignMode
		{
			get
			{
				return DesignMode;
			}
		}
		/// <summary>
		/// The setter calls Control.Refresh so the bar repaints at once in or out of customize
		/// mode. Drag and drop is allowed exactly while customize mode is on.
		/// </summary>
		bool IBarInternal.CustomizeMode
		{
			get
			{
				return _barAddIn.CustMode; 
			}
			set
			{
				_barAddIn.CustMode = value;
				Refresh();
			}
		}
		bool IBarInternal.AllowDragDrop
		{
			get
			{
				return _barAddIn.CustMode;
			}
		}
		/// <summary>
		/// Null when no designer helper is registered, which is the usual runtime case.
		/// </summary>
		C1.Win.CalviNix.Design.IBarDesigner IBarInternal.BarDesigner
		{
			get
			{
				if (CalviNix.BarDesignerHelper != null)
				{
					return CalviNix.BarDesignerHelper.GetBarDesigner(this);
				}
				return null;
			}
		}
		/// <summary>
		/// The owner-draw hooks only pass the call to subscribers. With no subscriber nothing
		/// happens here.
		/// </summary>
		void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
		{
			if (_measureLinkEvent != null)
			{
				_measureLinkEvent(sender, e);
			}
		}
		void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
		{
			if (_drawLinkEvent != null)
			{
				_drawLinkEvent(sender, e);
			}
		}
		void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
		{
			if (_drawBarEvent != null)
			{
				_drawBarEvent(sender, e);
			}
		}

		void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			if (_layoutLinkEvent != null)
			{
				_layoutLinkEvent(sender, e);
			}
		}
		/// <summary>
		/// Always false for the main menu; writes are ignored.
		/// </summary>
		bool IBarInternal.HideNonRecentLinks
		{
			get
			{
				return false;
			}
			set
			{
			}
		}
		#endregion
		
		#region IC1StyledControl Members

		/// <summary>
		/// Clears the used flag on every command link, as the Font setter also does before
		/// relayout. It then replaces the descriptor with one built from the control's current
		/// state.
		/// </summary>
		void IC1StyledControl.RecreateStyleDescriptor()
		{
			((IBarInternal)this).CommandLinks.SetAllUsed(false);
			if (_styleDescriptor != null)
			{
				_styleDescriptor.Dispose();
			}
			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);          
			_styleDescriptor.Reset();
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			_ambientVisualStyleMonitor.UpdateAmbientRoot();
		}
		#endregion

		#region ICalviNixBar Members
		bool ICalviNixBar.Horizontal
		{
			get
			{
				return _barAddIn.Horizontal;
			}
		}
		bool ICalviNixBar.BarIsParked
		{
			get
			{
				return _barAddIn.BarIsParked;
			}
		}
		int ICalviNixBar.DefaultItemSize
		{
			get
			{
				return _barAddIn.ItemSize;
			}
		}
		/// <summary>
		/// Uses VisualStyleBase, not VisualStyle, so switching back to System keeps the renderer of
		/// the last explicit style.
		/// </summary>
		CommandBarRenderer ICalviNixBar.Renderer
		{
			get
			{
				return VisualStyleRenderer.GetCommandBarRenderer(_visualStyleBase);
			}
		}
		StringFormat ICalviNixBar.TextFormat
		{
			get
			{
				return _barAddIn.TextFormat;
			}
		}
		/// <summary>
		/// Only RightToLeft.No selects the left-to-right shortcut format. Both Yes and Inherit take
		/// the mirrored one, for example an inherited setting on a right-to-left form.
		/// </summary>
		StringFormat ICalviNixBar.ShortcutFormat
		{
			get
			{
				return this.RightToLeft == RightToLeft.No ? BarAddIn.s_menuShortcutFormat : BarAddIn.s_menuShortcutFormatR;
			}
		}

        int ICalviNixBar.PaddingH
		{
			get
			{
				return _barAddIn.PaddingH;
			}
		}
		int ICalviNixBar.PaddingV
		{
			get
			{
				return _barAddIn.PaddingV;
			}
		}
		#endregion

		/// <summary>
		/// Raised with this menu as sender, whichever bar reported the change.
		/// </summary>
		void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
		{
			if (_currentLinkChangedEvent != null)
			{
				_currentLinkChangedEvent(this, e);
			}
		}
		
		#region Properties		
		/// <summary>
		/// Gets or sets the value indicating whether to show tooltip texts when
		/// mouse cursor is over menu item.
		/// </summary>
		[C1Description("C1MainMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item."), C1Category("Behavior")]
		public bool ShowToolTips
		{
			// An explicit value wins. Otherwise the holder's setting is used, and with no holder
			// the result is false.
			get 
			{
				if (_showToolTips != null)
					return (bool)_showToolTips;
				
				return (_commandHolder == null ? false : _commandHolder.ShowMenuTooltips); 
			}
			set 
			{
				// Compares against the stored nullable, not the effective value. If the holder
				// shows tooltips and nothing is stored, setting true still stores it, raises
				// ShowToolTipsChanged and makes the value serialized.
				if ((bool?)_showToolTips != value)
				{
					_showToolTips = value;
					OnShowToolTipsChanged(EventArgs.Empty);

					// Turning tooltips off hides any tooltip currently shown.
					if (!ShowToolTips)
					{
						HideSuperTooltip();
					}
				}
			}
		}

		/// <summary>
		/// Goes back to inheriting from the holder without raising ShowToolTipsChanged.
		/// </summary>
		internal void ResetShowToolTips()
		{
			_showToolTips = null;
		}

		/// <summary>
		/// Indicates whether the ShowToolTips property should be serialized.
		/// </summary>
		protected bool ShouldSerializeShowToolTips()
		{
			return (_showToolTips != null);
		}

		/// <summary>
		/// Gets or sets the external instance of C1SuperTooltip class used to display tooltips.
		/// </summary>
		[C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips."), C1Category("Behavior")]
		public C1SuperTooltipBase SuperTooltip
		{
			get
			{
				return (_superTooltip != null) ? _superTooltip : ((_commandHolder != null) ? _commandHolder.SuperTooltip : null);
			}
			set
			{
				// Hides the tooltip of the previous effective source before switching, so one
				// shown by the old instance does not stay on screen.
				if (_superTooltip != value)
				{
					HideSuperTooltip();
					_superTooltip = value;
				}
			}
		}

		internal void ResetSuperTooltip()
		{
			_superTooltip = null;
		}

		/// <summary>
		/// Indicates whether the SuperTooltip property should be serialized.
		/// </summary>
		protected bool ShouldSerializeSuperTooltip()
		{
			return (_superTooltip != null);
		}

		private void HideSuperTooltip()
		{
			C1SuperTooltipBase tooltip = SuperTooltip;
			if (tooltip != null && tooltip.Active)
			{
				tooltip.Hide();
			}
		}

        /// <summary>
        /// Returns the component that provides the ambient value of the specified property.
        /// </summary>
        public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
		{
			if (propertyName == "VisualStyle")
			{
				var activeCommandHolder = MiscHelper.GetActiveCommandHolder(this);
				if (activeCommandHolder != null && activeCommandHolder.VisualStyle != VisualStyle.System)
					return activeCommandHolder;
			}
			return null;
		}

		#endregion
		
		#region Events
		/// <summary>
		/// Occurs when the value of the Wrap property changes.
		/// </summary>
		[C1Description("C1MainMenu.WrapChanged", "Occurs when the value of the Wrap property changes.")]
		public event EventHandler WrapChanged
		{
			add
			{
				_wrapChangedEvent += value;
			}
			remove
			{
				_wrapChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the ShowToolTips property changes.
		/// </summary>
		[C1Description("C1MainMenu.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged
		{
			add
			{
				_showToolTipsChangedEvent += value;
			}
			remove
			{
				_showToolTipsChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the CanMerge property changes.
		/// </summary>
		[C1Description("C1MainMenu.CanMergeChanged", "Occurs when the value of the CanMerge property changes.")]
		public event EventHandler CanMergeChanged
		{
			add
			{
				_canMergeChangedEvent += value;
			}
			remove
			{
				_canMergeChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the value of the BackHiColor property changes.
		/// </summary>
		[C1Description("C1MainMenu.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged
		{
			add
			{
				_backHiColorChangedEvent += value;
			}
			remove
			{
				_backHiColorChangedEvent -= value;
			}
		}
		
		/// <summary>
		/// Occurs when the value of the ForeHiColor property changes.
		/// </summary>
		[C1Description("C1MainMenu.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged
		{
			add
			{
				_foreHiColorChangedEvent += value;
			}
			remove
			{
				_foreHiColorChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the current command link changes.
		/// </summary>
		[C1Description("C1MainMenu.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged
		{
			add
			{
				_currentLinkChangedEvent += value;
			}
			remove
			{
				_currentLinkChangedEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when it is necessary to measure the owner-drawn link.
		/// </summary>
		[C1Description("C1MainMenu.MeasureLink", "Occurs when it is necessary to measure the owner-drawn link."), C1Category("Behavior")]
		public event MeasureLinkEventHandler MeasureLink
		{
			add
			{
				_measureLinkEvent += value;
			}
			remove
			{
				_measureLinkEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the owner-drawn CalviNixLink should be redrawn.
		/// </summary>
		[C1Description("C1MainMenu.DrawLink", "Occurs when the owner-drawn CalviNixLink should be redrawn."), C1Category("Behavior")]
		public event DrawLinkEventHandler DrawLink
		{
			add
			{
				_drawLinkEvent += value;
			}
			remove
			{
				_drawLinkEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when the owner-drawn menu should be redrawn.
		/// </summary>
		[C1Description("C1MainMenu.DrawBar", "Occurs when the owner-drawn menu should be redrawn."), C1Category("Behavior")]
		public event DrawBarEventHandler DrawBar
		{
			add
			{
				_drawBarEvent += value;
			}
			remove
			{
				_drawBarEvent -= value;
			}
		}

		/// <summary>
		/// Occurs when an OwnerDraw command link needs to layout its text, image and control within the link bounds.
		/// </summary>
		[C1Description("C1MainMenu.LayoutLink", "Occurs when an OwnerDraw command link needs to layout its text, image and control within the link bounds."), C1Category("Behavior")]
		public event LayoutLinkEventHandler LayoutLink
		{
			add
			{
				_layoutLinkEvent += value;
			}
			remove
			{
				_layoutLinkEvent -= value;
			}
		}
		
		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged
		{
			add
			{
				_visualStyleChangedEvent += value;
			}
			remove
			{
				_visualStyleChangedEvent -= value;
			}
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Handles the hooked form's Layout. Moving the menu to the last child index makes Windows
		/// Forms dock it first, so it takes the top edge above other top-docked controls, and then
		/// the bar is laid out again.
		/// </summary>
		private void OnLayout(object sender, LayoutEventArgs e)
		{
			Control parent = sender as Control;
			if (parent.Controls.Contains(this))
			{
				parent.Controls.SetChildIndex(this, parent.Controls.Count - 1);
			}
			_barAddIn.LayoutCurrent = true;
			_barAddIn.OnLayout();
		}
		/// <summary>
		/// Moves the MDI toolbar into place before the bar lays itself out again for the new form
		/// size.
		/// </summary>
		private void OnResize(object sender, EventArgs e)
		{
			if (_mdi != null)
				_mdi.PositionToolBar();

			_barAddIn.LayoutCurrent = true;
			_barAddIn.OnLayout();
		}
		#endregion

		#region Virtualization
		/// <summary>
		/// Raises the WrapChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data. </param>
		protected virtual void OnWrapChanged(EventArgs e)
		{
			if (_wrapChangedEvent != null)
			{
				_wrapChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the CanMergeChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data. </param>
		protected virtual void OnCanMergeChanged(EventArgs e)
		{
			if (_canMergeChangedEvent != null)
			{
				_canMergeChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the BackHiColorChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data. </param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			// A non-empty highlight background switches VisualStyle to Custom before subscribers
			// are notified. Clearing it to Empty does not switch back.
			if (ShouldSerializeBackHiColor())
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			if (_backHiColorChangedEvent != null)
			{
				_backHiColorChangedEvent(this, e);
			}
		}
		/// <summary>
		/// Raises the ForeHiColorChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data. </param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (ShouldSerializeForeHiColor())
			{
				this.VisualStyle = VisualStyle.Custom;
			}
            if (_foreHiColorChangedEvent != null)
            {
                _foreHiColorChangedEvent(this, e);
            }
		}

		/// <summary>
		/// Raises the VisualStyleChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data. </param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
            // Docks on the form are repainted first so they match the new style, and then
            // subscribers are notified.
            CalviNixDock.InvalidateDocks(FindForm());
			if (_visualStyleChangedEvent != null)
			{
				_visualStyleChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.ParentChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			// Takes a holder from the new parent only when none is assigned yet, so an explicit
			// holder is kept.
			if (Parent != null && CommandHolder == null)
			{
				CommandHolder = BarAddIn.ProvideHolder(Parent);
			}
            RestoreForm();
			_form = this.FindForm();
			if (_form == null)
			{
				_form = MiscHelper.MasterParent(this);
			}
			// Only with an attached form or master parent does the menu reset its colors and
			// register itself as the holder's main menu. base runs last, so ParentChanged
			// subscribers see the wiring already in place.
			if (_form != null)
			{
                ConnectForm();
 				if (_styleDescriptor != null)
				{
					_styleDescriptor.Reset();
				}
				if (_commandHolder != null)
				{
					_commandHolder.SetMainMenu(this);
				}
			}
			base.OnParentChanged(e);
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.Paint event.
		/// </summary>
		/// <param name="e">An System.Windows.Forms.PaintEventArgs that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The add-in paints the bar before base raises Paint, so user handlers draw on top of
			// it.
			_barAddIn.OnPaint(e);
			base.OnPaint(e);
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.Resize event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected override void OnResize(EventArgs e)
		{			
			// LayoutCurrent is set before OnLayout, the same pattern used for the form's Layout
			// and Resize. The location and RightToLeft handlers call OnLayout without setting it.
			_barAddIn.LayoutCurrent = true;
			_barAddIn.OnLayout();
			base.Invalidate();

			base.OnResize(e);
		}

		/// <summary>
		/// Raises the LocationChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnLocationChanged(EventArgs e)
		{
			_barAddIn.OnLayout();
			base.OnLocationChanged(e);
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.SystemColorsChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			// Resetting rebuilds the default colors from the new system palette before the add-in
			// restyles.
			_styleDescriptor.Reset();
			_barAddIn.RefreshStyle();
			base.OnSystemColorsChanged(e);
		}

		/// <summary>
		/// Raises the InitLayout event.
		/// </summary>
		protected override void InitLayout()
		{
            // Does the same form wiring as OnParentChanged but leaves the holder untouched, then
            // lets the add-in initialize its layout.
            RestoreForm();
			_form = this.FindForm();
			if (_form == null)
			{
				_form = MiscHelper.MasterParent(this);
			}
			if (_form != null)
			{
                ConnectForm();
			}
			_barAddIn.OnInitLayout();
			base.InitLayout();
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.Layout event.
		/// </summary>
		/// <param name="e">A System.Windows.Forms.LayoutEventArgs that contains the event data.</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			_barAddIn.LayoutCurrent = true;
			_barAddIn.OnLayout();
			base.OnLayout(e);
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.MouseEnter event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			// At design time the mouse events reach neither the add-in nor base, so subscribers
			// receive none. MouseDown and MouseLeave are passed to the bar designer instead.
			if (!DesignMode)
			{
				_barAddIn.OnMouseEnter(e);
				base.OnMouseEnter(e);
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.MouseMove event.
		/// </summary>
		/// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseMove(e);
				base.OnMouseMove(e);
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.MouseHover event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected override void OnMouseHover(EventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseHover(e);
				base.OnMouseHover(e);
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.MouseDown event.
		/// </summary>
		/// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseDown(e);
				base.OnMouseDown(e);
			}
			else
			{
				if (CalviNix.BarDesignerHelper != null)
				{
					CalviNix.BarDesignerHelper.GetBarDesigner(this).OnBarMouseDown(e);
				}
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.MouseUp event.
		/// </summary>
		/// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseUp(e);
				base.OnMouseUp(e);
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.MouseWheel event.
		/// </summary>
		/// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseWheel(e);
				base.OnMouseWheel(e);
			}
		}

		/// <summary>
		/// Raises the System.Windows.Forms.Control.MouseLeave event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (!DesignMode)
			{
				_barAddIn.OnMouseLeave(e);
				base.OnMouseLeave(e);
			}
			else
			{
				if (CalviNix.BarDesignerHelper != null)
				{
					CalviNix.BarDesignerHelper.GetBarDesigner(this).OnBarMouseLeave();
				}
			}
		}

		/// <summary>
		/// Raises the BackgroundImageChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			// Only a non-null image switches to Custom. Clearing the image leaves the style as it
			// is.
			if (BackgroundImage != null)
			{
				this.VisualStyle = VisualStyle.Custom;
			}
		}

		/// <summary>
		/// Raises the BackgroundImageLayoutChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			_styleDescriptor.Reset();
			base.OnBackgroundImageLayoutChanged (e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// An explicit back color switches to Custom. When the color is cleared, the descriptor
			// is reset so the default colors are worked out again.
			if (ShouldSerializeBackColor())
			{
				this.VisualStyle = VisualStyle.Custom;
			}
			else if (_styleDescriptor != null)
			{
				_styleDescriptor.Reset();
			}
		}

		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);
			// Any fore colour other than the ambient one (the parent's, else the control default)
			// is taken as a customization and forces Custom.
			if (ForeColor != (Parent != null ? Parent.ForeColor : System.Windows.Forms.Control.DefaultForeColor))
			{
				this.VisualStyle = VisualStyle.Custom;
			}
		}

		/// <summary>
		/// Raises the ShowToolTipsChanged event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data. </param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (_showToolTipsChangedEvent != null)
			{
				_showToolTipsChangedEvent(this, e);
			}
		}

		/// <summary>
		/// Direction changes the placement of items and shortcut text, so the bar is laid out again
		/// and repainted.
		/// </summary>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			_barAddIn.OnLayout();
			base.Invalidate();

			base.OnRightToLeftChanged(e);
		}

		protected override void OnPaddingChanged(EventArgs e)
		{
			base.OnPaddingChanged(e);
			this.Invalidate();
		}

		#region Key events
		/// <summary>
		/// These let other code raise this control's key events through the base handlers without
		/// overriding them.
		/// </summary>
		internal void ProcessKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
		}
		internal void ProcessKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}
		internal void ProcessKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}
		internal void ProcessPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			base.OnPreviewKeyDown(e);
		}
		#endregion

		#endregion

		#region Properties - Overrides
		/// <summary>
		/// Dock is always Top, TabStop false and TabIndex 0. Writes are ignored, and the members
		/// are hidden from designer and editor.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new DockStyle Dock
		{
			get
			{
				return DockStyle.Top;
			}
			set
			{
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
		public new bool TabStop
		{
            get
            {
                return false;
            }
			set
			{
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(0)]
		public new int TabIndex
		{
            get
            {
                return 0;
            }
			set
			{
			}
		}
		#region Custom Properties
		[C1Description("C1MainMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter."), DefaultValue(false), C1Category("Appearance")]
		public bool HideFirstDelimiter
		{
			get
			{
				return _hideFirstDelimiter;
			}
			set
			{
				_hideFirstDelimiter = value;
			}
		}

        [C1Description("Common.VisualStyle", "Gets or sets the visual style of the control."), C1Category("Appearance"), EditorBrowsable(EditorBrowsableState.Always)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				bool bChanged = _visualStyle != value;
				_visualStyle = value;
                // Any explicit style other than System wipes theme state and custom colours, then
                // records the style as VisualStyleBase, which ICalviNixBar.Renderer uses. Setting
                // System leaves VisualStyleBase unchanged.
                if (value != VisualStyle.System)
                {
                    CleanAll();
                    CleanAppearance();
                    VisualStyleBase = value;
                }
				((IC1StyledControl)this).RecreateStyleDescriptor();
                // bChanged is taken before the assignment. The descriptor is rebuilt on every set,
                // but the MDI update and VisualStyleChanged happen only when the value differs.
                // Setting Office2007Blue twice clears appearance both times but raises the event
                // once.
                if (bChanged)
                {
                    if (_mdi != null)
                    {
                        _mdi.ApplyVisualStyle();
                        _barAddIn.OnLayout();
                    }
                    OnVisualStyleChanged(EventArgs.Empty);
                }
            }
		}
		/// <summary>
		/// Not serialized while a theme with System style is applied or while an ambient style is
		/// in effect. Otherwise only a style other than System is written.
		/// </summary>
		protected bool ShouldSerializeVisualStyle()
        {
			if (_useThemes)
				return false;

			if (_ambientVisualStyleMonitor.IsEnabled)
				return false;

		    return VisualStyle != VisualStyle.System;
        }
        protected bool ShouldSerializeVisualStyleBase()
        {
			if (_useThemes)
				return false;

            return VisualStyleBase != VisualStyle.System;
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetVisualStyle()
        {
            CleanAll();
            if (_ambientVisualStyleMonitor.IsEnabled)
			    return;

			CleanAppearance();
			VisualStyle = VisualStyle.System;
			_ambientVisualStyleMonitor.Refresh();
		}
        /// <summary>
        /// Goes through the Reset methods, which set fields directly, so BackHiColorChanged and
        /// ForeHiColorChanged are not raised. Nulling the image does not switch to Custom.
        /// </summary>
        private void CleanAppearance()
        {
            ResetBackColor();
            ResetForeColor();
            ResetBackHiColor();
            ResetForeHiColor();
            BackgroundImage = null;
        }
		[C1Description("C1MainMenu.BackHiColor", "Gets or sets the background color of the highlighted item."), C1Category("Appearance"), Browsable(true)]
		public Color BackHiColor
		{
			// Falls back in order: explicit color, then the descriptor default, then
			// SystemColors.Highlight, which only applies while no descriptor exists.
			get
			{
				if (!_backHiColor.IsEmpty)
				{
					return _backHiColor;
				}
				else if (_styleDescriptor != null)
				{
					return _styleDescriptor.DefaultBackHiColor;
				}
				return SystemColors.Highlight;
			}
			set
			{
				// A change raises the event and re-initializes the MDI hook so the system menu
				// area uses the new color.
				if (_backHiColor != value)
				{
					_backHiColor = value;
					OnBackHiColorChanged(EventArgs.Empty);
					if (_mdi != null)
					{
						_mdi.InitializeHook();
					}
				}
			}
		}

		/// <summary>
		/// Resets state of the BackHiColor property to default (empty).
		/// </summary>
		protected void ResetBackHiColor()
		{
			_backHiColor = Color.Empty;
		}
		/// <summary>
		/// Indicates whether the BackHiColor property should be serialized.
		/// </summary>
		protected bool ShouldSerializeBackHiColor()
		{
			return !_backHiColor.IsEmpty;
		}		
		[C1Description("C1MainMenu.ForeHiColor", "Gets or sets the text color of the highlighted item."), C1Category("Appearance"), Browsable(true)]
		public Color ForeHiColor
		{
			get
			{
				if (!_foreHiColor.IsEmpty)
				{
					return _foreHiColor;
				}
				else if (_styleDescriptor != null)
				{
					return _styleDescriptor.DefaultForeHiColor;
				}
				return SystemColors.HighlightText;
			}
			set
			{
				if (_foreHiColor != value)
				{
					_foreHiColor = value;
					OnForeHiColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets state of the ForeHiColor property to default (empty).
		/// </summary>
		protected void ResetForeHiColor()
		{
			_foreHiColor = Color.Empty;
		}
		/// <summary>
		/// Indicates whether the ForeHiColor property should be serialized.
		/// </summary>
		protected bool ShouldSerializeForeHiColor()
		{
			return !_foreHiColor.IsEmpty;
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public CalviNixHolder CommandHolder
		{
			get
			{
				return _commandHolder;
			}
			set
			{
				// Assigning the current holder, or one the current holder IsAssociatedWith,
				// changes nothing. Otherwise the holder is replaced, null included, and the style
				// descriptor is rebuilt.
				if (value != _commandHolder)
				{
					if (_commandHolder != null && value != null)
					{
						if (_commandHolder.IsAssociatedWith(value))
						{
							return;
						}
					}
					_commandHolder = value;
					((IC1StyledControl)this).RecreateStyleDescriptor();
				}	
			}
		}
        internal C1VisibleLinks VisibleLinksInternal
		{
			get
			{
				return _visibleLinks;
			}
		}
		[C1Description("C1MainMenu.CommandLinks", "Gets the collection of commandlinks."), C1Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalviNixLinks CommandLinks
		{
			get
			{
				return _commandLinks;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show background image
		/// in the image bar of dropdown menus.
		/// </summary>
		[C1Description("C1MainMenu.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus."), DefaultValue(false), C1Category("Appearance")]
		public bool BackImageInImageBar
		{
			get
			{
				return _backImageInImageBar;
			}
			set
			{
				_backImageInImageBar = value;
				// Needs the descriptor created in Init. After Dispose it is null.
				_styleDescriptor.Reset();
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to wrap the menu or show a 
		/// "More..." button if not all items fit on a single line.
		/// </summary>
		[C1Description("C1MainMenu.Wrap", "Gets or sets the value indicating whether to wrap the menu or show a \"More...\" button if not all items fit on a single line."), DefaultValue(true), C1Category("Behavior")]
		public bool Wrap
		{
			get
			{
				return _barAddIn.AllowWrap;
			}
			set
			{
				// The value lives in the add-in. A real change relays out, repaints and then
				// raises WrapChanged.
				if (_barAddIn.AllowWrap != value)
				{
					_barAddIn.AllowWrap = value;
					_barAddIn.OnLayout();
					Invalidate();
					OnWrapChanged(EventArgs.Empty);
				}
			}
		}

		bool _canMerge = true;

		/// <summary>
		/// Gets or sets the value indicating whether to merge MDI child menu with 
		/// MDI parent menu.
		/// </summary>
		[C1Description("C1MainMenu.CanMerge", "Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu."), DefaultValue(true), C1Category("Behavior")]
		public bool CanMerge
		{
			get
			{
				return _canMerge;
			}
			set
			{
				if (_canMerge != value)
				{
					_canMerge = value;
					OnCanMergeChanged(EventArgs.Empty);
				}
			}
		}
		public override Font Font
		{
			get
			{
				// Unless a font was assigned, the system menu font is reported, not the parent's
				// font.
				if (_ownFont)
				{
					return base.Font;
				}
				return SystemInformation.MenuFont;
			}
			// Assigning null gives ownership back to the system menu font. Links are marked unused
			// and the bar is laid out again so items are measured with the new font.
			set
			{
				base.Font = value;
				_ownFont = (value != null);

				CommandLinks.SetAllUsed(false);
				_barAddIn.OnLayout();
			}
		}
		/// <summary>
		/// Gives up the own font without a relayout.
		/// </summary>
		public override void ResetFont()
		{
			base.ResetFont();
			_ownFont = false;
		}

		/// <summary>
		/// Indicates whether the Font property should be serialized.
		/// </summary>
		protected bool ShouldSerializeFont()
		{
			return _ownFont;
		}

		private Color _backColor = Color.Empty;

		/// <summary>
		/// Hides Control.BackColor, so code using the base type reads the base value. The getter
		/// falls back to the descriptor default, then to SystemColors.Menu. Assigning Color.Empty
		/// clears the explicit color.
		/// </summary>
		public new Color BackColor
		{
			get
			{
				if (!_backColor.IsEmpty)
				{
					return _backColor;
				}
				else if (_styleDescriptor != null)
				{
					return _styleDescriptor.DefaultBackColor;
				}
				return SystemColors.Menu;
			}
			set
			{
				_backColor = value;
				base.BackColor = value;

				if (_mdi != null)
					_mdi.ApplyBackColor();
			}
		}

		/// <summary>
		/// Needs the descriptor, because the reset rebuilds it with default colors.
		/// </summary>
		public override void ResetBackColor()
		{
			_backColor = Color.Empty;
			base.ResetBackColor();
			_styleDescriptor.Reset();
		}

		/// <summary>
		/// Indicates whether the BackColor property should be serialized.
		/// </summary>
		protected bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}

		bool _closeMoreOnItemClick = true;

		/// <summary>
		/// Gets or sets the value indicating whether the menu that is automatically 
		/// created when some items do not fit on the mainmenu closes when an item 
		/// on that menu is clicked.
		/// </summary>
		[C1Description("C1MainMenu.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the mainmenu closes when an item on that menu is clicked."), DefaultValue(true), C1Category("Behavior")]
		public bool CloseMoreOnItemClick
		{
			get
			{
				return _closeMoreOnItemClick;
			}
			set
			{
				_closeMoreOnItemClick = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(BindableSupport.No) ]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public new event EventHandler TextChanged
		{
			add
			{
				base.TextChanged += value;
			}
			remove
			{
				base.TextChanged -= value;
			}
		}
		#endregion
		#endregion
		#region IBarInternal Members
		/// <summary>
		/// Creates the MDI manager once. Later calls keep the existing one.
		/// </summary>
		internal void CreateMdiHandler()
		{
			if (_mdi == null)
			{
				_mdi = new MdiSysMenuManager(this);
			}
		}
		internal MdiSysMenuManager MdiHandlerRef
		{
			get
			{
				return _mdi;
			}
		}
		/// <summary>
		/// Repositions the MDI toolbar only when it exists and is attached.
		/// </summary>
		internal void RefreshMdiHandler()
		{
			if (_mdi != null)
			{
				if (_mdi.HasToolBar && _mdi.IsAttached)
				{
					_mdi.PositionToolBar();
				}
			}
		}
		internal int MdiChildCount
		{
			get
			{
				if (_mdi == null)
				{
					return 0;
				}
				return _mdi.ToolBarWidth;
			}
		}
		#endregion
    
	#region IThemeSupport Members
		bool ILicenseInfo.IsValid
		{
			get { return this._useThemes; } 
		}

		ThemeReader ILicenseInfo.Reader
		{
			get { return this._themeProxy; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
        {
            // With no theme, the theme state is dropped and a fixed built-in style is applied.
            if(theme == null)
			{
			   this.CleanAll();
               this.VisualStyle = VisualStyle.Office2010Blue;
			}
			else
			{
				// Assigning a non-System style runs CleanAll first, so the previous theme's font,
				// padding and proxy are cleared before the new theme is read.
				this.VisualStyle = VisualStyle.Office2007Blue;
				this._themeProxy = new ThemeReader(theme);
				// A missing entry defaults to Custom, which takes the branch below that drops the
				// theme and applies Custom.
				VisualStyle visualStyle = this._themeProxy.GetEnum<VisualStyle>("CalviNix\\C1MainMenu\\VisualStyle", VisualStyle.Custom);
				if (visualStyle == VisualStyle.System)
				{
					// Assigning Custom runs CleanAll, which nulls the proxy, so the proxy is saved
					// and put back right afterwards.
					ThemeReader themeProxy = this._themeProxy;
					this.VisualStyle = VisualStyle.Custom;
					this._themeProxy = themeProxy;
					_useThemes = true;
	                if (this._themeProxy.HasValue("CalviNix\\C1MainMenu\\Font"))
	                {
	                    this.Font = this._themedFont = this._themeProxy.GetFont("CalviNix\\C1MainMenu\\Font");
	                }
	                else if (this.Font.Equals(this._themedFont))
	                {
	                    this.ResetFont();
	                    this._themedFont = null;
	                }
	                if (this._themeProxy.HasValue("CalviNix\\C1MainMenu\\Internal\\Menu\\MainArea\\Padding"))
	                {
	                    this.Padding = _themeProxy.GetPadding("CalviNix\\C1MainMenu\\Internal\\Menu\\MainArea\\Padding", Padding.Empty);
	                }
	                else 
	                {
	                    this.Padding = Padding.Empty;
	                }
				    // The old padding is kept so that only links still carrying the previous theme
				    // padding get the new one. A link at the old 2,2,2,2 moves to the new value,
				    // and one set to 5,0,5,0 is left alone.
				    Padding oldItemsPadding = this._itemsPadding;
					if (this._themeProxy.HasValue("CalviNix\\C1MainMenu\\Internal\\Buttons\\Normal\\Padding"))
					{
						this._itemsPadding = this._themeProxy.GetPadding("CalviNix\\C1MainMenu\\Internal\\Buttons\\Normal\\Padding", Padding.Empty);
					}
					else 
					{
						this._itemsPadding = Padding.Empty;
					}
					this.CommandLinksApplyPadding(oldItemsPadding, this._itemsPadding);
				}
				else
				{
					// A theme that names an explicit style is not applied value by value. Theme
					// padding is removed from the links, and the named style is used instead.
					this._themeProxy = null;
					this._useThemes = false;
					this.CommandLinksApplyPadding(this._itemsPadding, Padding.Empty);
					this._itemsPadding = Padding.Empty;
					this.Padding = Padding.Empty;
					this.VisualStyle = visualStyle;
				}
			}
			((IC1StyledControl)this).RecreateStyleDescriptor();
			// Only links whose command is a CalviNixMenu receive the theme, so their drop-downs
			// follow the same theme.
			for (int i = this.CommandLinks.Count - 1; i >= 0; i--)
			{
				CalviNixLink link = this.CommandLinks[i];
				if (link.Command != null && link.Command is CalviNixMenu)
				{
					((CalviNixMenu)link.Command).ThemeChanged(theme);
				}
			}
            Invalidate();
        }
        
        private void CleanAll()
        {
            // The font is reset only while it still equals the themed font. Padding and
            // theme-applied link padding go back to empty, and themed mode ends.
            if (this.Font.Equals(this._themedFont))
            {
                this.ResetFont();
                this._themedFont = null;
            }
            this._themeProxy = null;
            this.Padding = Padding.Empty;
			this.CommandLinksApplyPadding(this._itemsPadding, Padding.Empty);
            this._itemsPadding = Padding.Empty;
			this._useThemes = false;
        }

		/// <summary>
		/// Compares padding by value, so with an old value of Padding.Empty the first theme reaches
		/// every link that still has default padding.
		/// </summary>
		private void CommandLinksApplyPadding(Padding oldPadding, Padding newPadding)
		{
			foreach(CalviNixLink link in this.CommandLinks)
			{
				if(link.Padding == oldPadding)
				{
					link.Padding = newPadding;
				}
			}
		}

		#endregion
    }
}
