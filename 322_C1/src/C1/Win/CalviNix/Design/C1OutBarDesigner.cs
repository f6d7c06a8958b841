/*
 * Provides design-time support for a C1OutBar. Initialize subscribes to the designer host,
 * selection and component-change services and builds a GlyphController holding one OutPageFloatie
 * per page plus a TextGlyph. That glyph list is rebuilt once loading completes, whenever the
 * outbar raises Initialize, and after each add-page or add-toolbar command; component changes and
 * removals only refresh the existing glyphs. The add commands use designer transactions and
 * property descriptors, so the host records the changes for undo and serialization. The nested
 * action list shares the designer's _enableUI flag, which gates glyph hit testing.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;

using C1.Win.CalviNix.Design;
using C1.Util.Design.Floaties;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix.Design
{
    internal class C1OutBarDesigner : ParentControlDesigner, IFloatieSupport, IBarDesignerHost, IFloatieHost, IServiceProvider, IInheritanceInfo
    {
        #region ** fields and constructor

        /// <summary>
        /// Win32 message intercepted in WndProc to show this designer's own context menu.
        /// </summary>
        private const int WM_CONTEXTMENU = 0x007B;

        /// <summary>
        /// Built on the first read of ActionLists and reused afterwards.
        /// </summary>
        DesignerActionListCollection _actionLists;
        IDesignerHost _designerHost;
        ISelectionService _selectionService;
        IComponentChangeService _componentChangeService;
        DesignerVerbCollection _verbs;
        C1OutBar _outbar;
        /// <summary>
        /// Created in InitializeFloatieSupport and set to null in Dispose; the component-change
        /// handlers and RefreshGlyphList check for null before using it.
        /// </summary>
        GlyphController _manager;
        /// <summary>
        /// Read by AllowHitTest and written by C1OutBarActionList.EnableUI; while false, glyphs do
        /// not respond to hit testing.
        /// </summary>
        internal bool _enableUI = true;
        /// <summary>
        /// Toolbar floatie filled by CreateMainFloatie; its ShowHelp flag is turned off while a
        /// tool window is shown and back on when it closes.
        /// </summary>
        MainFloatie _mainFloatie;

        #endregion ** fields and constructor

        #region ** overrides

        /// <summary>
        /// Order matters here. Base initialization comes first so that GetService works. The
        /// GlyphController is created before the LoadComplete handler runs, because that handler
        /// rebuilds the glyph list through _manager.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            _designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
            _componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (_componentChangeService != null)
            {
                _componentChangeService.ComponentChanged += new ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
                _componentChangeService.ComponentRemoved += new ComponentEventHandler(_componentChangeService_ComponentRemoved);
                _componentChangeService.ComponentAdded += new ComponentEventHandler(_componentChangeService_ComponentAdded);
            }
            _selectionService = GetService(typeof(ISelectionService)) as ISelectionService;
            // Selecting a page of this outbar updates SelectedIndex through OnSelectionChanged.
            _selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
            if (component != null)
            {
                _outbar = component as C1OutBar;
            }
            // Turns off the base control designer's drag-and-drop handling for the outbar surface.
            EnableDragDrop(false);
            InitializeFloatieSupport();
            if (_designerHost != null)
            {
                // The handler removes itself after its first run, so it runs only once per
                // designer.
                _designerHost.LoadComplete += new EventHandler(DesignerHostLoadComplete);
            }
        }

        /// <summary>
        /// Detaches every handler this designer attached, so services that outlive the designer do
        /// not call back into a disposed instance.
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
                if (_manager != null)
                {
                    _manager.ToolWindowShowing -= new EventHandler(_manager_BeforeShowForm);
                    _manager.ToolWindowClosed -= new EventHandler(_manager_AfterHideForm);
                    _manager.Dispose();
                    _manager = null;
                    // Removes the handler added in DesignerHostLoadComplete or
                    // InitializeNewComponent; this step sits inside the _manager branch, so it
                    // runs only when the controller still exists.
                    _outbar.Initialize -= new EventHandler(_outbar_Refreshed);
                }
                if (_selectionService != null)
                {
                    _selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
                    _selectionService = null;
                }
                if (_componentChangeService != null)
                {
                    _componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
                    _componentChangeService.ComponentRemoved -= new ComponentEventHandler(_componentChangeService_ComponentRemoved);
                    _componentChangeService.ComponentAdded -= new ComponentEventHandler(_componentChangeService_ComponentAdded);
                    _componentChangeService = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only refreshes the existing glyphs; the list itself, one glyph per page, is rebuilt only
        /// by RefreshGlyphList.
        /// </summary>
        void _componentChangeService_ComponentRemoved(object sender, ComponentEventArgs e)
        {
            if (_manager != null)
            {
                _manager.RefreshGlyphs();
            }
        }

        void _componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (_manager != null)
            {
                _manager.RefreshGlyphs();
            }
        }

        /// <summary>
        /// When a CalviNixHolder is added to the surface, the outbar calls
        /// AmbientVisualStyleMonitorUpdateRoot so its ambient visual style is recomputed.
        /// </summary>
        void _componentChangeService_ComponentAdded(object sender, ComponentEventArgs e)
        {
            if (e.Component is CalviNixHolder)
            {
                ((IC1StyledControl)Component).AmbientVisualStyleMonitorUpdateRoot();
            }
        }

        #endregion ** overrides

        #region ** IDesigner

        #region ** IServiceProvider

        /// <summary>
        /// Lets the designer hand itself out as an IServiceProvider through
        /// IBarDesignerHost.Provider, forwarding every request to the designer's own GetService.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            return GetService(serviceType);
        }

        #endregion ** IServiceProvider

        #region ** IFloatieHost
        Control IFloatieHost.Control
        {
            get { return _outbar; }
        }

        /// <summary>
        /// The floatie counts as selected under the same rule that AllowHitTest applies to glyphs.
        /// </summary>
        bool IFloatieHost.ControlSelected
        {
            get { return ((IBarDesignerHost)this).AllowHitTest(null); }
        }

        Form IFloatieHost.OwnerForm
        {
            get { return _outbar.FindForm(); }
        }
        IDesignerEventService IFloatieHost.DesignerEventService
        {
            get { return GetService(typeof(IDesignerEventService)) as IDesignerEventService; }
        }
        /// <summary>
        /// Converts the mouse's screen position to outbar client coordinates and tests it against
        /// the client rectangle.
        /// </summary>
        bool IFloatieHost.InsideOwner
        {
            get
            {
                Control cc = _outbar;
                return cc.ClientRectangle.Contains(cc.PointToClient(Control.MousePosition));
            }
        }

        /// <summary>
        /// Client-coordinate offset of the main floatie from the outbar's top-left corner. For
        /// example, an outbar whose client origin is at screen (100, 200) places the floatie at
        /// (126, 193).
        /// </summary>
        Point s_dtOffset = new Point(26, -7);
        Point IFloatieHost.Position
        {
            get { return Control.PointToScreen(s_dtOffset); }
        }

        double IFloatieHost.Opacity
        {
            get { return 1; }
        }

        void IFloatieHost.OnFloatieShowing()
        {
        }

        void IFloatieHost.OnFloatieHidden()
        {
        }

        #endregion ** IFloatieHost

        #region ** IBarDesignerHost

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

        bool IBarDesignerHost.EnableUI
        {
            get { return _enableUI; }
        }

        /// <summary>
        /// Glyphs respond only when the smart designer is enabled, the component is not inherited
        /// read-only, and DesignHelper reports the outbar as selected.
        /// </summary>
        bool IBarDesignerHost.AllowHitTest(GlyphBase glyph)
        {
            if (!_enableUI || InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
                return false;

            return DesignHelper.IsControlSelected(_outbar);
        }

        BehaviorService IBarDesignerHost.BehaviorService
        {
            get { return this.BehaviorService; }
        }
        #endregion ** IBarDesignerHost

        #region IInheritanceInfo

        System.ComponentModel.InheritanceAttribute IInheritanceInfo.InheritanceAttribute
        {
            get { return this.InheritanceAttribute; }
        }
        #endregion

        #endregion ** IDesigner

        #region ** internal properties
        /// <summary>
        /// Lets C1OutPageDesigner check IsToolWindowOpen, so page smart tags are hidden while a
        /// tool window is open.
        /// </summary>
        internal GlyphController Manager
        {
            get { return _manager; }
        }
        #endregion ** internal properties

        #region ** private methods

        #region Glyph list
        /// <summary>
        /// After loading, shows the selected page, rebuilds the glyphs from the loaded pages, and
        /// then listens to the outbar's Initialize event so later reinitialisations rebuild them
        /// again.
        /// </summary>
        private void DesignerHostLoadComplete(object sender, EventArgs e)
        {
            _outbar.ShowSelectedPage();

            RefreshGlyphList();
            _outbar.Initialize += new EventHandler(_outbar_Refreshed);
            _designerHost.LoadComplete -= new EventHandler(DesignerHostLoadComplete);
        }

        /// <summary>
        /// Rebuilds the list in Pages order with one TextGlyph last, so three pages give four
        /// glyphs. Before InitializeFloatieSupport has created the controller, this call does
        /// nothing.
        /// </summary>
        private void RefreshGlyphList()
        {
            if (_manager == null)
                return;

            _manager.Glyphs.Clear();
            foreach (C1OutPage page in _outbar.Pages)
            {
                _manager.Glyphs.Add(new OutPageFloatie(this, _manager, page));
            }
            _manager.Glyphs.Add(new TextGlyph(this, _manager));
            _manager.RefreshGlyphs();
        }

        #endregion Glyph list

        #region ** Floatie support

        /// <summary>
        /// The controller must exist before RefreshGlyphList is called, because RefreshGlyphList
        /// returns early while _manager is null.
        /// </summary>
        private void InitializeFloatieSupport()
        {
            _manager = new GlyphController(this);
            _manager.ToolWindowShowing += new EventHandler(_manager_BeforeShowForm);
            _manager.ToolWindowClosed += new EventHandler(_manager_AfterHideForm);

            RefreshGlyphList();

            CreateMainFloatie();
        }

        /// <summary>
        /// Hides the main floatie's help while a tool window is showing.
        /// </summary>
        void _manager_BeforeShowForm(object sender, EventArgs e)
        {
            if (_mainFloatie != null)    
                _mainFloatie.ShowHelp = false;
        }

        /// <summary>
        /// Restores the help once the tool window closes and refreshes the glyphs so they match the
        /// outbar's current state.
        /// </summary>
        void _manager_AfterHideForm(object sender, EventArgs e)
        {
            if (_mainFloatie != null)
                _mainFloatie.ShowHelp = true;
            _manager.RefreshGlyphs();
        }

        /// <summary>
        /// Adds four buttons in this order: add a page with a toolbar, add a blank page, edit
        /// appearance and layout, and edit miscellaneous settings.
        /// </summary>
        private void CreateMainFloatie()
        {
            _mainFloatie = new MainFloatie(this);

            ToolStripButton button = new ToolStripButton();
            button.Image = ImageStore.NewToolBar;
            button.Click += new EventHandler(OnAddToolBarClick);
            button.ToolTipText = DesignStrings.AddOutPageToolbarTip;
            _mainFloatie.Items.Add(button);

            button = new ToolStripButton();
            button.Image = ImageStore.NewPage;
            button.Click += new EventHandler(OnAddPageClick);
            button.ToolTipText = DesignStrings.AddOutPageBlankTip;
            _mainFloatie.Items.Add(button);

            button = new ToolStripButton();
            button.Image = ImageStore.AppearanceProp;
            button.Click += new EventHandler(OnEditPropsClick);
            button.ToolTipText = DesignStrings.EditOutBarAppearanceLayoutTip;
            _mainFloatie.Items.Add(button);

            button = new ToolStripButton();
            button.Image = ImageStore.Props;
            button.Click += new EventHandler(OnEditMiscClick);
            button.ToolTipText = DesignStrings.EditOutBarMiscTip;
            _mainFloatie.Items.Add(button);
        }

        /// <summary>
        /// Closes any open tool windows first, then runs the same handler as the designer verb.
        /// </summary>
        private void OnAddToolBarClick(object sender, EventArgs e)
        {
            _manager.CloseToolWindows();
            OnVerbAddToolBar(this, EventArgs.Empty);
        }
        private void OnAddPageClick(object sender, EventArgs e)
        {
            _manager.CloseToolWindows();
            OnVerbAddPage(this, EventArgs.Empty);
        }

        /// <summary>
        /// Opens OutBarPropsForm as a drop-down anchored to the clicked button, which is the sender
        /// that CreateMainFloatie wired.
        /// </summary>
        private void OnEditPropsClick(object sender, EventArgs e)
        {
            _manager.ShowFloatieDropDown(null, _mainFloatie, sender as ToolStripItem, new OutBarPropsForm(_outbar));
        }

        private void OnEditMiscClick(object sender, EventArgs e)
        {
            _manager.ShowFloatieDropDown(null, _mainFloatie, sender as ToolStripItem, new OutBarMiscForm(_outbar));
        }
        #endregion ** Floatie support

        #region ** Keyboard Support

        /// <summary>
        /// Rebuilds the whole list instead of refreshing it, so the number of glyphs follows the
        /// current Pages collection.
        /// </summary>
        private void _outbar_Refreshed(object sender, EventArgs e)
        {
            RefreshGlyphList();
        }
        #endregion ** Keyboard Support

        #endregion ** private methods

        #region ** public methods
        /// <summary>
        /// A newly dropped outbar starts with one page that holds a toolbar, because the
        /// add-toolbar verb runs right after base initialization.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            _outbar.Initialize += new EventHandler(_outbar_Refreshed);
            OnVerbAddToolBar(this, new EventArgs());
        }

        /// <summary>
        /// Returns null while a tool window is open, which hides the smart-tag panel; otherwise
        /// returns the cached collection of three lists.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if ((_manager != null) && (_manager.IsToolWindowOpen))
                    return null;

                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new VisualStyleActionList(Component));
                    _actionLists.Add(new C1OutBarActionList(this));
                    _actionLists.Add(new CommandDesignerActionList(Component));
                }
                return _actionLists;
            }

        }

        /// <summary>
        /// Removes the grid properties from the property grid; the DrawGrid override below also
        /// reports false and ignores any value set to it.
        /// </summary>
        protected override void PreFilterProperties(IDictionary props)
        {
            base.PreFilterProperties(props);

            props.Remove("DrawGrid");
            props.Remove("GridSize");
            props.Remove("SnapToGrid");
        }

        protected override bool DrawGrid
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Acts only when exactly one component is selected and it is a page of this outbar.
        /// Selecting the third page, for example, sets SelectedIndex to 2. The property descriptor
        /// makes the host see the change, and any exception the setter throws is swallowed.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs args)
        {
            if (_selectionService != null && _selectionService.SelectionCount == 1)
            {
                object sc = _selectionService.PrimarySelection;
                if (sc is C1OutPage && ((C1OutPage)sc).Parent == _outbar)
                {
                    try
                    {
                        IList list = _outbar.Pages;
                        int currentPageIndex = -1;
                        int sleectionIndex = list.IndexOf(sc);
                        if (sleectionIndex > -1)
                            currentPageIndex = sleectionIndex;
                        TypeDescriptor.GetProperties(_outbar)["SelectedIndex"].SetValue(_outbar, currentPageIndex);
                    }
                    catch
                    {
                    }
                }
            }
        }


        /// <summary>
        /// Used both by the add-toolbar verb and by a toolbar drop onto a page. It parents the bar
        /// to the page and copies the page text if the bar has none. It then sets a vertical,
        /// fill-docked, non-autosized layout with text-and-image buttons, selects the bar, and
        /// writes the bar's text back to the page so both show the same text.
        /// </summary>
        internal static void SetToolBarProps(C1ToolBar bar, C1OutPage page)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(bar);
            props["Parent"].SetValue(bar, page);
            if (bar.Text == null || bar.Text.Length == 0)
                props["Text"].SetValue(bar, page.Text);
            props["Horizontal"].SetValue(bar, false);
            props["ButtonLookVert"].SetValue(bar, ButtonLookFlags.TextAndImage);
            props["AutoSize"].SetValue(bar, false);
            props["Dock"].SetValue(bar, DockStyle.Fill);
            DesignHelper.SelectObject(bar, null);
            TypeDescriptor.GetProperties(page)["Text"].SetValue(page, bar.Text);
        }

        /// <summary>
        /// The outbar is selected unless a page is the primary selection, and then OnContextMenu
        /// receives screen coordinates.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_CONTEXTMENU)
            {
                // if clicked without selecting any page - then select outbar
                if (!(_selectionService.PrimarySelection is C1OutPage))
                    _selectionService.SetSelectedComponents(new object[] { _outbar }, SelectionTypes.Replace);

                // get x and y
                Point pt = MessageHandler.LoadPointFromLParam(m.LParam);
                int x = pt.X;
                int y = pt.Y;

                // menu opened from the keyboard: use the cursor position
                if (x == -1 && y == -1)
                {
                    pt = Cursor.Position;
                    x = pt.X;
                    y = pt.Y;
                }

                OnContextMenu(x, y);
                // Returning here keeps the base designer from handling the same context-menu
                // message.
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Handles a left mouse-up on a page. It sets SelectedIndex, refreshes the glyphs and
        /// selects that page; a null page selects the outbar instead. If setting the index fails,
        /// the page is still selected.
        /// </summary>
        public void OnBarMouseUpLeft(C1OutPage page)
        {
            if (page != null)
            {
                try
                {
                    IList list = _outbar.Pages;
                    int currentPageIndex = -1;
                    int selectionIndex = list.IndexOf(page);
                    if (selectionIndex > -1)
                        currentPageIndex = selectionIndex;
                    TypeDescriptor.GetProperties(_outbar)["SelectedIndex"].SetValue(_outbar, currentPageIndex);
                    if (_manager != null)
                        _manager.RefreshGlyphs();
                }
                catch { }

                _selectionService.SetSelectedComponents(new object[] { page }, SelectionTypes.Replace);
            }
            else
                _selectionService.SetSelectedComponents(new object[] { _outbar }, SelectionTypes.Replace);
        }
        #endregion ** public methods

        #region ** overrides
        /// <summary>
        /// Returning true at every point passes mouse input to the outbar control at design time.
        /// </summary>
        protected override bool GetHitTest(Point p)
        {
            return true;
        }

        /// <summary>
        /// Follows the same rule as ActionLists: null while a tool window is open, otherwise a
        /// cached collection.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                if ((_manager != null) && _manager.IsToolWindowOpen)
                    return null;
                if (_verbs == null)
                {
                    _verbs = new DesignerVerbCollection();
                    _verbs.Add(new DesignerVerb(DesignStrings.DsgnVerbAddTbar, new EventHandler(OnVerbAddToolBar)));
                    _verbs.Add(new DesignerVerb(DesignStrings.DsgnVerbAddEmptyPage, new EventHandler(OnVerbAddPage)));
                    _verbs.Add(new CommandAboutVerb(Component));
                }
                return _verbs;
            }
        }

        /// <summary>
        /// Announces a change to Controls and then creates the page through the host so it is
        /// sited. It appends the page, reports the change, and selects the new index inside one
        /// transaction. With two existing pages the new page gets index 2, and Controls[2] is
        /// selected, so this relies on Controls and Pages sharing one order.
        /// </summary>
        internal void OnVerbAddPage(object sender, EventArgs e)
        {
            using (DesignerTransaction transaction = _designerHost.CreateTransaction(DesignStrings.DsgnAddEmptyPageTrans))
            {
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(Component);
                PropertyDescriptor prop = props["Controls"];
                try
                {
                    RaiseComponentChanging(prop);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    // Leaving the using block without Commit disposes the transaction, which
                    // cancels it.
                    return;
                }
                Type t;
                t = typeof(C1OutPage);
                C1OutPage page = _designerHost.CreateComponent(t) as C1OutPage;

                page.SetDesignText();
                int index = _outbar.Pages.Add(page);
                RaiseComponentChanged(prop, null, null);

                props["SelectedIndex"].SetValue(Component, index);

                _selectionService.SetSelectedComponents(new object[] { _outbar.Controls[index] }, SelectionTypes.Replace);

                transaction.Commit();
            }

            RefreshGlyphList();
        }

        /// <summary>
        /// Follows the same steps as OnVerbAddPage and also creates a C1ToolBar. SetToolBarProps
        /// configures the toolbar before ComponentChanged is raised, so the page and its toolbar
        /// are one undoable change.
        /// </summary>
        internal void OnVerbAddToolBar(object sender, EventArgs e)
        {
            using (DesignerTransaction transaction = _designerHost.CreateTransaction(DesignStrings.DsgnAddTbarTrans))
            {
                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(Component);
                PropertyDescriptor prop = props["Controls"];
                try
                {
                    RaiseComponentChanging(prop);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
                Type t;
                t = typeof(C1OutPage);
                C1OutPage page = _designerHost.CreateComponent(t) as C1OutPage;
                page.SetDesignText();
                int index = _outbar.Pages.Add(page);
                t = typeof(C1ToolBar);
                C1ToolBar bar = _designerHost.CreateComponent(t) as C1ToolBar;
                SetToolBarProps(bar, page);
                RaiseComponentChanged(prop, null, null);

                props["SelectedIndex"].SetValue(Component, index);

                _selectionService.SetSelectedComponents(new object[] { _outbar.Controls[index] }, SelectionTypes.Replace);

                transaction.Commit();
            }

            RefreshGlyphList();
        }

        /// <summary>
        /// Returns null when the bar, its site or its designer host is missing, or when the host's
        /// designer is not a C1OutBarDesigner.
        /// </summary>
        public static C1OutBarDesigner GetOutBarDesigner(C1OutBar bar)
        {
            if (bar == null || bar.Site == null)
                return null;

            IDesignerHost host = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host == null)
                return null;
            return host.GetDesigner(bar) as C1OutBarDesigner;
        }

        /// <summary>
        /// Only C1OutPage controls can become children of the outbar; any other control dropped
        /// onto it is refused.
        /// </summary>
        public override bool CanParent(Control control)
        {
            return control is C1OutPage;
        }
        #endregion ** overrides
    }

    /// <summary>
    /// Smart-tag panel for the outbar. It offers add page, add toolbar and edit pages, plus the
    /// EnableUI switch, and it routes commands to the owning designer.
    /// </summary>
    internal class C1OutBarActionList : DesignerActionList
    {
        private C1OutBar _outbar;
        private C1OutBarDesigner _designer;

        #region ** constructor
        public C1OutBarActionList(C1OutBarDesigner designer)
            : base(designer.Component)
        {
            _outbar = (C1OutBar)designer.Component;
            _designer = designer;
        }
        #endregion ** constructor

        #region ** override

        /// <summary>
        /// The method names given here must match the public methods of this class, because each
        /// DesignerActionMethodItem binds to its method by name.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            return DesignActionItems.Create(
                new DesignerActionItem[]{
                    new DesignerActionMethodItem(this,"AddPage",DesignStrings.AddOutPageBlankTip,"Verbs",DesignStrings.AddOutPageBlankTip,false),
                    new DesignerActionMethodItem(this,"AddToolbar",DesignStrings.AddOutPageToolbarTip, "Verbs",DesignStrings.AddOutPageToolbarTip,false),
                    new DesignerActionMethodItem(this,"EditPages", DesignStrings.EditPages,"Verbs", DesignStrings.EditOutPagesTip,false),
                    new DesignerActionPropertyItem("EnableUI",DesignStrings.EnableSmartDesigner,"Appearance",string.Empty),
            });
        }
        #endregion ** override

        #region ** helper methods
        private object GetProperty(string propertyName)
        {
            PropertyDescriptor res = TypeDescriptor.GetProperties(_outbar)[propertyName];
            if (res != null)
                return res.GetValue(_outbar);
            return null;
        }

        private void SetProperty(string propertyName, object value)
        {
            PropertyDescriptor res = TypeDescriptor.GetProperties(_outbar)[propertyName];
            if (res != null)
                res.SetValue(_outbar, value);
        }
        #endregion ** helper methods

        #region ** methods
        public void AddPage()
        {
            _designer.OnVerbAddPage(this, EventArgs.Empty);
        }

        public void AddToolbar()
        {
            _designer.OnVerbAddToolBar(this, EventArgs.Empty);
        }

        public void EditPages()
        {
            DesignHelper.EditPropertyValue(_designer, Component, "Pages");
        }
        #endregion ** methods

        #region ** properties
        /// <summary>
        /// Stored only on the designer instance, not on the component, so the value is not
        /// serialized with the form.
        /// </summary>
        public bool EnableUI
        {
            get { return _designer._enableUI; }
            set
            {
                if (value != EnableUI)
                {
                    _designer._enableUI = value;
                }
            }
        }

        /// <summary>
        /// Reads and writes go through the property descriptor, so the designer host is notified of
        /// changes.
        /// </summary>
        public ImageList ImageList
        {
            get { return (ImageList)GetProperty("ImageList"); }
            set
            {
                if (value != ImageList)
                {
                    SetProperty("ImageList", value);
                }
            }
        }
        #endregion ** properties
    }
}
