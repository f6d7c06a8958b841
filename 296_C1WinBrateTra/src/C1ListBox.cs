using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Util.Win;

namespace C1.Win.BrateTra
{
    /// <summary>
    /// Owner-drawn list box with optional drawn check boxes, bold checked items, and
    /// type-to-search. Check states are kept per item object, not per index.
    /// </summary>
    internal class C1ListBox : ListBox
    {
        private TextFormatFlags _tff;
        private int _chkDown;
        private bool _boldCheckedItems = true;
        private bool _showCheckBoxes;
        private string _autoSearch = string.Empty;
        private Font _boldFont;
        private static Size _chkSize = Size.Empty;
        // if time between key presses exceeds threshold, don't locate item
        private DateTime _lastKeyPress;
        // keep track of items check states
        private Dictionary<object, CheckState> _checkStates;
        // empty nulls displaying string
        private string[] _nullEmptyString;

        /// <summary>
        /// Milliseconds allowed between key presses before type-to-search starts a new search
        /// string.
        /// </summary>
        private const int AUTOSEARCH_THRESHOLD = 400;
        /// <summary>
        /// Padding in pixels around the check box glyph on each side; it is added to the item
        /// height and to the check box area.
        /// </summary>
        private const int CHECKBOX_MARGIN = 3; 
        
        public C1ListBox()
            : base()
        {
            _tff |= TextFormatFlags.VerticalCenter;
            // Bold copy of the font, used for checked items; it is rebuilt whenever the font
            // changes.
            _boldFont = new Font(this.Font, this.Font.Style | FontStyle.Bold);
            // Lets the list box be any height instead of snapping to whole items.
            IntegralHeight = false;
            DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            SetItemHeight();
        }

