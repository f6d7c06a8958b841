/*
 * Shows a popup with the full text of a grid cell whose content overflows its bounds, and provides
 * an owner-drawn list box with check boxes. ShowTip runs CheckTooltip at once when Delay is zero,
 * or starts a timer whose tick runs it once; HideTip and loss of grid focus hide the popup.
 * CheckTooltip works through a chain of tests that hide the tip (no cell, mouse button down,
 * editor open, check box, empty or rotated text, text that fits), then calls MeasureText to size
 * the tip and positions it in screen coordinates. CheckListBox keeps check states in a dictionary
 * keyed by item object, and toggles them by mouse click on the box or the space key; it also
 * supports type-ahead search and Ctrl+Up/Down jumps between checked items.
 */
#pragma warning disable IDE0019
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Util.Win;
using C1.Win.BrateTra;

#region Helper classes

internal class CellOverflowTip : PopupBase
{
    // fields
    BrateTraBase _g;
    /// <summary>
    /// Holds the last cell examined, with X as column and Y as row, so a repeated check on the same
    /// cell does nothing while the tip is shown and Delay is zero.
    /// </summary>
    Point _mp;
    /// <summary>
    /// Delay in milliseconds, used directly as the timer interval; zero means the tip is checked
    /// immediately and no timer exists.
    /// </summary>
    int _ndur;
    /// <summary>
    /// Exists only while Delay is positive; its Tick runs OnToolTipTick.
    /// </summary>
    Timer _timTooltip;

    public CellOverflowTip(BrateTraBase grid)
    {
        _g = grid;
        // The IsDisposed check keeps this handler from touching the popup after it has been
        // disposed while the grid can still raise LostFocus.
        this._g.LostFocus += delegate(object s, System.EventArgs e)
        {
            if (!IsDisposed)
            {
                Visible = false;
            }
        };

        // default colors:
        this.BackColor = SystemColors.Info;
        this.ForeColor = SystemColors.InfoText;
        // this is a 'tooltip' - it's only text:
        Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // Mnemonics are off so an ampersand in cell text is shown literally instead of becoming an
        // underlined access key.
        Label.UseMnemonic = false;
    }

