using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Command.Localization;
using C1.Util.Win;
using C1.Win.Themes.Shared;

namespace C1.Win.Command
{
	/// <summary>
	/// Create a main menu for a form.
	/// </summary>
	[ToolboxItem(true)]
	[DesignerCategory("Form")]
	[ToolboxBitmap(typeof(C1MainMenu), "C1MainMenu.png")]
	[C1Description("C1MainMenu", "Creates main menu of a form.")]
	public class C1MainMenu : Control, IBarInternal, ICalviNixBar, IC1StyledControl, IC1ThemeControl, IC1ThemeControlEx
	{
		#region private members
		private CalviNixHolder	_commandHolder;			// associated toolbar holder
		private C1VisibleLinks	_visibleLinks;
		private CalviNixLinks	_commandLinks;

	    private VisualStyle _visualStyle = VisualStyle.System;
	    private VisualStyleDescriptor	_styleDescriptor;
		private VisualStyle	_visualStyleBase = VisualStyle.System;

		private C1.Util.Win.AmbientPropertyMonitor _ambientVisualStyleMonitor;
        private bool _useThemes;
        private CalviNixThemeProxy _themeProxy;
        private Font _themedFont;

        private Color _foreHiColor = Color.Empty;
		private Color _backHiColor = Color.Empty;
		
		private bool	_canMerge = true;
		private bool	_closeMoreOnItemClick = true;
		private bool	_filterAccessKeys = true;

		private IntPtr	_handle = IntPtr.Zero;
		private Control _form;

		private Color	_backColor = Color.Empty;

		private MainMenuAddIn _barAddIn;

		private bool	_ownFont;

		private C1SysMDIMenu _mdi;

		private bool	_showToolTips = false;

		private bool	_backImageInImageBar = false;

		private bool	_hideFirstDelimiter = false;

		private EventHandler _wrapChangedEvent;
		private EventHandler _showToolTipsChangedEvent;
		private EventHandler _canMergeChangedEvent;
		private EventHandler _backHiColorChangedEvent;
		private EventHandler _foreHiColorChangedEvent;
		private CommandLinkEventHandler _currentLinkChangedEvent;
		private MeasureLinkEventHandler _measureLinkEvent;
		private DrawLinkEventHandler _drawLinkEvent;
		private DrawBarEventHandler _drawBarEvent;
		private LayoutLinkEventHandler _layoutLinkEvent;
		private EventHandler _visualStyleChangedEvent;

		#endregion

		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public C1MainMenu()
		{
			// The public constructor validates the provider first; the internal one goes straight
			// to Initialize.
			ProviderInfo.Validate(typeof(C1MainMenu), this);
			Initialize();
		}
		internal C1MainMenu(bool licensed)
		{
			Initialize();
		}
		private void Initialize()
		{
			this.DoubleBuffered = true;
			_barAddIn = new MainMenuAddIn(this);
			_visibleLinks = new C1VisibleLinks(this);
			_commandLinks = new CalviNixLinks(this);
			_ambientVisualStyleMonitor = new AmbientPropertyMonitor(this, "VisualStyle"); 
			((IC1StyledControl) this).RecreateStyleDescriptor();
			SetStyle(ControlStyles.Selectable, true);

			// The base Dock and TabStop are set here because the public Dock and TabStop hide them
			// and ignore assignments.
			base.Dock = DockStyle.Top;
			base.TabStop = false;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="C1MainMenu"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing"><c>True</c> to release both managed and unmanaged resources; 
		/// <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
                if(_ambientVisualStyleMonitor != null)
                {
                    _ambientVisualStyleMonitor.Dispose();
                    _ambientVisualStyleMonitor = null;
                }
				if(_styleDescriptor!=null)
					_styleDescriptor.Dispose();
				_styleDescriptor = null;
			}
			// Unhook events
			UnplugEvents();
			// Popups still open for this menu are closed before the control goes away, without
			// restoring the previously active window.
			if(CalviNixStack.CurrentStack.Contains(this))
				BarAddIn.PopDownAll(false);
			base.Dispose(disposing);
		}

		private void PlugEvents()
		{
			// _form must be non-null here; every caller checks it first.
			_form.Resize += new EventHandler(FormResizedHandler);
			_form.Layout += new LayoutEventHandler(FormLayoutHandler);
		}
		private void UnplugEvents()
		{
			if(_form!=null)
			{
				_form.Resize -= new EventHandler(FormResizedHandler);
				_form.Layout -= new LayoutEventHandler(FormLayoutHandler);
			}
			// After unplugging, _form is always null until a new form is resolved.
			_form = null;
		}
		#endregion
		
		#region CalviNixMenu accessibility
		/// <summary>
		/// Creates a new accessibility object for the control.
		/// </summary>
		/// <returns>A new System.Windows.Forms.AccessibleObject for the control.</returns>
		protected override AccessibleObject CreateAccessibilityInstance()
		{
			return new MainMenuAccessibleObject(this);
		}
		#endregion

