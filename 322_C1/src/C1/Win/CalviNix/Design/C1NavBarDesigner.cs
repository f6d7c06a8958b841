/*
 * Provides the Visual Studio design-time behavior for C1NavBar: on-control floatie toolbars, a
 * smart-tag action list, and commands that add pre-configured Outlook-style buttons. Initialize
 * wires up change and selection services and creates a GlyphController, which holds one floatie
 * per button plus a header floatie. That glyph list is rebuilt after the designer host finishes
 * loading, on every LayoutChanged, and after each button is added. Mouse hit-testing and
 * drag-and-drop are forwarded to the designer of the currently selected C1NavBarPanel when one
 * exists. Each new button is added inside a designer transaction, as a new panel with a unique ID.
 */
#pragma warning disable 1591

namespace C1.Win.CalviNix.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.ComponentModel.Design;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.Design.Behavior;
    using System.Collections;
    using System.Drawing.Drawing2D;
    using C1.Util.Design.Floaties;
using System.Drawing.Imaging;

    internal class C1NavBarDesigner : ParentControlDesigner, ITypeDescriptorContext, System.IServiceProvider, IWindowsFormsEditorService, IBarDesignerHost, IFloatieHost, IInheritanceInfo
    {
        /// <summary>
        /// Offset from the control's top-left corner, in client coordinates, where the main floatie
        /// appears; for a control whose origin is at screen (100, 200), IFloatieHost.Position
        /// yields (126, 193).
        /// </summary>
        private static readonly Point s_dtOffset = new Point(26, - 7);
        public C1NavBarDesigner()
        {
        }

        private C1NavBar _navBar;
        private GlyphController _manager;
        private MainFloatie _mainFloatie;
        private IDesignerHost _designerHost;
        private DesignerActionListCollection _actionLists;
        private IComponentChangeService _componentChangeService;
        private ISelectionService _selectionService;
        /// <summary>
        /// When false, AllowHitTest refuses every glyph, so the floaties stop responding; the
        /// action list's EnableUI item toggles this field.
        /// </summary>
        internal bool _enableUI = true;

        /// <summary>
        /// Gets the C1NavBarDesigner corresponding to specified C1NavBar.
        /// This method return null when the designer isn't aquired or specified C1NavBar is
        /// not sited yet.
        /// </summary>
        /// <param name="bar">C1NavBar of which we want to know corresponding designer.</param>
        /// <returns>C1NavBarDesigner corresponds to given.</returns>
        public static C1NavBarDesigner GetNavBarDesigner(C1NavBar bar)
        {
            // A control with no site is not hosted in a designer, so there is no designer to look
            // up.
            if (bar == null || bar.Site == null)
                return null;

            IDesignerHost ihost = bar.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (ihost == null)
                return null;

            // The 'as' cast yields null when the host has a designer of another type for this
            // control.
            return ihost.GetDesigner(bar) as C1NavBarDesigner;
        }

        #region Component initialization

        public override void Initialize(System.ComponentModel.IComponent c)
        {
            // The cast throws if the component is not a C1NavBar; _navBar is assigned before
            // base.Initialize so that it is already set if anything runs during base
            // initialization.
            _navBar = (C1NavBar)c;

            base.Initialize(c);

            _designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));

            _componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            if (_componentChangeService != null)
            {
                // Any component change rebuilds the glyph positions through RefreshGlyphs, not
                // just changes to this nav bar.
                _componentChangeService.ComponentChanged += new ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
                _componentChangeService.ComponentAdded += new ComponentEventHandler(_componentChangeService_ComponentAdded);
            }

            _selectionService = (ISelectionService)GetService(typeof(ISelectionService));

            AutoResizeHandles = true;


            // Creates the glyph controller and main floatie before loading completes; at this
            // point RefreshGlyphList may see few or no buttons, so it runs again in
            // DesignerHostLoadComplete.
            InitializeFloatieSupport();
            // Subscribe to the DesignerHost load completed event
            if (_designerHost != null)
                _designerHost.LoadComplete += new System.EventHandler(DesignerHostLoadComplete);
        }

        private void _componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (_manager != null)
                _manager.RefreshGlyphs();
        }

        private void _componentChangeService_ComponentAdded(object sender, ComponentEventArgs e)
        {
            // Adding a CalviNixHolder to the design surface makes the nav bar recompute which
            // component is the root of its ambient visual style.
            if (e.Component is CalviNixHolder)
                ((IC1StyledControl)Component).AmbientVisualStyleMonitorUpdateRoot();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_componentChangeService != null)
                {
                    // Detaches with new delegate instances, which removes the same handlers
                    // because delegate equality compares target and method.
                    _componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
                    _componentChangeService.ComponentAdded -= new ComponentEventHandler(_componentChangeService_ComponentAdded);
                    _componentChangeService = null;
                }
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
                    // The LayoutChanged handler is only detached inside this branch, that is, when
                    // a glyph controller was created.
                    _navBar.LayoutChanged -= new EventHandler(_navBar_Refreshed);
                }
            }

            base.Dispose(disposing);
        } // end of Dispose
        #endregion

        #region Support for floaties
        System.Windows.Forms.Control IFloatieHost.Control { get { return this._navBar; } }
        /// <summary>
        /// The main floatie counts as selected only when AllowHitTest accepts a glyph: UI enabled,
        /// not inherited read-only, and the nav bar selected.
        /// </summary>
        bool IFloatieHost.ControlSelected { get { return ((IBarDesignerHost)this).AllowHitTest(null); } }
        System.Windows.Forms.Form IFloatieHost.OwnerForm { get { return this._navBar.FindForm(); } }
        System.ComponentModel.Design.IDesignerEventService IFloatieHost.DesignerEventService { get { return GetService(typeof(System.ComponentModel.Design.IDesignerEventService)) as IDesignerEventService; } }
        /// <summary>
        /// True while the mouse cursor is over the nav bar's client area, converted from screen to
        /// control coordinates.
        /// </summary>
        bool IFloatieHost.InsideOwner { get { return this._navBar.ClientRectangle.Contains(this._navBar.PointToClient(System.Windows.Forms.Control.MousePosition)); } }
        Point IFloatieHost.Position { get { return this.Control.PointToScreen(s_dtOffset); } }
        double IFloatieHost.Opacity { get { return 1.0; } }
        void IFloatieHost.OnFloatieShowing() { }
        void IFloatieHost.OnFloatieHidden() { }
        System.ComponentModel.Design.ComponentDesigner IBarDesignerHost.Designer { get { return this; } }
        System.IServiceProvider IBarDesignerHost.Provider { get { return this; } }
        ISelectionService IBarDesignerHost.SelectionService { get { return _selectionService; } }
        bool IBarDesignerHost.EnableUI { get { return _enableUI; } }
        /// <summary>
        /// Inherited read-only nav bars never accept glyph hits, so their floaties cannot edit
        /// them.
        /// </summary>
        bool IBarDesignerHost.AllowHitTest(GlyphBase glyph) { if (!_enableUI || this.InheritanceAttribute == InheritanceAttribute.InheritedReadOnly) return false; return DesignHelper.IsControlSelected(_navBar); }
        BehaviorService IBarDesignerHost.BehaviorService { get { return base.BehaviorService; } }
        System.ComponentModel.InheritanceAttribute IInheritanceInfo.InheritanceAttribute { get { return this.InheritanceAttribute; } }
        internal GlyphController Manager { get { return this._manager; } }

        private void DesignerHostLoadComplete(Object sender, System.EventArgs e)
        {
            // Runs once, after the designer finishes deserializing the form, so the glyph list
            // reflects the loaded buttons; the handler then unsubscribes itself.
            RefreshGlyphList();

            // From now on every layout change of the nav bar rebuilds the glyphs.
            _navBar.LayoutChanged += new EventHandler(_navBar_Refreshed);

            _designerHost.LoadComplete -= new System.EventHandler(DesignerHostLoadComplete);
        }

        private void _navBar_Refreshed(object sender, EventArgs e)
        {
            RefreshGlyphList();
        }

        private void RefreshGlyphList()
        {
            // Before InitializeFloatieSupport has run, or after Dispose, there is no controller
            // and nothing to rebuild.
            if (this._manager == null)
                return;

            // The list is cleared and rebuilt from scratch, so a nav bar with 3 buttons ends up
            // with 4 glyphs: one per button plus the panel-header floatie.
            _manager.Glyphs.Clear();
            foreach (C1NavBarButton button in _navBar.Buttons)
            {
                _manager.Glyphs.AddGlyph(new NavButtonFloatie(this, _manager, button));
            }
            _manager.Glyphs.AddGlyph(new NavBarFloatie(this, _manager, _navBar, "PanelHeader"));

            _manager.RefreshGlyphs();
        }

        private void InitializeFloatieSupport()
        {
            _manager = new GlyphController(this);
            this._manager.ToolWindowShowing += new EventHandler(_manager_BeforeShowForm);
            this._manager.ToolWindowClosed += new EventHandler(_manager_AfterHideForm);

            // Called after the controller is assigned, so the early-return guard in
            // RefreshGlyphList does not skip this first build.
            RefreshGlyphList();

            CreateMainFloatie();
        }

        private void _manager_BeforeShowForm(object sender, EventArgs e)
        {
            // Hides the main floatie's help while a tool window from the controller is shown;
            // _manager_AfterHideForm restores it.
            if (_mainFloatie != null)
                _mainFloatie.ShowHelp = false;
        }

        private void _manager_AfterHideForm(object sender, EventArgs e)
        {
            if (_mainFloatie != null)
                _mainFloatie.ShowHelp = true;

            // Refreshes the glyphs once the tool window closes, because edits made in it may have
            // moved buttons.
            _manager.RefreshGlyphs();
        }

        private void CreateMainFloatie()
        {
            _mainFloatie = new MainFloatie(this);

            ToolStripDropDownButton AddButtons = new ToolStripDropDownButton();
            AddButtons.ToolTipText = C1.Win.CalviNix.Localization.DesignStrings.AddNavBarOutlookBtnTip;
            ToolStripDropDown dd = new ToolStripDropDown();
            // Builds one drop-down entry per enum value whose info has non-empty text; Custom is
            // registered with empty text, so it is left out and is reached through the split
            // button's main click instead.
            foreach (object o in System.Enum.GetValues(typeof(C1NavBarOutlookButton)))
            {
                OutlookButtonInfo buttonInfo = OutlookButtonInfo.ButtonInfo((C1NavBarOutlookButton)o);
                if (buttonInfo != null && buttonInfo.Text != null && buttonInfo.Text != "")
                {
                    ToolStripButton item = new ToolStripButton(buttonInfo.Text,
                        DesignHelpers.LoadImageResource(buttonInfo.ImageNameSmall),
                        new EventHandler(OnItemAddClick));
                    // The info object is stored in Tag so OnItemAddClick can read its text and
                    // image names back.
                    item.Tag = buttonInfo;
                    dd.Items.Add(item);

                }
            }
            ToolStripSplitButton btnAdd = new ToolStripSplitButton();
            btnAdd.Image = ImageStore.NewPage;
            btnAdd.ToolTipText = C1.Win.CalviNix.Localization.DesignStrings.AddNavButtonTip;
            btnAdd.DropDown = dd;
            // Clicking the main part of the split button adds a Custom (blank) button; clicking a
            // drop-down entry adds the preset it represents.
            btnAdd.ButtonClick += new EventHandler(sbtnAddButton_Click);
            _mainFloatie.Items.Add(btnAdd);

            ToolStripButton btnAppearance = new ToolStripButton();
            btnAppearance.Image = ImageStore.AppearanceProp;
            btnAppearance.Click += new EventHandler(OnBtnEditAppearanceClick);
            btnAppearance.ToolTipText = C1.Win.CalviNix.Localization.DesignStrings.EditNavBarAppearanceLayoutTip;
            _mainFloatie.Items.Add(btnAppearance);

            ToolStripButton btnMisc = new ToolStripButton();
            btnMisc.Image = ImageStore.Props;
            btnMisc.Click += new EventHandler(OnBtnEditMiscClick);
            btnMisc.ToolTipText = C1.Win.CalviNix.Localization.DesignStrings.EditNavBarMiscTip;
            _mainFloatie.Items.Add(btnMisc);
        }

        private void sbtnAddButton_Click(object sender, EventArgs e)
        {
            AddOutlookButton(C1NavBarOutlookButton.Custom);
        }

        private void OnItemAddClick(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item == null) return;
            OutlookButtonInfo buttonInfo = item.Tag as OutlookButtonInfo;
            if (buttonInfo == null) return;
            // Passes the preset's text and both image names straight to the private overload,
            // skipping a second lookup in the table.
            AddOutlookButton(buttonInfo.Text, buttonInfo.ImageName, buttonInfo.ImageNameSmall);
        }

        private void OnBtnEditAppearanceClick(object sender, EventArgs e)
        {
            // Opens the appearance form as a drop-down anchored to the clicked floatie item.
            _manager.ShowFloatieDropDown(null, _mainFloatie, sender as ToolStripItem,
                new NavBarPropsForm(_navBar));
        }

        private void OnBtnEditMiscClick(object sender, EventArgs e)
        {
            // Unlike the appearance button, this first makes the nav bar the only selected
            // component before showing its form.
            Select();
            _manager.ShowFloatieDropDown(null, _mainFloatie, sender as ToolStripItem,
                new NavBarMiscForm(_navBar));
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            // A newly dropped control does not go through DesignerHostLoadComplete, so
            // LayoutChanged is subscribed here instead.
            _navBar.LayoutChanged += new EventHandler(_navBar_Refreshed);
            // Every new nav bar starts with one Notes button and its panel.
            AddOutlookButton(C1NavBarOutlookButton.Notes);

            // reset visual style on the C1NavBar initialize.
            _navBar.ResetVisualStyle();
        }
        #endregion

        #region Runtime control handling

        /// <summary>
        /// Disables the rubber-band selection of child controls inside the nav bar.
        /// </summary>
        protected override bool AllowControlLasso { get { return false;} }
        

        public override bool CanParent(System.Windows.Forms.Control control)
        {
            // Only nav bar panels that are not already children of this nav bar can be parented
            // onto it.
            return (control is C1NavBarPanel) && !_navBar.Contains(control);
        }

        protected override void OnDragDrop(DragEventArgs de)
        {
            // When a panel is selected, drop handling goes to its designer so controls land on the
            // panel, not on the nav bar.
            C1NavBarPanelDesigner panelDesigner = GetSelectedPanelDesigner();
            if (panelDesigner != null)
            {
                panelDesigner.IntOnDragDrop(de);
                return;
            }
            base.OnDragDrop(de);
        }

        protected override void OnDragEnter(DragEventArgs de)
        {
            C1NavBarPanelDesigner panelDesigner = GetSelectedPanelDesigner();
            if (panelDesigner != null)
            {
                panelDesigner.IntOnDragEnter(de);
                return;
            }
            base.OnDragEnter(de);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            C1NavBarPanelDesigner panelDesigner = GetSelectedPanelDesigner();
            if (panelDesigner != null)
            {
                panelDesigner.IntOnDragLeave(e);
                return;
            }
            base.OnDragLeave(e);
        }

        protected override void OnDragOver(DragEventArgs de)
        {
            // Drag coordinates arrive in screen space and are converted to client space before
            // they are tested.
            Point pt = _navBar.PointToClient(new Point(de.X, de.Y));
            Rectangle rect = _navBar.DisplayRectangle;
            // Outside the display rectangle, such as over the button area, nothing can be dropped.
            if (!rect.Contains(pt))
            {
                de.Effect = DragDropEffects.None;
                return;
            }

            C1NavBarPanelDesigner panelDesigner = GetSelectedPanelDesigner();
            if (panelDesigner != null)
            {
                panelDesigner.IntOnDragOver(de);
                return;
            }

            // With no selected panel, there is no valid drop target at all.
            de.Effect = DragDropEffects.None;
        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            C1NavBarPanelDesigner panelDesigner = GetSelectedPanelDesigner();
            if (panelDesigner != null)
            {
                panelDesigner.IntOnGiveFeedback(e);
                return;
            }
            base.OnGiveFeedback(e);
        }

        protected override bool GetHitTest(Point point)
        {
            ISelectionService esr = (ISelectionService)GetService(typeof(ISelectionService));
            // While the nav bar is not selected, the base designer decides as usual.
            if (!esr.GetComponentSelected(_navBar))
            {
                return base.GetHitTest(point);
            }

            point = _navBar.PointToClient(point);
            // Points outside the client area are never handled by this designer.
            if (!_navBar.ClientRectangle.Contains(point))
            {
                return false;
            }

            if (_navBar.SelectedPanelId >= 0)
            {   // A tab is selected now. Participate with snaplines and mouse
                //  media events outside the client area
                return !_navBar.DisplayRectangle.Contains(point);
            }

            // With no selected panel, the whole client area is handled by this designer.
            return true;
        }

        private C1NavBarPanelDesigner GetSelectedPanelDesigner()
        {
            // Returns null when there is no host, no selected panel, or when the panel's designer
            // is not a C1NavBarPanelDesigner.
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
            C1NavBarPanelDesigner panelDesigner = null;
            C1NavBarPanel selectedPanel = _navBar.SelectedPanel;
            if (host != null && selectedPanel != null)
            {
                panelDesigner = host.GetDesigner(selectedPanel) as C1NavBarPanelDesigner;
            }
            return panelDesigner;
        }

        public override bool ParticipatesWithSnapLines
        {
            get
            {                
                C1NavBarPanelDesigner panelDesigner = GetSelectedPanelDesigner();
                if (panelDesigner != null)
                {
                    // Snap-line participation follows the selected panel's designer, keeping it in
                    // line with where drops are forwarded.
                    return panelDesigner.ParticipatesWithSnapLines;
                }
                return base.ParticipatesWithSnapLines;
            }
        }

        #endregion
        
        #region DesignerActionLists
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Returns no action lists while a floatie tool window is open or an in-place text
                // editor is active, so the smart tag does not compete with them.
                if (_manager != null && _manager.IsToolWindowOpen)
                    return null;

                if (Form.ActiveForm is InplaceTextForm)
                    return null;

                // Built once and cached; the order is visual-style items, nav-bar items, base
                // items, then command items.
                if (_actionLists == null)
                {
                    _actionLists = new DesignerActionListCollection();

                    _actionLists.Add(new VisualStyleActionList(this.Component));

                    _actionLists.Add(new C1NavBarActionList(this));
                    _actionLists.AddRange(base.ActionLists);
                    _actionLists.Add(new CommandDesignerActionList(Component, true));
                }
                return _actionLists;
            }
        }            
        
        #endregion

        #region IServiceProvider
        object System.IServiceProvider.GetService(System.Type serviceType)
        {
            // The designer serves as its own editor service so type editors can show dialogs
            // through it; every other request goes to the nav bar's site.
            if (serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
                return this;

            System.ComponentModel.ISite isite = _navBar.Site;
            if (isite != null)
                return isite.GetService(serviceType);

            return null;
        }
        #endregion

        #region ITypeDescriptorContext Members
        public System.ComponentModel.IContainer Container
        {
            get
            {
                if (_navBar.Site != null)
                    return _navBar.Site.Container;

                return null;
            }
        }

        public object Instance
        {
            get { return _navBar; }
        }

        #endregion

        #region WndProc
        protected override void WndProc(ref Message m)
        {
            // workaround for Everett bug (missing context menu with MouseKeyset)
            if (m.Msg == 0x7b)
            {
                Point pt = MessageHandler.LoadPointFromLParam(m.LParam);
                int x = pt.X;
                int y = pt.Y;
                // When the message carries (-1, -1), the current cursor position is used as the
                // menu location.
                if ((x == -1) && (y == -1))
                {
                    pt = Cursor.Position;
                    x = pt.X;
                    y = pt.Y;
                }
                this.OnContextMenu(x, y);
            }
            else
                base.WndProc(ref m);
        }

        #endregion

        #region Misc
        public PropertyDescriptor PropertyDescriptor
        {
            // Looks up the nav bar's "Buttons" property; returns null if it has no such property.
            get { return TypeDescriptor.GetProperties(_navBar).Find("Buttons", false); }
        }
        
        public C1NavBar NavBar
        {
            get { return _navBar; }
        }

        /// <summary>
        /// Calls OnComponentChanging method of IComponentChangeService.
        /// </summary>
        public bool OnComponentChanging()
        {
            ISite s = _navBar.Site;
            if ((s != null)) 
            {
                IComponentChangeService svc = (IComponentChangeService)s.GetService(typeof(IComponentChangeService));
                if ((svc != null))
                {
                    try
                    {
                        svc.OnComponentChanging(_navBar, PropertyDescriptor);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Calls OnComponentChanged method of IComponentChangeService.
        /// </summary>
        public void OnComponentChanged()
        {
            ISite s = _navBar.Site;
            if ((s != null)) 
            {
                IComponentChangeService svc = (IComponentChangeService)s.GetService(typeof(IComponentChangeService));
                if ((svc != null))
                {
                    // After notifying the service, the glyphs are rebuilt so the floaties match
                    // the changed buttons.
                    svc.OnComponentChanged(_navBar, PropertyDescriptor, null, null);
                }
            }
            RefreshGlyphList();
        }
        #endregion

        #region Outlook buttons
        internal class OutlookButtonInfo
        {
            private string _text;
            private string _imageName;
            private string _imageNameSmall;
            /// <summary>
            /// Maps each C1NavBarOutlookButton value to its preset text and image resource names;
            /// capacity equals the number of enum values.
            /// </summary>
            private static System.Collections.Hashtable _buttons = 
                new System.Collections.Hashtable(System.Enum.GetValues(typeof(C1NavBarOutlookButton)).GetLength(0));

            static OutlookButtonInfo()
            {
                // Custom gets empty text, which makes AddOutlookButton keep the new button's
                // default text and keeps Custom out of the floatie drop-down.
                _buttons.Add(C1NavBarOutlookButton.Custom, 
                    new OutlookButtonInfo("",  "Blank.bmp", "BlankSmall.bmp"));
                _buttons.Add(C1NavBarOutlookButton.Mail, 
                    new OutlookButtonInfo(C1.Win.CalviNix.Localization.DesignStrings.MailButtonText, "Mail.bmp", "MailSmall.bmp"));
                _buttons.Add(C1NavBarOutlookButton.Calendar, 
                    new OutlookButtonInfo(C1.Win.CalviNix.Localization.DesignStrings.CalendarButtonText, "Calendar.bmp",  "CalendarSmall.bmp"));
                _buttons.Add(C1NavBarOutlookButton.Contacts, 
                    new OutlookButtonInfo(C1.Win.CalviNix.Localization.DesignStrings.ContactsButtonText, "Contacts.bmp",  "ContactsSmall.bmp"));
                _buttons.Add(C1NavBarOutlookButton.Tasks, 
                    new OutlookButtonInfo(C1.Win.CalviNix.Localization.DesignStrings.TasksButtonText, "Tasks.bmp",  "TasksSmall.bmp"));
                _buttons.Add(C1NavBarOutlookButton.Notes, 
                    new OutlookButtonInfo(C1.Win.CalviNix.Localization.DesignStrings.NotesButtonText, "Notes.bmp",  "NotesSmall.bmp"));
                _buttons.Add(C1NavBarOutlookButton.Folder, 
                    new OutlookButtonInfo(C1.Win.CalviNix.Localization.DesignStrings.FolderButtonText, "Folder.bmp",  "FolderSmall.bmp"));
                _buttons.Add(C1NavBarOutlookButton.Shortcut, 
                    new OutlookButtonInfo(C1.Win.CalviNix.Localization.DesignStrings.ShortcutButtonText, "Shortcut.bmp",  "ShortcutSmall.bmp"));
                _buttons.Add(C1NavBarOutlookButton.Journal, 
                    new OutlookButtonInfo(C1.Win.CalviNix.Localization.DesignStrings.JournalButtonText, "Journal.bmp",  "JournalSmall.bmp")); 
            }

            public OutlookButtonInfo(string text, 
                string imageName, string imageNameSmall)
            {
                _text = text;
                _imageName = imageName;
                _imageNameSmall = imageNameSmall;
            }

            /// <summary>
            /// Hashtable returns null for a missing key, so a value with no entry, such as None,
            /// yields null.
            /// </summary>
            public static OutlookButtonInfo ButtonInfo(C1NavBarOutlookButton button)
            {
                try {
                    return (OutlookButtonInfo)_buttons[button];
                } catch {}
                return null;
            }

            public string Text
            {
                get { return _text; }
            }

            public string ImageName
            {
                get { return _imageName; }
            }

            public string ImageNameSmall
            {
                get { return _imageNameSmall; }
            }
        }

        internal void AddOutlookButton(C1NavBarOutlookButton button)
        {
            OutlookButtonInfo buttonInfo = OutlookButtonInfo.ButtonInfo(button);
            // Values without a preset add nothing.
            if (buttonInfo == null)
                return;

            AddOutlookButton(buttonInfo.Text, buttonInfo.ImageName, buttonInfo.ImageNameSmall);
        }

        private void AddOutlookButton(string text, string imageName, string smallImageName)
        {
            // Painting is suspended for the whole edit; the count is decremented on the
            // early-return path as well as at the end.
            _navBar.PaintSuspendCount++;
            // If this transaction is disposed without Commit, as on the early return below, its
            // changes are rolled back.
            using (DesignerTransaction dt = _designerHost.CreateTransaction(C1.Win.CalviNix.Localization.DesignStrings.AddPage))
            {
                PropertyDescriptorCollection propdescs = TypeDescriptor.GetProperties(Component);

                // The change is announced against the "Controls" property because adding a panel
                // adds a child control.
                PropertyDescriptor oldVal = propdescs["Controls"];
                try 
                {
                    RaiseComponentChanging(oldVal);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    _navBar.PaintSuspendCount--;
                    return;
                }

                C1NavBarPanel ancPanel = _designerHost.CreateComponent(typeof(C1NavBarPanel)) as C1NavBarPanel;

                int maxId = 0;
                if (Component.Site != null)
                {
                    // New ID is one above the highest ID among all panels in the container; with
                    // panels 1 and 3 it is 4, and with no site it is 1.
                    foreach (object o in Component.Site.Container.Components)
                    {
                        if (o is C1NavBarPanel)
                        {
                            maxId = Math.Max(maxId, ((C1NavBarPanel)o).ID);
                        }
                    }
                }
                ancPanel.ID = maxId + 1;
                C1NavBarButton button = new C1NavBarButton();

                // An empty preset text leaves the button's default text in place.
                if (text != "")
                    button.Text = text;

                button.ImageTransparentColor = Color.FromArgb(238, 238, 238);
                button.Image = DesignHelpers.LoadImageResource(imageName);
                button.SmallImage = DesignHelpers.LoadImageResource(smallImageName);

                // Setting Button through its property descriptor, rather than directly, lets the
                // designer record the change.
                TypeDescriptor.GetProperties(ancPanel)["Button"].SetValue(ancPanel, button);

                int newIndex = _navBar.Panels.Add(ancPanel);

                RaiseComponentChanged(oldVal, null, null);

                // Assigned through the descriptor so the designer records it; this makes the new
                // button the selected one.
                propdescs["SelectedButtonIndex"].SetValue(Component, newIndex);

                // Selects the child control at the same index the panel was given in Panels.
                _selectionService.SetSelectedComponents(new object[] { _navBar.Controls[newIndex] }, SelectionTypes.Replace);
                dt.Commit();
            }

            _navBar.PaintSuspendCount--;

            // Rebuilt outside the transaction so the new button gets its floatie.
            RefreshGlyphList();
        }

        internal void CreateSectionHeader()
        {
            // Each Create method acts on the currently selected panel and does nothing when none
            // is selected.
            C1NavBarPanel panel = _navBar.SelectedPanel;
            if (panel != null)
                DesignHelpers.AddSectionHeader(panel);
        }

        internal void CreateHorizontalRule()
        {
            C1NavBarPanel panel = _navBar.SelectedPanel;
            if (panel != null)
                DesignHelpers.AddHorizontalRule(panel);
        }

        internal void CreateDockedPanel()
        {
            C1NavBarPanel panel = _navBar.SelectedPanel;
            if (panel != null)
                DesignHelpers.AddPanelPage(panel);
        }

        private void Select()
        {
            if (_selectionService != null)
                _selectionService.SetSelectedComponents(new object[] { _navBar }, SelectionTypes.Replace);
        }
        #endregion

        #region IWindowsFormsEditorService

        /// <summary>
        /// Drop-down editing is not supported, so type editors that need a drop-down get no UI.
        /// </summary>
        void System.Windows.Forms.Design.IWindowsFormsEditorService.DropDownControl(Control control)
        {
            // do nothing
        }

        void System.Windows.Forms.Design.IWindowsFormsEditorService.CloseDropDown()
        {
            // do nothing
        }

        DialogResult System.Windows.Forms.Design.IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            // Dialogs are shown modally with no owner window.
            return dialog.ShowDialog();
        }
        #endregion
    }

    /// <summary>
    /// Smart-tag items that let the user add preset buttons and toggle the on-control floatie UI
    /// through the owning designer.
    /// </summary>
    internal class C1NavBarActionList : DesignerActionList
    {
        private C1NavBarDesigner _designer;
        private C1NavBarOutlookButton _lastAdded;

        internal C1NavBarActionList(C1NavBarDesigner parent) : base(parent.Component)
        {
            _designer = parent;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection collCustomActionItems = new DesignerActionItemCollection();

            // Shown as a property item so picking a value in its drop-down runs the OutlookButton
            // setter.
            collCustomActionItems.Add(new DesignerActionPropertyItem(
                "OutlookButton",
                C1.Win.CalviNix.Localization.DesignStrings.AddNavButtonActionText,
                "OutlookButtons"));

            collCustomActionItems.Add(new DesignerActionPropertyItem("EnableUI",
                C1.Win.CalviNix.Localization.DesignStrings.EnableSmartDesigner,
                "Appearance",
                String.Empty));
            return collCustomActionItems;
        }

        [DefaultValue(C1NavBarOutlookButton.None)]
        public C1NavBarOutlookButton OutlookButton
        {
            get { return _lastAdded; }
            // Every assignment adds a new button, even when the value equals the last one; the
            // getter only reports the last value picked.
            set
            {
                _designer.AddOutlookButton(value);
                _lastAdded = value;
            }
        }

        public bool EnableUI
        {
            get
            {
                return _designer._enableUI;
            }
            set
            {
                // Writes the designer's field directly; AllowHitTest reads it on the next hit
                // test.
                if (value != EnableUI)
                    _designer._enableUI = value;
            }
        }
    }
}
#pragma warning restore 1591
