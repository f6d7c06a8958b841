using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.MisaVia;

namespace C1.Win.MisaVia
{
  /// <summary>
  /// Event arguments of SelectionChanged event.
  /// </summary>
  public class SelectionChangedEventArgs : EventArgs
  {
    private DateTime[] _days;
    internal SelectionChangedEventArgs(IList<DateTime> selection)
    {
      // The selection is copied into a new array so later changes to the caller's list do not
      // alter what handlers see; an empty list gives an empty array.
      _days = new DateTime[selection.Count];
      for (int i = 0; i < selection.Count; i++)
      {
        _days[i] = selection[i];
      }
    }
    internal SelectionChangedEventArgs(DateTime start, DateTime end)
    {
      // Day count plus one makes both ends inclusive; e.g. start 3 Jan 00:00, end 5 Jan 00:00
      // gives 3 dates (3rd, 4th, 5th). TimeSpan.Days truncates, so a partial trailing day adds no
      // entry, and end earlier than start by a full day or more yields a negative length and an
      // exception.
      _days = new DateTime[(end - start).Days + 1];
      for (int i = 0; i < _days.Length; i++)
      {
        // Each entry keeps the time of day of start; dates are not normalized to midnight here.
        _days[i] = start.AddDays(i);
      }
    }
    /// <summary>
    /// Gets the collection of selected dates.
    /// </summary>
    public DateTime[] Selection
    {
      get { return _days; }
    }
  }
  /// <summary>
  /// Represents a selected time interval.
  /// </summary>
  public class TimeInterval
  {
    private DateTime _start;
    private DateTime _end;
    /// <summary>
    /// Initializes a new instance of the TimeInterval class.
    /// </summary>
    public TimeInterval(DateTime start, DateTime end)
    {
      _start = start;
      _end = end;
    }
    /// <summary>
    /// Gets or sets the start date of the time interval.
    /// </summary>
    public DateTime Start
    {
      get { return _start; }
      set { _start = value; }
    }
    /// <summary>
    /// Gets or sets the end date of the time interval.
    /// </summary>
    public DateTime End
    {
      get { return _end; }
      set { _end = value; }
    }
    /// <summary>
    /// Determines if the specified interval contains the specified date.
    /// </summary>
    /// <param name="date">A date to locate in the interval.</param>
    /// <returns>True if the interval contains the date; otherwise false.</returns>
    public bool Contains(DateTime date)
    {
      // Half-open range: the start is inside, the end is not, so adjacent intervals sharing a
      // boundary never both contain it. When Start equals End nothing is contained.
      return date >= _start && date < _end;
    }
  }
  /// <summary>
  /// Event arguments of SelectedIntervalChanged event.
  /// </summary>
  public class SelectedIntervalChangedEventArgs : EventArgs
  {
    private TimeInterval _interval;
    internal SelectedIntervalChangedEventArgs(TimeInterval interval)
    {
      _interval = interval;
    }
    /// <summary>
    /// Gets the selected time interval.
    /// </summary>
    public TimeInterval Interval
    {
      get { return _interval; }
    }
  }
  /// <summary>
  /// Event arguments of BeforeViewChange event.
  /// </summary>
  public class BeforeViewChangeEventArgs : CancelEventArgs
  {
    private ScheduleViewEnum _view;
    private DateTime[] _dates;

    /// <summary>
    /// This constructor leaves ViewType at the enum default and Dates null; handlers must allow for
    /// a null Dates.
    /// </summary>
    internal BeforeViewChangeEventArgs()
      : base()
    {
    }

    internal BeforeViewChangeEventArgs(ScheduleViewEnum view, DateTime[] dates)
      : base()
    {
      _view = view;
      // The caller's array is kept by reference, not copied.
      _dates = dates;
    }

    internal BeforeViewChangeEventArgs(ScheduleViewEnum view, DateTime date)
      : base()
    {
      _view = view;
      // A single date is wrapped in a one-element array so Dates is always an array when this
      // constructor is used.
      _dates = new DateTime[] { date };
    }

