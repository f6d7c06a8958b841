using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using C1.FenleVel;
using C1.FenleVel.Export;

namespace C1.Win.FenleVel
{
    /// <summary>
    /// This is a utility class that allows to have a simple integration of preview controls and
    /// the corresponding preview actions with ToolStrip of Windows Forms.
    /// </summary>
    public class FenleVelToolsIntegrator
    {
        /// <summary>
        /// Tag value of a ToolStripProgressBar control that may be used by ToolStrip integrator to
        /// [de]monstrate to the user a long operation delay.
        /// </summary>
        public const string c_PreviewProgressBarTag = "FenleVelProgressBar";

        /// <summary>
        /// Tag value of a ToolStripStatusLabel control whose Text property will be used by
        /// ToolStrip integrator for FenleVelPane.StatusText.
        /// </summary>
        public const string c_PreviewStatusLabelTag = "FenleVelStatusLabel";

        /// <summary>
        /// Tag value of a ToolStrip control that can contain the actions relevant to text search
        /// functionality.
        /// </summary>
        public const string c_PreviewSearchToolStripTag = "FenleVelSearchToolStrip";

        /// <summary>
        /// Constructs a FenleVelToolsIntegrator object. 
        /// </summary>
        public FenleVelToolsIntegrator()
        {
        }

        #region attaching tools

        /// <summary>
        /// Attaches preview tools in a window control hierarchy to a FenleVelPane hierarchy.
        /// </summary>
        /// <param name="control">The control hierarchy to search through. If you want to bind preview actions with any
        /// ToolStrip in Form Window, you need just to call method AttachTools(this).</param>
        public void AttachTools(Control control)
        {
            // Detaching first means a second call rebinds from scratch instead of adding duplicate
            // handlers to strips already attached.
            DetachTools();
            if (control == null)
            {
                return;
            }

            // An existing PreviewPane is kept; the passed control only becomes the pane when none
            // is set and it is itself a FenleVelPane.
            FenleVelPane previewPane = this.PreviewPane;
            if (previewPane == null)
            {
                if (control is FenleVelPane)
                {
                    previewPane = (FenleVelPane)control;
                    // Don't set any tools if the preview pane initializing.
                    // Specifically, this may happen, when we create toolstrip
                    // standalone - from toolstrips designer.
                    if (previewPane != null && previewPane.Initializing)
                    {
                        return;
                    }
                    this.PreviewPane = previewPane;
                }
            }

            // TopLevelControl is null while the control is not yet on a form, so the parent chain
            // is walked by hand to find the highest ancestor to search.
            Control topLevel = control.TopLevelControl;
            if (topLevel == null)
            {
                topLevel = control;
                while (topLevel.Parent != null)
                {
                    topLevel = topLevel.Parent;
                }
            }

            // AssignToolStrip(s)
            foreach (ToolStrip ts in Util.FindChildren(topLevel, typeof(ToolStrip)))
            {
                AttachToolStrip(ts);
            }

            // AssignPreviewThumbnailView
            foreach (FenleVelThumbnailView ctrl in Util.FindChildren(topLevel, typeof(FenleVelThumbnailView)))
            {
                // Only the first thumbnail view that passes _isOkToAttach is taken; any others on
                // the form are ignored.
                if (_isOkToAttach(ctrl))
                {
                    // this.PreviewThumbnailView will not be null! we already know there is one.
                    this.PreviewThumbnailView = ctrl;
                    break;
                }
            }

            // AssignPreviewOutlineView
            foreach (FenleVelOutlineView ctrl in Util.FindChildren(topLevel, typeof(FenleVelOutlineView)))
            {
                if (_isOkToAttach(ctrl))
                {
                    // this.PreviewOutlineView will not be null! we already know there is one.
                    this.PreviewOutlineView = ctrl;
                    break;
                }
            }

            // AssignPreviewTextSearchPanel
            foreach (FenleVelTextSearchPanel ctrl in Util.FindChildren(topLevel, typeof(FenleVelTextSearchPanel)))
            {
                if (_isOkToAttach(ctrl))
                {
                    // this.PreviewTextSearchPanel will not be null! we already know there is one.
                    this.PreviewTextSearchPanel = ctrl;
                    break;
                }
            }

            // AssignPreviewProgressBar
            foreach (ToolStripProgressBar item in Util.FindToolStripItems(topLevel, typeof(ToolStripProgressBar)))
            {
                // A progress bar is picked up only when its Tag equals c_PreviewProgressBarTag
                // exactly; untagged bars are left alone.
                if (_isOkToAttach(item.Owner) && ((item.Tag as string) == c_PreviewProgressBarTag))
                {
                    // this.PreviewProgressBar will not be null! we already know there is one.
                    this.PreviewProgressBar = item;
                    break;
                }
            }

            // AssignPreviewStatusText
            foreach (ToolStripStatusLabel item in Util.FindToolStripItems(topLevel, typeof(ToolStripStatusLabel)))
            {
                if (_isOkToAttach(item.Owner) && ((item.Tag as string) == c_PreviewStatusLabelTag))
                {
                    // this.PreviewStatusText will not be null! we already know there is one.
                    this.PreviewStatusText = item;
                    break;
                }
            }

            // This can happen, we want to make sure ToolsIntegrator is synchronized with PreviewPane.
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
            if (previewPane != null && previewPane.SsrsLayout != _ssrsLayout)
            {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                if (previewPane.SsrsLayout)
                {
                    this.SwitchToSsrsLayout();
                }
                else
#endif
                {
                    this.SwitchFromSsrsLayout();
                }
            }
#endif
        }

        /// <summary>
        /// Detaches the PreviewPane, any ToolStrip, main controls, progress bar, and status text from the tool integrator.
        /// </summary>
        public void DetachTools()
        {
            // Detaching from the end keeps the index valid, because DetachToolStrip removes the
            // strip from _toolstrips on each pass.
            while (_toolstrips.Count > 0)
            {
                this.DetachToolStrip(_toolstrips[_toolstrips.Count - 1]);
            }
            // Items whose strip was already detached can remain in _items, so any left over are
            // removed one by one from the end.
            while (_items.Count > 0)
            {
                _removeItem(_items[_items.Count - 1]);
            }
            this.PreviewThumbnailView = null;
            this.PreviewOutlineView = null;
            this.PreviewTextSearchPanel = null;
            this.PreviewProgressBar = null;
            this.PreviewStatusText = null;
        }

        /// <summary>
        /// Returns true when the pane is not inside a C1PrintPreviewControl; otherwise the control
        /// must sit inside that same C1PrintPreviewControl. A control with no such parent is then
        /// refused.
        /// </summary>
        private bool _isOkToAttach(Control ctrl)
        {
            // If the tools integrator has a PreviewPane which is inside of a C1PrintPreviewControl,
            // don't allow attaching anything not in the same environment.
            // That is, PreviewPane is in Print Preview Toolbar, and we are searching the entire form.
            C1PrintPreviewControl previewControlParent = Util.GetParentPreviewControl(PreviewPane);
            if (previewControlParent == null)
            {
                return true;
            }

            // PreviewPane has a C1PrintPreviewControl parent and we found a C1PrintPreviewControl
            // for this potentially attached object, we can only attach if they're the same parent.
            C1PrintPreviewControl parentToAttachTo = Util.GetParentPreviewControl(ctrl);
            if (parentToAttachTo == null)
            {
                return false;
            }

            return previewControlParent == parentToAttachTo;
        }

        /// <summary>
        /// Attaches a ToolStrip to the tools integrator.
        /// </summary>
        /// <param name="toolstrip">The ToolStrip object to attach.</param>
        public void AttachToolStrip(ToolStrip toolstrip)
        {
            // Null, duplicate and foreign strips are ignored, so calling this again on the same
            // strip never adds its handlers twice.
            if (toolstrip == null || (_toolstrips.Contains(toolstrip)) || !_isOkToAttach(toolstrip))
            {
                return;
            }
            _toolstrips.Add(toolstrip);
            toolstrip.ParentChanged += new EventHandler(toolstrip_ParentChanged);
            toolstrip.Disposed += new EventHandler(toolstrip_Disposed);
            toolstrip.ItemAdded += new ToolStripItemEventHandler(toolstrip_ItemAdded);
            toolstrip.ItemRemoved += new ToolStripItemEventHandler(toolstrip_ItemRemoved);

            // Only items whose Tag maps to an action are kept; _addItem drops the rest.
            foreach (ToolStripItem item in toolstrip.Items)
            {
                _addItem(item);
            }
        }

        /// <summary>
        /// Moving a strip to a new parent attaches it again, and removing it from any parent
        /// detaches it, so the integrator follows strips as they move.
        /// </summary>
        private void toolstrip_ParentChanged(object sender, EventArgs e)
        {
            ToolStrip toolstrip = sender as ToolStrip;
            if (toolstrip != null)
            {
                if (toolstrip.Parent == null)
                {
                    this.DetachToolStrip(toolstrip);
                }
                else
                {
                    this.AttachToolStrip(toolstrip);
                }
            }
        }

        /// <summary>
        /// Detaches a ToolStrip from the tools integrator.
        /// </summary>
        /// <param name="toolstrip">The ToolStrip to detach.</param>
        public void DetachToolStrip(ToolStrip toolstrip)
        {
            if (toolstrip == null || !(_toolstrips.Contains(toolstrip)))
            {
                return;
            }
            // Each handler removed here must match the one added in AttachToolStrip, or the strip
            // keeps calling into this integrator after detach.
            _toolstrips.Remove(toolstrip);
            toolstrip.ParentChanged -= new EventHandler(toolstrip_ParentChanged);
            toolstrip.Disposed -= new EventHandler(toolstrip_Disposed);
            toolstrip.ItemAdded -= new ToolStripItemEventHandler(toolstrip_ItemAdded);
            toolstrip.ItemRemoved -= new ToolStripItemEventHandler(toolstrip_ItemRemoved);
            foreach (ToolStripItem item in toolstrip.Items)
            {
                _removeItem(item);
            }
            // A disposed item may already be gone from toolstrip.Items but still be in _items, so
            // _items is also swept for disposed entries, walking backwards because removal
            // shortens the list.
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                if (_items[i].IsDisposed)
                {
                    _removeItem(_items[i]);
                }
            }
        }

        private void toolstrip_Disposed(object sender, EventArgs e)
        {
            this.DetachToolStrip(sender as ToolStrip);
        }

        /// <summary>
        /// Items already in _items are skipped, so repeated ItemAdded events or re-attaching cannot
        /// hook the same item twice.
        /// </summary>
        private void _addItem(ToolStripItem item)
        {
            if (_items.Contains(item))
            {
                return;
            }

            FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
            // We are not attaching non-actions. Also, this way AlignByText won't mistakenly invade everything.
            if (action == FenleVelActionEnum.None)
            {
                return;
            }
            _items.Add(item);

            item.Click += new EventHandler(item_Click);

            ToolStripSplitButton splitButton = item as ToolStripSplitButton;
            if (splitButton != null)
            {
                splitButton.ButtonClick += new EventHandler(this.splitButton_ButtonClick);
                splitButton.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.splitButton_DropDownItemClicked);
                splitButton.DropDownOpening += new EventHandler(splitButton_DropDownOpening);
            }

            ToolStripTextBox textBox = item as ToolStripTextBox;
            if (textBox != null)
            {
                textBox.LostFocus += new EventHandler(textBox_LostFocus);
                textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
                textBox.TextChanged += new EventHandler(textBox_TextChanged);
                // Only one search text box is tracked; when several are attached, the last one
                // added wins.
                if (action == FenleVelActionEnum.SearchText)
                {
                    // Only 1 searchTextBox is supported per ToolsIntegrator.
                    // In a multi-TI situation, the last loaded one will be used.
                    _searchTextBox = textBox;
                }
            }