    // show or hide the tip
    void CheckTooltip()
    {
        // Copied on every check so the tip measures and renders text with the same engine the grid
        // currently uses.
        Label.UseCompatibleTextRendering = _g.UseCompatibleTextRendering;

        // get the cell under the mouse
        HitTestInfo htinfo = _g.HitTest();
        int r = htinfo.Row;
        int c = htinfo.Column;

        // validate row and col
        if (r < 0 || c < 0 || MouseButtons != 0 || _g.Editor != null)
        {
            // Hides for points outside any cell (negative row or column), while any mouse button
            // is held, or while a cell editor is open.
            Visible = false;
            return;
        }

        // check if control has focus
        if (!_g.CanFocus)
        {
            // A grid that cannot take focus, such as a hidden or disabled one, gets no tip.
            Visible = false;
            return;
        }

        // if the same cell, just exit
        if (r == _mp.Y && c == _mp.X && Visible && Delay == 0)
            return;

        // remember the current cell
        _mp = new Point(c, r);

        // check if the cell has a checkbox
        if (_g.GetCellCheck(r, c) != CheckEnum.None)
        {
            // Cells that show a check box never get a tip.
            Visible = false;
            return;
        }

        // get the string to be displayed in the tip
        String txt = string.Empty;

        // check if it needs ownerdraw
        if (_g.DrawMode == DrawModeEnum.OwnerDraw || _g.GetRenderer() != null)
        {
            // Owner-drawn or custom-rendered cells may show text that differs from the data, so
            // the owner-draw event is raised with an empty rectangle only to let handlers rewrite
            // e.Text; the tip then shows whatever text the handler leaves.
            using (Graphics g = _g.CreateGraphics())
            {
                // call ownerdraw to get the display text
                Image im = null;
                CheckEnum chk;
                txt = _g.GetDataDisplay(r, c, out im, out chk);

                // copy the cell style
                SellaRex cs = new SellaRex(_g.GetStyle(r, c));

                // add values to the renderer
                OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(_g, g, r, c, cs, Rectangle.Empty, txt, im, DrawColorMode.Color);

                // finish ownerdraw
                _g.OnOwnerDrawCell(e);

                txt = e.Text;
            }
        }
        else
        {
            txt = _g.GetDataDisplay(r, c);
        }

        // Empty text, whether from the data or from a handler that cleared it, leaves nothing to
        // show.
        if (txt.Length == 0)
        {
            Visible = false;
            return;
        }

        // get the cell rectangle
        Rectangle objRect = _g.GetCellRect(r, c, false);


        // only horizontal text gets a tip
        SellaRex csDisp = _g.GetSellaRexDisplay(r, c);
        // The label only draws normal horizontal text, so any other text direction hides the tip.
        if (csDisp.TextDirection != TextDirectionEnum.Normal)
        {
            Visible = false;
            return;
        }
        // set the text alignment
        switch (csDisp.TextAlign)
        {
            // Only the vertical part of the cell alignment is carried over; horizontally the text
            // starts at the reading edge (left, or right in right-to-left layout), matching how
            // the tip grows past the cell.
            case TextAlignEnum.LeftBottom:
            case TextAlignEnum.CenterBottom:
            case TextAlignEnum.RightBottom:
            case TextAlignEnum.GeneralBottom:
                Label.TextAlign = _g.IsRightToLeft ? ContentAlignment.BottomRight : ContentAlignment.BottomLeft;
                break;
            case TextAlignEnum.LeftCenter:
            case TextAlignEnum.CenterCenter:
            case TextAlignEnum.RightCenter:
            case TextAlignEnum.GeneralCenter:
                Label.TextAlign = _g.IsRightToLeft ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
                break;
            default:
                Label.TextAlign = _g.IsRightToLeft ? ContentAlignment.TopRight : ContentAlignment.TopLeft;
                break;
        }

        Font = csDisp.Font;
        Label.Text = txt;
        // With word wrap, a cell tall enough for the wrapped text at its own width already shows
        // everything, so no tip is needed.
        if (csDisp.WordWrap)
        {
            using (Graphics g = CreateGraphics())
            {
                int nTextHeight = csDisp.abs.MeasureCellHeight(g, objRect.Width, txt);
                if (objRect.Height >= nTextHeight)
                {
                    Visible = false;
                    return;
                }
            }
        }

        // adjust rect for tree shift
        objRect = csDisp.GetContentRectangle(objRect);
        // For a tree column, a content rectangle that starts within 12 pixels of the display
        // rectangle's left edge is treated as not yet indented, so the text rectangle is
        // recomputed and narrowed by the indent; in left-to-right layout it also moves right. For
        // example, a text rectangle at X=100 with width 80 and indent 20 becomes X=120, width 60.
        int indent = _g.Tree.GetNodeIndent(r, c);
        if (indent > 0 && objRect.Width > 12)
        {
            Rectangle rc = _g.GetCellRectDisplay(r, c, false, false);
            if (objRect.X - rc.X < 12)
            {
                objRect = csDisp.abs.GetTextRect(objRect, null, null);
                if (!_g.IsRightToLeft)
                    objRect.X += indent;
                objRect.Width -= indent;
            }
        }

        // measure the cells
        Size sz = MeasureText(objRect, csDisp, r, c);

        // check whether the text fits in the cell
        if (sz.Width <= objRect.Width && sz.Height <= objRect.Height + 2)
        {
            // Text that fits in width and in height (with 2 pixels of slack) needs no tip.
            Visible = false;
            return;
        }


        // start beyond the shifted and checkboxes
        if (_g.IsRightToLeft && sz.Width > objRect.Width)
        {
            // In right-to-left layout the wider tip is pulled left by the overflow so its right
            // edge stays on the cell's right edge; for example, a cell at X=200 with width 80 and
            // text width 130 moves X to 150.
            objRect.X -= sz.Width - objRect.Width;
        }

        // fit tooltip text in the row
        objRect.Width = Math.Max(objRect.Width, sz.Width);
        // The tip never gets smaller than the cell; it only grows to the measured text.
        objRect.Height = Math.Max(objRect.Height, sz.Height);

        // convert to screen coords
        Control top = _g.TopLevelControl;
        // Without a top-level control the rectangle is left in grid client coordinates.
        if (top != null)
            objRect = _g.RectangleToScreen(objRect);

        // show tooltip
        Label.Size = objRect.Size;
        // The label gets the unpadded size; the popup bounds then grow by one pixel on each side
        // to leave room for the border.
        objRect.Inflate(1, 1); // borders
        this.Bounds = objRect;

        // show tooltip in front of owning form
        System.Windows.Forms.Form f = top as System.Windows.Forms.Form;
        if (f != null && f.IsHandleCreated)
        {
            // Makes the owning form the popup's owner window, so the tip stays in front of that
            // form.
            Win32.SetWindowLong(this.Handle, -8, f.Handle); // GWL_HWNDPARENT
        }

        // show the popup
        ShowTooltip();
    }

