using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using C1.Win.CalviNix.Localization;
using C1.Win.CalviNix.Design;

using C1.Win.C1Themes.Shared;
using C1.Win.C1SuperTooltip;

namespace C1.Win.CalviNix {
	/// <summary>
	/// Represents a toolbar that provides quick access to commands.
	/// </summary>
	[ToolboxBitmap(typeof(C1ToolBar), "C1ToolBar.png")]
	[C1Description("C1ToolBar", "Creates a default or drop-down style toolbar with one or more buttons.")]
	[Designer(typeof(Design.C1ToolBarDesigner))]
	[DesignerCategory("Form")]
	[LicenseProvider]
	public class C1ToolBar : Control, IC1ThemeControl, ILicenseInfo, IBarInternal, ICalviNixBar, IC1StyledControl, ISupportSuperTooltip, IFlagsUpdateValidatorHost, IDragTarget
	{
		#region fields
		private bool _themed;

		private object _theme;

		private ThemeReader _tbprefDesc;
		private Font _themedFont;

		private int _prefMinBtnSize;

		private Padding _prefBtnPadding;

		private bool _locationByUser;  

		private Point? _designerLocation;

		private Point? _cachedLocation;

		private IFlagsUpdateValidator _updateValidator;

		private CalviNixHolder _commandHolder;

		/// <summary>
		/// Holds CalviNixLinks that are currently displayed on the toolbar.
		/// </summary>
		private C1VisibleLinks _visLinks;

		private CalviNixLinks _comLinks;
		private VisualStyleDescriptor _visualStyleDescriptor;
		private ControlAmbientBinding _ambientPropertiesService;

		private ToolBarAddIn _tbint;
		private bool _relayoutSuspended;
		private Form _mfrm;
		private Control _par;

		private ButtonLayoutEnum _buttonLayoutHorz;
		private ButtonLookFlags _buttonLookHorz;
		private ButtonLookFlags _buttonLookVert;
		private bool _buttonLookEnforceHorz;
		private bool _buttonLookEnforceVert;
		private C1Border _border;
		private bool _customizeButton;
		private Font _userFont;
		private bool _wrapText;
		private bool? _showToolTipsNullable;
		private C1SuperTooltipBase _tooltip;
		
		[Flags]
		private enum HookFlags
		{
			None = 0,
			ResizeHooked = 0x1,
			LayoutHooked = 0x2,
			DeactivateHooked = 0x4,
		}
		private HookFlags _masterEvents;
		#endregion

		#region internal properties
		/// <summary>
		/// Returns the component's theme if applicable.
		/// </summary>
		internal object Theme
		{
			get { return _theme; }
		}

		bool ILicenseInfo.IsValid
		{
			get { return _themed; }
		}

		ThemeReader ILicenseInfo.Reader
		{
			get { return _tbprefDesc; }
		}

		#endregion

		/// <summary>
		/// The font is reset only if the current font still equals the theme font. A font the user
		/// chose while themed is kept, and only the remembered theme font is dropped.
		/// </summary>
		private void RestoreFont()
		{
			if (Equals(Font, _themedFont))
			{
				_themedFont = null;
				// By this point _themedFont is null, so ResetFont assigns null and the base or
				// ambient font shows through.
				ResetFont();
			}
			else
			{
				_themedFont = null;
			}
		}
		#region msdn
		/// <summary>
		/// Applies the specified theme at runtime.
		/// </summary>
		/// <param name="theme">Theme Object.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			this._theme = theme;

			if (theme == null)
			{
				RemoveThemeTBValues();
				SwapPadding(_prefBtnPadding, Padding.Empty);
				this._prefBtnPadding = Padding.Empty;
				if (this._prefMinBtnSize > 0)
				{
					// Only a MinButtonSize still equal to the old theme value counts as
					// theme-owned and is put back to the default 24. A size the user changed after
					// the theme was applied is kept.
					MinButtonSize = (MinButtonSize == this._prefMinBtnSize) ? 24 : MinButtonSize;
				}
				this._prefMinBtnSize = 0;
				VisualStyle = VisualStyle.Office2010Blue;
			}
			else
			{
				// Office2007Blue is set first so the setter clears earlier colors and theme values
				// before the new theme is read. The final style is assigned below.
				VisualStyle = VisualStyle.Office2007Blue;
				this._tbprefDesc = new ThemeReader(theme);
				var vs = this._tbprefDesc.GetEnum("CalviNix\\C1ToolBar\\VisualStyle", VisualStyle.Custom);
				if (vs == VisualStyle.Custom)
				{
					// _themed must be true before VisualStyle is set to Custom. Otherwise the
					// VisualStyle getter would report the stored style instead of Custom.
					this._themed = true;
					VisualStyle = VisualStyle.Custom;
					if (ThemeHelpers.HasThemeKey(this._tbprefDesc, "CalviNix\\C1ToolBar\\Font"))
					{
						// The font is stored in _themedFont too, so RestoreFont and
						// ShouldSerializeFont can tell a theme font from one the user set.
						this.Font = this._themedFont = this._tbprefDesc.GetFont("CalviNix\\C1ToolBar\\Font");
					}
					else
					{
						RestoreFont();
					}
					if (this._prefMinBtnSize > 0)
					{
						MinButtonSize = (MinButtonSize == this._prefMinBtnSize) ? 24 : MinButtonSize;
					}
					this._prefMinBtnSize = 0;
					if (this._tbprefDesc.HasValue("CalviNix\\C1ToolBar\\Internal\\Bar\\MinButtonSize"))
					{
						this._prefMinBtnSize = this._tbprefDesc.GetInt("CalviNix\\C1ToolBar\\Internal\\Bar\\MinButtonSize", 0);
					}
					if (this._prefMinBtnSize > 0)
					{
						// The theme only raises the minimum size. For example, a theme value of 28
						// with a current size of 24 gives 28, but a current size of 32 stays 32.
						MinButtonSize = Math.Max(this._prefMinBtnSize, MinButtonSize);
					}
					// The old padding is captured before it is replaced. SwapPadding then changes
					// only the links whose padding still equals the previous theme value, so
					// padding set per link survives a theme change.
					Padding oldBtnPadding = this._prefBtnPadding;
					if (this._tbprefDesc.HasValue("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\Padding"))
					{
						this._prefBtnPadding = this._tbprefDesc.GetPadding("CalviNix\\C1ToolBar\\Internal\\Buttons\\Normal\\Padding", this._prefBtnPadding);
					}
					else
					{
						this._prefBtnPadding = Padding.Empty;
					}
					SwapPadding(oldBtnPadding, this._prefBtnPadding);
				}
				else
				{
					RemoveThemeTBValues();
					VisualStyle = vs;
					SwapPadding(this._prefBtnPadding, Padding.Empty);
					this._prefBtnPadding = Padding.Empty;
					if (this._prefMinBtnSize > 0)
					{
						MinButtonSize = MinButtonSize == this._prefMinBtnSize ? 24 : MinButtonSize;
					}
					this._prefMinBtnSize = 0;
				}
			}
			((IC1StyledControl)this).RecreateStyleDescriptor();
			// propagate to sub menus
			for (int index = CommandLinks.Count - 1; index >= 0; index--)
			{
				CalviNixLink cl = CommandLinks[index];
				if (cl.Command != null && cl.Command is CalviNixMenu)
				{
					((CalviNixMenu)cl.Command).ThemeChanged(theme);
				}
			}
			// The add-in gets the same theme object, null included, so its own drawing state
			// matches the toolbar.
			_tbint.ApplyTheme(theme);
			// Reflect changes
			Invalidate();
		}

		/// <summary>
		/// Replaces oldPadding with newPadding only on links whose padding exactly equals
		/// oldPadding. When both values are Padding.Empty, nothing changes.
		/// </summary>
		private void SwapPadding(Padding oldPadding, Padding newPadding)
		{
			foreach (CalviNixLink cl in CommandLinks)
			{
				if (cl.Padding == oldPadding)
				{
					cl.Padding = newPadding;
				}
			}
		}
		#endregion msdn

		/// <summary>
		/// Clears every theme-derived value. RestoreFont must run while _themed is still true so
		/// ResetFont can compare against the theme font.
		/// </summary>
		private void RemoveThemeTBValues()
		{
			RestoreFont();
			this._tbprefDesc = null;
			this._themed = false;
		}

		/// <summary>
		/// While locked, location changes are not written to SavedLocation.
		/// </summary>
		internal void LockLocation()
		{
			this._locationByUser = true;
		}

		internal void UnlockLocation()
		{
			this._locationByUser = false;
		}

		internal Point SavedLocation
		{
			get
			{
				// Before any designer location is recorded, the current location is returned.
				return this._designerLocation ?? Location;
			}
			set
			{
				this._designerLocation = value;
			}
		}

		#region IBarInternal
		private VisualStyle _visualStyle = VisualStyle.System;
		private VisualStyle _theVisualStyle = VisualStyle.System;
		private Color _foreHiColor = Color.Empty;
		private Color _backHiColor = Color.Empty;
		private ButtonLayoutEnum _buttonLayoutVert = ButtonLayoutEnum.TextBelow;
		private bool _showFirstDelimiter = true;
		private bool _movable = true;
		private System.Drawing.StringAlignment _buttonAlign = StringAlignment.Center;
		private bool _autoSize = true;
		private bool _closeOnMoreButtonClicked = true;

		private Color _backColor = Color.Empty;
		private bool _backImageInImageBar = false;
		private CustomizeOptionsFlags _customizeOptions = CustomizeOptionsFlags.AllowAll;

		#endregion
		
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ToolBar" /> class.
		/// </summary>
		public C1ToolBar()
			: base()
		{
			LicenseGuard.ValidateLicense(typeof(C1ToolBar), this);
			InitToolBar();
		}

