/*
 * Shows a combo box's option list as a popup, sizes and places it against the owner and the
 * screen, and passes key and wheel input to the combo box when the popup itself holds focus. A
 * press on an option starts a scroll mode in the nested view. Dragging above or below the list
 * then sets a shared scroll direction, and a single static 80 ms timer moves the highlight that
 * way on the form stored in _scrollingForm. Releasing the button stops the timer and clears that
 * form, so only one popup scrolls at a time. PreparePopupLocation resets the scroll panel and
 * returns false, and UpdatePopupLocation computes the final bounds and the grip side.
 */
namespace C1.Win.GaldaZoPanel
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Framework;

    internal class ComboBoxPopupForm : BasePopupForm
    {
        private XInputComboBox _comboBox;
        private XInputComboBoxPane _pane;
        private XInputOption _lastHighlightedOption;
        /// <summary>
        /// These three statics are shared by every instance: one timer, the form it drives, and the
        /// direction set by the view's mouse handlers (-1 up, 1 down, 0 idle).
        /// </summary>
        private static Timer _scrollingTimer;
        private static ComboBoxPopupForm _scrollingForm;
        private static int _scrollDirection;

        static ComboBoxPopupForm()
        {
            _scrollingTimer = new Timer();
            _scrollingTimer.Tick += OnScrollingTimerTick;
            // The timer fires every 80 ms and calls MoveHighlight once per tick while a direction
            // is set.
            _scrollingTimer.Interval = 80;
        }

        private static void OnScrollingTimerTick(object sender, EventArgs e)
        {
            ComboBoxPopupForm scrollingForm = _scrollingForm;
            // A tick with no registered form or a zero direction does nothing, so the timer can
            // keep running while the pointer rests inside the list.
            if (scrollingForm != null && _scrollDirection != 0)
            {
                scrollingForm.MoveHighlight(_scrollDirection);
            }
        }

        /// <summary>
        /// Editable combos leave focus in their text box. Non-editable ones make the popup
        /// focusable and turn off posting on Enter and cancelling on Escape; the key overrides
        /// below then route input to the combo box.
        /// </summary>
        public ComboBoxPopupForm(XInputComboBox comboBox)
            : base(comboBox)
        {
            _comboBox = comboBox;
            _pane = comboBox.ComboBoxPane;
            AlwaysPostChanges = true;
            if (comboBox.CustomStyle)
            {
                PlainBorders = true;
            }
            if (!comboBox.Editable)
            {
                Focusable = true;

                NoPostOnEnter = true;
                NoCancelOnEscape = true;
            }
        }

        internal XInputComboBox XInputComboBox
        {
            get { return _comboBox; }
        }

        internal XInputComboBoxPane ComboBoxPane
        {
            get { return _pane; }
        }

        internal XInputOption LastHighlightedOption
        {
            get { return _lastHighlightedOption; }
            set
            {
                _lastHighlightedOption = value;
            }
        }

        /// <summary>
        /// Does nothing until a mouse press has recorded an option. Otherwise the combo box returns
        /// the option reached from it in the given direction, and that option becomes the start
        /// point for the next timer tick.
        /// </summary>
        internal void MoveHighlight(int direction)
        {
            XInputOption lastHighlightedOption = _lastHighlightedOption;
            if (lastHighlightedOption != null)
            {
                _lastHighlightedOption = _comboBox.MoveHighlight(lastHighlightedOption, direction);
            }
        }

        protected override Image PopupBackground
        {
            get 
            {
                // The theme's combo popup image is used unless the panel has a custom style.
                GaldaZoPanel panel = OwnerDropDown.InputComponent.InputPanel;
                if (!panel.CustomStyle)
                {
                    return panel.ThemeStyleSet.Theme.ComboBoxPopupBackground;
                }
                return base.PopupBackground;
            }
        }

        internal override XView CreateXView()
        {
            return new ComboBoxPopupXView(this);
        }

        /// <summary>
        /// Resets the vertical scroll bar, scroll position and widths to -1 before the pane is
        /// measured; UpdatePopupLocation later sets the concrete sizes. Returns false, whereas
        /// MenuPopupForm's version does the whole placement itself and returns true.
        /// </summary>
        protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
        {
            var scrollBarPanel = _pane.ScrollBarPanel;
            scrollBarPanel.ScrollBars = ScrollBars.Vertical;
            scrollBarPanel.ScrollablePanel.ScrollPosition = Point.Empty;
            scrollBarPanel.ContentElement.Width = -1;
            scrollBarPanel.Width = -1;

            return false;
        }

        /// <summary>
        /// The 4 added to width and height is padding around the pane. Example: a 200 px list with
        /// no grip, owner top 680 and bottom 700, screen bottom 768. Height 204 overflows below, so
        /// y = 680 - 204 = 476, which fits, and the grip goes on top.
        /// </summary>
        protected override void UpdatePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
        {
            var scrollBarPanel = _pane.ScrollBarPanel;
            int contentHeight = _comboBox.GetPreferableItemListHeight();
            scrollBarPanel.Height = contentHeight;

            int gripPanelHeight = _comboBox.GripHandleVisible ? _pane.GripPanel.Height : 0;
            int maxContentHeight = _comboBox.GetMaxItemListHeight();
            // The pane cannot shrink below the grip plus 40 px of list, or the full maximum list
            // height when that is smaller; for example, a maximum of 30 gives 30.
            _pane.MinHeight = gripPanelHeight + Math.Min(maxContentHeight, 40);

            height = gripPanelHeight + contentHeight + 4;

            int contentWidth = _pane.Width;
            scrollBarPanel.ContentElement.Width = contentWidth;
            width = contentWidth + 4;

            Rectangle ownerRect = ownerBounds;
            Rectangle visibleScreenRect = Screen.FromControl(GetHostControl()).Bounds;

            bool gripOnTop = false;

            y = ownerRect.Bottom;
            if (y + height > visibleScreenRect.Bottom)
            {
                y = ownerRect.Top - height;
                if (y >= visibleScreenRect.Top)
                {
                    gripOnTop = true;
                }
                else
                {
                    // When the popup fits on neither side, it takes the larger gap between owner
                    // and screen edge, with ties going below. The height is cut to that gap and
                    // the scroll panel shrinks to match.
                    if (ownerRect.Top - visibleScreenRect.Top > visibleScreenRect.Bottom - ownerRect.Bottom)
                    {
                        gripOnTop = true;
                        y = visibleScreenRect.Top;
                        height = ownerRect.Top - y;
                    }
                    else
                    {
                        y = ownerRect.Bottom;
                        height = visibleScreenRect.Bottom - y;
                    }
                    scrollBarPanel.Height = height - gripPanelHeight - 4;
                }
            }

            // A vertical scroll bar is forced when the list area is smaller than
            // GetMaxItemListHeight or when a grip handle is shown, and its width is added to the
            // popup; otherwise scroll bars are removed.
            if (height - gripPanelHeight - 4 < maxContentHeight || _comboBox.GripHandleVisible)
            {
                scrollBarPanel.ForceScrollBars = true;
                contentWidth += scrollBarPanel.ScrollBarVertical.Width;
                scrollBarPanel.Width = contentWidth;
                width = contentWidth + 4;
            }
            else
            {
                scrollBarPanel.ForceScrollBars = false;
                scrollBarPanel.ScrollBars = ScrollBars.None;
            }

            // The popup is never narrower than the owner. The extra width goes to the content,
            // less the scroll bar width when one is forced.
            if (width < ownerRect.Width)
            {
                width = ownerRect.Width;
                contentWidth = width - 4;
                scrollBarPanel.Width = contentWidth;
                if (scrollBarPanel.ForceScrollBars)
                {
                    contentWidth -= scrollBarPanel.ScrollBarVertical.Width;
                }
                scrollBarPanel.ContentElement.Width = contentWidth;
            }

            // The popup is left-aligned with the owner, then shifted left to stay on screen. It is
            // finally clamped to the screen's left edge, which wins when the popup is wider than
            // the screen.
            x = ownerRect.X;
            if (x + width > visibleScreenRect.Right)
            {
                x = visibleScreenRect.Right - width;
            }
            if (x < visibleScreenRect.Left)
            {
                x = visibleScreenRect.Left;
            }

            _pane.GripOnTop = gripOnTop;
        }

        protected override void OnDroppedDown()
        {
            base.OnDroppedDown();
            // An editable combo keeps keyboard focus in its text box while the list is open.
            if (!Focusable)
            {
                TextBox box = _comboBox.TextBoxControl;
                if (!box.Focused)
                {
                    box.Focus();
                }
            }
            _pane.FirstLayout = true;
        }

        protected override void OnCloseUp()
        {
            // The highlight is cleared before the base close-up runs.
            _comboBox.HighlightedOption = null;
            base.OnCloseUp();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Only a focusable (non-editable) popup passes keys on. They are raised first as the
            // input component's events and reach the combo's own processing only if no handler
            // marked them handled.
            if (Focusable && !e.Handled)
            {
                _comboBox.InputComponent.RaiseKeyDown(e);
                if (!e.Handled)
                {
                    _comboBox.ProcessKeyDown(e);
                }
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (Focusable && !e.Handled)
            {
                _comboBox.InputComponent.RaiseKeyUp(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (Focusable && !e.Handled)
            {
                _comboBox.InputComponent.RaiseKeyPress(e);
                if (!e.Handled)
                {
                    _comboBox.ProcessKeyPress(e);
                }
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (Focusable)
            {
                // Wheel input over a focusable popup goes to the same handler the combo's text box
                // uses.
                _comboBox.TextBox_MouseWheel(null, e);
            }
        }

        private class ComboBoxPopupXView : XView
        {
            private ComboBoxPopupForm _form;
            /// <summary>
            /// This flag is true between a press on an option and the next mouse release.
            /// </summary>
            private bool _scrollMode;

            internal ComboBoxPopupXView(ComboBoxPopupForm form)
            {
                _form = form;
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                base.OnMouseDown(e);
                var item = CapturedElement as InputOptionElement;
                if (item != null)
                {
                    // A press on an option starts scroll mode. The option becomes the highlight
                    // anchor, capture moves to the pane, the direction starts at zero, and the
                    // shared timer starts for this form.
                    _scrollMode = true;
                    _form.LastHighlightedOption = item.Owner;
                    this.CapturedElement = _form.ComboBoxPane;
                    _scrollDirection = 0;
                    _scrollingForm = _form;
                    _scrollingTimer.Start();
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                if (_scrollMode)
                {
                    // Ending scroll mode stops the shared timer. If the button is released away
                    // from an option, the combo's highlight is dropped as well.
                    _scrollingForm = null;
                    _scrollingTimer.Stop();
                    if (_form.LastHighlightedOption != null && !(HoveredElement is InputOptionElement))
                    {
                        _form.XInputComboBox.HighlightedOption = null;
                    }
                    _form.LastHighlightedOption = null;
                    this.CapturedElement = null;
                    _scrollMode = false;
                }
                base.OnMouseUp(e);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                // InternalHotChange is on only while the base class updates hover state.
                _form.InternalHotChange = true;
                base.OnMouseMove(e);
                _form.InternalHotChange = false;

                var item = HoveredElement as InputOptionElement;

                XInputComboBox combo = _form.XInputComboBox;
                // Moves within 1,500,000 ticks (0.15 s) of combo.DeadMouseEnterTime are ignored
                // and also stop any auto-scroll.
                if (DateTime.UtcNow.Ticks - combo.DeadMouseEnterTime < 1500000L)
                {
                    _scrollDirection = 0;
                    return;
                }

                // Hovering an option highlights it. In scroll mode it also stops scrolling and
                // makes that option the new anchor.
                if (item != null)
                {
                    if (_scrollMode)
                    {
                        _scrollDirection = 0;
                        _form.LastHighlightedOption = item.Owner;
                    }
                    combo.HighlightedOption = item.Owner;
                }
                else if (_scrollMode && _form.LastHighlightedOption != null)
                {
                    // Off the options while dragging, above the scroll panel scrolls up and below
                    // it scrolls down. Beside it, within its height, the highlight and the anchor
                    // are cleared, so later timer ticks do nothing.
                    var contentRect = GetBounds(_form.ComboBoxPane.ScrollBarPanel);
                    if (e.Y <= contentRect.Top)
                    {
                        _scrollDirection = -1;
                    }
                    else if (e.Y >= contentRect.Bottom)
                    {
                        _scrollDirection = 1;
                    }
                    else
                    {
                        _scrollDirection = 0;
                        if (!contentRect.Contains(e.X, e.Y))
                        {
                            _form.LastHighlightedOption = null;
                            combo.HighlightedOption = null;
                        }
                    }
                }
            }

            protected override void OnMouseWheel(MouseEventArgs e)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                // The wheel is offered to the element under the pointer and then to each ancestor.
                // The first enabled one that reports handling it ends the search and marks the
                // event handled when it carries a Handled flag.
                for (Element el = HitTest(); el != null; el = el.Parent)
                {
                    if (el.Enabled && el.OnMouseWheel(e))
                    {
                        var he = e as HandledMouseEventArgs;
                        if (he != null)
                        {
                            he.Handled = true;
                        }
                        return;
                    }
                }

                // Pokud nebude obsah scrollovat, tak se alespoň scrolluje combo pod popupem.
                base.OnMouseWheel(e);
            }
        }
    }
}