    // measure the text of the cell
    public Size MeasureText(Rectangle rc, SellaRex cs, int rw, int col)
    {
        // MAX_WIDTH caps how far wrapped text may widen the tip, INCR_WIDTH is the step used to
        // narrow it again, and MIN_WIDTH ends that narrowing.
        const int MAX_WIDTH = 600;
        const int INCR_WIDTH = 10;
        const int MIN_WIDTH = 10;

        // compute measures using 'rc' (for word wrapping)
        rc.Intersect(_g.ClientRectangle);
        // rc was first clipped to the client area, so wrapping is measured against the width
        // actually visible.
        using (Graphics g = CreateGraphics())
        {
            C1.Win.BrateTra.Util.Styles.Style s = cs.abs;

            // measure string: one line, default width to measure line height
            const int MAX_HEIGHT = 32000;
            // Height of one line, measured on a single character with a very large width limit;
            // after subtracting 2 it becomes the minimum height for rc, and wrapping is considered
            // only when rc is taller than that.
            int lineHeight = s.MeasureCellHeight(g, MAX_HEIGHT, "a");

            // all of the text will not fit within the rectangle
            lineHeight -= 2; // only 2 pixel gap
            if (rc.Height < lineHeight) rc.Height = lineHeight;

            String txt = Label.Text;
            bool wordwrap = false;
            // Wrapping applies only when the style wraps and the area holds more than one line.
            if (cs.WordWrap && rc.Height > lineHeight)
            {
                wordwrap = true;
                // measure with no height constraint 
                int hh = s.MeasureCellHeight(g, rc.Width, txt);

                // When the wrapped text at the current width is taller than the area (allowing 2
                // pixels), the tip tries to widen up to MAX_WIDTH to reduce the number of lines.
                if (hh > rc.Height + 2)
                {
                    // try setting width at 600
                    int hh1 = s.MeasureCellHeight(g, MAX_WIDTH, txt);

                    // if this does not decrease height, keep the current width.
                    if (hh1 >= hh)
                    {
                        // Widening does not reduce the height, so the tip keeps the cell width and
                        // takes the full wrapped height.
                        rc.Height = hh;
                    }
                    else
                    {
                        // set width at MAX_WIDTH
                        rc.Height = hh1;
                        rc.Width = MAX_WIDTH;

                        // reduce width by increments 
                        while (rc.Width > MIN_WIDTH)
                        {
                            // Starting at MAX_WIDTH, the width shrinks by INCR_WIDTH for as long
                            // as the narrower width measures no taller, and the loop stops at the
                            // first step that would add height. For example, if the text takes 2
                            // lines at every width from 600 down to 340 but 3 lines at 330, the
                            // width ends at 340.
                            hh1 = s.MeasureCellHeight(g, rc.Width - INCR_WIDTH, txt);
                            if (hh1 > rc.Height)
                            {
                                rc.Height = hh1;
                                break;
                            }
                            else
                                rc.Width -= INCR_WIDTH;
                        }
                    }
                }
            }

            // if there's a newline, we need to measure width & height
            if (txt.IndexOfAny(NEWLINE2) > -1)
            {
                // Text with explicit line breaks is measured with the same engine the label uses
                // (TextRenderer for GDI, Graphics.MeasureString for GDI+), and rc only ever grows
                // to fit it.
                Size sz;
                if (!Label.UseCompatibleTextRendering)
                    sz = TextRenderer.MeasureText(txt, Font, rc.Size, TextFormatFlags.WordBreak);
                else
                    sz = Size.Ceiling(g.MeasureString(txt, Font, rc.Width));
                
                
                // set size of text and resize rect
                rc.Height = Math.Max(rc.Height, sz.Height);
                rc.Width = Math.Max(rc.Width, sz.Width);

                // mark as word wrap...
                wordwrap = true;
            }

            // For single-line text, switching AutoSize on makes the label size itself to its text,
            // and that width is used, so the tip may be narrower or wider than the cell.
            // Label.Text must already be set, as CheckTooltip does before calling this method.
            if (!wordwrap)
            {
                // not word wrap, not multi-line: adjust rect width 
                Label.AutoSize = true;
                rc.Width = Label.Width;
                Label.AutoSize = false;
            }

            return rc.Size;
        }
    }

