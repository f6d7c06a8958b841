/*
 * Shows a list whose items can each carry a check state, drawn by the control itself with a themed
 * or classic checkbox glyph to the left of the text. Check states live in a dictionary keyed by
 * the item object. Only checked and indeterminate states are stored there, and every change goes
 * through SetCheckState, which raises the change event and repaints that one row. Mouse and
 * keyboard handlers toggle checks through SetChecked. A click counts only when both the press and
 * the release land on the glyph of the selected row. Typed characters build a search prefix, space
 * toggles the selected rows, and Ctrl+Up/Down jumps between checked rows. Item height and both the
 * painted and hit-test glyph rectangles come from one glyph size, measured once and shared by
 * every instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.BrateTra
{
    // a ListBox that shows a checkbox next to each item and toggles it with a single click
    // on the checkbox of the selected item.
    internal class CheckListBox : ListBox
    {
        #region constants

        /// <summary>
        /// Used as the idle time after which the incremental-search prefix is discarded, not for
        /// mouse double clicks.
        /// </summary>
        private const int DOUBLE_CLICK_TIMEOUT = 400; // msecs
        /// <summary>
        /// Pixels added on each side of the glyph for the painted area, so a 13x13 glyph occupies a
        /// 19x19 cell.
        /// </summary>
        private const int HOTRECT_INFLATE_SIZE = 3;

        #endregion

        #region fields

        private StringFormat _strFormat;
        /// <summary>
        /// Index of the row whose glyph received the last left mouse press, or -1; OnMouseUp
        /// compares it against SelectedIndex.
        /// </summary>
        private int _itemClicked;
        /// <summary>
        /// Static, so the first measurement is reused by all instances; Size.Empty marks it as not
        /// yet measured.
        /// </summary>
        private static Size _cbSize = Size.Empty;
        private bool _showChecks;
        private Font _boldFont;
        /// <summary>
        /// Characters typed so far for incremental search; _prefixDate records when the last key
        /// arrived.
        /// </summary>
        private string _prefix = string.Empty;
        private DateTime _prefixDate;
        /// <summary>
        /// Created lazily on first read or write. Because the key is the item object, two items
        /// that compare equal share a single check state.
        /// </summary>
        private Dictionary<object, CheckState> _checked;
        private ItemEventHandler _checkStateChanged;
        private bool _bold = true;

        #endregion

        #region ** constructor

        public CheckListBox()
        {
            // create the string formatter
            _strFormat = new StringFormat();
            _strFormat.LineAlignment = StringAlignment.Center;
            _strFormat.FormatFlags |= StringFormatFlags.NoWrap;

            // create bold title font
            _boldFont = new Font(Font, FontStyle.Bold);

            // draw items manually
            this.IntegralHeight = false;
            // Owner drawing is what routes painting through OnDrawItem. The height computed here
            // is for the no-checkbox case, because _showChecks starts out false.
            this.SetDrawMode(DrawMode.OwnerDrawFixed);
            this.AdjustItemHeight();
        }

        #endregion

        #region ** object model

        public DrawMode GetDrawMode()
        {
            return base.DrawMode;
        }
        public void SetDrawMode(DrawMode value)
        {
            base.DrawMode = value;
        }

        public bool GetCheckBoxes()
        {
            return _showChecks;
        }
        public void SetCheckBoxes(bool value)
        {
            if (value != _showChecks)
            {
                _showChecks = value;
                // Row height depends on whether a glyph is shown; see AdjustItemHeight.
                AdjustItemHeight(); // set a new item height that will accommodate the checkbox symbol
                Invalidate();
            }
        }

        public bool GetBoldCheckedItems()
        {
            return _bold;
        }
        public void SetBoldCheckedItems(bool value)
        {
            if (value != _bold)
            {
                _bold = value;
                Invalidate();
            }
        }

        // check/uncheck specific items
        public bool IsChecked(string item)
        {
            return GetItemCheckState(item) == CheckState.Checked;
        }
        public bool IsCheckedIndex(int index)
        {
            return GetCheckState(index) == CheckState.Checked;
        }
        public void SetChecked(int index, bool value)
        {
            // Indeterminate can only be set through SetCheckState; this overload maps false to
            // Unchecked.
            SetCheckState(index, (value) ? CheckState.Checked : CheckState.Unchecked);
        }

        public CheckState GetCheckState(int index)
        {
            return GetItemCheckState(Items[index]);
        }
        public void SetCheckState(int index, CheckState value)
        {
            // Comparing with the old value first means that setting the same state raises no event
            // and causes no repaint.
            var oldValue = GetCheckState(index);
            if (value != oldValue)
            {
                // set new value
                SetItemCheckState(Items[index], value);

                // raise events
                var args = new CheckStateChangedEventArgs(index, oldValue, value);
                // Handlers run before the row is invalidated, and they see the new state already
                // stored.
                OnCheckStateChanged(args);

                // update UI
                var rc = GetItemRectangle(index);
                // Only the changed row is repainted, not the whole list.
                Invalidate(rc);
            }
        }

        // add an entry and set its checked state
        public void AddItem(object item, bool value)
        {
            int index = Items.Add(item);
            // Uses the index returned by Add, so the state goes to the row just inserted and the
            // change event fires for it when value is true.
            SetChecked(index, value);
        }

        public void AddCheckStateChanged(ItemEventHandler handler)
        {
            _checkStateChanged += handler;
        }
        public void RemoveCheckStateChanged(ItemEventHandler handler)
        {
            _checkStateChanged -= handler;
        }

        #endregion

        #region ** overrideables for checking extended items

        // return the full item text
        protected new virtual string GetItemText(object item)
        {
            return item.ToString();
        }

        // get/set item's check state
        protected virtual CheckState GetItemCheckState(object item)
        {
            if (_checked == null)
            {
                _checked = new Dictionary<object, CheckState>();
            }
            CheckState checkState = CheckState.Unchecked;
            // On a miss TryGetValue writes default(CheckState), which is Unchecked, so items that
            // were never set read as unchecked.
            _checked.TryGetValue(item, out checkState);
            return checkState;
        }
        protected virtual void SetItemCheckState(object item, CheckState value)
        {
            if (_checked == null)
            {
                _checked = new Dictionary<object, CheckState>();
            }
            // Unchecked entries are removed instead of stored, which keeps the dictionary holding
            // only checked and indeterminate items.
            if (value != CheckState.Unchecked)
            {
                _checked[item] = value;
            }
            else if (_checked.ContainsKey(item))
            {
                _checked.Remove(item);
            }
        }

        // raise the CheckStateChanged event
        protected virtual void OnCheckStateChanged(CheckStateChangedEventArgs e)
        {
            if (_checkStateChanged != null)
            {
                _checkStateChanged(this, e);
            }
        }

        #endregion

        #region ** event overrides

        // customized drawing
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // check that there are valid items
            if (e.Index > -1 && e.Index < Items.Count)
            {
                object item = Items[e.Index];

                // get item data
                var txt = GetItemText(item);
                var state = GetItemCheckState(item);

                // draw background
                using (var brush = new SolidBrush(e.ForeColor))
                {
                    // draw background
                    e.DrawBackground();

                    // With checkboxes off, the text fills the whole row in the regular font.
                    if (this.GetCheckBoxes())
                    {
                        // The inflated rectangle is used here. It also makes sure the static glyph
                        // size has been measured before DrawCheckBox reads _cbSize.
                        var cbRect = GetCheckBoxRectangle(e.Bounds, true);
                        DrawCheckBox(e.Graphics, cbRect, state);

                        // draw text
                        var txtRect = e.Bounds;
                        // Text starts right after the inflated cell. For example, a 19-pixel cell
                        // moves the text from X=0 to X=19.
                        txtRect.X += cbRect.Width;
                        txtRect.Width -= cbRect.Width;

                        // Only fully checked rows become bold, and only when bold display is
                        // enabled; indeterminate rows keep the regular font.
                        Font font = (state == CheckState.Checked && _bold) ? _boldFont : Font;
                        e.Graphics.DrawString(txt, font, brush, txtRect, _strFormat);
                    }
                    else
                    {
                        e.Graphics.DrawString(txt, Font, brush, e.Bounds, _strFormat);
                    }
                }
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
        }

        // ensure items are redrawn with the selected font and listbox height
        // that fit the new values.
        protected override void OnFontChanged(EventArgs e)
        {
            // The height is recomputed and the bold font rebuilt so that both follow the new base
            // font before the base class raises FontChanged.
            AdjustItemHeight();
            _boldFont = new Font(Font, FontStyle.Bold);
            base.OnFontChanged(e);
        }

        // remember whether the mouse went down on the selected item's checkbox
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Cleared on every press, so a release that follows a press outside the glyph cannot
            // toggle anything.
            _itemClicked = -1;

            // only if allowing checkboxes
            int index = SelectedIndex;
            if (index > -1 && GetCheckBoxes() && e.Button == MouseButtons.Left)
            {
                Rectangle rc = GetItemRectangle(index);
                // Hit testing uses the exact glyph size, not the inflated painting cell.
                if (GetCheckBoxRectangle(rc, false).Contains(e.X, e.Y))
                {
                    _itemClicked = index;
                }
            }

            // give base control a chance to handle the event
            base.OnMouseDown(e);
        }
        /// <summary>
        /// Toggles only when checkboxes are on, the left button is released, SelectedIndex still
        /// equals the row recorded at press time, and the release point is also inside that row's
        /// glyph.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // check box clicked: toggle check
            // mouse down was on this item...
            if (GetCheckBoxes() &&
                e.Button == MouseButtons.Left &&
                this.SelectedIndex == _itemClicked)
            {
                // ...and we clicked the checkbox for selected item 
                int index = this.SelectedIndex;
                if (index > -1)
                {
                    Point pt = new Point(e.X, e.Y);
                    Rectangle rc = GetItemRectangle(index);
                    if (GetCheckBoxRectangle(rc, false).Contains(pt))
                    {
                        // invert checked state
                        SetChecked(index, !IsCheckedIndex(index));
                    }
                }
            }

            // give base control a chance to handle the event
            base.OnMouseUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The base handler runs first, and its Handled flag is respected below.
            base.OnKeyPress(e);

            // reset prefix after timeout
            if (DateTime.Now.Subtract(_prefixDate).TotalMilliseconds > DOUBLE_CLICK_TIMEOUT ||
                e.KeyChar < ' ')
            {
                _prefix = string.Empty;
            }
            _prefixDate = DateTime.Now;

            // check space-bar
            if (!e.Handled)
            {
                // Space toggles only when no search is in progress. A space typed within the
                // timeout after other characters becomes part of the prefix instead.
                if (e.KeyChar == ' ' && GetCheckBoxes() && SelectedItem != null && _prefix.Length == 0)
                {
                    // The new value is the inverse of the focused row's state and is applied to
                    // every selected row, so a mixed multi-selection ends up uniform.
                    bool value = !IsCheckedIndex(this.SelectedIndex);
                    foreach (int index in SelectedIndices)
                    {
                        SetChecked(index, value);
                    }
                    e.Handled = true;
                }

                // incremental search
                else if (e.KeyChar >= ' ')
                {
                    _prefix += e.KeyChar;
                    // Each new character refines the prefix, for example "b" and then "br", and
                    // the search is repeated.
                    int index = GetMatchingItemIndex();
                    if (index >= 0)
                    {
                        SelectedIndex = index;
                        e.Handled = true;
                    }
                }
            }
        }

        // look for first item that matches prefix
        private int GetMatchingItemIndex()
        {
            // The search begins at the current row, so that row stays selected while it still
            // matches; with no selection it begins at 0.
            int start = Math.Max(0, this.SelectedIndex);
            for (int i = 0; i < Items.Count; i++)
            {
                // Wraps around the end of the list. With 5 items and row 3 selected, the order is
                // 3, 4, 0, 1, 2.
                int index = (start + i) % Items.Count;
                // Matches anywhere in the item text, ignoring case, so "ar" finds "Bart".
                if (Items[index].ToString().IndexOf(
                    _prefix, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    return index;
                }
            }
            return -1;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Ctrl+Up/Down moves to the previous/next checked item
            if (GetCheckBoxes() && e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        // Starts one row above the selection. With no selection this starts at -2,
                        // so the loop never runs.
                        for (int i = this.SelectedIndex - 1; i >= 0; i--)
                        {
                            if (IsCheckedIndex(i))
                            {
                                this.SelectedIndex = i;
                                break;
                            }
                        }
                        // The key is marked handled even when no checked row was found.
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        // With no selection (-1) this starts at row 0.
                        for (int i = this.SelectedIndex + 1; i < Items.Count; i++)
                        {
                            if (IsCheckedIndex(i))
                            {
                                this.SelectedIndex = i;
                                break;
                            }
                        }
                        e.Handled = true;
                        break;
                }
            }

            // pass event to base before exiting
            base.OnKeyDown(e);
        }

        #endregion

        #region ** private stuff

        // get checkbox rectangle from item rectangle
        // (inflated for painting, exact glyph size for hit testing)
        private Rectangle GetCheckBoxRectangle(Rectangle rc, bool inflated)
        {
            // get checkbox rect
            Rectangle rcCheck = new Rectangle(Point.Empty, CheckBoxSize);

            // inflate rectangle
            rcCheck.Inflate(HOTRECT_INFLATE_SIZE, HOTRECT_INFLATE_SIZE);

            // position rect w/in target
            rcCheck.X = rc.X;
            // Centers the inflated cell vertically in the row. With a 19-pixel cell in a 25-pixel
            // row at Y=100, Y becomes 103.
            rcCheck.Y = rc.Y + (rc.Height - rcCheck.Height) / 2;

            // restore glyph size
            if (!inflated)
            {
                // Shrinks back to the glyph, which also moves it 3 pixels right and down, so the
                // hit area sits inside the painted cell.
                rcCheck.Inflate(-HOTRECT_INFLATE_SIZE, -HOTRECT_INFLATE_SIZE);
            }

            // done
            return rcCheck;
        }

        // adjust item heights to accommodate checkbox symbol
        private void AdjustItemHeight()
        {
            // With checkboxes on, the row must hold the glyph plus 6 pixels: a 13-pixel glyph and
            // a 15-pixel font give max(15, 19) = 19. With them off, the row is the font height
            // plus 2.
            this.ItemHeight = this.GetCheckBoxes()
                ? Math.Max(Font.Height, CheckBoxSize.Height + 6)
                : Font.Height + 2;
        }

        // get/cache the height of the checkbox glyph
        private static Size CheckBoxSize
        {
            get
            {
                if (_cbSize.IsEmpty)
                {
                    // With visual styles, the themed glyph is measured on a throwaway 1x1 bitmap's
                    // Graphics, because no control is needed for that.
                    if (Application.RenderWithVisualStyles)
                    {
                        using (var bmp = new Bitmap(1, 1))
                        {
                            using (var g = Graphics.FromImage(bmp))
                            {
                                _cbSize = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.CheckedNormal);
                            }
                        }
                    }
                    else
                    {
                        // A fixed size is used when visual styles are off.
                        _cbSize = new Size(13, 13);
                    }
                }
                return _cbSize;
            }
        }

        // handle checkbox appearance
        private static void DrawCheckBox(Graphics g, Rectangle rc, CheckState state)
        {
            if (Application.RenderWithVisualStyles)
            {
                var cbState = (state == CheckState.Checked)
                    ? CheckBoxState.CheckedNormal
                    : (state == CheckState.Indeterminate)
                        ? CheckBoxState.MixedNormal 
                        : CheckBoxState.UncheckedNormal;

                // center checkbox glyph in rect
                rc.Offset((rc.Width - _cbSize.Width) / 2, (rc.Height - _cbSize.Height) / 2);

                // draw new themed checkbox
                CheckBoxRenderer.DrawCheckBox(g, rc.Location, cbState);
            }
            else
            {
                var cbState = ButtonState.Normal;
                if (state == CheckState.Checked)
                {
                    cbState = ButtonState.Checked;
                }
                if (state == CheckState.Indeterminate)
                {
                    // In classic mode, indeterminate is shown as the inactive button state.
                    cbState = ButtonState.Inactive;
                }

                // draw classic checkbox
                ControlPaint.DrawCheckBox(g, rc, cbState);
            }
        }

        #endregion
    }

    #region ** helper classes

    // CheckStateChanged event args class
    internal class CheckStateChangedEventArgs : EventArgs
    {
        public readonly CheckState PreviousState;
        public readonly CheckState NewState;
        /// <summary>
        /// The row index at the time of the change, so handlers can look the item up in Items.
        /// </summary>
        public readonly int Index;

        public CheckStateChangedEventArgs(
            int index,
            CheckState oldValue, 
            CheckState newValue)
        {
            Index = index;
            PreviousState = oldValue;
            NewState = newValue;
        }
    }

    #endregion
}
