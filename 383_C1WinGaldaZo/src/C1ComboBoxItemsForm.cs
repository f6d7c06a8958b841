/*
 * Implements the drop-down list of a C1ComboBox as a form that hosts a scrolling view, whose panel
 * holds one element per combo item. Mouse, keyboard and IME input is turned into a "hot"
 * (highlighted) item, and the form copies it into the combo's selection. On open, UpdatePane has
 * the item factory populate the panel and then sizes the form. Each time the form is shown it
 * starts a 10 ms one-shot timer that makes the selected item hot; until that tick, IsInitialized
 * is false and OnKeyDown skips navigation. The owner must be a C1ComboBox, because ComboBox casts
 * OwnerControl and the factory is built from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.SuperTooltip;
using C1.Util.Win;

namespace C1.Win.GaldaZo
{
    internal partial class C1ComboBoxItemsForm : DropDownForm
    {
        #region ** ComboBoxView

        /// <summary>
        /// View hosting the ComboBoxPanel with a vertical scrollbar and the element sized to its
        /// width. It turns pointer movement into hot highlighting, and it leaves auto-suggest mode
        /// when IME composition starts or the IME is switched on.
        /// </summary>
        private class ComboBoxXView : XView
        {
            /// <summary>
            /// Win32 IME message ids, and the WM_IME_NOTIFY sub-code (carried in WParam) that is
            /// sent when the IME open status changes.
            /// </summary>
            private const int WM_IME_STARTCOMPOSITION = 0x010D;
            private const int WM_IME_NOTIFY = 0x0282;
            private const int IMN_SETOPENSTATUS = 0x0008;

            // members
            private ComboBoxPanel _panel;
            /// <summary>
            /// Point of the last move that was handled. Repeated move events at an unchanged point
            /// are ignored, so a highlight set from the keyboard stays until the pointer really
            /// moves.
            /// </summary>
            private Point _previousMouseLocation;
            private readonly C1ComboBoxItemsForm _ownerForm;

            #region ** ctor

            public ComboBoxXView(ComboBoxPanel panel, C1ComboBoxItemsForm ownerForm)
            {
                _panel = panel;
                Element = panel;
                ScrollBars = ScrollBars.Vertical;
                Dock = DockStyle.Fill;
                BorderStyle = BorderStyle.None;
                AutoSizeElement = AutoSizeElement.Width;

                _ownerForm = ownerForm;
            }
            #endregion
            /// <summary>
            /// Hovering calls SetHot with needScroll false, so the list never scrolls under the
            /// pointer. When no item is hit, PreviousIndex is reset, so coming back onto the same
            /// item raises its tooltip again.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (_previousMouseLocation != e.Location)
                {
                    base.OnMouseMove(e);
                    var item = HitTest();
                    if (item != null)
                    {
                        _panel.SetHot(((ComboHtmlItem)item).Index, true, false);
                    }
                    else
                    {
                        _panel.PreviousIndex = -1;
                    }
                    _previousMouseLocation = e.Location;
                }
            }

            /// <summary>
            /// Both cases end auto-suggest and then still pass the message to the base view.
            /// IsHandleCreated is checked first because reading Handle would otherwise create the
            /// window handle just to query the IME context.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
            switch (m.Msg)
            {
                case WM_IME_STARTCOMPOSITION:
                    if (_ownerForm.ComboBox.InAutoSuggestMode)
                    {
                        _ownerForm.ComboBox.ExitAutoSuggestMode(false, false);
                    }
                    break;

                case WM_IME_NOTIFY:
                    if ((m.WParam.ToInt64() == IMN_SETOPENSTATUS) &&
                        IsHandleCreated &&
                        Win32.ImmGetOpenStatus(Win32.ImmGetContext(Handle)))
                    {
                        if (_ownerForm.ComboBox.InAutoSuggestMode)
                        {
                            _ownerForm.ComboBox.ExitAutoSuggestMode(false, false);
                        }
                    }
                    break;
            }
            base.WndProc(ref m);
            }
        }
        #endregion

        #region ** ComboBoxPanel

        /// <summary>
        /// Panel of item elements. Hot state lives in each child's IsHot flag, and after SetHot
        /// only the chosen child has it set. The panel also works out arrow and page navigation and
        /// raises the per-item tooltip through the owning form.
        /// </summary>
        private class ComboBoxPanel : ComboBoxPanelBase
        {
            private XView _host;
            /// <summary>
            /// Set by SetHot when asked to scroll to the top. Layout keeps requesting another pass
            /// until the host's scroll size has caught up with the panel height, then it scrolls
            /// and clears the flag.
            /// </summary>
            private bool _needToTop;
            private C1ComboBoxItemsForm _comboBoxItemsForm;
            private const int m_tooltip_offset = 3;
            private const int m_duration = 0;
            /// <summary>
            /// Index of the last item a tooltip was raised for. -1 means none, so the next hot item
            /// always raises one. The form resets it on show, and the view resets it when the
            /// pointer is over no item.
            /// </summary>
            internal int PreviousIndex { set; get; } = -1;

            #region ** ctor
            public ComboBoxPanel(Style style)
                : base(style)
            {
            }

            public ComboBoxPanel(C1ComboBoxItemsForm comboBoxItemsForm, Style style)
                : base(style)
            {
                _comboBoxItemsForm = comboBoxItemsForm;
            }
            #endregion ** ctor

            /// <summary>
            /// Same lookup as GetHotIndex, returning the element. Yields null when the panel is
            /// empty or no child is hot.
            /// </summary>
            public Element GetHotItem()
            {
                int index = GetHotIndex();
                if (index >= 0)
                {
                    return Children[index];
                }

                return null;
            }

            /// <summary>
            /// Linear scan that returns the first child with IsHot set, or -1 when there are no
            /// children or none is hot.
            /// </summary>
            public int GetHotIndex()
            {
                if (HasChildren)
                {
                    for (int i = 0; i < Children.Count; i++)
                    {
                        if (Children[i].IsHot)
                        {
                            return i;
                        }
                    }
                }

                return -1;
            }

            /// <summary>
            /// True only for 0 &lt;= index &lt; Children.Count. With 5 children, -1 and 5 are both
            /// rejected, so callers can pass a "no selection" -1 or a failed search result straight
            /// in.
            /// </summary>
            public bool CanSetHot(int index)
            {
                if (index < 0)
                {
                    return false;
                }

                if (!HasChildren)
                {
                    return false;
                }

                if (index >= Children.Count)
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Every other child is cleared so exactly one child is hot. With needToTop, the host
            /// first jumps to the scroll position (0, -ScrollSize.Height) and the flag is kept, so
            /// Layout repeats the scroll once the scroll size is final. A tooltip is raised only
            /// when ShowTooltip is on and the index differs from PreviousIndex.
            /// </summary>
            public void SetHot(int index, bool value, bool needScroll = true, bool needToTop = false)
            {
                if (CanSetHot(index))
                {
                    Element hotItem;

                    hotItem = Children[index];

                    foreach (Element item in Children)
                    {
                        if (item != hotItem)
                        {
                            item.IsHot = false;
                        }
                    }

                    hotItem.IsHot = true;
                    if (needScroll)
                    {
                        if (needToTop)
                        {
                            _needToTop = true;
                            Host.ScrollPosition = new Point(0, -Host.ScrollSize.Height);
                        }

                        Host.ScrollIntoView(Children[index]);

                    }

                    // tooltip
                    if (_comboBoxItemsForm.ShowTooltip && index != PreviousIndex)
                    {
                        // Recorded before showing, so repeated SetHot calls for the same item
                        // (every mouse move over it) do not raise the tooltip again.
                        PreviousIndex = index;
                        C1SuperTooltipBase toolTip = Host.EffectiveTooltip;
                        if (toolTip != null)
                        {
                            string itemText = _comboBoxItemsForm.GetElementText(index);
                            // Encoded so markup characters in the item text appear literally
                            // inside the table markup; for example, "a<b" becomes "a&lt;b".
                            string showingText = System.Net.WebUtility.HtmlEncode(itemText);
                            string html = string.Format("<table><tr><td>{0}</td></tr></table>", showingText);
                            // The event reports the item's data index (ComboHtmlItem.Index) when
                            // the child carries one, and otherwise the child position.
                            int dataItemIndex = index;
                            if (hotItem is ComboHtmlItem hotComboHtmlItem)
                            {
                                dataItemIndex = hotComboHtmlItem.Index;
                            }
                            // The default position is just right of the panel: X = panel width +
                            // 3, and Y = item top plus the host's scroll Y. Handlers may change
                            // text, position or duration; setting Handled or Cancel hides the
                            // tooltip instead of showing it.
                            TooltipShowingEventArgs e = new TooltipShowingEventArgs(dataItemIndex, html,
                                hotItem.Bounds, Width + m_tooltip_offset, hotItem.Bounds.Top + Host.ScrollPosition.Y, m_duration, toolTip);
                            _comboBoxItemsForm.HandleTooltipShowingEvent(e);
                            if (!e.Handled && !e.Cancel)
                            {
                                toolTip.Show(e.Text, HostControl, e.X, e.Y, e.Duration);
                            }
                            else
                            {
                                toolTip.Hide();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Raises Click on the hot child. Does nothing when no child is hot.
            /// </summary>
            public void SelectHotItem()
            {
                var hotIndex = GetHotIndex();
                if (hotIndex >= 0)
                {
                    Children[hotIndex].OnClick(new EventArgs());
                }
            }

            /// <summary>
            /// Returns the new hot index, or -1 when no candidate exists, in which case the current
            /// highlight is left as it is.
            /// </summary>
            public int HighlightNextItem(bool loop = false, bool page = false)
            {
                int index = GetHotIndex();
                int nextIndex = GetNextIndex(index, loop, page);
                if (CanSetHot(nextIndex))
                {
                    SetHot(nextIndex, true, true, false);
                    return nextIndex;
                }

                return -1;
            }

            public int HighlightPrevItem(bool loop = false, bool page = false)
            {
                int index = GetHotIndex();
                int prevIndex = GetPrevIndex(index, loop, page);
                if (CanSetHot(prevIndex))
                {
                    SetHot(prevIndex, true, true, false);
                    return prevIndex;
                }

                return -1;
            }

            /// <summary>
            /// While _needToTop is set and the host's scroll size lags behind the panel, the panel
            /// marks itself dirty and returns so that another layout pass follows. For example,
            /// with the panel 400 high, the host 200 and ScrollSize 0, it retries. Once caught up,
            /// it scrolls the hot item into view (or to the origin if none is hot) and lays out
            /// again.
            /// </summary>
            public override void Layout(Graphics g)
            {
                base.Layout(g);
                if (_needToTop)
                {
                    if (Height > Host.Height && Host.ScrollSize.Height == 0 ||
                        Host.ScrollSize.Height < Height)
                    {
                        SetDirty(true);

                        return;
                    }

                    _needToTop = false;
                    int index = GetHotIndex();
                    if (index != -1)
                    {
                        Host.ScrollPosition = new Point(0, -Host.ScrollSize.Height);
                        Host.ScrollIntoView(Children[index]);
                    }
                    else
                        Host.ScrollPosition = new Point(0, 0);

                    base.Layout(g);
                }
            }

            #region ** helpers

            /// <summary>
            /// Caches HostControl cast to XView on first use, so it must first be read after the
            /// panel is hosted in a view.
            /// </summary>
            private XView Host
            {
                get { return _host ?? (_host = (XView)HostControl); }
            }

            /// <summary>
            /// Page mode starts from the current child, or the first visible one, and probes at its
            /// horizontal centre, one view height minus half an item below its top. For example,
            /// view 200, item 20, top 40: the probe is at y 230. If the probe hits nothing, the
            /// last visible child is used. Otherwise the method returns the next visible child
            /// after current (from 0 when current is -1), wraps to the first visible child when
            /// loop is set, or returns -1. First and Last throw if no child is visible.
            /// </summary>
            private int GetNextIndex(int current, bool loop = false, bool page = false)
            {
                if (HasChildren)
                {
                    // page
                    if (page)
                    {
                        Element pageStartPointItem = current > -1 ? Children[current] : Children.Cast<Element>().First(x => x.Visible);
                        if (pageStartPointItem != null)
                        {
                            int offset = Host.ScrollableRectangle.Height - pageStartPointItem.Height / 2;
                            Rectangle rect = pageStartPointItem.Bounds;
                            Element pageLastVisibleItem = HitTest(new Point(rect.X + rect.Width / 2, rect.Y + offset));
                            if (pageLastVisibleItem != null)
                            {
                                return Children.IndexOf(pageLastVisibleItem);
                            }
                            else
                            {
                                return Children.IndexOf(Children.Cast<Element>().Last(x => x.Visible));
                            }
                        }
                    }

                    // next not disabled
                    for (int i = current + 1; i < Children.Count; i++)
                    {
                        if (Children[i].Visible)
                        {
                            return i;
                        }
                    }

                    // loop
                    if (loop)
                    {
                        for (int i = 0; i < Children.Count; i++)
                        {
                            if (Children[i].Visible)
                            {
                                return i;
                            }
                        }
                    }
                }

                return -1;
            }

            /// <summary>
            /// Mirror of GetNextIndex. The page probe goes up by the view height minus 1.5 item
            /// heights; for example, view 200, item 20, top 300: the probe is at y 130. The
            /// fallback is the first visible child, and the loop wraps to the last visible one.
            /// </summary>
            private int GetPrevIndex(int current, bool loop = false, bool page = false)
            {
                if (HasChildren)
                {
                    // page
                    if (page)
                    {
                        Element pageStartPointItem = current > -1 ? Children[current] : Children.Cast<Element>().First(x => x.Visible);
                        if (pageStartPointItem != null)
                        {
                            int offset = Host.ScrollableRectangle.Height - (int)(pageStartPointItem.Height * 1.5);
                            Rectangle rect = pageStartPointItem.Bounds;
                            Element pageFirstVisibleItem = HitTest(new Point(rect.X + rect.Width / 2, rect.Y - offset));
                            if (pageFirstVisibleItem != null)
                            {
                                return Children.IndexOf(pageFirstVisibleItem);
                            }
                            else
                            {
                                return Children.IndexOf(Children.Cast<Element>().First(x => x.Visible));
                            }
                        }
                    }

                    // prev not disabled
                    for (int i = current - 1; i >= 0; i--)
                    {
                        if (Children[i].Visible)
                        {
                            return i;
                        }
                    }

                    // loop
                    if (loop)
                    {
                        for (int i = Children.Count - 1; i > -1; i--)
                        {
                            if (Children[i].Visible)
                            {
                                return i;
                            }
                        }
                    }
                }

                return -1;
            }

            #endregion ** helpers
        }
        #endregion
        /// <summary>
        /// Caps the items counted toward the auto-suggest height. With 30 matches, only the first
        /// 16 visible items add height, and the rest scroll.
        /// </summary>
        private const int MaxAutoSuggestItems = 16;

        // members
        private readonly ComboBoxXView _xv;
        private ComboBoxPanel _panel;
        private ComboBoxItemFactory _itemFactory;

        #region ** ctor

        /// <summary>
        /// The designer creates _panelPane before the view is added to it. FocusControl points at
        /// the view so that keystrokes reach it.
        /// </summary>
        public C1ComboBoxItemsForm()
        {
            InitializeComponent();
            _panel = new ComboBoxPanel(this, new Style());
            _xv = new ComboBoxXView(_panel, this);
            BorderStyle = BorderStyle.None;
            _panelPane.Controls.Add(_xv);
            FocusControl = _xv;
        }
        #endregion ** ctor
        /// <summary>
        /// Theming of the form is switched off; ApplyScrollBarsStyle themes only the view's
        /// scrollbars.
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
            _xv.ThemeScrollBars.ApplyScrollBarsStyle(theme, @"BaseThemeProperties\ScrollBars");
        }

        #region ** methods

        /// <summary>
        /// The panel is populated and the form sized before the base opens it. Outside
        /// auto-suggest, a selected item sends the view to the (0, -ScrollSize.Height) position.
        /// Typed text that matches a bound item is selected and made hot with scroll-to-top.
        /// Otherwise, a non-empty list is scrolled to the origin.
        /// </summary>
        protected override void OnOpen(EventArgs e)
        {
            UpdatePane();
            base.OnOpen(e);

            if (!ComboBox.InAutoSuggestMode)
            {
                if (ComboBox.SelectedIndex != -1)
                {
                    _xv.ScrollPosition = new Point(0, -_xv.ScrollSize.Height);
                }

                if (ComboBox.SelectedIndex == -1 && ComboBox.Text != "")
                {
                    int i = ComboBox.FindTextInBoundItems(ComboBox.Text);
                    if (i >= 0)
                    {
                        ComboBox.SelectItem(i, true);
                    }

                    if (i >= 0 && _panel.CanSetHot(i))
                    {
                        _xv.ScrollPosition = new Point(0, -_xv.ScrollSize.Height);
                        _panel.SetHot(i, true, true, true);
                    }
                }
                else if (_panel.Children.Count > 0)
                {
                    _xv.ScrollPosition = new Point(0, 0);
                }
            }
        }

        /// <summary>
        /// The pane fills the layout panel, whose own BackColor is the border colour, so the pane
        /// must follow the form's colour separately.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            _panelPane.BackColor = BackColor;
        }

        /// <summary>
        /// On each show, tooltip tracking is reset, colours are copied from the combo, and the
        /// one-shot timer is started; its tick highlights the selected item.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                _panel.PreviousIndex = -1;
                ApplyStyle();
                _timer.Start();
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// After the base has run, Tab and Shift+Tab give focus back to the combo and send the same
        /// key again, so focus moves on from the combo itself; returning true consumes the original
        /// key.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool ret = base.ProcessCmdKey(ref msg, keyData);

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

            return ret;
        }

        /// <summary>
        /// A key that IsNeedClose reports clicks the hot item before the base handles the key.
        /// Navigation is skipped until the timer tick. Alt-modified arrows and page keys are left
        /// to the base. Return commits the hot item only when SetSelectedIndexImmediately is set.
        /// In DropDownList style, a key that matches an item selects it and highlights it.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (IsNeedClose(e))
            {
                _panel.SelectHotItem();
            }

            base.OnKeyDown(e);

            if (!IsInitialized)
            {
                return;
            }

            if (IsDownKey(e.KeyCode, ComboBox.DropDownStyle) && !e.Alt)
            {
                HighlightNextItem(ComboBox.AllowSpinLoop);
            }

            if (e.KeyCode == Keys.Next && !e.Alt)
            {
                HighlightNextItem(false, true);
            }

            if (IsUpKey(e.KeyCode, ComboBox.DropDownStyle) && !e.Alt)
            {
                HighlightPrevItem(ComboBox.AllowSpinLoop);
            }

            if (e.KeyCode == Keys.Prior && !e.Alt)
            {
                HighlightPrevItem(false, true);
            }

            if (e.KeyCode == Keys.Return && SetSelectedIndexImmediately)
            {
                int hi = GetHotIndex();
                if (hi != -1)
                {
                    SelectComboItem(hi);
                }
            }

            if (ComboBox.DropDownStyle == DropDownStyle.DropDownList)
            {
                var foundItem = ComboBox.GetItemByKeyCode(e.KeyCode);
                if (foundItem != null)
                {
                    ComboBox.SelectedItem = foundItem;
                    _panel.SetHot(ComboBox.SelectedIndex, true);
                }
            }
        }

        /// <summary>
        /// A null owner is ignored, and any other type than C1ComboBox throws. The factory is
        /// rebuilt only when the owner changes, so repeated notifications for the same combo keep
        /// it.
        /// </summary>
        internal override void OnOwnerControlChanged()
        {
            if (OwnerControl == null)
            {
                return;
            }

            if (!(OwnerControl is C1ComboBox))
            {
                throw new ArgumentException();
            }

            if (_itemFactory == null || OwnerControl != _itemFactory.ComboBox)
            {
                _itemFactory = new ComboBoxItemFactory(ComboBox, _panel);
            }
        }

        /// <summary>
        /// Stops itself after the first tick. A selected index of -1 is rejected by CanSetHot, and
        /// in auto-suggest mode the highlight is left alone.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            if (!ComboBox.InAutoSuggestMode)
            {
                _panel.SetHot(ComboBox.SelectedIndex, true, true, true);
            }

            _timer.Stop();
        }
        #endregion ** methods

        #region ** public


        internal int GetHotIndex()
        {
            return _panel.GetHotIndex();
        }

        /// <summary>
        /// An item is shown when its text starts with the filter (case-insensitive, current
        /// culture), or, in Contains mode, contains it anywhere; an empty filter shows all items.
        /// The height is the vertical padding + 8 plus the heights of up to 16 visible items. For
        /// example, padding 4 and three 20 px matches give 12 + 60 = 72. The width is kept.
        /// </summary>
        internal void SetFilter(AutoSuggestMode mode, string filter)
        {
            int totalHeight = ComboBox.Padding.Vertical + 8;
            var length = 0;
            foreach (ComboHtmlItem item in _panel.Children)
            {
                if (filter == "")
                {
                    item.Visible = true;
                }
                else
                {
                    item.Visible = true;
                    int i = item.Text.IndexOf(filter, StringComparison.CurrentCultureIgnoreCase);
                    item.Visible = (i==0) || (mode == AutoSuggestMode.Contains && i >= 0);
                }

                if (item.Visible && length < MaxAutoSuggestItems)
                {
                    totalHeight += item.Height;
                    length++;
                }
            }

            this.Size = new Size(Width, totalHeight);
        }

        /// <summary>
        /// Returns null when index is not below the child count.
        /// </summary>
        internal string GetElementText(int index)
        {
            string text = null;
            if (_panel.Children.Count > index)
            {
                text = ((ComboHtmlItem)_panel.Children[index]).Text;
            }
            return text;
        }

        /// <summary>
        /// In HtmlPattern mode, the bound item's ToString is returned. Otherwise, a fresh item is
        /// built just to read its rendered text.
        /// </summary>
        internal string GetItemText(int index)
        {
            if (ComboBox.ItemMode == ComboItemMode.HtmlPattern && ComboBox.Items.Count > index &&  ComboBox.Items.GetBoundItem(index)!= null)
            {
                return ComboBox.Items.GetBoundItem(index).ToString();
            }

            return InitHtmlItem(index).Text;
        }

        /// <summary>
        /// When the combo has an item at index, the image comes from a freshly built item;
        /// otherwise it comes from the panel child, or is null when neither exists.
        /// </summary>
        internal Image GetHtmlItemImage(int index)
        {
            Image image = null;
            if (_panel.Children.Count > index)
            {
                image = ((ComboHtmlItem)_panel.Children[index]).Image;
            }
            if (ComboBox.Items.Count > index)
            {
                return InitHtmlItem(index).Image;
            }
            return image;
        }

        /// <summary>
        /// The selection follows the highlight unless SetSelectedIndexImmediately is set, in which
        /// case only Return commits it.
        /// </summary>
        internal void HighlightNextItem(bool loop = false, bool page = false)
        {
            int newIdx = _panel.HighlightNextItem(loop, page);
            if (newIdx != -1 && !SetSelectedIndexImmediately)
            {
                SelectComboItem(newIdx);
            }
        }

        internal void HighlightPrevItem(bool loop = false, bool page = false)
        {
            int newIdx = _panel.HighlightPrevItem(loop, page);
            if (newIdx != -1 && !SetSelectedIndexImmediately)
            {
                SelectComboItem(newIdx);
            }
        }

        internal void HandleTooltipShowingEvent(TooltipShowingEventArgs e)
        {
            OnTooltipShowing(e);
        }

        /// <summary>
        /// Repopulates only for a positive width and more items than max(MaxDropDownItems, 100),
        /// narrowed by the scrollbar width. For example, DropDownWidth 150 with a margin of 2 gives
        /// 148; with 250 items that is 148 minus the scrollbar width. With 50 items, nothing
        /// happens.
        /// </summary>
        internal void UpdateCache()
        {
            int preferedWidth = ComboBox.DropDownWidth - _panelPane.Margin.Horizontal;
            if (preferedWidth > 0 && ComboBox.Items.Count > Math.Max(ComboBox.MaxDropDownItems, 100))
            {
                preferedWidth -= SystemInformation.VerticalScrollBarWidth;
                _itemFactory.Populate(preferedWidth);
            }
        }
        #endregion ** public

        #region ** properties

        public C1ComboBox ComboBox
        {
            get
            {
                return (C1ComboBox)OwnerControl;
            }
        }

        /// <summary>
        /// The border is the layout panel's colour showing through the pane's 1 px margin.
        /// Color.Empty drops the margin, so no border strip remains.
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
                if (value == Color.Empty)
                {
                    _panelPane.Margin = new Padding(0);
                }
                else
                {
                    _panelPane.Margin = new Padding(1);
                }
            }
        }

        #endregion ** properties

        #region ** private

        /// <summary>
        /// Each call copies the image list into a key-to-image dictionary (null when the list is
        /// missing or empty), renders the item's HTML, and builds a new item with a cloned default
        /// style.
        /// </summary>
        private ComboHtmlItem InitHtmlItem(int index)
        {
            Dictionary<string, Image> htmlImages = null;
            string html;

            if (ComboBox.ItemsImageList != null && ComboBox.ItemsImageList.Images.Count > 0)
            {
                htmlImages = new Dictionary<string, Image>();
                foreach (string key in ComboBox.ItemsImageList.Images.Keys)
                {
                    htmlImages[key] = ComboBox.ItemsImageList.Images[key];
                }
            }
            html = C1ComboBox.GetHtmlItem(ComboBox.Items[index], ComboBox.ActualHtmlPattern, ComboBox.ItemMode, ComboBox.ItemsDisplayMember);

            return new ComboHtmlItem(ComboBox.Style.DefaultItem.Clone(), ComboBox, index, htmlImages, ComboBox.IsRightToLeft) {Html = html };
        }

        /// <summary>
        /// Right counts as Down, and Left as Up in IsUpKey, only in DropDownList style.
        /// </summary>
        private bool IsDownKey(Keys keyCode, DropDownStyle dropDownStyle)
        {
            if (keyCode == Keys.Down)
            {
                return true;
            }

            if (dropDownStyle == DropDownStyle.DropDownList && keyCode == Keys.Right)
            {
                return true;
            }

            return false;
        }

        private bool IsUpKey(Keys keyCode, DropDownStyle dropDownStyle)
        {
            if (keyCode == Keys.Up)
            {
                return true;
            }

            if (dropDownStyle == DropDownStyle.DropDownList && keyCode == Keys.Left)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Outside auto-suggest, the child index is used directly. In auto-suggest mode, the
        /// child's text is looked up among the bound items instead, giving -1 when it is not found.
        /// </summary>
        private void SelectComboItem(int newIdx)
        {
            if (!ComboBox.InAutoSuggestMode)
            {
                ComboBox.SelectedIndex = newIdx;
            }
            else
            {
                string content = ((ComboHtmlItem)_panel.Children[newIdx]).Text;
                int i = ComboBox.FindTextInBoundItems(content);
                ComboBox.SelectedIndex = i;
            }
        }

        /// <summary>
        /// Setting BorderColor also adjusts the pane margin.
        /// </summary>
        private void ApplyStyle()
        {
            RightToLeft = ComboBox.RightToLeft;
            BackColor = ComboBox.Style.DropDownBackColor;
            BorderColor = ComboBox.Style.DropDownBorderColor;
        }

        /// <summary>
        /// The width is DropDownWidth minus the pane margins, less the scrollbar width when there
        /// are more items than max(MaxDropDownItems, 100). Populate returns the content size used
        /// for the form. This needs _itemFactory, which is created when the owner is set.
        /// </summary>
        private void UpdatePane()
        {
            int preferedWidth = ComboBox.DropDownWidth - _panelPane.Margin.Horizontal;
            if (preferedWidth > 0 && ComboBox.Items.Count > Math.Max(ComboBox.MaxDropDownItems, 100))
            {
                preferedWidth -= SystemInformation.VerticalScrollBarWidth;
            }

            Size size = _itemFactory.Populate(preferedWidth);

            RightToLeft = _xv.RightToLeft = ComboBox.RightToLeft;
            Size = CalcDropDownFormSize(ComboBox.Size.Width, size);
        }

        /// <summary>
        /// Width is the pane width plus margins. With FixedWidth, the scrollbar width is added for
        /// large lists; without it, the width is at least the owner's width. With MaxDropDownItems
        /// 0, the height is the content height capped at half of (screen height minus owner height)
        /// and at MaximumSize. Otherwise it is based on the first item's height. For example, 8 of
        /// 20 items at 18 px, padding 2 and margin 2 give 144 + 4 + 2 = 150, capped by the larger
        /// gap above or below the owner.
        /// </summary>
        private Size CalcDropDownFormSize(int ownerControlWidth, Size internalPaneSize)
        {
            C1ComboBox ownerControl = ComboBox;
            int maxDropDownItems = ownerControl.MaxDropDownItems;
            int w = internalPaneSize.Width + _panelPane.Margin.Horizontal;
            if (ownerControl.FixedWidth)
            {
                if (ownerControl.Items.Count > Math.Max(maxDropDownItems, 100))
                {
                    w += SystemInformation.VerticalScrollBarWidth;
                }
            }
            else
            {
                w = Math.Max(ownerControlWidth, w);
            }

            int h = 0;
            int screenHeight;
            if (ownerControl.IsHandleCreated)
            {
                screenHeight = Screen.FromHandle(ownerControl.Handle).WorkingArea.Height;
            }
            else
            {
                screenHeight = Screen.PrimaryScreen.WorkingArea.Height;
            }

            if (maxDropDownItems == 0)
            {
                h = internalPaneSize.Height + _panelPane.Margin.Vertical;
                int half = (screenHeight - ownerControl.Height) / 2;

                h = Math.Min(h, half);
                if (MaximumSize.Height > 0)
                {
                    h = Math.Min(h, MaximumSize.Height);
                }
            }
            else
            {
                int minHeigth = _panel.MinItemHeight;
                if (_panel.Children.Count > 0)
                {
                    minHeigth = _panel.Children[0].Height * Math.Min(maxDropDownItems, _panel.Children.Count);
                }

                //normal item height
                int normalHeigth = minHeigth + ownerControl.Style.Padding * 2;
                h = normalHeigth + _panelPane.Margin.Vertical;

                var owner = ownerControl;
                // Needs the combo to have a parent to map its bounds to the screen.
                Rectangle rect = owner.Parent.RectangleToScreen(owner.Bounds);
                int spaceAvailable = Math.Max(rect.Top, screenHeight - rect.Bottom);

                if (h > spaceAvailable)
                {
                    h = spaceAvailable;
                }
            }

            // Without FixedWidth, content taller than the chosen height gets room for the vertical
            // scrollbar; for example, 360 px of items in a 150 px form.
            if (!ownerControl.FixedWidth
                && internalPaneSize.Height > h)
            {
                w += SystemInformation.VerticalScrollBarWidth;
            }

            if (MinimumSize.Width > 0)
            {
                w = Math.Max(w, MinimumSize.Width);
            }

            if (MaximumSize.Width > 0)
            {
                w = Math.Min(w, MaximumSize.Width);
            }

            return new Size(w, h);
        }

        /// <summary>
        /// False between the form being shown and the timer's first tick.
        /// </summary>
        private bool IsInitialized
        {
            get
            {
                return !_timer.Enabled;
            }
        }
        #endregion ** private
    }
}
