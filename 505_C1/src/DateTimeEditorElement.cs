/*
 * Edits a date as a row of mask segments inside a single-line text box. SetText builds the
 * segments from an input pattern over a shared DateContext. Keys, typed characters and the mouse
 * wheel then act on the current segment, and UpdateDisplay rewrites the text from the segments and
 * highlights the active one. The date itself lives in _monthData: SelectedDate reads it after
 * committing the segment being typed, and writes it back through the segments. The edited date
 * goes to the owning date picker on Enter when _monthData is flagged dirty, and on every focus
 * loss.
 */
using System;
using System.Text;
using C1.Win.C1Themes;
using C1.Framework;
using System.Windows.Forms;
using C1.Win.DataFilter.Styles;
using System.Globalization;

internal class DateTimeEditorElement : TextBoxElement
{
    /// <summary>
    /// Pattern last passed to SetText; SetText compares against it to skip rebuilding the segments
    /// when the value has not changed.
    /// </summary>
    string _input = string.Empty;
    DateTime _selectedMonth = DateTime.Now.Date;
    /// <summary>
    /// Holds the date being edited; it is handed to the segments in SetText, so segment edits
    /// change it and SelectedDate reads it back.
    /// </summary>
    DateContext _monthData;
    /// <summary>
    /// Raising MaskUpdated redraws through UpdateDisplay; the Up, Down and wheel handlers rely on
    /// this, since they call no UpdateDisplay of their own.
    /// </summary>
    MaskSegmentList _text;
    /// <summary>
    /// _init makes the first SetText call rebuild the segments even when the value equals the
    /// stored pattern; _mouseDown pairs a left press with the release that follows it.
    /// </summary>
    private bool _mouseDown, _init;
    DatePickerElementBase _parent;

    public DateTimeEditorElement(DatePickerElementBase parent)
    {
        this._parent = parent;

        Focusable = true;
        HitTestable = true;

        _text = new MaskSegmentList();

        _text.MaskUpdated += new EventHandler((s, e)=>
        {
            UpdateDisplay();
        });

        _monthData = new DateContext();
    }

    /// <summary>
    /// Rebuilds the segments from value and redraws; after the first call, a repeat with the same
    /// value is ignored.
    /// </summary>
    public void SetText(string value)
    {
        if(_input != value || !_init)
        {
            _init = true;
            _input = value;
            _text.BuildSegments(_monthData, _input);

            UpdateDisplay();
        }
    }