            ToolStripDropDownButton dropdownButton = item as ToolStripDropDownButton;
            if (dropdownButton != null)
            {
                dropdownButton.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.dropdownButton_DropDownItemClicked);
                dropdownButton.DropDownOpening += new EventHandler(this.dropdownButton_DropDownOpening);

                // A zoom drop-down is filled with the pane's zoom steps as soon as it is attached,
                // so its menu is not empty before the first opening.
                if (FenleVelAction.ActionFromTag(dropdownButton.Tag as string) == FenleVelActionEnum.ZoomFactor)
                {
                    this._zoomStripFillZoomDropDown(dropdownButton);
                }
            }
        }

        private void _removeItem(ToolStripItem item)
        {
            if (!_items.Contains(item))
            {
                return;
            }
            // The action is read before unhooking so the tracked search box can be cleared if this
            // item was it.
            FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
            _items.Remove(item);
            item.Click -= new EventHandler(this.item_Click);
            ToolStripSplitButton splitButton = item as ToolStripSplitButton;
            if (splitButton != null)
            {
                splitButton.ButtonClick -= new EventHandler(this.splitButton_ButtonClick);
                splitButton.DropDownItemClicked -= new ToolStripItemClickedEventHandler(this.splitButton_DropDownItemClicked);
                splitButton.DropDownOpening -= new EventHandler(this.splitButton_DropDownOpening);
            }

            ToolStripTextBox textBox = item as ToolStripTextBox;
            if (textBox != null)
            {
                textBox.LostFocus -= new EventHandler(this.textBox_LostFocus);
                textBox.KeyPress -= new KeyPressEventHandler(this.textBox_KeyPress);
                textBox.TextChanged -= new EventHandler(this.textBox_TextChanged);
                if (action == FenleVelActionEnum.SearchText)
                {
                    _searchTextBox = null;
                }
            }

            ToolStripDropDownButton dropdownButton = item as ToolStripDropDownButton;
            if (dropdownButton != null)
            {
                dropdownButton.DropDownItemClicked -= new ToolStripItemClickedEventHandler(this.dropdownButton_DropDownItemClicked);
                dropdownButton.DropDownOpening -= new EventHandler(this.dropdownButton_DropDownOpening);
            }
        }

        /// <summary>
        /// Used together with _resumeLayout around bulk changes to items so each strip lays out
        /// once instead of once per item.
        /// </summary>
        private void _suspendLayout()
        {
            foreach (ToolStrip toolstrip in _toolstrips)
            {
                toolstrip.SuspendLayout();
            }
        }

        private void _resumeLayout()
        {
            foreach (ToolStrip toolstrip in _toolstrips)
            {
                toolstrip.ResumeLayout(true);
            }
        }
        #endregion

        #region FenleVelPane

        // Necessary for following ParentChanged events to our PreviewPane
        private List<Control> _parents = new List<Control>();

        /// <summary>
        /// Gets or sets the FenleVelPane that will be controlled through ToolStrip elements.
        /// </summary>
        public FenleVelPane PreviewPane
        {
            get
            {
                return _previewPane;
            }
            set
            {
                // Handlers on the old pane and on every ancestor in _parents are removed before
                // replacing it; otherwise the old pane would keep driving this integrator.
                if (_previewPane != null)
                {
                    foreach (Control parent in _parents)
                    {
                        parent.ParentChanged -= new EventHandler(this._previewPane_ParentChanged);
                    }
                    _parents.Clear();
                    _previewPane.ParentChanged -= new EventHandler(this._previewPane_ParentChanged);
                    _previewPane.PropertyChanged -= new PropertyChangedEventHandler(this._previewPane_PropertyChanged);
                    _previewPane.LongOperation -= new C1.FenleVel.LongOperationEventHandler(this._longOperationHandler);
                }

                _previewPane = value;

                if (_previewPane != null)
                {
                    _previewPane.ParentChanged += new EventHandler(this._previewPane_ParentChanged);
                    _previewPane.PropertyChanged += new PropertyChangedEventHandler(this._previewPane_PropertyChanged);
                    _previewPane.LongOperation += new C1.FenleVel.LongOperationEventHandler(this._longOperationHandler);
                }

                // set the pane for other Controls we might know about automatically
                if (this.PreviewThumbnailView != null)
                {
                    this.PreviewThumbnailView.PreviewPane = _previewPane;
                }
                if (this.PreviewOutlineView != null)
                {
                    this.PreviewOutlineView.PreviewPane = _previewPane;
                }
                // Zoom drop-downs are rebuilt because their entries come from the new pane's
                // ZoomSteps, and they are cleared when the pane is null.
                this._updateZoomSteps();

                this.StateUpdate();

            }
        }

        /// <summary>
        /// Any ancestor of the pane changing parent can move the whole control tree to another
        /// form. Every ancestor's ParentChanged is therefore hooked again, and the tools are
        /// searched afresh from the pane.
        /// </summary>
        private void _previewPane_ParentChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (Control parent in _parents)
                {
                    parent.ParentChanged -= new EventHandler(this._previewPane_ParentChanged);
                }
                _parents.Clear();
                // DetachTools does not clear PreviewPane, so the pane survives the detach and is
                // used below to re-attach.
                this.DetachTools();
                if (this.PreviewPane != null)
                {
                    Control ctrl = this.PreviewPane.Parent;
                    while (ctrl != null)
                    {
                        ctrl.ParentChanged += new EventHandler(this._previewPane_ParentChanged);
                        _parents.Add(ctrl);
                        ctrl = ctrl.Parent;
                    }

                    this.AttachTools(this.PreviewPane);
                }
            }
            catch
            {
                // This is so VS doesn't crash on TI's within TI's
            }
        }
        #endregion

        #region FenleVelThumbnail and Navigation Panel
        /// <summary>
        /// Specifies a FenleVelThumbnailView control that will be controlled through actions.
        /// </summary>
        /// <remarks>Value of the property will be overriden to null when SSRS layout is enabled.</remarks>
        public FenleVelThumbnailView PreviewThumbnailView
        {
            get
            {
                return _previewThumbnailView;
            }
            set
            {
                // In SSRS layout the views are kept as they are; any assignment, including null,
                // is ignored.
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                if (_ssrsLayout)
                {
                    return;
                }
#endif
                // The outgoing view is released only if it still points at this pane, so a view
                // that has since been bound to another pane is left alone.
                if (_previewThumbnailView != null && _previewThumbnailView.PreviewPane == this.PreviewPane)
                {
                    _previewThumbnailView.PreviewPane = null;
                }
                _previewThumbnailView = value;
                if (_previewThumbnailView != null)
                {
                    // The TabPage holding the view is remembered because UpdateNavigationPanel and
                    // the SSRS layout code add and remove these pages.
                    _thumbnailViewTabPage = _previewThumbnailView.Parent as TabPage;
                    _previewThumbnailView.PreviewPane = this.PreviewPane;
                }
                else
                {
                    _thumbnailViewTabPage = null;
                }
                UpdateNavigationPanel();
            }
        }

        /// <summary>
        /// Specifies a FenleVelOutlineView control that will be controlled through actions.
        /// </summary>
        /// <remarks>Value of the property will be overriden to null when SSRS layout is enabled.</remarks>
        public FenleVelOutlineView PreviewOutlineView
        {
            get
            {
                return _previewOutlineView;
            }
            set
            {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                if (_ssrsLayout)
                {
                    return;
                }
#endif
                if (_previewOutlineView != null && _previewOutlineView.PreviewPane == this.PreviewPane)
                {
                    _previewOutlineView.PreviewPane = null;
                }
                _previewOutlineView = value;
                if (_previewOutlineView != null)
                {
                    _outlineViewTabPage = _previewOutlineView.Parent as TabPage;
                    _previewOutlineView.PreviewPane = this.PreviewPane;
                }
                else
                {
                    _outlineViewTabPage = null;
                }
                UpdateNavigationPanel();
            }
        }
        #endregion

        #region FenleVelTextSearch and SearchToolbar
        /// <summary>
        /// Specifies a UI style the Text Search functionality will use.
        /// </summary>
        public TextSearchUIStyle TextSearchUIStyle
        {
            get
            {
                return _textSearchUIStyle;
            }
            set
            {
                if (_textSearchUIStyle != value)
                {
                    _textSearchUIStyle = value;
                    // With ToolBar style the panel stays in panel-search mode but the toolbar is
                    // hidden until asked for. With Panel style the panel is also closed, so
                    // neither UI stays open after the switch.
                    if (value == TextSearchUIStyle.ToolBar)
                    {
                        // hide panel if it exists
                        if (_previewTextSearchPanel != null)
                        {
                            _previewTextSearchPanel.UsePanelForSearch = true;
                        }

                        HideSearchToolbar();
                    }
                    else
                    {
                        // hide toolbar if it exists
                        if (_previewTextSearchPanel != null)
                        {
                            _previewTextSearchPanel.UsePanelForSearch = false;
                            // This can happen when we release the "panel layout" that wasn't visible.
                            // To be consistent, we want to use both UI layouts the same when not visible.
                            if (_previewTextSearchPanel.DesiredVisible)
                            {
                                _previewTextSearchPanel.DesiredVisible = false;
                            }
                        }
                        FenleVelPane pane = this.PreviewPane;
                        // In design mode the toolbar is shown so it can be seen and edited in the
                        // designer.
                        if (pane != null && pane.IsDesignMode)
                        {
                            ShowSearchToolbar();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Specifies a visibility state of search tool bar. Relevant when SearchUIStyle ToolBar is used.
        /// If ToolBar is not used, please use TextSearchUIStyle property.
        /// </summary>
        public bool SearchToolBarVisible
        {
            get
            {
                return _searchToolBarVisible;
            }
            set
            {
                // Ignored unless the ToolBar style is active, so the flag only ever reflects a
                // real toolbar state.
                if (_textSearchUIStyle == TextSearchUIStyle.ToolBar && _searchToolBarVisible != value)
                {
                    if (value)
                    {
                        ShowSearchToolbar();
                    }
                    else
                    {
                        HideSearchToolbar();
                    }
                }
            }
        }

        /// <summary>
        /// Specifies a FenleVelTextSearchPanel control that will be controlled through actions.
        /// </summary>        
        public FenleVelTextSearchPanel PreviewTextSearchPanel
        {
            get
            {
                return _previewTextSearchPanel;
            }
            set
            {
                if (_previewTextSearchPanel != null)
                {
                    _previewTextSearchPanel.VisibleChanged -= new EventHandler(_previewTextSearchPanel_VisibleChanged);
                    _previewTextSearchPanel.DesiredVisibleChanged -= new EventHandler(_previewTextSearchPanel_DesiredVisibleChanged);
                }

                _previewTextSearchPanel = value;

                if (_previewTextSearchPanel != null)
                {
                    // The panel runs the search itself only when the UI style is Panel; with
                    // ToolBar style the integrator does the searching.
                    _previewTextSearchPanel.UsePanelForSearch = (this.TextSearchUIStyle == TextSearchUIStyle.Panel);

                    _previewTextSearchPanel.VisibleChanged += new EventHandler(_previewTextSearchPanel_VisibleChanged);
                    _previewTextSearchPanel.DesiredVisibleChanged += new EventHandler(_previewTextSearchPanel_DesiredVisibleChanged);
                }
            }
        }
        #endregion

        #region FenleVelStandardArea for OutputImage
        /// <summary>
        /// Specifies a ToolStripProgressBar to be used when FenleVelTools detects a long operation.
        /// </summary>
        public ToolStripProgressBar PreviewProgressBar
        {
            get
            {
                return _previewProgress;
            }
            set
            {
                _previewProgress = value;
            }
        }

        /// <summary>
        /// Specifies a ToolStripStatusLabel to be used when FenleVelTools detects a long operation.
        /// </summary>
        public ToolStripStatusLabel PreviewStatusText
        {
            get
            {
                return _statusText;
            }
            set
            {
                _statusText = value;

                // The label is filled with the pane's current status right away instead of waiting
                // for the next StatusText change.
                if (_statusText != null && _previewPane != null)
                {
                    _statusText.Text = _previewPane.StatusText;
                }
            }

        }

        #endregion

        #region additional ToolsIntegrator properties
        private bool _navPanelVisible = true;

        private List<ToolStrip> _toolstrips = new List<ToolStrip>();      // to avoid any possible duplicates
        private List<ToolStripItem> _items = new List<ToolStripItem>();        // to avoid any possible duplicates
        private string _searchText = string.Empty;
        private int _searchPosIndex = -1;

        private FenleVelActionFlags _availablePreviewActions = FenleVelActionFlags.All;
        private bool _statusBarVisible = true;
        private ImageSetEnum _imageSet = ImageSetEnum.XP;

        /// <summary>
        /// Allows you to restrict what actions may be performed by a user of Preview, via
        /// tools integrator. Note, since flags (of type FenleVelActionFlags) are combined, this setting
        /// does not allow you to identify actions not available - instead it controls
        /// what set of actions is available.
        /// To give an example, writing:
        /// AvailablePreviewActions = FenleVelActionFlags.FileTools | FenleVelActionFlags.LayoutTools |
        ///   FenleVelActionFlags.NavigationTools | FenleVelActionFlags.ZoomTools |
        ///   FenleVelActionFlags.PrintTools | FenleVelActionFlags.SearchTools
        /// produces every action except Pan/Hand section buttons:
        /// In this case it's easier just to say:
        /// AvailablePreviewActions = FenleVelActionFlags.All &amp; ~FenleVelActionFlags.HandTools
        /// </summary>
        public FenleVelActionFlags AvailablePreviewActions
        {
            get
            {
                return _availablePreviewActions;
            }
            set
            {
                _availablePreviewActions = value;
                _suspendLayout();
                foreach (ToolStripItem item in _items)
                {
                    FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
                    if (action != FenleVelActionEnum.None)
                    {
                        // Visibility follows the flag test: an item shows only if its action's
                        // flags overlap the allowed set, e.g. HandTools items hide for All &
                        // ~HandTools.
                        bool enabled = ((FenleVelAction.ActionFlags(action) & _availablePreviewActions) != 0);
                        item.Visible = enabled; // both item and control should be updated.
                        item.Visible = enabled;
                    }
                }

                _resumeLayout();
                // Strips are rechecked afterwards so a strip left with only hidden action items is
                // hidden too.
                this.UpdateToolStripVisibilities();
            }
        }

        /// <summary>
        /// Gets the UI element - navigation panel that includes thumbnails and outline views.
        /// </summary>
        public Control PreviewNavigationPanel
        {
            get
            {
                return _navigationPane;
            }
        }

        /// <summary>
        /// Specifies the visibility state of the navigation panel.
        /// </summary>
        public bool NavigationPanelVisible
        {
            get
            {
                return _navPanelVisible;
            }
            set
            {
                // The requested value is stored even when there is no navigation pane, and is
                // applied later by UnprepareNavigationPanel.
                _navPanelVisible = value;

                // in SSRS layout we will always defer to PreviewPane.
                this.SetNavPanelVisible(value);
            }
        }

        private void SetNavPanelVisible(bool value)
        {
            if (_navigationPane != null)
            {
                _navigationPane.Visible = value;
                if (_navigationSplitter != null)
                {
                    _navigationSplitter.Visible = value;
                    if (value)
                    {
                        // The splitter is brought to the front so it docks before the panel and
                        // stays between the panel and the preview.
                        _navigationSplitter.BringToFront();
                    }
                }
            }
        }

        /// <summary>
        /// A navigation pane is recognised only when the thumbnail and outline pages share one
        /// TabControl parent. A Splitter directly before it in the parent's Controls is treated as
        /// its splitter.
        /// </summary>
        private void UpdateNavigationPanel()
        {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
            if (_ssrsLayout)
            {
                // We don't update NavigationPanel. There is no need for this in SSRS layout.
                return;
            }
#endif
            _navigationPane = null;

            if (_thumbnailViewTabPage != null && _outlineViewTabPage != null)
            {
                _navigationPane = _thumbnailViewTabPage.Parent as TabControl;
            }

            if (_navigationPane != null)
            {
                if (_outlineViewTabPage.Parent != _navigationPane)
                {
                    _navigationPane = null;
                }
            }
            _navigationSplitter = null;
            if (_navigationPane != null)
            {
                if (_navigationPane.Parent != null)
                {
                    // pos is -1 when the TabControl is the first child, and then there is no
                    // splitter.
                    int pos = _navigationPane.Parent.Controls.IndexOf(_navigationPane) - 1;
                    if (pos >= 0)
                    {
                        _navigationSplitter = _navigationPane.Parent.Controls[pos] as Splitter;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the status bar that contains status text and progress bar.
        /// </summary>
        public Control PreviewStatusBar
        {
            get
            {
                // A status bar is reported only when the progress bar and status label sit on the
                // same owner strip; otherwise this returns null.
                if (this.PreviewProgressBar == null || PreviewProgressBar.Owner == null)
                {
                    return null;
                }
                if (this.PreviewStatusText == null || this.PreviewStatusText.Owner != this.PreviewProgressBar.Owner)
                {
                    return null;
                }
                return PreviewStatusText.Owner;
            }
        }

        /// <summary>
        /// Specifies the visibility state of the status bar.
        /// </summary>
        public bool StatusBarVisible
        {
            get
            {
                return _statusBarVisible;
            }
            set
            {
                Control statusbar = this.PreviewStatusBar;
                // Without a status bar the value is dropped, so StatusBarVisible keeps its
                // previous value.
                if (statusbar != null)
                {
                    _statusBarVisible = value;
                    statusbar.Visible = _statusBarVisible;
                }
            }
        }

        /// <summary>
        /// Allows you to choose between a set of predefined images. This can be any value of the
        /// ImageSetEnum enumeration.
        /// </summary>
        public ImageSetEnum ImageSet
        {
            get
            {
                return _imageSet;
            }
            set
            {
                // Despite the fact that the _pagesView has its own standard theme management functionality, 
                // let's just set the toolbar images here.
                if (_imageSet != value)
                {
                    _imageSet = value;
                    _suspendLayout();
                    foreach (ToolStripItem item in _items)
                    {
                        FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
                        // Every action item gets the image for its action from the new set, so
                        // custom images on attached items are overwritten.
                        item.Image = FenleVelAction.GetImage(_imageSet, action);
                    }
                    _resumeLayout();
                    _updateZoomInOutImages(value);

                    // Make sure our context menu image set is set to our image set while NOT being design mode.
                    if (this.PreviewPane != null)
                    {
                        this.PreviewPane.UpdateContextMenuImages(ImageSet);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first zoom in/out split button found is updated; the method returns after it.
        /// </summary>
        private void _updateZoomInOutImages(ImageSetEnum imageSet)
        {
            foreach (ToolStripItem item in _items)
            {
                if (item is ToolStripSplitButton)
                {
                    FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
                    if (action == FenleVelActionEnum.ZoomInTool || action == FenleVelActionEnum.ZoomOutTool)
                    {
                        foreach (ToolStripItem subItem in (item as ToolStripSplitButton).DropDownItems)
                        {
                            FenleVelActionEnum subAction = FenleVelAction.ActionFromTag(subItem.Tag as string);
                            if (subAction == FenleVelActionEnum.ZoomInTool || subAction == FenleVelActionEnum.ZoomOutTool)
                            {
                                subItem.Image = FenleVelAction.GetImage(imageSet, subAction);
                            }
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Used during initialisation: records the image set and updates only the context menu,
        /// without touching toolbar images.
        /// </summary>
        internal void SetImageSetInit(ImageSetEnum imageSet)
        {
            _imageSet = imageSet;
            if (this.PreviewPane != null)
            {
                PreviewPane.UpdateContextMenuImages(imageSet);
            }
        }

        /// <summary>
        /// Design-time path: each image change is wrapped in the component change service's
        /// OnComponentChanging/OnComponentChanged calls so the designer records it and can undo it.
        /// The Image descriptor taken from the first item is used for all items.
        /// </summary>
        internal void SetImageSetDesign(ImageSetEnum imageSet, System.ComponentModel.Design.IComponentChangeService ccs)
        {
            _imageSet = imageSet;
            if (_items.Count > 0)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_items[0])["Image"];

                _suspendLayout();
                foreach (ToolStripItem item in _items)
                {
                    ccs.OnComponentChanging(item, pd);
                    FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
                    item.Image = FenleVelAction.GetImage(_imageSet, action);
                    ccs.OnComponentChanged(item, pd, null, null);

                    if (action == FenleVelActionEnum.ZoomInTool || action == FenleVelActionEnum.ZoomOutTool)
                    {
                        if (item is ToolStripSplitButton)
                        {
                            foreach (ToolStripItem subItem in (item as ToolStripSplitButton).DropDownItems)
                            {
                                FenleVelActionEnum zoomAction = FenleVelAction.ActionFromTag(subItem.Tag as string);
                                if (zoomAction == FenleVelActionEnum.ZoomInTool || zoomAction == FenleVelActionEnum.ZoomOutTool)
                                {
                                    ccs.OnComponentChanging(subItem, pd);
                                    subItem.Image = FenleVelAction.GetImage(imageSet, zoomAction);
                                    ccs.OnComponentChanged(subItem, pd, null, null);
                                }
                            }
                        }
                    }                    
                }
                _resumeLayout();
            }
        }

        /// <summary>
        /// Returns the attached ToolStripItem found by Tool Action.
        /// </summary>
        /// <param name="action">The action to find.</param>
        /// <returns>The ToolStripItem that was found or null if nothing.</returns>
        public ToolStripItem ToolStripItemByAction(FenleVelActionEnum action)
        {
            // Returns the first attached item with that action; with several, later ones are never
            // returned.
            foreach (ToolStripItem item in _items)
            {
                if (FenleVelAction.ActionFromTag(item.Tag as string) == action)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Updates the state of the attached ToolStripItems.
        /// </summary>
        public void StateUpdate()
        {
            FenleVelPane pane = this.PreviewPane;
            // In design mode every item is enabled and unchecked so it stays editable no matter
            // what the pane holds.
            if (pane != null && pane.IsDesignMode)
            {
                foreach (ToolStripItem item in _items)
                {
                    item.Enabled = true;
                    ToolStripButton tsb = item as ToolStripButton;
                    if (tsb != null)
                    {
                        tsb.Checked = false;
                    }
                }
            }
            else
            {
                foreach (ToolStripItem item in _items)
                {
                    FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
                    // With no pane, every action item is disabled and no pane members are read.
                    if (pane == null && action != FenleVelActionEnum.None)
                    {
                        item.Enabled = false;
                    }
                    else
                    {
                        ToolStripButton tsb = item as ToolStripButton;
                        switch (action)
                        {
                            case FenleVelActionEnum.FileOpen:
                                item.Enabled = !pane.Busy;
                                break;

                            case FenleVelActionEnum.FileSave:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout)
                                {
                                    item.Enabled = !pane.Busy && pane.SsrsOpened;
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy && pane.Document != null;
                                }
                                break;

                            case FenleVelActionEnum.Parameters:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                item.Enabled = !pane.Busy && pane.HasSsrsParameters;
#else
                                item.Enabled = false;
#endif
                                break;

                            case FenleVelActionEnum.PrintLayout:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                item.Enabled = !pane.Busy && _ssrsLayout && pane.RplModeSupported;
#else
                                item.Enabled = false;
#endif
                                if (tsb != null)
                                {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                    tsb.Checked = _ssrsLayout && pane.SsrsPaginated;
#else
                                    tsb.Checked = false;
#endif
                                }
                                break;

                            case FenleVelActionEnum.Print:
                                if (FenleVelPane.PrinterAccess == PrinterAccessEnum.None || pane.Busy)
                                {
                                    item.Enabled = false;
                                }
                                else
                                {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                    if (_ssrsLayout)
                                    {
                                        item.Enabled = pane.SsrsOpened && !pane.RplMode;
                                    }
                                    else
#endif
                                    {
                                        item.Enabled = pane.Document != null;
                                    }
                                }
                                break;

                            case FenleVelActionEnum.PageSetup:
                                if (FenleVelPane.PrinterAccess == PrinterAccessEnum.None || pane.Busy)
                                {
                                    item.Enabled = false;
                                }
                                else
                                {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                    if (_ssrsLayout)
                                    {
                                        item.Enabled = pane.SsrsOpened && !pane.RplMode;
                                    }
                                    else
#endif
                                    {
                                        item.Enabled = pane.Document != null && pane.Reflowable && pane.CanSetPageSettings;
                                    }
                                }
                                break;

                            case FenleVelActionEnum.Reflow:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout)
                                {
                                    item.Enabled = !pane.Busy && pane.SsrsOpened;
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy && pane.Document != null && pane.Reflowable;
                                }
                                break;

                            case FenleVelActionEnum.Stop:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                item.Enabled = _ssrsLayout && pane.StopButtonEnabled;
#else
                                item.Enabled = false;
#endif
                                break;

                            case FenleVelActionEnum.PageSingle:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout && (!pane.SsrsOpened || pane.RplMode))
                                {
                                    item.Enabled = false;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = true;
                                    }
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = (!pane.Continuous) && (pane.PageLayout == PageLayoutEnum.Normal);
                                    }
                                }
                                break;

                            case FenleVelActionEnum.PageContinuous:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout && (!pane.SsrsOpened || pane.RplMode))
                                {
                                    item.Enabled = false;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = false;
                                    }
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = (pane.Continuous) && (pane.PageLayout == PageLayoutEnum.Normal);
                                    }
                                }
                                break;

                            case FenleVelActionEnum.PageFacing:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout && (!pane.SsrsOpened || pane.RplMode))
                                {
                                    item.Enabled = false;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = false;
                                    }
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = (!pane.Continuous) && (pane.PageLayout == PageLayoutEnum.Facing);
                                    }
                                }
                                break;

                            case FenleVelActionEnum.PageFacingContinuous:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout && (!pane.SsrsOpened || pane.RplMode))
                                {
                                    item.Enabled = false;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = false;
                                    }
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = (pane.Continuous) && (pane.PageLayout == PageLayoutEnum.Facing);
                                    }
                                }
                                break;

                            case FenleVelActionEnum.NavigationPane:
                                // In SSRS layout the button needs an opened report, and in RPL
                                // mode also a generated report with a non-empty outline. This
                                // reads _previewOutlineView, so an outline view must be attached
                                // in that case.
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                item.Enabled = !pane.Busy && (!_ssrsLayout || (pane.SsrsOpened && (!pane.RplMode || (pane.RplGenerated && !_previewOutlineView.EmptyOutline))));
#else
                                item.Enabled = !pane.Busy;
#endif
                                if (tsb != null)
                                {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                    tsb.Checked = (pane.SsrsOpened || (!_ssrsLayout)) && this.NavigationPanelVisible && item.Enabled;
#else
                                    tsb.Checked = this.NavigationPanelVisible && item.Enabled;
#endif
                                }
                                break;

                            case FenleVelActionEnum.GoFirst:
                            case FenleVelActionEnum.GoPrev:
                                // Going back is enabled only when the first shown page index is
                                // above 0.
                                item.Enabled = pane.StartPageIdx > 0;
                                break;

                            case FenleVelActionEnum.GoNext:
                            case FenleVelActionEnum.GoLast:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (pane.RplMode)
                                {
                                    item.Enabled = pane.RplGenerated && (pane.RplPageIndex < pane.RplPageCount - 1);
                                }
                                else
#endif
                                {
                                    item.Enabled = pane.StartPageIdx < (pane.Pages.Count - 1);
                                }
                                break;

                            case FenleVelActionEnum.GoPageLabel:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (pane.RplMode)
                                {
                                    item.Enabled = pane.RplGenerated;
                                }
                                else
#endif
                                {
                                    item.Enabled = pane.Pages.Count > 0;
                                }
                                break;

                            case FenleVelActionEnum.GoPageNumber:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (pane.RplMode)
                                {
                                    item.Enabled = pane.RplGenerated;
                                    item.Text = (pane.RplPageIndex + 1).ToString();
                                }
                                else
#endif
                                {
                                    item.Enabled = pane.Pages.Count > 0;
                                    item.Text = (pane.StartPageIdx + 1).ToString();
                                }
                                break;

                            case FenleVelActionEnum.GoPageCount:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (pane.RplMode)
                                {
                                    item.Enabled = pane.RplGenerated;
                                    // The item's current text is turned into a format string, so
                                    // the count is put in place of the old number; e.g. "of 3"
                                    // becomes "of 12".
                                    item.Text = String.Format(Util.StringWithNumberToFmt(item.Text), pane.RplGenerated ? pane.RplPageCount : 0);
                                }
                                else
#endif
                                {
                                    item.Enabled = pane.Pages.Count > 0;
                                    item.Text = String.Format(Util.StringWithNumberToFmt(item.Text), pane.Pages.Count);
                                }
                                break;

                            case FenleVelActionEnum.HistoryNext:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (pane.RplMode)
                                {
                                    item.Enabled = !pane.Busy && pane.RplGenerated && pane.HasForwardRplHistory;
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy && pane.CurrentHistoryEntryIndex < pane.ViewHistory.Count - 1;
                                }
                                break;

                            case FenleVelActionEnum.HistoryPrev:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (pane.RplMode)
                                {
                                    item.Enabled = !pane.Busy && pane.RplGenerated && pane.HasBackwardRplHistory;
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy && pane.CurrentHistoryEntryIndex > 0;
                                }
                                break;

                            case FenleVelActionEnum.ZoomInTool:
                            case FenleVelActionEnum.ZoomOutTool:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout)
                                {
                                    item.Enabled = !pane.Busy && pane.SsrsOpened;
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy;
                                }
                                break;

                            case FenleVelActionEnum.ZoomOut:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout)
                                {
                                    // Both sides are rounded to 2 decimals, so tiny float
                                    // differences at the limit do not leave the button enabled;
                                    // e.g. 0.1000001 vs 0.1 counts as equal.
                                    item.Enabled = !pane.Busy && pane.SsrsOpened && Math.Round(pane.RplMode ? pane.RplZoomFactor : pane.ZoomFactor, 2) > Math.Round(pane.MinZoomFactor, 2);
                                }
                                else
#endif
                                {
                                    item.Enabled = Math.Round(pane.ZoomFactor, 2) > Math.Round(pane.MinZoomFactor, 2);
                                }
                                break;

                            case FenleVelActionEnum.ZoomIn:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout)
                                {
                                    item.Enabled = !pane.Busy && pane.SsrsOpened && Math.Round(pane.RplMode ? pane.RplZoomFactor : pane.ZoomFactor, 2) < Math.Round(pane.MaxZoomFactor, 2);
                                }
                                else
#endif
                                {
                                    item.Enabled = Math.Round(pane.ZoomFactor, 2) < Math.Round(pane.MaxZoomFactor, 2);
                                }
                                break;

                            case FenleVelActionEnum.ZoomFactor:
                                // This reads pane.SsrsLayout, while the other cases use the
                                // integrator's _ssrsLayout flag.
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                item.Enabled = !pane.Busy && (!pane.SsrsLayout || pane.SsrsOpened);
#else
                                item.Enabled = !pane.Busy;
#endif
                                if (item is ToolStripTextBox)
                                {
                                    item.Text = _formattedZoomFactor();
                                }
                                break;

                            case FenleVelActionEnum.HandTool:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout)
                                {
                                    item.Enabled = !pane.Busy && pane.SsrsOpened;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = pane.SsrsOpened && pane.MouseMode == MouseModeEnum.Hand;
                                    }
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = pane.MouseMode == MouseModeEnum.Hand;
                                    }
                                }
                                break;

                            case FenleVelActionEnum.SelectTextTool:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                if (_ssrsLayout)
                                {
                                    item.Enabled = !pane.Busy && pane.RplGenerated;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = pane.RplGenerated && pane.MouseMode == MouseModeEnum.Select;
                                    }
                                }
                                else
#endif
                                {
                                    item.Enabled = !pane.Busy;
                                    if (tsb != null)
                                    {
                                        tsb.Checked = pane.MouseMode == MouseModeEnum.Select;
                                    }
                                }
                                break;

                            case FenleVelActionEnum.Find:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                item.Enabled = !pane.Busy && PreviewTextSearchPanel != null && (!_ssrsLayout || pane.RplGenerated);
#else
                                item.Enabled = !pane.Busy && PreviewTextSearchPanel != null;
#endif
                                if (tsb != null)
                                {
                                    if (TextSearchUIStyle == TextSearchUIStyle.ToolBar)
                                    {
                                        tsb.Checked = _searchToolBarVisible;
                                    }
                                    else
                                    {
                                        tsb.Checked = (PreviewTextSearchPanel != null) && PreviewTextSearchPanel.DesiredVisible;
                                    }
                                }
                                break;

                            case FenleVelActionEnum.CloseSearch:
                                item.Enabled = !pane.Busy;
                                break;

                            case FenleVelActionEnum.MatchCase:
                                item.Enabled = !pane.Busy;
                                if (tsb != null)
                                {
                                    tsb.Checked = _matchCase;
                                }
                                break;

                            case FenleVelActionEnum.MatchWholeWord:
                                item.Enabled = !pane.Busy;
                                if (tsb != null)
                                {
                                    tsb.Checked = _matchWholeWord;
                                }
                                break;

                            case FenleVelActionEnum.SearchNext:
                            case FenleVelActionEnum.SearchPrevious:
                                item.Enabled = !pane.Busy && !String.IsNullOrEmpty(_searchText);
                                break;
                        }
                    }
                }
            }
        }

        #endregion

        #region utility functions

        /// <summary>
        /// Shows the search toolbar.
        /// </summary>
        internal void ShowSearchToolbar()
        {
            if (!_searchToolBarVisible)
            {
                _searchToolBarVisible = true;
                UpdateSearchToolStripVisibility();
                StateUpdate();
            }

            // This is a design-time concern. We want acceptable behavior while clicking
            // within the preview control in design time.
            if (_searchTextBox != null && !this.PreviewPane.IsDesignMode)
            {
                _searchTextBox.Focus();
            }
        }

        /// <summary>
        /// Hiding clears the highlighted results (RPL and non-RPL), the box text and _searchText,
        /// then gives focus back to the pane. The PreviewPane must be set.
        /// </summary>
        internal void HideSearchToolbar()
        {
            if (_searchToolBarVisible)
            {
                _searchToolBarVisible = false;
                UpdateSearchToolStripVisibility();
                // hide any frags on the page.
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                if (this.PreviewPane.RplGenerated)
                {
                    this.PreviewPane.ResetRplSearch(true);
                }
#endif
                if (!_ssrsLayout)
                {
                    ResetNonRplSearch();
                }
                // wipe out any search text
                if (_searchTextBox != null)
                {
                    _searchTextBox.Text = string.Empty;
                }
                _searchText = string.Empty;
                this.PreviewPane.Focus();
                StateUpdate();
            }
        }

        /// <summary>
        /// Closes both search UIs and puts the mouse into Hand mode.
        /// </summary>
        internal void HideSearch()
        {
            HideSearchToolbar();
            FenleVelTextSearchPanel panel = this.PreviewTextSearchPanel;
            if (panel != null && panel.DesiredVisible)
            {
                panel.DesiredVisible = false;
            }
            this.PreviewPane.MouseMode = MouseModeEnum.Hand;
        }

        internal void SearchNext(bool forward)
        {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
            if (_ssrsLayout)
            {
                if (this.PreviewPane.RplSearchStarted)
                {
                    if (forward)
                    {
                        this.PreviewPane.RplSearchNext();
                    }
                    else
                    {
                        this.PreviewPane.RplSearchPrevious();
                    }
                }
            }
            else
#endif
            {
                if (forward)
                {
                    this.SearchNextNonRpl();
                }
                else
                {
                    this.SearchPreviousNonRpl();
                }
            }
        }

        private C1TextFragment[] _searchFrags = null;
        private bool _matchWholeWord = false;
        private bool _matchCase = false;
        private TextSearchUIStyle _textSearchUIStyle = TextSearchUIStyle.ToolBar;

        // operations processed only when not in RPL mode.

        private void ResetNonRplSearch()
        {
            _searchFrags = null;
            this.PreviewPane.SelectionClear();
            this.PreviewPane.StatusText = string.Empty;
            _searchPosIndex = -1;
        }

        /// <summary>
        /// Finds every match from the top at once and stores them; later next/previous calls just
        /// move through _searchFrags. The gotoSelection argument only decides whether the first
        /// match is selected.
        /// </summary>
        private void SearchNonRpl(bool gotoSelection)
        {
            C1TextSearchArgs args = new C1TextSearchArgs();
            args.FromTop = true;
            args.Text = _searchText;
            args.IgnoreCase = !_matchCase;
            args.WholeWord = _matchWholeWord;
            args.Forward = true;
            FenleVelPane pane = this.PreviewPane;
            _searchFrags = pane.TextSearchAll(args);
            if (_searchFrags != null && _searchFrags.Length != 0)
            {
                pane.StatusText = string.Format(Strings.TextSearch.InstancesFoundFmt, _searchFrags.Length);
                // Index 0 marks a result set; -1 means no results, and the next request searches
                // again.
                _searchPosIndex = 0;
                if (gotoSelection)
                {
                    pane.SelectTextFragment(_searchFrags[0]);
                    pane.GoToSelection();
                }
            }
            else
            {
                _searchPosIndex = -1;
                pane.StatusText = Strings.TextSearch.NoInstancesFound;
            }
        }

        private void SearchNextNonRpl()
        {
            if (_searchPosIndex < 0)
            {
                this.SearchNonRpl(true);
            }
            else
            {
                // Moves forward with wrap-around; e.g. with 3 matches, index 2 goes to 0.
                _searchPosIndex++;
                if (_searchPosIndex >= _searchFrags.Length)
                {
                    _searchPosIndex = 0;
                }
                this.PreviewPane.SelectTextFragment(_searchFrags[_searchPosIndex]);
                this.PreviewPane.GoToSelection();
            }
        }

        private void SearchPreviousNonRpl()
        {
            // A new search here does not select anything, so the step below decides where it
            // lands. From index 0 it wraps to the last match, so the first "previous" shows the
            // last match.
            if (_searchPosIndex < 0)
            {
                this.SearchNonRpl(false);
            }
            if (_searchPosIndex >= 0)
            {
                _searchPosIndex--;
                if (_searchPosIndex < 0)
                {
                    _searchPosIndex = _searchFrags.Length - 1;
                }
                this.PreviewPane.SelectTextFragment(_searchFrags[_searchPosIndex]);
                this.PreviewPane.GoToSelection();
            }
        }