        #region Properties
        /// <summary>
        /// Gets or sets the drawing mode of the <see cref="C1ListBox"/> to OwnerDrawFixed.
        /// </summary>
        /// <value>One of the <see cref="T:System.Windows.Forms.DrawMode"/> values. The default is <see cref="F:System.Windows.Forms.DrawMode.OwnerDrawFixed"/>.</value>
        [DefaultValue(typeof(DrawMode), "OwnerDrawFixed")]
        public new DrawMode DrawMode
        {
            get { return base.DrawMode; }
            set { base.DrawMode = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether check boxes are ownerdrawn next to the items
        /// in the <see cref="C1ListBox"/>.
        /// </summary>
        /// <value>True if check boxes are displayed next to the items in the checked 
        /// list; otherwise, false.  The default is false.</value>
        [DefaultValue(false)]
        public bool ShowCheckBoxes
        {
            get { return _showCheckBoxes; }
            set
            {
                if (value != _showCheckBoxes)
                {
                    _showCheckBoxes = value;
                    SetItemHeight();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether checked items 
        /// should be rendered in the bold font.
        /// </summary>
        /// <value>True if check boxes are rendered in the bold font; 
        /// otherwise, false; default is true.</value>
        [DefaultValue(true)]
        public bool BoldCheckedItems
        {
            get { return _boldCheckedItems; }
            set
            {
                if (value != _boldCheckedItems)
                {
                    _boldCheckedItems = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns true if the specified item is checked.
        /// </summary>
        /// <param name="item">Item to test.</param>
        /// <returns>True if the item is checked, false otherwise.</returns>
        public bool IsItemChecked(string item)
        {
            return (GetObjectCheckState(item) == CheckState.Checked);
        }

        /// <summary>
        /// Returns true if the specified item is checked.
        /// </summary>
        /// <param name="index">Location of item to test.</param>
        /// <returns>True if the item is checked, false otherwise.</returns>
        public bool GetItemChecked(int index)
        {
            return (GetItemCheckState(index) == CheckState.Checked);
        }
        /// <summary>
        /// Sets or clears the check for the specified item.
        /// </summary>
        /// <param name="index">Location of item to set.</param>
        /// <param name="check">True to check the item, false otherwise.</param>
        public void SetItemChecked(int index, bool check)
        {
            SetItemCheckState(index, check ? CheckState.Checked : CheckState.Unchecked);
        }

        /// <summary>
        /// Gets current check state of an item.
        /// </summary>
        /// <param name="index">Location of item.</param>
        /// <returns>Current <see cref="T:System.Windows.Forms.CheckState"/> value.</returns>
        public CheckState GetItemCheckState(int index)
        {
            return GetObjectCheckState(Items[index]);
        }

        /// <summary>
        /// Sets or clears the check for the specified item.
        /// </summary>
        /// <param name="index">Location of item to set.</param>
        /// <param name="state">One of the <see cref="T:System.Windows.Forms.CheckState"/> 
        /// values that specifies item check state to set.</param>
        public void SetItemCheckState(int index, CheckState state)
        {
            // Nothing happens, and no event is raised, when the state is already the same.
            CheckState oldState = GetItemCheckState(index);
            if (state != oldState)
            {
                // set the new state
                SetObjectCheckState(Items[index], state);
                // raise the event
                C1ItemCheckEventArgs e = new C1ItemCheckEventArgs(index, oldState, state);
                OnItemChecked(e);
                // invalidate the row
                Rectangle r = GetItemRectangle(index);
                this.Invalidate(r);
            }
        }

        /// <summary>
        /// Adds an item of the given object to the <see cref="C1ListBox"/>, 
        /// indicating whether the object should be in the checked state.
        /// </summary>
        /// <param name="item">Item to add.</param>
        /// <param name="check">True to set item check state to checked, false otherwise.</param>
        public void AddItem(object item, bool check)
        {
            int pos = Items.Add(item);
            SetItemChecked(pos, check);
        }

        /// <summary>
        /// Sets or sets empty/null value substition for the item string.
        /// Setting this value to the empty string disables this substitution.
        /// </summary>
        /// <value>Substitution string or the empty string (default value).</value>
        /// <remarks>
        /// If Nulls[string] contains 'NO;YES' value, then empty items will be 
        /// substituted with the 'NO' string and null items - with 'YES' value.
        /// If Nulls[string] contains 'NULL' value then both empty and null items
        /// will be substituted with the 'NULL' string.
        /// </remarks>
        public string NullEmptyString
        {
            get
            {
                if (_nullEmptyString == null)
                {
                    return string.Empty;
                }
                return string.Join(";", _nullEmptyString);
            }
            set
            {
                // A null value throws here. An empty string gives an array with one empty entry,
                // which the getter turns back into an empty string.
                _nullEmptyString = value.Split(new char[] { ';' });
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Event raised when item is checked.
        /// </summary>
        public event C1ItemCheckEventHandler ItemCheck;
        #endregion

        #region Overridable Methods
        /// <summary>
        /// Gets displaying text for the specified item.
        /// </summary>
        /// <param name="item">Input item.</param>
        /// <returns>Displaying string for the specified item.</returns>
        protected virtual string GetObjectString(object item)
        {
            return item.ToString();
        }

        /// <summary>
        /// Gets current check state for the specified item.
        /// </summary>
        /// <param name="item">Input item.</param>
        /// <returns>Current <see cref="T:System.Windows.Forms.CheckState"/> value.</returns>
        protected virtual CheckState GetObjectCheckState(object item)
        {
            if (_checkStates == null)
            {
                _checkStates = new Dictionary<object, CheckState>();
            }
            CheckState cv = CheckState.Unchecked;
            _checkStates.TryGetValue(item, out cv);
            return cv;
        }

        /// <summary>
        /// Sets current check state for the specified item.
        /// </summary>
        /// <param name="item">Input item.</param>
        /// <param name="state">New <see cref="T:System.Windows.Forms.CheckState"/> value.</param>
        protected virtual void SetObjectCheckState(object item, CheckState state)
        {
            if (_checkStates == null)
            {
                _checkStates = new Dictionary<object, CheckState>();
            }
            // Only non-unchecked states are stored, which keeps the dictionary as small as the
            // number of checked items.
            if (state != CheckState.Unchecked)
            {
                _checkStates[item] = state;
            }
            else if (_checkStates.ContainsKey(item))
            {
                _checkStates.Remove(item);
            }
        }
        /// <summary>
        /// Raises the <see cref="ItemCheck"/> event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnItemChecked(C1ItemCheckEventArgs e)
        {
            if (ItemCheck != null)
            {
                ItemCheck(this, e);
            }
        }
        #endregion

        #region Overrides
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index > -1 && e.Index < Items.Count)
            {
                object obj = Items[e.Index];
                // Line breaks are removed so each item draws on its single fixed-height line.
                string str = GetObjectString(obj).Replace("\r", string.Empty).Replace("\n", string.Empty);
                CheckState cs = GetObjectCheckState(obj);
                if (string.IsNullOrEmpty(str) && _nullEmptyString != null && _nullEmptyString.Length > 0)
                {
                    // Index 0 is for null or DBNull and 1 is for empty strings; the modulo makes a
                    // one-part setting cover both.
                    int n = (obj == null || obj is DBNull) ? 0 : 1;
                    str = _nullEmptyString[n % _nullEmptyString.Length];
                }
                TextFormatFlags tff = _tff;
                if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
                {
                    tff |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
                }
                e.DrawBackground();
                if (ShowCheckBoxes)
                {
                    Rectangle rc = GetCheckBoxRectangle(e.Bounds, true);
                    DrawCheckBox(e.Graphics, rc, cs);
                    Rectangle rcText = e.Bounds;
                    rcText.Width -= rc.Width;
                    if (RightToLeft == System.Windows.Forms.RightToLeft.No)
                    {
                        rcText.X += rc.Width;
                    }
                    // Bold is used only when check boxes are shown and the item is fully checked.
                    Font font = (cs == CheckState.Checked && _boldCheckedItems) ? _boldFont : Font;
                    TextRenderer.DrawText(e.Graphics, str, font, rcText, e.ForeColor, tff);
                }
                else
                {
                    TextRenderer.DrawText(e.Graphics, str, Font, e.Bounds, e.ForeColor, tff);
                }
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            SetItemHeight();
            // The bold font is rebuilt so checked items follow the new font.
            _boldFont = new Font(this.Font, this.Font.Style | FontStyle.Bold);
            base.OnFontChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Remembers which item had its check box pressed, so a toggle happens only when press
            // and release fall on the same box.
            _chkDown = -1;
            int item = SelectedIndex;
            if (item > -1)
            {
                if (ShowCheckBoxes && e.Button == MouseButtons.Left)
                {
                    Rectangle rcItem = this.GetItemRectangle(item);
                    // The hit test uses the box without margins and allows for horizontal scroll,
                    // so clicks on the text do not toggle.
                    Rectangle rc = GetCheckBoxRectangle(rcItem, false, true);
                    if (rc.Contains(e.X, e.Y))
                    {
                        _chkDown = item;
                    }
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (ShowCheckBoxes && e.Button == MouseButtons.Left)
            {
                int item = SelectedIndex;
                // The item is toggled only if both press and release are on its check box;
                // dragging across items does nothing.
                if (item == _chkDown)
                {
                    if (item > -1)
                    {
                        Point pt = new Point(e.X, e.Y);
                        Rectangle rcItem = this.GetItemRectangle(item);
                        Rectangle rc = GetCheckBoxRectangle(rcItem, false, true);
                        if (rc.Contains(pt))
                        {
                            SetItemChecked(item, !GetItemChecked(item));
                        }
                    }
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // reset search/search is threshold is exceeded
            if ((DateTime.Now.Subtract(_lastKeyPress).TotalMilliseconds > AUTOSEARCH_THRESHOLD) || e.KeyChar < ' ')
            {
                _autoSearch = string.Empty;
            }
            _lastKeyPress = DateTime.Now;

            if (!e.Handled)
            {
                // space key changes check state for the all selected items
                if (e.KeyChar == ' ' && ShowCheckBoxes && SelectedItem != null && _autoSearch.Length == 0)
                {
                    bool check = !GetItemChecked(SelectedIndex);
                    foreach (int i in SelectedIndices)
                    {
                        SetItemChecked(i, check);
                    }
                    e.Handled = true;
                }
                else
                {
                    // try to locate item
                    if (e.KeyChar >= ' ')
                    {
                        _autoSearch += e.KeyChar.ToString();
                        int item = AutoSearch();
                        if (item >= 0)
                        {
                            SelectedIndex = item;
                            e.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks from the current item round to the start for the first item whose text contains
        /// the search string, ignoring case; returns -1 if there is none. It matches on ToString,
        /// not on the displayed string.
        /// </summary>
        private int AutoSearch()
        {
            int start = Math.Max(0, SelectedIndex);
            for (int i = 0; i < Items.Count; i++)
            {
                int index = (start + i) % Items.Count;
                if (Items[index].ToString().IndexOf(_autoSearch, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    return index;
                }
            }
            return -1;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Ctrl+Up and Ctrl+Down jump to the previous or next checked item; if there is none,
            // the selection stays and the key is still consumed.
            if (ShowCheckBoxes && e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        for (int i = SelectedIndex - 1; i >= 0; i--)
                        {
                            if (GetItemChecked(i))
                            {
                                SelectedIndex = i;
                                break;
                            }
                        }
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        for (int i = SelectedIndex + 1; i < Items.Count; i++)
                        {
                            if (GetItemChecked(i))
                            {
                                SelectedIndex = i;
                                break;
                            }
                        }
                        e.Handled = true;
                        break;
                }
            }
            base.OnKeyDown(e);
        }
        #endregion

        /// <summary>
        /// Check box area at the leading edge of the item bounds. The margins can be left out for
        /// hit testing, and the box can be shifted by the horizontal scroll position.
        /// </summary>
        internal Rectangle GetCheckBoxRectangle(Rectangle bounds, bool includeMargins, bool considerHorizontalScrollBarrPosition = false)
        {
            Rectangle rc = new Rectangle(Point.Empty, GetCheckSize());
            rc.Inflate(CHECKBOX_MARGIN, CHECKBOX_MARGIN);
            rc.X = bounds.X;

            if (considerHorizontalScrollBarrPosition && IsHandleCreated)
            {
                var info = Win32.GetScrollPositionMinimumMaximum(this.Handle, (int)Win32.ScrollBarDirection.SB_HORZ);
                var width = Convert.ToDouble(bounds.Width);
                var position = Convert.ToDouble(info.nPos);
                var minValue = Convert.ToDouble(info.nMin);
                var maxValue = Convert.ToDouble(info.nMax);

                // Turns the scroll position into pixels relative to the item width. When max
                // equals min the value is NaN or infinite; only NaN is skipped.
                var percentOfScrolling = width / (maxValue - minValue) * position;

                if(!double.IsNaN(percentOfScrolling))
                rc.X -= Convert.ToInt32(percentOfScrolling);
            }

            if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                rc.X += (bounds.Width - rc.Width);
            }
            rc.Y = bounds.Y + (bounds.Height - rc.Height) / 2;
            if (!includeMargins)
            {
                rc.Inflate(-CHECKBOX_MARGIN, -CHECKBOX_MARGIN);
            }
            return rc;
        }

        private void SetItemHeight()
        {
            if (ShowCheckBoxes)
            {
                // Rows must be tall enough for both the text and the glyph with its margins.
                this.ItemHeight = Math.Max(this.Font.Height, GetCheckSize().Height + CHECKBOX_MARGIN * 2);
            }
            else
            {
                this.ItemHeight = this.Font.Height + 2;
            }
        }

        /// <summary>
        /// Size of the check box glyph, worked out once and shared by every instance; it is 13x13
        /// when visual styles are not in use.
        /// </summary>
        private static Size GetCheckSize()
        {
            if (_chkSize.IsEmpty)
            {
                if (Application.RenderWithVisualStyles)
                {
                    using (Bitmap bmp = new Bitmap(1,1))
                    {
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            _chkSize = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                        }
                    }
                }
                else
                {
                    _chkSize = new Size(13, 13);
                }
            }
            return _chkSize;
        }

        private static void DrawCheckBox(Graphics g, Rectangle rc, CheckState cs)
        {
            System.Windows.Forms.VisualStyles.CheckBoxState csb;
            if (Application.RenderWithVisualStyles)
            {
                csb = (cs == CheckState.Checked) ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal :
                      (cs == CheckState.Unchecked) ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal :
                      System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal;
                // Centers the glyph in the area that includes margins; this relies on _chkSize
                // already being set by GetCheckSize.
                rc.Offset((rc.Width - _chkSize.Width) / 2, (rc.Height - _chkSize.Height) / 2);
                CheckBoxRenderer.DrawCheckBox(g, rc.Location, csb);
            }
            else
            {
                ButtonState bs = ButtonState.Normal;
                if (cs == CheckState.Checked) bs = ButtonState.Checked;
                // Without visual styles, the indeterminate state is drawn as an inactive check
                // box.
                if (cs == CheckState.Indeterminate) bs = ButtonState.Inactive;
                ControlPaint.DrawCheckBox(g, rc, bs);
            }
        }
    }
    internal class C1ItemCheckEventArgs : EventArgs
    {
        public readonly CheckState CurrentValue;
        public readonly CheckState NewValue;
        public readonly int Index;

        public C1ItemCheckEventArgs(int index, CheckState currentValue, CheckState newValue)
        {
            this.Index = index;
            this.CurrentValue = currentValue;
            this.NewValue = newValue;
        }
    }
}