    public override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);

        if (!e.Handled)
        {
            switch (e.KeyData)
            {
                // Enter commits the segment being edited, then pushes the date to the parent only
                // if typing has marked it dirty.
                case Keys.Enter:
                    _text.ReleaseCurrent(true);
                    if (_monthData.IsDirty)
                    {
                        _parent.SelectedDate = this.SelectedDate;
                    }
                    e.Handled = true;
                    break;
                // Ctrl+A drops segment editing so the whole text stays selected.
                case Keys.Control | Keys.A:
                    _text.ReleaseCurrent(true);
                    this.TextBox.SelectAll();
                    e.Handled = true;
                    break;
                // F4 and Alt+Down open the drop-down but leave the key unhandled.
                case Keys.F4:
                case Keys.Alt | Keys.Down:
                    _parent.IsDropDownOpen = true;
                    break;
                case Keys.Up:
                    _text.Increment();
                    e.Handled = true;
                    break;
                case Keys.Down:
                    _text.Decrement();
                    e.Handled = true;
                    break;
                // Left and Right move between segments and redraw, so the new segment is
                // highlighted.
                case Keys.Left:
                    _text.MovePrevious(true);
                    UpdateDisplay();
                    e.Handled = true;
                    break;
                case Keys.Right:
                    _text.MoveNext(true);
                    UpdateDisplay();
                    e.Handled = true;
                    break;
                // Home and End release the current segment before jumping, then redraw.
                case Keys.Home:
                    _text.ReleaseCurrent(true);
                    _text.MoveToFirst();
                    UpdateDisplay();
                    e.Handled = true;
                    break;
                case Keys.End:
                    _text.ReleaseCurrent(true);
                    _text.MoveToLast();
                    UpdateDisplay();
                    e.Handled = true;
                    break;
            }
        }
    }

    public override void OnKeyPress(KeyPressEventArgs e)
    {
        base.OnKeyPress(e);
        if (!e.Handled)
        {
            // Ctrl+A, Enter and Escape arrive here as control characters and are swallowed so the
            // text box does not act on them; Ctrl+A and Enter do their work in OnKeyDown.
            switch ((int)e.KeyChar)
            {
                case 1: // Ctrl+A
                case 13: // Enter
                case 27: // Esc
                    e.Handled = true;
                    return;
            }

            // Only printable characters are edited; when no segment is active, typing starts at
            // the first one.
            if (e.KeyChar != 3 && !Char.IsControl(e.KeyChar))
            {
                if (_text.IsUnset)
                {
                    _text.MoveToFirst();
                }

                if (!_text.IsUnset)
                {
                    KeyResult result = _text.ProcessKeyPress(e);


                    // Handled keeps the current segment; Finalize means it is complete and moves
                    // on.
                    if (result == KeyResult.Handled)
                    {
                        _monthData.IsDirty = true;
                        e.Handled = true;
                    }
                    else if (result == KeyResult.Finalize)
                    {
                        _monthData.IsDirty = true;
                        _text.MoveNext(false);
                        e.Handled = true;
                    }
                    else
                    {
                        // The current segment rejected the character: if the next segment matches
                        // it, the next segment becomes current and the character is consumed
                        // without being applied; otherwise e stays unhandled.
                        if ((_text.CurrentIndex + 1) < _text.Count && _text[_text.CurrentIndex + 1].Matches(e.KeyChar))
                        {
                            _text.MoveNext(false);
                            e.Handled = true;
                        }
                    }
                }

                // Redraws in every case, rewriting the text from the segments and re-highlighting
                // the current one.
                UpdateDisplay();
            }
        }
    }

    public override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        if (e.Button == MouseButtons.Left)
        {
            // A double-click selects the whole text; a single click makes the segment under the
            // caret current.
            if(e.Clicks > 1)
            {
                _text.ReleaseCurrent(true);
                this.TextBox.SelectAll();
            }
            else
            {
                _text.SelectAtPosition(TextBox.SelectionStart);
            }
        }

        _mouseDown = true;
    }

    public override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (_mouseDown && e.Button == MouseButtons.Left)
        {
            // Redraws on release so the click ends with the current segment highlighted, replacing
            // whatever range the text box selected.
            UpdateDisplay();
        }
        _mouseDown = false;
    }

    /// <summary>
    /// The host must be an XView; the element is scrolled into view there, then the native text box
    /// takes keyboard focus.
    /// </summary>
    public override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        ((XView)HostControl).ScrollIntoView(this);
        Control.Focus();
    }

    /// <summary>
    /// Every focus loss writes the date to the parent, and the SelectedDate getter commits any
    /// half-typed segment on the way.
    /// </summary>
    public override void OnLostFocus(EventArgs e)
    {
        base.OnLostFocus(e);
        _parent.SelectedDate = this.SelectedDate;
    }

    /// <summary>
    /// A positive delta steps the current segment up, while zero or negative steps it down; true is
    /// returned for every wheel event.
    /// </summary>
    public override bool OnMouseWheel(MouseEventArgs e)
    {
        if (e.Delta > 0)
        {
            _text.Increment();
        }
        else
        {
            _text.Decrement();
        }

        return true;
    }

    public override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);

        DateTime dt = _parent.SelectedDate;
        //If the user clear the textbox, just set back the previous content in parent
        CultureInfo invC = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.DateTimeStyles styles = System.Globalization.DateTimeStyles.None;
        // Any text that fails to parse with the current culture, not only an empty box, makes the
        // parent re-apply its own selected date.
        if (!DateTime.TryParse(this.Text, invC, styles, out dt))
        {
            _parent.SetDate(_parent.SelectedDate);
        }
    }

    protected override TextBox CreateTextBoxControl()
    {
        return new SingleLineTextBox();
    }

    /// <summary>
    /// Reading has a side effect: the segment being typed is committed before the date is
    /// converted. Setting releases segment editing, keeps only the date part and redraws.
    /// </summary>
    public DateTime SelectedDate
    {
        get
        {
            _text.CommitCurrent();
            return _monthData.ToDateTime();
        }
        set
        {
            _text.ReleaseCurrent(false);
            _selectedMonth = value.Date;
            _monthData.SetDate(_selectedMonth);
            UpdateDisplay();
        }
    }

    /// <summary>
    /// Concatenates every segment's text into Text, then selects the current segment's span, or
    /// puts the caret at the start when no segment is active.
    /// </summary>
    private void UpdateDisplay()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        for(int i = 0;i < _text.Count; i++)
        {
            _text[i].AppendTo(sb);
        }

        this.Text = sb.ToString();

        if (!_text.IsUnset)
        {
            this.TextBox.Select(_text.CurrentStart, _text.CurrentLength);
        }
        else
        {
            this.TextBox.Select(0, 0);
        }
    }
}