		/// <summary>
		/// Creates the toolbar without the license check that the public constructor does.
		/// </summary>
		internal C1ToolBar(bool ignore)
		{
			InitToolBar();
		}

		private void InitToolBar()
		{
			// Double buffering and full user painting stop flicker. Transparent back color support
			// lets the parent show through by default.
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			_tbint = new ToolBarAddIn(this);
			_visLinks = new C1VisibleLinks(this);
			_comLinks = new CalviNixLinks(this);
			_ambientPropertiesService = new ControlAmbientBinding(this, "VisualStyle");
			
			((IC1StyledControl)this).RecreateStyleDescriptor();

			_border = new C1Border(this);

			base.TabStop = false;
			base.BackColor = Color.Transparent;
			// The validator must exist before CustomizeOptions is first set.
			_updateValidator = FlagsConverter.NewUpdateValidator(this, "CustomizeOptions");
		}
		#endregion
		
		#region IDisposable Support
		/// <summary>
		/// Releases unmanaged and optionally managed resources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_visualStyleDescriptor != null)
					_visualStyleDescriptor.Dispose();
				_visualStyleDescriptor = null;

				if (_ambientPropertiesService != null)
				{
					_ambientPropertiesService.Dispose();
					_ambientPropertiesService = null;
				}
				// Disconnecting first removes the hooks on the master form. The holder and parent
				// hooks follow, so no disposed toolbar gets events.
				DisconnectMasterParentEvents();
				if (_commandHolder != null)
				{
					_commandHolder.InitCompleted -= new EventHandler(OnCommandHolderChanged);
				}
				if (_par != null)
				{
					_par.Resize -= new EventHandler(OnMasterParentResize);
					_par.Layout -= new LayoutEventHandler(OnMasterParentLayout);
				}
				// If this toolbar is on the command stack while being disposed, all popups are
				// closed, so none refer to the disposed toolbar.
				if (CalviNixStack.CurrentStack.Contains(this))
				{
					BarAddIn.PopDownAll(false);
				}
			}

			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Returns the AccessibilityObject assigned to the control.
		/// </summary>
		/// <returns>
		/// The AccessibilityObject assigned to the control.
		/// </returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new ToolBarAccessible(this);
		}

		C1VisibleLinks IBarInternal.VisibleLinks
		{
			get
			{
				return _visLinks;
			}
		}

		Control IC1StyledControl.Control
		{
			get { return this; }
		}

		C1VisibleLinks IBarInternal.MoreLinks
		{
			get { return _tbint.MoreVisibleLinks; }
		}

		CalviNixHolder IBarInternal.CommandHolder
		{
			get { return _commandHolder; }
		}


		Font IC1StyledControl.Font
		{
			get { return this.Font; }
		}

		Color IC1StyledControl.ForeColor
		{
			get { return this.ForeColor; }
		}

		Color IC1StyledControl.BackHiColor
		{
			get { return this.BackHiColor; }
		}

		Color IC1StyledControl.ForeHiColor
		{
			get { return this.ForeHiColor; }
		}

		bool ICalviNixBar.BarLikeMenu
		{
			// A DropDownMenu-style toolbar tells the command bar code to behave like a menu.
			get { return ToolBarStyle == ToolBarStyleEnum.DropDownMenu; }
		}

		ISite IBarInternal.Site
		{
			get
			{
				return Site;
			}
		}

		void IBarInternal.Refresh()
		{
			// At run time nothing is laid out until a holder exists. The designer lays out without
			// one.
			if (this.CommandHolder == null && !DesignMode)
				return;

			_tbint.OnLayout();
			Invalidate();
			C1OutPage opg = Parent as C1OutPage;
			// We need to invalidate C1OutBar as well
			if (opg != null && opg.Parent != null)
			{
				if (opg.Parent is C1OutBar)
					((C1OutBar)opg.Parent).Invalidate();
				else
					opg.Parent.Invalidate();
			}
		}

		void IBarInternal.Invalidate()
		{
			Invalidate();
		}

		void IBarInternal.Invalidate(Rectangle rc)
		{
			Invalidate(rc);
		}

		bool IBarInternal.FilterAccessKeys
		{
			get { return true; }
		}

		void IBarInternal.PopUp(IBarInternal bar, CalviNixLink link)
		{
			if (_tbint !=null)
				_tbint.OnPopUp(bar, link);
		}


		void IBarInternal.PopDown(bool closeToplevelOnly)
		{
			if (_tbint != null)
				_tbint.OnPopDown(closeToplevelOnly);
		}

		Form IBarInternal.MasterForm
		{
			get
			{
				// Resolved lazily. A missing or disposed form is looked up again with FindForm,
				// and the old hooks are removed first so no handler stays on a disposed form.
				if (_mfrm == null || _mfrm.IsDisposed)
				{
					DisconnectMasterParentEvents();
					_mfrm = FindForm();
					if (_mfrm != null)
					{
						ConnectMasterFormEvents();
					}
				}
				return _mfrm;
			}
			set
			{
				// The setter only rehooks when the reference changes, so assigning the same form
				// again never subscribes twice.
				if (!ReferenceEquals(_mfrm, value))
				{
					DisconnectMasterParentEvents();
					_mfrm = value;
					if (_mfrm != null)
						ConnectMasterFormEvents();
				}
			}
		}

		Control IBarInternal.MasterParent
		{
			get
			{
				// Falls back to the topmost ancestor control when the toolbar is not inside a
				// Form.
				Control c = ((IBarInternal)this).MasterForm;
				if (c != null)
					return c;
				c = this;
				while (c.Parent != null)
					c = c.Parent;
				return c;
			}
		}

		void IBarInternal.SetHolderAndMasterForm(CalviNixHolder commandHolder, Form masterForm)
		{
			// Assignments that point at a floating dock form are ignored, so a floating toolbar
			// keeps the holder and master form of the form it came from.
			if (masterForm is FloatingDockForm)
				return;

			CommandHolder = commandHolder;
			((IBarInternal)this).MasterForm = masterForm;
			// The layout is rerun with the master form as the affected control, so sizes match the
			// new holder's settings.
			OnLayout(new LayoutEventArgs(masterForm, string.Empty));
		}

		Form IBarInternal.MenuForm
		{
			get { return Parent as DockHost; }
		}

		IContainerControl IBarInternal.ActivationMaster
		{
			get
			{
				for (Control c = Parent; c != null; c = c.Parent)
				{
					IContainerControl icc = c as IContainerControl;
					if (icc != null)
						return icc;
				}
				return null;
			}
		}

		bool IBarInternal.ContainsScreenPoint(Point pt)
		{
			// The toolbar rectangle is clipped by every ancestor's client area, so a point in a
			// hidden, scrolled-off part does not count.
			Rectangle absolutes = RectangleToScreen(ClientRectangle);
			for (Control c = Parent; c != null; c = c.Parent)
			{
				Rectangle cr = c.RectangleToScreen(c.ClientRectangle);
				absolutes.Intersect(cr);
			}
			return absolutes.Contains(pt);
		}

		bool IBarInternal.ContainsScreenPoint(Point pt, out Control child)
		{
			bool ret = ((IBarInternal)this).ContainsScreenPoint(pt);
			child = null;
			if (ret)
			{
				foreach (Control c in Controls)
				{
					// Takes the first child whose client area holds the point. Children are tested
					// in collection order.
					if (c.ClientRectangle.Contains(c.PointToClient(pt)))
					{
						child = c;
						break;
					}
				}
			}
			return ret;
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get { return _visualStyleDescriptor; }
		}

		void IC1StyledControl.StyleDescriptorChanged()
		{
			Invalidate();
		}

		bool IC1StyledControl.VisualStyleOwn
		{
			get { return ShouldSerializeVisualStyle(); }
		}

		BarAddIn IBarInternal.BarAddIn
		{
			get { return _tbint; }
		}

		IBarInternal IBarInternal.ParentBar
		{
			get { return null; }
		}

		IBarInternal IBarInternal.TopBar
		{
			get { return this; }
		}

		CalviNixLink IBarInternal.ParentLink
		{
			get { return null; }
		}

		void IBarInternal.QueryCommandsStatus()
		{
			foreach (CalviNixLink link in CommandLinks)
			{
				if (link != null && link.Command != null)
				{
					link.Command.StateQuery();
				}
			}
		}

		bool IBarInternal.DesignMode
		{
			get { return this.DesignMode; }
		}

		bool IBarInternal.CustomizeMode
		{
			get { return _tbint.CustMode; }
			set
			{
				_tbint.CustMode = value;
				this.Refresh();
			}
		}

		bool IBarInternal.AllowDragDrop
		{
			get { return AllowDrop; }
		}

		IBarDesigner IBarInternal.BarDesigner
		{
			get
			{
				if (CalviNix.BarDesignerHelper != null)
					return CalviNix.BarDesignerHelper.GetBarDesigner(this);
				return null;
			}
		}

		void IBarInternal.OnMeasureLink(object linkObject, MeasureLinkEventArgs e)
		{
			if (this.MeasureLink != null)
				this.MeasureLink(linkObject, e);
		}

		void IBarInternal.OnDrawLink(object linkObject, DrawLinkEventArgs e)
		{
			if (this.DrawLink != null)
				this.DrawLink(linkObject, e);
		}

		void IBarInternal.OnDrawBar(object barObject, DrawBarEventArgs e)
		{
			if (this.DrawBar != null)
				this.DrawBar(barObject, e);
		}

		void IBarInternal.OnLayoutLink(object linkObject, LayoutLinkEventArgs e)
		{
			if (this.LayoutLink != null)
				this.LayoutLink(linkObject, e);
		}

		bool IBarInternal.HideNonRecentLinks
		{
			get { return false; }
			set {}
		}

		void IC1StyledControl.RecreateStyleDescriptor()
		{
			// Every link is marked for remeasure before the descriptor is swapped, because the
			// style affects link sizes.
			CommandLinks.SetAllUsed(false);
			if (_visualStyleDescriptor != null)
				_visualStyleDescriptor.Dispose();
			_visualStyleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			_visualStyleDescriptor.Reset();
		}

		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			_ambientPropertiesService.UpdateAmbientRoot();
		}

		void IBarInternal.ClearExtension()
		{
			_tbint.RebuildMoreMenu();
		}

		bool ICalviNixBar.Horizontal
		{
			get { return _tbint.Horizontal; }
		}

		bool ICalviNixBar.BarIsParked
		{
			get { return _tbint.BarIsParked; }
		}

		int ICalviNixBar.DefaultItemSize
		{
			get { return _tbint.ItemSize; }
		}

		StringFormat ICalviNixBar.TextFormat
		{
			get { return _tbint.TextFormat; }
		}

		StringFormat ICalviNixBar.ShortcutFormat
		{
			get
			{
				// Right-to-left toolbars use the mirrored shortcut format.
				return RightToLeft == RightToLeft.No ? BarAddIn.s_menuShortcutFormat
					: BarAddIn.s_menuShortcutFormatR;
			}
		}

		int ICalviNixBar.PaddingH
		{
			get { return _tbint.PaddingH; }
		}

		int ICalviNixBar.PaddingV
		{
			get { return _tbint.PaddingV; }
		}

		CommandBarRenderer ICalviNixBar.Renderer
		{
			get
			{
				return VisualStyleRenderer.GetCommandBarRenderer(_theVisualStyle);
			}
		}

		/// <summary>
		/// Gets or sets the visual style to use when displaying toolbar content.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public VisualStyle VisualStyleBase
		{
			get
			{
				return _theVisualStyle;
			}
			set
			{
				_theVisualStyle = value;
			}
		}

		IFlagsUpdateValidator IFlagsUpdateValidatorHost.GetValidator(string key)
		{
			return _updateValidator;
		}

		void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
		{
			if (this.CurrentLinkChanged != null)
				this.CurrentLinkChanged(this, e);
		}


		#region Events
		/// <summary>
		/// Occurs when the Reset command from customize dialog box is clicked.
		/// </summary>
		[C1Description("C1ToolBar.Reset", "Event fired when Reset command from Customize dialog is clicked.")]
		public event EventHandler Reset;

		/// <summary>
		/// Occurs when the value of the ButtonLookHorz property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLookHorzChanged", "Occurs when the value of the ButtonLookHors property changes.")]
		public event EventHandler ButtonLookHorzChanged;

		/// <summary>
		/// Occurs when the value of the ButtonLookVert property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLookVertChanged", "Occurs when the value of the ButtonLookVert property changes.")]
		public event EventHandler ButtonLookVertChanged;

		/// <summary>
		/// Occurs when the value of the ButtonLookEnforceHorz property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLookEnforceHorzChanged", "Occurs when the value of the ButtonLookEnforceHors property changes.")]
		public event EventHandler ButtonLookEnforceHorzChanged;
                  
		/// <summary>
		/// Occurs when the value of the ButtonLookEnforceVert property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLookEnforceVertChanged", "Occurs when the value of the ButtonLookEnforceVert property changes.")]
		public event EventHandler ButtonLookEnforceVertChanged;
                  
		/// <summary>
		/// Occurs when the value of the ButtonLayoutHorz property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLayoutHorzChanged", "Occurs when the value of the ButtonLayoutHors property changes.")]
		public event EventHandler ButtonLayoutHorzChanged;
                  
		/// <summary>
		/// Occurs when the value of the ButtonLayoutVert property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonLayoutVertChanged", "Occurs when the value of the ButtonLayoutVert property changes.")]
		public event EventHandler ButtonLayoutVertChanged;
                  
		/// <summary>
		/// Occurs when the value of the ButtonAlign property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonAlignChanged", "Occurs when the value of the ButtonAlign property changes.")]
		public event EventHandler ButtonAlignChanged;
                  
		/// <summary>
		/// Occurs when the value of the ButtonWidth property changes.
		/// </summary>
		[C1Description("C1ToolBar.ButtonWidthChanged", "Occurs when the value of the ButtonWidth property changes.")]
		public event EventHandler ButtonWidthChanged;
                  
		/// <summary>
		/// Occurs when the value of the MinButtonSize property changes.
		/// </summary>
		[C1Description("C1ToolBar.MinButtonSizeChanged", "Occurs when the value of the MinButtonSize property changes.")]
		public event EventHandler MinButtonSizeChanged;
                  
		/// <summary>
		/// Occurs when the value of the CustomizeButton property changes.
		/// </summary>
		[C1Description("C1ToolBar.CustomizeButtonChanged", "Occurs when the value of the CustomizeButton property changes.")]
		public event EventHandler CustomizeButtonChanged;
                  
		/// <summary>
		/// Occurs when the value of the Border property changes.
		/// </summary>
		[C1Description("C1ToolBar.BorderChanged", "Occurs when the value of the Border property changes.")]
		public event EventHandler BorderChanged;
                  
		/// <summary>
		/// Occurs when the value of the ToolBarStyle property changes.
		/// </summary>
		[C1Description("C1ToolBar.ToolBarStyleChanged", "Occurs when the value of the ToolBarStyle property changes.")]
		public event EventHandler ToolBarStyleChanged;
                  
		/// <summary>
		/// Occurs when the value of the Horizontal property changes.
		/// </summary>
		[C1Description("C1ToolBar.HorizontalChanged", "Occurs when the value of the Horizontal property changes.")]
		public event EventHandler HorizontalChanged;
                  
		/// <summary>
		/// Occurs when the value of the ShowToolTips property changes.
		/// </summary>
		[C1Description("C1ToolBar.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged;
                  
		/// <summary>
		/// Occurs when the value of the BackHiColor property changes.
		/// </summary>
		[C1Description("C1ToolBar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged;

		/// <summary>
		/// Occurs when the value of the ForeHiColor property changes.
		/// </summary>
		[C1Description("C1ToolBar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged;

		/// <summary>
		/// Occurs when an owner drawn link needs to be measured.
		/// </summary>
		[C1Description("C1ToolBar.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
		public event MeasureLinkEventHandler MeasureLink;

		/// <summary>
		/// Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.
		/// </summary>
		[C1Description("C1ToolBar.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
		public event LayoutLinkEventHandler LayoutLink;

		/// <summary>
		/// Occurs when an owner drawn link needs to be drawn.
		/// </summary>
		[C1Description("C1ToolBar.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
		public event DrawLinkEventHandler DrawLink;

		/// <summary>
		/// Occurs when an owner drawn menu or toolbar needs to be drawn.
		/// </summary>
		[C1Description("C1ToolBar.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
		public event DrawBarEventHandler DrawBar;

		/// <summary>
		/// Occurs when a floating toolbar's caption needs to be measured.
		/// Allows to customize the toolbar's size.
		/// </summary>
		[C1Description("C1ToolBar.MeasureFloatingCaption", "Occurs when a floating toolbar's caption needs to be measured. Allows to customize the toolbar's size.")]
		public event MeasureFloatingCaptionEventHandler MeasureFloatingCaption;

		/// <summary>
		/// Occurs when a floating toolbar's caption needs to be drawn.
		/// Allows to owner draw the caption.
		/// </summary>
		[C1Description("C1ToolBar.DrawFloatingCaption", "Occurs when a floating toolbar's caption needs to be drawn. Allows to owner draw the caption.")]
		public event DrawFloatingCaptionEventHandler DrawFloatingCaption;

		/// <summary>
		/// Occurs when the current command link changes.
		/// </summary>
		[C1Description("C1ToolBar.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged;

		/// <summary>
		/// Occurs when the value of the Wrap property changes.
		/// </summary>
		[C1Description("C1ToolBar.WrapChanged", "Occurs when the value of the Wrap property changes.")]
		public event EventHandler WrapChanged;
		
		/// <summary>
		/// Occurs when the value of the WrapText property changes.
		/// </summary>
		[C1Description("C1ToolBar.WrapTextChanged", "Occurs when the value of the WrapText property changes.")]
		public event EventHandler WrapTextChanged;

		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description("C1ToolBar.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged;

		#endregion
		#region internal and private properties
		/// <summary>
		/// Resize and Layout are always hooked. Deactivate is hooked only at run time, so popups
		/// are not closed while designing. Each hook is recorded in _masterEvents so the disconnect
		/// removes exactly what was added.
		/// </summary>
		private void ConnectMasterFormEvents()
		{
			_mfrm.Resize += new EventHandler(OnMasterParentResize);
			_mfrm.Layout += new LayoutEventHandler(OnMasterParentLayout);
			_masterEvents |= HookFlags.ResizeHooked | HookFlags.LayoutHooked;
			if (!DesignMode)
			{
				_mfrm.Deactivate += new EventHandler(OnMasterDeactivate);
				_masterEvents |= HookFlags.DeactivateHooked;
			}
		}
		/// <summary>
		/// The flags are cleared even when _mfrm is null, so the next connect starts from a clean
		/// state.
		/// </summary>
		private void DisconnectMasterParentEvents()
		{
			if (_mfrm != null)
			{
				if ((_masterEvents & HookFlags.ResizeHooked) != HookFlags.None)
				{
					_mfrm.Resize -= new EventHandler(OnMasterParentResize);
				}
				if ((_masterEvents & HookFlags.LayoutHooked) != HookFlags.None)
				{
					_mfrm.Layout -= new LayoutEventHandler(OnMasterParentLayout);
				}
				if ((_masterEvents & HookFlags.DeactivateHooked) != HookFlags.None)
				{
					_mfrm.Deactivate -= new EventHandler(OnMasterDeactivate);
				}
			}
			_masterEvents = HookFlags.None;
		}

		private void OnMasterDeactivate(object sender, EventArgs e)
		{
			// On form deactivation, popups are closed unless the stack is empty or is changing its
			// active state itself. If the mouse is over any bar on the stack, the deactivation
			// came from a popup and the popups stay open.
			if (!CalviNixStack.CurrentStack.IsEmpty && !CalviNixStack.CurrentStack.ChangingActiveState)
			{
				Point pt = Control.MousePosition;
				foreach (IBarInternal item in CalviNixStack.CurrentStack)
				{
					if (item.ContainsScreenPoint(pt))
						return;
				}
				BarAddIn.PopDownAll(true);
			}
		}

		private void OnMasterParentResize(object sender, System.EventArgs e)
		{
			InvalidateOnSomethingChanged();
		}

		private void OnMasterParentLayout(object sender, LayoutEventArgs e)
		{
			InvalidateOnSomethingChanged();
		}

		/// <summary>
		/// Relayout is skipped while this form or its MDI parent is minimized, since the client
		/// sizes are then zero or meaningless.
		/// </summary>
		private void InvalidateOnSomethingChanged()
		{
			Form mfrm = FindForm();
			if (mfrm != null && mfrm.WindowState == FormWindowState.Minimized)
				return;

			if (mfrm != null && mfrm.MdiParent != null && mfrm.MdiParent.WindowState == FormWindowState.Minimized)
				return;

			if (AutoSize && Parent != null)
			{
				Size size = Parent.ClientSize;
				// Inside a CalviNixDock, the dock's parent size is what limits the toolbar.
				if (this.Parent is CalviNixDock && this.Parent.Parent != null)
					size = this.Parent.Parent.ClientSize;

				// The layout is forced only when the size is positive in both directions, which
				// avoids collapsing the links during transient zero-size layouts.
				if (size.Width > 0 && size.Height > 0)
				{
					_tbint.ForceLayout = true;
					_tbint.OnLayout();
				}
			}
		}
		#endregion

		/// <summary>
		/// Called by the ambient binding. Only the VisualStyle property has an ambient source.
		/// </summary>
		public Component IC1GetAmbientRootSource(string propertyName)
		{
			switch (propertyName)
			{
				case "VisualStyle":
					{
						// The ambient style comes from the active command holder only when that
						// holder uses a non-Custom style. Otherwise null is returned and no
						// ambient source applies.
						CalviNixHolder ch = MiscHelper.GetActiveCommandHolder(this);
						if (ch != null && ch.VisualStyle != VisualStyle.Custom)
							return ch;
						break;
					}

				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// Overwrites the OnDockChanged method to adjust the toolbar size according to the dock style
		/// </summary>
		/// <param name="e">Envent arguments for the OnDockChanged event</param>
		protected override void OnDockChanged(EventArgs e)
		{
			// Docking turns off AutoSize and Movable through TypeDescriptor, so the designer
			// records the change and undo works.
			if (this.Dock != DockStyle.None)
			{
				TypeDescriptor.GetProperties(this)["AutoSize"].SetValue(this, false);
				TypeDescriptor.GetProperties(this)["Movable"].SetValue(this, false);
			}
			CommandLinks.SetAllUsed(false);

			// The docked edge length is set right away from the parent client area. This keeps the
			// link layout from using the old size until the parent lays out.
			if (this.Parent != null && this.Dock != DockStyle.None)
			{
				switch (this.Dock)
				{
					case DockStyle.Left:
					case DockStyle.Right:
						this.Height = Parent.ClientRectangle.Height;
						break;
					case DockStyle.Top:
					case DockStyle.Bottom:
						this.Width = Parent.ClientRectangle.Width;
						break;
					case DockStyle.Fill:
						this.SetBounds(0, 0, Parent.ClientRectangle.Width, Parent.ClientRectangle.Height);
						break;
				}
			}
			base.OnDockChanged(e);
		}

		/// <summary>
		/// One-shot handler. It unsubscribes itself, tries to find a holder again, and if there is
		/// still none, walks up to the current topmost ancestor and waits for that ancestor's
		/// parent to change. The toolbar gets a holder as soon as it is attached to a tree that has
		/// one.
		/// </summary>
		private void OnTopParentChanged(object sender, EventArgs e)
		{
			((Control)sender).ParentChanged -= new EventHandler(OnTopParentChanged);
			if (this.CommandHolder == null)
			{
				this.CommandHolder = BarAddIn.ProvideHolder(this);
				if (CommandHolder == null)
				{
					Control top = null;
					for (Control parent = sender as Control; parent != null; parent = parent.Parent)
					{
						top = parent;
					}
					if (top != null)
						top.ParentChanged += new EventHandler(OnTopParentChanged);
				}
			}
		}

		/// <summary>
		/// This method gets called when the parent changes and recalculates the controls inside the toolbar
		/// </summary>
		/// <param name="e">Event arguments for the OnParentChanged event</param>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			// Only a toolbar without a holder looks for one. Once one is found, reparenting does
			// not replace it.
			if (this.CommandHolder == null && Parent != null)
			{
				CommandHolder = BarAddIn.ProvideHolder(Parent);
				if (CommandHolder == null)
				{
					Parent.ParentChanged += new EventHandler(OnTopParentChanged);
				}
			}

			if (_par != null)
			{
				// Unhooking from the old parent is wrapped in a try block, so a failure there
				// never stops the toolbar from hooking the new parent.
				try
				{
					_par.Resize -= new EventHandler(OnMasterParentResize);
					_par.Layout -= new LayoutEventHandler(OnMasterParentLayout);
				}
				catch
				{
				}
			}
			_par = Parent;
			CommandLinks.SetAllUsed(false);
			if (_par != null)
			{
				_par.Resize += new EventHandler(OnMasterParentResize);
				_par.Layout += new LayoutEventHandler(OnMasterParentLayout);
				if (_visualStyleDescriptor != null)
					_visualStyleDescriptor.Reset();
				// The customize button is allowed only under a CalviNixDock or a DockHost, so it
				// is turned off silently when the toolbar moves elsewhere.
				if (!(Parent is CalviNixDock) && !(Parent is DockHost) && _customizeButton)
				{
					_customizeButton = false;
				}
			}
			_tbint.OnParentChanged(e);
		}

		internal Size MeasureSize(Rectangle layout)
		{
			return _tbint.MeasureLayout(layout);
		}
		
		/// <summary>
		/// Handles the OnPaint event
		/// </summary>
		/// <param name="e">Event arguments passed to the OnPaint method</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			_tbint.OnPaint(e);
		}

		/// <summary>
		/// Called by the control implementation to notify child controls.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.ControlEventArgs"/> that contains the event data.</param>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			CommandLinks.SetAllUsed(false);
			base.OnControlAdded(e);
			var renderer = ((ICalviNixBar)this).Renderer;
			// Transparent child controls get the toolbar's back color when the renderer paints a
			// solid background, so they do not show through to the form.
			if (e.Control.BackColor == Color.Transparent && renderer.SolidBackgound)
			{
				e.Control.BackColor = BackColor;
			}
		}

		/// <summary>
		/// Called by the control implementation to notify child controls.
		/// </summary>
		/// <param name="e">An <see cref="T:System.Windows.Forms.ControlEventArgs"/> that contains the event data.</param>
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			CommandLinks.SetAllUsed(false);
			base.OnControlRemoved(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.Layout"/> event.
		/// </summary>
		/// <param name="e">A <see cref="LayoutEventArgs"/> that contains the event data</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			_tbint.OnLayout();
			base.OnLayout(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.LocationChanged"/> event.
		/// </summary>
		/// <param name="e">EventArguments passed to the OnLocationChanged method</param>
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);

			// Location changes caused by a user drag are not saved, so SavedLocation keeps the
			// last location set in code or by the designer.
			if (!_locationByUser)
				this.SavedLocation = Location;

			if (_autoSize)
			{
				_tbint.OnLayout();
			}
		}

		/// <summary>
		/// Handles the NotifyInvalidate event when the font has changed
		/// </summary>
		/// <param name="e">EventArguments passed to the FontChanged method</param>
		protected override void OnFontChanged(EventArgs e)
		{
			// A font change invalidates every link measurement before the relayout.
			base.OnFontChanged(e);
			CommandLinks.SetAllUsed(false);
			_tbint.OnLayout();
		}

		/// <summary>
		/// Handles the NotifyInvalidate event when the OnSystemColorsChanged has changed
		/// </summary>
		/// <param name="e">EventArguments passed to the OnSystemColorsChanged method</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			if (this._visualStyleDescriptor != null)
				this._visualStyleDescriptor.Reset();
			_tbint.RefreshStyle();
		}

		/// <summary>
		/// Called when the control needs to do one time initialising as it is about to be displayed.
		/// </summary>
		protected override void InitLayout()
		{
			// The master form is hooked here only if it is still unknown. A form assigned earlier
			// keeps its hooks.
			if (_mfrm == null)
			{
				DisconnectMasterParentEvents();
				_mfrm = FindForm();
				if (_mfrm != null)
				{
					ConnectMasterFormEvents();
				}
			}
			_tbint.OnInitLayout();
			base.InitLayout();
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseEnter"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			// In the designer the mouse events are not passed to the add-in or the base, so
			// design-time clicks do not run commands.
			if (!DesignMode)
			{
				_tbint.OnMouseEnter(e);
				base.OnMouseEnter(e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_tbint.OnMouseMove(e);
				base.OnMouseMove(e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseHover"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnMouseHover(EventArgs e)
		{
			if (!DesignMode)
			{
				_tbint.OnMouseHover(e);
				base.OnMouseHover(e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_tbint.OnMouseDown(e);
				base.OnMouseDown(e);
			}
			else
			{
				// Design-time mouse down goes to the bar designer helper when one is registered.
				if (CalviNix.BarDesignerHelper != null)
					CalviNix.BarDesignerHelper.GetBarDesigner(this).OnBarMouseDown(e);
			}
		}

		/// <summary>
		/// Handle the OnMouseUp event
		/// </summary>
		/// <param name="e">EventArguments passed to the OnMouseUp</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_tbint.OnMouseUp(e);
				base.OnMouseUp(e);
			}
		}

		/// <summary>
		/// Handle the WheelMouse event
		/// </summary>
		/// <param name="e">EventArguments passed to the OnMouseWheel</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (!DesignMode)
			{
				_tbint.OnMouseWheel(e);
				base.OnMouseWheel(e);
			}
		}

		/// <summary>
		/// Handle the OnMouseLeave event
		/// </summary>
		/// <param name="e">EventArguments passed to the OnMouseLeave</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (!DesignMode)
			{
				_tbint.OnMouseLeave(e);
				base.OnMouseLeave(e);
			}
			else
			{
				if (CalviNix.BarDesignerHelper != null)
					CalviNix.BarDesignerHelper.GetBarDesigner(this).OnBarMouseLeave();
			}
		}

		/// <summary>
		/// Switches to the custom visual style when a background image is set.
		/// </summary>
		/// <param name="e">EventArguments passed to the OnBackgroundImageChanged</param>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);
			if (BackgroundImage != null)
			{
				// Setting a background image forces the Custom style. Removing it leaves the style
				// unchanged.
				VisualStyle = VisualStyle.Custom;
			}
		}

		/// <summary>
		/// Reset the style descriptor colors and invalidate visible links
		/// </summary>
		/// <param name="e">EventArguments passed to the OnBackgroundImageLayoutChanged</param>
		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			if (this._visualStyleDescriptor != null)
				this._visualStyleDescriptor.Reset();

			base.OnBackgroundImageLayoutChanged(e);
		}

		/// <summary>
		/// Handles the NotifyInvalidate event when the back color changed
		/// </summary>
		/// <param name="e">EventArguments passed to the BackColorChanged method</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);

			// Any explicit back color moves the toolbar to the Custom style. Clearing it back to
			// Empty only refreshes the descriptor colors.
			if (ShouldSerializeBackColor())
			{
				VisualStyle = VisualStyle.Custom;
			}
			else if (this._visualStyleDescriptor != null)
			{
				_visualStyleDescriptor.Reset();
			}

			// The parent is invalidated because the toolbar's back color is transparent and the
			// parent paints behind it.
			Parent?.Invalidate();
		}

		/// <summary>
		/// Handles the NotifyInvalidate event when the fore color changed
		/// </summary>
		/// <param name="e">EventArguments passed to the ForeColorChanged method</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);

			// A fore color other than the ambient one (the parent's, else the control default)
			// moves the toolbar to Custom. The descriptor is reset in both cases.
			if (ForeColor != (Parent != null ? Parent.ForeColor : Control.DefaultForeColor))
			{
				VisualStyle = VisualStyle.Custom;
			}

			if (this._visualStyleDescriptor != null)
				this._visualStyleDescriptor.Reset();

			Parent?.Invalidate();
		}

		/// <summary>
		/// Shows or hides the toolbar. 
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore(value);
			// Layout is allowed only while visible, so hidden toolbars do not measure links.
			_tbint.SetAllowLayout(value);
		}

		/// <summary>
		/// Handles the NotifyInvalidate method to repaint the toolbar with the current text
		/// </summary>
		/// <param name="e">EventArguments passed to the variation changing method</param>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// A floating toolbar's caption is drawn by its host parent, so the text change
			// repaints the parent.
			if (Floating)
				Parent.Invalidate();
		}

		/// <summary>
		/// Handles the OnCursorChanged event 
		/// </summary>
		/// <param name="e">EventArguments passed to the OnCursorChanged</param>
		protected override void OnCursorChanged(EventArgs e)
		{
			// A cursor change passed down from the parent is not saved as the toolbar's own
			// cursor. The flag is set in OnParentCursorChanged just before the base raises this
			// event.
			if (!_parCurChanged)
			{
				_tbint.SaveCursor();
			}
			base.OnCursorChanged(e);
			_parCurChanged = false;
		}
		private bool _parCurChanged;

		/// <summary>
		/// Handles the OnParentCursorChanged event 
		/// </summary>
		/// <param name="e">EventArguments passed to the OnParentCursorChanged</param>
		protected override void OnParentCursorChanged(EventArgs e)
		{
			_parCurChanged = true;
			base.OnParentCursorChanged(e);
		}

		/// <summary>
		/// Called when RightToLeft has changed
		/// </summary>
		/// <param name="e">EventArguments passed to the OnRightToLeftChanged method</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// Right-to-left order changes link positions, so links are remeasured and laid out
			// again before the base raises the event.
			CommandLinks.SetAllUsed(false);
			_tbint.OnLayout();
			Invalidate();
			base.OnRightToLeftChanged(e);
		}

		private void OnCommandHolderChanged(object sender, EventArgs e)
		{
			// When the holder finishes initializing, the current location becomes the designer
			// location. If no master form is known yet, InitLayout hooks the form events.
			_designerLocation = Location;
			if (_mfrm == null)
				this.InitLayout();
		}

		internal void ReleaseMouse()
		{
			// Passing null to OnMouseUp ends any mouse capture or drag state in the add-in. The
			// add-in's OnMouseUp must accept null.
			OnMouseUp(null);
		}

		#region IC1ThemeControl members

		/// <summary>
		/// Gets or sets a value indicating whether the tag stop is TabStop.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(false)]
		public new bool TabStop
		{
			// The toolbar never takes focus through the Tab key, and assignments are ignored.
			get { return false; }
			set { }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the tag index is TabIndex.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(0)]
		public new int TabIndex
		{
			get { return 0; }
			set { }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the control should hide the first delimiter.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ToolBar.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
		[DefaultValue(false)]
		public bool HideFirstDelimiter
		{
			// Stored as the inverse, so the default false means the first delimiter is shown.
			get { return !_showFirstDelimiter; }
			set { _showFirstDelimiter = !value; }
		}

		/// <summary>
		/// The VisualStyle dictates the appearance of the control and how its component parts are displayed.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public VisualStyle VisualStyle
		{
			get
			{
				if (_themed)
					return VisualStyle.Custom;
				else
					return _visualStyle;
			}
			set
			{
				// The change test uses the stored field, not the getter. When themed, the getter
				// always returns Custom.
				var changed = _visualStyle != value;
				_visualStyle = value;
				// Any style other than Custom ends theming and drops custom colors and the
				// background image. Custom keeps both, because the color and image handlers
				// themselves switch to Custom.
				if (value != VisualStyle.Custom)
				{
					RemoveThemeTBValues();
					ClearVisualAppearance();
					this.VisualStyleBase = value;
				}
				((IC1StyledControl)this).RecreateStyleDescriptor();
				// The change event and relayout are raised only when the stored style actually
				// differs. The descriptor is rebuilt on every assignment.
				if (changed) OnVisualStyleChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Determines whether the visual style property should be serialized
		/// </summary>
		/// <returns>Returns true if the VisualStyle property should be serialized, otherwise False</returns>
		protected bool ShouldSerializeVisualStyle()
		{
			// A themed toolbar, or one whose style comes from the ambient command holder, never
			// serializes VisualStyle. This keeps an inherited or theme style from being frozen
			// into the designer code.
			if (_themed)
				return false;
			else if (_ambientPropertiesService == null || _ambientPropertiesService.IsEnabled)
				return false;
			else
				return this.VisualStyle != VisualStyle.System;
		}

		/// <summary>
		/// Determines whether the visual style base property should be serialized
		/// </summary>
		/// <returns>Returns true if the VisualStyleBase property should be serialized, otherwise False</returns>
		protected bool ShouldSerializeVisualStyleBase()
		{
			if (_themed)
				return false;
			else
				return VisualStyleBase != VisualStyle.System;
		}

		/// <summary>
		/// Resets ambient properties to be inherited
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			RemoveThemeTBValues();
			// While the ambient binding is enabled the style is inherited, so only the theme
			// values are dropped. Colors and the stored style are left alone.
			if (_ambientPropertiesService.IsEnabled)
				return;
			this.ClearVisualAppearance();
			this.VisualStyle = VisualStyle.System;
			_ambientPropertiesService.Refresh();
		}

		private void ClearVisualAppearance()
		{
			ResetBackColor();
			ResetForeColor();
			ResetBackHiColor();
			ResetForeHiColor();
			this.BackgroundImage = null;
		}

		/// <summary>
		/// Gets or sets the default font assigned to text.
		/// All other control fonts are derived from this font.
		/// </summary>
		public override Font Font
		{
			// A null _userFont means the font is inherited from the base or ambient font.
			get { return _userFont ?? base.Font; }
			set
			{
				// The setter raises OnFontChanged itself instead of calling base.Font. The base
				// font stays the ambient fallback.
				if (!Equals(_userFont, value))
				{
					_userFont = value;
					OnFontChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets Font property (ambient)
		/// </summary>
		public override void ResetFont()
		{
			base.ResetFont();
			// base.ResetFont clears the base font first. The user font then becomes the theme font
			// when themed, or null so the inherited font is used.
			Font = _themed ? _themedFont : null;
		}

		/// <summary>
		/// Determines if Font property has changed
		/// </summary>
		protected bool ShouldSerializeFont()
		{
			// When themed, only a font that differs from the theme font counts as user-set and is
			// serialized.
			if (_themed)
				return !Equals(_userFont, _themedFont);
			return _userFont != null;
		}

		/// <summary>
		/// Gets or sets background color
		/// </summary>
		public new Color BackColor
		{
			get
			{ 
				// An explicit color wins. Otherwise the style descriptor supplies the default, and
				// before a descriptor exists SystemColors.Control is used.
				if (_backColor != Color.Empty)
					return _backColor; 
				else if (_visualStyleDescriptor != null)
					return _visualStyleDescriptor.DefaultBackColor; 
				else
					return SystemColors.Control;
			}
			set
			{
				_backColor = value;
				OnBackColorChanged(EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Resets BackColor property (ambient)
		/// </summary>
		public new void ResetBackColor()
		{
			// No change event is raised here, so VisualStyle is not forced to Custom while colors
			// are being cleared.
			_backColor = Color.Empty;
			if (_visualStyleDescriptor != null)
				_visualStyleDescriptor.Reset();
		}

		/// <summary>
		/// Determines if BackColor property has changed
		/// </summary>
		protected bool ShouldSerializeBackColor()
		{
			return _backColor != Color.Empty;
		}

        /// <summary>
        /// Gets or sets the background color of the highlighted item.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("C1ToolBar.BackHiColor", "Gets or sets the background color of the highlighted item.")]
        [Browsable(true)]
        public Color BackHiColor
        {
            get
            {
                if (_backHiColor != Color.Empty)
                    return _backHiColor;
                else if (_visualStyleDescriptor != null)
                    return _visualStyleDescriptor.DefaultBackHiColor;
                else
                    return SystemColors.Highlight;
            }
            set
            {
                if (_backHiColor != value)
                {
                    _backHiColor = value;
                    OnBackHiColorChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the BackHiColor property (ambient).
        /// </summary>
        protected void ResetBackHiColor()
        {
            _backHiColor = Color.Empty;
        }

        /// <summary>
        /// Indicates whether the <see cref="BackHiColor"/> property has changed from its default value.
        /// </summary>
        protected bool ShouldSerializeBackHiColor()
        {
            return _backHiColor != Color.Empty;
        }
		
		/// <summary>
		/// Gets or sets the text color of the highlighted item.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ToolBar.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
		[Browsable(true)]
		public Color ForeHiColor
		{
			get
			{
				if (_foreHiColor != Color.Empty)
					return _foreHiColor;
				else if (_visualStyleDescriptor != null)
					return _visualStyleDescriptor.DefaultForeHiColor;
				else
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
		/// Resets ForeHiColor property (ambient)
		/// </summary>
		protected void ResetForeHiColor()
		{
			_foreHiColor = Color.Empty;
		}

		/// <summary>
		/// Determines if ForeHiColor property has changed
		/// </summary>
		protected bool ShouldSerializeForeHiColor()
		{
			return _foreHiColor != Color.Empty;
		}

		/// <summary>
		/// Gets or sets the CommandHolder object that owns this toolbar.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CalviNixHolder CommandHolder
		{
			get { return _commandHolder; }
			set
			{
				if (!ReferenceEquals(value, _commandHolder))
				{
					if (_commandHolder != null)
					{
						// A holder already associated with the current one is ignored, so the
						// toolbar keeps its current holder and InitCompleted subscription.
						if (value != null && _commandHolder.IsAssociatedWith(value))
							return;
						// The handler is detached from the old holder before the field changes.
						// Otherwise the old holder would keep the toolbar alive and still call
						// back.
						_commandHolder.InitCompleted -= new EventHandler(OnCommandHolderChanged);
					}
					_commandHolder = value;
					((IC1StyledControl)this).RecreateStyleDescriptor();

					if (_commandHolder != null)
					{
						_commandHolder.InitCompleted += new EventHandler(OnCommandHolderChanged);
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the toolbar is floating.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1ToolBar.Floating", "Indicates whether the toolbar is floating.")]
		public bool Floating
		{
			get { return _tbint.InHost; }
		}

		/// <summary>
		/// Indicates whether the toolbar is in horizontal or vertical alignment
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.Horizontal", "Gets or sets the orientation of the toolbar.")]
		[DefaultValue(true)]
		[Browsable(true)]
		public bool Horizontal
		{
			get { return _tbint.Horizontal; }
			set
			{
				if (_tbint.Horizontal != value)
				{
					_tbint.Horizontal = value;
					ApplyToolBarStyle();
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					this.OnHorizontalChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the movable value of the toolbar
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.Movable", "Gets or sets the value indicating whether the toolbar can be moved by the user.")]
		[RefreshProperties(RefreshProperties.All)]
		public bool Movable
		{
			get
			{
				// At run time a docked movable toolbar still reports false while its parent dock
				// is disabled. Parent is not null here because IsDockedMovable requires a
				// CalviNixDock parent.
				if (DesignMode)
					return IsDockedMovable;
				else
					return IsDockedMovable && Parent.Enabled;
			}
			set
			{
				bool old = IsDockedMovable;
				this._movable = value;
				// A DropDownMenu style forces _movable back to false right after it is assigned.
				ApplyToolBarStyle();
				// A movable toolbar cannot be docked, so Dock is reset to None through the
				// designer-aware property.
				if (Movable)
				{
					TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
				}
				if (old != IsDockedMovable)
				{
					((IBarInternal)this).Refresh();
				}
			}
		}

		/// <summary>
		/// Resets Movable property (ambient)
		/// </summary>
		protected internal void ResetMovable()
		{
			_movable = true;
		}

		/// <summary>
		/// Determines if Movable property has changed
		/// </summary>
		protected internal bool ShouldSerializeMovable()
		{
			return _movable == false;
		}

		internal bool IsDockedMovable
		{
			get
			{
				// At design time only the flag and a CalviNixDock parent matter. At run time the
				// toolbar must also be undocked and hosted by a Form.
				if (DesignMode)
					return _movable && Parent is CalviNixDock;
				else
					return _movable && Parent is CalviNixDock && Dock == DockStyle.None
						&& ((IBarInternal)this).MasterParent is Form;
			}
		}
		/// <summary>
		/// Gets or sets the layout of the buttons when the toolbar is horizontal
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLayoutHorz", "Gets or sets the layout of the buttons when the toolbar is horizontal.")]
		[DefaultValue(ButtonLayoutEnum.TextOnRight)]
		public ButtonLayoutEnum ButtonLayoutHorz
		{
			get { return _buttonLayoutHorz; }
			set
			{
				if (_buttonLayoutHorz != value)
				{
					_buttonLayoutHorz = value;
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonLayoutHorzChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the layout of the buttons when the toolbar is vertical
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLayoutVert", "Gets or sets the layout of the buttons when the toolbar is vertical.")]
		[DefaultValue(ButtonLayoutEnum.TextBelow)]
		public ButtonLayoutEnum ButtonLayoutVert
		{
			get { return _buttonLayoutVert; }
			set
			{
				if (_buttonLayoutVert != value)
				{
					_buttonLayoutVert = value;
					ApplyToolBarStyle();
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonLayoutVertChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the default look of the buttons on horizontal toolbars
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLookHorz", "Gets or sets the default look of the buttons when the toolbar is horizontal.")]
		[DefaultValue(ButtonLookFlags.Default)]
		public ButtonLookFlags ButtonLookHorz
		{
			get { return _buttonLookHorz; }
			set
			{
				if (_buttonLookHorz != value)
				{
					_buttonLookHorz = value;
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonLookHorzChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Gets or sets the default look of the buttons on vertical toolbars
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLookVert", "Gets or sets the default look of the buttons when the toolbar is vertical.")]
		[DefaultValue(ButtonLookFlags.Default)]
		public ButtonLookFlags ButtonLookVert
		{
			get { return _buttonLookVert; }
			set
			{
				if (_buttonLookVert != value)
				{
					_buttonLookVert = value;
					ApplyToolBarStyle();
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonLookVertChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum size (width and height) of button in toolbar.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ToolBar.MinButtonSize", "Gets or sets the minimum size (width and height) of button in toolbar.")]
		[DefaultValue(24)]
		public int MinButtonSize
		{
			get { return _tbint.ItemSize2; }
			set
			{
				if (_tbint.ItemSize2 != value)
				{
					_tbint.ItemSize2 = value;
					// The add-in may clamp or reject the value. The relayout and the change event
					// happen only when the value was stored as given.
					if (_tbint.ItemSize2 == value)
					{
						CommandLinks.SetAllUsed(false);
						((IBarInternal)this).Refresh();
						OnMinButtonSizeChanged(EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the button width for the toolbar
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.ButtonWidth", "Gets or sets the width for all buttons (applies to horizontal toolbars only; if 0, buttons are individually sized).")]
		[DefaultValue(0)]
		public int ButtonWidth
		{
			get { return _tbint.ButtonWidth; }
			set
			{
				if (_tbint.ButtonWidth != value)
				{
					_tbint.ButtonWidth = value;
					// The same check as MinButtonSize: the event is raised only when the add-in
					// accepted the width unchanged.
					if (value == _tbint.ButtonWidth)
					{
						CommandLinks.SetAllUsed(false);
						((IBarInternal)this).Refresh();
						OnButtonWidthChanged(EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether a customize button to the toolbar
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.CustomizeButton", "Gets or sets the visibility of customize button.")]
		[DefaultValue(false)]
		public bool CustomizeButton
		{
			get { return this._customizeButton; }
			set
			{
				if (_customizeButton != value)
				{
					// Turning on the customize button outside a dockable parent throws instead of
					// being ignored.
					if (value && !IsDockableParent())
					{
						throw new CalviNixException(Strings.OnlyDockedBarsCustomizable);
					}

					_customizeButton = value;
					ApplyToolBarStyle();
					((IBarInternal)this).Refresh();
					OnCustomizeButtonChanged(EventArgs.Empty);
				}
			}
		}

		internal bool IsDockableParent()
		{
            // A toolbar with no parent counts as dockable, so the property can be set before the
            // control is added to a form.
            return Parent == null || Parent is CalviNixDock || Parent is DockHost;
        }


		/// <summary>
		/// Gets or sets whether a value ButtonLookHorz is used to format buttons
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLookEnforceHorz", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookHorz.")]
		[DefaultValue(false)]
		public bool ButtonLookEnforceHorz
		{
			get { return _buttonLookEnforceHorz; }
			set
			{
				if (_buttonLookEnforceHorz != value)
				{
					_buttonLookEnforceHorz = value;
					((IBarInternal)this).Refresh();
					OnButtonLookEnforceHorzChanged(EventArgs.Empty);
				}

			}
		}
		/// <summary>
		/// Gets or sets whether a value ButtonLookVert is used to format buttons
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ButtonLookEnforceVert", "Gets or sets the value indicating whether to force all buttons to comply with ButtonLookVert.")]
		[DefaultValue(false)]
		public bool ButtonLookEnforceVert
		{
			get { return _buttonLookEnforceVert; }
			set
			{
				if (_buttonLookEnforceVert != value)
				{
					_buttonLookEnforceVert = value;
					((IBarInternal)this).Refresh();
					OnButtonLookEnforceVertChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the CommandLinks collection of the toolbar.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.CommandLinks", "Gets the collection of commandlinks.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalviNixLinks CommandLinks
		{
			get { return _comLinks; }
		}

		internal C1VisibleLinks VisibleLinksInternal
		{
			get { return _visLinks; }
		}

		/// <summary>
		/// Gets the current ButtonLayout which depends on Horizontal
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonLayoutEnum ButtonLayoutCurrent
		{
			get
			{
				// Horizontal decides which of the two layouts applies.
				return Horizontal ? _buttonLayoutHorz : _buttonLayoutVert;
			}
		}

		/// <summary>
		/// Gets the current ButtonLook which depends on Horizontal
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonLookFlags ButtonLookCurrent
		{
			get
			{
				ButtonLookFlags look = 
					Horizontal ? _buttonLookHorz : _buttonLookVert;
				// Zero flags are treated as Image, so a toolbar with the default look shows
				// images.
				if (0 == look)
					look = ButtonLookFlags.Image;
				return look;
			}
		}

		/// <summary>
		/// Gets the current ButtonLookEnforce which depends on Horizontal
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ButtonLookEnforceCurrent
		{
			get
			{
				return Horizontal ? _buttonLookEnforceHorz : _buttonLookEnforceVert;
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1ToolBar.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.")]
		[DefaultValue(false)]
		public bool BackImageInImageBar
		{
			get { return _backImageInImageBar; }
			set
			{
				_backImageInImageBar = value;
				if (_visualStyleDescriptor != null)
					_visualStyleDescriptor.Reset();
			}
		}

		/// <summary>
		/// Gets or sets the border line around the toolbar.
		/// </summary>
		[C1Category("Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(UITypeEditor), typeof(UITypeEditor))]
		public C1Border Border
		{
			get { return _border; }
			set
			{
				if (this._border != value)
				{
					this._border = value;
					// Assigning a border not yet owned by this toolbar gives it this toolbar as
					// owner. Ownership change is expected to raise BorderChanged itself. A border
					// already owned only raises the event here.
					if (this._border.Owner != this)
					{
						this._border.Owner = this;
					}
					else
					{
						OnBorderChanged(EventArgs.Empty);
					}

					((IBarInternal)this).Refresh();
				}
			}
		}

		/// <summary>
		/// Resets the Border property to its default value.
		/// </summary>
		public void ResetBorder()
		{
			this._border.Reset();
		}

		/// <summary>
		/// Determines whether the Border property should persist.
		/// </summary>
		protected bool ShouldSerializeBorder()
		{
			return !this._border.IsEmpty();
		}

		/// <summary>
		/// Gets or sets the value indicating whether the toolbar automatically adjusts its size to fit all items.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.AutoSize", "Gets or sets the value indicating whether the toolbar automatically adjusts it size to fit all items.")]
		[DefaultValue(true)]
		[RefreshProperties(RefreshProperties.All)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Browsable(true)]
		public new bool AutoSize
		{
			get { return _autoSize; }
			set
			{
				if (this._autoSize != value)
				{
					this._autoSize = value;
					// AutoSize changes restart the layout from the first item.
					_tbint.FirstVisibleIndex = 0;
					CommandLinks.SetAllUsed(false);
					// AutoSize and docking exclude each other. Turning AutoSize on undocks, and
					// turning it off inside a C1OutPage fills the page.
					if (this._autoSize)
					{
						TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.None);
					}
					else if (Parent is C1OutPage)
					{
						TypeDescriptor.GetProperties(this)["Dock"].SetValue(this, DockStyle.Fill);
					}
					_tbint.OnLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets Button Alignment of buttons on vertical toolbar (Left,Center,Right)
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.ButtonAlign", "Gets or sets the button alignment for vertical toolbars.")]
		[DefaultValue(System.Drawing.StringAlignment.Center)]
		public System.Drawing.StringAlignment ButtonAlign
		{
			get { return _buttonAlign; }
			set
			{
				if (this._buttonAlign != value)
				{
					_buttonAlign = value;
					ApplyToolBarStyle();
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnButtonAlignChanged(EventArgs.Empty);
				}
			}
		}

		private ToolBarStyleEnum _toolBarStyle = ToolBarStyleEnum.Default;
		/// <summary>
		/// Gets or sets the ToolBar style
		/// </summary>
		[C1Category("Layout")]
		[C1Description("C1ToolBar.ToolBarStyle", "Gets or sets the style of the toolbar.")]
		[DefaultValue(ToolBarStyleEnum.Default)]
		public ToolBarStyleEnum ToolBarStyle
		{
			get { return _toolBarStyle; }
			set
			{
				if (_toolBarStyle != value)
				{
					_toolBarStyle = value;
					ApplyToolBarStyle();
					// Returning to the Default style in the designer restores the vertical
					// defaults that DropDownMenu had overwritten. At run time they keep the menu
					// values.
					if (_toolBarStyle == ToolBarStyleEnum.Default && this.DesignMode)
					{
						// Reset values to defaults
						_buttonAlign = StringAlignment.Center;
						_buttonLookVert = ButtonLookFlags.Default;
						_buttonLayoutVert = ButtonLayoutEnum.TextBelow;
					}
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnToolBarStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating what can be customized in this toolbar
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.CustomizeOptions", "Gets or sets the value indicating what can be customized in this toolbar.")]
		[Localizable(true)]
		[DefaultValue(CustomizeOptionsFlags.AllowAll)]
		public CustomizeOptionsFlags CustomizeOptions
		{
			get { return _customizeOptions; }
			set
			{
				// The validator set up in InitToolBar decides whether the new flags may replace
				// the current ones. Values it rejects are ignored.
				if (_updateValidator.NeedsUpdate(this._customizeOptions, value))
				{
					this._customizeOptions = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether the toolbar should wrap.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.Wrap", "Gets or sets the value indicating whether to wrap the toolbar or show a \"More...\" button if not all items fit on a single line.")]
		[DefaultValue(false)]
		public bool Wrap
		{
			get
			{
				// A toolbar in a floating host always wraps, and attempts to change Wrap there are
				// ignored.
				if (_tbint.InHost)
				{
					return true;
				}
				return _tbint.Stacked;
			}
			set
			{
				if (_tbint.InHost)
				{
					return;
				}

				if (_tbint.Stacked != value)
				{
					_tbint.Stacked = value;

					_tbint.OnLayout();
					Invalidate();
					OnWrapChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Indicates whether the WrapText should wrap.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.WrapText", "Gets or sets the value indicating whether to wrap text in links when ButtonWidth is greater than zero and text doesn't fit.")]
		[DefaultValue(false)]
		public bool WrapText
		{
			get { return this._wrapText; }
			set
			{
				if (_wrapText != value)
				{
					_wrapText = value;
					// Ensure items are relayout (in case ButtonWidth > 0)
					CommandLinks.SetAllUsed(false);
					((IBarInternal)this).Refresh();
					OnWrapTextChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Indicates whether the toolbar is in customize mode.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1ToolBar.CustomizeMode", "Indicates whether the toolbar is in customize mode.")]
		public bool CustomizeMode
		{
			get { return _tbint.CustMode; }
		}

		/// <summary>
		/// Indicates whether clicking an item on the menu that is automatically created when some items do not 
		/// fit on the toolbar causes the menu to be closed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the toolbar closes when an item on that menu is clicked.")]
		[DefaultValue(true)]
		public bool CloseMoreOnItemClick
		{
			get { return this._closeOnMoreButtonClicked; }
			set { this._closeOnMoreButtonClicked = value; }
		}

		/// <summary>
		/// Indicates whether tooltip texts displayed on toolbars
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1ToolBar.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over toolbutton.")]
		public bool ShowToolTips
		{
			get
			{
				// An explicit value wins. Otherwise the holder's toolbar tooltip setting is used,
				// and without a holder tooltips are shown.
				if (_showToolTipsNullable != null)
				{
					return _showToolTipsNullable.Value;
				}
				return _commandHolder == null || _commandHolder.ShowToolbarTooltips;
			}
			set
			{
				if (_showToolTipsNullable != value)
				{
					_showToolTipsNullable = value;
					OnShowToolTipsChanged(EventArgs.Empty);

					// The getter is read after the field changes, so a tooltip showing when
					// tooltips are turned off is hidden.
					if (!ShowToolTips)
					{
						HideTooltip();
					}
				}
			}
		}

		/// <summary>
		/// Returns ShowToolTips to following the command holder.
		/// </summary>
		internal void ClearShowToolTips()
		{
			_showToolTipsNullable = null;
		}

		/// <summary>
		/// Indicates whether the <see cref="ShowToolTips"/> property has changed from its default value.
		/// </summary>
		protected bool ShouldSerializeShowToolTips()
		{
			return _showToolTipsNullable != null;
		}

		/// <summary>
		/// The external instance of C1SuperTooltip class used to display tooltips. 
		/// If not set, the commandholder's SuperTooltip is used.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("SuperTooltip", "The external instance of C1SuperTooltip class used to display tooltips.")]
		public C1SuperTooltipBase SuperTooltip
		{
			// The toolbar's own tooltip wins over the command holder's.
			get { return _tooltip ?? _commandHolder?.SuperTooltip; }
			set
			{
				if (!ReferenceEquals(_tooltip, value))
				{
					// A visible tooltip is hidden through the old instance before it is replaced,
					// so it is not left open.
					HideTooltip();
					_tooltip = value;
				}
			}
		}

		/// <summary>
		/// Returns SuperTooltip to the holder's tooltip without hiding the one now showing.
		/// </summary>
		internal void ClearSuperTooltip()
		{
			_tooltip = null;
		}

		/// <summary>
		/// Indicates whether the SuperTooltip property is set to non-null value.
		/// </summary>
		/// <returns>True if the value of the property is not null, false otherwise</returns>
		protected bool ShouldSerializeSuperTooltip()
		{
			return _tooltip != null;
		}

		private void HideTooltip()
		{
			C1SuperTooltipBase tooltip = this.SuperTooltip;
			if (tooltip != null && tooltip.Active)
			{
				tooltip.Hide();
			}
		}

		/// <summary>
		/// Called after the VisualStyle property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			_tbint.OnLayout();

			CalviNixDock.InvalidateDocks(FindForm());
			if (VisualStyleChanged != null)
				VisualStyleChanged(this, e);
		}

		/// <summary>
		/// Called after the Wrap property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnWrapChanged(EventArgs e)
		{
			if (this.WrapChanged != null)
				this.WrapChanged(this, e);
		}

		/// <summary>
		/// Called after the WrapText property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnWrapTextChanged(EventArgs e)
		{
			if (this.WrapTextChanged != null)
				this.WrapTextChanged(this, e);
		}

		/// <summary>
		/// Called when the Reset command from customize dialog is clicked.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected internal virtual void OnReset(EventArgs e)
		{
			if (this.Reset != null)
				this.Reset(this, e);
		}

		/// <summary>
		/// Called when the ButtonAlign Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnButtonAlignChanged(EventArgs e)
		{
			if (this.ButtonAlignChanged != null)
				this.ButtonAlignChanged(this, e);
		}

		/// <summary>
		/// Called when the ButtonWidth Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnButtonWidthChanged(EventArgs e)
		{
			if (this.ButtonWidthChanged != null)
				this.ButtonWidthChanged(this, e);
		}

		/// <summary>
		/// Called when the MinButtonSize Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnMinButtonSizeChanged(EventArgs e)
		{
			if (this.MinButtonSizeChanged != null)
				this.MinButtonSizeChanged(this, e);
		}

		/// <summary>
		/// Called when the CustomizeButton Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnCustomizeButtonChanged(EventArgs e)
		{
			if (this.CustomizeButtonChanged != null)
				this.CustomizeButtonChanged(this, e);
		}

		/// <summary>
		/// Called when the ToolBarStyle Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnToolBarStyleChanged(EventArgs e)
		{
			if (this.ToolBarStyleChanged != null)
				this.ToolBarStyleChanged(this, e);
		}

		/// <summary>
		/// Called when the Horizontal Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnHorizontalChanged(EventArgs e)
		{
			if (this.HorizontalChanged != null)
				this.HorizontalChanged(this, e);
		}

		/// <summary>
		/// Called when the Border Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnBorderChanged(EventArgs e)
		{
			if (this.BorderChanged != null)
				this.BorderChanged(this, e);
		}

		/// <summary>
		/// When overridden, raises the <see cref="E:C1.Win.CalviNix.C1ToolBar.MeasureFloatingCaption"/> event.
		/// </summary>
		/// <param name="e">MeasureFloatingCaptionEventArgs</param>
		protected virtual void OnMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			if (this.MeasureFloatingCaption != null)
				this.MeasureFloatingCaption(this, e);
		}

		/// <summary>
		/// When overridden, raises the <see cref="E:C1.Win.CalviNix.C1ToolBar.DrawFloatingCaption"/> event.
		/// </summary>
		/// <param name="e">DrawFloatingCaptionEventArgs</param>
		protected virtual void OnDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			if (this.DrawFloatingCaption != null)
				this.DrawFloatingCaption(this, e);
		}

		/// <summary>
		/// Called when the BackHiColor Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			// As with BackColor, a non-empty highlight color switches to the Custom style before
			// handlers run.
			if (ShouldSerializeBackHiColor())
			{
				VisualStyle = VisualStyle.Custom;
			}
			if (BackHiColorChanged != null)
				BackHiColorChanged(this, e);
		}

		/// <summary>
		/// Called when the ForeHiColor Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (ShouldSerializeForeHiColor())
			{
				VisualStyle = VisualStyle.Custom;
			}

			if (ForeHiColorChanged != null)
				ForeHiColorChanged(this, e);
		}

		/// <summary>
		/// Called when the ButtonLookHorz Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnButtonLookHorzChanged(EventArgs e)
		{
			if (ButtonLookHorzChanged != null)
				ButtonLookHorzChanged(this, e);
		}

		/// <summary>
		/// Called when the ButtonLookVert Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnButtonLookVertChanged(EventArgs e)
		{
			if (ButtonLookVertChanged != null)
				ButtonLookVertChanged(this, e);
		}

		/// <summary>
		/// Called when the ButtonLookEnforceHorz Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnButtonLookEnforceHorzChanged(EventArgs e)
		{
			if (ButtonLookEnforceHorzChanged != null)
				ButtonLookEnforceHorzChanged(this, e);
		}

		/// <summary>
		/// Called when the ButtonLookEnforceVert Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnButtonLookEnforceVertChanged(EventArgs e)
		{
			if (ButtonLookEnforceVertChanged != null)
				ButtonLookEnforceVertChanged(this, e);
		}

		/// <summary>
		/// Called when the ButtonLayoutHorz Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnButtonLayoutHorzChanged(EventArgs e)
		{
			if (ButtonLayoutHorzChanged != null)
				ButtonLayoutHorzChanged(this, e);
		}

		/// <summary>
		/// Called when the ButtonLayoutVert Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnButtonLayoutVertChanged(EventArgs e)
		{
			if (ButtonLayoutVertChanged != null)
				ButtonLayoutVertChanged(this, e);
		}

		/// <summary>
		/// Called when the ShowToolTips Property has changed.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (ShowToolTipsChanged != null)
				ShowToolTipsChanged(this, e);
		}

		internal bool IsDesignTime
		{
			get
			{
				return this.DesignMode;
			}
		}

		#endregion

		internal bool IsRelayoutSuspended
		{
			get { return _relayoutSuspended; }
			set { _relayoutSuspended = value; }
		}

		internal Point? CachedLocation
		{
			get
			{
				// The first read takes the saved location. In the designer, later reads follow the
				// live location.
				if (!_cachedLocation.HasValue)
					_cachedLocation = SavedLocation;
				else if (DesignMode)
					_cachedLocation = Location;
				return _cachedLocation;
			}
			set
			{
				_cachedLocation = value;
				// Setting the cached location also sets the designer location, so SavedLocation
				// returns it.
				_designerLocation = value;
			}
		}

		internal Size GetHorizontalSize()
		{
			return _tbint.CalcContentSize(true);
		}

		internal Size GetVerticalSize()
		{
			return _tbint.CalcContentSize(false);
		}

		internal bool IsChildStyle
		{
			// Tests a single bit of the window style in CreateParams.
			get { return (CreateParams.Style & 0x10000000) == 0x10000000; }
		}

		private void ApplyToolBarStyle()
		{
			// The DropDownMenu style forces a vertical, left-aligned, text-and-image layout and
			// turns off moving and customizing. The fields are set directly, so no change events
			// fire for them.
			if (_toolBarStyle == ToolBarStyleEnum.DropDownMenu)
			{
				_buttonAlign = StringAlignment.Near;
				_tbint.Horizontal = false;
				_buttonLookVert = ButtonLookFlags.TextAndImage;
				_buttonLayoutVert = ButtonLayoutEnum.TextOnRight;
				_movable = false;
				_customizeButton = false;
			}
		}

		internal void RaiseMeasureFloatingCaption(MeasureFloatingCaptionEventArgs e)
		{
			OnMeasureFloatingCaption(e);
		}

		internal void RaiseDrawFloatingCaption(DrawFloatingCaptionEventArgs e)
		{
			OnDrawFloatingCaption(e);
		}

		internal void RaiseBorderChanged()
		{
			OnBorderChanged(EventArgs.Empty);
		}

		void IDragTarget.BeginDrag()
		{
			// While dragging, location changes come from the user and are not saved as
			// SavedLocation.
			_locationByUser = true;
		}

		void IDragTarget.EndDrag()
		{
			_locationByUser = false;
		}

		void IDragTarget.UpdateDrag(Point location)
		{
			Location = location;
		}
	}
}
