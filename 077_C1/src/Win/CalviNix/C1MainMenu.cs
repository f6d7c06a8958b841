using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Localization;
using C1.Win.CalviNix.Design;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The main menu control, docked at the top of its form.
	/// </summary>
	[LicenseProvider()]
	[Designer(typeof(C1.Win.CalviNix.Design.C1MainMenuDesigner))]
	[DesignerCategory("Form")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1.Win.CalviNix.C1MainMenu), "C1MainMenu.png")]
	public class C1MainMenu : Control, ICommandBarHost, C1.Win.C1Themes.Shared.IC1ThemeControl, C1.Win.C1Themes.Shared.IThemeElement
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1MainMenu"/> class.
		/// </summary>
		public C1MainMenu()
		{
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1MainMenu), this);
			Initialize();
		}

		/// <summary>
		/// This skips license validation for instances built internally by the library.
		/// </summary>
		internal C1MainMenu(bool noLicense)
		{
			Initialize();
		}

		private void Initialize()
		{
			// The bar layout must exist before the links and the appearance object, because later
			// calls in this method and the overrides go straight to _barImp.
			_barImp = new CommandLinkBarLayout(this);
			_visibleLinks = new VisibleLinkCollection(this);
			_links = new CalviNixLinks(this);
			_themer = new VisualStyleSettings(this, "VisualStyle");
			((IStyledControl)this).ResumeLocationTracking();
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			// The base properties are written directly because the new Dock and TabStop properties
			// on this class ignore assignments.
			base.Dock = DockStyle.Top;
			base.TabStop = false;
		}

		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing">True to release managed resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The themer is disposed only on an explicit Dispose. Unhooking from the parent form
			// also happens on the finalizer path.
			if (disposing && _themer != null)
			{
				_themer.Dispose();
				_themer = null;
			}
			_OnLeaveFormCycle();
			// Open command bars are closed only if this menu is still registered, so that
			// disposing an unregistered instance leaves other menus' popups open.
			if (ComponentRegistry.GetInstance().Contains(this))
				CommandBarBase.CloseAll(false);
			base.Dispose(disposing);
		}

		#endregion

		#region Private fields

		private CalviNixHolder	_holder;
		private VisibleLinkCollection	_visibleLinks;
		private CalviNixLinks	_links;
		private LookAndFeelBase _appearance;
		private VisualStyleSettings _themer;

		#endregion

		#region Protected fields

		private CommandLinkBarLayout	_barImp;					// Bar implementation
		private Control				_control;					// Parent of this bar
		private bool				_useCustomFont;				// True if there is a custom Font
		private bool 				_showToolTips	= false;	// True to show tool tips
		private bool				_closeMoreOnItemClick = true;		// True to close more menu when command clicked
		private IntPtr				_stdMDIMenu = IntPtr.Zero;	// Handle of standard mdi menu
		private bool				_canMerge = true;			// True to merge the child mdi menubar
		private Color				_bkColor = Color.Empty;	// Menu back color
		private bool				_backImageInImageBar;
		private bool _hideFirstDelimiter = false;
		/// <summary>Gets or sets a value indicating whether the control should hide the first delimiter.</summary>
		[C1Description(typeof(CommandStrings), "C1MainMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter."), C1Category(typeof(CommandStrings), "Appearance"), DefaultValue(false)]
		public bool HideFirstDelimiter
		{
			get { return _hideFirstDelimiter; }
			set
			{
				_hideFirstDelimiter = value;
			}
		}
		#endregion

		#region Events
		/// <summary>Occurs when the value of the <see cref="C1MainMenu.Wrap"/> property changes.</summary>
		[C1Description(typeof(CommandStrings), "C1MainMenu.WrapChanged", "Occurs when the value of the Wrap property changes.")]
		public event EventHandler WrapChanged;

		/// <summary>Occurs when the value of the <see cref="C1MainMenu.ShowToolTips"/> property changes.</summary>
		[C1Description(typeof(CommandStrings), "C1MainMenu.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
		public event EventHandler ShowToolTipsChanged;

		/// <summary>Occurs when the value of the <see cref="C1MainMenu.CanMerge"/> property changes.</summary>
		[C1Description(typeof(CommandStrings), "C1MainMenu.CanMergeChanged", "Occurs when the value of the CanMerge property changes.")]
		public event EventHandler CanMergeChanged;

		/// <summary>Occurs when the value of the <see cref="C1MainMenu.BackHiColor"/> property changes.</summary>
		[C1Description(typeof(CommandStrings), "C1Bar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
		public event EventHandler BackHiColorChanged;
		/// <summary>Occurs when the value of the <see cref="C1MainMenu.ForeHiColor"/> property changes.</summary>
		[C1Description(typeof(CommandStrings), "C1Bar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
		public event EventHandler ForeHiColorChanged;
		/// <summary>Occurs when the current command link changes.</summary>
		[C1Description(typeof(CommandStrings), "C1Bar.CurrentLinkChanged", "Occurs when the current command link changes.")]
		public event CommandLinkEventHandler CurrentLinkChanged;

		/// <summary>
		/// Occurs when CommandLink item needs measuring. It's a chance to customize the link
		/// by altering it's properties.
		/// </summary>
		public event MeasureLinkEventHandler MeasureLink;

		/// <summary>
		/// Occurs when CommandLink item needs drawing. It's a chance to customize the item
		/// by altering it's properties or draw the item fully manually.
		/// </summary>
		public event DrawLinkEventHandler DrawLink;

		/// <summary>
		/// Occurs after the bar is drawn. It's a chance to do something after the control is drawn.
		/// </summary>
		public event DrawBarEventHandler DrawBar;

		/// <summary>
		/// Occurs when layout of the CommandLink has been and the link is about to be drawn. 
		/// It's a chance to alter layout of the particular link before it's actually drawn.
		/// </summary>
		public event LayoutLinkEventHandler LayoutLink;

		/// <summary>Occurs when the VisualStyle property has changed.</summary>
		[C1Description(typeof(CommandStrings), "Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged;

		#endregion

		#region Events handling methods
		// handles parent Layout event
		void OnParentLayout(object sender, LayoutEventArgs e)
		{
			// move to the end of the z-order so the menu docks on top
			Control ctrl = sender as Control;
			// Windows Forms docks the controls with the highest index first, so moving the menu to
			// the last index keeps it at the very top above other top-docked controls.
			if (ctrl.Controls.Contains(this))
				ctrl.Controls.SetChildIndex(this, ctrl.Controls.Count - 1);

			// recalculate layout
			_barImp.Suspended(true);
			_barImp.Reset();
		}

		/// <summary>
		/// The MDI system button toolbar is laid out again before the bar is reset, so the width
		/// reported by SysWidth already matches the new form size.
		/// </summary>
		void OnParentSizeChanged(object sender, EventArgs e)
		{
			if (_sysMenu != null)
				_sysMenu.LayoutToolBar();

			_barImp.Suspended(true);
			_barImp.Reset();
		}

		/// <summary>
		/// Raises the <see cref="C1MainMenu.WrapChanged"/> event.
		/// </summary>
		/// <param name="e">EventArgs object that contains the event data.</param>
		protected virtual void OnWrapChanged(EventArgs e)
		{
			if (WrapChanged != null)
				WrapChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="C1MainMenu.CanMergeChanged"/> event.
		/// </summary>
		/// <param name="e">EventArgs object that contains the event data.</param>
		protected virtual void OnCanMergeChanged(EventArgs e)
		{
			if (CanMergeChanged != null)
				CanMergeChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="C1MainMenu.BackHiColorChanged"/> event.
		/// </summary>
		/// <param name="e">EventArgs object that contains the event data.</param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			// A user-set highlight colour switches the control to Custom. Through ResetColors this
			// path is not reached, because the Reset methods write the field directly and raise no
			// event.
			if (ShouldSerializeBackHiColor())
				VisualStyle = VisualStyle.Custom;

			if (BackHiColorChanged != null)
				BackHiColorChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="C1MainMenu.ForeHiColorChanged"/> event.
		/// </summary>
		/// <param name="e">EventArgs object that contains the event data.</param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (ShouldSerializeForeHiColor())
				VisualStyle = VisualStyle.Custom;

			if (ForeHiColorChanged != null)
				ForeHiColorChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="C1MainMenu.VisualStyleChanged"/> event.
		/// </summary>
		/// <param name="e">EventArgs object that contains the event data.</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// update visual styles of all explorer bars and menus in 
			// the parent form (including self)
			CalviNixDock.UpdateVisualStyle(FindForm());

			if (VisualStyleChanged != null)
				VisualStyleChanged(this, e);
		}
		#endregion

		#region Overrides

		// called when the parent changes...
		// must register ourselves in the parent's peer-registry
		/// <summary>
		/// Overrides the OnParentChanged method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnParentChanged(EventArgs e)
		{
			// get default commandholder
			if (Parent != null && CommandHolder == null)
				CommandHolder = CommandBarBase.GetCommandHolder(Parent);

			// unsubscribe to the old form
			if (_control != null)
			{
				_control.Resize -= new EventHandler(OnParentSizeChanged);
				_control.Layout -= new LayoutEventHandler(OnParentLayout);
			}
			_control = null;

			// get the Form containing the control
			_control = FindForm();
            // When the menu is not on a Form, for example inside a hosted control, the top-level
            // control is used, so resize tracking still works.
            if (_control == null)
                _control = ControlHelper.GetRootControl(this);

			if ( _control != null )
			{
				// subscribe to a new form
				_control.Resize += new EventHandler(OnParentSizeChanged);
				_control.Layout += new LayoutEventHandler(OnParentLayout);

				// reset cached appearance
				_appearance.ResetSchemeBitmap();

				// attach monitor to the commandholder
				if ( _holder != null )
					_holder.Attach(this);
			}

			// default processing
			base.OnParentChanged(e);
		}

		/// <summary>
		/// Overrides the OnPaint method
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// redraw what needs redrawing
			_barImp.DrawBar(e);

            // call default OnPaint
			base.OnPaint(e);
		}

		/// <summary>
		/// Overrides the OnResize method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnResize(EventArgs e)
		{
			// recalculate
			_barImp.Suspended(true);
			_barImp.Reset();

			// redraw
			Invalidate();

			// default processing
			base.OnResize(e);
		}

		/// <summary>
		/// Overrides the OnLocationChanged method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnLocationChanged( EventArgs e )
		{
			// recalculate
			_barImp.Reset();

			// default processing
			base.OnLocationChanged(e);
		}

		/// <summary>
		/// Overrides the OnSystemColorsChanged method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			_appearance.ResetSchemeBitmap();
			_barImp.RefreshCommand();
			base.OnSystemColorsChanged(e);
		}

		/// <summary>
		/// Overrides the InitLayout method.
		/// </summary>
		protected override void InitLayout()
		{
			// Handlers from an earlier parent are removed first, so repeated InitLayout calls do
			// not stack duplicate subscriptions.
			_OnLeaveFormCycle();

			_control = FindForm();
            if (_control == null)
                _control = ControlHelper.GetRootControl(this);

			if ( _control != null )
			{
				_control.Resize += new EventHandler(OnParentSizeChanged);
				_control.Layout += new LayoutEventHandler(OnParentLayout);
			}

			_barImp.Redraw();

			base.InitLayout ();
		}

		/// <summary>
		/// Overrides the OnLayout method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			// relayout
			_barImp.Suspended(true);
			_barImp.Reset();

			// default processing
			base.OnLayout (e);
		}

		/// <summary>
		/// Overrides the OnMouseEnter method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			// At design time mouse input is not passed to the bar, so links never open menus
			// inside the designer. Mouse down and leave go to the bar designer instead.
			if (!this.DesignMode)
			{
				_barImp.ClearLinkOnLeave(e);
				base.OnMouseEnter(e);
			}
		}

		/// <summary>
		/// Overrides the OnMouseHover method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnMouseHover(EventArgs e)
		{
			if (!this.DesignMode)
			{
				_barImp.OnGotFocus(e);
				base.OnMouseHover(e);
			}
		}

		/// <summary>
		/// Overrides the OnMouseDown method
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (!this.DesignMode)
			{
				_barImp.OnMouseDown(e);
				base.OnMouseDown(e);
			}
			else
			{
				if (CalviNix.BarDesignerHelper != null)
					CalviNix.BarDesignerHelper.GetDesigner(this).OnBarMouseDown(e);
			}
		}

		/// <summary>
		/// Overrides the OnMouseMove method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (!this.DesignMode)
			{
				_barImp.ProcessMouseMove(e);
				base.OnMouseMove(e);
			}
		}

		/// <summary>
		/// Overrides the OnMouseUp method
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (!this.DesignMode)
			{
				_barImp.OnMouseUp(e);
				base.OnMouseUp(e);
			}
		}

		/// <summary>
		/// Overrides the OnMouseWheel method
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (!this.DesignMode)
			{
				// Wheel input is fed to the bar as a mouse move, so hot tracking follows the
				// pointer position reported with the wheel event.
				_barImp.OnMouseMove(e);
				base.OnMouseWheel(e);
			}
		}

		/// <summary>
		/// Overrides the OnMouseLeave method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			if (!this.DesignMode)
			{
				_barImp.HandleLeave(e);
				base.OnMouseLeave(e);
			}
			else
			{
				if (CalviNix.BarDesignerHelper != null)
					CalviNix.BarDesignerHelper.GetDesigner(this).OnBarMouseLeave();
			}
		}

		/// <summary>
		/// Overrides the OnBackgroundImageChanged method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnBackgroundImageChanged( EventArgs e )
		{
			base.OnBackgroundImageChanged(e);

			// Clearing the image, as ResetColors does, keeps the current style. Only assigning an
			// image switches to Custom.
			if (BackgroundImage != null)
				VisualStyle = VisualStyle.Custom;
		}

		/// <summary>
		/// Overrides the OnBackgroundImageLayoutChanged method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnBackgroundImageLayoutChanged( EventArgs e )
		{
			_appearance.ResetSchemeBitmap();
			base.OnBackgroundImageLayoutChanged(e);
		}

		/// <summary>
		/// Overrides the OnBackColorChanged method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnBackColorChanged( EventArgs e )
		{
			base.OnBackColorChanged(e);

			// Only an explicitly set colour forces Custom. A reset colour just drops the cached
			// scheme bitmap so the appearance default shows again.
			if (ShouldSerializeBackColor())
			{
				VisualStyle = VisualStyle.Custom;
			}
			else
			{
				// The base constructor can raise this before Initialize has created the appearance
				// object, so the null check is needed here.
				if (_appearance != null)
					_appearance.ResetSchemeBitmap();
			}
		}

		/// <summary>
		/// Overrides the OnForeColorChanged method.
		/// </summary>
		/// <param name="e">An EventArgs object that contains event data.</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged (e);
			// Any change away from the ambient fore colour (the parent's, else the default) forces
			// Custom. Returning to it leaves the current style as it is.
			if (ForeColor != (Parent != null ? Parent.ForeColor : DefaultForeColor))
				VisualStyle = VisualStyle.Custom;
		}

		/// <summary>
		/// Raises the <see cref="C1MainMenu.ShowToolTipsChanged"/> event.
		/// </summary>
		/// <param name="e">EventArgs object that contains the event data.</param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if (ShowToolTipsChanged != null)
				ShowToolTipsChanged(this, e);
		}

		/// <summary>
		/// OnRightToLeftChanged
		/// </summary>
		/// <param name="e"></param>
		protected override void OnRightToLeftChanged ( EventArgs e )
		{
			_barImp.Reset();
			Invalidate();
			
			base.OnRightToLeftChanged(e);
		}

		#endregion

		#region Unavailable properties

		/// <summary>
		/// DockStyle is unavailable and fixed at <see cref="System.Windows.Forms.DockStyle.Top"/>
		/// </summary>
		/// <remarks> This property is hidden, and can not be modified.</remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		new public DockStyle Dock
		{
			// Dock, TabStop and TabIndex are fixed. Their setters discard the value, so code or
			// serialized designer output cannot change them.
			get
			{
				return DockStyle.Top;
			}
			set {}
		}

		/// <summary>
		/// TabStop is unavailable and fixed at <c>false</c>
		/// </summary>
		/// <remarks> This property is hidden, and can not be modified.</remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
		new public bool TabStop
		{
			get
			{
				return false;
			}
			set {}
		}

		/// <summary>
		/// <para>TabIndex is unavailable and fixed at <c>0</c></para>
		/// </summary>
		/// <remarks> This property is hidden, and can not be modified.</remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(0)]
		new public int TabIndex
		{
			get
			{
				return 0;
			}
			set {}
		}		
		#endregion

		#region Public properties

		/// <summary>
		/// <para> Use the <b>VisualStyle</b> property to select the look of the control. You can choose
		/// from the many look combinations available out of the box; choose <b>Custom</b>
		/// to assign one to yourself using new Appearance properties.</para>
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance")]
		[C1Description(typeof(CommandStrings), "Common.VisualStyle", "Gets or sets the visual style of the control."), EditorBrowsable (EditorBrowsableState.Always)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set 
			{
				// This is captured before the field is overwritten, so the change event and the
				// system menu update run only on a real change. The appearance object below is
				// rebuilt even when the value is the same.
				bool call = (_visualStyle != value);
				_visualStyle = value;
				// Custom keeps the user's colours, image and VisualStyleBase. Any predefined style
				// wipes the colours and background image and becomes the new base.
				if (value != VisualStyle.Custom)
				{
					ResetColors();
					VisualStyleBase = value;
				}
	
				// assign the appearance
				((IStyledControl)this).ResumeLocationTracking();

				if (call)
				{
					if (_sysMenu != null)
					{
						_sysMenu.ApplyVisualStyle();
						_barImp.Reset();
					}
					OnVisualStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Whether VisualStyle property changed from the default value.
		/// </summary>
		protected bool ShouldSerializeVisualStyle()
		{
			// A themed or settings-driven style comes from outside at runtime, so it is never
			// written to the designer code. Otherwise only a style other than OfficeXP is
			// serialized.
			if (_isThemed)
				return false;
			if (_themer.IsActive)
				return false;
			return (VisualStyle != VisualStyle.OfficeXP);
		}

		/// <summary>
		/// Gets or sets a value indicating whether access keys are filtered.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(true)]
		public bool FilterAccessKeys
		{
			get { return _filterAccessKeys; }
			set { _filterAccessKeys = value; }
		}

		/// <summary>
		/// Gets or sets the predefined visual style the current appearance is based on.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public VisualStyle VisualStyleBase
		{
			get { return _visualStyleBase; }
			set { _visualStyleBase = value;	}
		}

		/// <summary>
		/// Whether VisualStyleBase property changed from the default value.
		/// </summary>
		protected bool ShouldSerializeVisualStyleBase()
		{
			if (_isThemed)
				return false;
			return (VisualStyleBase != VisualStyle.OfficeXP);
		}

		/// <summary>
		/// Resets the colors and background image set by the user and restores
		/// the default visual style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
			// While a visual-style settings object is active it owns the style, so this reset does
			// nothing at all.
			if (_themer.IsActive)
				return;

			// The colours are cleared before the style is set to OfficeXP. If the style is already
			// OfficeXP, the setter raises no change event, yet the colours are still gone.
			ResetColors();

			// restore VisualStyle after it was reset to Custom
			VisualStyle = VisualStyle.OfficeXP;
			_themer.ResetDefaults();
		}

		private void ResetColors()
		{
			ResetBackColor();
			ResetForeColor();
			ResetBackHiColor();
			ResetForeHiColor();
			BackgroundImage = null;
		}

		/// <summary>
		/// Gets the source of an ambient property value.
		/// </summary>
		/// <param name="propertyName">The name of the ambient property.</param>
		/// <returns>The component providing the value, or null.</returns>
		public Component IC1GetAmbientRootSource(string propertyName)
		{
			// Only VisualStyle has an ambient source. The holder supplies it unless the holder
			// itself is set to Custom.
			if (propertyName == "VisualStyle")
			{
				CalviNixHolder holder = ControlHelper.GetHolderForComponent(this);
				if (holder != null && holder.VisualStyle != VisualStyle.Custom)
					return holder;
			}
			return null;
		}

		/// <summary>
		/// The color used to highlight items that are hot-tracked with the mouse. If this
		/// property is not set or empty, system color <see cref="SystemColors.Highlight"/>
		/// is used.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "C1Bar.BackHiColor", "Gets or sets the background color of the highlighted item."), Browsable(true)]
		public Color BackHiColor
		{
			get
			{
				if (!_bkHighColor.IsEmpty)
					return _bkHighColor;

				// An explicit colour wins. Otherwise the appearance supplies the colour, and
				// SystemColors.Highlight is used only before an appearance exists.
				return _appearance != null ? _appearance.BackHighColor : SystemColors.Highlight;
			}
			set
			{
				if (_bkHighColor != value)
				{
					// The field is set before the event is raised, so handlers and
					// ShouldSerializeBackHiColor already see the new value.
					_bkHighColor = value;
					OnBackHiColorChanged(EventArgs.Empty);

					// update system buttons
					if (_sysMenu != null)
						_sysMenu.ApplyLayout();
				}
			}
		}

		/// <summary>
		/// Resets the back highlight color to its default value.
		/// </summary>
		protected void ResetBackHiColor()
		{
			_bkHighColor = Color.Empty;
		}

		/// <summary>
		/// Whether BackHiColor property changed from the default value.
		/// </summary>
		/// <returns>True if the property has changed from the default.</returns>
		protected bool ShouldSerializeBackHiColor()
		{
			return (!_bkHighColor.IsEmpty);
		}

		/// <summary>
		/// The color of the text of an item that is hot-tracked with the mouse. If this
		/// property is not set or empty, system color <see cref="SystemColors.HighlightText"/>
		/// is used.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Appearance"), C1Description(typeof(CommandStrings), "C1Bar.ForeHiColor", "Gets or sets the text color of the highlighted item."), Browsable(true)]
		public Color ForeHiColor
		{
			get
			{
				if (!_fgHighColor.IsEmpty)
					return _fgHighColor;

				return _appearance != null ? _appearance.ForeHighColor : SystemColors.HighlightText;
			}
			set
			{
				if (_fgHighColor != value)
				{
					_fgHighColor = value;
					OnForeHiColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the fore highlight color to its default value.
		/// </summary>
		protected void ResetForeHiColor()
		{
			_fgHighColor = Color.Empty;
		}

		/// <summary>
		/// Whether ForeHiColor property changed from the default value.
		/// </summary>
		/// <returns>True if the property has changed from the default.</returns>
		protected bool ShouldSerializeForeHiColor()
		{
			return (!_fgHighColor.IsEmpty);
		}

		/// <summary>
		/// Reference an existing <see cref="CalviNixHolder"/> by using this property. Note that this
		/// property must be assigned only once - at design time before the command holder actually
		/// paints and assigns it's appearance.
		/// </summary>
		/// <remarks>This property is hidden in the designer, but can be accessed from code.</remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public CalviNixHolder CommandHolder
		{
			get
			{
				return _holder;
			}
			set
			{
				// assign command holder
				if (value != _holder)
				{
					// detach command holder
					if ( _holder != null && value != null && _holder.Detach(value) )
						return;

					_holder = value;
					((IStyledControl)this).ResumeLocationTracking();
				}
			}
		}

		/// <summary>
		/// Gets the collection of visible links
		/// </summary>
		internal VisibleLinkCollection VisibleLinks
		{
			get { return _visibleLinks; }
		}
		
		/// <summary>
		/// Gets the collection of commandlinks.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1MainMenu.CommandLinks", "Gets the collection of commandlinks.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), C1Category(typeof(CommandStrings), "Behavior")]
		public CalviNixLinks CommandLinks
		{
			get { return _links; }
		}
		
		/// <summary>
		/// Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1MainMenu.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus."), C1Category(typeof(CommandStrings), "Appearance"), DefaultValue(false)]
		public bool BackImageInImageBar
		{
			get { return _backImageInImageBar; }
			set
			{
				_backImageInImageBar = value;
				// The image bar is part of the cached scheme bitmap, so that bitmap has to be
				// rebuilt for the change to show.
				_appearance.ResetSchemeBitmap();
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to wrap the menu or show a "More..." button if not all items fit on a single line.
		/// </summary>
		[C1Category(typeof(CommandStrings), "Behavior")]
		[DefaultValue(true)]
		[C1Description(typeof(CommandStrings), "C1MainMenu.Wrap", "Gets or sets the value indicating whether to wrap the menu or show a \"More...\" button if not all items fit on a single line.")]
		public bool Wrap
		{
			get { return _barImp.HasFocusedCommand; }
			set
			{
				if (_barImp.HasFocusedCommand != value)
				{
					_barImp.SetWrapEnabled(value);
					_barImp.Reset();
					Invalidate();
					OnWrapChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu.
		/// </summary>
		[DefaultValue(true), C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "C1MainMenu.CanMerge", "Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu.")]
		public bool CanMerge
		{
			get { return _canMerge; }
			set
			{
				if (_canMerge != value)
				{
					_canMerge = value;
					OnCanMergeChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the font. When set, the Visual Style changes to Custom.
		/// </summary>
		/// <remarks> 
		/// Provides ambient properties, notification of change for design-time code 
		/// serialization.  
		/// </remarks>
		public override Font Font 
		{
			get 
			{ 
				// Unless a font has been set explicitly, the menu follows the system menu font,
				// not the ambient font of the parent.
				if (_useCustomFont)
					return base.Font;

				return SystemInformation.MenuFont;
			}
			set 
			{ 
				base.Font = value;

				// Assigning null is treated as going back to the system menu font.
				_useCustomFont = value != null;
				// Text widths depend on the font, so the cached link measurements are dropped
				// before the bar is laid out again.
				CommandLinks.InvalidateLinks(false);
				_barImp.Reset();
			}
		}

		/// <summary>
		/// Resets the font to the default value.
		/// </summary>
		/// <remarks> Provides ambient properties. </remarks>
		public override void ResetFont()
		{
			base.ResetFont();
			_useCustomFont = false;
		}

		/// <summary>
		/// Whether the font property has changed from the default.
		/// </summary>
		/// <returns>True if the property has changed from the default.</returns>
		/// <remarks> 
		/// Since the ambient property for Font defaults to a null reference (Nothing
		/// in Visual Basic), Font should be serialized when its value is
		/// non-null.  
		/// </remarks>
		protected bool ShouldSerializeFont()
		{
			return _useCustomFont;
		}

		/// <summary>
		/// Gets or sets the back color. Same as inherited but with the following changes:
		/// 1) Returns the back color of the current appearance if no color is set.
		/// 2) Updates the system buttons of the menu.
		/// </summary>
		/// <remarks>This property provides ambient properties support.</remarks>
		public new Color BackColor
		{
			get
			{
				if (!_bkColor.IsEmpty)
					return _bkColor;

				return _appearance != null ? _appearance.BackColor : SystemColors.Menu;
			}

			set
			{
				// Assigning Color.Empty goes back to the appearance colour, which is
				// SystemColors.Menu before an appearance exists.
				_bkColor = value;
				base.BackColor = value;
				if (_sysMenu != null)
					_sysMenu.ApplyBackColor();
			}
		}

		/// <summary>
		/// Resets the back color to its default value.
		/// </summary>
		/// <remarks>This property provides ambient properties support.</remarks>
		public override void ResetBackColor()
		{
			_bkColor = Color.Empty;
			base.ResetBackColor();
			// The scheme bitmap holds the old colour, so it is rebuilt after the reset.
			_appearance.ResetSchemeBitmap();
		}

		/// <summary>
		/// Whether BackColor property changed from the default value.
		/// </summary>
		/// <returns>True if the property has changed from the default value.</returns>
		/// <remarks>This property provides ambient properties support.</remarks>
		protected bool ShouldSerializeBackColor()
		{
			return (!_bkColor.IsEmpty);
		}

		/// <summary>
		/// If true, automatically show tool tips when mouse hovers button.
		/// </summary>
		[C1Description(typeof(CommandStrings), "C1MainMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item."), C1Category(typeof(CommandStrings), "Behavior"), DefaultValue(false)]
		public bool ShowToolTips
		{
			get { return _showToolTips; }
			set
			{
				if (_showToolTips != value)
				{
					_showToolTips = value;
					OnShowToolTipsChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the menu that is automatically created when
		/// some items do not fit on the mainmenu closes when an item on
		/// that menu is clicked.
		/// </summary>
		[DefaultValue(true), C1Category(typeof(CommandStrings), "Behavior")]
		[C1Description(typeof(CommandStrings), "C1MainMenu.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the mainmenu closes when an item on that menu is clicked.")]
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

		/// <summary>
		/// The Text associated with the control.
		/// </summary>
		/// <remarks> This property is hidden.</remarks>
		[Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Bindable(false)]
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

		/// <summary>
		/// Occurs when the <b>Text</b> property value changes.
		/// </summary>
		/// <remarks> This event is hidden.</remarks>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		new public event EventHandler TextChanged 
		{
			add { base.TextChanged += value; }
			remove { base.TextChanged -= value; }
		}

		#endregion

		#region Internals
		/// <summary>
		/// Initializes the system menu object.
		/// </summary>
		internal void LineSpacing()
		{
			// create the system menu
			if (_sysMenu == null)
			{
				// The system menu object is created only once. Repeated calls reuse it.
				_sysMenu = new MdiSystemMenu(this);
			}
		}

		/// <summary>
		/// Gets the system menu object associated with this control.
		/// </summary>
		internal MdiSystemMenu SysMDIMenu
		{
			get { return _sysMenu; }
		}

		/// <summary>
		/// Updates the MDI child menu of this menu.
		/// </summary>
		internal void TextLayout()
		{
			// nothing to update without an attached system menu tool bar
			if (_sysMenu == null ||
				!_sysMenu.HasToolBar ||
				!_sysMenu.IsAttached)
				return;

			_sysMenu.LayoutToolBar();
		}

		/// <summary>
		/// Gets the width of the system buttons
		/// </summary>
		internal int SysWidth
		{
			get
			{
				// With no system menu the width is 0, so the bar layout gets the full width for
				// links.
				return _sysMenu == null ? 0 : _sysMenu.GetToolBarWidth(); 
			}
		}
		#endregion

		private MdiSystemMenu _sysMenu;						// System menu object

		bool C1.Win.C1Themes.Shared.IThemeElement.Style { get { return _isThemed; } }
		ThemeKeyAdapter C1.Win.C1Themes.Shared.IThemeElement.Alignment2 { get { return _themeInfo; } }

		bool _filterAccessKeys = true;
		bool ICommandBarHost.GetFilterAccessKeys() { return FilterAccessKeys; }

		VisibleLinkCollection ICommandBarHost.VisibleLinks { get { return _visibleLinks; } }
		VisibleLinkCollection ICommandBarHost.LayoutLinks { get { return _barImp.Suspended(); } }

		void ICommandBarHost.ClearLinks()
		{
			_barImp.ClearLinks();
		}

		bool _isThemed;
		ThemeKeyAdapter _themeInfo;
		VisualStyle _visualStyle = VisualStyle.OfficeXP, _visualStyleBase = VisualStyle.OfficeXP;
		Color _bkHighColor = Color.Empty, _fgHighColor = Color.Empty;

		#region IThemeAppliable Members
		/// <summary>
		/// Handle theme change
		/// </summary>
		/// <param name="theme">The theme provider object</param>
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			if (theme == null)
			{
				// Removing the theme always lands on Office2010Blue, not on the style that was in
				// use before the theme was applied.
				this._themeInfo = null;
				this._isThemed = false;
				this.VisualStyle = VisualStyle.Office2010Blue;
			}
			else
			{
				this._themeInfo = new ThemeKeyAdapter(theme);
				// The theme lookup falls back to Custom, so a theme with no VisualStyle entry for
				// this control is treated the same as one that asks for custom theming.
				VisualStyle vs = this._themeInfo.GetValue<VisualStyle>("CalviNix\\C1MainMenu\\VisualStyle", VisualStyle.Custom);
				if (vs == VisualStyle.Custom)
				{
					// This is set before the style assignments so ShouldSerializeVisualStyle
					// already returns false while they run, and the themed style is not written by
					// the designer.
					this._isThemed = true;
					// Setting a predefined style first makes the setter reset colours and set
					// VisualStyleBase to Office2007Blue. The Custom assignment that follows then
					// leaves VisualStyleBase alone, so themed drawing uses that base.
					this.VisualStyle = VisualStyle.Office2007Blue;
					this.VisualStyle = VisualStyle.Custom;
					if (this._themeInfo.GetFlag("CalviNix\\C1MainMenu\\Font"))
						this.Font = this._themeInfo.GetFont("CalviNix\\C1MainMenu\\Font");
				}
				else
				{
					// A theme that names a predefined style is applied as a plain visual style, so
					// no theme adapter is kept and the style is serialized as usual.
					this._themeInfo = null;
					this._isThemed = false;
					this.VisualStyle = vs;
				}
			}

			((IStyledControl)this).ResumeLocationTracking();
			Invalidate();
		}
		#endregion

        #region Bar host implementation

        /// <summary>
        /// This API supports .NET infrastructure and is not intended to be used
        /// directly from your code.
        /// </summary>
        /// <exclude />
        CalviNixHolder ICommandBarHost.CommandHolder
        {
            get { return _holder; }
        }

        System.ComponentModel.ISite ICommandBarHost.Site
        {
            get { return this.Site; }
        }

        void ICommandBarHost.Refresh()
        {
            // Outside the designer there is nothing to draw without a command holder, so the
            // refresh is skipped.
            if (CommandHolder == null && !this.DesignMode)
            {
                return;
            }

            try
            {
                _barImp.Reset();
                Invalidate();
            }
            catch
            {
                // This method may throw an exception from the underlying drawing
                // code which we can safely ignore.
            }
        }

        void ICommandBarHost.Invalidate()
        {
            Invalidate();
        }

        void ICommandBarHost.Invalidate(Rectangle r)
        {
            Invalidate(r);
        }

        void ICommandBarHost.JustSetCurrent(ICommandBarHost parent, CalviNixLink cl)
        {
            if (_barImp != null)
                _barImp.CaptureFocus(parent, cl);
        }

        void ICommandBarHost.JustRestoreCurrent(bool restoreActive)
        {
            if (_barImp != null)
                ((CommandBarBase)_barImp).Dismiss(restoreActive);
        }

        /// <summary>
        /// This API supports .NET infrastructure and is not intended to be used
        /// directly from your code.
        /// </summary>
        /// <exclude />
        Form ICommandBarHost.ParentForm
        {
            get
            {
                // If the cached form has been disposed, the handlers are removed and the form is
                // looked up again, so a stale reference is never returned.
                if (_control == null || _control.IsDisposed)
                {
                    this._OnLeaveFormCycle();

                    _control = this.FindForm();

                    if (_control != null)
                    {
                        this._SubscribeToEventsInFormCycle();
                    }
                }

                // A root control that is not a Form yields null here, even though _control stays
                // set.
                return _control as Form;
            }
            set
            {
                // Only a real change moves the handlers, so assigning the same form again does not
                // subscribe twice.
                if (_control != value)
                {
                    this._OnLeaveFormCycle();

                    _control = value;

                    if (_control != null)
                    {
                        this._SubscribeToEventsInFormCycle();
                    }
                }
            }
        }

        /// <summary>
        /// This API supports .NET infrastructure and is not intended to be used
        /// directly from your code.
        /// </summary>
        /// <exclude />
        Control ICommandBarHost.ParentFormControl { get { return _control; } }

        void ICommandBarHost.Init(CalviNixHolder h, Form f)
        {
            this.CommandHolder = h;
            ((ICommandBarHost)this).ParentForm = f;
        }

        Form ICommandBarHost.HolderParentForm { get { return null; } }

        /// <summary>
        /// This API supports .NET infrastructure and is not intended to be used
        /// directly from your code.
        /// </summary>
        /// <exclude />
        IContainerControl ICommandBarHost.ContainerControl
        {
            get
            {
                Control c = this.Parent;

                // This walks up from the parent to the nearest container control. It returns null
                // when there is none.
                while (c != null)
                {
                    if (c is IContainerControl)
                        break;

                    c = c.Parent;
                }
                return c as IContainerControl;
            }
        }

        /// <summary>
        /// This API supports .NET infrastructure and is not intended to be used
        /// directly from your code.
        /// </summary>
        /// <exclude />
        bool ICommandBarHost.MouseIn(Point p)
        {
            return this.ClientRectangle.Contains(this.PointToClient(p));
        }

        /// <summary>
        /// This API supports .NET infrastructure and is not intended to be used
        /// directly from your code.
        /// </summary>
        /// <exclude />
        bool ICommandBarHost.MouseIn(Point p, out Control ctrl)
        {
            bool result = this.ClientRectangle.Contains(this.PointToClient(p));

            ctrl = null;
            if (result)
            {
                // The first child control that contains the point is returned, in Controls order.
                // ctrl stays null when the point is outside the menu.
                foreach (Control ctr in this.Controls)
                {
                    if (ctr.ClientRectangle.Contains(ctr.PointToClient(p)))
                    {
                        ctrl = ctr;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This API supports .NET infrastructure and is not intended to be used
        /// directly from your code.
        /// </summary>
        /// <exclude />
        LookAndFeelBase IStyledControl.Appearance { get { return _appearance; } }

        void IStyledControl.RaiseBorderChanged()
        {
            this.Invalidate();
        }

        bool IStyledControl.SerializesVisualStyle
        {
            get { return this.ShouldSerializeVisualStyle(); }
        }

        /// <summary>
        /// Every style-affecting change comes through here. Links are invalidated and the
        /// appearance is recreated from the current properties, so cached measurements and bitmaps
        /// never outlive a style change.
        /// </summary>
        void IStyledControl.ResumeLocationTracking()
        {
            CommandLinks.InvalidateLinks(false);
            _appearance = LookAndFeelBase.Create(this);
            _appearance.ResetSchemeBitmap();
        }

        void IStyledControl.GetHorizontalPreferredSize()
        {
            _themer.Apply();
        }

        Control IStyledControl.SimulateMouseUp
        {
            get { return this; }
        }

        CommandBarBase ICommandBarHost.Bar
        {
            get { return _barImp; }
        }

        ICommandBarHost ICommandBarHost.ParentBar
        {
            get { return null; }
        }

        ICommandBarHost ICommandBarHost.DisplayedBar
        {
            get { return this; }
        }

        CalviNixLink ICommandBarHost.ParentLink
        {
            get { return null; }
        }

        void ICommandBarHost.AssignStates()
        {
            foreach (CalviNixLink link in this.CommandLinks)
            {
                // Each link's command is asked to update its state before the menu is shown. Null
                // entries are skipped.
                if (link != null)
                    link.Command.StateQuery();
            }
        }

        bool ICommandBarHost.IsDesignMode
        {
            get { return this.DesignMode; }
        }

        bool ICommandBarHost.Highlighted
        {
            get { return _barImp.Highlighted; }
            set
            {
                _barImp.Highlighted = value;
                // The menu is repainted at once, not just invalidated, so the highlight change
                // shows straight away.
                Refresh();
            }
        }

        bool ICommandBarHost.IsLayoutDirty
        {
            get { return _barImp.Highlighted; }
        }

        C1.Win.CalviNix.Design.IBarDesigner ICommandBarHost.Designer
        {
            get
            {
                if (CalviNix.BarDesignerHelper != null)
                    return CalviNix.BarDesignerHelper.GetBarDesigner(this);
                return null;
            }
        }

        void ICommandBarHost.OnMeasureLink(object sender, MeasureLinkEventArgs e)
        {
            if (MeasureLink != null)
                MeasureLink(sender, e);
        }

        void ICommandBarHost.OnDrawLink(object sender, DrawLinkEventArgs e)
        {
            if (DrawLink != null)
                DrawLink(sender, e);
        }

        void ICommandBarHost.OnDrawBar(object sender, DrawBarEventArgs e)
        {
            if (DrawBar != null)
                DrawBar(sender, e);
        }

        void ICommandBarHost.OnLayoutLink(object sender, LayoutLinkEventArgs e)
        {
            if (LayoutLink != null)
                LayoutLink(sender, e);
        }

        bool ICommandBarHost.IsVertical
        {
            get { return false; }
            set { }
        }

        void ICommandBarHost.OnCurrentLinkChanged(CommandLinkEventArgs e)
        {
            if (CurrentLinkChanged != null)
                CurrentLinkChanged(this, e);
        }

        bool ICommandTextStyle.IsRightToLeft
        {
            get { return false; }
        }

        bool ICommandTextStyle.IsWordWrap
        {
            get { return _barImp.IsOpen; }
        }

        bool ICommandTextStyle.IsTrimmed
        {
            get { return _barImp.IsHoverSuppressed; }
        }

        int ICommandTextStyle.LineSpacing
        {
            get { return _barImp.BarHeight; }
        }

        BarPainter ICommandTextStyle.TextLayout
        {
            get { return RendererFactory.GetRenderer(_visualStyleBase); }
        }

        StringFormat ICommandTextStyle.Style
        {
            get { return _barImp.TextFormat; }
        }

        StringFormat ICommandTextStyle.Alignment2
        {
            get
            {
                // Left-to-right text uses the near format, and any other RightToLeft value uses
                // the far format.
                if (RightToLeft == RightToLeft.No)
                    return CommandBarBase.RtlNearFormat;
                return CommandBarBase.RtlFarFormat;
            }
        }

        int ICommandTextStyle.IndentWidth
        {
            get { return _barImp.HorizontalPadding; }
        }

        int ICommandTextStyle.TextPadding
        {
            get { return _barImp.VerticalPadding; }
        }

        #region A11y-related code

        /// <summary>
        /// Overrides the CreateAccessibilityInstance method.
        /// </summary>
        protected override System.Windows.Forms.AccessibleObject CreateAccessibilityInstance()
        {
            return new MainMenuAccessibleObject(this);
        }
        #endregion

        Font IStyledControl.Font
        {
            get { return Font; }
        }

        Color IStyledControl.ForeColor
        {
            get { return base.ForeColor; }
        }

        Color IStyledControl.BackColor
        {
            get { return this.BackColor; }
        }

        Color IStyledControl.BackHiColor
        {
            get { return this.BackHiColor; }
        }

        Color IStyledControl.IsFocusable
        {
            get { return this.ForeHiColor; }
        }

        private void _OnLeaveFormCycle()
        {
            if (_control != null)
            {
                _control.Resize -= new EventHandler(OnParentSizeChanged);
                _control.Layout -= new LayoutEventHandler(OnParentLayout);
            }
            _control = null;
        }

        private void _SubscribeToEventsInFormCycle()
        {
            _control.Resize += new EventHandler(OnParentSizeChanged);
            _control.Layout += new LayoutEventHandler(OnParentLayout);
        }

        #endregion
    }
}
