/*
 * A submenu command that owns a collection of links and shows them in a popup, serving as its own
 * bar host and style source for the shared bar code. Appearance values (colors, background image,
 * font) are stored only when explicitly set; otherwise the getters fall back to the ColorTable
 * defaults, the parent bar or system values. ApplyLinkSettings binds the menu to the link that
 * opens it and copies look-and-feel, font and behavior settings from that link's owner bar, and
 * ParentBar and TopBar walk this chain upward. Display, focus, selection and layout metrics are
 * handled by a PopupMenuController that most IBarHost and IBarStyle members forward to. Property
 * setters usually refresh the bars or the ColorTable first and raise their change event
 * afterwards.
 */
namespace C1.Win.CalviNix {
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Xml.Serialization;
    using System.Security.Permissions;
    using System.Resources;

    using LocalizedDescription = App.Util.Localization.LocalizedDescriptionAttribute;
    using LocalizedCategory = App.Util.Localization.LocalizedCategoryAttribute;

    [
    DesignTimeVisible(false),
    ToolboxItem(false),
    App.Util.Localization.LocalizedDescription("CalviNixMenu", "Command with a submenu (collection of command links).")
    ]
    [System.ComponentModel.DesignerAttribute (typeof(C1.Win.CalviNix.Design.CalviNixMenuDesigner))]
    public class CalviNixMenu : CalviNix, IBarHost, IBarStyle {


        #region Fields

        /// <summary>
        /// Same list object that IBarHost.VisibleLinks and ShownLinks return; created in the
        /// constructor with this menu as owner.
        /// </summary>
        private CommandLinkList         visibleLinks;                 // links that are currently shown
        /// <summary>
        /// Full link collection, serialized as content through CommandLinks; IsParent and
        /// CloseMenus iterate it, including hidden links.
        /// </summary>
        private CalviNixLinks          commandLinks;                 // all link collection
        /// <summary>
        /// Replaced wholesale by Rebuild via ColorTable.Create, so anything applied to the old
        /// table is lost; null only until the constructor's Rebuild call, which is why the color
        /// getters check it.
        /// </summary>
        private ColorTable              colors;                       // colors and appearance

        /// <summary>
        /// ApplyLinkSettings overwrites this from the owner bar by writing the field directly,
        /// without raising HideNonRecentLinksChanged.
        /// </summary>
        private bool                    hideNonRecentLinks = true;    // hide non-recent links

        /// <summary>
        /// Color.Empty means "not set": the getter then falls back, ShouldSerialize returns false,
        /// and SetColors receives the empty value as is.
        /// </summary>
        protected Color                 m_foreColor = Color.Empty;
        protected Color                 m_backColor = Color.Empty;
        protected Color                 m_foreHiColor = Color.Empty;
        protected Color                 m_backHiColor = Color.Empty;
        protected Image                 m_backgroundImage = null;
        /// <summary>
        /// Link through which the menu is currently opened, set by ApplyLinkSettings; ParentBar,
        /// TopBar and Refresh all derive from it, and null means the menu has no parent bar.
        /// </summary>
        private CalviNixLink           parentLink = null;
        /// <summary>
        /// Created first in the constructor and never reassigned in this class; supplies the popup
        /// form, selection, focus handling and text metrics used by the interface members below.
        /// </summary>
        private PopupMenuController     popupController = null;
        /// <summary>
        /// When true, the next read of IBarStyle.Colors clears it and refreshes the table once.
        /// </summary>
        private bool                    colorsDirty = false;
        /// <summary>
        /// Written by the MasterForm setter, including from Attach; the getter returns it only when
        /// it is a Form.
        /// </summary>
        protected Control               m_masterForm = null;
        private int                     width = 0;
        /// <summary>
        /// Null means "inherit": the Font getter then uses the parent bar's font or the system menu
        /// font.
        /// </summary>
        private Font                    font = null;
        private LargeMenuDisplayEnum    largeMenuDisplay = LargeMenuDisplayEnum.Wrap;
        private bool                    showToolTips = false;
        private bool                    separateCheckBar = false;
        private int                     imageBarWidth = 0;
        /// <summary>
        /// Created in the constructor with this menu as owner, so a caption object always exists
        /// unless the setter is given null.
        /// </summary>
        private C1SideCaption           sideCaption = null;
        /// <summary>
        /// Only stored, exposed and copied by AssignFrom; nothing else in this class reads it.
        /// </summary>
        private bool                    closeOnItemClick = true;
                                        
        // Event handling                                       
        System.EventHandler             popupHandler;
        /// <summary>
        /// Backing delegates for the custom event accessors; each raising method checks for null
        /// first, so events with no subscribers are skipped.
        /// </summary>
        System.EventHandler             closedHandler;
        System.EventHandler             largeMenuDisplayChangedHandler;
        System.EventHandler             fontChangedHandler;
        System.EventHandler             widthChangedHandler;
        System.EventHandler             sideCaptionChangedHandler;
        System.EventHandler             showToolTipsChangedHandler;
        System.EventHandler             backColorChangedHandler;
        System.EventHandler             foreColorChangedHandler;
        System.EventHandler             backHiColorChangedHandler;
        System.EventHandler             foreHiColorChangedHandler;
        System.EventHandler             backgroundImageChangedHandler;
        System.EventHandler             hideNonRecentLinksChangedHandler;
        MeasureLinkEventHandler         measureLinkHandler;
        DrawLinkEventHandler            drawLinkHandler;
        DrawBarEventHandler             drawBarHandler;
        CommandLinkEventHandler         currentLinkChangedHandler;
        LayoutLinkEventHandler          layoutLinkHandler;

        #endregion

        #region Constructor

