/*
 * Hosts a C1CalendarView in a ToolStripDropDown as the calendar popup of a date picker, and writes
 * each selected date straight back to the owning control. Setting CalendarView moves the event
 * handlers to the new view and replaces the single hosted item. On open, the current date is saved
 * and pushed into the view. On close, that saved date is put back into SelectedDate unless the
 * close reason is ItemClicked. While the view reports a nested drop-down of its own, every close
 * request is cancelled.
 */
using C1.Win.Calendar;
using System;
using System.Windows.Forms;

internal class CalendarDropDown : ToolStripDropDown
{
    C1CalendarView _view;
    /// <summary>
    /// The owner receives each selected date and is told through IsDropDownOpen when the popup has
    /// closed.
    /// </summary>
    DatePickerElementBase _control;
    ToolStripControlHost _host;
    /// <summary>
    /// Holds the value of SelectedDate when the popup opened; it is copied back into _date on any
    /// close other than ItemClicked.
    /// </summary>
    DateTime _savedDate;
    DateTime _date;
    /// <summary>
    /// Set when the selection changes while the left button is held down; a later release can then
    /// close the popup.
    /// </summary>
    bool _doubleClicked;
    bool _mouseDowned;
    /// <summary>
    /// The element the inner view captured at the left press, compared with the hovered element on
    /// release so a close happens only if the button is released over the same element.
    /// </summary>
    C1.Framework.Element _capturedElement;
    /// <summary>
    /// True between the view's DropDownOpening and DropDownClosed events; while it is set,
    /// OnClosing cancels every close.
    /// </summary>
    bool _closing;

    public CalendarDropDown(DatePickerElementBase control)
    {
        _control = control;
        AutoClose = true;
        AutoSize = true;
        Margin = Padding.Empty;
        Padding = Padding.Empty;
    }

    public C1CalendarView CalendarView
    {
        get
        { return _view; }
        set
        {
            // Reassigning the same view does nothing, so its handlers are never subscribed twice.
            if (_view != value)
            {
                if (_view != null)
                {
                    _view.SelectionChanged -= _view_SelectionChanged;
                    _view.MouseDown -= _view_MouseDown;
                    _view.MouseUp -= _view_MouseUp;
                    _view.KeyDown -= _view_KeyDown;
                    _view.DropDownOpening -= _view_DropDownOpening;
                    _view.DropDownClosed -= _view_DropDownClosed;
                }

                _view = value;

                if (_view != null)
                {
                    _view.SelectionChanged += _view_SelectionChanged;
                    _view.MouseDown += _view_MouseDown;
                    _view.MouseUp += _view_MouseUp;
                    _view.KeyDown += _view_KeyDown;
                    _view.DropDownOpening += _view_DropDownOpening;
                    _view.DropDownClosed += _view_DropDownClosed;
                }

                _host = new ToolStripControlHost(_view)
                {
                    Margin = Padding.Empty,
                    Padding = Padding.Empty,
                    AutoSize = false,
                    AutoToolTip = false,
                };

                // Clearing first keeps the new host as the only item.
                Items.Clear();
                Items.Add(_host);
            }
        }
    }

    void _view_DropDownClosed(object sender, EventArgs e)
    {
        _closing = false;
        // Once the nested drop-down is gone, the popup closes if it lost focus meanwhile;
        // AppFocusChange is not ItemClicked, so the date reverts.
        if (!Focused)
            Close(ToolStripDropDownCloseReason.AppFocusChange);
    }

    void _view_DropDownOpening(object sender, EventArgs e)
    {
        _closing = true;
    }

    public DateTime SelectedDate
    {
        get { return _date; }
        set
        {
            // Only a changed value is pushed into the view.
            if (_date != value)
            {
                _date = value;
                performSelectDate(value);
            }
        }
    }

    void performSelectDate(DateTime date)
    {
        CalendarView.SelectedDates = new DateTime[] { date };
    }

    /// <summary>
    /// The first child control of the view, used for focus and for the captured and hovered
    /// elements.
    /// </summary>
    C1.Framework.XView viewElem
    {
        get
        { return (C1.Framework.XView)_view.Controls[0]; }
    }

    void _view_KeyDown(object sender, KeyEventArgs e)
    {
        switch (e.KeyData)
        {
            // F4 and Escape close with Keyboard, so OnClosed restores the saved date; Enter closes
            // with ItemClicked and keeps the pick; other keys are ignored.
            case Keys.F4:
            case Keys.Escape:
                Close(ToolStripDropDownCloseReason.Keyboard);
                break;
            case Keys.Enter:
                Close(ToolStripDropDownCloseReason.ItemClicked);
                break;
        }
    }

    void _view_MouseUp(object sender, MouseEventArgs e)
    {
        // Example: a left press on a day cell captures it, the selection changes so _doubleClicked
        // becomes true, and a release over that same cell closes the popup; a release elsewhere,
        // or one with no selection change, leaves it open.
        if (_mouseDowned && _doubleClicked && _capturedElement == viewElem.HoveredElement)
            Close(ToolStripDropDownCloseReason.ItemClicked);
        _doubleClicked = false;
        _mouseDowned = false;
    }

    void _view_MouseDown(object sender, MouseEventArgs e)
    {
        // Every press clears the flag, so only a selection change inside this press can set it
        // again.
        _doubleClicked = false;
        if (e.Button == MouseButtons.Left)
        {
            _mouseDowned = true;

            _capturedElement = viewElem.CapturedElement;
        }
    }

    void _view_SelectionChanged(object sender, EventArgs e)
    {
        _doubleClicked = false;
        // An empty selection is ignored, leaving _date and the owner unchanged.
        if (CalendarView.SelectedDates.Length > 0)
        {
            if (_mouseDowned)
                _doubleClicked = true;
            _date = CalendarView.SelectedDates[0];

            // The owner is updated on every selection change, before the popup closes.
            _control.SelectedDate = _date;
		}
    }

    protected override void OnOpened(EventArgs e)
    {
        base.OnOpened(e);
        // The restore point is taken before the view is synced and focused.
        _savedDate = SelectedDate;
        performSelectDate(SelectedDate);

        // Focusing the inner element routes keys to the view's KeyDown handler.
        viewElem.Focus();
    }

    protected override void OnClosing(ToolStripDropDownClosingEventArgs e)
    {
        if (_closing) e.Cancel = true;

        base.OnClosing(e);
    }

    protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
    {
        // we want to 'close' botton editors, which are in view
        CalendarView.FinishEdit();

        base.OnClosed(e);
        // Every reason other than ItemClicked (Keyboard, AppFocusChange and the rest) reverts
        // _date.
        if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
            _date = _savedDate;

        _control.IsDropDownOpen = false;
    }
}