#if FENLEVEL_SSRS // an SSRS report (RPL pane)
        internal void SwitchToSsrsLayout()
        {
            // The flag is set before the pane switches so handlers fired during the switch already
            // see SSRS layout.
            _ssrsLayout = true;
            this.PreviewPane.SwitchToSsrsLayout();
            FenleVelTextSearchPanel panel = this.PreviewTextSearchPanel;
            if (panel != null && panel.DesiredVisible)
            {
                panel.DesiredVisible = false;
            }
            PrepareNavigationPanel();
        }

        internal void SwitchFromSsrsLayout()
        {
            _ssrsLayout = false;
            this.PreviewPane.SwitchFromSsrsLayout();
            FenleVelTextSearchPanel panel = this.PreviewTextSearchPanel;
            if (panel != null && panel.DesiredVisible)
            {
                panel.DesiredVisible = false;
            }
            UnprepareNavigationPanel();
        }
#endif

        /// <summary>
        /// The views are reached without null checks; this relies on a navigation pane existing
        /// only when both views are attached.
        /// </summary>
        private void PrepareNavigationPanel()
        {
            if (_navigationPane != null)
            {
                _previewThumbnailView.BorderStyle = BorderStyle.None;
                _previewOutlineView.BorderStyle = BorderStyle.None;
                this.SetNavPanelVisible(false);
            }
        }

        private void UnprepareNavigationPanel()
        {
            if (_navigationPane != null)
            {
                _previewThumbnailView.BorderStyle = BorderStyle.Fixed3D;
                _previewOutlineView.BorderStyle = BorderStyle.Fixed3D;

                this.SetNavPanelVisible(_navPanelVisible);

                // The tab pages are rebuilt in order thumbnails then outline, because SSRS layout
                // may have left only one of them.
                _navigationPane.TabPages.Clear();
                _navigationPane.TabPages.Add(_thumbnailViewTabPage);
                _navigationPane.TabPages.Add(_outlineViewTabPage);
            }
        }

        /// <summary>
        /// In SSRS layout the navigation pane shows a single tab: outline in RPL mode, otherwise
        /// thumbnails. Nothing is done when visibility does not change.
        /// </summary>
        private void UpdateSsrsNavigationPanel(bool visible)
        {
            if (_navigationPane != null && _navigationPane.Visible != visible)
            {
                _navigationPane.TabPages.Clear();
                _navigationPane.Visible = visible;
                if (_navigationSplitter != null)
                {
                    _navigationSplitter.Visible = visible;
                    if (visible)
                    {
                        _navigationSplitter.BringToFront();
                    }
                }
                if (visible)
                {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (this.PreviewPane.RplMode)
                    {
                        _navigationPane.TabPages.Add(_outlineViewTabPage);
                    }
                    else
#endif
                    {
                        _navigationPane.TabPages.Add(_thumbnailViewTabPage);
                    }
                }

                StateUpdate();
            }
        }