    // start/stop timing
    internal void ShowTip()
    {
        // With no delay the check runs at once; otherwise the check waits for the timer tick. A
        // negative Delay leaves no timer, so nothing happens.
        if (Delay == 0)
        {
            CheckTooltip();
        }
        else
        {
            // if we have a delay, show the tip after the given time
            if (null != _timTooltip)
            {
                _timTooltip.Start();
            }
        }
    }

    /// <summary>
    /// Stops any pending delayed check first, so a later tick cannot show the tip again after it is
    /// hidden.
    /// </summary>
    internal void HideTip()
    {
        // stop the timer
        if (null != _timTooltip)
        {
            _timTooltip.Stop();
        }

        // hide on lost focus
        HideTooltip();
        Visible = false;
    }

    // timer ticked
    private void OnToolTipTick(object sender, EventArgs e)
    {
        // Stopped before checking, so each ShowTip leads to at most one delayed check.
        _timTooltip.Stop();
        CheckTooltip();
    }

    // properties
    public int Delay
    {
        get { return _ndur; }
        // Setting a positive value creates the timer on first use and updates its interval. Zero
        // or a negative value drops the timer, after which ShowTip checks immediately only when
        // the value is exactly zero.
        set
        {
            if (value != _ndur)
            {
                _ndur = value;
                if (_ndur > 0)
                {
                    if (_timTooltip == null)
                    {
                        _timTooltip = new Timer();
                        _timTooltip.Tick += new System.EventHandler(this.OnToolTipTick);
                    }
                    _timTooltip.Interval = _ndur;
                }
                else
                {
                    if (_timTooltip != null)
                    {
                        _timTooltip.Tick -= new System.EventHandler(this.OnToolTipTick);
                        _timTooltip = null;
                    }
                }
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The timer is unhooked and disposed only on explicit disposal, before the base popup is
        // disposed.
        if (disposing)
        {
            if (_timTooltip != null)
            {
                _timTooltip.Tick -= new System.EventHandler(this.OnToolTipTick);
                _timTooltip.Dispose();
                _timTooltip = null;
            }
        }
        base.Dispose(disposing);
    }
    private static char[] NEWLINE = new char[] { '\n', '\r', ' ' };

    /// <summary>
    /// Carriage return and line feed only; MeasureText uses them to detect explicit line breaks.
    /// </summary>
    private static char[] NEWLINE2 = new char[] { '\n', '\r' };
}

/// <summary>
/// Items are owner-drawn as an optional check box followed by text; the check state is stored
/// separately from the item objects.
/// </summary>
internal class CheckListBox : ListBox
{
    /// <summary>
    /// Base text flags (left, vertically centred); the right-to-left flags are added on each draw.
    /// </summary>
    TextFormatFlags _flags;
    /// <summary>
    /// Index of the item whose check box got the left mouse-down, or -1. Mouse-up toggles only
    /// while that same item is still selected, so pressing on one item and releasing on another
    /// does nothing.
    /// </summary>
    int _itemDown;
    bool _chkBoxes;
    bool _boldChecked;
    Font _boldFont;
    /// <summary>
    /// Typed characters collected for incremental search; _lastsearch times the previous keystroke
    /// so a pause longer than SearchKeyTimeout starts a new search.
    /// </summary>
    string _search;
    DateTime _lastsearch;
    /// <summary>
    /// Only states other than Unchecked are stored, and a missing key reads as Unchecked. Items
    /// that are equal under the default comparer share one state.
    /// </summary>
    Dictionary<object, CheckState> _dicСheckState;

    /// <summary>
    /// Parts of NullEmptyString: entry 0 is shown for null or DBNull items, and entry 1 for other
    /// items whose text is empty. A single entry serves both cases.
    /// </summary>
    string[] _nullEmptyStrings;

    // Значение времени, в течение которого действительны поисковые ключи
    const int SearchKeyTimeout = 400;

    /// <summary>
    /// Pixels added on each side of the glyph to form the check box area.
    /// </summary>
    const int CHECKBOX_MARGIN = 3;

    public CheckListBox()
    {
        _boldChecked = true;
        _search = string.Empty;

        _flags |= (TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
        // Bold copy of the font used for checked items; OnFontChanged rebuilds it.
        _boldFont = new Font(Font, Font.Style | FontStyle.Bold);

        IntegralHeight = false;
        ItemDrawMode = DrawMode.OwnerDrawFixed;
        // Row height depends on the font and on whether check boxes are shown.
        UpdateItemHeight();
    }

    [System.ComponentModel.DefaultValue(System.Windows.Forms.DrawMode.OwnerDrawFixed)]
    public DrawMode ItemDrawMode
    {
        get { return base.DrawMode; }
        set { base.DrawMode = value; }
    }

    [System.ComponentModel.DefaultValue(false)]
    public bool ShowCheckBoxes
    {
        get { return _chkBoxes; }
        set
        {
            if (value != _chkBoxes)
            {
                _chkBoxes = value;
                // Showing or hiding boxes changes the row height, so the height is recomputed
                // before repainting.
                UpdateItemHeight();
                Invalidate();
            }
        }
    }

    [System.ComponentModel.DefaultValue(true)]
    public bool BoldChecked
    {
        get { return this._boldChecked; }
        set
        {
            if (value != this._boldChecked)
            {
                this._boldChecked = value;
                Invalidate();
            }
        }
    }

    // methods

    public bool IsCheckedText(string value)
    {
        return GetItemCheckState(value) == CheckState.Checked;
    }

    public bool IsCheckedAt(int index)
    {
        return GetCheckState(index) == CheckState.Checked;
    }

    public void SetChecked(int index, bool value)
    {
        // default here is CheckState.Unchecked, so passing false removes the item's dictionary
        // entry.
        SetCheckState(index, value ? CheckState.Checked : default);
    }

    public CheckState GetCheckState(int index)
    {
        return GetItemCheckState(Items[index]);
    }

    /// <summary>
    /// Only a real change stores the new state, raises ItemCheckStateChanged with the old and new
    /// values, and repaints that one row. The event follows the store, so handlers that read the
    /// state see the new value.
    /// </summary>
    public void SetCheckState(int index, CheckState cs)
    {
        var prevcs = GetCheckState(index);
        if (cs != prevcs)
        {
            SetItemCheckState(Items[index], cs);
            var ea = new ItemCheckEventArgs(index, prevcs, cs);
            OnItemCheck(ea);
            var rc = GetItemRectangle(index);
            Invalidate(rc);
        }
    }

    public void AddItem(object item, bool check)
    {
        int index = Items.Add(item);
        // Adding the same object twice gives both rows one shared state, because states are keyed
        // by the item.
        SetChecked(index, check);
    }

    public event ItemCheckEventHandler ItemCheckStateChanged;

    public string NullEmptyString
    {
        // Rejoins the parts with ';'; returns null until a value has been set.
        get { return _nullEmptyStrings == null ? null : string.Join(";", _nullEmptyStrings); }
        set { this._nullEmptyStrings = value.Split(';'); }
    }

    // overridables

    protected new virtual string GetItemText(object value)
    {
        // Hides ListBox.GetItemText, so drawing uses the item's ToString directly.
        return value.ToString();
    }

    // get state for each data item
    protected virtual CheckState GetItemCheckState(object value)
    {
        if (this._dicСheckState == null)
        {
            this._dicСheckState = new Dictionary<object, CheckState>();
        }
        var cs = CheckState.Unchecked;
        // When the item has no entry, TryGetValue sets cs to default, which is Unchecked.
        this._dicСheckState.TryGetValue(value, out cs);
        return cs;
    }

    // can't set state, but you can save new value and raise event
    protected virtual void SetItemCheckState(object value, CheckState cs)
    {
        if (this._dicСheckState == null)
        {
            this._dicСheckState = new Dictionary<object, CheckState>();
        }
        // Storing only checked or indeterminate states keeps the dictionary limited to those
        // items.
        if (cs != CheckState.Unchecked)
            this._dicСheckState[value] = cs;
        else if (this._dicСheckState.ContainsKey(value))
            this._dicСheckState.Remove(value);
    }

    // raise event in 2008-style
    protected virtual void OnItemCheck(ItemCheckEventArgs e)
    {
        if (ItemCheckStateChanged != null)
        {
            ItemCheckStateChanged(this, e);
        }
    }

    // events

    // draw the item: checkbox + text
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        if (e.Index > -1 && e.Index < Items.Count)
        {
            var item = Items[e.Index];

            // Line breaks are removed so every item draws on a single row.
            string txt = this.GetItemText(item).Replace("\r", string.Empty).Replace("\n", string.Empty);

            // get check state
            CheckState cs = GetItemCheckState(item);

            if (string.IsNullOrEmpty(txt) && this._nullEmptyStrings != null &&
                this._nullEmptyStrings.Length > 0)
            {
                // For example, with "(null);(empty)" a null item shows "(null)" and an empty
                // string shows "(empty)"; with just "(blank)" both show "(blank)", because 1 % 1
                // is 0.
                int indNull = (item == null || item is DBNull) ? 0 : 1;
                txt = _nullEmptyStrings[indNull % this._nullEmptyStrings.Length];
            }

            // get flags
            var flags = _flags;
            if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
            {
                flags |= (TextFormatFlags.Right | TextFormatFlags.RightToLeft);
            }

            // draw background
            e.DrawBackground();
            if (ShowCheckBoxes)
            {
                // paint checkbox
                var rcBox = GetCheckBoxBounds(e.Bounds, true, false);
                // The box, including its margin, sits at the reading edge; the text rectangle is
                // narrowed by the box width and, in left-to-right layout, moved past it.
                DrawCheckBox(e.Graphics, rcBox, cs);

                // paint bounds
                var rcRow = e.Bounds;
                rcRow.Width -= rcBox.Width;
                if (RightToLeft == System.Windows.Forms.RightToLeft.No)
                {
                    rcRow.X += rcBox.Width;
                }

                // draw the text
                var font = cs == CheckState.Checked && _boldChecked ? _boldFont : Font;
                // Checked items use the bold font when BoldChecked is set; indeterminate items
                // stay regular.
                TextRenderer.DrawText(e.Graphics, txt, font, rcRow, e.ForeColor, flags);
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, txt, Font, e.Bounds, e.ForeColor, flags);
            }
        }
    }

    // change font according to property
    protected override void OnFontChanged(EventArgs e)
    {
        UpdateItemHeight();
        this._boldFont = new Font(Font, Font.Style | FontStyle.Bold);
        base.OnFontChanged(e);
    }

    // toggle item checkbox
    protected override void OnMouseDown(MouseEventArgs e)
    {
        // Reset on every press so an index left over from an earlier click cannot cause a toggle.
        _itemDown = -1;
        int index = SelectedIndex;
        if (index > -1 && ShowCheckBoxes && (e.Button & MouseButtons.Left) != 0)
        {
            var rcItem = GetItemRectangle(index);
            // Hit-testing uses the box without its margin and with the horizontal scroll offset
            // applied, while drawing uses the margin and no scroll offset.
            var rcBox = GetCheckBoxBounds(rcItem, false, true);
            if (rcBox.Contains(e.X, e.Y))
            {
                _itemDown = index;
            }
        }
        base.OnMouseDown(e);
    }

    // toggle item checkbox
    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (ShowCheckBoxes && (e.Button & MouseButtons.Left) != 0 && SelectedIndex == _itemDown)
        {
            int index = SelectedIndex;
            if (index > -1)
            {
                var pt = new Point(e.X, e.Y);
                var rcItem = GetItemRectangle(index);
                var rcBox = GetCheckBoxBounds(rcItem, false, true);
                if (rcBox.Contains(pt))
                {
                    SetChecked(index, !IsCheckedAt(index));
                }
            }
        }
        base.OnMouseUp(e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        base.OnKeyPress(e);

        // reset search
        if (System.DateTime.Now.Subtract(this._lastsearch).TotalMilliseconds > SearchKeyTimeout || e.KeyChar < ' ')
        {
            // The search text restarts after a pause of more than 400 ms since the previous key,
            // or on any control character.
            this._search = string.Empty;
        }

        // remember last keystroke
        this._lastsearch = DateTime.Now;

        // base handler did not handle this
        if (!e.Handled)
        {
            // if this is a space, toggle check
            if (e.KeyChar == ' ' && ShowCheckBoxes && SelectedItem != null && this._search.Length == 0)
            {
                // Space sets every selected item to the opposite of the current item's state, so a
                // mixed multi-selection becomes uniform. It toggles only when no search is in
                // progress, so a space typed during a search is searched for instead.
                bool check = !IsCheckedAt(this.SelectedIndex);
                foreach (int index in SelectedIndices)
                {
                    SetChecked(index, check);
                }
                e.Handled = true;
                return;
            }

            // search typed text
            if (e.KeyChar >= ' ')
            {
                this._search += e.KeyChar.ToString();
                // When nothing matches, the character stays in _search and the selection does not
                // change.
                var index = FindKeyItem();
                if (index >= 0)
                {
                    this.SelectedIndex = index;
                    e.Handled = true;
                }
            }
        }
    }

    private int FindKeyItem()
    {
        // Scans every item once, wrapping around from the current selection (or from 0 when
        // nothing is selected), and returns the first item whose ToString contains the search
        // text, ignoring case. For example, with 5 items and index 3 selected, the order is 3, 4,
        // 0, 1, 2, so a growing search stays on the current item while it still matches.
        var start = Math.Max(0, SelectedIndex);
        for (int i = 0; i < Items.Count; i++)
        {
            int index = (start + i) % Items.Count;
            if (Items[index].ToString().IndexOf(this._search, StringComparison.OrdinalIgnoreCase) > -1)
            {
                return index;
            }
        }
        return -1;
    }

    // handle ctrl+up/ctrl+down
    protected override void OnKeyDown(KeyEventArgs e)
    {
        // With boxes shown, Ctrl+Up and Ctrl+Down select the nearest checked item above or below;
        // the key is marked handled even when no checked item is found.
        if (ShowCheckBoxes)
        {
            if (e.Modifiers == Keys.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        for (int i = this.SelectedIndex - 1; i >= 0; i--)
                        {
                            if (IsCheckedAt(i))
                            {
                                this.SelectedIndex = i;
                                break;
                            }
                        }
                        e.Handled = true;
                        break;
                    case Keys.Down:
                        for (int i = this.SelectedIndex + 1; i < Items.Count; i++)
                        {
                            if (IsCheckedAt(i))
                            {
                                this.SelectedIndex = i;
                                break;
                            }
                        }
                        e.Handled = true;
                        break;
                }
            }
        }
        base.OnKeyDown(e);
    }