    /// <summary>
    /// Gets or sets the type of a view that Schedule will switch to.
    /// </summary>
    public ScheduleViewEnum ViewType
    {
      get { return _view; }
      set { _view = value; }
    }
    /// <summary>
    /// Gets or sets the dates to be selected after the view change.
    /// </summary>
    public DateTime[] Dates
    {
      get { return _dates; }
      set { _dates = value; }
    }
  }
  /// <summary>
  /// Event arguments of a BeforeContextMenuShow event.
  /// </summary>
  public class BeforeContextMenuShowEventArgs : CancelEventArgs
  {
    private Appointment _appointment;
    private SelectionType _selectionType;
    internal BeforeContextMenuShowEventArgs(Appointment app)
    {
      Appointment = app;
      // A null appointment means the menu opens over an empty area, so the selection kind is
      // derived from it rather than passed in.
      SelectionType = app == null ? SelectionType.Empty : SelectionType.Appointment;
    }
    /// <summary>
    /// Gets or sets the appointment object for which the ContextMenu is about to show.
    /// </summary>
    public Appointment Appointment
    {
      get { return _appointment; }
      internal set { _appointment = value; }
    }
    /// <summary>
    /// Gets the kind of current selection.
    /// </summary>
    public SelectionType SelectionType
    {
      get { return _selectionType; }
      internal set { _selectionType = value; }
    }
  }
  /// <summary>
  /// Event arguments of BeforeAppointmentTooltipShow event.
  /// </summary>
  public class BeforeAppointmentTooltipShowEventArgs : CancelAppointmentEventArgs
  {
    /// <summary>
    /// The initializer is replaced by the constructor argument, which may be null.
    /// </summary>
    private string _text = "";
    internal BeforeAppointmentTooltipShowEventArgs(Appointment app, string text)
      : base(app)
    {
      _text = text;
    }
    /// <summary>
    /// Gets or sets the text to be shown in the appointment tooltip.
    /// </summary>
    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }
  }
  /// <summary>
  /// Event arguments of BeforeDayTooltipShow event.
  /// </summary>
  public class BeforeDayTooltipShowEventArgs : CancelEventArgs
  {
    private DateTime _date;
    /// <summary>
    /// Starts empty; handlers set Text to supply tooltip content.
    /// </summary>
    private string _text = string.Empty;
    internal BeforeDayTooltipShowEventArgs(DateTime day)
    {
      _date = day;
    }
    /// <summary>
    /// Gets or sets the text to be shown in the tooltip.
    /// </summary>
    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }
    /// <summary>
    /// Gets the day the tooltip is being shown for.
    /// </summary>
    public DateTime Day
    {
      get { return _date; }
    }
  }
  /// <summary>
  /// Event arguments of BeforeDayFormat event.
  /// </summary>
  public class BeforeDayFormatEventArgs : EventArgs
  {
    private DateTime _date;
    private C1.Framework.Style _style;
    internal BeforeDayFormatEventArgs(DateTime day, C1.Framework.Style style)
    {
      Date = day;
      // The style object is the one passed in; handlers may replace it entirely through the
      // setter.
      Style = style;
    }
    /// <summary>
    /// Gets the day to be formatted.
    /// </summary>
    public DateTime Date
    {
      get { return _date; }
      private set { _date = value; }
    }
    /// <summary>
    /// Gets or sets the style to be applied.
    /// </summary>
    public C1.Framework.Style Style
    {
      get { return _style; }
      set { _style = value; }
    }
  }
  /// <summary>
  /// Event arguments of BeforeTimeFormat event.
  /// </summary>
  public class BeforeTimeFormatEventArgs : EventArgs
  {
    System.DateTime _start;
    System.TimeSpan _dur;
    /// <summary>
    /// Color.Empty is the default and means the cell background is left unchanged unless a handler
    /// sets another color.
    /// </summary>
    System.Drawing.Color _hilight = System.Drawing.Color.Empty;
    bool _infocus;
    ScheduleGroupItem _group;
    internal BeforeTimeFormatEventArgs(ScheduleGroupItem group, System.DateTime start, System.TimeSpan duration, bool workTime)
    {
      _start = start;
      _dur = duration;
      // Stored under a focus-related name but exposed as WorkTime; handlers may flip it to change
      // how the interval is treated.
      _infocus = workTime;
      _group = group;
    }

    /// <summary>
    /// Gets the group to which the time interval belongs.
    /// </summary>
    public ScheduleGroupItem Group
    {
      get { return _group; }
    }
    /// <summary>
    /// Gets the date of the interval.
    /// </summary>
    public System.DateTime Start
    {
      get { return _start; }
    }
    /// <summary>
    /// Gets the length of the interval.
    /// </summary>
    public System.TimeSpan Duration
    {
      get { return _dur; }
    }
    /// <summary>
    /// Returns true if the interval is a work time interval.
    /// </summary>
    public bool WorkTime
    {
      get { return _infocus; }
      set { _infocus = value; }
    }
    /// <summary>
    /// Gets or sets the background color to be displayed in the cells. 
    /// Use the value of <see cref="System.Drawing.Color.Empty"/> to not change the color.
    /// </summary>
    public System.Drawing.Color Background
    {
      get { return _hilight; }
      set { _hilight = value; }
    }
  }
  /// <summary>
  /// Event arguments of AppointmentLinkClicked event.
  /// </summary>
  public class AppointmentLinkClickedEventArgs : AppointmentEventArgs
  {
    /// <summary>
    /// Holds the single button passed in, despite the plural field name.
    /// </summary>
    private System.Windows.Forms.MouseButtons _buttons;
    private string _href;
    private string _target;
    internal AppointmentLinkClickedEventArgs(Appointment app, System.Windows.Forms.MouseButtons button, string href, string target)
      : base(app)
    {
      _buttons = button;
      _href = href;
      _target = target;
    }
    /// <summary>
    /// Gets the button the user clicked a link with.
    /// </summary>
    public System.Windows.Forms.MouseButtons Button
    {
      get { return _buttons; }
    }
    /// <summary>
    /// Gets the value of href attribute of "a" HTML element.
    /// </summary>
    public string HRef
    {
      get { return _href; }
    }
    /// <summary>
    /// Gets the value of target attribute of "a" HTML element.
    /// </summary>
    public string Target
    {
      get { return _target; }
    }
  }
  /// <summary>
  /// Event arguments of SelectedAppointmentsChanged event.
  /// </summary>
  public class SelectedAppointmentsChangedEventArgs : EventArgs
  {
    AppointmentList _selected;
    internal SelectedAppointmentsChangedEventArgs(AppointmentList selected)
    {
      // The list is stored by reference; handlers see the same object the caller passed.
      _selected = selected;
    }
    /// <summary>
    /// Gets the appointment objects which were selected.
    /// </summary>
    public AppointmentList Appointments
    {
      get { return _selected; }
    }
  }
  /// <summary>
  /// Event arguments of BeforeGroupHeaderFormat event.
  /// </summary>
  public class BeforeGroupHeaderFormatEventArgs : EventArgs
  {
    private const string HTML_SPACE = "&nbsp;";
    ScheduleGroupItem _group;
    string _content;
    bool _triangle;
    C1.Framework.Style _style;
    internal BeforeGroupHeaderFormatEventArgs(ScheduleGroupItem group, C1.Framework.Style style, bool triangleTab)
    {
      // TriangleTab is set before Html so handlers see both values initialized from the
      // constructor arguments.
      TriangleTab = triangleTab;
      Group = group;
      // Names without a space are padded with a non-breaking space on each side; names that
      // contain a space are passed through unchanged. DisplayName must not be null here, or
      // Contains throws.
      if (!group.DisplayName.Contains(" "))
        Html = HTML_SPACE + group.DisplayName + HTML_SPACE;
      else
        Html = group.DisplayName;
      Style = style;
    }
    /// <summary>
    /// Gets the group for which the header is being drawn.
    /// </summary>
    public ScheduleGroupItem Group
    {
      get { return _group; }
      private set { _group = value; }
    }
    /// <summary>
    /// Gets or sets the content of the group header cell.
    /// </summary>
    public string Html
    {
      get { return _content; }
      set { _content = value; }
    }
    /// <summary>
    /// Gets or sets if the triangle tab is shown.
    /// </summary>
    public bool TriangleTab
    {
      get { return _triangle; }
      set { _triangle = value; }
    }
    /// <summary>
    /// Gets or sets the style to be applied.
    /// </summary>
    public C1.Framework.Style Style
    {
      get { return _style; }
      set { _style = value; }
    }
  }
  /// <summary>
  /// Event arguments of ImportData and ExportData events.
  /// </summary>
  public class ExchangeEventArgs : CancelEventArgs
  {
    object _data;
    FileFormatEnum _format;
    /// <summary>
    /// Data is either the source to import from or the destination to export to, depending on which
    /// event raised these arguments; Format fixes how it is read or written and cannot be changed
    /// by handlers.
    /// </summary>
    internal ExchangeEventArgs(object data, FileFormatEnum format) : base()
    {
      Data = data;
      Format = format;
    }
    /// <summary>
    /// Gets or sets the data to import, or the reference to where to export the data.
    /// </summary>
    public object Data
    {
      get { return _data; }
      set { _data = value; }
    }
    /// <summary>
    /// Gets the format of data to import or export.
    /// </summary>
    public FileFormatEnum Format
    {
      get { return _format; }
      private set { _format = value; }
    }
  }
}