		#region access keys
		/// <summary>
		/// Gets or sets a value indicating whether the command links on the main menu should 
		/// filter access keys if MDI menu is merging.
		/// </summary>
		[DefaultValue(true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool FilterAccessKeys
		{
			get	{ return _filterAccessKeys; }
			set { _filterAccessKeys = value; }
		}
		#endregion
		
		#region MenuAddIn implementation
		C1VisibleLinks IBarInternal.VisibleLinks
		{
			get { return _visibleLinks; }
		}
		C1VisibleLinks IBarInternal.MoreLinks
		{
			get { return _barAddIn.MoreLinks; }
		}
		void IBarInternal.ClearExtension()
		{
			_barAddIn.ClearExtension();
		}
		#endregion

		#region IC1StyledControl implementation 
		Control IC1StyledControl.Control
		{
			get { return this; }
		}
		bool ICalviNixBar.BarLikeMenu
		{
			get {return false;}
		}
		CalviNixHolder IBarInternal.CommandHolder
		{
			get { return _commandHolder; }
		}
		Font  IC1StyledControl.Font
		{
			get {return Font;}
		}

		Color IC1StyledControl.ForeColor
		{
			get {return base.ForeColor;}
		}
		Color IC1StyledControl.BackColor
		{
			get {return BackColor;}
		}

		Color IC1StyledControl.BackHiColor
		{
			get {return BackHiColor;}
		}
		Color IC1StyledControl.ForeHiColor
		{
			get {return ForeHiColor;}
		}
		/// <summary>
		/// Hidden property. Designates the base style of visual appearance.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public VisualStyle VisualStyleBase
		{
			get {return _visualStyleBase;}
			set {_visualStyleBase = value;}
		}

		ISite IBarInternal.Site
		{
			get {return Site; }
		}
		void IBarInternal.Refresh()
		{
			// Without a holder, layout is skipped outside design mode. Exceptions from layout or
			// invalidation are swallowed, so a refresh never throws.
			if(CommandHolder==null && !DesignMode)
				return;
			try
			{
				((IBarInternal)this).BarAddIn.OnLayout();
				Invalidate();
			}
			catch
			{
			}
		}
		void IBarInternal.Invalidate()
		{
			Invalidate();
		}
		void IBarInternal.Invalidate(Rectangle r)
		{
			Invalidate(r);
		}
		void IBarInternal.PopUp(IBarInternal parent, CalviNixLink cl)
		{
			if(_barAddIn!=null)
				_barAddIn.OnPopUp(parent, cl);
		}
		void IBarInternal.PopDown(bool restoreActive)
		{
			if(_barAddIn!=null)
				_barAddIn.OnPopDown(restoreActive);
		}
		Form IBarInternal.MasterForm
		{
			get 
			{
				// The form is resolved lazily and again whenever the cached one has been disposed.
				// Handlers are moved to it each time.
				if(_form==null || _form.IsDisposed)
				{
					UnplugEvents();
					_form = FindForm();
					if(_form!=null)
						PlugEvents();
				}
				return _form as Form; 
			}
			set 
			{
				// Assigning the same form is ignored, which keeps a single subscription.
				if(_form!=value)
				{
					UnplugEvents();
					_form = value;
					if(_form!=null)
						PlugEvents();
				}
			}
		}
		Control IBarInternal.MasterParent
		{
			get {return _form;}
		}
		void IBarInternal.SetHolderAndMasterForm(CalviNixHolder h, Form f)
		{
			CommandHolder = h;
			((IBarInternal)this).MasterForm = f;
		}
		Form IBarInternal.MenuForm 
		{
			get {return null;}
		}
		IContainerControl IBarInternal.ActivationMaster
		{
			get 
			{
				// The search starts at Parent, so the menu itself is never returned. It yields
				// null when no ancestor implements IContainerControl.
				for(Control c=Parent; c!=null; c = c.Parent)
				{
					if(c is IContainerControl)
						return c as IContainerControl;
				}
				return null;
			}
		}
		bool IBarInternal.ContainsScreenPoint(Point p)
		{
			return ClientRectangle.Contains(PointToClient(p));
		}
		bool IBarInternal.ContainsScreenPoint(Point p, out Control ctrl)
		{
			// ctrl is the first child whose client area holds the point. It stays null when the
			// point is outside the menu or on no child.
			bool contains = ClientRectangle.Contains(PointToClient(p));
			ctrl = null;

			if(contains)
			{
				foreach(Control c in Controls)
					if(c.ClientRectangle.Contains(c.PointToClient(p)))
					{
						ctrl = c;
						break;
					}

			}
			return contains;
		}

		VisualStyleDescriptor IC1StyledControl.StyleDescriptor
		{
			get { return _styleDescriptor; }
		}

		void IC1StyledControl.StyleDescriptorChanged()
		{
			Invalidate();
		}

		/// <summary>
		/// The style counts as the control's own exactly when it would be persisted.
		/// </summary>
		bool IC1StyledControl.VisualStyleOwn
		{
			get { return ShouldSerializeVisualStyle(); }
		}
		
		BarAddIn IBarInternal.BarAddIn
		{
			get { return _barAddIn; }
		}
		IBarInternal IBarInternal.ParentBar
		{
			get {return null;}
		}
		IBarInternal IBarInternal.TopBar
		{
			get {return this;}
		}
		CalviNixLink IBarInternal.ParentLink
		{
			get {return null;}
		}
		void IBarInternal.QueryCommandsStatus()
		{
			// Null entries in the link collection are skipped.
			foreach(CalviNixLink cl in CommandLinks)
				if(cl!=null)
					cl.Command.StateQuery();
		}
		bool IBarInternal.DesignMode
		{
			get {return DesignMode;}
		}
		bool IBarInternal.CustomizeMode
		{
			get { return _barAddIn.CustMode; }
			set
			{
				_barAddIn.CustMode = value;
				Refresh();
			}
		}
		bool IBarInternal.AllowDragDrop 
		{
			get { return _barAddIn.CustMode; }
		}
		void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
		{
			if(_measureLinkEvent!=null)
				_measureLinkEvent(sender, e);
		}
		void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
		{
			if(_drawLinkEvent!=null)
				_drawLinkEvent(sender, e);
		}
		void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
		{
			if(_drawBarEvent!=null)
				_drawBarEvent(sender, e);
		}
		void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
		{
			if(_layoutLinkEvent!=null)
				_layoutLinkEvent(sender, e);
		}
		/// <summary>
		/// Non-recent links are never hidden on the main menu, and assignments are ignored.
		/// </summary>
		bool IBarInternal.HideNonRecentLinks
		{
			get { return false; }
			set { }
		}
		#endregion

		#region IC1StyledControl implementation 
		void IC1StyledControl.RecreateStyleDescriptor()
		{
			((IBarInternal)this).CommandLinks.SetMeasureFlag(false);
			if (_styleDescriptor != null)
				_styleDescriptor.Dispose();
			_styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
			_styleDescriptor.Reset();
		}
		
		void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
		{
			_ambientVisualStyleMonitor.UpdateRootSource();
		}
		#endregion

		#region ICalviNixBar implementation 
		bool ICalviNixBar.Horizontal
		{
			get { return _barAddIn.Horizontal; }
		}
		bool ICalviNixBar.BarIsParked
		{
			get { return _barAddIn.BarIsParked; }
		}
		int ICalviNixBar.DefaultItemSize
		{
			get { return _barAddIn.ItemSize; }
		}
		CommandBarRenderer ICalviNixBar.Renderer
		{
			// The renderer follows _visualStyleBase, not VisualStyle. Under Custom it is the
			// renderer of the last built-in style.
			get { return VisualStyleRenderer.GetCommandBarRenderer(_visualStyleBase); }
		}
		StringFormat ICalviNixBar.TextFormat
		{
			get { return _barAddIn.TextFormat; }
		}
		StringFormat ICalviNixBar.ShortcutFormat
		{
			get 
			{ 
				// Any value other than No, including Inherit, selects the right-to-left shortcut
				// format.
				if(RightToLeft == RightToLeft.No) 
					return BarAddIn.s_menuShortcutFormat;
				return BarAddIn.s_menuShortcutFormatR;
			}
		}
		int ICalviNixBar.PaddingH
		{
			get { return _barAddIn.PaddingH; }
		}
		int ICalviNixBar.PaddingV
		{
			get { return _barAddIn.PaddingV; }
		}
		void IBarInternal.OnCurrentLinkChanged(CommandLinkEventArgs e)
		{
			if(_currentLinkChangedEvent!=null)
				_currentLinkChangedEvent(this, e);
		}
		#endregion

		#region ambient property implementation
		/// <summary>
		/// Gets the component that supplies the ambient value of the specified property. 
		/// </summary>
		/// <param name="propertyName">The name of the property for which a root source is requested.</param>
		public System.ComponentModel.Component IC1GetAmbientRootSource(string propertyName)
		{
			// Only VisualStyle has an ambient source. A holder whose style is Custom supplies
			// none, so the menu keeps its own value.
			if(propertyName == "VisualStyle")
			{
				CalviNixHolder holder = MiscHelper.GetActiveCommandHolder(this);
				if(holder != null && holder.VisualStyle != VisualStyle.Custom)
				{
					return holder;
				}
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
			add { _wrapChangedEvent += value; }
			remove { _wrapChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the value of the ShowToolTips property changes.
		/// </summary>
		[C1Description("C1MainMenu.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")] 
		public event EventHandler ShowToolTipsChanged
		{
			add { _showToolTipsChangedEvent += value; }
			remove { _showToolTipsChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the value of the CanMerge property changes.
		/// </summary>
		[C1Description("C1MainMenu.CanMergeChanged", "Occurs when the value of the CanMerge property changes.")] 
		public event EventHandler CanMergeChanged
		{
			add { _canMergeChangedEvent += value; }
			remove { _canMergeChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the value of the BackHiColor property changes.
		/// </summary>
		[C1Description("C1MainMenu.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")] 
		public event EventHandler BackHiColorChanged
		{
			add { _backHiColorChangedEvent += value; }
			remove { _backHiColorChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the value of the ForeHiColor property changes.
		/// </summary>
		[C1Description("C1MainMenu.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")] 
		public event EventHandler ForeHiColorChanged
		{
			add { _foreHiColorChangedEvent += value; }
			remove { _foreHiColorChangedEvent -= value; }
		}
		/// <summary>
		/// Occurs when the current command link changes.
		/// </summary>
		[C1Description("C1MainMenu.CurrentLinkChanged", "Occurs when the current command link changes.")] 
		public event CommandLinkEventHandler CurrentLinkChanged
		{
			add { _currentLinkChangedEvent += value; }
			remove { _currentLinkChangedEvent -= value; }
		}

		/// <summary>
		/// Occurs while measuring of the command link
		/// </summary>
		public event MeasureLinkEventHandler MeasureLink
		{
			add { _measureLinkEvent+=value; }
			remove { _measureLinkEvent-=value; }
		}
		/// <summary>
		/// Occurs while drawing of the command link
		/// </summary>
		public event DrawLinkEventHandler DrawLink
		{
			add { _drawLinkEvent+=value; }
			remove { _drawLinkEvent-=value; }
		}
		/// <summary>
		/// Occurs while drawing of the command bar
		/// </summary>
		public event DrawBarEventHandler DrawBar
		{
			add { _drawBarEvent+=value; }
			remove { _drawBarEvent-=value; }
		}
		/// <summary>
		/// Occurs while layout of the command link
		/// </summary>
		public event LayoutLinkEventHandler LayoutLink
		{
			add { _layoutLinkEvent+=value; }
			remove { _layoutLinkEvent-=value; }
		}

		/// <summary>
		/// Occurs when the VisualStyle property has changed.
		/// </summary>
		[C1Description("Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
		public event EventHandler VisualStyleChanged
		{
			add { _visualStyleChangedEvent += value; }
			remove { _visualStyleChangedEvent -= value; }
		}
		#endregion

		#region Event handling
		// Event Handlers
		private void FormLayoutHandler(object sender, LayoutEventArgs e) 
		{
			// Moving the menu to the highest child index makes Windows Forms dock it first, so it
			// stays the outermost strip above other top-docked controls.
			Control form = sender as Control;
			if(form.Controls.Contains(this))
				form.Controls.SetChildIndex(this, form.Controls.Count-1);
			_barAddIn.InFormLayout = true;
			_barAddIn.OnLayout();
		}

		private void  FormResizedHandler(object sender, EventArgs e) 
		{
			// The MDI system menu is repositioned before the bar lays out for the new form size.
			if(_mdi!=null)
				_mdi.RefreshLocation();
			_barAddIn.InFormLayout = true;
			_barAddIn.OnLayout();
		}
		/// <summary>
		/// Called after Wrap has changed.  Raises the WrapChanged event.
		/// </summary>
		/// <param name="e">EventArgs.Empty</param>
		protected virtual void OnWrapChanged(EventArgs e) 
		{
			if(_wrapChangedEvent!=null)
				_wrapChangedEvent(this, e);
		}
		/// <summary>
		/// Called after CanMerge has changed.  Raises the CanMergeChanged event.
		/// </summary>
		/// <param name="e">EventArgs.Empty</param>
		protected virtual void OnCanMergeChanged(EventArgs e)
		{
			if(_canMergeChangedEvent!=null)
				_canMergeChangedEvent(this, e);
		}
		/// <summary>
		/// Called after BackHiColor has changed.  Raises the BackHiColorChanged event.
		/// </summary>
		/// <param name="e">EventArgs.Empty</param>
		protected virtual void OnBackHiColorChanged(EventArgs e)
		{
			// A non-empty highlight colour is a user customisation and forces Custom. Setting it
			// back to Empty raises the event without touching the style.
			if (ShouldSerializeBackHiColor())
				VisualStyle = VisualStyle.Custom;
			if(_backHiColorChangedEvent!=null)
				_backHiColorChangedEvent(this, e);
		}
		/// <summary>
		/// Called after ForeHiColor has changed.  Raises the ForeHiColorChanged event.
		/// </summary>
		/// <param name="e">EventArgs.Empty</param>
		protected virtual void OnForeHiColorChanged(EventArgs e)
		{
			if (ShouldSerializeForeHiColor())
				VisualStyle = VisualStyle.Custom;
			if(_foreHiColorChangedEvent!=null)
				_foreHiColorChangedEvent(this, e);
		}

		/// <summary>
		/// Called after VisualStyle has changed.  Raises the VisualStyleChanged event.
		/// </summary>
		/// <param name="e">EventArgs.Empty</param>
		protected virtual void OnVisualStyleChanged(EventArgs e)
		{
			// All command docks on the form are repainted, because they may take their look from
			// this style.
			CalviNixDock.InvalidateAllCommandDocks(FindForm());
			if (_visualStyleChangedEvent != null)
				_visualStyleChangedEvent(this, e);
		}
		
		/// <summary>
		/// Raises the ParentChanged event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnParentChanged(EventArgs e)
		{
			// A holder is looked up only when none is assigned, so an explicitly set holder is
			// kept across reparenting.
			if (Parent != null && CommandHolder == null)
				CommandHolder = BarAddIn.ProvideHolder(Parent);
			// Handlers on the old form are removed before the form is resolved again, so they are
			// never attached twice. Outside a form, MiscHelper.MasterParent serves as the host.
			UnplugEvents();

			_form = FindForm();
			if (_form == null)
				_form = MiscHelper.MasterParent(this);
			if (_form != null) 
			{
				PlugEvents();
				if (_styleDescriptor != null)
					_styleDescriptor.Reset();
				// The holder learns of its main menu only once a host form or parent is known.
				if (_commandHolder != null)
					_commandHolder.SetMainMenu(this);
			}
			base.OnParentChanged(e);
		}
		/// <summary>
		/// Raises the Paint event
		/// </summary>
		/// <param name="e">A System.Windows.Forms.PaintEventArgs that contains the data</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			_barAddIn.OnPaint(e);
		    base.OnPaint(e);
		}
		/// <summary>
		/// Raises the Resize event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnResize(EventArgs e)
		{
			_barAddIn.InFormLayout = true;
			_barAddIn.OnLayout();
			Invalidate();
			base.OnResize(e);
		}
		/// <summary>
		/// Raises the LocationChanged event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnLocationChanged(EventArgs e)
		{
			_barAddIn.OnLayout();
			base.OnLocationChanged (e);
		}		
		/// <summary>
		/// Raises the SystemColorsChanged event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			_styleDescriptor.Reset();
			_barAddIn.StyleDescriptorChanged();
			base.OnSystemColorsChanged(e);
		}
		/// <summary>
		/// Initializes the menu
		/// </summary>
		protected override void InitLayout()
		{
			// Same form resolution as OnParentChanged, repeated here because InitLayout can run
			// before a parent change is seen.
			UnplugEvents();
			_form = FindForm();
			if (_form == null)
				_form = MiscHelper.MasterParent(this);
			if (_form != null) 
				PlugEvents();
			_barAddIn.OnInitLayout();
			base.InitLayout();
		}

		/// <summary>
		/// Raises the Layout event
		/// </summary>
		/// <param name="e">A System.Windows.Forms.LayoutEventArgs that contains the data</param>
		protected override void OnLayout(LayoutEventArgs e)
		{
			// Layouts triggered by the control or its form set InFormLayout first; LocationChanged
			// and RightToLeftChanged do not.
			_barAddIn.InFormLayout = true;
			_barAddIn.OnLayout();
			base.OnLayout (e);
		}
		/// <summary>
		/// Raises the MouseEnter event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			if(!DesignMode)
			{
				_barAddIn.OnMouseEnter(e);
				base.OnMouseEnter(e);
			}
		}
		/// <summary>
		/// Raises the MouseMove event
		/// </summary>
		/// <param name="e">A System.Windows.Forms.MouseEventArgs that contains the data</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(!DesignMode)
			{
				_barAddIn.OnMouseMove(e);
				base.OnMouseMove(e);
			}
		}
		/// <summary>
		/// Raises the MouseHover event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnMouseHover(EventArgs e)
		{
			if(!DesignMode)
			{
				_barAddIn.OnMouseHover(e);
				base.OnMouseHover(e);
			}
		}
		/// <summary>
		/// Raises the MouseDown event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(!DesignMode)
			{
				_barAddIn.OnMouseDown(e);
				base.OnMouseDown(e);
			}
		}
		/// <summary>
		/// Raises the MouseUp event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(!DesignMode)
			{
				_barAddIn.OnMouseUp(e);
				base.OnMouseUp(e);
			}
		}
		/// <summary>
		/// Raises the MouseWheel event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if(!DesignMode)
			{
				_barAddIn.OnMouseWheel(e);
				base.OnMouseWheel(e);
			}
		}
		/// <summary>
		/// Raises the MouseLeave event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			if(!DesignMode)
			{
				_barAddIn.OnMouseLeave(e);
				base.OnMouseLeave(e);
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.BackgroundImageChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged(e);

			// Setting a non-null image forces Custom. ResetStyleProperties assigns null, which
			// comes back here without changing the style.
			if (BackgroundImage != null)
				VisualStyle = VisualStyle.Custom;
		}

		/// <summary>
		/// Raises the <see cref="Control.BackgroundImageLayoutChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnBackgroundImageLayoutChanged(EventArgs e)
		{
			_styleDescriptor.Reset();
			base.OnBackgroundImageLayoutChanged(e);
		}

		/// <summary>
		/// Raises the BackColorChanged event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);			

			// A stored back colour forces Custom. When the colour is cleared, only the descriptor
			// is refreshed so that its default colours apply again.
			if (ShouldSerializeBackColor())			
				VisualStyle = VisualStyle.Custom;				
			else if(_styleDescriptor!=null)
				_styleDescriptor.Reset();
		}
		/// <summary>
		/// Raises the ForeColorChanged event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			base.OnForeColorChanged(e);

			// Any fore colour other than the control default counts as a customisation. Resetting
			// the colour to the default leaves the style unchanged.
			if (ForeColor != Control.DefaultForeColor)
				VisualStyle = VisualStyle.Custom;
		}
		/// <summary>
		/// Called after ShowToolTips has changed.  Raises the ShowToolTipsChanged event.
		/// </summary>
		/// <param name="e">EventArgs.Empty</param>
		protected virtual void OnShowToolTipsChanged(EventArgs e)
		{
			if(_showToolTipsChangedEvent!=null)
				_showToolTipsChangedEvent(this, e);
		}
		/// <summary>
		/// Raises the RightToLeftChanged event
		/// </summary>
		/// <param name="e">A System.EventArgs that contains the data</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			_barAddIn.OnLayout();
			Invalidate();
			base.OnRightToLeftChanged (e);
		}

		/// <summary>
		/// Gets or sets a value indicating which control borders are docked to its parent 
		/// control and determines how a control is resized with its parent.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		new public DockStyle Dock
		{
			// The menu always reports Top docking, and assignments are ignored.
			get { return DockStyle.Top; }
			set { }
		}
		/// <summary>
		/// Gets or sets a value indicating the menu accepts focus when navigated to using 
		/// the TAB key.
		/// </summary>
		[DefaultValue(false), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		new public bool TabStop
		{
			get {return false;}
			set{}
		}
		/// <summary>
		/// Gets the index in the tab order of the control within its container.
		/// </summary>
		[DefaultValue(0), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		new public int TabIndex
		{
			get {return 0;}
			set{}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the control should hide the first delimiter.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1MainMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
		[DefaultValue(false)]
		public bool HideFirstDelimiter
		{
			get {return _hideFirstDelimiter;}
			set {_hideFirstDelimiter = value;}
		}
		/// <summary>
		/// Gets or sets the visual style of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("Common.VisualStyle", "Gets or sets the visual style of the control.")]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public VisualStyle VisualStyle
		{
			get { return _visualStyle; }
			set
			{
				// The change flag is taken before assignment. The descriptor below is rebuilt even
				// when the value is the same; only the notifications depend on a real change.
				bool changed = _visualStyle != value;
                _visualStyle = value;
                // Every non-Custom style drops the theme and the user colours and becomes the base
                // style. Custom keeps the previous base, so renderers keep following the last
                // built-in style.
                if(value != VisualStyle.Custom) {
                    ResetTheme();
                    ResetStyleProperties();
                    VisualStyleBase = value;
                }

				((IC1StyledControl)this).RecreateStyleDescriptor();

			    // The MDI system menu and layout are updated only on a real change and only when
			    // an MDI menu exists.
			    if (changed)
			    {
			        if (_mdi != null)
			        {
			            _mdi.OnVisualStyleChanged();
			            _barAddIn.OnLayout();
			        }

			        OnVisualStyleChanged(EventArgs.Empty);
			    }
			}

		}

		/// <summary>
		/// Gets a value indicating whether the VisualStyle property should be persisted.
		/// </summary>
		protected bool ShouldSerializeVisualStyle()
		{
            // Themed and ambient styles are derived at run time and must not be written to the
            // designer code. Otherwise only non-System values are persisted.
            if(_useThemes)
                return false;

			if (_ambientVisualStyleMonitor.IsValueAmbient) 
				return false;
			return VisualStyle != VisualStyle.System;
		}

		/// <summary>
		/// Gets a value indicating whether the VisualStyleBase property should be persisted.
		/// </summary>
		protected bool ShouldSerializeVisualStyleBase()
		{
            if(_useThemes)
                return false;
			return VisualStyleBase != VisualStyle.System;
		}

		/// <summary>
		/// Resets the VisualStyle property to its default value (i.e., System).
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisualStyle()
		{
            ResetTheme();

		    // While the style comes from the ambient holder, only the theme is cleared.
		    // VisualStyle and the colours are left alone.
		    if (_ambientVisualStyleMonitor.IsValueAmbient) 
				return;

			// Custom colours and the background image are cleared before the style is set back to
			// System, so none of them can switch it back to Custom.
			ResetStyleProperties();
			VisualStyle = VisualStyle.System;
			//reset VisualStyle last
			this._ambientVisualStyleMonitor.ResetValue();
		}

		private void ResetStyleProperties() 
		{
			ResetBackColor();
			ResetForeColor();
			ResetBackHiColor();
			ResetForeHiColor();
			BackgroundImage = null;
		}
		/// <summary>
		/// Gets or sets the menu highlighted background color.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1MainMenu.BackHiColor", "Gets or sets the background color of the highlighted item.")]
		[Browsable(true)]
		public Color BackHiColor
		{
			// A stored colour wins. Next comes the descriptor default, and SystemColors.Highlight
			// only when no descriptor exists, as after Dispose.
			get 
			{ 
				if(!_backHiColor.IsEmpty) 
					return _backHiColor;
				if(_styleDescriptor!=null)
					return _styleDescriptor.DefaultBackHiColor; 
				return SystemColors.Highlight;
			}
			set	
			{
				if(_backHiColor!=value)
				{
					_backHiColor = value;
					// The event is raised before the MDI system menu is told, so a switch to
					// Custom is already done when it repaints.
					OnBackHiColorChanged(EventArgs.Empty);
					if(_mdi!=null)
						_mdi.OnBackHiColorChanged();
				}
			}
		}

		/// <summary>
		/// Resets the BackHiColor property to its default value.
		/// </summary>
		protected void ResetBackHiColor()
		{
			// This writes the field directly and skips OnBackHiColorChanged, so resetting neither
			// raises the event nor switches to Custom.
			_backHiColor = Color.Empty;
		}

		/// <summary>
		/// Gets a value indicating whether the BackHiColor property should be persisted.
		/// </summary>
		protected bool ShouldSerializeBackHiColor()
		{
			return (!_backHiColor.IsEmpty);
		}

		/// <summary>
		/// Gets or sets the menu highlighted foreground color.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1MainMenu.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
		[Browsable(true)]
		public Color ForeHiColor
		{
			get 
			{	
				if(!_foreHiColor.IsEmpty) 
					return _foreHiColor;
				if(_styleDescriptor!=null)
					return _styleDescriptor.DefaultForeHiColor; 
				return SystemColors.HighlightText;
			}
			set	
			{
				if(_foreHiColor!=value)
				{
					_foreHiColor = value;
					OnForeHiColorChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Resets the ForeHiColor property to its default value.
		/// </summary>
		protected void ResetForeHiColor()
		{
			_foreHiColor = Color.Empty;
		}

		/// <summary>
		/// Gets a value indicating whether the ForeHiColor property should be persisted.
		/// </summary>
		protected bool ShouldSerializeForeHiColor()
		{
			return (!_foreHiColor.IsEmpty);
		}

		/// <summary>
		/// Gets or sets the menu's internal holder allowing overriding. 
		/// Usually this should not be set programmatically.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public CalviNixHolder CommandHolder
		{
			get { return _commandHolder; }
			set
			{
				if(value != _commandHolder)
				{
					// The new holder is ignored when the current holder reports ContainsInHolder
					// for it, so the existing holder stays attached.
					if (_commandHolder != null)
						if (value!=null && _commandHolder.ContainsInHolder(value))
							return;
					
					_commandHolder = value;

					((IC1StyledControl)this).RecreateStyleDescriptor();
				}
			}
		}

		internal C1VisibleLinks VisibleLinks
		{
			get { return _visibleLinks; }
		}
		/// <summary>
		/// Gets the collection of commandlinks.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1MainMenu.CommandLinks", "Gets the collection of commandlinks.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CalviNixLinks CommandLinks
		{
			get { return _commandLinks; }
		}
		/// <summary>
		/// Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1MainMenu.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.")]
		[DefaultValue(false)]
		public bool BackImageInImageBar
		{
			get { return _backImageInImageBar; }
			set 
			{ 
				_backImageInImageBar = value;
				// Every assignment, even of the same value, refreshes the descriptor.
				_styleDescriptor.Reset();
			}
		}
		/// <summary>
		/// Gets or sets the value indicating whether to wrap the menu or show a "More..." button if not all items fit on a single line.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1MainMenu.Wrap", "Gets or sets the value indicating whether to wrap the menu or show a \"More...\" button if not all items fit on a single line.")]
		[DefaultValue(true)]
		public bool Wrap
		{
			get { return _barAddIn.Wrappable; }
			set 
			{ 
				// Only a real change re-lays out, repaints and raises WrapChanged, in that order.
				if(_barAddIn.Wrappable!=value)
				{
					_barAddIn.Wrappable = value;
					_barAddIn.OnLayout();
					Invalidate();
					OnWrapChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1MainMenu.CanMerge", "Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu.")]
		[DefaultValue(true)]
		public bool CanMerge
		{
			get
			{
				return _canMerge;
			}
			set
			{
				if(_canMerge!=value)
				{
					_canMerge = value;
					OnCanMergeChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Gets or sets the font of the text displayed by the control.
		/// </summary>
		public override Font Font
		{
			get 
			{
				// Without a font of its own the menu always reports the system menu font, not the
				// inherited one.
				if(_ownFont)
					return base.Font;
				else
					return SystemInformation.MenuFont;
			}
			set
			{
				base.Font = value;
				// Assigning null returns to the system menu font. Clearing the measure flag makes
				// every link remeasure with the new font before layout.
				_ownFont = value!=null;
				CommandLinks.SetMeasureFlag(false);
				_barAddIn.OnLayout();
			}
		}
		/// <summary>
		/// Resets the Font property to its default value.
		/// </summary>
		public override void ResetFont()
		{
			// The base font is reset first and _ownFont cleared after, so the getter reports the
			// system menu font again.
			base.ResetFont();
			_ownFont = false;
		}
		/// <summary>
		/// Gets a value indicating whether the Font property should be persisted.
		/// </summary>
		protected bool ShouldSerializeFont()
		{
			return _ownFont;
		}
		
		/// <summary>
		/// Gets or sets the menu's background color.
		/// </summary>
		new public Color BackColor
		{
			// Same fallback order as BackHiColor, ending at SystemColors.Menu.
			get
			{
				if(!_backColor.IsEmpty)
					return _backColor;
				if(_styleDescriptor!=null)
					return _styleDescriptor.DefaultBackColor; 
				return SystemColors.Menu;  
			}
			set
			{
				// There is no change check, so every assignment, even of the same colour, notifies
				// the MDI system menu.
				_backColor = value;
				base.BackColor = value;
				if(_mdi!=null)
					_mdi.OnBackColorChanged();
			}
		}
		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		public override void ResetBackColor()
		{
			// The field is cleared before base.ResetBackColor raises BackColorChanged. Otherwise
			// OnBackColorChanged would still see a stored colour and switch VisualStyle to Custom.
			_backColor = Color.Empty;
			base.ResetBackColor();
			_styleDescriptor.Reset();
		}
		/// <summary>
		/// Gets a value indicating whether the BackColor property should be persisted.
		/// </summary>
		protected bool ShouldSerializeBackColor()
		{
			return !_backColor.IsEmpty;
		}

		/// <summary>
		/// Gets or sets the value indicating whether to show tooltip texts when mouse cursor 
		/// is over menu item.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1MainMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
		[DefaultValue(false)]
		public bool ShowToolTips
		{
			get { return _showToolTips; }
			set 
			{ 
				if(_showToolTips!=value) 
				{ 
					_showToolTips = value; 
					OnShowToolTipsChanged(EventArgs.Empty); 
				} 
			}
		}
		/// <summary>
		/// Gets or sets the value indicating whether the menu that is automatically created 
		/// when some items do not fit on the mainmenu closes when an item on that menu is clicked.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1MainMenu.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the mainmenu closes when an item on that menu is clicked.")]
		[DefaultValue(true)]
		public bool CloseMoreOnItemClick
		{
			get{return _closeMoreOnItemClick;}
			set
			{
				_closeMoreOnItemClick = value;
			}
		}

		/// <summary>
		///  Gets or sets the text associated with this control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(BindableSupport.No)]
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
		/// Occurs when the value of a control's <see cref="Text"/> changed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		new public event EventHandler TextChanged
		{
			add {base.TextChanged += value;}
			remove {base.TextChanged -= value;}
		}
		#endregion
		#region MDI support
		internal void MakeSysMDIMenu()
		{
			if(_mdi==null)
				_mdi = new C1SysMDIMenu(this);
		}
		internal C1SysMDIMenu SysMDIMenu
		{
			get { return _mdi; }
		}
		internal void RefreshSysLocation()
		{
			// The system menu is moved only when it exists, has system buttons and is visible.
			if(_mdi==null || !_mdi.HasMDISys || !_mdi.Visible)
				return;
			_mdi.RefreshLocation();
		}
		internal int SysWidth
		{
			// Without an MDI system menu the width is 0.
			get {return (_mdi == null) ? 0 : _mdi.Width;}
		}
        #endregion
#region IC1ThemeControlEx implementation
        bool IC1ThemeControlEx.UseTheme
        {
            get { return _useThemes; }
        }
        CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get { return _themeProxy; }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            if(theme == null)
            {
                // A null theme clears theme state, then falls back to a fixed built-in style.
                ResetTheme();

                VisualStyle = VisualStyle.Office2010Blue;
            }
            else
            {
                // The style is set before the proxy is created because any non-Custom assignment
                // runs ResetTheme, which clears _themeProxy and _useThemes. Assigning the proxy
                // first would have it wiped at once.
                VisualStyle = VisualStyle.Office2007Blue;
                _themeProxy = new CalviNixThemeProxy(theme);
                VisualStyle visualStyle = _themeProxy.GetEnum<VisualStyle>("CalviNix\\C1MainMenu\\VisualStyle", VisualStyle.Custom);
                if(visualStyle == VisualStyle.Custom)
                {
                    // _useThemes is raised before switching to Custom, so the descriptor rebuilt
                    // by the VisualStyle setter already sees the theme. Custom does not run
                    // ResetTheme, so the proxy survives.
                    _useThemes = true;
                    VisualStyle = VisualStyle.Custom;
                    if(_themeProxy.HasValue("CalviNix\\C1MainMenu\\Font"))
                    {
                        // The theme font is remembered in _themedFont so that ResetTheme can later
                        // tell a font that came from the theme apart from one the user set.
                        this.Font = _themedFont = _themeProxy.GetFont("CalviNix\\C1MainMenu\\Font");
                    }
                    else if(this.Font.Equals(_themedFont))
                        {
                            ResetFont();
                        _themedFont = null;
                        }
                }
                else
                {
                    _themeProxy = null;
                    _useThemes = false;
                    // The theme names a built-in style, so it is applied as an ordinary style.
                    // That assignment runs ResetTheme again, which also restores a theme font.
                    VisualStyle = visualStyle;
                }
            }

            ((IC1StyledControl)this).RecreateStyleDescriptor();
            this.Invalidate();
        }
        private void ResetTheme()
        {
            // A font is reset only if it equals the one the theme supplied, so a font set by the
            // user survives. When no theme font was recorded, _themedFont is null and Equals
            // returns false.
            if(this.Font.Equals(_themedFont))
            {
                ResetFont();
                _themedFont = null;
            }

            _themeProxy = null;
            _useThemes = false;
        }
#endregion
	}
}