    // get checkbox location
    internal Rectangle GetCheckBoxBounds(Rectangle rc, bool withMargin, bool scrolled = false)
    {
        // get border locations excluding margins (right to left!)
        var rcBox = new Rectangle(Point.Empty, GetCheckBoxSize());
        // The box is the glyph size plus CHECKBOX_MARGIN on every side; for example, a 13x13 glyph
        // gives 19x19.
        rcBox.Inflate(CHECKBOX_MARGIN, CHECKBOX_MARGIN);

        rcBox.X = rc.X;
        if (scrolled && IsHandleCreated)
        {
            // The box shifts left by the horizontal scroll position, scaled from scroll units to
            // item width as width / (max - min) * pos. For example, width 200, range 0..400 and
            // pos 100 give 50 pixels. A zero range at position 0 gives NaN, which is ignored.
            var si = Win32.GetScrollPositionMinimumMaximum(this.Handle, (uint)Orientation.Horizontal);
            double width = Convert.ToDouble(rc.Width);
            double pos = Convert.ToDouble(si.nPos);
            double min = Convert.ToDouble(si.nMin);
            double max = Convert.ToDouble(si.nMax);
            double r = width / (max - min) * pos;
            if (!double.IsNaN(r))
            {
                rcBox.X -= Convert.ToInt32(r);
            }
        }

        if (RightToLeft == System.Windows.Forms.RightToLeft.Yes)
        {
            // In right-to-left layout the box moves to the right edge of the item.
            rcBox.X += (rc.Width - rcBox.Width);
        }
        // Centred vertically; integer division rounds the top offset down.
        rcBox.Y = rc.Y + (rc.Height - rcBox.Height) / 2;
        if (!withMargin)
        {
            rcBox.Inflate(-CHECKBOX_MARGIN, -CHECKBOX_MARGIN);
        }

        return rcBox;
    }

