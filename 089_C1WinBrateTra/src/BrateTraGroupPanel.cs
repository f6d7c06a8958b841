namespace C1.Win.BrateTra
{
    using C1.Framework;
    using C1.Win.C1Themes.Shared;
    using C1.Win.Localization;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Linq;
    using C1.Util.Licensing;
    using System.Reflection;
    using ScrollableControl = C1.Framework.ScrollableControl;
    using C1ThemeProxy = C1.Win.BrateTra.Theming.C1ThemeProxy;  // the theme reader (written in 086)

    #region BrateTraGroupPanel
    /// <summary>
    /// GroupPanel enables you to utilize the group by feature of BrateTra in runtime.
    /// </summary>
    [ToolboxBitmapAttribute(typeof(BrateTraGroupPanel), "GroupPanel.png")]
    [DesignerAttribute("C1.Win.BrateTra.Design.GroupPanelDesigner, C1.Win.BrateTra.GroupPanel.4.Design, Version=4.0.20222.566, Culture=neutral, PublicKeyToken=79882d576c6336da")]
    /// <include file='Doc/BrateTraGroupPanel.xml' path='doc/class[@name="BrateTra.BrateTraGroupPanel"]/*' />
    [LicenseProvider]
    [C1Description(typeof(RuntimeStrings), "BrateTraGroupPanel", "Extends BrateTra by providing the ability to create groups in grid at runtime.")]
    public class BrateTraGroupPanel : XViewHost, IC1ThemeControl
    {        

        /// <summary>
        /// Shows the about box belonging to the License Provider.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ShowAboutBox()
        {
            // useful for testing & support:
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }
        /// <summary>
        /// Null until the first constructor runs; once set, later instances skip validation and the
        /// lock.
        /// </summary>
        private static Boolean? s_licensed;
        private static object s_lock = new object();

        #region Private Members
        private GroupDragHelper _groupDragHelper;
        private GroupPanelElement _groupPanelElement;
        private GroupPanelModel _groupPanelModel;
        private GroupPanelThemeProvider _themeProvider;
        private Color _previousBackColor = Color.Empty, _previousForeColor = Color.Empty;
        private Font _previousFont = SystemFonts.DefaultFont;
        private static readonly Size _defaultSize = new Size(240, 40);
        #endregion

        #region Constructors

        public BrateTraGroupPanel()
        {
            // The check happens outside the lock, so two constructors that race here can both run
            // validation. Both then store the same value.
            if (!s_licensed.HasValue)
            {
                lock (s_lock)
                {
                    ProviderInfo.Validate(typeof(BrateTraGroupPanel), this);
                    s_licensed = true;
                }
            }
            // This must run before any property is used, because almost every property forwards to
            // _groupPanelModel, _themeProvider or _groupPanelElement, and those are created here.
            InitializeComponent();
        }

        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets whether all the groups within the <see cref="GroupPanelModel"/> are automatically expanded.
        /// </summary>
        /// <remarks>
        /// When this property is true, all the groups within the <see cref="GroupPanelModel"/> will be
        /// automatically expanded.
        /// </remarks>
        [C1Category(typeof(GroupPanelRuntimeStrings), "Behavior")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.AutoExpandAllGroups", "Gets or sets whether all the groups within the View are automatically expanded.")]
        [DefaultValue(true)]
        public bool AutoExpandAllGroups
        {
            get { return _groupPanelModel.AutoExpandAllGroups; }
            set { _groupPanelModel.AutoExpandAllGroups = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the control resizes based on its contents.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override bool AutoSize
        {
           get
           {
                return base.AutoSize;
           }

           set
           {
                base.AutoSize = value;
           }
        }

        /// <summary>
        /// Gets or sets the background color for the control.
        /// </summary>
        /// <value>
        /// A <see cref="System.Drawing.Color"/> that represents the background color of the control. 
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color BackColor
        {
            get { return Styles.Common.BackColor; }
            set { Styles.Common.BackColor = value; }
        }
        /// <summary>
        /// Determines whether the BackColor property should be persisted.
        /// </summary>
        /// <returns>
        /// true if the property value has been changed from its default; otherwise, false.
        /// </returns>
        internal bool ShouldSerializeBackColor()
        {
            // The comparison is against the default theme, not the current one, so a color that
            // only came from the current theme is still written out.
            return !(this.BackColor.Equals(((GroupPanelStyles)(_themeProvider.DefaultTheme)).Common.BackColor));
        }

        /// <summary>
        /// Resets the BackColor property to its default value.
        /// </summary>
        protected void ResetBackColor()
        {
            ((GroupPanelStyles)(_themeProvider.CurrentTheme)).Common.ResetBackColor();
        }
        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        /// <value>
        /// The foreground <see cref="System.Drawing.Color"/> of the control.
        /// </value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color ForeColor
        {
            get { return Styles.Common.ForeColor; }
            set { Styles.Common.ForeColor = value; }
        }
        /// <summary>
        /// Determines whether the ForeColor property should be persisted.
        /// </summary>
        /// <returns>
        /// true if the property value has been changed from its default; otherwise, false.
        /// </returns>
        internal bool ShouldSerializeForeColor()
        {
            return !(this.ForeColor.Equals(((GroupPanelStyles)(_themeProvider.DefaultTheme)).Common.ForeColor));
        }

        /// <summary>
        /// Resets the ForeColor property to its default value.
        /// </summary>
        protected void ResetForeColor()
        {
            ((GroupPanelStyles)(_themeProvider.CurrentTheme)).Common.ResetForeColor();
        }

        /// <summary>
        /// Gets or sets the color of the control border.
        /// </summary>
        /// <value>
        /// The <see cref="Color"/> of the control border.
        /// </value>
        [C1Category(typeof(GroupPanelRuntimeStrings), "Appearance")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.BorderColor", "Gets or sets the color of the control border.")] 
        public Color BorderColor
        {
            get{ return Styles.Common.BorderColor; }
            set
            {
                ((ScrollableControl)this.XView).BorderColor = value;
                Styles.Common.BorderColor = value;
            }
        }

        /// <summary>
        /// Determines whether the BorderColor property should be persisted.
        /// </summary>
        /// <returns>
        /// true if the property value has been changed from its default; otherwise, false.
        /// </returns>
        internal bool ShouldSerializeBorderColor()
        {
            return !(this.BorderColor.Equals(((GroupPanelStyles)(_themeProvider.DefaultTheme)).Common.BorderColor));
        }

        /// <summary>
        /// Resets the BorderColor property to its default value.
        /// </summary>
        internal void ResetBorderColor()
        {
            ((GroupPanelStyles)(_themeProvider.CurrentTheme)).Common.ResetBorderColor();
        }

        /// <summary>
        /// Gets or sets the <b>BorderStyle</b> value determining the type of border around the control.
        /// </summary>
        /// <value>
        /// A <see cref="BorderStyle"/> value that represents the style of the control's border.
        /// The default is <b>BorderStyle.FixedSingle</b>.
        /// </value>        
        [C1Category(typeof(GroupPanelRuntimeStrings), "Appearance")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.BorderStyle", "Gets or sets the BorderStyle value determining the type of border around the control.")]
        [DefaultValue(BorderStyle.FixedSingle)]
        public BorderStyle BorderStyle
        {
            get { return ((ScrollableControl)this.XView).BorderStyle; }

            set
            {
                // Assigning only on a real change keeps the view from redoing its work when the
                // value is the same.
                if (((ScrollableControl)this.XView).BorderStyle != value)
                 ((ScrollableControl)this.XView).BorderStyle = value;
            }
        }
        /// <summary>
        /// Gets or sets the background image displayed in the control.
        /// </summary>
        /// <value>
        /// The background <see cref="Image"/> of the control. The default is <b>null</b>.
        /// </value>
        [C1Category(typeof(GroupPanelRuntimeStrings), "Appearance")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.BackgroundImage", "Gets or sets the background image displayed in the control.")]
        public override Image BackgroundImage
        {
            get { 
                return Styles.Common.BackgroundImage;
            }
            set { Styles.Common.BackgroundImage = value; }
        }
        /// <summary>
        /// Gets or sets the shortcut menu associated with the GroupPanel.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                // This getter can run before InitializeComponent has created the view, so it
                // returns null in that case instead of throwing.
                return this.XView?.ContextMenuStrip;
            }
            set
            {
                // The handler is taken off the old strip before the swap. Otherwise a replaced
                // strip would keep raising ContextMenuOpening on this panel.
                if (this.XView.ContextMenuStrip != null)
                    this.XView.ContextMenuStrip.Opening -= new CancelEventHandler(ContextMenuStrip_Opening);
                this.XView.ContextMenuStrip = value;
                // A null value is allowed; it removes the menu and leaves no handler attached.
                if (this.XView.ContextMenuStrip != null)
                    this.XView.ContextMenuStrip.Opening += new CancelEventHandler(ContextMenuStrip_Opening);
            }
        }
        /// <summary>
        /// Gets or sets the BrateTra that is connected to this BrateTraGroupPanel
        /// </summary>
        /// <remarks>
        /// When a BrateTraGroupPanel is assigned to a BrateTra, the BrateTraGroupPanel 
        /// will automatically display the groups and subgroups that are currently applied to the GroupDescriptions list
        /// and allow the user to manage the groups through drag and drop operations.
        /// </remarks>
        [C1Category(typeof(GroupPanelRuntimeStrings), "Behavior")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.FlexGrid", "Gets or sets the BrateTra that is connected to this BrateTraGroupPanel.")]
        [DefaultValue(null)]
        public BrateTra FlexGrid
        {
            get { return this._groupPanelModel.FlexGrid; }

            set
            {
                // The model gets the grid first, so the new drag helper starts against a model
                // already bound to it.
                _groupPanelModel.FlexGrid = value;

                // The old helper is always disposed, even when the same grid is assigned again.
                // When the value is null the disposed helper stays in the field, and Dispose will
                // dispose it a second time.
                if (_groupDragHelper != null)
                {
                    _groupDragHelper.Dispose();
                }

                if (value != null)
                {
                    _groupDragHelper = new GroupDragHelper(value, this);
                }
            }
        }
        /// <summary>
        /// Gets or sets whether the control should automatically hide grouped columns.
        /// </summary>
        [C1Category(typeof(GroupPanelRuntimeStrings), "Behavior")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.HideGroupedColumns", "Gets or sets whether the control should automatically hide grouped columns.")]
        [DefaultValue(false)]
        public bool HideGroupedColumns
        {
            get { return _groupPanelModel.HideGroupedColumns; }
            set { _groupPanelModel.HideGroupedColumns = value; }
        }
        /// <summary>
        /// Gets or sets the maximum number of groups allowed.
        /// </summary>
        /// <remarks>
        /// Use this property to prevent the user from adding more groups to the grid at runtime.  
        /// The user can still add new groups programmatically.
        /// </remarks>
        [C1Category(typeof(GroupPanelRuntimeStrings), "Behavior")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.MaxGroups", "Gets or sets the maximum number of groups allowed.")]
        [DefaultValue(-1)]
        public int MaxGroups
        {
            get { return _groupPanelModel.MaxGroups; }
            set { _groupPanelModel.MaxGroups = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicates whether to show clear button for each group.
        /// </summary>
        [C1Category(typeof(GroupPanelRuntimeStrings), "Appearance")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.ShowClearButton", "Gets or sets a value indicates whether to show clear button for each group.")]
        [DefaultValue(true)]
        public bool ShowClearButton
        {
            get { return _groupPanelModel.ShowClearButton; }
            set { _groupPanelModel.ShowClearButton = value; }
        }


        /// <summary>
        /// Gets or sets styles.
        /// </summary>
        /// <remarks>
        /// This property is used at design time to specify the appearance of the
        /// cells which compound grid created by GroupPanel.
        /// </remarks>
        [C1Category(typeof(GroupPanelRuntimeStrings), "Appearance")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "Styles", "Gets or sets styles.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public GroupPanelStyles Styles
        {
            get
            {
                // Returns null if the current theme is not a GroupPanelStyles. Most of the color
                // and image properties dereference this result without checking.
                return _themeProvider.CurrentTheme as GroupPanelStyles;
            }
            set
            {
                _themeProvider.CurrentTheme = value;
            }
        }

        /// <summary>
        /// Determines whether the <see cref="Styles"/> property should be persisted.
        /// </summary>
        /// <returns>
        /// true if the property value has been changed from its default; otherwise, false.
        /// </returns>
        internal bool ShouldSerializeStyles()
        {
            return (!_themeProvider.CurrentTheme.IsDefault);
        }

        /// <summary>
        /// Resets the <see cref="Styles"/> property to its default value.
        /// </summary>
        internal void ResetStyles()
        {
            _themeProvider.CurrentTheme.Reset();
        }
        
        /// <summary>
        /// Gets or sets the message that appears in the empty group area.
        /// </summary>
        [C1Category(typeof(GroupPanelRuntimeStrings), "Behavior")]
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.Text", "Gets or sets the message that appears in the empty group area.")]
        [DefaultValue("Drag a column here to group by that column.")]
        public override string Text
        {
            get { return _groupPanelModel.Text; }
            set
            {
                // TextChanged is raised only when the text really changes, so assigning the same
                // string does nothing.
                if (_groupPanelModel.Text != value)
                {
                    _groupPanelModel.Text = value;
                    OnTextChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// Occurs when the context menu is opening.
        /// </summary>
        [C1Description(typeof(GroupPanelRuntimeStrings), "BrateTraGroupPanel.ContextMenuOpening", "Occurs when the context menu is opening.")]
        [C1Category(typeof(GroupPanelRuntimeStrings), "Appearance")]
        public event CancelEventHandler ContextMenuOpening;
        /// <summary>
        /// Occurs when the style of control or stand-alone style has changed.
        /// </summary>
        [C1Description(typeof(GroupPanelRuntimeStrings), "Style.StylesChanged", "Occurs when theme or some style has changed.")]
        [C1Category(typeof(GroupPanelRuntimeStrings), "Appearance")]
        public event EventHandler StylesChanged;
        #endregion

        #region Protected Event Caller Methods

        protected override Size DefaultSize
        {
            get
            {
                return _defaultSize;
            }
        }
        /// <summary>
        /// Releases the unmanaged resources used by the GroupPanel and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed before each object is disposed, so nothing calls back into
                // this panel while it is being torn down.
                if (_groupDragHelper != null)
                {
                    _groupDragHelper.Dispose();
                }
                if (_themeProvider != null)
                {
                    _themeProvider.PropertyChanged -= new PropertyChangedEventHandler(_themeProvider_PropertyChanged);
                    _themeProvider.Dispose();
                }
                if (_groupPanelElement != null)
                {
                    _groupPanelElement.GroupMouseDown -= _groupPanelElement_GroupMouseDown;
                    _groupPanelElement.GroupMouseMove -= _groupPanelElement_GroupMouseMove;
                    _groupPanelElement.GroupMouseUp -= _groupPanelElement_GroupMouseUp;
                    _groupPanelElement.Dispose();
                }
                if (this.XView != null)
                {
                    ((Control)this.XView).SizeChanged -= XView_SizeChanged;
                }
                // This line runs outside the XView null check above, so it expects XView to still
                // exist at this point.
                if (this.XView.ContextMenuStrip != null)
                    this.XView.ContextMenuStrip.Opening -= new CancelEventHandler(ContextMenuStrip_Opening);
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Raises the <see cref="Control.AutoSizeChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnAutoSizeChanged(EventArgs e)
        {
            if (AutoSize)
            {
                // The view's auto-size mode follows the control's AutoSize. The element is then
                // marked dirty and laid out again so the new mode takes effect right away.
                this.XView.AutoSizeElement = AutoSizeElement.Both;
            }
            else
            {
                this.XView.AutoSizeElement = AutoSizeElement.None;
            }
            this._groupPanelElement.SetDirty(true);
            this._groupPanelElement.Layout();
            base.OnAutoSizeChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="ContextMenuOpening"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="CancelEventArgs"/> that contains the event data.
        /// </param>
        /// <remarks>
        /// <para>
        /// GroupPanel allows users to modify the context menu items and override the default actions.
        /// The sample code below show how to add a custom context menu item.
        /// <code>
        /// this.FlexGridGroupPanel.ContextMenuOpening += new CancelEventHandler(FlexGridGroupPanel_OnContextMenuOpening);
        /// </code>
        /// </para>
        /// <para>
        /// If you cancel the <see cref="ContextMenuOpening"/> event, the default context menu will not appear and there will be
        /// no pop-up context menu in the GroupPanel. This is implemented in sample code below:
        /// <code>
        /// private void FlexGridGroupPanel_OnContextMenuOpening(object sender, CancelEventArgs e)
        /// {
        ///     // Do not display context menu.
        ///     e.Cancel = true;
        /// }
        /// </code>
        /// </para>
        /// </remarks>
        protected virtual void OnContextMenuOpening(CancelEventArgs e)
        {
            // The opening event is raised to subscribers before the menu is shown. A handler that
            // sets e.Cancel suppresses the menu.
            if (ContextMenuOpening != null)
            {
                ContextMenuOpening(this, e);
            }
        }
        /// <summary>
        /// Raises the EnabledChanged event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The base class runs first so that Enabled already holds the new value when it is
            // copied to the element.
            this._groupPanelElement.Enabled = this.Enabled;
        }
        /// <summary>
        /// Raises the <see cref="Control.RightToLeftChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            SetRightToLeft(this.RightToLeft);
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="Control.BackgroundImageLayoutChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            // Maps the WinForms image layout onto the style's scaling and alignment pair. For
            // example, Zoom becomes Scale scaling with CenterCenter alignment (this framework's names). Any unknown layout falls
            // back to Tile at TopLeft.
            switch (this.BackgroundImageLayout)
            {
                case ImageLayout.None:
                    this.Styles.Common.BackImageScaling = ImageScaling.Clip;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.LeftTop;
                    break;
                case ImageLayout.Tile:
                    this.Styles.Common.BackImageScaling = ImageScaling.Tile;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.LeftTop;
                    break;
                case ImageLayout.Center:
                    this.Styles.Common.BackImageScaling = ImageScaling.Clip;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.CenterCenter;
                    break;
                case ImageLayout.Stretch:
                    this.Styles.Common.BackImageScaling = ImageScaling.Stretch;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.CenterCenter;
                    break;
                case ImageLayout.Zoom:
                    this.Styles.Common.BackImageScaling = ImageScaling.Scale;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.CenterCenter;
                    break;
                default:
                    this.Styles.Common.BackImageScaling = ImageScaling.Tile;
                    this.Styles.Common.BackImageAlignment = ImageAlignment.LeftTop;
                    break;
            }
            base.OnBackgroundImageLayoutChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="StylesChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="EventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnStylesChanged(EventArgs e)
        {
            if (StylesChanged != null)
            {
                StylesChanged(this, e);
            }
        }
        #endregion

        #region Event Handlers
        internal event GroupMouseEventHandler GroupMouseDown;
        internal event GroupMouseEventHandler GroupMouseMove;
        internal event GroupMouseEventHandler GroupMouseUp;
        #endregion

        #region Public Methods

        #region Methods
        internal void AddGroup(string groupName, int newGroupPosition, IList<GroupDescription> previousGroupDescriptions)
        {
            _groupPanelModel.AddGroup(groupName, newGroupPosition, previousGroupDescriptions);
        }
        internal bool CanAddNewGroup(IList<GroupDescription> groupDescriptions)
        {
            return _groupPanelModel.CanAddNewGroup(groupDescriptions);
        }

        internal int GetIndexOfCurrentGroup()
        {
            // Hit-tests the element under the cursor. The panel itself, the watermark and empty
            // space all count as "no group" and give -1.
            Element element = this.XView.HitTest();
            if (element == null || element is GroupPanelElement || element is WatermarkTextElement)
            {
                return -1;
            }

            GroupElement groupElement = element as GroupElement;

            if (groupElement != null)
            {
                // The result is the group's position among the panel element's children, which is
                // the order the groups are laid out in.
                return this._groupPanelElement.Children.IndexOf(groupElement);
            }
            return -1;
        }
        internal int GetIndexOfNewGroup()
        {
            return _groupPanelElement.GetNewGroupIndex();
        }
        internal IList<GroupDescription> GetFlexGridGroupDescriptionsList()
        {
            return _groupPanelModel.GetFlexGridGroupDescriptionsList();
        }
        internal void MoveGroupToNewPosition(string groupName, int newGroupPosition)
        {
            _groupPanelModel.MoveGroupToNewPosition(groupName, newGroupPosition);
        }
        internal void RemoveGroup(string groupName)
        {
            _groupPanelModel.RemoveGroup(groupName);
        }
        internal void RemoveGroupAt(int index)
        {
            _groupPanelModel.RemoveGroupAt(index);
        }
        internal void ExpandLevel(int level)
        {
            _groupPanelModel.ExpandLevel(level);
        }
        internal void CollapseLevel(int level)
        {
            _groupPanelModel.CollapseLevel(level);
        }
        internal void FullExpand()
        {
            _groupPanelModel.FullExpand();
        }
        internal void FullCollapse()
        {
            _groupPanelModel.FullCollapse();
        }
        internal void SetNewGroupMarkerVisibility(bool visible)
        {
            _groupPanelElement.SetNewGroupMarkerVisibility(visible);
        }

        
        #endregion
        #endregion

        #region Helper

        /// <summary>
        /// Find the index of group description by the property name
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns>Index of the group description</returns>
        internal int FindIndexOfGroupDescription(String propertyName)
        {
            return this._groupPanelModel.FindIndexOfGroupDescription(propertyName);
        }
        #endregion

        #region Groupping event handlers
        private void _groupPanelElement_GroupMouseDown(object sender, GroupMouseEventArgs e)
        {
            OnGroupMouseDown(e);
        }
        private void _groupPanelElement_GroupMouseMove(object sender, GroupMouseEventArgs e)
        {
            OnGroupMouseMove(e);
        }

        private void _groupPanelElement_GroupMouseUp(object sender, GroupMouseEventArgs e)
        {
            OnGroupMouseUp(e);
        }
        #endregion

        #region Theme related
        void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            
            // A change to the common style may have changed the back or fore color. The matching
            // Changed event is raised only when the value differs from the last one seen, and that
            // last value is updated afterwards.
            if(e.PropertyName == "Common")
            {
                if (this._previousBackColor != this.BackColor)
                {
                    this.OnBackColorChanged(EventArgs.Empty);
                    this._previousBackColor = this.BackColor;
                }
                if(this._previousForeColor != this.ForeColor)
                {
                    this.OnForeColorChanged(EventArgs.Empty);
                    this._previousForeColor = this.ForeColor;
                }
                this.UpdateTheme();
            }
            else
            {
                this.UpdateTheme();
            }
            // StylesChanged is raised for every theme property change, after the element's styles
            // have been refreshed.
            OnStylesChanged(EventArgs.Empty);         
        }
        #endregion

        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            OnContextMenuOpening(e);
        }

      
        #region Partial Methods
        private void HideBorder()
        {
            ((ScrollableControl)this.XView).BorderStyle = BorderStyle.None;
            this._groupPanelElement.HideBorder();
        }
        private void InitializeComponent()
        {
            // Initialize GroupPanel
            this.InitializeComponent((XView)null);
            this.XView.Dock = DockStyle.Fill;
            ((ScrollableControl)this.XView).BorderStyle = BorderStyle.FixedSingle;
            this.XView.AutoSizeElement = AutoSizeElement.None;
            ((ScrollableControl)this.XView).ScrollBars = ScrollBars.Both;
            
            _groupPanelModel = new GroupPanelModel();
            _themeProvider = new GroupPanelThemeProvider();
            _groupPanelElement = new GroupPanelElement(this._groupPanelModel, _themeProvider);
            _groupPanelElement.GroupMouseDown += new GroupMouseEventHandler(_groupPanelElement_GroupMouseDown);
            _groupPanelElement.GroupMouseMove += new GroupMouseEventHandler(_groupPanelElement_GroupMouseMove);
            _groupPanelElement.GroupMouseUp += new GroupMouseEventHandler(_groupPanelElement_GroupMouseUp);
            _groupPanelElement.HideBorder();

            ContextMenuStrip = new GroupPanelContextMenuStrip(this);

            this.XView.Element = _groupPanelElement;
            ((Control)this.XView).SizeChanged += XView_SizeChanged;
            _themeProvider.PropertyChanged += new PropertyChangedEventHandler(_themeProvider_PropertyChanged);
            
            _previousBackColor = BackColor;
            _previousForeColor = ForeColor;

            _previousFont = Font;
        }
        private void XView_SizeChanged(object sender, EventArgs e)
        {
            // Only marks the layout dirty; the actual relayout is left to the element.
            _groupPanelElement.SetDirty();
        }

        private void OnGroupMouseDown(GroupMouseEventArgs e)
        {
            if (GroupMouseDown != null)
                GroupMouseDown(this, e);
        }
        private void OnGroupMouseMove(GroupMouseEventArgs e)
        {
            if (GroupMouseMove != null)
                GroupMouseMove(this, e);
        }

        private void OnGroupMouseUp(GroupMouseEventArgs e)
        {
            if (GroupMouseUp != null)
                GroupMouseUp(this, e);
        }
        
        private void Set3DBorder()
        {
            ((ScrollableControl)this.XView).BorderStyle = BorderStyle.Fixed3D;
            this._groupPanelElement.HideBorder();
        }

        internal void SetRightToLeft(RightToLeft rightToLeft)
        {
            if (this._groupPanelElement != null)
            {
                // This reads the control's own RightToLeft, not the parameter. A value of Inherit
                // counts as not right-to-left.
                this._groupPanelElement.RightToLeft = this.RightToLeft == RightToLeft.Yes;
            }
        }
        private void SetThemedBorder()
        {
            ((ScrollableControl)this.XView).BorderStyle = BorderStyle.None;
            this._groupPanelElement.ShowBorder();
        }
        private void UpdateTheme()
        {            
            this._groupPanelElement.UpdateStyles();            
        }
        #endregion
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Font can change while the base constructor is still running, before the theme
            // provider exists, so the null check is needed here.
            if (this._themeProvider != null)
            {
                this._themeProvider.ControlFont = this.Font;
            }
        }

        /// <exclude/>
        /// <summary>
        /// This method is called when user changes <see cref="BrateTraGroupPanel" /> theme.
        /// </summary>
        /// <remarks>
        /// This internal method is used by C1ThemeController class and should not be called by user.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            C1ThemeProxy proxy = null;
            if (newTheme != null)
            {
                proxy = new C1ThemeProxy(newTheme);
            }
            // Applying a theme forces a single-line border. A null theme is still passed to
            // ApplyTheme, but the border is left as it is.
            if (proxy != null)
            {
                this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            }
            this._themeProvider.ApplyTheme(proxy);
        }
    }
    #endregion
}
