/*
 * Owner-draws a list box whose rows can carry checkboxes, with check states kept per item object
 * rather than per row. Every check change, whether from a click on the box, the space key or a
 * caller, passes through SetItemCheckState, which raises ItemCheck with the old and new state and
 * repaints that row. Mouse handlers record the pressed row, so a click toggles only when press and
 * release hit the same checkbox, and a left-button drag past the system drag size raises DragItem.
 * Typing builds a short-lived search string matched against item text, Ctrl+Up and Ctrl+Down jump
 * between checked items, and C1OlapField items with an active filter get a filter icon.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using C1.Olap;

namespace C1.Win.Olap
{
	internal class C1ListBox : ListBox
	{
        // ** fields
        private StringFormat _fmt;
        private Point _ptDown;
        /// <summary>
        /// _indexDown holds the row pressed for a drag and _chkDown the row pressed on its
        /// checkbox; each is -1 when there is none.
        /// </summary>
        private int _indexDown, _chkDown;
        private bool _allowDrag;
        private bool _showCheckBoxes;
        private Font _boldFont;
        /// <summary>
        /// Time of the previous key press, used to decide whether typed characters continue the
        /// current search.
        /// </summary>
        private DateTime _lastKeyPress;
        /// <summary>
        /// Keyed by the item object itself, so equal items share one state. Only Checked and
        /// Indeterminate entries are stored, and a missing entry means Unchecked; the dictionary is
        /// created on first use.
        /// </summary>
        private Dictionary<object, CheckState> _checkStates;
        private string _autoSearch = string.Empty; 
        /// <summary>
        /// Milliseconds allowed between key presses before the search string starts over.
        /// </summary>
        private const int AUTOSEARCH_THRESHOLD = 400;
        /// <summary>
        /// Padding in pixels on each side of the checkbox glyph, used for row height and the drawn
        /// area.
        /// </summary>
        private const int CHECKBOX_MARGIN = 3;
        /// <summary>
        /// Glyph size shared by all instances, measured once by GetCheckSize.
        /// </summary>
        private static Size _chkSize = Size.Empty;
        private Image _filterImage;

        // ** ctor
        public C1ListBox()
		{
            //
            _fmt = new StringFormat();
            // Text is centered vertically in each row and never wraps.
            _fmt.LineAlignment = StringAlignment.Center;
            _fmt.FormatFlags |= StringFormatFlags.NoWrap;
		    _boldFont = new Font(Font, FontStyle.Bold);
            //
		    IntegralHeight = false;
            // Owner drawing lets OnDrawItem paint checkboxes and icons; fixed mode makes every row
            // use ItemHeight.
            DrawMode = DrawMode.OwnerDrawFixed;
            SetItemHeight();

            //
            // load image
            //
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1OlapPanel));
            _filterImage = ((System.Drawing.Image)(resources.GetObject("_filter.Image")));

        }

        // ** properties
        [DefaultValue(DrawMode.OwnerDrawFixed)]
        public new DrawMode DrawMode
        {
            get { return base.DrawMode; }
            set { base.DrawMode = value; }
        }
        [DefaultValue(false)]
        public bool AllowDrag
        {
            get { return _allowDrag; }
            set { _allowDrag = value; }
        }
        [DefaultValue(false)]
        public bool ShowCheckBoxes
        {
            get { return _showCheckBoxes; }
            set {
                if (value != _showCheckBoxes)
                {
                    // Row height depends on whether checkboxes are shown, so it is recalculated
                    // before the repaint.
                    _showCheckBoxes = value;
                    SetItemHeight();
                    Invalidate();
                }
            }
        }

        // ** object model
        public int GetMouseIndex()
        {
            // Returns the first row whose bottom edge is at or below the cursor. With 16-pixel
            // rows and no scrolling, a cursor at y 20 gives row 1 (bottom 32); a cursor below the
            // last row gives -1.
            Point pt = PointToClient(Control.MousePosition);
            for (int i = 0; i < Items.Count; i++)
            {
                if (GetItemRectangle(i).Bottom >= pt.Y)
                {
                    return i;
                }
            }
            return -1;
        }
        public int GetDropIndex()
        {
            int result = GetMouseIndex();
            // A drop below the last row maps to Items.Count, meaning append at the end.
            return result < 0 ? Items.Count : result;
        }
        public bool GetItemChecked(int index)
        {
            return GetItemCheckState(index) == CheckState.Checked;
        }
        public void SetItemChecked(int index, bool check)
        {
            SetItemCheckState(index, check ? CheckState.Checked : CheckState.Unchecked);
        }
        public CheckState GetItemCheckState(int index)
        {
            return GetObjectCheckState(Items[index]);
        }
        public void SetItemCheckState(int index, CheckState state)
        {
            // The old state is read first so the event can report both states, and so an unchanged
            // state raises nothing and repaints nothing.
            CheckState value = GetItemCheckState(index);
            if (state != value)
            {
                SetObjectCheckState(Items[index], state);
                C1ItemCheckEventArgs e = new C1ItemCheckEventArgs(index, value, state);
                OnItemChecked(e);
                // Only the changed row is repainted.
                Rectangle rc = GetItemRectangle(index);
                Invalidate(rc);
            }
        }
        public void AddItem(object item, bool check)
        {
            int index = Items.Add(item);
            // The check goes through SetItemChecked, so adding with check true raises ItemCheck
            // for the new index.
            SetItemChecked(index, check);
        }

        // ** events
        public event C1ItemCheckEventHandler ItemCheck;
        public event MouseEventHandler DragItem;

        // ** implementation
        protected virtual string GetObjectString(object item)
        {
            return item.ToString();
        }
        protected virtual CheckState GetObjectCheckState(object item)
        {
            if (_checkStates == null)
            {
                _checkStates = new Dictionary<object, CheckState>();
            }
            CheckState state = CheckState.Unchecked;
            // TryGetValue leaves state at Unchecked when the item has no entry.
            _checkStates.TryGetValue(item, out state);
            return state;
        }
        protected virtual void SetObjectCheckState(object item, CheckState state)
        {
            if (_checkStates == null)
            {
                _checkStates = new Dictionary<object, CheckState>();
            }
            // Unchecked is stored by removing the entry, which keeps the dictionary limited to
            // checked and indeterminate items.
            if (state != CheckState.Unchecked)
            {
                _checkStates[item] = state;
            }
            else
            {
                if (_checkStates.ContainsKey(item))
                {
                    _checkStates.Remove(item);
                }
            }
        }
        protected virtual void OnItemChecked(C1ItemCheckEventArgs e)
        {
            if (ItemCheck != null)
            {
                ItemCheck(this, e);
            }
        }
        protected virtual void OnDragItem(MouseEventArgs e)
        {
            if (DragItem != null)
            {
                DragItem(this, e);
            }
        }

        // ** overrides
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // The list can ask to draw an index outside the item range, such as -1, so those
            // requests are skipped.
            if (e.Index > -1 && e.Index < Items.Count)
            {
                object item = Items[e.Index];
                string text = GetObjectString(item);
                CheckState state = GetObjectCheckState(item);
                using (SolidBrush br = new SolidBrush(e.ForeColor))
                {
                    e.DrawBackground();
                    if (ShowCheckBoxes)
                    {
                        // The rectangle includes the margins, so the text starts right after the
                        // padded checkbox.
                        Rectangle rc = GetCheckBoxRectangle(e.Bounds, true);
                        DrawCheckBox(e.Graphics, rc, state);
                        Rectangle rcText = e.Bounds;
                        rcText.X += rc.Width;
                        rcText.Width -= rc.Width;
                        // Checked items are drawn in bold.
                        e.Graphics.DrawString(text, state == CheckState.Checked ? _boldFont : Font, br, rcText, _fmt);
                    }
                    else
                    {
                        e.Graphics.DrawString(text, Font, br, e.Bounds, _fmt);
                    }

                    // Draws an additional filter icon on a list box item, if necessary
                    C1OlapField fld = item as C1OlapField;
                    if ((fld != null) && fld.Filter.IsActive)
                    {
                        Point fltrPoint;
                        fltrPoint = new Point();
                        // The icon is placed so its right edge meets the row width, at the top of
                        // the row, drawn over any text beneath it.
                        fltrPoint.X = e.Bounds.Width - _filterImage.Width;
                        fltrPoint.Y = e.Bounds.Y;
                        e.Graphics.DrawImage(_filterImage, fltrPoint);
                    }
                }
            }
        }
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            SetItemHeight();
            // The bold font is derived from Font, so it is rebuilt whenever Font changes.
            _boldFont = new Font(Font, FontStyle.Bold);
            base.OnFontChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // detect dragging
            _indexDown = _chkDown = -1;
            int i = SelectedIndex;
            if (i > -1)
            {
                Point pt = new Point(e.X, e.Y);
                if (_showCheckBoxes && e.Button == MouseButtons.Left)
                {
                    Rectangle rc = GetItemRectangle(i);
                    // The hit test uses the box without margins, so only a press on the glyph
                    // itself counts.
                    if (GetCheckBoxRectangle(rc, false).Contains(pt))
                    {
                        _chkDown = i;
                    }
                }
                if (_allowDrag && e.Button == MouseButtons.Left)
                {
                    _ptDown = pt;
                    _indexDown = SelectedIndex;
                }
            }

            //
            base.OnMouseDown(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // A drag starts only while the left button stays down, the pressed row is still
            // selected, and the pointer is still inside that row.
            if (_allowDrag && _indexDown > -1 && e.Button == MouseButtons.Left && SelectedIndex == _indexDown)
            {
                Point pt = new Point(e.X, e.Y);
                if (GetItemRectangle(SelectedIndex).Contains(pt))
                {
                    Size sz = SystemInformation.DragSize;
                    // Movement of at least the system drag size on either axis counts: with a 4 by
                    // 4 drag size, moving 4 pixels sideways raises DragItem.
                    if (Math.Abs(pt.X - _ptDown.X) >= sz.Width || Math.Abs(pt.Y - _ptDown.Y) >= sz.Height)
                    {
                        OnDragItem(e);
                    }
                }
            }

            //
            base.OnMouseMove(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Toggling needs the press and the release on the same row's checkbox. _chkDown is -1
            // when the press missed the box, and the i > -1 check below rules out a match where
            // both are -1 with no selection.
            if (_showCheckBoxes && e.Button == MouseButtons.Left && SelectedIndex == _chkDown)
            {
                int i = this.SelectedIndex;
                if (i > -1)
                {
                    Point pt = new Point(e.X, e.Y);
                    Rectangle rc = this.GetItemRectangle(i);
                    if (GetCheckBoxRectangle(rc, false).Contains(pt))
                    {
                        SetItemChecked(i, !GetItemChecked(i));
                    }
                }

            }

            //
            base.OnMouseUp(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The base call runs first so KeyPress subscribers can mark the key handled and skip
            // the behavior below.
            base.OnKeyPress(e);

            // prepare for autosearch
            if ((DateTime.Now.Subtract(_lastKeyPress)).TotalMilliseconds > AUTOSEARCH_THRESHOLD || e.KeyChar < ' ')
            {
                _autoSearch = string.Empty;
            }
            _lastKeyPress = DateTime.Now;

            if (!e.Handled)
            {
                // space key: toggle checkboxes
                if (e.KeyChar == ' ' && _showCheckBoxes && SelectedItem != null && _autoSearch.Length == 0)
                {
                    bool check = !GetItemChecked(SelectedIndex);
                    foreach (int i in SelectedIndices)
                    {
                        SetItemChecked(i, check);
                    }
                    e.Handled = true;
                }
                else if (e.KeyChar >= ' ') // autosearch
                {
                    _autoSearch += e.KeyChar;
                    // If nothing matches, the key stays unhandled, but its character remains in
                    // the search string until a pause resets it.
                    int j = AutoSearch();
                    if (j >= 0)
                    {
                        SelectedIndex = j;
                        e.Handled = true;
                    }
                }
            }
        }

        private int AutoSearch()
        {
            // The search starts at the current item itself and wraps: with 5 items and index 3
            // selected, rows 3, 4, 0, 1, 2 are tried. Starting at the current row keeps it
            // selected while further letters still match it.
            int start = Math.Max(0, SelectedIndex);
            for (int i = 0; i < Items.Count; i++)
            {
                int j = (start + i) % Items.Count;
                // Matches anywhere in the item text, ignoring case.
                if (GetObjectString(Items[j]).IndexOf(_autoSearch, StringComparison.OrdinalIgnoreCase) > -1)
                {
                    return j;
                }
            }

            // nope
            return -1;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // handle ctrl keys in multiple selection
            if (_showCheckBoxes && e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        for (int i = this.SelectedIndex - 1; i >= 0; i--)
                        {
                            if (this.GetItemChecked(i))
                            {
                                this.SelectedIndex = i;
                                break;
                            }
                        }
                        // The key is marked handled even when no checked item is found, so the
                        // list does not also perform its normal arrow movement.
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        for (int i = this.SelectedIndex + 1; i < this.Items.Count; i++)
                        {
                            if (this.GetItemChecked(i))
                            {
                                this.SelectedIndex = i;
                                break;
                            }
                        }
                        e.Handled = true;
                        break;
                }
            }

            // let the base class go
            base.OnKeyDown(e);
        }

        // ** implementation
        // rectangle of checkbox for item in bounds
        private Rectangle GetCheckBoxRectangle(Rectangle bounds, bool includeMargins)
        {
            // A 13 by 13 glyph inflated by the 3-pixel margin becomes 19 by 19, set at the row's
            // left edge and centered vertically. Without margins it shrinks back to 13 by 13, 3
            // pixels in from that padded box.
            Rectangle rc = new Rectangle(Point.Empty, GetCheckSize());
            rc.Inflate(CHECKBOX_MARGIN, CHECKBOX_MARGIN);
            rc.X = bounds.X;
            rc.Y = bounds.Y + (bounds.Height - rc.Height) / 2;
            if (!includeMargins)
            {
                rc.Inflate(-CHECKBOX_MARGIN, -CHECKBOX_MARGIN);
            }
            return rc;
        }
        // set item height based on font and checkbox size
        private void SetItemHeight()
        {
            // With checkboxes, a row must fit the padded glyph: a 15-pixel font and a 13-pixel
            // glyph give max(15, 19) = 19. Without checkboxes, rows are the font height plus 2.
            ItemHeight = _showCheckBoxes
                ? Math.Max(Font.Height, GetCheckSize().Height + CHECKBOX_MARGIN * 2)
                : Font.Height + 2;
        }
        // get checkbox dimensions
        static private Size GetCheckSize()
        {
            if (_chkSize.IsEmpty)
            {
                // The renderer needs a Graphics object, so the glyph is measured through a
                // throwaway 1 by 1 bitmap. Without visual styles, a 13 by 13 box is assumed.
                if (Application.RenderWithVisualStyles)
                {
                    // get size from renderer
                    using (Bitmap bmp = new Bitmap(1, 1))
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        _chkSize = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                    }
                }
                else
                {
                    _chkSize = new Size(13, 13);
                }
            }
            return _chkSize;
        }
        // draw a checkbox
        private static void DrawCheckBox(Graphics g, Rectangle rc, CheckState cs)
        {
            if (Application.RenderWithVisualStyles)
            {
                System.Windows.Forms.VisualStyles.CheckBoxState chk =
                    (cs == CheckState.Checked)
                    ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal
                    : (cs == CheckState.Unchecked
                        ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal
                        : System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal);
                // _chkSize has been filled by GetCheckSize, which GetCheckBoxRectangle calls
                // before OnDrawItem gets here. The offset centers the glyph inside the padded
                // rectangle.
                rc.Offset((rc.Width - _chkSize.Width) / 2, (rc.Height - _chkSize.Height) / 2);
                CheckBoxRenderer.DrawCheckBox(g, rc.Location, chk);
            }
            else
            {
                ButtonState state = ButtonState.Normal;
                if (cs == CheckState.Checked) state = ButtonState.Checked;
                // Without visual styles, Indeterminate is drawn with the Inactive button state.
                if (cs == CheckState.Indeterminate) state = ButtonState.Inactive;
                ControlPaint.DrawCheckBox(g, rc, state);
            }
        }
	}
}