    // resize items
    private void UpdateItemHeight()
    {
        // With boxes, a row is at least the glyph height plus 6 and at least the font height;
        // without boxes, it is the font height plus 2.
        ItemHeight = ShowCheckBoxes ?
            Math.Max(Font.Height, GetCheckBoxSize().Height + 6) : // 3 pixels on each side
            Font.Height + 2;                                      // 1 pixel on each side
    }

    // get system checkbox size
    private static Size _cbSize = Size.Empty;
    /// <summary>
    /// The glyph size is measured once from the visual-style renderer, using a throwaway 1x1
    /// bitmap, and kept in a static field. DrawCheckBox reads that field, and it is filled when
    /// ShowCheckBoxes turns on and calls UpdateItemHeight.
    /// </summary>
    private static Size GetCheckBoxSize()
    {
        if (_cbSize.IsEmpty)
        {
            if (Application.RenderWithVisualStyles)
            {
                using (var bmp = new Bitmap(1, 1))
                using (var g = Graphics.FromImage(bmp))
                {
                    _cbSize = CheckBoxRenderer.GetGlyphSize(g, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                }
            }
            else
            {
                // assume standard w2k size
                _cbSize = new Size(13, 13);
            }
        }
        return _cbSize;
    }
    // draw checkbox as appropriate
    private static void DrawCheckBox(Graphics g, Rectangle rc, CheckState cs)
    {
        if (Application.RenderWithVisualStyles)
        {
            var state = cs == CheckState.Checked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal :
                        cs == CheckState.Unchecked ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal :
                        System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal;
            // A visual-style glyph is centred in the given rectangle, while classic drawing fills
            // the whole rectangle.
            rc.Offset((rc.Width - _cbSize.Width) / 2, (rc.Height - _cbSize.Height) / 2);
            CheckBoxRenderer.DrawCheckBox(g, rc.Location, state);
        }
        else
        {
            var state = ButtonState.Normal;
            if (cs == CheckState.Checked) state = ButtonState.Checked;
            // Classic style shows the indeterminate state as an inactive, greyed box.
            if (cs == CheckState.Indeterminate) state = ButtonState.Inactive;
            ControlPaint.DrawCheckBox(g, rc, state);
        }
    }
}

#endregion