#if FENLEVEL_SSRS // an SSRS report (RPL pane)
        internal void SsrsOpened()
        {
            if (!this.PreviewPane.IsDesignMode)
            {
                this.UpdateSsrsNavigationPanel(this.PreviewPane.SsrsThumbnailShown && this.NavigationPanelVisible);
            }
        }

        internal void RplGenerateCompleted()
        {
            if (!this.PreviewPane.IsDesignMode)
            {
                // The outline tab is shown only when the generated outline has entries.
                this.UpdateSsrsNavigationPanel(!_previewOutlineView.EmptyOutline && this.PreviewPane.SsrsOutlineShown && this.NavigationPanelVisible);
            }
        }
#endif

        internal void SsrsClosed()
        {
            if (!this.PreviewPane.IsDesignMode)
            {
                this.HideSearch();
                this.UpdateSsrsNavigationPanel(false);
            }
        }

        private void UpdateSearchToolStripVisibility()
        {
            foreach (ToolStrip ts in _toolstrips)
            {
                // Only the first strip tagged as the search strip is shown or hidden.
                if ((ts.Tag as string) == c_PreviewSearchToolStripTag)
                {
                    ts.Visible = _searchToolBarVisible;
                    return;
                }
            }
        }

        internal void UpdateToolStripVisibilities()
        {
            List<ToolStrip> visibleStrips = new List<ToolStrip>();
            foreach (ToolStrip ts in _toolstrips)
            {
                // Status strips and the search strip are left out; their visibility is managed
                // elsewhere.
                if (ts is StatusStrip || (ts.Tag as string) == c_PreviewSearchToolStripTag)
                {
                    continue;
                }
                bool shouldBeVisible = false;
                foreach (ToolStripItem item in ts.Items)
                {
                    if (item is ToolStripSeparator)
                    {
                        continue;
                    }
                    FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
                    // A strip stays visible if it holds any untagged item or at least one allowed
                    // action. A strip with only separators is hidden.
                    if (action == FenleVelActionEnum.None ||
                        (FenleVelAction.ActionFlags(action) & _availablePreviewActions) != 0)
                    {
                        shouldBeVisible = true;
                        break;
                    }
                }
                // Every strip is hidden first and then shown again at the same origin so the
                // container lays them out in order afresh.
                ts.Visible = false; // needed to rearrange properly if only one visible
                if (shouldBeVisible)
                {
                    visibleStrips.Add(ts);
                }
            }
            for (int i = 0; i < visibleStrips.Count; i++)
            {
                ToolStrip ts = visibleStrips[i];
                ts.Location = new Point(3, 0);
                ts.Visible = true;
            }
        }

        /// <summary>
        /// Raises the pane's user-action event; returns true when the handler sets Cancel, and the
        /// built-in action is then skipped.
        /// </summary>
        private bool UserHandled(FenleVelActionEnum action)
        {
            if (this.PreviewPane == null)
            {
                return false;
            }

            UserActionEventArgs e = new UserActionEventArgs(action);
            this.PreviewPane.OnUserAction(e);
            return e.Cancel;
        }
        #endregion

        #region data management

        #region PreviewPane events
        private void _previewPane_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The pane is read into a local before the IsDisposed check because it may be disposed
            // while this runs.
            FenleVelPane pane = this.PreviewPane; // do not lock (load before Dispose!)
            if (pane.IsDisposed)
                return; // indended application termination
            switch (e.PropertyName)
            {
                case "Document":
                case "PageCountChanged":
                case "RplGenerateCompleted":
                case "RplMode":
                    this.StateUpdate();
                    break;

                case "SsrsPaginated":
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (_ssrsLayout)
                    {
                        if (!pane.IsDesignMode)
                        {
                            this.HideSearch();
                        }
                        // This reads _navigationPane without a null check, so it relies on a
                        // navigation pane having been found.
                        if (this.NavigationPanelVisible)
                        {
                            _navigationPane.TabPages.Clear();
                            if (pane.RplMode)
                            {
                                _navigationPane.TabPages.Add(_outlineViewTabPage);
                            }
                            else
                            {
                                _navigationPane.TabPages.Add(_thumbnailViewTabPage);
                            }
                        }
                        this.StateUpdate();
                    }
#endif
                    break;

                case "Busy":
                    if (this.PreviewProgressBar != null)
                    {
                        if (pane.Busy)
                        {
                            // The bar is reset to Minimum when work starts and filled to Maximum
                            // when it ends. It stays visible in design mode so it can be seen in
                            // the designer.
                            this.PreviewProgressBar.Value = this.PreviewProgressBar.Minimum;
                            this.PreviewProgressBar.Visible = true;
                            pane.UseWaitCursor = true;
                        }
                        else
                        {
                            this.PreviewProgressBar.Value = this.PreviewProgressBar.Maximum;
                            if (!pane.IsDesignMode)
                            {
                                this.PreviewProgressBar.Visible = false;
                            }
                            pane.UseWaitCursor = false;
                        }
                    }
                    this.StateUpdate();
                    if (pane.Visible && !pane.IsDesignMode && pane.DoEvents)
                    {
                        // Application.DoEvents lets the UI repaint while the pane is busy; it
                        // re-enters the message loop, so other handlers can run here.
                        Application.DoEvents();
                    }
                    break;

                case "ZoomSteps":
                    this._updateZoomSteps();
                    this.StateUpdate();
                    break;

                case "StatusText":
                    if (this.PreviewStatusText != null)
                    {
                        this.PreviewStatusText.Text = pane.StatusText;
                    }
                    this.StateUpdate();
                    break;

                case "Continuous":
                case "PageLayout":
                case "StartPageIdx":
                case "ZoomFactor":
                case "MinZoomFactor":
                case "MaxZoomFactor":
                case "MouseMode":
                case "CurrentVisitedDocument":
                case "CurrentHistoryEntry":
                case "PreviewScrollPosition":
                    this.StateUpdate();
                    break;
            }
        }

        private void _longOperationHandler(object sender, C1.FenleVel.LongOperationEventArgs e)
        {
            FenleVelPane pane = this.PreviewPane; // do not lock (load before Dispose!)
            if (pane != null && !pane.IsDisposed)
            {
                if (this.PreviewProgressBar != null)
                {
                    // Complete is a fraction; e.g. 0.456 becomes 46. The bar is assumed to run 0
                    // to 100.
                    this.PreviewProgressBar.Value = (int)Math.Round(e.Complete * 100);
                }

                if (pane.Visible && !pane.IsDesignMode && pane.DoEvents)
                {
                    Application.DoEvents();
                }
            }
        }
        #endregion

        #region FenleVelTextSearchPanel events
        private void _previewTextSearchPanel_DesiredVisibleChanged(object sender, EventArgs e)
        {
            // In design mode the panel is handled only when the pane is inside a
            // C1PrintPreviewControl.
            if (this.PreviewPane == null || (this.PreviewPane.IsDesignMode && this.PreviewPane.PrintPreviewControl == null))
            {
                return;
            }

            FenleVelTextSearchPanel panel = sender as FenleVelTextSearchPanel;
            if (panel == null)
            {
                return;
            }

            // When the panel is the only control in one SplitContainer panel, that half is
            // collapsed instead of hiding the panel, so the split does not leave an empty area.
            if (panel.Parent is SplitterPanel && panel.Parent.Controls.Count == 1)
            {
                SplitContainer splitContainer = panel.Parent.Parent as SplitContainer;
                if (splitContainer != null)
                {
                    if (panel.Parent == splitContainer.Panel2)
                    {
                        splitContainer.Panel2Collapsed = !panel.DesiredVisible;
                    }
                    else
                    {
                        splitContainer.Panel1Collapsed = !panel.DesiredVisible;
                    }
                }
            }
            else
            {
                panel.Visible = panel.DesiredVisible;
                if (panel.Parent != null)
                {
                    foreach (Control ctrl in panel.Parent.Controls)
                    {
                        // The first Splitter with the same Dock as the panel is shown or hidden
                        // with it.
                        if (ctrl is Splitter && ctrl.Dock == panel.Dock)
                        {
                            ctrl.Visible = panel.DesiredVisible;
                            break;
                        }
                    }
                }
            }
            this.StateUpdate();
        }

        private void _previewTextSearchPanel_VisibleChanged(object sender, EventArgs e)
        {
            // We can't use this event to set DesiredVisible = Visible because VB6 import uses .Hide()/.Show() for magic!
            this.StateUpdate();
        }
        #endregion

        #region ToolStrip management
        private FenleVelPane _previewPane = null;

        // search
        private ToolStripTextBox _searchTextBox;
        private bool _searchToolBarVisible = false;
        private bool _ssrsLayout = false;

        // keep references to these important sub-area controls
        private FenleVelThumbnailView _previewThumbnailView;
        private TabPage _thumbnailViewTabPage;

        private FenleVelOutlineView _previewOutlineView;
        private TabPage _outlineViewTabPage;

        private TabControl _navigationPane;
        private Splitter _navigationSplitter;

        private ToolStripProgressBar _previewProgress;
        private ToolStripStatusLabel _statusText;
        private FenleVelTextSearchPanel _previewTextSearchPanel;

        private static readonly string _zoomPercentItemFmt = Strings.ToolsIntegrator.ZoomPercentItemFmt;
        private static readonly string _zoomPercentTextFmt = Strings.ToolsIntegrator.ZoomPercentTextFmt;

        private void dropdownButton_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripDropDownButton dropdownButton = sender as ToolStripDropDownButton;
            FenleVelActionEnum action = FenleVelAction.ActionFromTag(dropdownButton.Tag as string);
            FenleVelPane pane = this.PreviewPane;

            // The transient entry is the current zoom put in between two preset steps; it is
            // rebuilt on every opening so at most one exists.
            if (action == FenleVelActionEnum.ZoomFactor)
            {
                // remove any previous transient entry
                int idxprev = dropdownButton.DropDownItems.IndexOf(_transientZoomItem);
                if (idxprev >= 0)
                {
                    dropdownButton.DropDownItems.RemoveAt(idxprev);
                }
                _transientZoomItem = null;
                // update tagged entries
                string curZoomText = this._formattedZoomFactor();
                double curZoomValue = this._parseZoomFactor(curZoomText);
                bool defined = false;
                for (int i = 0; i < dropdownButton.DropDownItems.Count; i++)
                {
                    ToolStripMenuItem item = dropdownButton.DropDownItems[i] as ToolStripMenuItem;
                    if (item != null)
                    {
                        item.Checked = false;
                        item.Visible = true;
                        if (pane != null)
                        {
                            // Every ToolStripMenuItem here must carry a ZoomModeEnum Tag; the
                            // separator is skipped because it is not a menu item.
                            ZoomModeEnum itemMode = (ZoomModeEnum)item.Tag;
                            switch (itemMode)
                            {
                                case ZoomModeEnum.Custom:
                                    // Make sure there is an item for the current value.
                                    if (!defined)
                                    {
                                        if (item.Text == curZoomText)
                                        {
                                            item.Checked = true;
                                            defined = true;
                                        }
                                        else
                                        {
                                            double value = this._parseZoomFactor(item.Text);
                                            string itemText = (i + 1 < dropdownButton.DropDownItems.Count) ? dropdownButton.DropDownItems[i + 1].Text : string.Empty;
                                            double nextValue = this._parseZoomFactor(itemText);
                                            // The current value is put in after an item when it
                                            // lies strictly between that item and the next; e.g.
                                            // 120% between 150% and 100% gets its own checked
                                            // entry.
                                            if (_inIntervalExclusive(curZoomValue, value, nextValue))
                                            {
                                                if (curZoomText != itemText)
                                                {
                                                    _transientZoomItem = new ToolStripMenuItem();
                                                    _transientZoomItem.Text = curZoomText;
                                                    _transientZoomItem.Checked = true;
                                                    _transientZoomItem.Tag = ZoomModeEnum.Custom;
                                                    dropdownButton.DropDownItems.Insert(++i, _transientZoomItem);
                                                    defined = true;
                                                }
                                            }
                                        }
                                    }
                                    break;

                                case ZoomModeEnum.ActualSize:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                    if (pane.RplMode)
                                    {
                                        item.Visible = false;
                                    }
                                    else
#endif
                                    {
                                        item.Checked = pane.ZoomMode == ZoomModeEnum.ActualSize;
                                    }
                                    break;

                                case ZoomModeEnum.PageWidth:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                    if (_ssrsLayout)
                                    {
                                        item.Checked = (pane.RplMode == false && pane.SsrsOpened && pane.ZoomMode == ZoomModeEnum.PageWidth) ||
                                            (pane.RplGenerated && pane.RplToPageWidth);
                                    }
                                    else
#endif
                                    {
                                        item.Checked = pane.ZoomMode == ZoomModeEnum.PageWidth;
                                    }
                                    break;

                                case ZoomModeEnum.TextWidth:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                    if (pane.RplMode)
                                    {
                                        item.Visible = false;
                                    }
                                    else
#endif
                                    {
                                        item.Checked = pane.ZoomMode == ZoomModeEnum.TextWidth;
                                    }
                                    break;

                                case ZoomModeEnum.WholePage:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                                    if (_ssrsLayout)
                                    {
                                        item.Checked = (pane.RplMode == false && pane.SsrsOpened && pane.ZoomMode == ZoomModeEnum.WholePage) ||
                                            (pane.RplGenerated && pane.RplToWholePage);
                                    }
                                    else
#endif
                                    {
                                        item.Checked = pane.ZoomMode == ZoomModeEnum.WholePage;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        private void dropdownButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripDropDownButton dropdownButton = sender as ToolStripDropDownButton;
            FenleVelPane pane = this.PreviewPane;
            if (pane == null)
            {
                return;
            }
            FenleVelActionEnum action = FenleVelAction.ActionFromTag(dropdownButton.Tag as string);
            if (action == FenleVelActionEnum.ZoomFactor)
            {
                // The Cancel check comes before reading the clicked entry, so a cancelled action
                // changes nothing.
                if (UserHandled(action))
                {
                    return;
                }
                ToolStripMenuItem item = e.ClickedItem as ToolStripMenuItem;
                if (item != null)
                {
                    ZoomModeEnum mode = (ZoomModeEnum)item.Tag;
                    if (mode == ZoomModeEnum.Custom)
                    {
                        _setZoom(e.ClickedItem.Text);
                    }
                    else
                    {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                        if (pane.RplMode)
                        {
                            if (pane.RplGenerated)
                            {
                                if (mode == ZoomModeEnum.PageWidth)
                                {
                                    pane.RplZoomToPageWidth();
                                }
                                else if (mode == ZoomModeEnum.WholePage)
                                {
                                    pane.RplZoomToWholePage();
                                }
                                this.StateUpdate();
                            }
                        }
                        else
#endif
                        {
                            this.PreviewPane.ZoomMode = mode;
                        }
                    }
                }
            }
        }

        private bool _inTextBoxKeyPress = false;

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.PreviewPane == null)
            {
                return;
            }
            ToolStripTextBox textBox = sender as ToolStripTextBox;
            // KeyChar 6 is Ctrl+F; in the search box it closes the search toolbar.
            if (e.KeyChar == 6) // CTRL-F will toggle the search box now
            {
                if (FenleVelAction.ActionFromTag(textBox.Tag as string) == FenleVelActionEnum.SearchText)
                {
                    HideSearchToolbar();
                    this.PreviewPane.Focus();
                    e.Handled = true;
                }
            }
            else if (e.KeyChar == '\r')
            {
                FenleVelActionEnum action = FenleVelAction.ActionFromTag(textBox.Tag as string);
                if (action == FenleVelActionEnum.GoPageNumber)
                {
                    if (UserHandled(action))
                    {
                        return;
                    }

                    // The flag makes LostFocus skip its own apply while focus moves to the pane;
                    // otherwise the value would be applied twice.
                    _inTextBoxKeyPress = true;
                    try
                    {
                        _navigationGoToPageNo(textBox);
                        this.PreviewPane.Focus();
                    }
                    finally
                    {
                        _inTextBoxKeyPress = false;
                    }
                    e.Handled = true;
                }
                else if (action == FenleVelActionEnum.ZoomFactor)
                {
                    if (UserHandled(action))
                    {
                        return;
                    }

                    _inTextBoxKeyPress = true;
                    try
                    {
                        _setZoom(textBox.Text);
                        this.PreviewPane.Focus();
                    }
                    finally
                    {
                        _inTextBoxKeyPress = false;
                    }
                    e.Handled = true;
                }
                else if (action == FenleVelActionEnum.SearchText)
                {
                    if (UserHandled(action))
                    {
                        return;
                    }

                    if (!string.IsNullOrEmpty(_searchText))
                    {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                        if (_ssrsLayout)
                        {
                            this.PreviewPane.RplSearchText(_searchText, _matchWholeWord, _matchCase, false);
                        }
                        else
#endif
                        {
                            SearchNonRpl(true);
                        }
                        this.PreviewPane.Focus();
                    }
                    e.Handled = true;
                }
            }
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            ToolStripTextBox textBox = sender as ToolStripTextBox;
            // Text changes count only while the search toolbar is shown; e.g. clearing the box
            // while it is hidden does not start a search reset.
            if (FenleVelAction.ActionFromTag(textBox.Tag as string) == FenleVelActionEnum.SearchText && _searchToolBarVisible)
            {
                // Any edit discards earlier results so the next search uses the new text.
                _searchText = textBox.Text;
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                if (_ssrsLayout)
                {
                    this.PreviewPane.ResetRplSearch(true);
                }
                else
#endif
                {
                    ResetNonRplSearch();
                }
                StateUpdate();
            }
        }

        private void textBox_LostFocus(object sender, EventArgs e)
        {
            ToolStripTextBox textBox = sender as ToolStripTextBox;
            FenleVelActionEnum action = FenleVelAction.ActionFromTag(textBox.Tag as string);
            if (action == FenleVelActionEnum.GoPageNumber)
            {
                if (UserHandled(action))
                {
                    return;
                }

                if (!_inTextBoxKeyPress)
                {
                    this._navigationGoToPageNo(textBox);
                }
            }
            else if (action == FenleVelActionEnum.ZoomFactor)
            {
                if (UserHandled(action))
                {
                    return;
                }

                if (!_inTextBoxKeyPress)
                {
                    this._setZoom(textBox.Text);
                }
            }
        }

        private void toolstrip_ItemAdded(object sender, ToolStripItemEventArgs e)
        {
            this._addItem(e.Item);
        }

        private void toolstrip_ItemRemoved(object sender, ToolStripItemEventArgs e)
        {
            this._removeItem(e.Item);
        }

        private void item_Click(object sender, EventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            FenleVelPane pane = this.PreviewPane;
            if (pane == null)
            {
                return;
            }

            FenleVelActionEnum action = FenleVelAction.ActionFromTag(item.Tag as string);
            switch (action)
            {
                case FenleVelActionEnum.FileOpen:
                    // For a split button the Click event is ignored here; ButtonClick opens the
                    // file instead.
                    if (item is ToolStripSplitButton)
                    {
                        break;
                    }
                    if (UserHandled(action))
                    {
                        return;
                    }
                    pane.FileOpen();
                    break;

                case FenleVelActionEnum.FileSave:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    pane.FileSave();
                    break;

                case FenleVelActionEnum.Parameters:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (_ssrsLayout)
                    {
                        pane.EditSsrsParameters(true, true);
                    }
#endif
                    break;

                case FenleVelActionEnum.PrintLayout:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (_ssrsLayout)
                    {
                        this.HideSearch();
                        pane.ToggleRplMode();

                        if (this.NavigationPanelVisible)
                        {
                            _navigationPane.TabPages.Clear();
                            if (pane.RplMode)
                            {
                                _navigationPane.TabPages.Add(_outlineViewTabPage);
                            }
                            else
                            {
                                _navigationPane.TabPages.Add(_thumbnailViewTabPage);
                            }
                        }

                        if (pane.SsrsOpened)
                        {
                            pane.Focus();
                        }
                        else
                        {
                            this.StateUpdate();
                        }
                    }
#endif
                    break;

                case FenleVelActionEnum.PageSetup:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    pane.PageSetup();
                    break;

                case FenleVelActionEnum.Print:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    this.Print();
                    break;

                case FenleVelActionEnum.Reflow:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (_ssrsLayout)
                    {
                        pane.RefreshSsrs();
                    }
#endif
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    else if (pane.Reflowable)
#else
                    if (pane.Reflowable)
#endif
                    {
                        pane.Reflow();
                    }
                    break;

                case FenleVelActionEnum.Stop:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (_ssrsLayout && pane.Busy && pane.SsrsOpened)
                    {
                        pane.StopLoadingSsrs();
                    }
#endif
                    break;

                case FenleVelActionEnum.PageSingle:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    using (new FenleVelPane.LayoutSection(this.PreviewPane, HistorySavedActionsEnum.PageLayout))
                    {
                        pane.Continuous = false;
                        pane.PageLayout = PageLayoutEnum.Normal;
                    }
                    break;

                case FenleVelActionEnum.PageContinuous:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    using (new FenleVelPane.LayoutSection(this.PreviewPane, HistorySavedActionsEnum.PageLayout))
                    {
                        pane.Continuous = true;
                        pane.PageLayout = PageLayoutEnum.Normal;
                    }
                    break;

                case FenleVelActionEnum.PageFacing:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    using (new FenleVelPane.LayoutSection(this.PreviewPane, HistorySavedActionsEnum.PageLayout))
                    {
                        pane.Continuous = false;
                        pane.PageLayout = PageLayoutEnum.Facing;
                    }
                    break;

                case FenleVelActionEnum.PageFacingContinuous:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    using (new FenleVelPane.LayoutSection(this.PreviewPane, HistorySavedActionsEnum.PageLayout))
                    {
                        pane.Continuous = true;
                        pane.PageLayout = PageLayoutEnum.Facing;
                    }
                    break;

                case FenleVelActionEnum.NavigationPane:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.SsrsOpened)
                    {
                        // The new state is the opposite of what the navigation pane shows now;
                        // with no navigation pane the result is visible.
                        _navPanelVisible = (_navigationPane == null || !_navigationPane.Visible);
                        UpdateSsrsNavigationPanel(this.NavigationPanelVisible);
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                        if (pane.RplMode)
                        {
                            pane.SsrsOutlineShown = this.NavigationPanelVisible;
                        }
                        else
#endif
                        {
                            pane.SsrsThumbnailShown = this.NavigationPanelVisible;
                        }
                    }
#endif
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    else if (!_ssrsLayout)
#else
                    if (!_ssrsLayout)
#endif
                    {
                        this.NavigationPanelVisible = !this.NavigationPanelVisible;
                    }
                    break;

                case FenleVelActionEnum.GoFirst:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    pane.StartPageIdx = 0;
                    break;

                case FenleVelActionEnum.GoPrev:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    pane.StartPageIdx--;
                    break;

                case FenleVelActionEnum.GoNext:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    pane.StartPageIdx++;
                    break;

                case FenleVelActionEnum.GoLast:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    // Int32.MaxValue is assigned for the last page; this relies on the pane
                    // clamping it to the final page.
                    pane.StartPageIdx = Int32.MaxValue;
                    break;

                case FenleVelActionEnum.ZoomIn:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        pane.RplZoomInOut(true);
                    }
                    else
#endif
                    {
                        pane.DoZoomIn();
                    }
                    break;

                case FenleVelActionEnum.ZoomOut:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        pane.RplZoomInOut(false);
                    }
                    else
#endif
                    {
                        pane.DoZoomOut();
                    }
                    break;

                case FenleVelActionEnum.HandTool:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    if (pane.MouseMode == MouseModeEnum.Hand)
                    {
                        pane.MouseMode = MouseModeEnum.None;
                    }
                    else
                    {
                        pane.MouseMode = MouseModeEnum.Hand;
                    }
                    break;

                case FenleVelActionEnum.SelectTextTool:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (!_ssrsLayout || pane.RplGenerated)
#else
                    if (!_ssrsLayout)
#endif
                    {
                        pane.MouseMode = MouseModeEnum.Select;
                    }
                    break;

                case FenleVelActionEnum.Find:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    if (TextSearchUIStyle == TextSearchUIStyle.ToolBar)
                    {
                        if (_searchToolBarVisible)
                        {
                            HideSearchToolbar();
                        }
                        else
                        {
                            ShowSearchToolbar();
                        }
                    }
                    else if (PreviewTextSearchPanel != null)
                    {
                        PreviewTextSearchPanel.DesiredVisible = !PreviewTextSearchPanel.DesiredVisible;
                    }
                    break;

                case FenleVelActionEnum.CloseSearch:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    if (_searchToolBarVisible)
                    {
                        HideSearchToolbar();
                    }
                    else if ((PreviewTextSearchPanel != null) && PreviewTextSearchPanel.DesiredVisible)
                    {
                        PreviewTextSearchPanel.DesiredVisible = false;
                    }
                    break;

                case FenleVelActionEnum.MatchCase:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    _matchCase = !_matchCase;
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (_ssrsLayout)
                    {
                        pane.ResetRplSearch(true);
                    }
                    else
#endif
                    {
                        ResetNonRplSearch();
                    }
                    StateUpdate();
                    break;

                case FenleVelActionEnum.MatchWholeWord:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    _matchWholeWord = !_matchWholeWord;
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (_ssrsLayout)
                    {
                        pane.ResetRplSearch(true);
                    }
                    else
#endif
                    {
                        ResetNonRplSearch();
                    }
                    StateUpdate();
                    break;

                case FenleVelActionEnum.SearchNext:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    if (!String.IsNullOrEmpty(_searchText))
                    {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                        if (_ssrsLayout)
                        {
                            if (!pane.RplSearchStarted)
                            {
                                pane.RplSearchText(_searchText, _matchWholeWord, _matchCase, false);
                            }
                            else
                            {
                                pane.RplSearchNext();
                            }
                        }
                        else
#endif
                        {
                            this.SearchNextNonRpl();
                        }
                        pane.Focus();
                    }
                    break;

                case FenleVelActionEnum.SearchPrevious:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    if (!String.IsNullOrEmpty(_searchText))
                    {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                        if (_ssrsLayout)
                        {
                            if (!pane.RplSearchStarted)
                            {
                                pane.RplSearchText(_searchText, _matchWholeWord, _matchCase, true);
                            }
                            else
                            {
                                pane.RplSearchPrevious();
                            }
                        }
                        else
#endif
                        {
                            this.SearchPreviousNonRpl();
                        }
                        pane.Focus();
                    }
                    break;
            }
        }

        private void splitButton_DropDownOpening(object sender, EventArgs e)
        {
            ToolStripSplitButton splitButton = sender as ToolStripSplitButton;

            FenleVelActionEnum action = FenleVelAction.ActionFromTag(splitButton.Tag as string);
            if (action == FenleVelActionEnum.FileOpen || action == FenleVelActionEnum.HistoryPrev || action == FenleVelActionEnum.HistoryNext)
            {
                // These menus are built fresh on each opening from the pane's current documents or
                // history; they are cleared even when there is no pane.
                splitButton.DropDownItems.Clear();
            }
            FenleVelPane pane = this.PreviewPane;
            if (pane == null)
            {
                return;
            }

            switch (action)
            {
                case FenleVelActionEnum.FileOpen:
                    {
                        int backItems = pane.VisitedDocuments.Count - 1;
                        // Lists up to 10 documents, newest first.
                        for (int i = 0; backItems >= 0 && i < 10; backItems--, i++)
                        {
                            VisitedDocument backItem = pane.VisitedDocuments[backItems];
                            ToolStripMenuItem newItem = new ToolStripMenuItem(backItem.GetFullDocumentCaption());
                            newItem.Checked = backItem == pane.CurrentVisitedDocument;
                            newItem.Tag = backItem;
                            splitButton.DropDownItems.Add(newItem);
                        }
                    }
                    break;

                case FenleVelActionEnum.HistoryPrev:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    // Lists up to 10 earlier history entries, nearest first.
                    int prevHistoryItems = pane.CurrentHistoryEntryIndex - 1;
                    for (int i = 0; prevHistoryItems >= 0 && i < 10; prevHistoryItems--, i++)
                    {
                        ViewHistoryItem prevHistoryItem = pane.ViewHistory[prevHistoryItems];
                        ToolStripMenuItem newItem = new ToolStripMenuItem(prevHistoryItem.Caption);
                        newItem.Tag = prevHistoryItem;
                        splitButton.DropDownItems.Add(newItem);
                    }
                    break;

                case FenleVelActionEnum.HistoryNext:
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    int nextHistoryItems = pane.CurrentHistoryEntryIndex + 1;
                    for (int i = 0; nextHistoryItems < this._previewPane.ViewHistory.Count && i < 10; nextHistoryItems++, i++)
                    {
                        ViewHistoryItem nextHistoryItem = pane.ViewHistory[nextHistoryItems];
                        ToolStripMenuItem newItem = new ToolStripMenuItem(nextHistoryItem.Caption);
                        newItem.Tag = nextHistoryItem;
                        splitButton.DropDownItems.Add(newItem);
                    }
                    break;

                case FenleVelActionEnum.ZoomInTool:
                case FenleVelActionEnum.ZoomOutTool:
                    MouseModeEnum mode = this.PreviewPane.MouseMode;
                    bool handState = (mode == MouseModeEnum.Zoom || mode == MouseModeEnum.ZoomOut);
                    foreach (ToolStripMenuItem newItem in splitButton.DropDown.Items)
                    {
                        // The entry matching the button's current tag is checked only while a zoom
                        // mouse mode is active.
                        newItem.Checked = handState && (newItem.Tag == splitButton.Tag);
                    }
                    break;
            }
        }

        private void splitButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            FenleVelPane pane = this.PreviewPane;
            if (pane == null)
            {
                return;
            }
            if (pane.Busy)
            {
                return; // do not fire any actions now
            }

            ToolStripSplitButton splitButton = sender as ToolStripSplitButton;
            FenleVelActionEnum action = FenleVelAction.ActionFromTag(splitButton.Tag as string);
            switch (action)
            {
                default:
                    return;

                case FenleVelActionEnum.FileOpen:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    splitButton.HideDropDown();
                    VisitedDocument doc = e.ClickedItem.Tag as VisitedDocument;
                    if (doc != null)
                    {
                        pane.CurrentVisitedDocument = doc;
                    }
                    break;

                case FenleVelActionEnum.HistoryPrev:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    splitButton.HideDropDown();
                    ViewHistoryItem prevHistoryItem = e.ClickedItem.Tag as ViewHistoryItem;
                    if (prevHistoryItem != null)
                    {
                        pane.CurrentHistoryEntry = prevHistoryItem;
                    }
                    break;

                case FenleVelActionEnum.HistoryNext:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        break;
                    }
