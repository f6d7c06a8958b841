/*
 * Provides design-time support for a bar control. Each non-service command link is wrapped in an
 * adorner glyph owned by a GlyphController, and the glyph list and main floatie are kept in step
 * with selection and component changes. Controls can also be dragged onto the bar, where each is
 * wrapped in a CalviNixControl command and a link. Initialize wires the services and events the
 * other handlers rely on, and the glyph list is rebuilt once the designer host finishes loading.
 * Drag state lives in static fields shared by every bar designer, so a drag that starts on one bar
 * and drops on another can move the link between them. Add, remove and move steps each run in a
 * designer transaction and raise component change notifications around their edits.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Collections;
using System.Drawing.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Util.Design.Floaties;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
  // the RootBarDesigner provides support for links and floaties.
  // you can also drag controls into the bar - they get wrapped in command links.
  internal abstract class RootBarDesigner : ParentControlDesigner, IBarDesigner, IInheritanceInfo, IBarDesignerOptions, IBarDesignerHost, IFloatieHost, IServiceProvider
  {
    /// <summary>
    /// The designed component viewed as a bar; set in Initialize and used by nearly every handler,
    /// so most members expect Initialize to have run first.
    /// </summary>
    private IBarInternal _bar;
    protected IDesignerHost _designerHost;
    /// <summary>
    /// Cursor loaded in Initialize from a resource embedded in the assembly that defines CalviNix.
    /// </summary>
    private Cursor _canDropBtn;
    protected IComponentChangeService _componentChangeService;
    private ISelectionService _selectionService;
    private IToolboxService _toolboxService;
    /// <summary>
    /// When true, OnComponentChanged skips its check for a selected control that has left the bar;
    /// exposed through IBarDesigner.SuppressRefresh.
    /// </summary>
    private bool _suppressRefresh = false;
    /// <summary>
    /// Read by AllowHitTest and toggled from RootBarActionList.EnableUI; when false, no glyph
    /// passes hit testing.
    /// </summary>
    internal bool _enableUI = true;
    /// <summary>
    /// Owns the command link glyphs and the tool window; created in InitializeFloatieSupport, so
    /// the methods that dereference it need that call to have run.
    /// </summary>
    private GlyphController _manager;
    private MainFloatie _mainFloatie;

    protected abstract MainFloatie CreateMainFloatie();

    protected RootBarDesigner() { }

    #region General
    /// <summary>
    /// Saves the CommandLinks descriptor before the base filter runs; if the base call replaced
    /// that entry, the saved descriptor is put back, so the property keeps its original form.
    /// </summary>
    protected override void PostFilterProperties(IDictionary properties)
    {
      object setcl = properties["CommandLinks"];
      base.PostFilterProperties(properties);
      if (properties["CommandLinks"] != setcl)
        properties["CommandLinks"] = setcl; // put it back
    }

    /// <summary>
    /// IFloatieHost.Position treats this as a client point of the bar and converts it to screen
    /// coordinates to place the floatie.
    /// </summary>
    private static readonly Point s_menuOffset = new Point(26, -7); // offsets subtracted from right mouse context menu popup
    /// <summary>
    /// These drag fields are static, so every bar designer in the process shares them; a drag that
    /// begins over one bar is still visible to the designer of the bar it is dropped on.
    /// </summary>
    private static CalviNixLink s_dragLeaveLink = null; // we use source link to be in bounds for OnDragDrop after we left the bar
    private static bool s_dragging = false; // we aren't dragging a control to add.
    private static CalviNixLink s_sourceLink = null; // where the drag started from (could be null if you're dragging in a control)
    private static CalviNixLink s_overLink = null; // link the user dragged over
    /// <summary>
    /// Starts at -1, the value OnDragOver compares the first drag position against.
    /// </summary>
    private static int s_x = -1; // last drag location
    private static int s_y = -1; // last drag location
    private const int WM_CONTEXTMENU = 0x007B;
    #endregion

    #region IBarDesigner Members
    /// <summary>
    /// Finds the designer through the bar's site and its IDesignerHost; returns null when the bar
    /// is unsited, has no host, or its designer is not a RootBarDesigner.
    /// </summary>
    internal static RootBarDesigner GetBarDesigner(IBarInternal bar)
    {
      if (bar == null || bar.Site == null)
        return null;
      IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
      if (host == null)
        return null;
      return host.GetDesigner(bar as System.ComponentModel.IComponent) as RootBarDesigner;
    }

    public override void Initialize(IComponent component)
    {
      base.Initialize(component);

      Assembly assy = Assembly.GetAssembly(typeof(CalviNix));
      _canDropBtn = new Cursor(assy.GetManifestResourceStream("C1.Win.CalviNix.Resources.DragBtn1.cur"));

      if (component != null)
      {
        _bar = component as IBarInternal;

        // set the Bar into CustomizeMode by default
        _bar.CustomizeMode = true;
      }

      // Each of these lookups can return null; the event subscriptions below are skipped for any
      // missing service.
      _designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
      _componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
      _selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
      _toolboxService = GetService(typeof(IToolboxService)) as IToolboxService;

      if (_componentChangeService != null)
      {
        _componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
        _componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
      }

      // Creates the glyph controller and main floatie; the first glyph list built here is rebuilt
      // again once loading completes.
      InitializeFloatieSupport();

      if (_selectionService != null)
        _selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);

      // wait until after load to draw the floaties...
      if (_designerHost != null)
        _designerHost.LoadComplete += new EventHandler(DesignerHostLoadComplete);
    }

    /// <summary>
    /// Disposes the main floatie and glyph controller only when disposing, detaching the
    /// controller's tool window handlers before disposing it; the service event handlers are
    /// detached in either case, then the base designer is disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_mainFloatie != null)
        {
          _mainFloatie.Dispose();
          _mainFloatie = null;
        }
        if(_manager != null)
        {
          _manager.ToolWindowShowing -= new EventHandler(_manager_BeforeShowForm);
          _manager.ToolWindowClosed -= new EventHandler(_manager_AfterHideForm);
          _manager.Dispose();
          _manager = null;
        }
      }

      if (_componentChangeService != null)
      {
        _componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
        _componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
        _componentChangeService = null;
      }

      if (_selectionService != null)
      {
        _selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
        _selectionService = null;
      }

      base.Dispose(disposing);
    }

    bool IBarDesigner.CanShowContextMenu
    {
      get { return true; }
    }

    /// <summary>
    /// Routes bar-originated right-click requests through the same OnContextMenu path that WndProc
    /// uses.
    /// </summary>
    void IBarDesigner.ShowContextMenu(int x, int y)
    {
      // everything that does designer right mouse popups is doing it the same way...
      OnContextMenu(x, y);
    }

    bool IBarDesigner.BarHasPrimarySelection
    {
      get { return DesignHelper.IsBarSelected(_bar); }
    }

    void IBarDesigner.Select()
    {
      DesignHelper.SelectComponent(_bar);
    }

    void IBarDesigner.Select(object o)
    {
      DesignHelper.SelectObject(_bar, o);
    }

    bool IBarDesigner.SuppressRefresh
    {
      get { return _suppressRefresh; }
      set { _suppressRefresh = value; }
    }

    Control IBarDesigner.LinksContainer
    {
      get { return ((IC1StyledControl)_bar).Control; }
    }

    /// <summary>
    /// Any link collection change rebuilds the whole glyph list rather than patching it.
    /// </summary>
    void IBarDesigner.LinkCollectionChanged()
    {
      // a link collection changed somewhere...
      RefreshGlyphList();
    }

    IComponentChangeService IBarDesigner.ComponentChangeService
    {
      get { return _componentChangeService; }
    }

    InheritanceAttribute IInheritanceInfo.InheritanceAttribute
    {
      get { return InheritanceAttribute; }
    }
    #endregion

    internal MainFloatie MainFloatie
    {
      get { return _mainFloatie; }
    }

    internal GlyphController GlyphManager
    {
      get { return _manager; }
    }

    #region IServiceProvider Members
    object IServiceProvider.GetService(Type serviceType)
    {
      return GetService(serviceType);
    }
    #endregion

    #region IFloatieHost Members
    Control IFloatieHost.Control
    {
      get { return Control; }
    }

    /// <summary>
    /// True only when hit testing is allowed, that is when UI is enabled, the bar is not inherited
    /// read-only and the bar is selected.
    /// </summary>
    bool IFloatieHost.ControlSelected
    {
      get { return ((IBarDesignerHost)this).AllowHitTest(null); }
    }

    Form IFloatieHost.OwnerForm
    {
      get { return Control.FindForm(); }
    }

    IDesignerEventService IFloatieHost.DesignerEventService
    {
      get { return GetService(typeof(IDesignerEventService)) as IDesignerEventService; }
    }

    /// <summary>
    /// True when the mouse position, converted to the control's client coordinates, lies inside its
    /// client rectangle.
    /// </summary>
    bool IFloatieHost.InsideOwner
    {
      get
      {
        return Control.ClientRectangle.Contains(Control.PointToClient(Control.MousePosition));
      }
    }

    Point IFloatieHost.Position
    {
      get
      {
        return Control.PointToScreen(s_menuOffset);
      }
    }

    double IFloatieHost.Opacity
    {
      get { return 1.0; }
    }

    void IFloatieHost.OnFloatieShowing()
    {
    }

    void IFloatieHost.OnFloatieHidden()
    {
    }

    ComponentDesigner IBarDesignerHost.Designer
    {
      get { return this; }
    }
    IServiceProvider IBarDesignerHost.Provider
    {
      get { return this; }
    }
    ISelectionService IBarDesignerHost.SelectionService
    {
      get { return _selectionService; }
    }
    BehaviorService IBarDesignerHost.BehaviorService
    {
      get { return BehaviorService; }
    }
    bool IBarDesignerHost.EnableUI
    {
      get { return _enableUI; }
    }

    /// <summary>
    /// Ignores the glyph argument: the answer depends only on the designer's state, so every glyph
    /// gets the same result.
    /// </summary>
    bool IBarDesignerHost.AllowHitTest(GlyphBase glyph)
    {
      if (!_enableUI || InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
        return false;
      return DesignHelper.IsBarSelected(_bar);
    }
    #endregion

    /// <summary>
    /// When the bar is selected and a link is selected, makes that link's glyph active unless it
    /// already is, then refreshes the clipboard commands; when the bar is not selected, any active
    /// glyph is cleared so no floatie stays tied to it.
    /// </summary>
    private void OnSelectionChanged(object sender, EventArgs e)
    {
      if (DesignHelper.IsBarSelected(_bar))
      {
        if (_bar.Site != null)
        {
          IBarInternal bar;
          CalviNixLink link = DesignHelper.GetSelectedLink(_bar.Site, out bar);
          if (link != null)
          {
            CommandLinkAdorner lg = _manager.ActiveGlyph as CommandLinkAdorner;
            if (lg == null || lg.CommandLink != link)
              // select the glyph that corresponds to the link...
              _manager.ActiveGlyph = _manager.FindCommandLinkGlyph(link);
          }

          DesignHelper.UpdateClipboardCommands(_bar.Site);
        }
      }
      else
        if (_manager.ActiveGlyph != null)
          _manager.ActiveGlyph = null;
    }

    /// <summary>
    /// Runs only once because the handler removes itself; later glyph rebuilds come from link
    /// collection and component changes.
    /// </summary>
    private void DesignerHostLoadComplete(object sender, EventArgs e)
    {
      RefreshGlyphList();
      _designerHost.LoadComplete -= new EventHandler(DesignerHostLoadComplete);
    }



    /// <summary>
    /// Rebuilds the glyphs from scratch. Service links get no glyph, and a link that appears twice
    /// in the collection gets only one, because the Find check sees the glyph added for its first
    /// occurrence. Does nothing before the controller exists.
    /// </summary>
    private void RefreshGlyphList()
    {
      if (_manager == null)
        return;

      _manager.Glyphs.Clear();

      foreach (CalviNixLink link in _bar.CommandLinks)
      {
        if (!link.IsServiceLink && _manager.FindCommandLinkGlyph(link) == null)
          _manager.Glyphs.Add(new CommandLinkAdorner(link, this, _manager));
      }
      _manager.RefreshGlyphs();
    }
    /// <summary>
    /// Virtual so a derived designer can change the floatie setup. The controller must exist before
    /// RefreshGlyphList runs, since that method returns early without it, and the main floatie is
    /// created last through the abstract factory.
    /// </summary>
    internal virtual void InitializeFloatieSupport()
    {
      _manager = new GlyphController(this);
      _manager.ToolWindowShowing += new EventHandler(_manager_BeforeShowForm);
      _manager.ToolWindowClosed += new EventHandler(_manager_AfterHideForm);
      
      // show the ones that need showing
      RefreshGlyphList();

      _mainFloatie = CreateMainFloatie();
    }
    /// <summary>
    /// The main floatie hides its help while a tool window is showing and shows it again after the
    /// window closes, when the glyphs are also refreshed.
    /// </summary>
    private void _manager_BeforeShowForm(object sender, EventArgs e)
    {
        if (_mainFloatie != null)
            _mainFloatie.ShowHelp = false;
    }
    private void _manager_AfterHideForm(object sender, EventArgs e)
    {
        if (_mainFloatie != null)
            _mainFloatie.ShowHelp = true;
        _manager.RefreshGlyphs();
    }
    internal void HidePopupFloatie()
    {
      // hide any popup edit control thing...
      _manager.ClearFloatie();
    }



    /// <summary>
    /// Removes the grid properties, which the DrawGrid override already disables, and adds a
    /// design-only ShowInvisibleItems property created on the designer's own type, so the property
    /// grid reads and writes the designer property below rather than one on the bar.
    /// </summary>
    protected override void PreFilterProperties(System.Collections.IDictionary props)
    {
      base.PreFilterProperties(props);
      props.Remove("DrawGrid");
      props.Remove("GridSize");
      props.Remove("SnapToGrid");

      props.Add("ShowInvisibleItems", TypeDescriptor.CreateProperty(
        GetType(),
        "ShowInvisibleItems",
        typeof(System.Boolean),
        System.ComponentModel.BrowsableAttribute.Yes,
        System.ComponentModel.DesignOnlyAttribute.Yes,
        System.ComponentModel.CategoryAttribute.Design,
        new System.ComponentModel.DescriptionAttribute(Localization.DesignStrings.DsgnShowInvisibleItems)));
    }

    /// <summary>
    /// Every step runs after base initialization, once the new component is sited and its owner is
    /// known.
    /// </summary>
    public override void InitializeNewComponent(IDictionary defaultValues)
    {
      base.InitializeNewComponent(defaultValues);

      // it's only at this point that the owner of the component is known,
      // and that detail's helpful when trying to name something in design mode.
      DesignHelper.SyncCommandHolder(Component, _componentChangeService);

      // create a default sizer?
      DesignHelper.AddCommandLink(this.Component as IBarInternal);

      // make sure we can see ourselves!
      ((IC1StyledControl)(object)Component).AmbientVisualStyleMonitorUpdateRoot();
    }

    /// <summary>
    /// Whatever DesignHelper.GetLinkedChildren returns is treated by the designer host as belonging
    /// to the bar, for example when the bar is copied or deleted.
    /// </summary>
    public override System.Collections.ICollection AssociatedComponents
    {
      get { return DesignHelper.GetLinkedChildren(Component); }
    }

    public override void DoDefaultAction()
    {
      base.DoDefaultAction();
    }
    protected override bool EnableDragRect
    {
      get { return true; }
    }
    /// <summary>
    /// While a toolbox item other than the Pointer, and not a CalviNix type, is selected, tracks
    /// the link under the point as s_overLink and returns false so the designer handles the mouse;
    /// otherwise returns true and the bar receives the click. Example: with a Button tool selected,
    /// moving from link A to link B repaints A's bounds through RemoveSelection, then B's.
    /// </summary>
    protected override bool GetHitTest(Point p)
    {
      if (_toolboxService != null)
      {
        ToolboxItem t = _toolboxService.GetSelectedToolboxItem();
        // The test is on the tool's type name, so every tool whose type name contains that
        // substring is excluded.
        if (t != null && t.DisplayName != "Pointer" && t.TypeName.IndexOf("CalviNix") < 0)
        {
          // is over link?
          Point client = Control.PointToClient(p);
          CalviNixLink link = _bar.BarAddIn.CommandLinkAtPoint(client);
          if (link != s_overLink)
          {
            RemoveSelection();
            s_overLink = link;
            if (s_overLink != null)
              _bar.Invalidate(s_overLink.Bounds);
          }
          return false;
        }
      }
      return true;
    }
    protected override bool DrawGrid
    {
      get { return false; }
      set { /* no-op */ }
    }
    protected override void OnContextMenu(int x, int y)
    {
      base.OnContextMenu(x, y);
    }
    /// <summary>
    /// During a control drag, the hovered link is kept so OnDragDrop can still use it as the
    /// insertion point.
    /// </summary>
    protected override void OnMouseLeave()
    {
      // removing the overlink here breaks the move logic
      if (!s_dragging)
        RemoveSelection();
      base.OnMouseLeave();
    }
    /// <summary>
    /// Starts control-drag mode on the first enter when exactly one control, not a bar, is
    /// selected. s_sourceLink becomes that control's single link, or null when it has none or
    /// several; a null source later makes OnDragDrop wrap the control in a new link instead of
    /// moving one.
    /// </summary>
    protected override void OnDragEnter(DragEventArgs de)
    {
      if (!s_dragging)
      {
        // are you dragging a control onto this bar? or reordering a control on this bar?
        Control c = _getDraggedControl();
        if (c != null)
        {
          s_sourceLink = FindLinkWithSelectedControl(c);
          s_dragging = true;
        }
      }
      base.OnDragEnter(de);
    }
    /// <summary>
    /// In control-drag mode, the drop either wraps the control when there is no source link or
    /// moves its link, then resets all drag state. Clearing s_dragLeaveLink first keeps a pending
    /// ParentChanged handler from removing a link the drop just placed. Otherwise only a drop of a
    /// non-CalviNix toolbox item other than the Pointer reaches the base designer.
    /// </summary>
    protected override void OnDragDrop(DragEventArgs de)
    {
      if (s_dragging)
      {
        s_dragLeaveLink = null; // done dragging at this point
        if (s_sourceLink == null)  // going to add a new command link
          AddControl(_getDraggedControl());
        else
          MoveControlWithLink();
        s_dragging = false;
        s_sourceLink = s_overLink = null;
        return;
      }
      // just the plain old vanilla all around drag & drop stuff
      ToolboxItem t = _toolboxService.GetSelectedToolboxItem();
      if (t != null && t.DisplayName != "Pointer" && t.TypeName.IndexOf("CalviNix") < 0)
        base.OnDragDrop(de);
    }
    /// <summary>
    /// Rechecks the link under the cursor only after the pointer has moved more than five pixels on
    /// either axis since the last check. Example: last check at (100, 40); at (104, 43) nothing
    /// changes; at (106, 43) the position is stored and the hovered link is recomputed.
    /// </summary>
    protected override void OnDragOver(DragEventArgs de)
    {
      if (s_dragging)
      {
        if (Math.Abs(s_x - de.X) > 5 || Math.Abs(s_y - de.Y) > 5)
        {
          s_x = de.X;
          s_y = de.Y;
          // see if you went over a new command link
          Point client = Control.PointToClient(new Point(de.X, de.Y));
          CalviNixLink link = _bar.BarAddIn.CommandLinkAtPoint(client);
          if (link != s_overLink)
          {
            RemoveSelection();
            s_overLink = link;
            if (s_overLink != null)
              _bar.Invalidate(s_overLink.Bounds);
          }
        }
      }
      else
        base.OnDragOver(de);
    }
    /// <summary>
    /// Leaving the bar in control-drag mode ends the drag here. If the dragged link's command is a
    /// CalviNixControl holding a control, and no leave is already pending, the link is recorded and
    /// the control's ParentChanged is watched, so _controlSetParent can remove the link if the
    /// control lands on another parent.
    /// </summary>
    protected override void OnDragLeave(EventArgs e)
    {
      // add a control?
      if (s_dragging)
      {
        RemoveSelection();
        // check to see if the control is now not in our items collection and they dragged out - if so remove the link
        if (s_sourceLink != null)
        {
          CalviNixControl cc = s_sourceLink.Command as CalviNixControl;
          if (cc != null && cc.Control != null && s_dragLeaveLink == null)
          {
            s_dragLeaveLink = s_sourceLink;
            cc.Control.ParentChanged += new EventHandler(_controlSetParent);
          }
        }
        s_sourceLink = s_overLink = null;
        s_dragging = false;
      }
      else
        base.OnDragLeave(e);
    }
    /// <summary>
    /// Creates the tool inside its own transaction. When it yields exactly one Control, a new link
    /// is created and stored in s_sourceLink so AddControl reuses it instead of creating another,
    /// and the control is then wrapped. Other tool results are returned without a link.
    /// </summary>
    protected override IComponent[] CreateToolCore(System.Drawing.Design.ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
    {
      IComponent[] a = null;
      using (DesignerTransaction t = _designerHost.CreateTransaction(Localization.DesignStrings.DsgnAddCtrlTrans))
      {
        a = base.CreateToolCore(tool, x, y, width, height, hasLocation, hasSize);
        // see if its a new control that they dragged in...
        if (a != null && a.Length == 1 && a.GetValue(0) is Control)
        {
          s_sourceLink = _designerHost.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;
          AddControl((Control)a.GetValue(0));
        }
        t.Commit();
      }
      return a;
    }

    /// <summary>
    /// Gets the design-time verbs supported by the component associated with the designer.
    /// </summary>
    public override System.ComponentModel.Design.DesignerVerbCollection Verbs
    {
      get
      {
        // No verbs are offered while the glyph controller's tool window is open.
        if (GlyphManager != null && GlyphManager.IsToolWindowOpen)
          return null;
        return DesignHelper.GetDesignerVerbs(Component);
      }
    }
    #region Properties

    [C1Description("RootBarDesigner.ShowInvisibleItems", "Gets or sets whether invisible bar links are visible at designtime.")]
    [C1Category("Layout")]
    public bool ShowInvisibleItems
    {
        // Tri-state backing: 0 follows the holder's default, while 1 and 2 are explicit false and
        // true. Setting a value equal to the default stores 0, so it is not serialized. Example:
        // with a default of true, setting false stores 1, and setting true again returns it to 0.
        // Every set refreshes the bar.
        get
        {
            if (_showInvisibleItems == 0)
                return DefaultShowInvisibleItems();
            return _showInvisibleItems == 2;
        }
        set
        {
            bool defaultValue = DefaultShowInvisibleItems();
            if (value != defaultValue)
                _showInvisibleItems = value ? 2 : 1;
            else
            if (_showInvisibleItems != 0)
                _showInvisibleItems = 0;
            _bar.Refresh();
        }
    }

    /// <summary>
    /// Serialized only when an explicit value has been set.
    /// </summary>
    protected bool ShouldSerializeShowInvisibleItems()
    {
        return _showInvisibleItems != 0;
    }

    protected void ResetShowInvisibleItems()
    {
        _showInvisibleItems = 0;
        _bar.Refresh();
    }

    /// <summary>
    /// Without a holder, the default is true.
    /// </summary>
    private bool DefaultShowInvisibleItems()
    {
        CalviNixHolder holder = CalviNixHolder.GetHolder(_bar);
        return (holder == null || holder.ShowInvisibleItems);
    }

    // 0 - default, 1 - false, 2 - true
    private int _showInvisibleItems;

    #endregion

    /// <summary>
    /// These public entry points forward bar mouse events into the designer's own handling.
    /// </summary>
    public void OnBarMouseDown(MouseEventArgs e)
    {
      DesignHelper.HandleBarMouseDown(_bar, e);
    }

    public void OnBarMouseLeave()
    {
      OnMouseLeave();
    }

    /// <summary>
    /// Handles the context-menu message itself instead of passing it to the base. Coordinates of
    /// -1,-1, which Windows sends for a keyboard-invoked menu, are replaced by the cursor position,
    /// so OnContextMenu always gets a screen point.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == WM_CONTEXTMENU)
      {
        Point p = MessageHandler.LoadPointFromLParam(m.LParam);
        int x = p.X;
        int y = p.Y;
        if (x == -1 && y == -1)
        {
          p = Cursor.Position;
          x = p.X;
          y = p.Y;
        }
        OnContextMenu(x, y);
      }
      else
        base.WndProc(ref m);
    }


    #region Designer Management for Links and Controls

    private BarAddIn BarAddIn
    {
      get { return _bar.BarAddIn; }
    }

    /// <summary>
    /// Handles three cases. Removing this bar pops down its children, and the bar itself if it is
    /// on the popup stack, then destroys its child components. Removing a control parented to this
    /// bar unwraps it through its link. Removing a link of this bar drops its glyph. Other
    /// components are ignored.
    /// </summary>
    private void OnComponentRemoving(Object sender, ComponentEventArgs e)
    {
      if (e.Component == this.Component)
      {
        if (_bar != null)
        {
          _bar.BarAddIn.PopDownAllChildren();

          // pop down if on the stack..
          if (CalviNixStack.CurrentStack.Contains(this.Component))
            _bar.PopDown(false);
        }
        IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
        DesignHelper.DestroyChildren(host, this.Component);
      }
      else
      {
        if (e.Component is Control && ((Control)e.Component).Parent == this.Control)
        {
          Control c = (Control)e.Component;
          CalviNixLink link = BarAddIn.GetLinkWithControl(c);
          if (link != null)
            RemoveControl(link, false);
        }
        else if (e.Component is CalviNixLink)
        {
          CalviNixLink candidate = e.Component as CalviNixLink;
          if (candidate != null && candidate.Bar == _bar)
          {
            CommandLinkAdorner glyph = _manager.FindCommandLinkGlyph(candidate);
            _manager.Glyphs.Remove(glyph);
          }
        }
      }
    }

    /// <summary>
    /// Detects a control that left the bar by another route, such as a change to its parent. This
    /// applies when nothing is loading or suppressed, a member changed, and exactly one non-bar
    /// control is selected whose link is found on this bar but whose parent is no longer this bar.
    /// In that case the link and its command are removed and the drag flag is cleared. Glyphs are
    /// refreshed after every change.
    /// </summary>
    private void OnComponentChanged(Object sender, ComponentChangedEventArgs e)
    {
      if (_bar != null && !_suppressRefresh &&
        !_designerHost.Loading && e.Member != null
        && _selectionService != null && _selectionService.SelectionCount == 1
        && _selectionService.PrimarySelection is Control
        && !(_selectionService.PrimarySelection is IBarInternal))
      {
        Control c = (Control)_selectionService.PrimarySelection;
        CalviNixLink link = BarAddIn.GetLinkWithControl(c);

        // did controls parent change?
        if (link != null && c.Parent != this.Control)
        {
          RemoveControl(link, false);
          s_dragging = false;
        }
      }
      if (_manager != null)
        _manager.RefreshGlyphs();
    }

    /// <summary>
    /// Returns the single selected control, or null when the selection is empty, has several items,
    /// is not a control or is a bar.
    /// </summary>
    private Control _getDraggedControl()
    {
      if (_selectionService != null && _selectionService.SelectionCount == 1
        && _selectionService.PrimarySelection is Control
        && !(_selectionService.PrimarySelection is IBarInternal))
      {
        return (Control)_selectionService.PrimarySelection;
      }
      return null;
    }

    /// <summary>
    /// One-shot handler that unsubscribes itself first. If a drag left the bar and no drop cleared
    /// the pending link, and the control's new parent is neither a C1MainMenu nor a C1ToolBar, the
    /// link is removed with drop set, so the control stays on its new parent.
    /// </summary>
    private void _controlSetParent(object source, EventArgs e)
    {
      Control c = source as Control;
      if (c == null)
        return;
      c.ParentChanged -= new EventHandler(_controlSetParent);

      // is still dragging?  if not, remove the control and link.
      if (s_dragLeaveLink != null && !(c.Parent is C1MainMenu) && !(c.Parent is C1ToolBar))
        RemoveControl(s_dragLeaveLink, true);
      s_dragLeaveLink = null; // clear it...
    }

    #region IBarDesignerOptions Members
    bool IBarDesignerOptions.IsOverLink(CalviNixLink cl)
    {
      return IsOverLink(cl);
    }
    /// <summary>
    /// Since s_overLink is shared by all bars, this is true for the link highlighted by whichever
    /// designer last set it.
    /// </summary>
    internal bool IsOverLink(CalviNixLink cl)
    {
      return (cl == s_overLink);
    }
    #endregion

    /// <summary>
    /// Searches the commands of the bar's holder, without creating a holder, for the
    /// CalviNixControl that wraps c; returns null when there is no holder or no such command.
    /// </summary>
    private CalviNixLink FindLinkWithSelectedControl(Control c)
    {
      CalviNixHolder h = DesignHelper.GetOrCreateCommandHolder(_bar, false);
      if (h == null)
        return null;
      foreach (CalviNix com in h.Commands)
      {
        if (com is CalviNixControl && ((CalviNixControl)com).Control == c)
        {
          // only a control with a single link can be reordered
          if (com.LinkedCommandLinks.Count == 1)
            return (CalviNixLink)com.LinkedCommandLinks.Top;
          return null;
        }
      }
      return null;
    }

    #region Adding and Removing Controls
    /// <summary>
    /// Wraps c in a command link inside one transaction. The control is parented to the bar through
    /// its property descriptor; the link is reused from s_sourceLink or created; a new
    /// CalviNixControl becomes its command; the link is placed in the bar; and only then is the
    /// control attached to the command. Any exception is shown in a message box and the transaction
    /// is left uncommitted, so disposing it cancels the changes.
    /// </summary>
    private void AddControl(Control c)
    {
      using (DesignerTransaction t = _designerHost.CreateTransaction(Localization.DesignStrings.DsgnAddCtrlTrans))
      {
        CalviNixControl cc = null;
        CalviNixLink cl = null;
        try
        {
          _componentChangeService.OnComponentChanging(this.Component, null);

          // add the user control to the bar...
          TypeDescriptor.GetProperties(c)["Parent"].SetValue(c, this.Component);


          if (s_sourceLink != null)
            cl = s_sourceLink;
          else
            cl = _designerHost.CreateComponent(typeof(CalviNixLink)) as CalviNixLink;
          cc = _designerHost.CreateComponent(typeof(CalviNixControl)) as CalviNixControl;

          // attach...
          TypeDescriptor.GetProperties(cl)["Command"].SetValue(cl, cc);

          // add...
          int drop = _bar.CommandLinks.IndexOf(s_overLink);
          // A non-negative index inserts before the hovered link; otherwise the link is appended.
          // Example: with links A, B, C and B hovered, drop is 1, so the new link lands between A
          // and B.
          if (drop >= 0)
            _bar.CommandLinks.Insert(drop, cl);
          else
            _bar.CommandLinks.Add(cl);

          // attach
          TypeDescriptor.GetProperties(cc)["Control"].SetValue(cc, c);


          // remove violators intended to share a control in case it was used in this bar before as another link
          DesignHelper.UpdateSortOrder(_bar.CommandLinks);

          // Closes the change opened at the start, so the designer records the whole edit as one
          // change of the bar.
          _componentChangeService.OnComponentChanged(this.Component, null, null, null);
          t.Commit();
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
        }
      }
    }

    // drop is called when they yank a control off a toolbar strip
    // and its inserting that control into a freefloating form,
    // making drop true removes the parent from the control.
    private void RemoveControl(CalviNixLink cl, bool drop)
    {
      // Undoes what AddControl built, in one transaction. The control is taken out of the bar's
      // Controls, then either detached from its command (drop false) or handed off through
      // DropControl (drop true). After that the link loses its command, leaves the bar's links,
      // and both components are destroyed. Exceptions are shown and the transaction is not
      // committed.
      using (DesignerTransaction t = _designerHost.CreateTransaction(Localization.DesignStrings.DsgnRemoveCtrlTrans))
      {
        CalviNixControl cc = (CalviNixControl)cl.Command;
        try
        {
          _componentChangeService.OnComponentChanging(this.Component, null);

          // remove from the bar components
          if (cc.Control != null)
          {
            _componentChangeService.OnComponentChanging(this.Component, null);
            ((Control)this.Component).Controls.Remove(cc.Control);
            _componentChangeService.OnComponentChanged(this.Component, null, null, null);
          }

          if (!drop)
            // remove...
            TypeDescriptor.GetProperties(cc)["Control"].SetValue(cc, null);
          else
          {
            // this is a special case, when using a drag and drop from a toolbar strip
            // to form, we need to remove the control and put it on the form
            PropertyDescriptor prop = TypeDescriptor.GetProperties(cc)["Command"];
            _componentChangeService.OnComponentChanging(cc, prop);
            Control oldC = cc.Control;
            cc.DropControl();
            _componentChangeService.OnComponentChanged(cc, prop, oldC, null);
          }

          // remove...
          TypeDescriptor.GetProperties(cl)["Command"].SetValue(cl, null);
          _bar.CommandLinks.Remove(cl);

          // remove components
          _designerHost.DestroyComponent(cc);
          _designerHost.DestroyComponent(cl);

          _componentChangeService.OnComponentChanged(this.Component, null, null, null);
          t.Commit();
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
        }
      }
    }
    /// <summary>
    /// Moves the dragged link to the hovered position in one transaction, announcing changes on
    /// this bar, on the source bar's control and on the link itself so both bars are recorded.
    /// Within one bar, BeforeTo reorders the link relative to the drop index; from another bar, the
    /// link is inserted before the hovered link or appended.
    /// </summary>
    private void MoveControlWithLink()
    {
      using (DesignerTransaction t = _designerHost.CreateTransaction(Localization.DesignStrings.DsgnMoveCtrlTrans))
      {
        try
        {
          _componentChangeService.OnComponentChanging(this.Component, null);
          Control sourceBarControl = ((IC1StyledControl)s_sourceLink.Bar).Control;
          _componentChangeService.OnComponentChanging(sourceBarControl, null);
          _componentChangeService.OnComponentChanging(s_sourceLink, null);

          // Must be read before RemoveSelection, which sets s_overLink to null.
          int drop = _bar.CommandLinks.IndexOf(s_overLink);
          RemoveSelection();
          // insert into a different bar?
          if (s_sourceLink.Bar == _bar)
            _bar.CommandLinks.BeforeTo(s_sourceLink, drop);
          else
          {
            if (drop >= 0)
              _bar.CommandLinks.Insert(drop, s_sourceLink);
            else
              _bar.CommandLinks.Add(s_sourceLink);
          }

          _componentChangeService.OnComponentChanged(s_sourceLink, null, null, null);
          _componentChangeService.OnComponentChanged(sourceBarControl, null, null, null);
          _componentChangeService.OnComponentChanged(this.Component, null, null, null);
          t.Commit();
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.Message);
        }
      }
    }

    /// <summary>
    /// Clears the hovered link and repaints its old bounds on the bar that owns it, which may be a
    /// different bar from this designer's.
    /// </summary>
    private void RemoveSelection()
    {
      if (s_overLink != null)
      {
        Rectangle r = s_overLink.Bounds;
        IBarInternal bar = s_overLink.Bar;
        s_overLink = null;
        bar.Invalidate(r);
      }
    }
    #endregion

    #endregion
  }

  #region BarActionList

  /// <summary>
  /// Smart-tag list for a bar. Only EnableUI is listed among its action items, while its other
  /// members read and write the bar's properties by name.
  /// </summary>
  internal class RootBarActionList : DesignerActionList
  {
    private IBarInternal _bar;
    private RootBarDesigner _designer;

    public RootBarActionList(RootBarDesigner designer)
      : base(designer.Component)
    {
      _bar = (IBarInternal)designer.Component;
      _designer = designer;
    }

    public override System.ComponentModel.Design.DesignerActionItemCollection GetSortedActionItems()
    {
      return new DesignerActionItemCollection
      {
        new DesignerActionPropertyItem("EnableUI", Localization.DesignStrings.EnableSmartDesigner, "Appearance", string.Empty)
      };

    }
    /// <summary>
    /// Reads through the bar's property descriptors; returns null when no property has that name.
    /// </summary>
    protected object GetProperty(string propertyName)
    {
      PropertyDescriptor p = TypeDescriptor.GetProperties(_bar)[propertyName];
      if (p != null)
      {
        return p.GetValue(_bar);
      }
      return null;
    }
    /// <summary>
    /// Setting through the descriptor rather than directly lets a sited component raise the
    /// designer's change notifications; an unknown name is ignored.
    /// </summary>
    protected void SetProperty(string propertyName, object value)
    {
      PropertyDescriptor p = TypeDescriptor.GetProperties(_bar)[propertyName];
      if (p != null)
      {
        p.SetValue(_bar, value);
      }
    }
    public void OnVerbAppend()
    {
      CalviNixLink link = null; // append always appends at the end of the bar...
      DesignHelper.InsertCommandLink(_bar, link, true, null, null, null, Localization.DesignStrings.DsgnVerbAppend, null);

    }
    /// <summary>
    /// Opens the editor for the CommandLinks property through DesignHelper.
    /// </summary>
    public void EditLinks()
    {
      DesignHelper.EditPropertyValue(_designer, Component, "CommandLinks");
    }

    /// <summary>
    /// Writes the designer's field that AllowHitTest reads, so turning it off stops glyph hit
    /// testing; nothing is set on the bar itself.
    /// </summary>
    public bool EnableUI
    {
      get { return _designer._enableUI; }
      set
      {
        if (value != this.EnableUI)
          _designer._enableUI = value;
      }
    }
    /// <summary>
    /// Each color setter writes only when the value differs, so setting the same color raises no
    /// change.
    /// </summary>
    public Color BackColor
    {
      get
      {
        return (Color)GetProperty("BackColor");
      }
      set
      {
        if (value != this.BackColor)
        {
          SetProperty("BackColor", value);
        }
      }
    }
    public Color BackHiColor
    {
      get
      {
        return (Color)GetProperty("BackHiColor");
      }
      set
      {
        if (value != this.BackHiColor)
        {
          SetProperty("BackHiColor", value);
        }
      }
    }
    public Color ForeColor
    {
      get
      {
        return (Color)GetProperty("ForeColor");
      }
      set
      {
        if (value != this.ForeColor)
        {
          SetProperty("ForeColor", value);
        }
      }
    }
    public Color ForeHiColor
    {
      get
      {
        return (Color)GetProperty("ForeHiColor");
      }
      set
      {
        if (value != this.ForeHiColor)
        {
          SetProperty("ForeHiColor", value);
        }
      }
    }
    public CalviNixLinks CommandLinks
    {
      get { return (CalviNixLinks)GetProperty("CommandLinks"); }
    }
  }
  #endregion
}
