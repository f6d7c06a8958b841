/*
 * Builds the scheduler's navigation bar: a header showing the visible date range, back and next
 * buttons that page the scheduler, and a toggle that opens a calendar flyout for jumping to a
 * date. After each template is applied, the control finds its scheduler among its visual ancestors
 * and listens to a VisibleDates collection, taken from the view model in its DataContext when
 * there is one and from the scheduler otherwise. Each change of that collection reruns Update,
 * which rebuilds the header text and enables or disables the buttons. The calendar and flyout are
 * created lazily on first use, and the calendar's event handlers are attached on each opening and
 * removed when the popup closes.
 */
using C1.Xaml.Calendar;
using System;
using System.Collections.Specialized;
using System.Globalization;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Represents the elements used to navigate the <see cref="MisaViar"/> and select a date within the scheduler.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The <see cref="MisaViarNavigator"/> control contains a toggle button that displays a calendar flyout and two navigation buttons.
  /// The toggle button displays a menu for selecting a date that is shown when the scheduler is displayed.
  /// This control is shown by default in the scheduler. To hide it, set the <see cref="MisaViar.ShowNavigator"/>
  /// property to False. The respective scheduler is found among the visual parents of this control.
  /// </para>
  /// </remarks>
  [TemplatePart(Name = HeaderName, Type = typeof(FrameworkElement))]
  [TemplatePart(Name = ButtonBackName, Type = typeof(Button))]
  [TemplatePart(Name = ButtonNextName, Type = typeof(Button))]
  [TemplatePart(Name = ButtonToggleName, Type = typeof(Button))]
  public class MisaViarNavigator : Control
  {
    /// <summary>
    /// Template part names; they must match the TemplatePart attributes and the names used in the
    /// control template.
    /// </summary>
    private const string HeaderName = "Header";
    private const string ButtonToggleName = "ButtonToggle";
    private const string ButtonBackName = "ButtonBack";
    private const string ButtonNextName = "ButtonNext";

    #region Header

    /// <summary>
    /// Identifies the <see cref="Header"/> dependency property.
    /// </summary>
    private static readonly DependencyProperty HeaderProperty =
        DependencyProperty.Register(
            "Header", typeof(object),
            typeof(MisaViarNavigator),
            new PropertyMetadata(""));
    #endregion Header

    private FrameworkElement _header;
    private Button _btnToggle;
    private Button _btnBack;
    private Button _btnNext;
    private MisaViar _scheduler;
    private MisaViarViewModel _schedulerView;
    private Flyout _flyout;
    private C1Calendar _calendar;
    /// <summary>
    /// Set while the calendar's selection is filled from the scheduler, so the date and mode
    /// handlers ignore the changes this causes.
    /// </summary>
    private bool _initializeCalendar;
    private void InitializeCalendar()
    {
      _flyout = new Flyout();
      _flyout.Opened += _flyout_Opened;

      var style = new Style();
      style.TargetType = typeof(FlyoutPresenter);
      style.Setters.Add(new Setter(FlyoutPresenter.PaddingProperty, 0));

      #region calendar
      if (Scheduler != null)
      {
        _calendar = new C1Calendar();
        _calendar.ShowTodayButton = true;
        // Keeps the calendar no taller than the room left in the scheduler below this bar and no
        // wider than the scheduler, capped at 360 on each side.
        _calendar.Height = Math.Min(360d, Scheduler.ActualHeight - ActualHeight);
        _calendar.Width = Math.Min(360d, Scheduler.ActualWidth);
        // Allows up to a week of selected days to be mirrored from the scheduler's visible dates.
        _calendar.MaxSelectionCount = 7;
        _calendar.Loaded += (s, e) =>
        {
          // For every style except month, highlights the scheduler's current visible days;
          // BeginUpdate and EndUpdate wrap the refill into a single change.
          if (_scheduler.Style != _scheduler.MonthStyle)
          {
            _initializeCalendar = true;
            _calendar.DisplayMode = CalendarMode.Month;
            _calendar.SelectedDates.BeginUpdate();
            _calendar.SelectedDates.Clear();
            foreach (var item in _scheduler.VisibleDates)
            {
              _calendar.SelectedDates.Add(item);
            }
            _calendar.SelectedDates.EndUpdate();
            _initializeCalendar = false;
          }
        };

        _flyout.Content = _calendar;
        _flyout.Placement = FlyoutPlacementMode.Bottom;
        _flyout.FlyoutPresenterStyle = style;
      }
      #endregion
    }

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
    /// </summary>
    protected override void OnApplyTemplate()
    {
      base.OnApplyTemplate();

      _header = GetTemplateChild(HeaderName) as FrameworkElement;
      _btnToggle = GetTemplateChild(ButtonToggleName) as Button;
      if (_btnToggle != null)
        _btnToggle.Click += (s, a) =>
        {
          if (Scheduler != null)
          {
            ShowPopup();
          }
        };
      _btnBack = GetTemplateChild(ButtonBackName) as Button;
      _btnNext = GetTemplateChild(ButtonNextName) as Button;
      if (_btnBack != null)
        _btnBack.Click += _btnBack_Click;
      if (_btnNext != null)
        _btnNext.Click += _btnNext_Click;

      // When Style is changed
      // Detach from the old Scheduler's VisibleDates collection
      DetachFromScheduler();

      // Attach to the new Scheduler's VisibleDates collection
      AttachToScheduler();
    }

    /// <summary>
    /// Gets the header value displayed by the control.
    /// </summary>
    public object Header
    {
      get { return GetValue(HeaderProperty); }
    }

    /// <summary>
    /// Gets the scheduler that is the source for data displayed by the control.
    /// </summary>
    public MisaViar Scheduler
    {
      get
      {
        // The ancestor found in the visual tree is cached; DetachFromScheduler clears it so the
        // next read searches again.
        if (_scheduler != null)
        {
          return _scheduler;
        }
        return _scheduler = (MisaViar)VTreeHelper.GetParentOfType(this, typeof(MisaViar));
      }
    }
    private MisaViarViewModel View
    {
      get
      {
        if (_schedulerView == null)
        {
          // Cached like Scheduler; stays null when the DataContext is not a MisaViarViewModel,
          // which makes AttachToScheduler listen to the scheduler instead.
          _schedulerView = DataContext as MisaViarViewModel;
        }

        return _schedulerView;
      }
    }

    private void ShowPopup()
    {
      // Reading Calendar builds the calendar and flyout on first use; the lines after it use the
      // fields directly.
      Calendar.RequestedTheme = _scheduler.GetThemeForFlyout();

      if (_calendar.RequestedTheme == ElementTheme.Dark)
        _calendar.Background = new SolidColorBrush(Color.FromArgb(220, 0, 0, 0));
      else
        _calendar.Background = new SolidColorBrush(Color.FromArgb(41, 255, 255, 255));

      // The calendar can only select dates inside the scheduler's Start to End range.
      _calendar.MinDate = _scheduler.Start;
      _calendar.MaxDate = _scheduler.End;

      if (_scheduler.Style == _scheduler.MonthStyle)
      {
        // Month view: a date two weeks after the first visible day is used to pick the month, so
        // leading days of the previous month shown at the top don't decide it, and the calendar
        // opens on the first of that month in Year mode as a month picker.
        var dt = _scheduler.VisualStartTime.AddDays(14);
        _calendar.SelectedDate = _calendar.DisplayDate = new DateTime(dt.Year, dt.Month, 1);
        _calendar.DisplayMode = CalendarMode.Year;
      }
      else
      {
        _calendar.FirstDayOfWeek = _scheduler.CalendarHelper.WeekStart;
        _calendar.DisplayMode = CalendarMode.Month;
      }

      // Anchors the flyout to the header part, or to the control itself when the template has no
      // header.
      _flyout.ShowAt(_header ?? (FrameworkElement)this);

      // Popup_Closed collapses the presenter, so it is shown again here and its popup is forced
      // open if ShowAt left it closed.
      if (_calendar.Parent != null)
      {
        ((FlyoutPresenter)_calendar.Parent).Visibility = Visibility.Visible;
        var flyoutPopup = ((FlyoutPresenter)_calendar.Parent).Parent as Popup;
        if (flyoutPopup != null && !flyoutPopup.IsOpen)
          flyoutPopup.IsOpen = true;
      }

      // These handlers are attached on every opening and removed in Popup_Closed, so each opening
      // has exactly one subscription.
      if (_scheduler.Style == _scheduler.MonthStyle)
      {
        _calendar.DisplayModeChanged += _calendar_DisplayModeChanged;
      }
      _calendar.SelectedDateChanged += _calendar_SelectedDateChanged;
    }

    private void _flyout_Opened(object sender, object e)
    {
      if (_calendar.Parent != null)
      {
        var flyoutPopup = ((FlyoutPresenter)_calendar.Parent).Parent as Popup;
        if (flyoutPopup != null)
        {
          // Clears any fixed height on the popup so it sizes to the calendar.
          flyoutPopup.ClearValue(HeightProperty);
          flyoutPopup.Closed += Popup_Closed;
        }

        _calendar.Focus();
      }
    }

    private void Popup_Closed(object sender, object e)
    {
      ((Popup)sender).Closed -= Popup_Closed;
      _calendar.DisplayModeChanged -= _calendar_DisplayModeChanged;
      _calendar.SelectedDateChanged -= _calendar_SelectedDateChanged;

      if (_calendar.Parent != null)
      {
        ((FlyoutPresenter)_calendar.Parent).Visibility = Visibility.Collapsed;
      }
      _flyout.Hide();
    }

    private void ClosePopup()
    {
      _flyout.Hide();
    }

    private C1Calendar Calendar
    {
      get
      {
        if (_calendar == null)
        {
          InitializeCalendar();
        }

        return _calendar;
      }
    }

    private Flyout Flyout
    {
      get
      {
        if (_flyout == null)
        {
          InitializeCalendar();
        }

        return _flyout;
      }
    }


    void _calendar_SelectedDateChanged(object sender, DateChangedEventArgs e)
    {
      if (_initializeCalendar)
        return;

      ClosePopup();

      // Month view moves to the first day of the week that holds the 1st of the chosen month; a
      // view showing a full week moves to that week's first day; any other view starts exactly on
      // the chosen day.
      if (_scheduler.Style == _scheduler.MonthStyle)
      {
        _scheduler.VisualStartTime = _scheduler.CalendarHelper.Info.GetFirstWeekDay(new DateTime(e.NewValue.Year, e.NewValue.Month, 1));
      }
      else if (_scheduler.VisibleDates.IsFullWeek(_scheduler.CalendarHelper.WeekStart))
      {
        _scheduler.VisualStartTime = _scheduler.CalendarHelper.Info.GetFirstWeekDay(e.NewValue);
      }
      else
      {
        _scheduler.VisualStartTime = e.NewValue;
      }
    }

    void _calendar_DisplayModeChanged(object sender, CalendarModeChangedEventArgs e)
    {
      if (_initializeCalendar)
        return;

      // In month view the calendar opens in Year mode; when the user drills into a month the mode
      // becomes Month, which closes the flyout and selects that month's display date in the
      // scheduler.
      if (_calendar.DisplayMode == CalendarMode.Month)
      {
        ClosePopup();

        var selDate = _calendar.DisplayDate;
        _scheduler.SelectedDateTime = selDate;
      }
    }

    private void AttachToScheduler()
    {
      // Reading View caches the view model; the scheduler's own collection is used only when there
      // is no view model, so exactly one source raises changes.
      if (View != null)
      {
        View.VisibleDates.CollectionChanged += VisibleDates_CollectionChanged;
      }

      if (Scheduler != null)
      {
        if (_schedulerView == null)
        {
          _scheduler.VisibleDates.CollectionChanged += VisibleDates_CollectionChanged;
        }

        Update();
      }
    }

    private void VisibleDates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // A change arriving after the control has left the tree removes the handlers instead of
      // refreshing.
      if (Parent == null)
      {
        DetachFromScheduler();
      }
      else
        Update();
    }

    private void DetachFromScheduler()
    {
      if (_schedulerView != null)
      {
        _schedulerView.VisibleDates.CollectionChanged -= VisibleDates_CollectionChanged;
        _schedulerView = null;
      }

      if (_scheduler != null)
      {
        _scheduler.VisibleDates.CollectionChanged -= VisibleDates_CollectionChanged;
        _scheduler = null;
      }
    }

    private void Update()
    {
      if (_scheduler != null)
      {
        var culture = _scheduler.CalendarHelper.Culture;
        var dtfi = culture.DateTimeFormat;
        var format = GetHeaderFormat(dtfi);
        var text = "";
        var vdates = _scheduler.VisibleDates;
        if (vdates.Count > 0)
        {
          // The view model's times take priority over the first and last visible dates. Its end
          // time is exclusive, so an end that falls exactly at midnight is moved back one day to
          // the last shown day.
          var start = vdates[0];
          var end = vdates[vdates.Count - 1];
          if (_schedulerView != null && _schedulerView.VisibleDates.Count > 0)
          {
            var tmp = _schedulerView.VisualStartTime;
            start = tmp.Date;
            end = _schedulerView.VisualEndTime.Date;
            if (end == _schedulerView.VisualEndTime)
              end = end.AddDays(-1);
          }

          if (Scheduler.Style == Scheduler.MonthStyle)
          {
            // Month view names the month of the middle visible day; for example, 42 visible days
            // gives start plus 21, which lies in the displayed month even when the grid starts in
            // the previous one.
            var data = start.AddDays(vdates.Count / 2);
            text = data.ToString(dtfi.YearMonthPattern, culture);
          }
          else if (vdates.Count == 1)
          {
            text = start.ToString(format, culture);
          }
          else
          {
            text = GetDateRangeString(start, end, format, Scheduler.Style != Scheduler.MonthStyle, culture);
          }
        }

        SetValue(HeaderProperty, text);

        // In right-to-left layout the buttons swap roles, as in their click handlers, so back is
        // enabled while the last visible date is before End and next while the first is after
        // Start.
        if (vdates.Count > 0)
        {
          if (_btnBack != null)
          {
            if (FlowDirection == FlowDirection.RightToLeft)
            {
              _btnBack.IsEnabled = vdates[vdates.Count - 1] < _scheduler.End;
            }
            else
            {
              _btnBack.IsEnabled = vdates[0] > _scheduler.Start;
            }
          }
          if (_btnNext != null)
          {
            if (FlowDirection == FlowDirection.RightToLeft)
            {
              _btnNext.IsEnabled = vdates[0] > _scheduler.Start;
            }
            else
            {
              _btnNext.IsEnabled = vdates[vdates.Count - 1] < _scheduler.End;
            }
          }
        }
      }
    }

    /// <exclude/>
    private string GetHeaderFormat(DateTimeFormatInfo dtfi)
    {
      // Cuts the weekday out of the long date pattern: the month-day part is swapped for "*" so
      // its own day letters survive the removal of every other unquoted d. For example, "dddd,
      // MMMM d, yyyy" with month-day "MMMM d" becomes "dddd, *, yyyy", then ", *, yyyy", then ",
      // MMMM d, yyyy", and NormalizeFormat returns "MMMM d, yyyy".
      var yearMonthPattern = dtfi.YearMonthPattern;
      var monthDayPattern = dtfi.MonthDayPattern;
      var format = dtfi.LongDatePattern;
      var index = format.IndexOf(monthDayPattern);
      if (index >= 0)
      {
        format = format.Replace(monthDayPattern, "*");
        format = RemoveUnquotedDayLetters(format);
        format = format.Replace("*", monthDayPattern);
      }

      // "%/" formats only the "/" specifier, which yields the culture's date separator.
      var dateSeparator = DateTime.Now.ToString("%/", dtfi);

      return NormalizeFormat(format, dateSeparator);

    }

    /// <summary>
    /// Removes 'd' and 'D' characters that are outside quoted literals and escapes.
    /// </summary>
    private static string RemoveUnquotedDayLetters(string format)
    {
      var sb = new System.Text.StringBuilder();
      char quote = '\0';
      // Text inside single or double quotes and any character after a backslash are copied
      // unchanged, since they are literals rather than day specifiers.
      for (int i = 0; i < format.Length; i++)
      {
        var c = format[i];
        if (quote != '\0')
        {
          if (c == quote)
            quote = '\0';
          sb.Append(c);
        }
        else if (c == '\\' && i + 1 < format.Length)
        {
          sb.Append(c).Append(format[++i]);
        }
        else if (c == '\'' || c == '"')
        {
          quote = c;
          sb.Append(c);
        }
        else if (c != 'd' && c != 'D')
        {
          sb.Append(c);
        }
      }
      return sb.ToString();
    }

    /// <exclude/>
    private static string GetDateRangeString(DateTime start, DateTime end, string format, bool full, CultureInfo culture)
    {
      var dtfi = culture.DateTimeFormat;
      var dateSeparator = DateTime.Now.ToString("%/", dtfi);

      string text;
      if (full)
      {
        var tmp = format;
        // When both dates share a year, the year appears only once: removed from the end format if
        // it leads, otherwise cut from the start part. With "MMMM d, yyyy" the year is at index 8,
        // after M and d, so the start part becomes "MMMM d".
        if (start.Year == end.Year)
        {
          var index = tmp.IndexOf('y');
          if (index >= 0)
          {
            if (index < tmp.IndexOf('M') || index < tmp.IndexOf('d'))
            {
              format = format.Replace("y", "");
              format = format.Replace("年", ""); //FR and JA
              format = format.Replace("г.", ""); //BG
              format = NormalizeFormat(format, dateSeparator);
            }
            else
            {
              tmp = tmp.Remove(index);
              tmp = NormalizeFormat(tmp, dateSeparator);
            }
          }

          // Same month as well: a leading month is removed from the end format, so "MMMM d, yyyy"
          // becomes "d, yyyy" and the range reads month, start day, dash, end day and year; a
          // month after every day letter is cut from the start part instead.
          if (start.Month == end.Month)
          {
            var index2 = tmp.IndexOf('M');
            if (index2 >= 0)
            {
              if (index2 < tmp.IndexOf('d'))
              {
                format = format.Replace("M", "");
                format = format.Replace("月", ""); //JA
                format = NormalizeFormat(format, dateSeparator);
              }
              else if (index2 > tmp.LastIndexOf('d'))
              {
                tmp = tmp.Remove(index2);
                tmp = NormalizeFormat(tmp, dateSeparator);
              }
            }
          }
        }
        // A lone "d" or "M" would be read as a standard format string for a whole date, so the
        // bare day or month number is written instead.
        var fromPart = tmp == "d" ? start.Day.ToString() : start.ToString(tmp, culture);
        var toPart = format == "d" ? end.Day.ToString() : end.ToString(format, culture);
        text = fromPart + " - " + toPart;
      }
      else
      {
        // Without full dates, only month and year are kept: day letters, commas, doubled spaces
        // and a leading date separator are removed.
        format = RemoveUnquotedDayLetters(format);
        format = format.Replace("日", ""); //JA
        format = format.Replace(',', ' ').Trim();
        while (format.Contains("  "))
          format = format.Replace("  ", " ").Trim();
        if (format.StartsWith(dateSeparator))
          format = format.Replace(dateSeparator, ""); //DA Format

        format = format.Trim();

        var format2 = format;
        // Inside one month only the end date is written; inside one year the year is shown only
        // once, as in the full branch.
        if (start.Year == end.Year)
        {
          var index = format2.IndexOf('y');
          if (start.Month == end.Month)
          {
            format2 = string.Empty;
          }
          else if (index >= 0)
          {
            if (index < format2.IndexOf('M') || index < format2.IndexOf('d'))
            {
              format = format.Replace("y", "");
              format = format.Replace("年", ""); //FR and JA
              format = format.Replace("г.", ""); //BG
              format = NormalizeFormat(format, dateSeparator);
            }
            else
            {
              format2 = format2.Remove(index);
              format2 = NormalizeFormat(format2, dateSeparator);
            }
          }
        }
        if (!string.IsNullOrEmpty(format2))
        {
          var fromPart = format2 == "M" ? start.Month.ToString() : start.ToString(format2, culture);
          var toPart = format == "M" ? end.Month.ToString() : end.ToString(format, culture);
          text = fromPart + " - " + toPart;
        }
        else
        {
          text = format == "M" ? end.Month.ToString() : end.ToString(format, culture);
        }
      }

      return text;
    }

    /// <summary>
    /// Trims commas and date separators from both ends, then collapses doubled spaces left by
    /// removed specifiers. A separator longer than one character is matched whole but only its last
    /// or first character is removed on each pass.
    /// </summary>
    private static string NormalizeFormat(string format, string separator)
    {
      format = format.Trim();
      while (format.EndsWith(",") || format.EndsWith(separator))
        format = format.Remove(format.Length - 1, 1).Trim();
      while (format.StartsWith(",") || format.StartsWith(separator))
        format = format.Remove(0, 1).Trim();
      while (format.Contains("  "))
        format = format.Replace("  ", " ");
      return format;
    }

    void _btnNext_Click(object sender, RoutedEventArgs e)
    {
      // Does nothing until a scheduler has been found; paging direction is swapped for
      // right-to-left layout so "next" follows the reading direction.
      if (_scheduler == null)
        return;

      if (FlowDirection == FlowDirection.LeftToRight)
      {
        _scheduler.IncrementStartTimeLarge();
      }
      else
      {
        _scheduler.DecrementStartTimeLarge();
      }
    }

    void _btnBack_Click(object sender, RoutedEventArgs e)
    {
      // Mirrors the next button: it moves earlier in left-to-right layout and later in
      // right-to-left layout.
      if (_scheduler == null)
        return;

      if (FlowDirection == FlowDirection.LeftToRight)
      {
        _scheduler.DecrementStartTimeLarge();
      }
      else
      {
        _scheduler.IncrementStartTimeLarge();
      }
    }
  }
}