#endif
                    splitButton.HideDropDown();
                    ViewHistoryItem nextHistoryItem = e.ClickedItem.Tag as ViewHistoryItem;
                    if (nextHistoryItem != null)
                    {
                        pane.CurrentHistoryEntry = nextHistoryItem;
                    }
                    break;

                case FenleVelActionEnum.ZoomInTool:
                case FenleVelActionEnum.ZoomOutTool:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    // actions are setup not to show visible changes
                    splitButton.Owner.SuspendLayout();

                    // The split button takes on the chosen entry's tag, image and tooltip, so its
                    // main part repeats that action afterwards.
                    splitButton.Tag = e.ClickedItem.Tag;
                    splitButton.Image = e.ClickedItem.Image;
                    splitButton.ToolTipText = e.ClickedItem.ToolTipText;

                    this.splitButton_ButtonClick(splitButton, EventArgs.Empty);

                    splitButton.Owner.ResumeLayout(true);
                    break;
            }
        }

        private void splitButton_ButtonClick(object sender, EventArgs e)
        {
            FenleVelPane pane = this.PreviewPane;
            if (pane == null)
            {
                return;
            }

            ToolStripSplitButton splitButton = sender as ToolStripSplitButton;
            FenleVelActionEnum action = FenleVelAction.ActionFromTag(splitButton.Tag as string);
            switch (action)
            {
                case FenleVelActionEnum.FileOpen:
                    if (UserHandled(action))
                    {
                        return;
                    }
                    pane.FileOpen();
                    break;

                case FenleVelActionEnum.ZoomInTool:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (!_ssrsLayout || pane.SsrsOpened)
#else
                    if (!_ssrsLayout)
#endif
                    {
                        pane.MouseMode = MouseModeEnum.Zoom;
                    }
                    break;

                case FenleVelActionEnum.ZoomOutTool:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (!_ssrsLayout || pane.SsrsOpened)
#else
                    if (!_ssrsLayout)
#endif
                    {
                        pane.MouseMode = MouseModeEnum.ZoomOut;
                    }
                    break;

                case FenleVelActionEnum.HistoryPrev:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        pane.RplNavigateBackward();
                    }
                    else
#endif
                    {
                        pane.HistoryBack();
                    }
                    break;

                case FenleVelActionEnum.HistoryNext:
                    if (UserHandled(action))
                    {
                        return;
                    }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplMode)
                    {
                        pane.RplNavigateForward();
                    }
                    else