        /// <summary>
        /// The controller, link lists and caption are created before Rebuild builds the ColorTable;
        /// until then colors is null and the color getters return SystemColors values.
        /// </summary>
        public CalviNixMenu() {
            // initialize
            popupController = new PopupMenuController(this);
            visibleLinks = new CommandLinkList(this);
            commandLinks = new CalviNixLinks(this);
            sideCaption = new C1SideCaption(this);
            ((IBarHost)this).Rebuild();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// When this menu is among the open popups on the PopupStack, all command bars are closed
        /// before base disposal runs.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (PopupStack.Instance.Contains2(this)) {
                    CommandBarController.CloseAllBars(false);
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool IsParent {
            // True as soon as one visible link qualifies: an ordinary command counts at once,
            // while an MDI list counts only when it is not empty. Example: links [hidden item,
            // visible empty MDI list] give false; adding one visible ordinary link gives true. An
            // empty collection gives false.
            get {
                foreach (CalviNixLink cl in CommandLinks) {
                    if (cl.Visible) {
                        if (cl.Command is CalviNixMdiList) {
                            if (!((CalviNixMdiList)cl.Command).IsEmpty()) return true;
                            // else continue (in search of some other link
                        }
                        else {
                            return true;
                        }
                    }
                    // else continue (in search of some other link
                }

                return false;
            }
        }

        #endregion

        #region Public events

        /// <summary>
        /// Raised only through RaisePopup and RaiseClosed, which go through the virtual OnPopup and
        /// OnClosed so subclasses can intercept them.
        /// </summary>
        [LocalizedDescription("CalviNixMenu.Popup", "Occurs before the command's submenu is displayed.")]
        public event System.EventHandler Popup {
            add    { popupHandler += value; }
            remove { popupHandler -= value; }
        }

        [LocalizedDescription("CalviNixMenu.Closed", "Occurs after the command's submenu is closed.")]
        public event System.EventHandler Closed {
            add    { closedHandler += value; }
            remove { closedHandler -= value; }
        }

        [LocalizedDescription("CalviNixMenu.LargeMenuDisplayChanged", "Event fired when the LargeMenuDisplay property of menu is changed.")]
        public event System.EventHandler LargeMenuDisplayChanged {
            add    { largeMenuDisplayChangedHandler += value; }
            remove { largeMenuDisplayChangedHandler -= value; }
        }

        [LocalizedDescription("CalviNixMenu.FontChanged", "Event fired when the Font property of menu is changed.")]
        public event System.EventHandler FontChanged {
            add    { fontChangedHandler += value; }
            remove { fontChangedHandler -= value; }
        }

        [LocalizedDescription("CalviNixMenu.WidthChanged", "Event fired when the Width property of menu is changed.")]
        public event System.EventHandler WidthChanged {
            add    { widthChangedHandler += value; }
            remove { widthChangedHandler -= value; }
        }

        [LocalizedDescription("CalviNixMenu.SideCaptionChanged", "Event fired when the SideCaption property of menu is changed.")]
        public event System.EventHandler SideCaptionChanged {
            add    { sideCaptionChangedHandler += value; }
            remove { sideCaptionChangedHandler -= value; }
        }

        [LocalizedDescription("CalviNixMenu.ShowToolTipsChanged", "Event fired when the ShowToolTips property of menu is changed.")]
        public event System.EventHandler ShowToolTipsChanged {
            add    { showToolTipsChangedHandler += value; }
            remove { showToolTipsChangedHandler -= value; }
        }

        [LocalizedDescription("C1Bar.BackColorChanged", "Occurs when the value of the BackColor property changes.")]
        public event System.EventHandler BackColorChanged {
            add    { backColorChangedHandler += value; }
            remove { backColorChangedHandler -= value; }
        }

        [LocalizedDescription("C1Bar.ForeColorChanged", "Occurs when the value of the ForeColor property changes.")]
        public event System.EventHandler ForeColorChanged {
            add    { foreColorChangedHandler += value; }
            remove { foreColorChangedHandler -= value; }
        }

        [LocalizedDescription("C1Bar.BackHiColorChanged", "Occurs when the value of the BackHiColor property changes.")]
        public event System.EventHandler BackHiColorChanged {
            add    { backHiColorChangedHandler += value; }
            remove { backHiColorChangedHandler -= value; }
        }

        [LocalizedDescription("C1Bar.ForeHiColorChanged", "Occurs when the value of the ForeHiColor property changes.")]
        public event System.EventHandler ForeHiColorChanged {
            add    { foreHiColorChangedHandler += value; }
            remove { foreHiColorChangedHandler -= value; }
        }

        [LocalizedDescription("CalviNixMenu.BackgroundImageChanged", "Occurs when the value of the BackgroundImage property changes.")]
        public event System.EventHandler BackgroundImageChanged {
            add    { backgroundImageChangedHandler += value; }
            remove { backgroundImageChangedHandler -= value; }
        }

        [LocalizedDescription("CalviNixMenu.HideNonRecentLinksChanged", "Occurs when the value of the HideNonRecentLinks property changes.")]
        public event System.EventHandler HideNonRecentLinksChanged {
            add    { hideNonRecentLinksChangedHandler += value; }
            remove { hideNonRecentLinksChangedHandler -= value; }
        }
        
        /// <summary>
        /// MeasureLink, DrawLink and DrawBar are raised from the IBarHost.On... methods with the
        /// caller's sender, not with this menu as sender.
        /// </summary>
        [LocalizedDescription("C1Bar.MeasureLink", "Occurs when an owner drawn link needs to be measured.")]
        public event MeasureLinkEventHandler MeasureLink {
            add    { measureLinkHandler += value; }
            remove { measureLinkHandler -= value; }
        }

        [LocalizedDescription("C1Bar.DrawLink", "Occurs when an owner drawn link needs to be drawn.")]
        public event DrawLinkEventHandler DrawLink {
            add    { drawLinkHandler += value; }
            remove { drawLinkHandler -= value; }
        }

        [LocalizedDescription("C1Bar.DrawBar", "Occurs when an owner drawn menu or toolbar needs to be drawn.")]
        public event DrawBarEventHandler DrawBar {
            add    { drawBarHandler += value; }
            remove { drawBarHandler -= value; }
        }

        /// <summary>
        /// When this event has no subscribers, IBarHost.OnCommandLink passes the arguments up to
        /// the parent bar instead.
        /// </summary>
        [LocalizedDescription("C1Bar.CurrentLinkChanged", "Occurs when the current command link changes.")]
        public event CommandLinkEventHandler CurrentLinkChanged {
            add    { currentLinkChangedHandler += value; }
            remove { currentLinkChangedHandler -= value; }
        }

        /// <summary>
        /// Raised both by the internal RaiseLayoutLink and by IBarHost.OnLayoutLink; the two paths
        /// behave the same.
        /// </summary>
        [LocalizedDescription("C1Bar.LayoutLink", "Occurs when an owner drawn link needs to layout its text, image and control within the link bounds.")]
		public event LayoutLinkEventHandler LayoutLink {
			add { layoutLinkHandler += value; }
			remove { layoutLinkHandler -= value; }
		}

        #endregion

        #region Overrides of inherited methods

        // AssignFrom
        internal protected override void AssignFrom(CalviNix cmd) {
            // The base copies the common command state first; the menu-specific values are copied
            // only when the source is also a CalviNixMenu. Each one goes through its setter, so
            // change events and bar refreshes fire. SideCaption copies the reference, so both
            // menus end up sharing one caption object.
            base.AssignFrom(cmd);
            CalviNixMenu tool = cmd as CalviNixMenu;
            if (tool != null) {
                this.BackColor = tool.BackColor;
                this.BackgroundImage = tool.BackgroundImage;
                this.BackHiColor = tool.BackHiColor;
                this.CloseOnItemClick = tool.CloseOnItemClick;
                this.Font = tool.Font;
                this.ForeColor = tool.ForeColor;
                this.ForeHiColor = tool.ForeHiColor;
                this.HideNonRecentLinks = tool.HideNonRecentLinks;
                this.ImageBarWidth = tool.ImageBarWidth;
                this.LargeMenuDisplay = tool.LargeMenuDisplay;
                this.SeparateCheckBar = tool.SeparateCheckBar;
                this.SideCaption = tool.SideCaption;
                this.Width = tool.Width;
            }
        }
        #endregion

        override public void Invoke(ClickEventArgs e) {
            base.Invoke (e);
        }

        #region Internals

        internal void ApplyColors(ColorTable table) { 
            // Copies into the existing table instead of replacing it, so callers that already hold
            // the object from IBarStyle.Colors see the new values.
            colors.CopyFrom(table); 
        }

        internal void RaiseLayoutLink(object sender, LayoutLinkEventArgs e) {
            // Internal entry point for the LayoutLink event; same behavior as
            // IBarHost.OnLayoutLink.
            if (layoutLinkHandler != null) layoutLinkHandler(sender, e);
        }

        // set the "current" link
        internal void ApplyLinkSettings(CalviNixLink link) {
            // A null link, or one with no owner bar, only records parentLink; the look, font and
            // behavior settings are taken from the owner bar only when it exists.
            parentLink = link;
            if (parentLink != null && parentLink.OwnerBar != null) {
                // colors and such
                if (colors.LookAndFeel != parentLink.OwnerBar.Colors.LookAndFeel)  {
                    ((IBarHost)this).Rebuild();
                }
                // Runs after the possible Rebuild, because Rebuild replaces the table and would
                // discard these colors. It passes the owner bar's table together with this menu's
                // own stored values, Empty ones included.
                colors.SetColors(parentLink.OwnerBar.Colors, m_backColor, m_foreColor, m_backHiColor, m_foreHiColor, m_backgroundImage);

                if (font == null) {
                    Font = parentLink.OwnerBar.Font;
                }

                // visual properties
                showToolTips = parentLink.OwnerBar.ShowToolTips;
                // Like showToolTips on the line above, this writes the field directly, so neither
                // the change event nor RefreshBars runs.
                hideNonRecentLinks = parentLink.OwnerBar.HideNonRecentLinks;
            }
        }
                                
        // raise OnPopup
        internal void RaisePopup() {
            // Gives internal callers a way to raise Popup through the overridable OnPopup.
            OnPopup(EventArgs.Empty);
        }

        // raise OnClosed
        internal void RaiseClosed() {
            // Gives internal callers a way to raise Closed through the overridable OnClosed.
            OnClosed(EventArgs.Empty);
        }

        // force to refresh colors and such
        internal void RefreshColorScheme() {
            // Re-applies the stored explicit values using the current table as its own base; the
            // null check covers calls made before the constructor's Rebuild.
            if (colors != null) {
                colors.SetColors(colors, m_backColor, m_foreColor, m_backHiColor, m_foreHiColor, m_backgroundImage);
            }
        }

        #endregion

        #region Event raising methods

        // raises Popup event
        protected virtual void OnPopup(EventArgs e) {
            if (popupHandler != null)
                popupHandler(this, e);
        }

        // raises Closed event
        protected virtual void OnClosed(EventArgs e) {
            if (closedHandler != null)
                closedHandler(this, e);
        }

        // raises LargeMenuDisplayChanged event
        protected virtual void OnLargeMenuDisplayChanged(EventArgs e) {
            if (largeMenuDisplayChangedHandler != null)
                largeMenuDisplayChangedHandler(this, e);
        }

        // raises FontChanged event
        protected virtual void OnFontChanged(EventArgs e) {
            // Clears the visibility flag on every link and refreshes the bars before subscribers
            // are notified, so handlers run after the bars have been refreshed for the new font.
            CommandLinks.SetAllVisibility(false);
            RefreshBars(true);

            if (fontChangedHandler != null)
                fontChangedHandler(this, e);
        }

        // raises WidthChanged event
        protected virtual void OnWidthChanged(EventArgs e) {
            if (widthChangedHandler != null)
                widthChangedHandler(this, e);
        }

        // raised when the BackColor property changes
        protected virtual void OnBackColorChanged(EventArgs e) {
            // Each color and background-image handler refreshes the ColorTable before notifying
            // subscribers, so handlers that read Colors get the updated table.
            colors.Refresh();

            if (backColorChangedHandler != null)
                backColorChangedHandler(this, e);
        }

        // raised when the ForeColor property changes
        protected virtual void OnForeColorChanged(EventArgs e) {
            colors.Refresh();

            if (foreColorChangedHandler != null)
                foreColorChangedHandler(this, e);
        }

        // raised when the BackHiColor property changes
        protected virtual void OnBackHiColorChanged(EventArgs e) {
            colors.Refresh();

            if (backHiColorChangedHandler != null)
                backHiColorChangedHandler(this, e);
        }

        // raised when the ForeHiColor property changes
        protected virtual void OnForeHiColorChanged(EventArgs e) {
            colors.Refresh();

            if (foreHiColorChangedHandler != null)
                foreHiColorChangedHandler(this, e);
        }

        // raised when the BackgroundImage property changes
        protected virtual void OnBackgroundImageChanged(EventArgs e) {
            colors.Refresh();

            if (backgroundImageChangedHandler != null)
                backgroundImageChangedHandler(this, e);
        }

        // raised when the ShowToolTip property changes
        protected virtual void OnShowToolTipsChanged(EventArgs e) {
            if (showToolTipsChangedHandler != null)
                showToolTipsChangedHandler(this, e);
        }

        // raised when the HideNonRecentLinks property changes
        protected virtual void OnHideNonRecentLinksChanged(EventArgs e) {
            if (hideNonRecentLinksChangedHandler != null)
                hideNonRecentLinksChangedHandler(this, e);
        }

        // raised when the SideCaption property changes
        protected virtual void OnSideCaptionChanged(EventArgs e) {
            // The side caption affects the whole menu, so the bars are refreshed before
            // subscribers hear of the change.
            RefreshBars(true);

            if (sideCaptionChangedHandler != null)
                sideCaptionChangedHandler(this, e);
        }
        /// <summary>
        /// Lets code outside this class raise SideCaptionChanged without replacing the caption
        /// object, which is the only case the SideCaption setter reacts to.
        /// </summary>
        internal void RaiseSideCaptionChanged() {
            OnSideCaptionChanged(EventArgs.Empty);
        }
        #endregion

        #region IBarHost

		// VisibleLinks
		CommandLinkList IBarHost.VisibleLinks { get { return visibleLinks; } }

		// MoreLinks
		CommandLinkList IBarHost.MoreLinks { get { return null; } }

        // Show
        void IBarHost.Show() {
        }

        #endregion

        #region IBarStyle

        // Control
        Control IBarStyle.Control { get { 
            // Returns null; the menu's only window is the controller's PopupForm, exposed instead
            // through MenuForm and ActivationMaster.
            return null; 
        } }

        // BarLikeMenu
        bool IBarStyle.BarLikeMenu { get { return true; } }

        // Host
        CalviNixHolder IBarHost.CommandHolder { get { return Owner; } }

        // Font
        Font IBarStyle.Font { get { return Font; } }

        // ForeColor
        Color IBarStyle.ForeColor { get { return ForeColor; } }

        // BackColor
        Color IBarStyle.BackColor { get { return BackColor; } }

        // ForeHiColor
        Color IBarStyle.ForeHiColor { get { return ForeHiColor; } }

        // BackHiColor
        Color IBarStyle.BackHiColor { get { return BackHiColor; } }

        // Site
        ISite IBarHost.Site { 
            get {
	            return Site;
            }
        }

        // Refresh
        void IBarHost.Refresh() {
            // Rebuilding the open popup happens only in design mode while this menu is on the
            // PopupStack, and a designer can block it with SuppressRefresh.
            bool update = DesignMode && PopupStack.Instance.Contains2(this);

            if (update) {
                Design.IBarDesigner design = Design.BarDesignerUtil.GetBarDesigner(this);

                if (design != null && design.SuppressRefresh) {
                    update = false;
                }
            }
    
            if (update) {
                // Child popups are closed first, so only this menu's own popup is rebuilt.
                popupController.CloseOwnChildren();

                // With no popup form, focus is restored and nothing is reopened.
                if (((IBarHost)this).MenuForm == null) {
                    // if ParentForm is not open - exit
                    popupController.RestoreFocus(false);
                    return;
                }                        

                // get arguments
                CalviNixLink pLink = parentLink;
                // Parent bar, selected link and popup bounds are captured before RestoreFocus, and
                // the selected link is put back after the popup reopens.
                IBarHost pBar = ((IBarHost)this).ParentBar;
                CalviNixLink lnk = popupController.SelectedLink;
                Rectangle rc = popupController.Bounds;

                popupController.RestoreFocus(false);

                // The popup is reopened only when there are links; an empty menu stays closed
                // after focus is restored.
                if (CommandLinks.Count > 0) {
                    if (pBar != null) {
                        // When there is a parent bar, its opening link is selected again and the
                        // popup is reopened from that link.
                        pBar.BarAddIn.SelectedLink = pLink;
                        if (pBar.BarAddIn.SelectedLink != null) {
                            // rebuild form
                            popupController.SaveFocusedControl (pBar, pBar.BarAddIn.SelectedLink);
                        }
                    }
                    else {
                        // With no parent bar, a temporary zero-size link is placed at the old
                        // popup's location one pixel lower and used as the anchor. Example: popup
                        // bounds at (100, 200) give an anchor link at (100, 201) with empty size.
                        CalviNixLink cl = new CalviNixLink();

                        // move one pixel down
                        rc.Y += 1;

                        // set its position according to the menu's one
                        cl.SetBounds (new Rectangle (rc.Location, Size.Empty));

                        popupController.SaveFocusedControl (null, cl);
                    }

                    // restore our link
                    popupController.SelectedLink = lnk;
                }
            }            
        }

        // Collapse
        void IBarHost.Collapse() {
            // Collapsing a menu only invalidates the popup; the controller handles the repaint.
            popupController.InvalidatePopup();
        }

        // Layout
        void IBarHost.Layout(Rectangle rc) {
            // Invalidates just the given rectangle of the popup.
            popupController.InvalidateRect(rc);
        }

        // SelectLink
        void IBarHost.SelectLink(IBarHost pBar, CalviNixLink link) {
            // Null links are ignored, and so are calls that arrive before the controller exists.
            if (popupController != null && link != null) {
                popupController.SaveFocusedControl(pBar, link);
            }
        }

		// SetActive
		void IBarHost.SetActive(bool active) {
		    if (popupController != null) {
			    // Forwards the active flag to RestoreFocus.
			    popupController.RestoreFocus(active);
		    }
		}

        // MasterForm
        Form IBarHost.MasterForm { 
            get {
                // An explicitly stored form wins; a stored control that is not a Form is skipped.
                if (m_masterForm != null && m_masterForm is Form) {
                    return m_masterForm as Form;
                }

                // Falls back to the root popup's MasterForm, but only when another menu is the
                // root, which keeps the getter from calling itself without end.
                if (PopupStack.Instance.RootPopup != null && PopupStack.Instance.RootPopup != this)
                {
                    return PopupStack.Instance.RootPopup.MasterForm;
                }

                return null;
            }
            set {
                // Stores any Form, including null, which brings back the root-popup fallback.
                m_masterForm = value;
            }
        }

        // MasterParent
        Control IBarHost.MasterParent {
            get {
                // The master form is tried first, then the root popup's MasterParent, with the
                // same self-check as MasterForm; null when neither exists.
                Control master = ((IBarHost)this).MasterForm;

				if (master == null && PopupStack.Instance.RootPopup != null && PopupStack.Instance.RootPopup != this)
				{
					master = PopupStack.Instance.RootPopup.MasterParent;
				}

                return master;
            }
        }

        // Attach
        void IBarHost.Attach(CalviNixHolder newOwner, Form newMasterForm) {
            ((IBarHost)this).Rebuild();
            ((IBarHost)this).MasterForm = newMasterForm;
        }

        // MenuForm
        Form IBarHost.MenuForm { get { return popupController.PopupForm; } }

        // ActivationMaster
        IContainerControl IBarHost.ActivationMaster { get { return popupController.PopupForm; } }

        // HitTest
        bool IBarHost.HitTest(Point pt) {
            Control ctrl;
            // Same test as HitTestControl, with the control that was hit discarded.
            return ((IBarHost)this).HitTestControl(pt, out ctrl);
        }

        // HitTestControl
        bool IBarHost.HitTestControl(Point pt, out Control ctrl) {
            // The point is in screen coordinates, as WindowFromPoint and PointToClient expect; a
            // missing or closing popup form never counts as a hit.
            ctrl = null;

            if (popupController.PopupForm == null || popupController.PopupForm.IsClosing)  {
                return false;
            }

            // first, get window at point
            // second, if it is the form itself - return true
            App.Util.NativeMethods.PointInt pt_win;

            pt_win.X = pt.X;
            pt_win.Y = pt.Y;

            // WindowFromPoint returns the topmost window at the point; a hit on the popup form
            // itself returns true and leaves ctrl null.
            IntPtr hhost = App.Util.NativeMethods.WindowFromPoint(pt_win);

            bool ret = (hhost == popupController.PopupForm.Handle );

            // now, if it is child window of form, go through it's controls
            if (!ret) {
                // Otherwise each direct child of the form is tested by its client rectangle, and
                // the first hit is returned through ctrl. Example: a child at screen (50, 50) of
                // size 20x20 and pt (60, 55) give client (10, 5), which is a hit.
                foreach (Control tc in popupController.PopupForm.Controls)
                {
                    ret = tc.ClientRectangle.Contains(tc.PointToClient(pt));
                    if (ret)
                    {
                        ctrl = tc;
                        break;
                    }
                }
            }

            return ret;
        }

		// Colors
		ColorTable IBarStyle.Colors {
			get {
                // Deferred refresh: a pending dirty flag is cleared and the table refreshed once,
                // on the first read.
                if (colorsDirty) {
                    colorsDirty = false;
                    colors.Refresh();
                }

				return colors;
			}
		}

		// InvalidateBar
		void IBarStyle.InvalidateBar() {
			// Invalidates the whole popup.
			popupController.InvalidatePopup();
		}

		// BarAddIn
		CommandBarController IBarHost.BarAddIn { get { return popupController; } }

		// ParentBar
		IBarHost IBarHost.ParentBar { 
			get { 
				// The owner bar of the opening link; null while the menu is not bound to a link.
				return (parentLink != null) ? parentLink.OwnerBar : null;
			}
		}

		// ParentLink
		CalviNixLink IBarHost.ParentLink { get { return parentLink; } }

		// TopBar
		IBarHost IBarHost.TopBar { 
			get {
				// Walks ParentBar links up to the outermost bar. Example: a submenu of a submenu
				// of a main menu returns that main menu; a menu with no parentLink returns itself.
				IBarHost b = this;

				while (b.ParentBar != null) {
					b = b.ParentBar;
				}

				return b;
			}
		}

        // CloseMenus
        void IBarHost.CloseMenus() {
            // Calls StateQuery on the command of each non-null link; nothing in this method closes
            // a popup directly.
            foreach (CalviNixLink loop in CommandLinks) {
                if (loop != null) {
                    loop.Command.StateQuery();
                }
            }
        }

		// DesignMode
		bool IBarHost.DesignMode { get { return DesignMode; } }

		// CustomizeMode
		bool IBarHost.CustomizeMode {
			// Customize mode lives on the controller; the setter then calls Refresh, which only
			// rebuilds the popup in design mode while the menu is open.
			get { return popupController.CustMode; }
			set {
				popupController.CustMode = value;
				((IBarHost)this).Refresh();
			}
		}

		// AllowDragDrop
		bool IBarHost.AllowDragDrop { get { return popupController.CustMode; } }

		// BarDesigner
		Design.IBarDesigner IBarHost.BarDesigner { get { return Design.BarDesignerUtil.GetBarDesigner(this); } }

		// RaiseMeasureLink
		void IBarHost.OnMeasureLink(object sender, MeasureLinkEventArgs e) {
            // These raisers pass the caller's sender and arguments to subscribers unchanged, and
            // do nothing when there are none.
            if(measureLinkHandler != null) 
                measureLinkHandler(sender, e);
		}

		// RaiseDrawLink
		void IBarHost.OnDrawLink (object sender, DrawLinkEventArgs e) {
            if(drawLinkHandler != null) 
                drawLinkHandler(sender, e);
		}

		// RaiseDrawBar
		void IBarHost.OnDrawBar(object sender, DrawBarEventArgs e) {
            if(drawBarHandler != null) 
                drawBarHandler(sender, e);
		}

		// RaiseLayoutLink
		void IBarHost.OnLayoutLink(object sender, LayoutLinkEventArgs e) {
            if (layoutLinkHandler != null)
                layoutLinkHandler(sender, e);
		}

		// Rebuild
		void  IBarHost.Rebuild () {
			// A new table replaces the old one, and it is refreshed right away so it is usable at
			// once.
			colors = ColorTable.Create(this);
			colors.Refresh();
		}

        // Horizontal
        bool IBarStyle.Horizontal { get { return popupController.Horizontal; }}
        
        // BarIsParked
        bool IBarStyle.BarIsParked { get { return popupController.IsSelectionLocked; }}
        
		// DefaultItemSize
		int IBarStyle.DefaultItemSize { get { return popupController.LinkHeight; } }

		// TextFormat
		StringFormat IBarStyle.TextFormat { get { return popupController.TextFormat; }}

        // ShortcutFormat
        StringFormat IBarStyle.ShortcutFormat { get { return CommandBarController.RightToLeftFormat; }}

		// PaddingH
		int IBarStyle.PaddingH { get { return popupController.TextOffsetX; }}

		// PaddingV
        int IBarStyle.PaddingV { get { return popupController.TextOffsetY; }}

		// RaiseCurrentLinkChanged
		void IBarHost.OnCommandLink (CommandLinkEventArgs e) {
            // A local subscriber consumes the notification; without one it bubbles to the parent
            // bar, which can forward it further up, and it is dropped when there is no parent.
            if (currentLinkChangedHandler != null) {
                currentLinkChangedHandler(this, e);
                return;
            }

            IBarHost bar = ((IBarHost)this).ParentBar;
            if (bar != null) {
                bar.OnCommandLink(e);
                return;
            }
		}
        #endregion

        #region Public properties

        // BackColor
        #region documentation
        /// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/BackColor/*' />
        #endregion
        [
        LocalizedDescription("CalviNixMenu.BackColor", "Gets or sets the base background color of the menu."),
        LocalizedCategory ("Appearance"), 
        #region MS
        Browsable(true)
        #endregion
        ]    
        public Color BackColor {
            get { 
                // Fallback order: explicit value, then the ColorTable default, then
                // SystemColors.Control only before the table exists. The setter raises the change
                // event even when the value does not change.
                if (!m_backColor.IsEmpty) return m_backColor;
                else if (colors != null) return colors.DefaultBackColor;
                else return SystemColors.Control;
            }
            set { m_backColor = value; OnBackColorChanged (EventArgs.Empty); }
        }
        #region MS
        /// <summary>
        /// Clearing back to Empty makes the getter fall back again and refreshes the table through
        /// the change handler.
        /// </summary>
        protected void ResetBackColor() {
            m_backColor = Color.Empty;
            OnBackColorChanged (EventArgs.Empty);
        }

        /// <summary>
        /// The designer writes only explicitly set values; fallback colors are never serialized.
        /// </summary>
        protected bool ShouldSerializeBackColor() {
            return (! m_backColor.IsEmpty);
        }
        #endregion

        // ForeColor
        #region documentation
        /// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/ForeColor/*' />
        #endregion
        #region MS
        [Browsable(true), 
        #endregion
        
#pragma warning disable SA1137 // Elements' documentation should have the same indentation
LocalizedCategory ("Appearance"), 
#pragma warning restore SA1137 // Elements' documentation should have the same indentation
        LocalizedDescription ("CalviNixMenu.ForeColor", "Gets or sets the text color of the menu.")]
        public Color ForeColor {
            get {
                // Same fallback order as BackColor, ending at SystemColors.ControlText.
                if (!m_foreColor.IsEmpty) return m_foreColor;
                else if (colors != null) return colors.DefaultForeColor;
                else return SystemColors.ControlText;
            }
            set {m_foreColor = value; OnForeColorChanged (EventArgs.Empty); }
        }
        #region MS
        /// <summary>
        /// Clears the explicit fore color and refreshes the table through OnForeColorChanged.
        /// </summary>
        public void ResetForeColor() {
            m_foreColor = Color.Empty;
            OnForeColorChanged (EventArgs.Empty);
        }

        /// <summary>
        /// The designer writes the fore color only when one is explicitly set.
        /// </summary>
        protected bool ShouldSerializeForeColor() {
            return (!m_foreColor.IsEmpty);
        }
        #endregion

        // BackHiColor
        #region documentation
        /// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/BackHiColor/*' />
        #endregion
        [
        LocalizedDescription("C1Bar.BackHiColor", "Gets or sets the base background color of the highlighted item."),
#pragma warning disable SA1137 // Elements' documentation should have the same indentation
LocalizedCategory("Appearance"),
#pragma warning restore SA1137 // Elements' documentation should have the same indentation
        #region MS
        Browsable(true)
        #endregion
        ]    
        public Color BackHiColor {
            get { 
                // Same fallback order, ending at SystemColors.Highlight.
                if (!m_backHiColor.IsEmpty) return m_backHiColor;
                else if (colors != null) return colors.DefaultBackHiColor;
                else return SystemColors.Highlight;
            }
            set { m_backHiColor = value; OnBackHiColorChanged (EventArgs.Empty); }
        }
        #region MS
        /// <summary>
        /// Clears the explicit highlight background color and refreshes the table through its
        /// change handler.
        /// </summary>
        protected void ResetBackHiColor() {
            m_backHiColor = Color.Empty;
            OnBackHiColorChanged (EventArgs.Empty);
        }

        /// <summary>
        /// The designer writes the highlight background color only when one is explicitly set.
        /// </summary>
        protected bool ShouldSerializeBackHiColor() {
            return (! m_backHiColor.IsEmpty);
        }
        #endregion

        // ForeHiColor
        #region documentation
        /// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/ForeHiColor/*' />
        #endregion
		[
		LocalizedDescription("C1Bar.ForeHiColor", "Gets or sets the text color of the highlighted item."),
#pragma warning disable SA1137 // Elements' documentation should have the same indentation
LocalizedCategory("Appearance"),
#pragma warning restore SA1137 // Elements' documentation should have the same indentation
		#region MS
		Browsable(true)
		#endregion
		]
        public Color ForeHiColor {
            get {
                // Same fallback order, ending at SystemColors.HighlightText.
                if (!m_foreHiColor.IsEmpty) return m_foreHiColor;
                else if (colors != null) return colors.DefaultForeHiColor;
                else return SystemColors.HighlightText;
            }
            set { m_foreHiColor = value; OnForeHiColorChanged (EventArgs.Empty); }
        }
        #region MS
        /// <summary>
        /// Clears the explicit highlight text color and refreshes the table through its change
        /// handler.
        /// </summary>
        public void ResetForeHiColor() {
            m_foreHiColor = Color.Empty;
            OnForeHiColorChanged (EventArgs.Empty);
        }

        /// <summary>
        /// The designer writes the highlight text color only when one is explicitly set.
        /// </summary>
        protected bool ShouldSerializeForeHiColor() {
            return (!m_foreHiColor.IsEmpty);
        }
        #endregion

        // BackgroundImage
        #region documentation
        /// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/BackgroundImage/*' />
        #endregion
        #region MS
        [
        Browsable(true),
        DefaultValue(null),
        #endregion
        LocalizedCategory ("Appearance"),
        LocalizedDescription("CalviNixMenu.BackgroundImage", "Gets or sets the background image displayed in the menu.")
        ]
        public Image BackgroundImage {
            // No fallback: null means no image. The setter always refreshes the table and raises
            // the event, even when given the same image.
            get { return m_backgroundImage; }
            set { m_backgroundImage = value; 
                OnBackgroundImageChanged (EventArgs.Empty);
            }
        }

		// Width
		#region documentation
		/// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/Width/*' />
		#endregion
		#region MS
		[
		DefaultValue (0), 
		#endregion
		LocalizedDescription("CalviNixMenu.Width", "Gets or sets the minimum width of the menu."), 
LocalizedCategory ("Appearance"), 
		#region MS
		EditorBrowsable (EditorBrowsableState.Always)
		#endregion
		]
		public int Width {
			get {return width;}
			set {
				// Only a real change refreshes the bars and raises WidthChanged, so setting the
				// same value again does nothing.
				if (width != value) {
					width = value;
					RefreshBars (true);
					OnWidthChanged (EventArgs.Empty);
				}
			}
		}

		#region documentation
		/// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/ImageBarWidth/*' />
		#endregion
		[
		LocalizedDescription("CalviNixMenu.ImageBarWidth", "Gets or sets the width of the image/checkbox bar in the menu. If set to 0, the width is calculated automatically."), 
LocalizedCategory ("Appearance"), 
		#region MS
		EditorBrowsable(EditorBrowsableState.Always),
		DefaultValue(0)
		#endregion
		]
		public int ImageBarWidth {
			get { return imageBarWidth; }
			set {
				// A change only refreshes the bars; no change event exists for this property.
				if (imageBarWidth != value) {
					imageBarWidth = value;
					RefreshBars (true);
				}
			}
		}

		#region MS
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		#endregion
		public override string DefaultText {
			// Text for newly created menus comes from the localized UiStrings resource.
			get { return UiStrings.NewMenuText; }
		}

		// LargeMenuDisplay
		#region documentation
		/// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/LargeMenuDisplay/*' />
		#endregion
		[
		LocalizedDescription("CalviNixMenu.LargeMenuDisplay", "Determines the way large menus (when all items cannot fit in one column) are displayed."), 
		DefaultValue(LargeMenuDisplayEnum.Wrap),
LocalizedCategory ("Behavior")
		]
		public LargeMenuDisplayEnum LargeMenuDisplay {
			get { return largeMenuDisplay; }
			// There is no equality check, so every assignment refreshes the bars with false and
			// raises the event.
			set { largeMenuDisplay = value;
				RefreshBars (false);
				OnLargeMenuDisplayChanged(EventArgs.Empty);
			}
		}

		// HideNonRecentLinks
		#region documentation
		/// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/HideNonRecentLinks/*' />
		#endregion
        [
		LocalizedDescription("CalviNixMenu.HideNonRecentLinks", "Gets or sets the value indicating whether to hide rarely used menu items"), 
        DefaultValue(true),
LocalizedCategory ("Behavior")
        ]
        public bool HideNonRecentLinks {
            get { return this.hideNonRecentLinks; }
            set { 
                // Assigning the current value returns early, without a refresh or event.
                if (hideNonRecentLinks == value) return;
                
                hideNonRecentLinks = value;
            
                RefreshBars (false);
                OnHideNonRecentLinksChanged (EventArgs.Empty);
            }
        }

		#region documentation
		/// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/Font/*' />
		#endregion
        [
		LocalizedCategory ("Appearance"), 
		LocalizedDescription ("CalviNixMenu.Font", "Gets or sets the font of menu.")
        ]
        public virtual Font Font {
            get {
                // Fallback order: explicit font, then the parent bar's font, then the system menu
                // font. Example: with font null and a parent bar that has a font, that bar's font
                // is returned.
                if (font != null) return font;

                IBarHost bar = ((IBarHost)this).ParentBar;
                if (bar != null && bar.Font != null) return bar.Font;

                return SystemInformation.MenuFont;
            }
            set {
                // Null clears an explicit font. A non-null value is stored only when it differs
                // from InheritedFont, so assigning the inherited font leaves the field unchanged
                // and raises no event.
                if (value == null && font != null) {
                    font = null;
                    OnFontChanged(EventArgs.Empty);
                }
                else if (value != null && !value.Equals(this.InheritedFont)) {
                    font = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }

        #region MS
        /// <summary>
        /// Always clears the font and raises FontChanged, even when none was set.
        /// </summary>
        public virtual void ResetFont() {
            font = null;
            OnFontChanged(EventArgs.Empty);
        }

        protected bool ShouldSerializeFont() {
            // An explicit font equal to the inherited one is not serialized, so the menu goes on
            // following its parent.
            return (font != null && !font.Equals(this.InheritedFont));
        }
        #endregion

        // CommandLinks
		#region documentation
		/// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/CommandLinks/*' />
		#endregion
		[
		LocalizedCategory ("Behavior"), 
		LocalizedDescription("CalviNixMenu.CommandLinks", "Gets the collection of commandlinks."), 
		#region MS
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		#endregion
		]
		public CalviNixLinks CommandLinks {
			// Read-only reference; links are changed through the collection itself and serialized
			// as its content.
			get {return commandLinks;}
		}

		// ShowToolTips
		#region documentation
		/// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/ShowToolTips/*' />
		#endregion
        [
        DefaultValue (false),
LocalizedCategory ("Behavior"), 
		LocalizedDescription("CalviNixMenu.ShowToolTips", "Gets or sets the value indicating whether to show tooltip texts when mouse cursor is over menu item.")
        ]
        public bool ShowToolTips {
            get { return showToolTips; }
            // Every assignment raises the event, but no bar refresh is done.
            set { showToolTips = value; OnShowToolTipsChanged(EventArgs.Empty); } 
        }

		#region documentation
		/// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/SeparateCheckBar/*' />
		#endregion
        [
		LocalizedDescription("CalviNixMenu.SeparateCheckBar", "Gets or sets the value indicating whether to show check marks instead of images or in a separate bar."), 
        DefaultValue(false),
LocalizedCategory ("Behavior")
        ]
        public bool SeparateCheckBar {
            get { return separateCheckBar; }
            set { 
                // Only a real change refreshes the bars; no change event is raised.
                if (separateCheckBar != value) {
                    separateCheckBar = value;
                    RefreshBars (true);
                }
            }
        }

		#region documentation
		/// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/SideCaption/*' />
		#endregion
		[
        LocalizedDescription ("CalviNixMenu.SideCaption", "Allows to specify a caption (text and/or image) to be shown alongside the left edge of the menu."),
		LocalizedCategory ("Appearance"),
		#region MS
		DesignerSerializationVisibility (DesignerSerializationVisibility.Content),
		Editor(typeof(UITypeEditor), typeof(UITypeEditor))
		#endregion
		]
		public C1SideCaption SideCaption {
			get { return sideCaption; }
			set {
				// Compares object references, so changing properties inside the current caption
				// does not go through here; use RaiseSideCaptionChanged for that.
				if (sideCaption != value) {
					sideCaption = value;
					OnSideCaptionChanged(EventArgs.Empty);
				}
			}
		}
        #region MS
        public void ResetSideCaption() {
            // Resets the existing caption in place; no SideCaptionChanged event is raised here.
            sideCaption.Reset();
        }

        protected bool ShouldSerializeSideCaption() {
            // The caption is serialized only when it differs from its default state.
            return !sideCaption.IsDefault();
        }
        #endregion
		
        // CloseOnItemClick
        #region documentation
        /// <include file='CodeComments/CalviNixMenu.xml' path='CalviNixMenu/CloseOnItemClick/*' />
        #endregion
        [
        DefaultValue (true),
		LocalizedDescription("CalviNixMenu.CloseOnItemClick", "Gets or sets the value indicating whether to close the menu when an item is clicked."),
LocalizedCategory ("Behavior")
        ]
        public bool CloseOnItemClick {
            get { return closeOnItemClick; }
            set { 
                // Stored without refresh or event; AssignFrom copies it.
                closeOnItemClick = value;
            }
        }

        #endregion

        #region Internal properties

        // font of the parent bar, or the system menu font
        internal Font InheritedFont {
            // Same as the Font getter without the explicit value; the Font setter and
            // ShouldSerializeFont use it as the baseline to compare against.
            get {
                IBarHost bar = ((IBarHost)this).ParentBar;
                if (bar != null && bar.Font != null) return bar.Font;

                return SystemInformation.MenuFont;
            }
        }

        internal CommandLinkList ShownLinks {
            // Internal view of the same list that IBarHost.VisibleLinks returns.
            get { return visibleLinks; }
        }

        #endregion
    }
}
