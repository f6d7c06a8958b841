/*
 * Shows an input menu's items in a popup, limits its height to MaxDropDownItems visible items, and
 * places it either beside the owner or below it. On drop-down it collects the visible, enabled
 * buttons and submenus into _items, which the keyboard handlers walk by item, by page, or to
 * either end. Every highlight change goes through SetHighlighted, which keeps a single
 * _highlightedItem lit. The nested view turns mouse hover into highlights but ignores moves for
 * 0.2 s after the static DropDownTick that all menu popups share. Close-up clears the highlight
 * and the item list.
 */
namespace C1.Win.GaldaZoPanel
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using C1.Framework;

    internal class MenuPopupForm : BasePopupForm
    {
        private XInputElement _highlightedItem;
        private XInputMenu _menu;

        /// <summary>
        /// This list sets the keyboard navigation order; it is filled on drop-down and emptied on
        /// close-up.
        /// </summary>
        private List<XInputElement> _items = new List<XInputElement>();

        /// <summary>
        /// Menu popups always take focus and do not post on Enter or cancel on Escape; OnKeyPress
        /// handles those two keys instead.
        /// </summary>
        public MenuPopupForm(XInputMenu ownerMenu)
            : base(ownerMenu)
        {
            _menu = ownerMenu;
            AlwaysPostChanges = true;
            Focusable = true;
            NoPostOnEnter = true;
            NoCancelOnEscape = true;
            if (ownerMenu.NoHideOnItemClick)
            {
                NoHideOnItemClick = true;
            }
            if (ownerMenu.CustomStyle)
            {
                PlainBorders = true;
            }
        }

        internal XInputMenu XInputMenu
        {
            get { return _menu; }
        }

        protected override Image PopupBackground
        {
            get
            {
                GaldaZoPanel panel = OwnerDropDown.InputComponent.InputPanel;
                if (!panel.CustomStyle)
                {
                    return panel.ThemeStyleSet.Theme.MenuPopupBackground;
                }
                return base.PopupBackground;
            }
        }

        /// <summary>
        /// Measures the pane at its natural size and trims it to MaxDropDownItems. It then places
        /// it beside or below the owner within the working area of the owner's screen, sets every
        /// size and position itself, and returns true.
        /// </summary>
        protected override bool PreparePopupLocation(ref int x, ref int y, ref int width, ref int height, Rectangle ownerBounds)
        {
            XInputMenuPane menuPane = (XInputMenuPane)OwnerDropDown.DropDownPane;
            int maxDropDownItems = _menu.MaxDropDownItems;
            ScrollablePanel scrollablePanel = menuPane.ScrollablePanel;

            menuPane.StackPanel.ScrollPosition = Point.Empty;
            scrollablePanel.Width = -1;
            scrollablePanel.Height = -1;
            menuPane.ItemPanel.Width = -1;

            // The layout measures items with a Graphics object created from the view.
            using (Graphics g = this.XView.CreateGraphics())
            {
                scrollablePanel.Layout(g);
            }

            width = scrollablePanel.Width;
            height = scrollablePanel.Height;

            // Trailing item heights are dropped until only MaxDropDownItems remain, and
            // StackPanel.ButtonSize is then added once. Example: ten visible 20 px items, limit 6
            // and ButtonSize 16 give 200 - 4*20 + 16 = 136. A limit of zero or less, or no items,
            // keeps the full height.
            if (maxDropDownItems > 0 && menuPane.Items.Count > 0)
            {
                List<int> itemHeights = new List<int>(menuPane.Items.Count);
                FillHeightsList(itemHeights, menuPane.Items);

                int num = itemHeights.Count;
                while (num > maxDropDownItems)
                {
                    num--;
                    height = height - itemHeights[num];
                }
                if (num < itemHeights.Count)
                {
                    height = height + menuPane.StackPanel.ButtonSize;
                }
            }

            menuPane.StackPanel.Size = new Size(width, height);

            int gripStripHeight = 0;
            if (_menu.GripHandleVisible)
            {
                gripStripHeight = menuPane.GripPanel.Height;
                menuPane.GripPanel.Width = scrollablePanel.Width;
            }

            // The pane's height is bounded by the grip plus min(height, 72) and by the grip plus
            // the full content height.
            menuPane.MinHeight = gripStripHeight + Math.Min(height, 72);
            menuPane.MaxHeight = gripStripHeight + scrollablePanel.Height;

            height = height + gripStripHeight;
            int paddingSize = 0;
            // The 4 pixels of padding apply only with plain borders or a background image.
            if (PlainBorders || PopupBackground != null)
            {
                paddingSize = 4;
            }
            width = width + paddingSize;
            height = height + paddingSize;

            Rectangle ownerRect = ownerBounds;
            Rectangle visibleScreenRect = Screen.FromRectangle(ownerRect).WorkingArea;
            bool gripOnTop = false;

            // Beside the owner, the popup tries the right side with a 1 px gap, then the left
            // side. If both leave the screen, it sits flush against the screen's right edge.
            if (OwnerDropDown.StickPopupToSideBorder)
            {
                x = ownerRect.Right + 1;
                if (x + width > (visibleScreenRect.Right))
                {
                    x = ownerRect.Left - width - 1;
                    if (x < visibleScreenRect.Left)
                    {
                        x = visibleScreenRect.Right - width;
                    }
                }

                y = ownerRect.Top;
                // If it is too tall from the owner's top, it slides up until its bottom meets the
                // screen bottom, with the grip on top. If that pushes it past the top, it fills
                // the screen height and the stack panel shrinks to fit.
                if (y + height > visibleScreenRect.Bottom)
                {
                    y = visibleScreenRect.Bottom - height;
                    if (y >= visibleScreenRect.Top)
                    {
                        gripOnTop = true;
                    }
                    else
                    {
                        y = visibleScreenRect.Top;
                        height = visibleScreenRect.Bottom - y;
                        menuPane.StackPanel.Height = height - gripStripHeight - paddingSize;
                    }
                }
            }
            else
            {
                // Below the owner, the popup is left-aligned and pulled left to stay on screen. A
                // popup narrower than the owner is widened to the owner's width only when it was
                // not moved and starts on screen; the stack, scroll and item panels then get that
                // width less the padding.
                x = ownerRect.X;
                if (x + width > visibleScreenRect.Right)
                {
                    x = visibleScreenRect.Right - width;
                }
                else if (width < ownerRect.Width && x >= visibleScreenRect.Left)
                {
                    width = ownerRect.Width;
                    int w = width - paddingSize;
                    menuPane.StackPanel.Width = w;
                    menuPane.ScrollablePanel.Width = w;
                    menuPane.ItemPanel.Width = w;
                }

                y = ownerRect.Bottom;
                // The popup goes below the owner, or above it with the grip on top. If neither
                // fits, the larger gap wins, with ties going above where the combo popup sends
                // them below. The height and stack panel then shrink to that gap.
                if (y + height > visibleScreenRect.Bottom)
                {
                    y = ownerRect.Top - height;
                    if (y >= visibleScreenRect.Top)
                    {
                        gripOnTop = true;
                    }
                    else
                    {
                        if (visibleScreenRect.Bottom - ownerRect.Bottom > ownerRect.Top - visibleScreenRect.Top)
                        {
                            y = ownerRect.Bottom;
                            height = visibleScreenRect.Bottom - y;
                        }
                        else
                        {
                            y = visibleScreenRect.Top;
                            height = ownerRect.Top - y;
                            gripOnTop = true;
                        }
                        menuPane.StackPanel.Height = height - gripStripHeight - paddingSize;
                    }
                }
            }

            // A final clamp keeps the left edge on screen even when the popup is wider than the
            // screen.
            if (x < visibleScreenRect.Left)
            {
                x = visibleScreenRect.Left;
            }
            menuPane.GripOnTop = gripOnTop;
            return true;
        }

        /// <summary>
        /// Hidden items are skipped so the trimming in PreparePopupLocation counts only items that
        /// are shown.
        /// </summary>
        private void FillHeightsList(List<int> list, ElementList items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Element el = items[i];
                if (el.Visible)
                {
                    list.Add(el.Height);
                }
            }
        }

        /// <summary>
        /// Maps an item to the element whose hot and pressed flags show the highlight and whose
        /// click runs the item; other item types give null.
        /// </summary>
        private InputBaseButtonElement GetButtonElement(XInputElement item)
        {
            InputBaseButtonElement buttonElement = null;
            if (item is XInputButton)
            {
                buttonElement = ((XInputButton)item).ButtonElement;
            }
            else if (item is XInputSplitButton)
            {
                buttonElement = ((XInputSplitButton)item).ButtonElement;
            }
            else if (item is XInputMenu)
            {
                buttonElement = ((XInputMenu)item).DropDownElement;
            }
            return buttonElement;
        }

        /// <summary>
        /// Keeps at most one item in _highlightedItem. Highlighting the current item again does
        /// nothing. Highlighting another item first clears the old one, unless it is a drop-down
        /// that is still open, so a parent entry stays lit while its submenu shows. Passing null
        /// with true clears the current highlight and the hovered element.
        /// </summary>
        internal void SetHighlighted(XInputElement item, bool highlight)
        {
            if (highlight)
            {
                if (item == _highlightedItem)
                {
                    return;
                }
                if (_highlightedItem != null)
                {
                    if (!(_highlightedItem is XInputDropDown) || !((XInputDropDown)_highlightedItem).IsDroppedDown)
                    {
                        SetHighlighted(_highlightedItem, false);
                    }
                }
            }
            if (item != null)
            {
                Element buttonElement = GetButtonElement(item);
                // InternalHotChange is forced on while the flags change, then restored to its
                // previous value rather than cleared, so nested calls leave it as the caller set
                // it.
                bool internalHotChange = this.InternalHotChange;
                this.InternalHotChange = true;
                if (highlight)
                {
                    buttonElement.IsHot = true;
                    _highlightedItem = item;

                    // A newly highlighted item is scrolled into view and made the stack panel's
                    // hot element.
                    XInputMenuPane menuPane = (XInputMenuPane)OwnerDropDown.DropDownPane;
                    menuPane.ScrollablePanel.ScrollIntoView(item);
                    menuPane.StackPanel.SetHotElement(item);
                }
                else
                {
                    buttonElement.IsPressed = false;
                    buttonElement.IsHot = false;
                    if (item == _highlightedItem)
                    {
                        _highlightedItem = null;
                    }
                }
                this.InternalHotChange = internalHotChange;
            }
            else
            {
                XInputElement.UpdateHoveredElement(null);
            }
        }

        internal override XView CreateXView()
        {
            return new MenuPopupXView(this);
        }

        protected override void OnDroppedDown()
        {
            base.OnDroppedDown();

            // Only visible, enabled buttons and submenus can be reached by keyboard; split buttons
            // and other items are skipped.
            _items.Clear();
            InputComponentCollection items = _menu.InputMenu.Items;
            for (int i = 0; i < items.Count; i++)
            {
                XInputElement item = items[i].XInputElement;
                if (item.Visible && item.Enabled)
                {
                    if (item is XInputButton || item is XInputMenu)
                    {
                        _items.Add(item);
                    }
                }
            }
            // The menu opens with nothing highlighted.
            SetHighlighted(null, true);
        }

        protected override void OnCloseUp()
        {
            base.OnCloseUp();
            SetHighlighted(null, true);
            _items.Clear();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Zavření popupu při stisku klávesy "Alt + šipka nahoru"
            if (e.Modifiers == Keys.Alt && e.KeyCode == Keys.Up &&
                !_menu.MenuItemMode && !e.Handled)
            {
                e.Handled = true;
                ClosePopup();
                return;
            }

            // Holding any modifier, or receiving a key that is already handled, ends processing
            // here.
            if (e.Handled || e.Modifiers != Keys.None)
            {
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Up:
                    PreviousItem();
                    break;
                case Keys.Down:
                    NextItem();
                    break;
                case Keys.PageUp:
                    PreviousPage();
                    break;
                case Keys.PageDown:
                    NextPage();
                    break;
                case Keys.Home:
                    FirstItem();
                    break;
                case Keys.End:
                    LastItem();
                    break;
                // Right opens the highlighted submenu, and Left returns to the parent menu in
                // MenuItemMode. Each marks the key handled only when it acted, and unlisted keys
                // stay unhandled.
                case Keys.Right:
                    if (_highlightedItem is XInputMenu)
                    {
                        ((XInputMenu)_highlightedItem).DropDownElement.PerformClick();
                        e.Handled = true;
                    }
                    return;
                case Keys.Left:
                    if (_menu.MenuItemMode)
                    {
                        ReturnToParentMenu();
                        e.Handled = true;
                    }
                    return;
                case Keys.F4:
                    // F4 closes the whole popup chain, not only this menu.
                    CloseAllPopups();
                    break;
                default:
                    return;
            }
            // Navigation keys and F4 are marked handled even when the list is empty.
            e.Handled = true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled)
            {
                return;
            }

            switch (e.KeyChar)
            {
                // Enter closes all popups when item clicks do not hide the menu, and otherwise
                // clicks the highlighted item. Space clicks the highlighted item only in that
                // no-hide mode and is otherwise left unhandled.
                case '\r':
                    if (NoHideOnItemClick)
                    {
                        CloseAllPopups();
                    }
                    else if (_highlightedItem != null)
                    {
                        GetButtonElement(_highlightedItem).PerformClick();
                    }
                    e.Handled = true;
                    return;
                case ' ':
                    if (NoHideOnItemClick)
                    {
                        if (_highlightedItem != null)
                        {
                            GetButtonElement(_highlightedItem).PerformClick();
                        }
                        e.Handled = true;
                    }
                    return;
                // Escape closes only this menu level.
                case '\x001b':
                    ReturnToParentMenu();
                    e.Handled = true;
                    break;
            }
        }

        private void ReturnToParentMenu()
        {
            // StayHotOnCloseUp is on only while the menu closes, then it is reset.
            _menu.StayHotOnCloseUp = true;
            _menu.IsDroppedDown = false;
            _menu.StayHotOnCloseUp = false;
        }

        /// <summary>
        /// Up moves back one item and wraps from the first to the last. With nothing highlighted,
        /// or a highlight missing from _items, it goes to the first item. Example: with five items,
        /// a highlight at index 0 moves to 4.
        /// </summary>
        private void PreviousItem()
        {
            if (_items.Count > 0)
            {
                int highlightedIndex = 0;
                if (_highlightedItem != null)
                {
                    highlightedIndex = _items.IndexOf(_highlightedItem);
                    if (highlightedIndex > 0)
                    {
                        highlightedIndex--;
                    }
                    else if (highlightedIndex == 0)
                    {
                        highlightedIndex = _items.Count - 1;
                    }
                    else
                    {
                        highlightedIndex = 0;
                    }
                }
                SetHighlighted(_items[highlightedIndex], true);
                // Hover state is cleared after each keyboard move so the mouse's hovered element
                // does not compete with the keyboard highlight.
                XInputElement.UpdateHoveredElement(null);
            }
        }

        /// <summary>
        /// Down moves forward one item, wrapping from the last item, or from an item not in the
        /// list, to the first.
        /// </summary>
        private void NextItem()
        {
            if (_items.Count > 0)
            {
                int highlightedIndex = 0;
                if (_highlightedItem != null)
                {
                    highlightedIndex = _items.IndexOf(_highlightedItem);
                    if (highlightedIndex >= 0 && highlightedIndex < _items.Count - 1)
                    {
                        highlightedIndex++;
                    }
                    else
                    {
                        highlightedIndex = 0;
                    }
                }
                SetHighlighted(_items[highlightedIndex], true);
                XInputElement.UpdateHoveredElement(null);
            }
        }

        /// <summary>
        /// Page Up steps back MaxDropDownItems items, clamping at 0, and wraps to the last item
        /// only from index 0. Example: with limit 5, index 7 gives 2 and index 3 gives 0. Without a
        /// positive limit it does nothing.
        /// </summary>
        private void PreviousPage()
        {
            if (_items.Count > 0 && _menu.MaxDropDownItems > 0)
            {
                int highlightedIndex = 0;
                if (_highlightedItem != null)
                {
                    highlightedIndex = _items.IndexOf(_highlightedItem);
                    if (highlightedIndex > 0)
                    {
                        highlightedIndex = highlightedIndex - _menu.MaxDropDownItems;
                        if (highlightedIndex < 0)
                        {
                            highlightedIndex = 0;
                        }
                    }
                    else if (highlightedIndex == 0)
                    {
                        highlightedIndex = _items.Count - 1;
                    }
                    else
                    {
                        highlightedIndex = 0;
                    }
                }
                SetHighlighted(_items[highlightedIndex], true);
                XInputElement.UpdateHoveredElement(null);
            }
        }

        /// <summary>
        /// Page Down steps forward MaxDropDownItems items and stops at the last one without
        /// wrapping. Example: with eight items and limit 5, index 4 gives 9, which is clamped to 7.
        /// </summary>
        private void NextPage()
        {
            if (_items.Count > 0 && _menu.MaxDropDownItems > 0)
            {
                int highlightedIndex = 0;
                if (_highlightedItem != null)
                {
                    highlightedIndex = _items.IndexOf(_highlightedItem);
                    if (highlightedIndex < 0)
                    {
                        highlightedIndex = 0;
                    }
                    else
                    {
                        highlightedIndex = highlightedIndex + _menu.MaxDropDownItems;
                        if (highlightedIndex >= _items.Count)
                        {
                            highlightedIndex = _items.Count - 1;
                        }
                    }
                }
                SetHighlighted(_items[highlightedIndex], true);
                XInputElement.UpdateHoveredElement(null);
            }
        }

        internal void FirstItem()
        {
            if (_items.Count > 0)
            {
                SetHighlighted(_items[0], true);
                XInputElement.UpdateHoveredElement(null);
            }
        }

        private void LastItem()
        {
            if (_items.Count > 0)
            {
                SetHighlighted(_items[_items.Count - 1], true);
                XInputElement.UpdateHoveredElement(null);
            }
        }

        #region Internal Members ************************

        /// <summary>
        /// One timestamp in DateTime ticks is shared by every menu popup; mouse moves within
        /// 2,000,000 ticks (0.2 s) after it are ignored.
        /// </summary>
        private static long _dropDownTick;

        internal static long DropDownTick
        {
            get { return _dropDownTick; }
        }

        internal static void UpdateDropDownTick()
        {
            _dropDownTick = DateTime.UtcNow.Ticks;
        }

        #endregion

        #region Internal Classes ************************

        private class MenuPopupXView : XView
        {
            private MenuPopupForm _form;

            internal MenuPopupXView(MenuPopupForm form)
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
                // Capture is released after every press except while the form is resizing.
                if (!_form.InternalResizing)
                {
                    CapturedElement = null;
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                base.OnMouseUp(e);
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                if (this.IsDisposed)
                {
                    return;
                }

                // While the form is resizing, moves go straight to the base view with no highlight
                // changes.
                if (_form.InternalResizing)
                {
                    base.OnMouseMove(e);
                    return;
                }

                if (DateTime.UtcNow.Ticks > DropDownTick + 2000000L)
                {
                    _form.InternalHotChange = true;
                    base.OnMouseMove(e);
                    _form.InternalHotChange = false;

                    Element el = this.HoveredElement;
                    XInputElement item = null;
                    // The hovered button, menu or split button element is mapped to its owning
                    // item, which is highlighted and recorded as hovered; any other element clears
                    // the highlight.
                    if (el is InputButtonElement)
                    {
                        item = ((InputButtonElement)el).Owner;
                    }
                    else if (el is InputMenuElement)
                    {
                        item = ((InputMenuElement)el).Owner;
                    }
                    else if (el is InputSplitButtonElement)
                    {
                        item = ((InputSplitButtonElement)el).Owner;
                    }

                    if (item != null)
                    {
                        _form.SetHighlighted(item, true);
                        XInputElement.UpdateHoveredElement(item);
                    }
                    else
                    {
                        _form.SetHighlighted(null, true);
                    }
                }
            }
        }

        #endregion
    }
}
