/*
 * Embeds a calendar view in a filter panel so that a calendar filter can be edited by picking
 * dates. The filter and its CalendarSettings are copied into the view when it is built. Later
 * property change notifications copy single settings across, and the view's SelectionChanged
 * writes the selected dates back to the filter. The panel sizes itself to the calendar's preferred
 * size. A companion host type keeps mouse wheel scrolling inside the calendar while it has focus
 * and moves keyboard focus into it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter;
using C1.Win.Calendar;
using C1.Win.Calendar.UI;
using C1.Win.C1Themes;

internal class CalendarFilterElement: ColumnPanel,IThemeAware,IFilterElement {

    private readonly C1.Win.DataFilter.CalendarFilter _filter;
    private readonly C1CalendarView _cview;
    private readonly ControlHostElement _host;

    public CalendarFilterElement(C1.Win.DataFilter.CalendarFilter filter) {

        _host = new CalendarHostElement();
        //C1CalendarView
        this._filter = filter;
        this._filter.PropertyChanged += _filter_PropertyChanged;
        this._filter.CalendarSettings.PropertyChanged += CalendarSettings_PropertyChanged;
        // _filter must already be assigned here, because every initial setting of the view is read
        // from it.
        _cview = CreateInnerCalendarview();
        _host.Control = _cview;

        //Column Panel
        Style = new Style();
        Style.HorizontalAlignment = Alignment.Near;

        _host.HitTestable = true;
        _host.Focusable = true;
        _host.Style = new Style();

        this.Children.Add(_host);
    }

    /// <summary>
    /// Copies just the named setting into the view; names not listed leave the view unchanged.
    /// </summary>
    private void CalendarSettings_PropertyChanged(object sender, PropertyChangedEventArgs e) {

        switch (e.PropertyName) {

            case "FirstDayOfWeek":
                _cview.FirstDayOfWeek = _filter.CalendarSettings.FirstDayOfWeek;
                break;

            case "Calendar":
                _cview.Calendar = _filter.CalendarSettings.Calendar;
                break;

            case "CurrentCulture":
                _cview.CurrentCulture = _filter.CalendarSettings.CurrentCulture;
                break;

            case "CalendarWeekRule":
                _cview.CalendarWeekRule = _filter.CalendarSettings.CalendarWeekRule;
                break;

            case "ShowToday":
                _cview.ShowToday = _filter.CalendarSettings.ShowToday;
                break;

            case "ShowArrowButtons":
                _cview.ShowArrowButtons = _filter.CalendarSettings.ShowArrowButtons;
                break;

            case "ShowWeekNumbers":
                _cview.ShowWeekNumbers = _filter.CalendarSettings.ShowWeekNumbers;
                break;

            case "VerticalOrientationLayout":
                _cview.VerticalOrientationLayout = _filter.CalendarSettings.VerticalOrientationLayout;
                break;
        }
    }

    private void _filter_PropertyChanged(object sender, PropertyChangedEventArgs e) {

        switch (e.PropertyName) {

            case "MaxDate":
                _cview.MaxDate = _filter.MaxDate;
                break;

            case "MinDate":
                _cview.MinDate = _filter.MinDate;
                break;

            case "SelectedDates":
                _cview.SelectedDates = _filter.SelectedDates;
                break;

            case "MaxSelectionCount":
                _cview.MaxSelectionCount = _filter.MaxSelectionCount;
                break;
        }
    }

    /// <summary>
    /// Sends the view's current selection back to the filter, the reverse direction of the
    /// SelectedDates case above.
    /// </summary>
    void _cview_SelectionChanged(object sender, EventArgs e) {
        this._filter.SetValue(_cview.SelectedDates, true);
    }


#region IThemeAware

    public void ApplyTheme(BaseThemeProvider theme) {

        _cview.Font = Element.GetFont(this);

        _cview.ThemeChanged(theme.InnerTheme);
        // Removes the border from the calendar after the theme has been applied to it.
        _cview.Theme.Common.Border = new Thickness(0);
        _cview.AutoSize = true;
        _cview.GetPreferredSize(_cview.Size);
        _cview.AutoSize = false;
    }
#endregion

    private C1CalendarView CreateInnerCalendarview() {

        var cview = new C1CalendarView("YOUR_LICENSE_KEY") {
            MaxDate = this._filter.MaxDate,
            MinDate = this._filter.MinDate,
            SelectedDates = this._filter.SelectedDates,
            MaxSelectionCount = this._filter.MaxSelectionCount,
            FirstDayOfWeek = _filter.CalendarSettings.FirstDayOfWeek,
            Calendar = _filter.CalendarSettings.Calendar,
            CurrentCulture = _filter.CalendarSettings.CurrentCulture,
            CalendarWeekRule = _filter.CalendarSettings.CalendarWeekRule,
            ShowToday = _filter.CalendarSettings.ShowToday,
            ShowArrowButtons = _filter.CalendarSettings.ShowArrowButtons,
            ShowWeekNumbers = _filter.CalendarSettings.ShowWeekNumbers,
            VerticalOrientationLayout = _filter.CalendarSettings.VerticalOrientationLayout
        };

        cview.SelectionChanged += _cview_SelectionChanged;

        return cview;
    }

    public override void Layout(Graphics g) {

        // Sizes are recomputed only while the element is dirty: height follows the calendar, and
        // width only ever grows to fit it. Example: a preferred width of 220 plus padding and
        // margins of 10 needs 230, so a width of 200 becomes 230 while a width of 300 stays 300.
        if (this.IsDirty)
        {
            Height = _cview.Height + Style.Padding.Height + Style.Margins.Height;
            var currentWidth = Width;
            var size = _cview.GetPreferredSize(Size.Empty);
            // The host gets the calendar's preferred size, without the panel's padding and
            // margins.
            _host.Size = size;
            var neededWidth = size.Width + Style.Padding.Width + Style.Margins.Width;
            if (neededWidth > Width)
            {
                Width = neededWidth;
            }
            else
            {
                Width = currentWidth;
            }
        }

        base.Layout(g);
    }

    protected override void OnRightToLeftChanged() {
        base.OnRightToLeftChanged();

        // Mirrors the element's right-to-left setting into the calendar's layout.
        _cview.RightToLeftLayout = this.RightToLeft;
    }

    /// <summary>
    /// Returns the host rather than this panel, so the hosted calendar is the element reported as
    /// visible.
    /// </summary>
    public List<Element> GetVisibleElements() {
        return new List<Element>() { this._host };
    }
}

/// <summary>
/// Host element for the calendar that keeps wheel input inside the calendar while it has focus and
/// forwards focus into it.
/// </summary>
internal class CalendarHostElement : ControlHostElement {

    public override bool OnMouseWheel(MouseEventArgs e) {

        if (this.Control != null)
        {
            // While the calendar holds focus, the wheel event is marked handled and reported as
            // consumed so the enclosing panel does not scroll; event args of any other type fall
            // through to the base behaviour.
            if (this.Control.Focused || this.Control.ContainsFocus) {
                // Don't scroll panel.
                HandledMouseEventArgs hme = e as HandledMouseEventArgs;
                if (hme != null) {
                    hme.Handled = true;
                    return true;
                }
            }
        }
        
        return base.OnMouseWheel(e);
    }

    public override void OnGotFocus(EventArgs e) {

        base.OnGotFocus(e);
		((XView)HostControl).ScrollIntoView(this);
        // Focus moves on to the first child control of the calendar view, so that view must have
        // at least one child.
        this.Control.Controls[0].Focus();
    }
}
