/*
 * Implements the drop-down window of a C1ComboBox. The form hosts a scrollable ComboBoxXView,
 * whose element is a ComboBoxPanel holding the items in a ComboElementList. On opening, the form
 * copies the combo's style, sizes itself from a DropDownSizer and the screen working area, then
 * scrolls to and highlights the selected or typed item. A short timer started when the form
 * becomes visible repeats that highlight, and keyboard navigation waits until it fires. Keys and
 * the mouse move a single hot item, which is copied back to the combo as SelectedIndex unless
 * ReopenPending is set and which may show a super tooltip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Automation.Provider;
using C1.Framework;
using System.ComponentModel;
using C1.Win.SuperTooltip;
using C1.Util.Win;
using C1.Win.GaldaZo.Localization;
using System.Net;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.GaldaZo
{
    /// <summary>
    /// The owner must be a C1ComboBox, which OnOwnerControlChanged enforces. The ComboBox property
    /// casts OwnerControl, so most members assume an owner has already been set.
    /// </summary>
    internal class C1ComboBoxItemsForm : C1.Win.GaldaZo.DropDownForm
    {
        #region ** constants
        /// <summary>
        /// Caps how many visible items SetFilter counts toward the form height. Further matches
        /// stay visible and are reached by scrolling.
        /// </summary>
        const int MaxAutoSuggestItems = 16;
        #endregion
        #region ** fields
        private readonly ComboBoxXView _xv;
        private ComboBoxPanel _panel;
        /// <summary>
        /// Rebuilt whenever the owner combo changes. UpdatePane and UpdateCache call into it, so
        /// both need an owner to be set first.
        /// </summary>
        private DropDownSizer _itemFactory;
        /// <summary>
        /// Created on the first access to ComboBoxItemsFormUia and unsubscribed in Dispose.
        /// </summary>
        private ComboBoxItemsFormProvider _comboBoxItemsFormUiaElement;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _layoutPanel;
        private System.Windows.Forms.Panel _panelPane;
        /// <summary>
        /// Started each time the form becomes visible. While it runs, IsInitialized is false and
        /// OnKeyDown ignores navigation keys.
        /// </summary>
        private System.Windows.Forms.Timer _timer;
        #endregion
        #region ** contructor
        /// <summary>
        /// The panel is created before the view because the view takes it as its element. The view
        /// then fills the inner pane and receives focus.
        /// </summary>
        public C1ComboBoxItemsForm()
        {
            InitializeComponent();
            _panel = new ComboBoxPanel(this, new Style());
            _xv = new ComboBoxXView(_panel,this);
            this.BorderStyle = BorderStyle.None;
            _panelPane.Controls.Add(_xv);
            this.FocusControl = _xv;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                // Releases the automation provider's subscriptions; the provider exists only if UI
                // Automation has asked for it.
                _comboBoxItemsFormUiaElement?.Unsubscribe();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ** Public
        /// <summary>
        /// Returns false so base theming leaves the drop-down alone; its colours come from the
        /// combo style in ApplyStyle.
        /// </summary>
        public override bool ShouldApplyTheme
        {
            get
            {
                return false;
            }
        }

        public virtual void ApplyScrollBarsStyle(object theme)
        {
            // Hands the theme to the view's scroll bars under the named theme-property path.
            this._xv.ThemeScrollBars.ApplyScrollBarsStyle(theme,
                @"BaseThemeProperties\ScrollBars");
        }

        /// <summary>
        /// Style and size are settled before base.OnOpen shows the form, and nothing is scrolled or
        /// selected in auto-suggest mode. With a selected item, the scroll position is set to minus
        /// the full scroll height. With no selection but typed text, the first bound item matching
        /// the text is selected and made hot. With neither, and at least one item, the view returns
        /// to the top.
        /// </summary>
        protected override void OnOpen(EventArgs e)
        {
            this.ApplyStyle();
            this.UpdatePane();
            base.OnOpen(e);

            // #30633
            if (!this.ComboBox.InAutoSuggestMode)
            {
                if (ComboBox.SelectedIndex != -1)
                    this._xv.ScrollPosition = new Point(0, -this._xv.ScrollSize.Height);
                if (ComboBox.SelectedIndex == -1 && ComboBox.Text != "")
                {
                    // A negative result means no bound item matches, and then nothing is selected
                    // or highlighted.
                    var idx = ComboBox.FindTextInBoundItems(ComboBox.Text);
                    if (idx >= 0)
                        ComboBox.SelectItem(idx, true);
                    if (idx >= 0 && _panel.CanSetHot(idx))
                    {
                        _xv.ScrollPosition = new Point(0, -_xv.ScrollSize.Height);
                        // The last argument asks SetHot to move to the end of the scroll range
                        // first and to remember that request, so Layout can redo the positioning
                        // once the scroll size is known.
                        _panel.SetHot(idx, true, true, true);
                    }
                }
                else if (_panel.Children.Count > 0)
                    _xv.ScrollPosition = new Point(0, 0);
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The inner pane does not follow the form colour by itself, so the colour is copied
            // here.
            _panelPane.BackColor = this.BackColor;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Each showing resets the tooltip tracking, so the first hot item shows its tooltip
            // again. It also starts the 10 ms timer whose tick highlights the selected item.
            if (Visible)
            {
                this._panel.PreviousIndex = -1;
                this.ApplyStyle();
                _timer.Start();
            }
            base.OnVisibleChanged(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Base processing runs first even for Tab, so its side effects still happen. Focus
            // then goes back to the combo and the keystroke is replayed with SendKeys, so the tab
            // order moves on from the combo rather than from the drop-down. Returning true stops
            // any further handling.
            bool handled = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.Tab)
            {
                ComboBox.Focus();
                SendKeys.Send("{TAB}");

                return true;
            }
            if (keyData == (Keys.Tab | Keys.Shift))
            {
                ComboBox.Focus();
                SendKeys.Send("+{TAB}");

                return true;
            }
            return handled;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // A drop-down key commits the hot item by clicking it before the base class acts on
            // the key.
            if (IsDropDownKey(e))
                _panel.SelectHotItem();
            base.OnKeyDown(e);
            // Navigation keys are ignored until the timer tick has set the initial hot item.
            if (!IsInitialized)
                return;
            // Down and Page Down move the highlight forward. Only Down honours AllowSpinLoop
            // wrapping, while Page Down jumps about one view height. Alt combinations are left to
            // the base class.
            if (IsDownKey(e.KeyCode, ComboBox.DropDownStyle) && !e.Alt)
                this.HighlightNextItem(ComboBox.AllowSpinLoop);
            if (e.KeyCode == Keys.Next && !e.Alt)
                this.HighlightNextItem(false, true);
            if (IsUpKey(e.KeyCode, ComboBox.DropDownStyle) && !e.Alt)
                this.HighlightPrevItem(ComboBox.AllowSpinLoop);
            if (e.KeyCode == Keys.Prior && !e.Alt)
                this.HighlightPrevItem(false, true);
            if (e.KeyCode == Keys.Return)
            {
                // While ReopenPending is true, the arrow keys only move the highlight, so Return
                // is where the hot item becomes the selection.
                if (this.ReopenPending)
                {
                    int idx = GetHotIndex();
                    if (idx != -1)
                        SelectComboItem(idx);
                }
            }
            // In DropDownList style a key can pick an item directly through GetItemByKeyCode. That
            // item is selected and highlighted with scrolling, but without the scroll-to-end step.
            if (ComboBox.DropDownStyle == C1.Win.GaldaZo.DropDownStyle.DropDownList)
            {
                var item = ComboBox.GetItemByKeyCode(e.KeyCode);
                if (item != null)
                {
                    ComboBox.SelectedItem = item;
                    _panel.SetHot(ComboBox.SelectedIndex, true, true,false);
                }
            }
        }

        #endregion

        #region ** Internals
        /// <summary>
        /// A null owner is ignored and any owner that is not a C1ComboBox throws. The sizer is
        /// replaced only when the owner differs from the one it was built for.
        /// </summary>
        internal override void OnOwnerControlChanged()
        {
            if (OwnerControl == null)
                return;
            if (!(OwnerControl is C1ComboBox))
                throw new ArgumentException();
            if (_itemFactory == null || OwnerControl != _itemFactory.ComboBox)
                _itemFactory = new DropDownSizer(ComboBox, _panel);
        }
        #endregion

        #region ** Event handlers
        /// <summary>
        /// Runs once after the form became visible. It highlights the combo's selected item with
        /// the scroll-to-end step, skipped in auto-suggest mode, then stops the timer, which makes
        /// IsInitialized true.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            if (!ComboBox.InAutoSuggestMode)
                _panel.SetHot(ComboBox.SelectedIndex, true, true, true);
            _timer.Stop();
        }
        #endregion

        #region ** From ComboXView Interface

        internal int GetHotIndex()
        {
            return _panel.GetHotIndex();
        }

        /// <summary>
        /// An empty filter shows every item. Otherwise an item stays visible when its text starts
        /// with the filter, compared case-insensitively in the current culture, or contains it
        /// anywhere in Contains mode. The new height is the combo's vertical padding plus 8, plus
        /// the heights of at most 16 visible items; the width is kept. Example: vertical padding 4
        /// and 20 matches of height 18 give 4 + 8 + 16 × 18 = 300.
        /// </summary>
        internal void SetFilter(AutoSuggestMode mode, string filter)
        {
            int totalHeight = ComboBox.Padding.Vertical+2*4;
            int visibleChildCount = 0;

            foreach (ComboBoxItem item in _panel.Children)
            {
                
                if (filter == "")
                {
                    item.Visible = true;
                }
                else
                {
                    item.Visible = true;
                    // IndexOf gives -1 when the filter is absent and 0 when the text starts with
                    // it.
                    int pos = item.Text.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase);
                    item.Visible = pos == 0 || (mode == AutoSuggestMode.Contains && pos >= 0);
                }

                if (item.Visible && visibleChildCount < MaxAutoSuggestItems)
                {
                    totalHeight += item.Height;
                    visibleChildCount++;
                }
            }
            this.Size = new Size(Width, totalHeight);
        }

        /// <summary>
        /// Returns null when index is past the end of the panel's children.
        /// </summary>
        internal string GetElementText(int index)
        {
            string text = null;
            if (_panel.Children.Count > index)
                text = ((ComboBoxItem)_panel.Children[index]).Text;
            return text;
        }

        /// <summary>
        /// In HtmlPattern mode the raw item's ToString is returned. Otherwise a temporary element
        /// is built from the item's HTML and its Text is read.
        /// </summary>
        internal string GetItemText(int index)
        {
            if (ComboBox.ItemMode == ComboItemMode.HtmlPattern &&
                ComboBox.Items.Count > index &&
                ComboBox.Items[index] != null)
                return ComboBox.Items[index].ToString();
            return InitHtmlItem(index).Text;
        }

        /// <summary>
        /// Whenever the combo has an item at index, the image comes from a freshly built element;
        /// the panel child's image is used only otherwise.
        /// </summary>
        internal Image GetHtmlItemImage(int index)
        {
            Image itemImg = null;
            if (_panel.Children.Count > index)
                itemImg = ((ComboBoxItem)_panel.Children[index]).Image;

            if (ComboBox.Items.Count > index)
                return InitHtmlItem(index).Image;
            return itemImg;
        }

        #endregion

        #region ** From ComboPanel Interface

        /// <summary>
        /// The panel moves the highlight. The combo's SelectedIndex follows only when a new item
        /// was found and ReopenPending is false.
        /// </summary>
        internal void HighlightNextItem(bool loop = false, bool page = false)
        {
            int idx = _panel.HighlightNextItem(loop, page);
            if (idx != -1 && !this.ReopenPending)
                SelectComboItem(idx);
        }

        internal void HighlightPrevItem(bool loop = false, bool page = false)
        {
            int idx = _panel.HighlightPrevItem(loop, page);
            if (idx != -1 && !this.ReopenPending)
                SelectComboItem(idx);
        }

        /// <summary>
        /// Routes the panel's tooltip event through the form, so handlers on the form can change or
        /// cancel the tooltip.
        /// </summary>
        internal void HandleTooltipShowingEvent(TooltipShowingEventArgs e)
        {
            base.OnTooltipShowing(e);
        }

        internal void UpdateCache()
        {
            // The width available to items is the drop-down width less the frame margin.
            var width = this.ComboBox.DropDownWidth - GetInternalMargin().Width;
            this._itemFactory.CalculateSize(width, CalcMaxFormHeight());
        }

        #endregion

        #region ** From DropDownForm Interface

        #endregion

        #region ** Object Model
        internal ComboBoxXView ComboXView
        {
            get
            {
                return _xv;
            }
        }

        internal ComboBoxPanel ComboPanel
        {
            get
            {
                return _panel;
            }
        }

        /// <summary>
        /// A plain cast of OwnerControl, so it is null before an owner is set.
        /// </summary>
        public C1ComboBox ComboBox
        {
            get
            {
                return (C1ComboBox)this.OwnerControl;
            }
        }


        /// <summary>
        /// The border is the layout panel's background showing through the pane's 1-pixel margin.
        /// Color.Empty removes the margin, so no border shows.
        /// </summary>
        public Color BorderColor
        {
            get
            {
                return _layoutPanel.BackColor;
            }
            set
            {
                _layoutPanel.BackColor = value;

                // TFS305623 -- move into ApplyStyle
                // comboBoxItemsForm is floating form with single border could be varied with DropDownCorners property.
                // so set colorless border to panel and panel`s margin with combobox style.
                if (value == Color.Empty)
                    _panelPane.Margin = new Padding(0);
                else
                    _panelPane.Margin = new Padding(1);
            }
        }

        /// <summary>
        /// With square corners the frame is the pane margin: 2×2 with a border colour, 0×0 without
        /// one. Rounded corners use a fixed 4×4.
        /// </summary>
        private Size GetInternalMargin()
        {
            if (Corners.IsEmpty)
                return _panelPane.Margin.Size;
            else
                return new Size(4, 4); // See also:TFS218968
        }

        /// <summary>
        /// Builds a standalone element for one combo item, not attached to the panel. Images from
        /// ItemsImageList are copied into a key-to-image dictionary, which stays null when the list
        /// is missing or empty. The item's HTML comes from the pattern, item mode and display
        /// member, and the item style is cloned.
        /// </summary>
        private ComboBoxItem InitHtmlItem(int index)
        {
            Dictionary<string, Image> ImageList = null;
            if (ComboBox.ItemsImageList != null && ComboBox.ItemsImageList.Images.Count > 0)
            {
                ImageList = new Dictionary<string, Image>();
                foreach (string key in ComboBox.ItemsImageList.Images.Keys)
                {
                    ImageList.Add(key, ComboBox.ItemsImageList.Images[key]);
                }
            }
            string html = C1ComboBox.GetHtmlItem(this.ComboBox.Items[index],
                this.ComboBox.ActualHtmlPattern,
                this.ComboBox.ItemMode,
                this.ComboBox.ItemsDisplayMember);
            var item = new ComboBoxItem(this.ComboBox.Style.ItemStyle.Clone(),
                this.ComboBox,
                index,
                ImageList,
                this.ComboBox.IsRightToLeft);
            item.Html = html;
            return item;
        }

        /// <summary>
        /// Right counts as Down, and Left as Up in IsUpKey, only in DropDownList style.
        /// </summary>
        private bool IsDownKey(Keys keyCode, DropDownStyle dropDownStyle)
        {
            if (keyCode == Keys.Down)
                return true;
            if (dropDownStyle == DropDownStyle.DropDownList && keyCode == Keys.Right)
                return true;
            return false;
        }

        private bool IsUpKey(Keys keyCode, DropDownStyle dropDownStyle)
        {
            if (keyCode == Keys.Up)
                return true;
            if (dropDownStyle == DropDownStyle.DropDownList && keyCode == Keys.Left)
                return true;
            return false;
        }

        /// <summary>
        /// In auto-suggest mode the panel index is mapped back through the item's text: the first
        /// bound item with that text is selected. The result is negative when none matches.
        /// </summary>
        private void SelectComboItem(int newIdx)
        {
            if (!this.ComboBox.InAutoSuggestMode)
                this.ComboBox.SelectedIndex = newIdx;
            else
            {
                var text = ((ComboBoxItem)_panel.Children[newIdx]).Text;
                var infoidx = this.ComboBox.FindTextInBoundItems(text);
                this.ComboBox.SelectedIndex = infoidx;
            }
        }



        /// <summary>
        /// apply combo style to form style
        /// </summary>
        private void ApplyStyle()
        {
            // Called on open and on each showing. Square corners (empty Corners) draw the border
            // with the layout panel colour and no form border. Rounded corners drop that colour,
            // use a single form border and hand the colour to the combo as
            // DropDownFormBorderColor.
            this.RightToLeft = this.ComboBox.RightToLeft;
            this.BackColor = this.ComboBox.Style.DropDownBackColor;
            this.Corners = this.ComboBox.Style.DropDownCorners;
            if (this.Corners.IsEmpty) // default dropdown like crystal DotNetBar
            {
                this.BorderStyle = BorderStyle.None;
                this.BorderColor = this.ComboBox.Style.DropDownBorderColor;
            }
            else // cropped border, DropDownCorners like 3D DotNetBar 2005
            {
                this.BorderColor = Color.Empty;
                this.BorderStyle = BorderStyle.FixedSingle;
                this.ComboBox.DropDownFormBorderColor = this.ComboBox.Style.DropDownBorderColor;
            }
        }

        /// <summary>
        /// Sizes the pane through the sizer, then the form through CalcDropDownFormSize.
        /// RightToLeft is copied to both the form and the view.
        /// </summary>
        private void UpdatePane()
        {
            var width = this.ComboBox.DropDownWidth - GetInternalMargin().Width;
            var desireSize = this._itemFactory.CalculateSize(width, CalcMaxFormHeight());
            this.RightToLeft = _xv.RightToLeft = this.ComboBox.RightToLeft;
            this.Size = CalcDropDownFormSize(ComboBox.Size.Width, desireSize);
        }

        /// <summary>
        /// Computes the upper bound for the item area passed to the sizer, using the height rules
        /// of CalcDropDownFormSize. With MaxDropDownItems 0, it is half the working-area height
        /// left after the combo's height, capped by MaximumSize. Otherwise it is the first item's
        /// height times the smaller of MaxDropDownItems and the item count, plus twice the style
        /// padding and the frame margin. Example: 20 px items, limit 8, 30 items, padding 2 and
        /// margin 2 give 160 + 4 + 2 = 166.
        /// </summary>
        private int CalcMaxFormHeight()
        {
            int newHeight = 0;
            int maxDropDownItems = this.ComboBox.MaxDropDownItems;
            // Uses the screen holding the combo once it has a handle, otherwise the primary
            // screen.
            var workingAreaHeight = this.ComboBox.IsHandleCreated
                ? Screen.FromHandle(this.ComboBox.Handle).WorkingArea.Height
                : Screen.PrimaryScreen.WorkingArea.Height;
            if (maxDropDownItems == 0) // 30948
            {
                newHeight = (workingAreaHeight - this.ComboBox.Height) / 2;
                if (this.MaximumSize.Height > 0)
                    newHeight = Math.Min(newHeight, this.MaximumSize.Height);
            }
            else
            {
                int defaultItemHeight = this._panel.ItemMinHeight;
                if (_panel.Children.Count > 0)
                    defaultItemHeight = _panel.Children[0].Height*Math.Min(maxDropDownItems, _panel.Children.Count);
                newHeight = defaultItemHeight + this.ComboBox.Style.Padding*2 + GetInternalMargin().Height;
                // boundsScreen is the combo in screen coordinates. The cap is the larger of the
                // space above it (its Top) and the space below it, so the list only shrinks when
                // neither side fits. Example: working height 1040, top 900 and bottom 922 give
                // max(900, 118) = 900, so 166 stays.
                Rectangle boundsScreen = this.ComboBox.Parent.RectangleToScreen(this.ComboBox.Bounds);
                // TFS260455
                // if the combo is in free dock state and anchored.top, in that combobox most of the time is out bounds that visible
                // set the desireheight.
                int spaceUnderComboBoxOnScreen = Math.Max(boundsScreen.Top, workingAreaHeight - boundsScreen.Bottom);
                if (newHeight > spaceUnderComboBoxOnScreen)
                    newHeight = spaceUnderComboBoxOnScreen;
            }
            return newHeight;
        }

        /// <summary>
        /// Width is the pane width plus the frame margin, widened to the combo's width unless
        /// FixedWidth is set. Height follows the CalcMaxFormHeight rules, except that with
        /// MaxDropDownItems 0 it uses the pane's own height capped at half the remaining screen.
        /// Example: a pane 150 wide and 400 tall, margin 2 and a combo 120 wide give width 152. A
        /// form height of 166 is below 400, so the vertical scroll bar width is added.
        /// </summary>
        private Size CalcDropDownFormSize(int ownerControlWidth, Size internalPaneSize)
        {
            C1ComboBox ownerCombo = this.ComboBox;
            int maxDropDownItems = ownerCombo.MaxDropDownItems;
            int formWidth = internalPaneSize.Width + GetInternalMargin().Width;
            if (!ownerCombo.FixedWidth)
                formWidth = Math.Max(ownerControlWidth, formWidth);

            int formHeight = 0;
            int desireHeight = 0;
            int workingAreaHeight = ownerCombo.IsHandleCreated ? Screen.FromHandle(ownerCombo.Handle).WorkingArea.Height : Screen.PrimaryScreen.WorkingArea.Height;
            if (maxDropDownItems == 0) // 30948
            {
                formHeight = internalPaneSize.Height + GetInternalMargin().Height;
                int maxHeight =(workingAreaHeight-ownerCombo.Height)/2; // 246070
                formHeight = Math.Min(formHeight, maxHeight);
                if (this.MaximumSize.Height > 0)
                    formHeight = Math.Min(formHeight, this.MaximumSize.Height);
            }
            else
            {
                desireHeight = this._panel.ItemMinHeight;
                if (_panel.Children.Count > 0)
                    desireHeight = _panel.Children[0].Height * Math.Min(maxDropDownItems, _panel.Children.Count);
                formHeight = desireHeight + ownerCombo.Style.Padding * 2 + GetInternalMargin().Height;

                Rectangle boundsScreen = ownerCombo.Parent.RectangleToScreen(ownerCombo.Bounds);
                // TFS260455
                // if the combo is in free dock state and anchored.top, in that combobox most of the time is out bounds that visible
                // set the desireheight.
                int spaceUnderComboBoxOnScreen = Math.Max(boundsScreen.Top, workingAreaHeight - boundsScreen.Bottom);
                if (formHeight > spaceUnderComboBoxOnScreen)
                    formHeight = spaceUnderComboBoxOnScreen;
            }

            // at any time, if fullitemHeight > description height, should add a scrollbar width. 
            // Actually the scrollbar width depend on desireHeight vsDescription height, but for easy,
            // cache the desireHeight 
            if (!ownerCombo.FixedWidth && internalPaneSize.Height > formHeight)
                formWidth += SystemInformation.VerticalScrollBarWidth;
            // Minimum and maximum widths are applied last, so they override both the owner width
            // and the scroll bar allowance.
            if (this.MinimumSize.Width > 0)
                formWidth = Math.Max(formWidth, this.MinimumSize.Width);
            if (this.MaximumSize.Width > 0)
                formWidth = Math.Min(formWidth, this.MaximumSize.Width);

            return new Size(formWidth, formHeight);
        }

        /// <summary>
        /// False from the moment the form is shown until the first timer tick.
        /// </summary>
        private bool IsInitialized
        {
            get { return !this._timer.Enabled; }
        }
        #endregion

        #region ==Accessibility==
        #region wndproc
        /// <summary>
        /// Outside design mode, answers UI Automation's root-object request with this form's
        /// provider. All other messages go to the base.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (int)Win32.Msgs.WM_GETOBJECT)
            {
                if ((((int)m.LParam) == AutomationInteropProvider.RootObjectId) && !this.DesignMode)
                {
                    m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, this.UiaElement);
                    return;
                }
            }
            base.WndProc(ref m);
        }
        #endregion
        #region UIA
        /// <summary>
        /// The provider is created once, but Subscribe is called on every access.
        /// </summary>
        internal ComboBoxItemsFormProvider ComboBoxItemsFormUia
        {
            get
            {
                if (_comboBoxItemsFormUiaElement == null)
                {
                    _comboBoxItemsFormUiaElement = new ComboBoxItemsFormProvider(this);
                }
                _comboBoxItemsFormUiaElement.Subscribe();
                return _comboBoxItemsFormUiaElement;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IRawElementProviderSimple UiaElement
        {
            // This is just a read-only wrapper
            get { return ComboBoxItemsFormUia; }
        }
        #endregion
        #endregion

        #region ** Designer
        /// <summary>
        /// The layout panel fills the form with one cell holding the pane, and the pane's 1-pixel
        /// margin is where the layout panel's colour shows as the border. The timer ticks every 10
        /// ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._layoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._panelPane = new System.Windows.Forms.Panel();
            this._timer = new System.Windows.Forms.Timer(this.components);
            this._layoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _layoutPanel
            // 
            this._layoutPanel.BackColor = System.Drawing.SystemColors.ActiveBorder;
            this._layoutPanel.ColumnCount = 1;
            this._layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._layoutPanel.Controls.Add(this._panelPane, 0, 0);
            this._layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._layoutPanel.Location = new System.Drawing.Point(0, 0);
            this._layoutPanel.Name = "_layoutPanel";
            this._layoutPanel.RowCount = 1;
            this._layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._layoutPanel.Size = new System.Drawing.Size(189, 233);
            this._layoutPanel.TabIndex = 0;
            // 
            // _panelPane
            // 
            this._panelPane.BackColor = System.Drawing.SystemColors.Control;
            this._panelPane.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panelPane.Location = new System.Drawing.Point(1, 1);
            this._panelPane.Margin = new System.Windows.Forms.Padding(1);
            this._panelPane.Name = "_panelPane";
            this._panelPane.Size = new System.Drawing.Size(187, 231);
            this._panelPane.TabIndex = 0;
            // 
            // _timer
            // 
            this._timer.Interval = 10;
            this._timer.Tick += new System.EventHandler(this._timer_Tick);
            // 
            // C1ComboBoxItemsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(189, 233);
            this.Controls.Add(this._layoutPanel);
            this.Name = "C1ComboBoxItemsForm";
            this.Text = "ComboBoxItemsForm";
            this._layoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region ** 3 nested classes
        /// <summary>
        /// scrollableControl
        /// </summary>
        internal class ComboBoxXView : XView
        {
            #region ** Fields
            /// <summary>
            /// Handled in WndProc: the start of an IME composition ends auto-suggest mode.
            /// </summary>
            const int WM_IME_STARTCOMPOSITION = 0x010D;
            /// <summary>
            /// Passed to the scroll-percent and scroll-size helpers used for UI Automation.
            /// </summary>
            const int WM_VSCROLL = 0x0115;
            ComboBoxPanel _panel;
            /// <summary>
            /// Lets OnMouseMove ignore move messages that report an unchanged position.
            /// </summary>
            Point _previousMouseLocation;
            C1ComboBoxItemsForm _ownerForm;
            ComboBoxXViewProvider _comboBoxXViewUiaElement;
            #endregion

            #region ** Constructor
            /// <summary>
            /// Scrolls vertically only, with the element auto-sized to the view's width.
            /// </summary>
            internal ComboBoxXView(ComboBoxPanel panel, C1ComboBoxItemsForm ownerForm)
            {
                _panel = panel;
                Element = panel;
                ScrollBars = ScrollBars.Vertical;
                Dock = DockStyle.Fill;
                BorderStyle = BorderStyle.None;

                AutoSizeElement = C1.Framework.AutoSizeElement.Width;

                _ownerForm = ownerForm;
                Name = "ComboBoxItemsList";
            }

            #endregion
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    _comboBoxXViewUiaElement?.Unsubscribe();
                }
                base.Dispose(disposing);
            }
            #region ** Event handlers
            /// <summary>
            /// Acts only when the pointer really moved. The item under it becomes hot without
            /// scrolling. Off an item, PreviousIndex is cleared, so returning to the same item
            /// shows its tooltip again.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (_previousMouseLocation != e.Location)
                {
                    base.OnMouseMove(e);

                    Element obj = this.HitTest();
                    if (obj != null)
                    {
                        // load image/description immediately
                        // #33393 - don't show tooltip (see comment on OnComboClick)
                        _panel.SetHot(((ComboBoxItem)obj).Index, true,false,false);
                    }
                    else
                        _panel.PreviousIndex = -1;
                    _previousMouseLocation = e.Location;
                }
            }

            /// <summary>
            /// Reports vertical scroll values for the automation provider.
            /// </summary>
            internal double GetScrollPercentUia()
            {
                return GetScrollPercent(this.Handle, WM_VSCROLL);
            }

            internal double GetScrollSizeUia()
            {
                return base.GetScrollSize(WM_VSCROLL);
            }

            /// <summary>
            /// Input method activity ends auto-suggest mode, both at composition start and on an
            /// IMR_DOCUMENTFEED request while the IME is open for this window. Only the root
            /// automation request returns early here; every other message still reaches the base.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                switch (m.Msg)
                {
                    case WM_IME_STARTCOMPOSITION:
                        // TFS#262967
                        if (_ownerForm.ComboBox.InAutoSuggestMode)
                            _ownerForm.ComboBox.ExitAutoSuggestMode();
                        break;

                    case (int)Win32.Msgs.WM_GETOBJECT:
                        if (((((int)m.LParam) == AutomationInteropProvider.RootObjectId) && !this.DesignMode))
                        {
                            m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, this.UiaElement);
                            return;
                        }
                        break;

                    case (int)Win32.Msgs.WM_IME_REQUEST:
                        if (m.WParam.ToInt64() == (long)Win32.ImeRequest.IMR_DOCUMENTFEED)
                        {
                            if (this.IsHandleCreated && Win32.ImmGetOpenStatus(Win32.ImmGetContext(this.Handle)))
                            {
                                if (_ownerForm.ComboBox.InAutoSuggestMode)
                                {
                                    // out of AutoSuggestMode when IME active.
                                    _ownerForm.ComboBox.ExitAutoSuggestMode();
                                }
                            }
                        }
                        break;
                }
                base.WndProc(ref m);

            }
            #endregion
            #region UIA
            /// <summary>
            /// Same lazy pattern as the form: the provider is created once and Subscribe runs on
            /// every access.
            /// </summary>
            internal ComboBoxXViewProvider ComboBoxXViewUia
            {
                get
                {
                    if (_comboBoxXViewUiaElement == null)
                    {
                        _comboBoxXViewUiaElement = new ComboBoxXViewProvider(this, _ownerForm);
                    }
                    _comboBoxXViewUiaElement.Subscribe();
                    return _comboBoxXViewUiaElement;
                }
            }

            [Browsable(false)]
            [EditorBrowsable(EditorBrowsableState.Never)]
            [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
            public IRawElementProviderSimple UiaElement
            {
                // This is just a read-only wrapper
                get { return ComboBoxXViewUia; }
            }
            #endregion UIA
        }

        /// <summary>
        /// ComboBoxPanel, a specialized panel
        /// </summary>
        internal class ComboBoxPanel : DropDownPanel
        {
            #region ** fields
            /// <summary>
            /// Filled from HostControl on the first use of Host.
            /// </summary>
            XView _host;  // cache the host
            /// <summary>
            /// Set by SetHot when a scroll to the end was requested. Layout keeps repeating the
            /// positioning until the host's scroll size has caught up with the panel height.
            /// </summary>
            bool _needToTop;
            /// <summary>
            /// Index of the last item a tooltip was handled for. The value -1 means none, so the
            /// next hot item always qualifies.
            /// </summary>
            internal int PreviousIndex { get; set; } = -1;
            /// <summary>
            /// Left unset by the single-argument constructor.
            /// </summary>
            C1ComboBoxItemsForm _comboBoxItemsForm;
            /// <summary>
            /// The tooltip's X is the panel width plus this offset, which puts it just right of the
            /// list.
            /// </summary>
            const int m_tooltip_offset = 3;
            /// <summary>
            /// Passed as the tooltip duration.
            /// </summary>
            const int m_duration = 0;
            #endregion
            #region ** constructor
            /// <summary>
            /// Both constructors install a ComboElementList, so list changes are re-raised as
            /// ChildrenChanged.
            /// </summary>
            public ComboBoxPanel(C1.Framework.Style style)
                : base(style)
            {
                _children = new ComboElementList(this);
                (_children as ComboElementList).ListChanged +=
                    new EventHandler(ComboItemsPanel_ListChanged);
            }

            public ComboBoxPanel(C1ComboBoxItemsForm comboBoxItemsForm, C1.Framework.Style style)
                : base(style)
            {
                _comboBoxItemsForm = comboBoxItemsForm;
                _children = new ComboElementList(this);
                (_children as ComboElementList).ListChanged +=
                    new EventHandler(ComboItemsPanel_ListChanged);
            }
            #endregion

            #region ** From ComboItemsPanel Interface
            /// <summary>
            /// Raised when the children list is replaced or its contents change.
            /// </summary>
            public event EventHandler ChildrenChanged;


            public Element GetHotItem()
            {
                int index = GetHotIndex();
                if (index >= 0)
                    return Children[index];
                return null;
            }

            /// <summary>
            /// Scans linearly and returns the first hot child, or -1, including when there are no
            /// children.
            /// </summary>
            public int GetHotIndex()
            {
                if (HasChildren)
                {
                    for (int i = 0; i < Children.Count; i++)
                    {
                        if (Children[i].IsHot)
                            return i;
                    }
                }
                return -1;
            }
            public bool CanSetHot(int index)
            {
                if (index < 0) return false;
                if (!HasChildren) return false;
                if (index >= Children.Count) return false;
                return true;
            }

            /// <summary>
            /// Makes the item at index the only hot child; an out-of-range index does nothing. With
            /// needScroll, it brings the item into view, first moving to minus the full scroll
            /// height and setting _needToTop when needToTop is set. A tooltip is considered only
            /// while ClosePending is true and the index differs from PreviousIndex, so staying on
            /// one item does not show it again.
            /// </summary>
            public void SetHot(int index, bool value, bool needScroll = true, bool needToTop = false)
            {
                if (CanSetHot(index))
                {
                    Element item = Children[index];
                    foreach (Element child in Children)
                    {
                        if (child != item)
                            child.IsHot = false;
                    }
                    item.IsHot = true;

                    if (needScroll)
                    {
                        //TFS#164418
                        if (needToTop)
                        {
                            _needToTop = true;
                            Host.ScrollPosition = new Point(0, -Host.ScrollSize.Height);
                        }
                        Host.ScrollIntoView(Children[index]);
                    }
                    if (_comboBoxItemsForm.ClosePending && index != PreviousIndex)
                    {
                        PreviousIndex = index;



                        C1SuperTooltipBase tooltipToUse = Host.EffectiveTooltip;
                        if (tooltipToUse != null)
                        {
                            // The item text is HTML-encoded because the tooltip renders HTML, and
                            // the encoded text is wrapped in a one-cell table.
                            string text = WebUtility.HtmlEncode(_comboBoxItemsForm.GetElementText(index));
                            // Fix 28806 by adding table html tag.
                            string html = string.Format(@"<table><tr><td>{0}</td></tr></table>", text);


                            // #36929: fix to send the correct index when asking for tooltip
                            int realIndex = index;
                            // For a ComboBoxItem, the index sent to handlers is the item's own
                            // Index rather than its position in Children.
                            ComboBoxItem cbi = item as ComboBoxItem;
                            if (cbi != null)
                            {
                                realIndex = cbi.Index;
                            }
                            // X is just past the panel's right edge. Y is the item's top shifted
                            // by the scroll position, so it follows where the item is visible.
                            TooltipShowingEventArgs ttSwEventArgs =
                                new TooltipShowingEventArgs(realIndex, html, item.Bounds,
                                    Width + m_tooltip_offset,
                                    item.Bounds.Top + Host.ScrollPosition.Y,
                                    m_duration,
                                    tooltipToUse);

                            _comboBoxItemsForm.HandleTooltipShowingEvent(ttSwEventArgs);
                            // Handlers can take over the tooltip (Handled) or suppress it
                            // (Cancel). Either way the shared tooltip is hidden, so an earlier one
                            // does not linger.
                            if (!ttSwEventArgs.Handled && !ttSwEventArgs.Cancel)
                            {
                                // pass owner control here so everything happens inside tree                                
                                tooltipToUse.Show(ttSwEventArgs.Text,
                                    this.HostControl,
                                    ttSwEventArgs.X,
                                    ttSwEventArgs.Y,
                                    ttSwEventArgs.Duration);
                            }
                            else
                            {
                                tooltipToUse.Hide();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Commits the hot item by raising its click; nothing happens when no item is hot.
            /// </summary>
            public void SelectHotItem()
            {
                // TFS 134295
                int index = GetHotIndex();
                if (index >= 0)
                    this.Children[index].OnClick(new EventArgs());
            }

            /// <summary>
            /// Returns the newly hot index, or -1 when there is no candidate, which leaves the
            /// current highlight as it is.
            /// </summary>
            public int HighlightNextItem(bool loop = false, bool page = false)
            {
                int hotIndex = GetHotIndex();
                int nextIndex = GetNextIndex(hotIndex, loop, page);
                if (CanSetHot(nextIndex))
                {
                    SetHot(nextIndex, true, true);
                    return nextIndex;
                }
                return -1;
            }

            public int HighlightPrevItem(bool loop = false, bool page = false)
            {
                int hotIndex = GetHotIndex();
                int prevIndex = GetPrevIndex(hotIndex, loop, page);
                if (CanSetHot(prevIndex))
                {
                    SetHot(prevIndex, true, true);
                    return prevIndex;
                }
                return -1;
            }
            #endregion ** end interface
            #region ** start override
            /// <summary>
            /// When _needToTop is set, the positioning from SetHot is redone once the host's scroll
            /// size covers the panel height. Until then the panel is marked dirty to get another
            /// layout pass. The second base.Layout runs after the scroll position has changed.
            /// </summary>
            public override void Layout(Graphics g)
            {
                base.Layout(g);
                /*
                If the panel height is greater than host control height, and host.max < panel.height, 
                then we set the host scrollPosition in this application. 
                Then host scroll when paint, so we don't need to scroll again in layout any more.
                 */
                // TFS164418）

                if (_needToTop)
                {

                    if ((Height > Host.Height && Host.ScrollSize.Height == 0) || Host.ScrollSize.Height < Height)
                    {
                        //If in flickerfree and so cause turns are not so much, the scrolling timing is bad.
                        SetDirty(true);
                    }
                    else
                    {
                        _needToTop = false;
                        int indexTemp = GetHotIndex();
                        if (indexTemp != -1)
                        {
                            // Moves to the end of the scroll range before ScrollIntoView, as
                            // SetHot does. With no hot item, the view returns to the top.
                            Host.ScrollPosition = new Point(0, -Host.ScrollSize.Height);
                            Host.ScrollIntoView(Children[indexTemp]);
                        }
                        else
                        {
                            Host.ScrollPosition = new Point(0, 0);
                        }
                        base.Layout(g);
                    }
                }
            }

            /// <summary>
            /// Accepts only a ComboElementList. The handler moves from the old list to the new one,
            /// and ChildrenChanged is raised for the swap.
            /// </summary>
            public override ElementList Children
            {
                get
                {
                    return _children;
                }
                set
                {
                    if (!(value is ComboElementList))
                        throw new Exception(Strings.MiscStrings.ExpectedComboElementList);
                    if (_children != null)
                        (_children as ComboElementList).ListChanged -= new EventHandler(ComboItemsPanel_ListChanged);
                    _children = value;
                    ChildrenChanged?.Invoke(this, EventArgs.Empty);
                    (value as ComboElementList).ListChanged += new EventHandler(ComboItemsPanel_ListChanged);
                }
            }

            void ComboItemsPanel_ListChanged(object sender, EventArgs e)
            {
                ChildrenChanged?.Invoke(this, EventArgs.Empty);
            }
            #endregion
            #region ** private stuff
            /// <summary>
            /// Cast once from HostControl and cached, so the panel must be hosted in an XView.
            /// </summary>
            XView Host
            {
                get
                {
                    if (_host == null)
                        _host = (XView)HostControl;
                    return _host;
                }
            }

            /// <summary>
            /// Without page, returns the next visible index after current, starting at 0 when
            /// current is -1. With loop it wraps to the first visible index, otherwise it returns
            /// -1. With page, it hit-tests below the current item, or below the first visible one,
            /// by one view height less half an item. Example: view 200, items 20 and item top 40
            /// give a test point at y 230. A miss falls back to the last visible item.
            /// </summary>
            private int GetNextIndex(int current, bool loop = false, bool page = false)
            {
                if (HasChildren)
                {
                    if (page)
                    {
                        var item = current > -1 ? Children[current] : Children.Cast<Element>().FirstOrDefault(x => x.Visible);
                        if (item != null)
                        {
                            var offset = Host.ScrollableRectangle.Height - (item.Height/2);

                            var bounds = item.Bounds;
                            var element = HitTest(new Point(bounds.X + bounds.Width/2, bounds.Y + offset));
                            if (element != null)
                                return Children.IndexOf(element);

                            return Children.IndexOf(Children.Cast<Element>().Last(x => x.Visible));
                        }
                    }
                    for (int i = current + 1; i < Children.Count; i++)
                    {
                        if (Children[i].Visible)
                            return i;
                    }
                    if (loop)
                    {
                        for (int i = 0; i < Children.Count; i++)
                        {
                            if (Children[i].Visible)
                                return i;
                        }
                    }
                }
                return -1;
            }

            /// <summary>
            /// Mirrors GetNextIndex. Page up tests above the item by the view height less 1.5
            /// items: view 200 and items 20 give 170, so an item top of 240 tests y 70. A miss
            /// falls back to the first visible item. Otherwise it returns the previous visible
            /// index, wrapping to the last one when loop is set.
            /// </summary>
            private int GetPrevIndex(int current, bool loop = false, bool page = false)
            {
                if (HasChildren)
                {
                    if (page)
                    {
                        var item = current > -1 ? Children[current] : Children.Cast<Element>().FirstOrDefault(x => x.Visible);
                        if (item != null)
                        {
                            var offset = Host.ScrollableRectangle.Height - (int)(item.Height * 1.5);

                            var bounds = item.Bounds;
                            var element = HitTest(new Point(bounds.X + bounds.Width / 2, bounds.Y - offset));
                            if (element != null)
                                return Children.IndexOf(element);

                            return Children.IndexOf(Children.Cast<Element>().First(x => x.Visible));
                        }
                    }
                    for (int i = current - 1; i >= 0; i--)
                    {
                        if (Children[i].Visible)
                            return i;
                    }
                    if (loop)
                    {
                        for (int i = Children.Count - 1; i >= 0; i--)
                        {
                            if (Children[i].Visible)
                                return i;
                        }
                    }
                }
                return -1;
            }
            #endregion
        }
        /// <summary>
        /// specialized list
        /// </summary>
        internal class ComboElementList : ElementList
        {
            /// <summary>
            /// Raised before the base handling of each list change, and ComboBoxPanel relays it as
            /// ChildrenChanged.
            /// </summary>
            public event EventHandler ListChanged;
            public ComboElementList(Element owner)
                : base(owner)
            {
            }

            protected override void OnListChanged()
            {
                ListChanged?.Invoke(this, EventArgs.Empty);
                base.OnListChanged();
            }
        }
        #endregion
    }
}
