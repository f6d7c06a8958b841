using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using C1.Util.Win;
using C1.Win.CalviNix.Design;
using C1.Win.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.CalviNix
{
    /// <summary>
    /// Represents a main menu of a form.
    /// </summary>
    [LicenseProvider]
    [Designer("C1.Win.CalviNix.Design.C1MainMenuDesigner, C1.Win.CalviNix.4.Design, Version=4.0.20211.495, Culture=neutral, PublicKeyToken=e808566f358766d8")]
    [DesignerCategory("Form")]
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1MainMenu), "C1MainMenu.png")]
    [C1Description(typeof(CommandStrings), "C1MainMenu", "Creates main menu of a form.")]
    public class C1MainMenu : Control, IBarInternal, ICalviNixBar, IC1StyledControl, IC1ThemeControl, IC1ThemeControlEx
    {
        /// <summary>
        /// Registers the dynamic designer provider once for every type, before any instance is
        /// created.
        /// </summary>
        static C1MainMenu()
        {
            // DesignerProvider
            System.ComponentModel.TypeDescriptor.AddProvider(
                new DynamizentaToerProvider(
                System.ComponentModel.TypeDescriptor.GetProvider(typeof(object))), typeof(object));
        }

        // fields
        private CalviNixHolder _commandHolder = null;
        private C1VisibleLinks _visibleLinks;
        private CalviNixLinks _commandLinks = null;
        private VisualStyle _visualStyle = VisualStyle.System;
        private VisualStyle _visualStyleBase = VisualStyle.System;
        private VisualStyleDescriptor _styleDescriptor = null;
        private Color _foreHiColor = Color.Empty;
        private Color _backHiColor = Color.Empty;
        private bool _canMerge = true;
        private C1.Util.Win.AmbientPropertyMonitor _ambientVisualStyleMonitor;
        private MainMenuAddIn _barAddIn = null;
        private Control _form = null;
        private bool _ownFont = false;
        private C1SysMDIMenu _mdi = null;
        private IntPtr _handle = IntPtr.Zero;
        private bool _showToolTips = false;
        private Color _backColor = Color.Empty;
        private bool _backImageInImageBar = false;
        private bool _hideFirstDelimiter = false;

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

        private bool _closeMoreOnItemClick = true;
        private bool _filterAccessKeys = true;
        private bool _useThemes;
        private CalviNixThemeProxy _themeProxy;
        private Font _themedFont;

        // ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="C1MainMenu"/> class.
        /// </summary>
        public C1MainMenu()
        {
            ProviderInfo.Validate(typeof(C1MainMenu), this);
            Initialize();
        }

        /// <summary>
        /// This constructor skips the license check done by the public one.
        /// </summary>
        internal C1MainMenu(bool licensed)
        {
            Initialize();
        }

        private void Initialize()
        {
            DoubleBuffered = true;
            // The add-in and link collections must exist before RecreateStyleDescriptor, which
            // clears the measure flag on CommandLinks.
            _barAddIn = new MainMenuAddIn(this);
            _visibleLinks = new C1VisibleLinks(this);
            _commandLinks = new CalviNixLinks(this);

            _ambientVisualStyleMonitor = new AmbientPropertyMonitor(this, "VisualStyle");

            (this as IC1StyledControl).RecreateStyleDescriptor();
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Written through base because the Dock and TabStop properties on this class hide them
            // and ignore assignments.
            base.Dock = DockStyle.Top;
            base.TabStop = false;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the System.Windows.Forms.Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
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
                    (_styleDescriptor as IDisposable).Dispose();
                _styleDescriptor = null;
            }
            // Runs even when disposing is false, so the handlers are detached from the form. Menus
            // this control opened are closed if it is still on the command stack.
            UnplugEvents();
            if (CalviNixStack.CurrentStack.Contains(this))
            {
                BarAddIn.PopDownAll(false);
            }
            base.Dispose(disposing);
        }
        private void PlugEvents()
        {
            _form.Resize += FormResizedHandler;
            _form.Layout += FormLayoutHandler;
        }

        /// <summary>
        /// Always unhook before _form changes, so the same form never gets the handlers twice and a
        /// replaced form no longer drives layout.
        /// </summary>
        private void UnplugEvents()
        {
            if (_form != null)
            {
                _form.Resize -= FormResizedHandler;
                _form.Layout -= FormLayoutHandler;
            }
            _form = null;
        }

        /// <summary>
        /// Creates a new accessibility object for the control.
        /// </summary>
        /// <returns></returns>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new MainMenuAccessibleObject(this);
        }

        // implementation

        #region Interface to MenuCommand etc.

        /// <summary>
        /// Gets or sets a value indicating whether to use & in menu text for AccessKey.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FilterAccessKeys
        {
            get { return _filterAccessKeys; }
            set { _filterAccessKeys = value; }
        }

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

        Control IC1StyledControl.Control
        {
            get { return this; }
        }

        bool ICalviNixBar.BarLikeMenu
        {
            get { return false; }
        }

        CalviNixHolder IBarInternal.CommandHolder
        {
            get { return _commandHolder; }
        }

        Font IC1StyledControl.Font
        {
            get { return Font; }
        }

        Color IC1StyledControl.ForeColor
        {
            get { return base.ForeColor; } // not overridden property
        }

        Color IC1StyledControl.BackColor
        {
            get { return BackColor; }
        }

        Color IC1StyledControl.BackHiColor
        {
            get { return BackHiColor; }
        }

        Color IC1StyledControl.ForeHiColor
        {
            get { return ForeHiColor; }
        }

        /// <summary>
        /// Gets or sets visual style that will be used when VisualStyle property is VisualStyle.System
        /// </summary>
        /// <value>A <see cref="VisualStyle"/> that contains the visual style that will be used when VisualStyle property is VisualStyle.System.</value>
        /// <remarks>
        /// Setting this property to VisualStyle value instead of VisualStyle.System (default value) will make the menu appearance independent of
        /// current process visual style setting. For example, if this property is set to VisualStyle.Office2007Blue and the code
        /// <code>
        /// c1MainMenu1.VisualStyle = VisualStyle.System
        /// </code>
        /// is executed, the c1MainMenu1 will look as if its VisualStyle property set to VisualStyle.Office2007Blue.
        /// </remarks>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public VisualStyle VisualStyleBase
        {
            get { return _visualStyleBase; }
            set { _visualStyleBase = value; }
        }

        ISite IBarInternal.Site
        {
            get { return Site; }
        }

        void IBarInternal.Refresh()
        {
            // Without a holder nothing is laid out, except in the designer. Errors from layout are
            // swallowed so a refresh never throws.
            if ((CommandHolder == null) && !DesignMode)
                return;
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
            Invalidate();
        }

        void IBarInternal.Invalidate(Rectangle r)
        {
            Invalidate(r);
        }

        void IBarInternal.PopUp(IBarInternal parent, CalviNixLink cl)
        {
            if (_barAddIn != null)
                _barAddIn.OnPopUp(parent, cl);
        }

        void IBarInternal.PopDown(bool restoreActive)
        {
            if (_barAddIn != null)
                _barAddIn.OnPopDown(restoreActive);
        }

        Form IBarInternal.MasterForm
        {
            get
            {
                // The form is found again on demand when it was never found or has been disposed,
                // and the resize and layout handlers are rewired to it. This returns null when the
                // master is a container that is not a Form.
                if ((_form == null) || _form.IsDisposed)
                {
                    UnplugEvents();
                    _form = FindForm();
                    if (_form != null)
                        PlugEvents();
                }
                return _form as Form;
            }
            set
            {
                if (_form != value)
                {
                    UnplugEvents();
                    _form = value;
                    if (_form != null)
                        PlugEvents();
                }
            }
        }

        Control IBarInternal.MasterParent
        {
            get { return _form; }
        }

        void IBarInternal.SetHolderAndMasterForm(CalviNixHolder h, Form f)
        {
            CommandHolder = h;
            (this as IBarInternal).MasterForm = f;
        }

        Form IBarInternal.MenuForm
        {
            get { return null; }
        }

        IContainerControl IBarInternal.ActivationMaster
        {
            get
            {
                // The walk starts at the parent, so the result is the nearest enclosing container
                // such as the form, or null.
                for (Control p = Parent; p != null; p = p.Parent)
                {
                    if (p is IContainerControl)
                        return p as IContainerControl;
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
            // ctrl is the first child under the point. It stays null when the point is outside the
            // menu or over no child.
            bool ret = ClientRectangle.Contains(PointToClient(p));
            ctrl = null;
            if (ret)
            {
                foreach (Control child in Controls)
                {
                    if (child.ClientRectangle.Contains(child.PointToClient(p)))
                    {
                        ctrl = child;
                        break;
                    }
                }
            }
            return ret;
        }

        VisualStyleDescriptor IC1StyledControl.StyleDescriptor
        {
            get { return _styleDescriptor; }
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
            get { return _barAddIn; }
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
            // Null entries in the link collection are skipped.
            foreach (CalviNixLink cl in CommandLinks)
                if (cl != null)
                    cl.Command.StateQuery();
        }

        bool IBarInternal.DesignMode
        {
            get { return DesignMode; }
        }

        bool IBarInternal.CustomizeMode
        {
            set
            {
                _barAddIn.CustMode = value;
                Refresh();
            }
            get { return _barAddIn.CustMode; }
        }

        bool IBarInternal.AllowDragDrop
        {
            get { return _barAddIn.CustMode; }
        }

        IBarDesigner IBarInternal.BarDesigner
        {
            get
            {
                if (CalviNix.BarDesignerHelper != null)
                {
                    return (CalviNix.BarDesignerHelper.GetBarDesigner(this));
                }
                return null;
            }
        }

        void IBarInternal.OnMeasureLink(object sender, MeasureLinkEventArgs e)
        {
            if (_measureLinkEvent != null)
                _measureLinkEvent(sender, e);
        }

        void IBarInternal.OnDrawLink(object sender, DrawLinkEventArgs e)
        {
            if (_drawLinkEvent != null)
                _drawLinkEvent(sender, e);
        }

        void IBarInternal.OnDrawBar(object sender, DrawBarEventArgs e)
        {
            if (_drawBarEvent != null)
                _drawBarEvent(sender, e);
        }

        void IBarInternal.OnLayoutLink(object sender, LayoutLinkEventArgs e)
        {
            if (_layoutLinkEvent != null)
                _layoutLinkEvent(sender, e);
        }

        bool IBarInternal.HideNonRecentLinks
        {
            get { return false; }
            set { ; }
        }

        void IC1StyledControl.RecreateStyleDescriptor()
        {
            (this as IBarInternal).CommandLinks.SetMeasureFlag(false);
            if (_styleDescriptor != null)
                (_styleDescriptor as IDisposable).Dispose();
            _styleDescriptor = VisualStyleDescriptor.CreateStyleDescriptor(this);
            _styleDescriptor.Reset();
        }

        void IC1StyledControl.AmbientVisualStyleMonitorUpdateRoot()
        {
            _ambientVisualStyleMonitor.UpdateRootSource();
        }

        // ICalviNixBar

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
            // The renderer follows VisualStyleBase, not VisualStyle. Under Custom, items are drawn
            // with the renderer of the last built-in style that was set.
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
                // The shortcut text alignment follows the right-to-left setting of the control.
                return (RightToLeft == RightToLeft.No)
                        ? BarAddIn.s_menuShortcutFormat
                        : BarAddIn.s_menuShortcutFormatR;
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
            if (_currentLinkChangedEvent != null)
                _currentLinkChangedEvent(this, e);
        }
        #endregion

        #region Ambient source and events

        /// <summary>
        /// Returns the component that provides the ambient value of the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <returns>The component providing the ambient value, or null.</returns>
        public Component IC1GetAmbientRootSource(string propertyName)
        {
            // Only VisualStyle has an ambient source: the active command holder, and only when its
            // own style is not Custom. Otherwise this returns null and the menu keeps its own
            // value.
            if (propertyName == "VisualStyle")
            {
                CalviNixHolder ch = MiscHelper.GetActiveCommandHolder(this);
                if ((ch != null) && (ch.VisualStyle != VisualStyle.Custom))
                    return ch;
            }
            return null;
        }

        /// <summary>
        /// Occurs when the value of the Wrap property changes. 
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1MainMenu.WrapChanged", "Occurs when the value of the Wrap property changes.")]
        public event EventHandler WrapChanged
        {
            add { _wrapChangedEvent += value; }
            remove { _wrapChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the ShowToolTips property changes. 
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1MainMenu.ShowToolTipsChanged", "Occurs when the value of the ShowToolTips property changes.")]
        public event EventHandler ShowToolTipsChanged
        {
            add { _showToolTipsChangedEvent += value; }
            remove { _showToolTipsChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the CanMerge property changes.
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1MainMenu.CanMergeChanged", "Occurs when the value of the CanMerge property changes.")]
        public event EventHandler CanMergeChanged
        {
            add { _canMergeChangedEvent += value; }
            remove { _canMergeChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the BackHiColor property changes. 
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1Bar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
        public event EventHandler BackHiColorChanged
        {
            add { _backHiColorChangedEvent += value; }
            remove { _backHiColorChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the value of the ForeHiColor property changes. 
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1Bar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
        public event EventHandler ForeHiColorChanged
        {
            add { _foreHiColorChangedEvent += value; }
            remove { _foreHiColorChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when the current command link changes.
        /// </summary>
        [C1Description(typeof(CommandStrings), "C1Bar.CurrentLinkChanged", "Occurs when the current command link changes.")]
        public event CommandLinkEventHandler CurrentLinkChanged
        {
            add { _currentLinkChangedEvent += value; }
            remove { _currentLinkChangedEvent -= value; }
        }

        /// <summary>
        /// Occurs when a command link is measured.
        /// </summary>
        public event MeasureLinkEventHandler MeasureLink
        {
            add { _measureLinkEvent += value; }
            remove { _measureLinkEvent -= value; }
        }

        /// <summary>
        /// Occurs when a command link is drawn.
        /// </summary>
        public event DrawLinkEventHandler DrawLink
        {
            add { _drawLinkEvent += value; }
            remove { _drawLinkEvent -= value; }
        }

        /// <summary>
        /// Occurs when the control is drawn.
        /// </summary>
        public event DrawBarEventHandler DrawBar
        {
            add { _drawBarEvent += value; }
            remove { _drawBarEvent -= value; }
        }
        /// <summary>
        /// Occurs when the control is layout.
        /// </summary>
        public event LayoutLinkEventHandler LayoutLink
        {
            add { _layoutLinkEvent += value; }
            remove { _layoutLinkEvent -= value; }
        }

        /// <summary>
        /// Occurs when the VisualStyle property changed
        /// </summary>
        [C1Description(typeof(CommandStrings), "Common.VisualStyleChanged", "Occurs when the VisualStyle property has changed.")]
        public event EventHandler VisualStyleChanged
        {
            add { _visualStyleChangedEvent += value; }
            remove { _visualStyleChangedEvent -= value; }
        }
        #endregion

        private void FormLayoutHandler(object sender, LayoutEventArgs e)
        {
            Control c = sender as Control;
            // Moves the menu to the last child index. WinForms docks children from the highest
            // index down, so the menu is docked first and stays above the other top-docked
            // controls.
            if (c.Controls.Contains(this))
                c.Controls.SetChildIndex(this, c.Controls.Count - 1);
            // The flag is raised before each layout pass started by the form or by this control's
            // own size or layout change. Location and right-to-left changes lay out without
            // setting it.
            _barAddIn.InFormLayout = true;
            _barAddIn.OnLayout();
        }

        private void FormResizedHandler(object sender, EventArgs e)
        {
            // The MDI system buttons are placed relative to the form, so they move with each
            // resize.
            if (_mdi != null)
                _mdi.RefreshLocation();
            _barAddIn.InFormLayout = true;
            _barAddIn.OnLayout();
        }

        #region OnEvents

        /// <summary>
        /// Raises the WrapChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnWrapChanged(EventArgs e)
        {
            if (_wrapChangedEvent != null)
                _wrapChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the CanMergeChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnCanMergeChanged(EventArgs e)
        {
            if (_canMergeChangedEvent != null)
                _canMergeChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the BackHiColorChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnBackHiColorChanged(EventArgs e)
        {
            // Any explicit highlight colour switches the style to Custom; an empty colour leaves
            // the style as it is.
            if (ShouldSerializeBackHiColor())
                VisualStyle = VisualStyle.Custom;
            if (_backHiColorChangedEvent != null)
                _backHiColorChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the ForeHiColorChanged event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnForeHiColorChanged(EventArgs e)
        {
            if (ShouldSerializeForeHiColor())
                VisualStyle = VisualStyle.Custom;
            if (_foreHiColorChangedEvent != null)
                _foreHiColorChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the VisualStyleChanged event. 
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnVisualStyleChanged(EventArgs e)
        {
            CalviNixDock.InvalidateAllCommandDocks(FindForm());
            if (_visualStyleChangedEvent != null)
                _visualStyleChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.ParentChanged event. 
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            // A holder is looked up from the parent only when none has been assigned, so an
            // explicit holder is kept.
            if ((Parent != null) && (CommandHolder == null))
                CommandHolder = BarAddIn.ProvideHolder(Parent);
            UnplugEvents();
            _form = FindForm();
            // Outside a form, the master parent control is used, so layout still follows its
            // container.
            if (_form == null)
                _form = MiscHelper.MasterParent(this);
            if (_form != null)
            {
                PlugEvents();
                if (_styleDescriptor != null)
                    _styleDescriptor.Reset();
                // Registers this control as the holder's main menu only once a master has been
                // found.
                if (_commandHolder != null)
                    _commandHolder.SetMainMenu(this);
            }
            base.OnParentChanged(e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.Paint event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            _barAddIn.OnPaint(e);
            base.OnPaint(e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.Resize event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            _barAddIn.InFormLayout = true;
            _barAddIn.OnLayout();
            Invalidate();
            base.OnResize(e);
        }

        /// <summary>
        /// Raises the LocationChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnLocationChanged(EventArgs e)
        {
            _barAddIn.OnLayout();
            base.OnLocationChanged(e);
        }

        /// <summary>
        /// This member overrides Control.OnSystemColorsChanged.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            // System colours feed the style defaults, so the descriptor is reset to read them
            // again.
            _styleDescriptor.Reset();
            _barAddIn.StyleDescriptorChanged();
            base.OnSystemColorsChanged(e);
        }

        /// <summary>
        /// Called after the control has been added to another container.
        /// </summary>
        protected override void InitLayout()
        {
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
        /// Raises the System.Windows.Forms.Control.Layout event.
        /// </summary>
        /// <param name="e">A System.Windows.Forms.LayoutEventArgs that contains the event data.</param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            _barAddIn.InFormLayout = true;
            _barAddIn.OnLayout();
            base.OnLayout(e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.MouseEnter event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnMouseEnter(EventArgs e)
        {
            // In the designer, mouse input does not reach the add-in and the base event is not
            // raised. Only mouse down and leave go to the root bar designer.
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
        /// Raises the OnMouseHover event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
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
                    CalviNix.BarDesignerHelper.GetRootBarDesigner(this).OnBarMouseDown(e);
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
        /// Raises the MouseWheel event.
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
        /// Raises the MouseLeave event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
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
                    CalviNix.BarDesignerHelper.GetRootBarDesigner(this).OnBarMouseLeave();
                }
            }
        }

        /// <summary>
        /// Raises the BackgroundImageChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged(e);
            // Only setting an image switches to Custom. Clearing it leaves the style unchanged.
            if (BackgroundImage != null)
                VisualStyle = VisualStyle.Custom;
        }

        /// <summary>
        /// Raises the BackgroundImageLayoutChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            _styleDescriptor.Reset();
            base.OnBackgroundImageLayoutChanged(e);
        }

        /// <summary>
        /// Raises the BackColorChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // An explicit colour switches to Custom. When the colour is empty, the style's default
            // colour comes from a fresh descriptor.
            if (ShouldSerializeBackColor())
                VisualStyle = VisualStyle.Custom;
            else if (_styleDescriptor != null)
                _styleDescriptor.Reset();
        }

        /// <summary>
        /// Raises the ForeColorChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            // Compared with the WinForms default text colour, so setting the default colour back
            // does not leave Custom; only a different colour enters it.
            if (ForeColor != DefaultForeColor)
                VisualStyle = VisualStyle.Custom;
        }

        /// <summary>
        /// Raises the ShowToolTipsChanged event. 
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected virtual void OnShowToolTipsChanged(EventArgs e)
        {
            if (_showToolTipsChangedEvent != null)
                _showToolTipsChangedEvent(this, e);
        }

        /// <summary>
        /// Raises the System.Windows.Forms.Control.RightToLeftChanged event.
        /// </summary>
        /// <param name="e">A System.EventArgs that contains the event data.</param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            _barAddIn.OnLayout();
            Invalidate();
            base.OnRightToLeftChanged(e);
        }
        #endregion

        /// <summary>
        /// This member is not applicable to this control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new DockStyle Dock 
        { 
            // Always Top; the setter ignores the value so the menu cannot be docked elsewhere.
            get { return DockStyle.Top; } 
            set { /* Do not set. */ } 
        }

        /// <summary>
        /// This member is not applicable to this control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.DefaultValue(false)]
        public new bool TabStop
        {
            get { return false; }
            set { /* Do not set */ }
        }

        /// <summary>
        /// This member is not applicable to this control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.ComponentModel.DefaultValue(0)]
        public new int TabIndex
        {
            get { return 0; }
            set { /* Do not set */ }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control should hide the first delimiter.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1MainMenu.HideFirstDelimiter", "Gets or sets a value indicating whether the control should hide the first delimiter.")]
        [DefaultValue(false)]
        public bool HideFirstDelimiter
        {
            get { return _hideFirstDelimiter; }
            set { _hideFirstDelimiter = value; }
        }

        #region VisualStyle

        /// <summary>
        /// Gets or sets the visual style of the control.
        /// </summary>
        /// <value>A <see cref="VisualStyle"/> that contains the visual style.</value>
        /// <remarks>
        /// Use this property to apply one of many pre-defined visual themes to the control. Setting this property to something
        /// other than VisualStyle.System disables the VisualStyleBase property.
        /// </remarks>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "Common.VisualStyle", "Gets or sets the visual style of the control.")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public VisualStyle VisualStyle
        {
            get { return _visualStyle; }
            set
            {
                // Compared before the store, so the event fires only on a real change. Assigning
                // the same value still resets the theme and style properties and rebuilds the
                // descriptor.
                bool fire = _visualStyle != value;
                _visualStyle = value;

                // Custom leaves the theme, the custom colours, the image and VisualStyleBase
                // alone. This lets the colour and image handlers switch to Custom without wiping
                // the value that caused the switch. VisualStyleBase, and so the renderer, keeps
                // the last non-Custom style.
                if (value != VisualStyle.Custom)
                {
                    ResetTheme();
                    ResetStyleProperties();
                    VisualStyleBase = value;
                }

                (this as IC1StyledControl).RecreateStyleDescriptor();
                if (fire)
                {
                    // The MDI system menu takes its look from this style, and the bar is laid out
                    // again because its size may change.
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
        /// Indicates whether the VisualStyle property should be persisted.
        /// </summary>
        /// <returns>True if the form should persist its VisualStyle property; False otherwise.</returns>
        protected bool ShouldSerializeVisualStyle()
        {
            // A style from a theme or from the ambient holder is not written out, so it is not
            // frozen into the form's code.
            if (_useThemes)
                return false;

            if (_ambientVisualStyleMonitor.IsValueAmbient)
                return false;

            return VisualStyle != VisualStyle.System;
        }

        /// <summary>
        /// Indicates whether the VisualStyleBase property should be persisted.
        /// </summary>
        /// <returns>True if the form should persist its VisualStyleBase property; False otherwise.</returns>
        protected bool ShouldSerializeVisualStyleBase()
        {
            if (_useThemes)
                return false;

            return VisualStyleBase != VisualStyle.System;
        }

        /// <summary>
        /// Resets the VisualStyle to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetVisualStyle()
        {
            ResetTheme();

            // While the style comes from the ambient source, only the theme is cleared; the style
            // and colours stay as they are.
            if (_ambientVisualStyleMonitor.IsValueAmbient)
                return;

            ResetStyleProperties();
            VisualStyle = VisualStyle.System;
            // Called after the style is set back to System so the monitor picks up the ambient
            // value again.
            _ambientVisualStyleMonitor.ResetValue();
        }

        /// <summary>
        /// The highlight colours are cleared through the fields, so no change events fire and the
        /// style is not flipped to Custom. Clearing the image to null does not flip it either.
        /// </summary>
        private void ResetStyleProperties()
        {
            ResetBackColor();
            ResetForeColor();
            ResetBackHiColor();
            ResetForeHiColor();
            BackgroundImage = null;
        }

        #endregion

        #region Other properties

        /// <summary>
        /// Gets or sets the background color of the highlighted item.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1Bar.BackHiColor", "Gets or sets the background color of the highlighted item.")]
        [Browsable(true)]
        public Color BackHiColor
        {
            get
            {
                // The same fallback order is used: the explicit colour, then the style default,
                // then the system highlight colour.
                if (_backHiColor != Color.Empty)
                    return _backHiColor;
                if (_styleDescriptor != null)
                    return _styleDescriptor.DefaultBackHiColor;
                return SystemColors.Highlight;
            }
            set
            {
                if (_backHiColor != value)
                {
                    _backHiColor = value;
                    OnBackHiColorChanged(EventArgs.Empty);
                    if (_mdi != null)
                        _mdi.OnBackHiColorChanged();
                }
            }
        }

        /// <summary>
        /// This method supports VS designer to reset the BackHiColor property
        /// </summary>
        protected void ResetBackHiColor()
        {
            // Clears the field directly: no change event fires and the style stays as it is.
            _backHiColor = Color.Empty;
        }

        /// <summary>
        /// indicates whether property BackHiColor should be serialized
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeBackHiColor()
        {
            return (_backHiColor != Color.Empty);
        }

        /// <summary>
        /// Gets or sets the text color of the highlighted item.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1Bar.ForeHiColor", "Gets or sets the text color of the highlighted item.")]
        [Browsable(true)]
        public Color ForeHiColor
        {
            get
            {
                if (_foreHiColor != Color.Empty)
                    return _foreHiColor;
                if (_styleDescriptor != null)
                    return _styleDescriptor.DefaultForeHiColor;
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
        /// This method supports VS designer to reset the ForeHiColor property
        /// </summary>
        protected void ResetForeHiColor()
        {
            _foreHiColor = Color.Empty;
        }

        /// <summary>
        /// indicates whether property ForeHiColor should be serialized
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeForeHiColor()
        {
            return (_foreHiColor != Color.Empty);
        }

        /// <summary>
        /// not browsable. Should be set via CommandHolder only
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public CalviNixHolder CommandHolder
        {
            get
            {
                return _commandHolder;
            }
            set
            {
                if (value != _commandHolder)
                {
                    // The assignment is ignored when the current holder already contains the new
                    // one, so a nested holder never replaces its outer holder. A change rebuilds
                    // the descriptor because the ambient style may come from the holder.
                    if ((_commandHolder != null) && (value != null) && _commandHolder.ContainsInHolder(value))
                        return;
                    _commandHolder = value;
                    (this as IC1StyledControl).RecreateStyleDescriptor();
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
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1MainMenu.CommandLinks", "Gets the collection of commandlinks.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CalviNixLinks CommandLinks
        {
            get { return _commandLinks; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Appearance")]
        [C1Description(typeof(CommandStrings), "C1MainMenu.BackImageInImageBar", "Gets or sets the value indicating whether to show background image in the image bar of dropdown menus.")]
        [DefaultValue(false)]
        public bool BackImageInImageBar
        {
            get { return _backImageInImageBar; }
            set
            {
                _backImageInImageBar = value;
                // Reset so the drop-down image bars show the new setting.
                _styleDescriptor.Reset();
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to wrap the menu or show a "More..." button if not all items fit on a single line.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1MainMenu.Wrap", "Gets or sets the value indicating whether to wrap the menu or show a \"More...\" button if not all items fit on a single line.")]
        [DefaultValue(true)]
        public bool Wrap
        {
            set
            {
                // Layout, repaint and the event happen only on an actual change.
                if (_barAddIn.Wrappable != value)
                {
                    _barAddIn.Wrappable = value;
                    _barAddIn.OnLayout();
                    Invalidate();
                    OnWrapChanged(EventArgs.Empty);
                }
            }
            get { return _barAddIn.Wrappable; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1MainMenu.CanMerge", "Gets or sets the value indicating whether to merge MDI child menu with MDI parent menu.")]
        [DefaultValue(true)]
        public bool CanMerge
        {
            set
            {
                if (_canMerge != value)
                {
                    _canMerge = value;
                    OnCanMergeChanged(EventArgs.Empty);
                }
            }
            get { return _canMerge; }
        }

        #region Appearance

        /// <summary>
        /// Overridden. Gets or sets the font of the text that is used in the main menu.
        /// </summary>
        public override Font Font
        {
            get
            {
                // Without an explicitly set font, the menu always uses the system menu font, not
                // the font inherited from the parent.
                if (_ownFont)
                    return base.Font;
                return SystemInformation.MenuFont;
            }
            set
            {
                // A null font turns the own-font flag off, and the getter falls back to the system
                // menu font. Links are remeasured because their widths depend on the font.
                base.Font = value; _ownFont = (value != null);
                CommandLinks.SetMeasureFlag(false); _barAddIn.OnLayout();
            }
        }

        /// <summary>
        /// Overridden. Resets the font of the main menu to its default value.
        /// </summary>
        public override void ResetFont()
        {
            base.ResetFont();
            _ownFont = false;
        }

        /// <summary>
        /// Indicates whether values of the Font property of the main menu need to be persisted.
        /// </summary>
        /// <returns>Returns True if the value of the Font property on the main menu is different from the default and should be persisted; otherwise, False.</returns>
        protected bool ShouldSerializeFont()
        {
            return _ownFont;
        }

        /// <summary>
        /// Gets or sets the background color for the main menu.
        /// </summary>
        new public Color BackColor
        {
            // The fallback order is the explicit colour, then the style default, then the system
            // menu colour. Setting Color.Empty returns the menu to the style default.
            get
            {
                if (_backColor != Color.Empty)
                    return _backColor;
                if (_styleDescriptor != null)
                    return _styleDescriptor.DefaultBackColor;
                return SystemColors.Menu;
            }        
            set
            {
                _backColor = value;
                base.BackColor = value;
                if (_mdi != null)
                    _mdi.OnBackColorChanged();
            }
        }

        /// <summary>
        /// Overridden. Resets the background color of main menu to its default value.
        /// </summary>
        public override void ResetBackColor()
        {
            // The field is cleared before base.ResetBackColor raises BackColorChanged.
            // OnBackColorChanged then sees no own colour and resets the descriptor instead of
            // switching the style to Custom.
            _backColor = Color.Empty;
            base.ResetBackColor();
            _styleDescriptor.Reset();
        }

        /// <summary>
        /// Indicates whether values of the BackColor property of the main menu need to be persisted.
        /// </summary>
        /// <returns>Returns True if the value of the BackColor property on the main menu is different from the default and should be persisted; otherwise, False.</returns>
        protected bool ShouldSerializeBackColor()
        {
            return (_backColor != Color.Empty);
        }


        /// <summary>
        /// Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1MainMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")]
        [DefaultValue(false)]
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
        /// some items do not fit on the mainmenu closes when an item on that menu is clicked.
        /// </summary>
        [C1Category(typeof(CommandStrings), "Behavior")]
        [C1Description(typeof(CommandStrings), "C1MainMenu.CloseMoreOnItemClick", "Gets or sets the value indicating whether the menu that is automatically created when some items do not fit on the mainmenu closes when an item on that menu is clicked.")]
        [DefaultValue(true)]
        public bool CloseMoreOnItemClick
        {
            get { return _closeMoreOnItemClick; }
            set { _closeMoreOnItemClick = value; }
        }


        #endregion

        #region Not Browsable

        /// <summary>
        /// This member is not applicable to this control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(BindableSupport.No)]
        public override string Text
        {
            get { return base.Text; }
            set{ base.Text = value; }
        }

        /// <summary>
        /// This member is not applicable to this control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }

        #endregion

        #endregion

        internal void MakeSysMDIMenu()
        {
            // Created at most once; later calls keep the existing instance.
            if (_mdi == null)
                _mdi = new C1SysMDIMenu(this);
        }

        internal C1SysMDIMenu SysMDIMenu
        {
            get
            {
                return _mdi;
            }
        }

        internal void RefreshSysLocation()
        {
            // Moved only when the MDI system menu exists, has system buttons and is visible.
            if ((_mdi != null) && _mdi.HasMDISys && _mdi.Visible)
            {
                _mdi.RefreshLocation();
            }
        }

        internal int SysWidth
        {
            get
            {
                // 0 when no MDI system menu has been created, so the width left for items is
                // unchanged.
                return ((_mdi != null) ? _mdi.Width : 0);
            }
        }
        
        bool IC1ThemeControlEx.UseTheme
        {
            get { return _useThemes; }
        }

        CalviNixThemeProxy IC1ThemeControlEx.ThemeProxy
        {
            get { return _themeProxy; }
        }

        /// <summary>
        /// Applies currently specified theme to the control.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object theme)
        {
            // A null theme removes theming and falls back to Office2010Blue. Because that style is
            // not Custom, the setter also resets the custom colours and the background image.
            if (theme == null)
            {
                ResetTheme();
                VisualStyle = VisualStyle.Office2010Blue;
            }
            else
            {
                // Setting a non-Custom style first runs ResetTheme and ResetStyleProperties, which
                // clears any earlier proxy, _useThemes and themed font. So this line must come
                // before the new proxy is created; otherwise the new proxy would be dropped at
                // once. It also leaves VisualStyleBase at Office2007Blue, and the renderer keeps
                // using that when the theme turns out to be Custom.
                VisualStyle = VisualStyle.Office2007Blue;
                _themeProxy = new CalviNixThemeProxy(theme);

                // A theme with no style entry under this key yields the default Custom, so it is
                // treated as fully themed. Any other value hands the look back to that built-in
                // style and drops the proxy.
                VisualStyle visualStyle = _themeProxy.GetEnum<VisualStyle>("CalviNix\\C1MainMenu\\VisualStyle", VisualStyle.Custom);
                if (visualStyle == VisualStyle.Custom)
                {
                    _useThemes = true;
                    // _useThemes is set before this assignment because Custom skips ResetTheme in
                    // the VisualStyle setter. The proxy and flag built above therefore survive,
                    // and ShouldSerializeVisualStyle sees the theme and stops persisting the
                    // style.
                    VisualStyle = VisualStyle.Custom;
                    if (_themeProxy.HasValue("CalviNix\\C1MainMenu\\Font"))
                        Font = _themedFont = _themeProxy.GetFont("CalviNix\\C1MainMenu\\Font");
                    else if (Font.Equals(_themedFont))
                    {
                        ResetFont();
                        _themedFont = null;
                    }
                }
                else
                {
                    _themeProxy = null;
                    _useThemes = false;
                    VisualStyle = visualStyle;
                }
            }

            (this as IC1StyledControl).RecreateStyleDescriptor();
            Invalidate();
        }

        private void ResetTheme()
        {
            // Only a font that still equals the one the theme applied is reset, so a font the user
            // set later survives. While _themedFont is null this never matches.
            if (Font.Equals(_themedFont))
            {
                ResetFont();
                _themedFont = null;
            }

            // Clearing these makes ShouldSerializeVisualStyle and ShouldSerializeVisualStyleBase
            // persist the style again.
            _themeProxy = null;
            _useThemes = false;
        }
    }
}
