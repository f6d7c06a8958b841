/*
 * Hosts a DateEditMonthCalendar with optional Today and Clear buttons below it and sizes the panel
 * around the calendar. SyncFromDateEdit loads a C1DateEdit's value into the calendar.
 * UpdateButtonVisibility decides which buttons show, then calls LayoutButtons to size and place
 * them. Button clicks update the calendar and raise its selection and click events, and the
 * panel's back color and font follow the calendar's.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using C1.Win.GaldaZo;

internal class CalendarDropDownPanel : Control
{
    private bool isLayingOut;
    private DateEditMonthCalendar calendar;
    private Button clearButton;
    private Button todayButton;
    private Size buttonSize;
    private Size smallButtonSize;
    private int buttonBottomOffset;
    /// <summary>
    /// While this is true, UpdateButtonVisibility and LayoutButtons return at once, so calls made
    /// during construction skip layout.
    /// </summary>
    private bool isInitializing = true;

    public CalendarDropDownPanel()
    {
        isInitializing = true;
        UseDefaultLayout();
        calendar = new DateEditMonthCalendar(this);
        clearButton = new Button();
        clearButton.BackColor = SystemColors.Control;
        clearButton.Click += new EventHandler(OnBtClearClick);
        clearButton.TabStop = false;
        clearButton.FlatStyle = FlatStyle.System;
        calendar.ShowClearButton = true;

        todayButton = new Button();
        todayButton.BackColor = SystemColors.Control;
        todayButton.Click += new EventHandler(OnBtTodayClick);
        todayButton.TabStop = false;
        todayButton.FlatStyle = FlatStyle.System;
        calendar.ShowTodayButton = true;

        EnsureCalendar();

        // The calendar is added last, after both buttons, and its change events are hooked only
        // after the add.
        Controls.AddRange(new Control[] { clearButton, todayButton, calendar });
        calendar.BackColorChanged += new EventHandler(OnEditColorChanged);
        calendar.FontChanged += new EventHandler(OnEditFontChanged);
        isInitializing = false;
    }

    public DateEditMonthCalendar Calendar {
        get { return calendar; }
    }

    internal void SyncFromDateEdit(C1DateEdit aDateEdit) {
        Cursor = calendar.Cursor;
        todayButton.Cursor = clearButton.Cursor = aDateEdit.ButtonCursor;

        object DValue;
        // A Value getter that throws is treated like DBNull, so the calendar still opens on a
        // usable date.
        try {
            DValue = aDateEdit.Value;
        } catch (Exception) {
            DValue = DBNull.Value;
        }

        DateTime dt;
        // When StringHelper.p accepts the value, the calendar's today date is used instead of
        // converting it.
        if (StringHelper.p(DValue)) {
            dt = calendar.TodayDate;
        } else {
            dt = Convert.ToDateTime(DValue, aDateEdit.CultureInfo);
        }

        // Clamps into [MinDate, MaxDate]; e.g. with MaxDate 2030-12-31 a value in 2031 selects
        // 2030-12-31.
        if (calendar.MinDate > dt) {
            calendar.SelectedDate = calendar.MinDate;
        } else {
            if (calendar.MaxDate < dt) {
                calendar.SelectedDate = calendar.MaxDate;
            } else {
                calendar.SelectedDate = dt;
            }
        }
    }

    internal void UseDefaultLayout()
    {
        this.buttonSize = new Size(60, 21);
        this.smallButtonSize = new Size(50, 18);
        // Vertical distance from the panel's bottom edge to a button's top; 26 with a 21-pixel
        // button leaves 5 pixels below it.
        this.buttonBottomOffset = 26;
    }

    internal void UseLargeLayout()
    {
        this.buttonSize = new Size(75, 25);
        this.smallButtonSize = new Size(62, 21);
        this.buttonBottomOffset = 30;
    }

    /// <summary>
    /// Copies the calendar's colors once a handle exists; the change handlers keep them in step
    /// afterwards.
    /// </summary>
    protected override void OnHandleCreated(EventArgs e) {
        base.OnHandleCreated(e);
        BackColor = calendar.BackColor;
        Font = calendar.Font;
    }

    internal void EnsureCalendar()
    {
        DateEditMonthCalendar dateEditMonthCalendar = this.calendar;
    }

    protected override void OnPaint(PaintEventArgs pe) {
        base.OnPaint(pe);
        // Width and height are reduced by one so the right and bottom edges of the 1-pixel border
        // land inside the client area.
        using (Pen p = new Pen(SystemColors.Window, 1)) {
            pe.Graphics.DrawRectangle(p, 0, 0, ClientRectangle.Width - 1, ClientRectangle.Height - 1);
        }
    }

    internal void LayoutButtons()
    {
        // isLayingOut makes a call that arrives while a layout is in progress return at once.
        if (!this.isLayingOut && !this.isInitializing)
        {
            this.isLayingOut = true;
            try
            {
                this.calendar.Location = new Point(0, 0);
                // Bit 1 is ShowToday, which excludes the Today button; bit 2 is the Today button
                // and bit 4 the Clear button. A value of 3 cannot occur.
                int VisibleButtonsMask = this.calendar.ShowToday ? 1 : (this.calendar.ShowTodayButton ? 2 : 0);
                if (this.calendar.ShowClearButton)
                {
                    VisibleButtonsMask |= 4;
                }
                // 0 means no buttons and trims 12 pixels off the calendar height; 1 uses the
                // calendar size as it is.
                if (VisibleButtonsMask < 2)
                {
                    if (VisibleButtonsMask == 0)
                    {
                        base.ClientSize = new Size(this.calendar.Width, this.calendar.Height - 12);
                    }
                    else
                    {
                        base.ClientSize = this.calendar.Size;
                    }
                }
                else if (VisibleButtonsMask == 5)
                {
                    // Mask 5 is ShowToday plus Clear: the Clear button is centered 2 pixels above
                    // the bottom edge.
                    base.ClientSize = new Size(this.calendar.Width, this.calendar.Height + this.buttonSize.Height + 2);
                    this.clearButton.Size = this.buttonSize;
                    this.clearButton.Location = new Point((this.Width - this.buttonSize.Width) / 2, (this.Height - this.buttonSize.Height) - 2);
                    this.clearButton.FlatStyle = FlatStyle.Popup;
                }
                else
                {
                    base.ClientSize = new Size(this.calendar.Width, this.calendar.Height + this.buttonSize.Height);
                    this.todayButton.Size = this.buttonSize;
                    this.clearButton.Size = this.buttonSize;
                    this.clearButton.FlatStyle = FlatStyle.System;
                    int HPadding;
                    if (VisibleButtonsMask == 6)
                    {
                        // Splits the spare width into three equal gaps; e.g. width 200 with
                        // 60-pixel buttons gives 26, so Today sits at x 26 and Clear at 112.
                        HPadding = (this.Width - (this.todayButton.Width * 2)) / 3;
                        this.todayButton.Location = new Point(HPadding, this.Height - this.buttonBottomOffset);
                        this.clearButton.Location = new Point(this.todayButton.Right + HPadding, this.Height - this.buttonBottomOffset);
                    } else {
                        Point point = new Point((this.Width - this.todayButton.Width) / 2, this.Height - this.buttonBottomOffset);
                        if (VisibleButtonsMask == 2)
                        {
                            this.todayButton.Location = point;
                        }
                        else
                        {
                            this.clearButton.Location = point;
                        }
                    }
                }
            } finally {
                this.isLayingOut = false;
            }
        }
    }

    internal void UpdateButtonVisibility()
    {
        if (!this.isInitializing)
        {
            // The Today button is hidden when ShowToday is set, matching bit 1 in LayoutButtons.
            this.todayButton.Visible = this.calendar.ShowTodayButton && !this.calendar.ShowToday;
            this.clearButton.Visible = this.calendar.ShowClearButton;
            this.LayoutButtons();
        }
    }

    internal void UpdateButtonEnabled() {
        todayButton.Enabled = calendar.Enabled;
        clearButton.Enabled = calendar.Enabled;
    }

    private void OnEditColorChanged(object sender, EventArgs e) {
        this.BackColor = calendar.BackColor;
    }

    private void OnEditFontChanged(object sender, EventArgs e) {
        this.Font = calendar.Font;
    }

    /// <summary>
    /// The selected-date event carries the clamped today with the null flag set, followed by the
    /// clear-click event.
    /// </summary>
    private void OnBtClearClick(object sender, EventArgs e) {
        calendar.DateIsNull = true;
        calendar.RaiseDateValueSelected(new NullableDateTimeEventArgs(calendar.GetClampedToday(), true));
        calendar.RaiseClearButtonClick();
    }

    private void OnBtTodayClick(object sender, EventArgs e)
    {
        DateTime t = this.calendar.TodayDate;
        // A today date outside [MinDate, MaxDate] leaves the selection unchanged and raises no
        // events.
        if ((t >= this.calendar.MinDate) && (t <= this.calendar.MaxDate))
        {
            this.calendar.SelectedDate = t;
            this.calendar.RaiseDateValueSelected(new NullableDateTimeEventArgs(t, false));
            this.calendar.RaiseTodayButtonClick();
        }
    }
}
