/*
 * Hosts editors inside the data filter's element tree. CustomValueEditor wraps a WinForms control
 * as an IValueEditor. When the control itself implements IValueEditor, its Value and ValueChanged
 * are forwarded; otherwise the control's Text serves as the value and TextChanged as the change
 * signal. DatePickerElementBase docks a date text editor beside a drop-down button and shows a
 * CalendarDropDown below itself. A date chosen there comes back through CommitSelection into
 * SelectedDate, which updates the text and raises ValueChanged, while derived classes supply
 * calendar settings, the allowed date range and extra calendar preparation.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter;
using C1.Win.DataFilter.Styles;
using C1.Win.C1Themes;
using C1.DataFilter;
using C1.Win.Calendar;

class CustomValueEditor : ControlHostElement, IValueEditor, IThemeAware
{
    /// <summary>
    /// Set only when the hosted control implements IValueEditor; null selects the Text-based
    /// fallback used by Value, ApplyStyle and Dispose.
    /// </summary>
    private readonly IValueEditor _control2;

    public CustomValueEditor(Control control)
    {
        Control = control;

        Focusable = true;

        var control2 = control as IValueEditor;
        if (control2 != null)
        {
            _control2 = control2;
            _control2.ValueChanged += control2_ValueChanged;
        }
        else
        {
            // Without IValueEditor, any text edit of the hosted control counts as a value change.
            Control.TextChanged += Control_TextChanged;
        }
    }

    private void Control_TextChanged(object sender, EventArgs e)
    {
        RaiseValueChanged();
    }

    private void control2_ValueChanged(object sender, EventArgs e)
    {
        RaiseValueChanged();
    }

    public object Value
    {
        get
        {
            if (_control2 != null)
                return _control2.Value;

            return Control.Text;
        }
        set
        {
            if (_control2 != null)
            {
                _control2.Value = value;
            }
            else
            {
                // Non-null values are stored as their ToString() form, so in this mode reading
                // Value back gives a string rather than the original object.
                Control.Text = value != null ? value.ToString() : null;
            }
        }
    }

    public event EventHandler ValueChanged;

    protected void RaiseValueChanged()
    {
        if (ValueChanged != null)
            ValueChanged(this, EventArgs.Empty);
    }

    public void ApplyStyle(FilterEditorTheme theme)
    {
        // Styling is forwarded only to IValueEditor controls; a plain control keeps its own look
        // here.
        if (_control2 != null)
            _control2.ApplyStyle(theme);
    }

    /// <summary>
    /// Theme last passed to the hosted control, compared by reference so ApplyTheme does its
    /// reflection work only when the provider's theme changes.
    /// </summary>
    private object LastTheme = null;

    public void ApplyTheme(BaseThemeProvider provider)
    {
        if (LastTheme != provider.InnerTheme)
        {
            LastTheme = provider.InnerTheme;

            // Looks up an instance method named ThemeChanged that takes exactly one object
            // parameter, public or not; controls without such a method are left untouched.
            var method = Control?.GetType()?.GetMethod("ThemeChanged",
                                                        System.Reflection.BindingFlags.Instance |
                                                        System.Reflection.BindingFlags.Public |
                                                        System.Reflection.BindingFlags.NonPublic,
                                                        null,
                                                        new Type[] { typeof(object) },
                                                        null);

            if (method != null)
                method.Invoke(Control, new object[] { provider.InnerTheme });
        }
    }

    public void Dispose()
    {
        // The handler is detached before disposing, and the hosted control is disposed together
        // with this editor, so it must not be reused afterwards.
        if (_control2 != null)
        {
            _control2.ValueChanged -= control2_ValueChanged;
            _control2.Dispose();
        }
        else
        {
            Control.TextChanged -= Control_TextChanged;
            Control.Dispose();
        }
    }

    public override void ApplyStyle()
    {
    }

    public override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);

        Control.Focus();
        IsHot = Control == null || Control.ContainsFocus;
    }

    /// <summary>
    /// Lay out the control.
    /// </summary>
    public override void Layout(Graphics g)
    {
        // Size is copied from the hosted control only while the element is dirty and AutoSize is
        // on; clearing the flag stops later layouts from overwriting the size until something
        // marks it dirty again.
        if (IsDirty && AutoSize)
        {
            SetSize(Control.Size);
            SetDirty(false);
        }
        
        base.Layout(g);
    }

    bool IValueEditor.Enabled {
        get
        {
            return Enabled;
        }
        set
        {
            Enabled = value;
        }
    }
}

abstract class DatePickerElementBase : DockPanel
{
    /// <summary>
    /// Backing value of SelectedDate; it starts as default(DateTime), that is DateTime.MinValue.
    /// </summary>
    private DateTime _value;
    private bool _popupOpen;
    private CalendarDropDown _popupCtrl;
    /// <summary>
    /// UTC tick count at which CommitSelection last closed the popup, read by ToggleDropDown.
    /// </summary>
    private long _closeTicks;
    private readonly DateTimeEditorElement _text;

    public DatePickerElementBase(string mask = "")
    {
        Style = new Style();

        _text = new DateTimeEditorElement(this)
        {
            Style = new Style {WordWrap = false}
        };
        
        _text.SetText(mask); 

        _btnDown = new DropDownButtonElement(this)
        {
            Style = new Style(this)
            {
                Name = "DropDownButton",
                BackImageAlignment = ImageAlignment.CenterCenter,
                BackImageScaling = C1.Framework.ImageScaling.Scale
            }
        };

        // Fifteen logical pixels scaled for the current DPI; this must follow the button's
        // creation because ButtonWidth writes to _btnDown.
        ButtonWidth = DpiScaling.Scale(15);

        AddChild(_btnDown, System.Windows.Forms.DockStyle.Right);
        AddChild(_text, System.Windows.Forms.DockStyle.Fill);

        _popupCtrl = new CalendarDropDown(this);

        // SelectedDate is still DateTime.MinValue here; calling SetDate directly hands it to the
        // text editor without raising ValueChanged.
        SetDate(SelectedDate);
    }

    public void Dispose()
    {
        // The IsDisposed check makes repeated Dispose calls harmless.
        if (!_popupCtrl.IsDisposed)
            _popupCtrl.Dispose();
    }

    public DateTimeEditorElement DateText
    {
        get
        {
            return _text;
        }
    }

    public int ButtonWidth
    {
        get
        {
            return _btnDown.Width;
        }
        set
        {
            _btnDown.Width = value;
        }
    }

    public DateTime SelectedDate
    {
        get
        {
            return _value;
        }
        set
        {
            // Assigning the current date again does nothing, so no ValueChanged is raised.
            if (_value != value)
            {
                _value = value;
                SetDate(value);
                RaiseValueChanged();
            }
        }
    }

    public bool IsDropDownOpen
    {
        get
        {
            return _popupOpen;
        }
        set
        {
            if (_popupOpen != value)
            {
                _popupOpen = value;

                if (value)
                {
                    // The calendar view is built on the first opening and then kept; settings are
                    // copied into it on every opening, so changes in GetCalendarSettings show up
                    // the next time.
                    if (_popupCtrl.CalendarView == null)
                    {
                        _popupCtrl.CalendarView = CreateCalendarView();
                    }

                    SetupPopup();

                    ShowPopup();
                }
                else
                {
                    _popupCtrl.Close();
                }

            }
        }
    }

    public bool IsTextFocused
    {
        get { 
            // Relies on DateTimeEditorElement being a ControlHostElement; otherwise this cast
            // throws.
            return ((ControlHostElement) _text).Control.Focused;
        }
    }

    #region popup settings and methods

    private void SetupPopup()
    {
        var cv = _popupCtrl.CalendarView;
        var settings = GetCalendarSettings();
        cv.FirstDayOfWeek = settings.FirstDayOfWeek;
        cv.Calendar = settings.Calendar;
        cv.CurrentCulture = settings.CurrentCulture;
        cv.CalendarWeekRule = settings.CalendarWeekRule;
        cv.ShowToday = settings.ShowToday;
        cv.ShowArrowButtons = settings.ShowArrowButtons;
        cv.ShowWeekNumbers = settings.ShowWeekNumbers;
        cv.VerticalOrientationLayout = settings.VerticalOrientationLayout;
    }


    public void SetDate(DateTime value)
    {
        _text.SelectedDate = value;
    }

    private void ShowPopup()
    {
        var cv = _popupCtrl.CalendarView;
        cv.MaxDate = GetMaxDate();
        cv.MinDate = GetMinDate();
        _popupCtrl.SelectedDate = SelectedDate;

        // The popup is anchored to the element's bottom edge in host coordinates. Example: bounds
        // at (10, 20) sized 100×22 give location (10, 42) opening below-right, or with
        // right-to-left (110, 42) opening below-left so it lines up with the element's right edge.
        var rc = ((XView)HostControl).GetBounds(this);
        bool isRtl = RightToLeft;
        var dir = isRtl ? ToolStripDropDownDirection.BelowLeft : ToolStripDropDownDirection.BelowRight;
        var location = rc.Location;
        if (isRtl)
            location.X = rc.Right;
        location.Y += rc.Height;

        PrepareCalendar();

        cv.GetPreferredSize(Size.Empty);

        _popupCtrl.Show(HostControl, location, dir);
    }

    public event EventHandler ValueChanged;

    protected void RaiseValueChanged()
    {
        if (ValueChanged != null)
            ValueChanged(this, EventArgs.Empty);
    }

    protected abstract C1.DataFilter.CalendarSettings GetCalendarSettings();
    protected abstract DateTime GetMinDate();
    protected abstract DateTime GetMaxDate();
    protected abstract void PrepareCalendar();

    public void ToggleDropDown()
    {
        if (IsDropDownOpen)
        {
            IsDropDownOpen = false;
            return;
        }

        // 2,000,000 ticks is 200 ms; within that time after CommitSelection closed the popup a
        // toggle does not reopen it, so a toggle arriving right after a selection leaves the
        // calendar closed.
        if ((DateTime.UtcNow.Ticks - _closeTicks) > 2000000)
            IsDropDownOpen = true;
    }

    public void CommitSelection()
    {
        // May raise ValueChanged; SetDate runs anyway so the text is refreshed even when the
        // chosen date equals the current one.
        this.SelectedDate = _popupCtrl.SelectedDate;
        SetDate(this.SelectedDate);
        this.IsDropDownOpen = false;
        // Recorded after closing so ToggleDropDown can ignore toggles during the next 200 ms.
        _closeTicks = DateTime.UtcNow.Ticks;
    }

    private C1CalendarView CreateCalendarView()
    {
        var cv = new C1CalendarView("LICENSE_KEY_PLACEHOLDER")
        {
            AutoSize = true,
            MaxSelectionCount = 1,
            ShowWeekNumbers = false,
        };

        // PrepareCalendar also runs in ShowPopup before every display.
        PrepareCalendar();

        return cv;
    }

    #endregion

    public virtual void ApplyStyle(BaseTheme theme)
    {
    }

    public void ApplyTheme(BaseThemeProvider provider)
    {
        // Before the first drop-down no calendar view exists, so nothing is themed here.
        var cv = _popupCtrl?.CalendarView;
        if (cv != null)
        {
            // The calendar takes the text editor's font so the popup matches the editor.
            cv.Font = GetFont(_text);
            cv.ThemeChanged(provider.InnerTheme);
        }
    }

    #region button

    private DropDownButtonElement _btnDown;

    #endregion
}