#endif
                    {
                        pane.HistoryForward();
                    }
                    break;
            }
        }

        private void _updateZoomSteps()
        {
            foreach (ToolStripItem item in _items)
            {
                if ((item is ToolStripDropDownButton) && FenleVelAction.ActionFromTag(item.Tag as string) == FenleVelActionEnum.ZoomFactor)
                {
                    _zoomStripFillZoomDropDown(item as ToolStripDropDownButton);
                }
            }
        }

        // requires preview pane present
        private void _zoomStripFillZoomDropDown(ToolStripDropDownButton dropZoomFactor)
        {
            dropZoomFactor.DropDownItems.Clear();
            if (this.PreviewPane == null)
            {
                return;
            }

            ToolStripMenuItem item;
            const ZoomModeEnum intModeCustom = ZoomModeEnum.Custom;
            // Steps are added largest first by walking the array backwards; the menu order assumes
            // ZoomSteps is in ascending order.
            for (int i = this.PreviewPane.ZoomSteps.Length - 1; i >= 0; i--)
            {
                item = new ToolStripMenuItem();
                item.Tag = intModeCustom;
                item.Text = String.Format(_zoomPercentItemFmt, this.PreviewPane.ZoomSteps[i]);
                dropZoomFactor.DropDownItems.Add(item);
            }
            dropZoomFactor.DropDownItems.Add(new ToolStripSeparator());
            item = new ToolStripMenuItem();
            item.Tag = ZoomModeEnum.ActualSize;
            item.Text = Strings.ToolsIntegrator.ZoomItemActualSize;
            dropZoomFactor.DropDownItems.Add(item);
            item = new ToolStripMenuItem();
            item.Tag = ZoomModeEnum.PageWidth;
            item.Text = Strings.ToolsIntegrator.ZoomItemPageWidth;
            dropZoomFactor.DropDownItems.Add(item);
            item = new ToolStripMenuItem();
            item.Tag = ZoomModeEnum.TextWidth;
            item.Text = Strings.ToolsIntegrator.ZoomItemTextWidth;
            dropZoomFactor.DropDownItems.Add(item);
            item = new ToolStripMenuItem();
            item.Tag = ZoomModeEnum.WholePage;
            item.Text = Strings.ToolsIntegrator.ZoomItemWholePage;
            dropZoomFactor.DropDownItems.Add(item);
        }

        /// <summary>
        /// Removes everything from the first '%' on and divides by 100; e.g. "150%" gives 1.5. Bad
        /// or null text gives 0. Parsing uses the current culture's decimal point and allows no
        /// sign or thousands separator.
        /// </summary>
        private double _parseZoomFactor(string text)
        {
            try
            {              
                int signPos = text.IndexOf('%');
                if (signPos >= 0)
                {
                    text = text.Substring(0, signPos);
                }
                return double.Parse(text, _zoomParsingStyle) / 100;
            }
            catch
            {
                return 0;
            }
        }

        private void _setZoom(string text)
        {
            if (this.PreviewPane == null)
            {
                return;
            }
            // Text equal to the current formatted zoom is ignored, so leaving focus without an
            // edit does not set the same zoom again.
            if( text == this._formattedZoomFactor() )
            {
                return;
            }
            // A value of 0 from bad text is still assigned; the pane decides how to handle it.
            this.PreviewPane.ZoomFactor = this._parseZoomFactor(text);
        }

        private string _formattedZoomFactor()
        {
            if (this.PreviewPane != null)
            {
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                if (this.PreviewPane.RplMode)
                {
                    return String.Format(_zoomPercentTextFmt, this.PreviewPane.RplZoomFactor);
                }
#endif
                return string.Format(_zoomPercentTextFmt, this.PreviewPane.ZoomFactor);
            }
            return string.Empty;
        }

        private ToolStripMenuItem _transientZoomItem = null;

        private NumberStyles _zoomParsingStyle = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowDecimalPoint;

        private static bool _inIntervalExclusive(double value, double val1, double val2)
        {
            double minVal = Math.Min(val1, val2);
            double maxVal = Math.Max(val1, val2);
            return value > minVal && value < maxVal;
        }

        private void _navigationGoToPageNo(ToolStripTextBox textBox)
        {
            FenleVelPane pane = this.PreviewPane;
            if (pane != null && textBox != null)
            {
                try
                {
                    // Shown numbers start at 1 and page indexes at 0; e.g. "5" gives index 4. Text
                    // that cannot be parsed leaves the page as it was.
                    int newval = int.Parse(textBox.Text);
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                    if (pane.RplGenerated)
                    {
                        pane.RplPageIndex = newval - 1;
                    }
                    else
#endif
                    {
                        pane.StartPageIdx = newval - 1;
                    }
                }
                catch
                {
                    // do not set value :)
                }

                // The box is always rewritten with the page actually shown, so rejected or clamped
                // input shows the real page.
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
                if (pane.RplGenerated)
                {
                    textBox.Text = (pane.RplPageIndex + 1).ToString();
                }
                else
#endif
                {
                    textBox.Text = (pane.StartPageIdx + 1).ToString();
                }
            }
        }
        #endregion
        #endregion

        #region functionality

        /// <summary>
        /// Opens a dialog for the user to open a file or document and view it in preview pane.
        /// </summary>
        /// <returns>True if succeeded.</returns>
        [Obsolete("Use FenleVelPane.FileOpen() instead.")]
        public bool FileOpen()
        {
            return this.FileOpen(string.Empty);
        }

        /// <summary>
        /// Opens specified file and view it in preview pane.
        /// </summary>
        /// <param name="filename">The name of an accessible file or document to be loaded.</param>
        /// <returns>True if succeeded.</returns>
        [Obsolete("Use FenleVelPane.FileOpen() instead.")]
        public bool FileOpen(string filename)
        {
            if (this.PreviewPane == null)
            {
                return false;
            }
            return this.PreviewPane.FileOpen(filename);
        }

        /// <summary>
        /// Opens Save dialog and saves current document.
        /// </summary>
        /// <returns>True if succeeded.</returns>
        [Obsolete("Use FenleVelPane.FileSave() instead.")]
        public bool FileSave()
        {
            if (this.PreviewPane == null)
            {
                return false;
            }
            return this.PreviewPane.FileSave();
        }

        /// <summary>
        /// Saves the current document using specified export provider and file name.
        /// </summary>
        /// <param name="fileName">The name of the destination file.</param>
        /// <param name="exportProvider">An ExportProvider object that providers information how to export.</param>
        /// <returns>True if succeeded.</returns>
        [Obsolete("Use FenleVelPane.FileSave() instead.")]
        public bool FileSave(string fileName, ExportProvider exportProvider)
        {
            if (this.PreviewPane == null)
            {
                return false;
            }
            return this.PreviewPane.FileSave(fileName, exportProvider);
        }

        /// <summary>
        /// Opens the Print dialog to print all pages of current document.
        /// </summary>
        /// <returns>True if succeeded.</returns>
        public bool Print()
        {
            return this.Print(null);
        }

        /// <summary>
        /// Opens the Print dialog to print all pages of current document.
        /// </summary>
        /// <param name="printerName">A host printer name to use or underlying C1PrintDocument's PrinterName if not specified.</param>
        /// <returns>True if succeeded.</returns>
        /// <remarks>Implicitly releases SystemPrinter resources if the parameter has changed.</remarks>
        public bool Print(string printerName)
        {
            if (PreviewPane == null || PreviewPane.Busy || PreviewPane.Document == null)
            {
                return false; // cannot print in current state (handled by button state as well)
            }
#if FENLEVEL_SSRS // an SSRS report (RPL pane)
            if (PreviewPane.RplMode)
            {
                return false; // we cannot print RPL yet :(
            }
#endif
            List<Int32> indices = new List<int>();
            if (PreviewThumbnailView != null)
            {
                foreach (int pageidx in PreviewThumbnailView.SelectedIndices)
                {
                    // Thumbnail selection is 0-based, but 1-based page numbers are passed to
                    // Print; e.g. selected 0 and 2 print pages 1 and 3. An empty list is passed
                    // when nothing is selected.
                    indices.Add(pageidx + 1);
                }
            }
            return this.PreviewPane.Print(printerName, indices.ToArray());
        }
        #endregion

    }
}
