/*
 * Edits an appointment's recurrence pattern in a modal dialog, working on a copy and writing the
 * result back only when OK succeeds. The constructor clones the parent appointment into _master,
 * loads every control from the clone's pattern through Initialize, and then wires the change
 * handlers. A user edit to a focused control goes through cnt_ValueChanged, which writes the
 * controls into the pattern with SetPatternFromControls and then reloads all controls with
 * Initialize, so the controls and the pattern stay in step. OK runs CheckValues and then
 * SetPattern, which copies the pattern onto the original appointment. Remove clears the original's
 * recurrence instead, and the changing flag stops the start, end and duration handlers from
 * feeding back into each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using C1.MisaVia;
using SmartAssembly.Attributes;
using C1.Win.Localization;

namespace C1.Win.MisaVia.Forms
{
  /// <summary>
  /// Represents the form for editing of recurrence properties of the appointment.
  /// </summary>
  [DoNotObfuscateType]
  [EndUserLocalizeOptions]
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  public class RecurrenceForm : Form
  {
    #region Fields

    /// <summary>
    /// Pattern owned by the working copy _master; every control edit lands here, and the original
    /// appointment sees it only through SetPattern.
    /// </summary>
    private RecurrencePattern _pattern;
    /// <summary>
    /// Working copy of the edited appointment; Cancel or Escape discards it without touching the
    /// original.
    /// </summary>
    private Appointment _master;

    /// <summary>
    /// Pattern passed in by the caller; it is read for its parent appointment and set to null by
    /// Remove.
    /// </summary>
    private RecurrencePattern _initialPattern;
    /// <summary>
    /// Appointment that receives the result: CopyPatternFrom on OK, ClearRecurrencePattern on
    /// Remove.
    /// </summary>
    private Appointment _initialMaster;

    /// <summary>
    /// True when the recurrence is being created rather than edited; in that case the constructor
    /// disables Remove.
    /// </summary>
    private bool _new;

    /// <summary>
    /// The seven weekday check boxes, each tagged with its DayOfWeek in InitializeControls; every
    /// lookup goes through the Tag, so the list order does not matter.
    /// </summary>
    private List<CheckBox> _dayOfWeekMaskBoxes = new List<CheckBox>();

    [EndUserLocalizeOptions(true)]
    private MisaVia _schedule;

    /// <summary>
    /// Set while one time handler updates another time control, so the change event that this
    /// raises does not recompute the first value in turn.
    /// </summary>
    private bool changing;

    /// <summary>
    /// Disposed in Dispose only when it is not null.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.GroupBox grpTime;
    private System.Windows.Forms.GroupBox grpType;
    private System.Windows.Forms.GroupBox grpRange;
    private System.Windows.Forms.Label lblDuration;
    private System.Windows.Forms.Label lblEnd;
    private System.Windows.Forms.Label lblStart;
    private C1.Win.MisaVia.Forms.TimePicker tpEnd;
    private C1.Win.MisaVia.Forms.TimePicker tpStart;
    private System.Windows.Forms.RadioButton rbYearly;
    private System.Windows.Forms.RadioButton rbMonthly;
    private System.Windows.Forms.RadioButton rbWeekly;
    private System.Windows.Forms.RadioButton rbDaily;
    private System.Windows.Forms.Label lblDay;
    private System.Windows.Forms.NumericUpDown txtDayNumber;
    private System.Windows.Forms.RadioButton rbWorkDay;
    private System.Windows.Forms.RadioButton rbDayNumber;
    /// <summary>
    /// The four type panels share one position; the constructor stacks the other three onto this
    /// panel's slot, and the type radio handlers keep only one of them visible.
    /// </summary>
    private System.Windows.Forms.Panel grpDaily;
    private System.Windows.Forms.Panel grpWeekly;
    private System.Windows.Forms.Panel grpMonthly;
    private System.Windows.Forms.Panel grpYearly;
    private System.Windows.Forms.Label lblOf;
    private System.Windows.Forms.ComboBox cmbMonths1;
    private System.Windows.Forms.ComboBox cmbDayOfWeek;
    private System.Windows.Forms.ComboBox cmbWeekNumber;
    private System.Windows.Forms.ComboBox cmbMonths;
    private System.Windows.Forms.NumericUpDown txtDayNumber1;
    private System.Windows.Forms.RadioButton rbThe;
    private System.Windows.Forms.RadioButton rbMDayNumber;
    private System.Windows.Forms.ComboBox cmbWeekDayName;
    private System.Windows.Forms.ComboBox cmbWeekNumber1;
    private System.Windows.Forms.Label lblMonth1;
    private System.Windows.Forms.Label lblEvery;
    private System.Windows.Forms.Label lblMonth;
    private System.Windows.Forms.NumericUpDown txtMonthNumber;
    private System.Windows.Forms.NumericUpDown txtMonthNumber1;
    private System.Windows.Forms.NumericUpDown txtMonthDayNumber;
    private System.Windows.Forms.RadioButton rbThe1;
    private System.Windows.Forms.RadioButton rbRecur;
    [EndUserLocalizeOptions(true)]
    private System.Windows.Forms.CheckBox chkWednesday;
    [EndUserLocalizeOptions(true)]
    private System.Windows.Forms.CheckBox chkSaturday;
    [EndUserLocalizeOptions(true)]
    private System.Windows.Forms.CheckBox chkFriday;
    [EndUserLocalizeOptions(true)]
    private System.Windows.Forms.CheckBox chkThursday;
    [EndUserLocalizeOptions(true)]
    private System.Windows.Forms.CheckBox chkTuesday;
    [EndUserLocalizeOptions(true)]
    private System.Windows.Forms.CheckBox chkMonday;
    [EndUserLocalizeOptions(true)]
    private System.Windows.Forms.CheckBox chkSunday;
    private System.Windows.Forms.NumericUpDown txtWeekNumber;
    private System.Windows.Forms.Label lblWeek;
    private System.Windows.Forms.Label lblRecurEvery;
    private System.Windows.Forms.RadioButton rbEndBy;
    private System.Windows.Forms.RadioButton rbEndAfter;
    private System.Windows.Forms.RadioButton rbNoEndDate;
    private System.Windows.Forms.DateTimePicker dpRecStart;
    private System.Windows.Forms.Label lblStart1;
    private System.Windows.Forms.DateTimePicker dpRecEnd;
    private System.Windows.Forms.Label lblOccurrences;
    private System.Windows.Forms.NumericUpDown txtEndAfter;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnRemove;
    /// <summary>
    /// Duration picker; both its SelectedIndexChanged and TextChanged events go to
    /// cmbDuration_Leave, which recomputes the end time.
    /// </summary>
    private C1.Win.MisaVia.Forms.TimeSpanPicker cmbDuration;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Panel panel4;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RecurrenceForm"/> with the specified parameters.
    /// </summary>
    public RecurrenceForm(MisaVia schedule, RecurrencePattern pattern, bool isNew)
    {
      _schedule = schedule;
      // The dialog takes its reading direction from the schedule control.
      RightToLeft = _schedule.RightToLeft;
      _new = isNew;
      _initialPattern = pattern;
      _initialMaster = pattern.ParentAppointment;
      // Edits go to this clone and its pattern, so closing without OK leaves the original
      // appointment as it was.
      _master = new Appointment();
      _master.CopyFrom(_initialMaster, true);
      _master.ParentCollection = _initialMaster.ParentCollection;
      // _pattern must come from the clone, because the bindings and Initialize below read it and
      // SetPattern copies from _master.
      _pattern = _master.GetRecurrencePattern();

      // Controls must exist before localization and InitializeControls. Initialize also depends on
      // the combo items and check box tags that InitializeControls sets up, so the order of these
      // calls matters.
      InitializeComponent();

      StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType(), _schedule.CalendarInfo.CultureInfo);
      InitializeControls();
      // Lets the form's KeyPress handler see Escape before the focused control does.
      this.KeyPreview = true;
      Initialize();

      // The time handlers are attached only after Initialize has loaded the start and end values,
      // so loading them does not recompute the duration.
      this.tpEnd.SelectedValueChanged += new System.EventHandler(this.tpEnd_ValueChanged);
      this.tpEnd.TextChanged += new System.EventHandler(this.tpEnd_ValueChanged);
      this.tpStart.SelectedValueChanged += new System.EventHandler(this.tpStart_ValueChanged);
      this.tpStart.TextChanged += new System.EventHandler(this.tpStart_ValueChanged);

      if (isNew)
      {
        btnRemove.Enabled = false;
      }

      // The designer places these panels further down the form. Here they are moved into
      // grpDaily's parent at grpDaily's location, so all four occupy the same area.
      foreach (Panel p in new Panel[] { grpWeekly, grpMonthly, grpYearly })
      {
        p.Parent = grpDaily.Parent;
        p.Location = grpDaily.Location;
      } 

      // Shrinks the form so it ends half a button below OK; the difference between Height and
      // ClientSize.Height adds the caption and border. With OK at y 280 and height 25, the client
      // height becomes 305 + 12 = 317 plus the frame.
      Height = (btnOk.Bounds.Bottom + btnOk.Height / 2) + (Height - ClientSize.Height);
    }

    /// <summary>
    /// Builds and localizes the controls only; the schedule, the pattern and the appointment fields
    /// stay null, and no culture is passed to LocalizeControl.
    /// </summary>
    internal RecurrenceForm()
    {
      InitializeComponent();
      StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType());
    }

    #endregion

    #region Methods

    /// <summary>
    /// Fills the lists, tags and bindings, and hooks the handlers that route edits through
    /// cnt_ValueChanged. It must run once, before Initialize, because Initialize selects items by
    /// index in these lists.
    /// </summary>
    private void InitializeControls()
    {

      var ci = _schedule.CalendarInfo;

      // The pickers parse and show times in the schedule's culture, not the thread culture.
      tpEnd.Culture = cmbDuration.Culture = tpStart.Culture = ci.CultureInfo;

      var cult = ci.CultureInfo;

      // Date and time patterns are derived from the calendar's format strings, so both range
      // pickers and both time pickers share one format.
      dpRecEnd.CustomFormat = dpRecStart.CustomFormat = Utils.ParseDateFormatIntoDatePattern(ci.DateFormatString, cult);
      tpStart.FormatString = tpEnd.FormatString = Utils.ParseTimeFormatIntoTimePattern(ci.TimeFormatString, cult);

      // Called after Culture and FormatString are set, so the pickers are built with them.
      tpStart.Initialize();
      tpEnd.Initialize();
      cmbDuration.Initialize();

      // Entry i stands for WeekOfMonthEnum value i + 1. SetPatternFromControls adds 1 to the index
      // and Initialize subtracts 1, so the list order must follow the enum values.
      foreach (WeekOfMonthEnum instance in Enum.GetValues(typeof(WeekOfMonthEnum)))
      {
        cmbWeekNumber.Items.Add(CalendarInfo.GetInstanceName(instance, cult));
        cmbWeekNumber1.Items.Add(CalendarInfo.GetInstanceName(instance, cult));
      }

      // Day, Weekday and Weekend take indexes 0, 1 and 2; the seven day names follow at 3 to 9,
      // the same layout that UpdatePatternDayOfWeekMask decodes.
      cmbWeekDayName.Items.Add(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("Day", cult));
      cmbDayOfWeek.Items.Add(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("Day", cult));

      cmbWeekDayName.Items.Add(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("Weekday", cult));
      cmbDayOfWeek.Items.Add(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("Weekday", cult));

      cmbWeekDayName.Items.Add(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("Weekend", cult));
      cmbDayOfWeek.Items.Add(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("Weekend", cult));

      // DayOfWeek values run from Sunday (0) to Saturday (6), so a day sits at index (int)day + 3.
      // For example, Tuesday (2) is at index 5.
      foreach (DayOfWeek dw in Enum.GetValues(typeof(DayOfWeek)))
      {
        cmbWeekDayName.Items.Add(CalendarInfo.GetDayOfWeekName(dw, cult));
        cmbDayOfWeek.Items.Add(CalendarInfo.GetDayOfWeekName(dw, cult));
      }

      // The Tag carries the DayOfWeek used for the box's text, its checked state and the weekly
      // mask.
      chkFriday.Tag = DayOfWeek.Friday;
      _dayOfWeekMaskBoxes.Add(chkFriday);
      chkMonday.Tag = DayOfWeek.Monday;
      _dayOfWeekMaskBoxes.Add(chkMonday);
      chkSaturday.Tag = DayOfWeek.Saturday;
      _dayOfWeekMaskBoxes.Add(chkSaturday);
      chkSunday.Tag = DayOfWeek.Sunday;
      _dayOfWeekMaskBoxes.Add(chkSunday);
      chkThursday.Tag = DayOfWeek.Thursday;
      _dayOfWeekMaskBoxes.Add(chkThursday);
      chkWednesday.Tag = DayOfWeek.Wednesday;
      _dayOfWeekMaskBoxes.Add(chkWednesday);
      chkTuesday.Tag = DayOfWeek.Tuesday;
      _dayOfWeekMaskBoxes.Add(chkTuesday);

      foreach (CheckBox cb in _dayOfWeekMaskBoxes)
      {
        // Replaces the designer's English day names with names in the schedule's culture.
        cb.Text = CalendarInfo.GetDayOfWeekName((DayOfWeek)cb.Tag, cult);
        cb.CheckedChanged += new EventHandler(cnt_ValueChanged);
      }

      // Month n (1 to 12) is stored at index n - 1 in both month lists.
      for (int i = 0; i < 12; i++)
      {
        cmbMonths.Items.Add(CalendarInfo.GetMonthName(i + 1, cult));
        cmbMonths1.Items.Add(CalendarInfo.GetMonthName(i + 1, cult));
      }

      // As the picker changes, it writes PatternStartDate straight into the pattern; the
      // ValueChanged handler then resyncs the other controls from that date.
      dpRecStart.DataBindings.Add(new Binding("Value", _pattern, "PatternStartDate", false, DataSourceUpdateMode.OnPropertyChanged));
      dpRecStart.ValueChanged += new EventHandler(cnt_ValueChanged);
      // The binding runs one way only, so the end picker's MinDate follows the pattern start date
      // and the earliest end a user can pick is the start date.
      dpRecEnd.DataBindings.Add(new Binding("MinDate", _pattern, "PatternStartDate", false, DataSourceUpdateMode.Never));
      // Two-way binding: checking No end date sets NoEndDate, and Initialize's reload reflects the
      // pattern's NoEndDate.
      rbNoEndDate.DataBindings.Add(new Binding("Checked", _pattern, "NoEndDate", false, DataSourceUpdateMode.OnPropertyChanged));
      rbNoEndDate.CheckedChanged += new EventHandler(rbNoEndDate_CheckedChanged);
      rbEndAfter.CheckedChanged += new EventHandler(rbEndAfter_CheckedChanged);
      rbEndBy.CheckedChanged += new EventHandler(rbEndBy_CheckedChanged);
      
      // additional grpDaily settings
      txtDayNumber.Tag = rbDayNumber;
      // The Tag on an input names the radio button it belongs to; cnt_ValueChanged checks that
      // radio when the input is edited, so typing a number also selects its option.
      txtDayNumber.ValueChanged += new EventHandler(cnt_ValueChanged);

      // additional grpMonthly settings
      // for rbRecur
      txtMonthDayNumber.Tag = txtMonthNumber.Tag = rbRecur;
      txtMonthDayNumber.ValueChanged += new EventHandler(cnt_ValueChanged);
      txtMonthNumber.ValueChanged += new EventHandler(cnt_ValueChanged);
      // rbThe1
      cmbWeekNumber1.Tag = cmbWeekDayName.Tag = txtMonthNumber1.Tag = rbThe1;
      cmbWeekNumber1.SelectedIndexChanged += new EventHandler(cnt_ValueChanged);
      cmbWeekDayName.SelectedIndexChanged += new EventHandler(cnt_ValueChanged);
      txtMonthNumber1.ValueChanged += new EventHandler(cnt_ValueChanged);

      // additional grpYearly settings
      // for rbMDayNumber
      cmbMonths.Tag = txtDayNumber1.Tag = rbMDayNumber;
      cmbMonths.SelectedIndexChanged += new EventHandler(cnt_ValueChanged);
      txtDayNumber1.ValueChanged += new EventHandler(cnt_ValueChanged);
      // rbThe
      cmbWeekNumber.Tag = cmbDayOfWeek.Tag = cmbMonths1.Tag = rbThe;
      cmbWeekNumber.SelectedIndexChanged += new EventHandler(cnt_ValueChanged);
      cmbDayOfWeek.SelectedIndexChanged += new EventHandler(cnt_ValueChanged);
      cmbMonths1.SelectedIndexChanged += new EventHandler(cnt_ValueChanged);
      
      // assign cnt_ValueChanged to checked change events of radiobuttons for their focusing
      rbDayNumber.CheckedChanged += new EventHandler(cnt_ValueChanged);
      rbWorkDay.CheckedChanged += new EventHandler(cnt_ValueChanged);
      // The week interval box has no Tag, so editing it only resyncs the pattern.
      txtWeekNumber.ValueChanged += new EventHandler(cnt_ValueChanged);
      rbRecur.CheckedChanged += new EventHandler(cnt_ValueChanged);
      rbMDayNumber.CheckedChanged += new EventHandler(cnt_ValueChanged);
      rbThe.CheckedChanged += new EventHandler(cnt_ValueChanged);
      rbThe1.CheckedChanged += new EventHandler(cnt_ValueChanged);
    }

    /// <summary>
    /// Loads every control from _pattern and runs at construction and after each user edit. The
    /// type radio is checked first, and its handler shows the matching panel. Controls that belong
    /// to types not in use get defaults taken from PatternStartDate, so switching type later shows
    /// sensible values.
    /// </summary>
    private void Initialize()
    { 
      // If RecurrenceType matches none of these cases, no type radio is checked here.
      switch (_pattern.RecurrenceType)
      {
        case RecurrenceTypeEnum.Daily:
        case RecurrenceTypeEnum.Workdays:
          rbDaily.Checked = true;
          break;
        case RecurrenceTypeEnum.Monthly:
        case RecurrenceTypeEnum.MonthlyNth:
          rbMonthly.Checked = true;
          break;
        case RecurrenceTypeEnum.Weekly:
          rbWeekly.Checked = true;
          break;
        case RecurrenceTypeEnum.Yearly:
        case RecurrenceTypeEnum.YearlyNth:
          rbYearly.Checked = true;
          break;
      }

      // MinValue is set to the day of each time, so the picker's range starts on that day.
      tpStart.MinValue = _pattern.StartTime.Date;
      tpStart.SelectedTime = _pattern.StartTime;
      tpEnd.MinValue = _pattern.EndTime.Date;
      tpEnd.SelectedTime = _pattern.EndTime;
      cmbDuration.SelectedInterval = _pattern.Duration;
      
      // Counts how many earlier days of the start month share the start date's weekday. That count
      // is the zero-based week-of-month index used as the default. For example, if the start is
      // the 17th and the same weekday fell on the 3rd and 10th, iNthOccu is 2 and the third entry
      // is selected.
      DateTime rDateNth = new DateTime(_pattern.PatternStartDate.Year, _pattern.PatternStartDate.Month, 1);
      DayOfWeek dofPattern = _pattern.PatternStartDate.DayOfWeek;
      int iNthOccu = 0;
      for (int i = 1; i < _pattern.PatternStartDate.Day; i++)
      {
        if (rDateNth.DayOfWeek == dofPattern)
          iNthOccu ++;
        rDateNth = rDateNth.AddDays(1);
      }

      List<DayOfWeek> days = _pattern.GetDaysOfWeek();

      // Only a weekly pattern with stored days restores the interval and the boxes; otherwise just
      // the start date's weekday is checked as a default.
      if (days.Count > 0 && 
        (_pattern.RecurrenceType == RecurrenceTypeEnum.Weekly))
      {
        txtWeekNumber.Value = _pattern.Interval;
        foreach (CheckBox cb in _dayOfWeekMaskBoxes)
        {
          cb.Checked = days.Contains((DayOfWeek)cb.Tag);
        }
      }
      else
      {
        foreach (CheckBox cb in _dayOfWeekMaskBoxes)
        {
          cb.Checked = (DayOfWeek)cb.Tag == _pattern.PatternStartDate.DayOfWeek;
        }
      }

      if (_pattern.RecurrenceType == RecurrenceTypeEnum.Monthly || _pattern.RecurrenceType == RecurrenceTypeEnum.MonthlyNth)
      {
        txtMonthNumber.Value = _pattern.Interval;
        txtMonthDayNumber.Value = _pattern.DayOfMonth;
        // Instance is 1-based and the list is 0-based.
        cmbWeekNumber1.SelectedIndex = (int)_pattern.Instance - 1;
        // Maps the mask to a list index: 0 for every day or no days, 1 for workdays, 2 for weekend
        // days, and otherwise the first stored day + 3.
        if (_pattern.DayOfWeekMask == WeekDaysEnum.EveryDay || days.Count == 0)
        {
          cmbWeekDayName.SelectedIndex = 0;
        }
        else if (_pattern.DayOfWeekMask == WeekDaysEnum.WorkDays)
        {
          cmbWeekDayName.SelectedIndex = 1;
        }
        else if (_pattern.DayOfWeekMask == WeekDaysEnum.WeekendDays)
        {
          cmbWeekDayName.SelectedIndex = 2;
        }
        else
        {
          cmbWeekDayName.SelectedIndex = (int)_pattern.GetDaysOfWeek()[0] + 3;
        }
        // Both monthly interval boxes load from the same Interval, so switching between Day and
        // The keeps the value.
        txtMonthNumber1.Value = _pattern.Interval;
        if (_pattern.RecurrenceType == RecurrenceTypeEnum.Monthly)
        {
          rbRecur.Checked = true;
        }
        else
        {
          rbThe1.Checked = true;
        }
      }
      else
      {
        // When the pattern is not monthly, the monthly controls default to the start date's day
        // number, its week-of-month and its weekday.
        txtMonthDayNumber.Value = _pattern.PatternStartDate.Day;
        cmbWeekNumber1.SelectedIndex = iNthOccu;
        cmbWeekDayName.SelectedIndex = (int)_pattern.PatternStartDate.DayOfWeek + 3;
      }

      if (_pattern.RecurrenceType == RecurrenceTypeEnum.Yearly || _pattern.RecurrenceType == RecurrenceTypeEnum.YearlyNth)
      {
        txtDayNumber1.Value = _pattern.DayOfMonth;
        // Both yearly month lists show the same MonthOfYear, converted from 1-based to 0-based.
        cmbMonths.SelectedIndex = cmbMonths1.SelectedIndex = _pattern.MonthOfYear - 1;
        cmbWeekNumber.SelectedIndex = (int)_pattern.Instance - 1;
        if (_pattern.DayOfWeekMask == WeekDaysEnum.EveryDay || days.Count == 0)
        {
          cmbDayOfWeek.SelectedIndex = 0;
        }
        else if (_pattern.DayOfWeekMask == WeekDaysEnum.WorkDays)
        {
          cmbDayOfWeek.SelectedIndex = 1;
        }
        else if (_pattern.DayOfWeekMask == WeekDaysEnum.WeekendDays)
        {
          cmbDayOfWeek.SelectedIndex = 2;
        }
        else
        {
          cmbDayOfWeek.SelectedIndex = (int)_pattern.GetDaysOfWeek()[0] + 3;
        }
        if (_pattern.RecurrenceType == RecurrenceTypeEnum.Yearly)
        {
          rbMDayNumber.Checked = true;
        }
        else
        {
          rbThe.Checked = true;
        }
      }
      else
      {
        // When the pattern is not yearly, the yearly controls default to the start date's month,
        // week-of-month, weekday and day number.
        cmbMonths.SelectedIndex = cmbMonths1.SelectedIndex = _pattern.PatternStartDate.Month - 1;
        cmbWeekNumber.SelectedIndex = iNthOccu;
        cmbDayOfWeek.SelectedIndex = (int)_pattern.PatternStartDate.DayOfWeek + 3;
        txtDayNumber1.Value = _pattern.PatternStartDate.Day;
      }

      // Daily and Workdays both use the Daily panel; only Daily's interval is shown in the day
      // count.
      if (_pattern.RecurrenceType == RecurrenceTypeEnum.Daily || _pattern.RecurrenceType == RecurrenceTypeEnum.Workdays)
      {
        txtDayNumber.Value = _pattern.Interval;
        if (_pattern.RecurrenceType == RecurrenceTypeEnum.Workdays)
        {
          rbWorkDay.Checked = true;
        }
        else
        {
          rbDayNumber.Checked = true;
        }
      }

      // Only a positive count replaces the designer's default of 10 in the End after box.
      if (_pattern.Occurrences > 0)
      {
        txtEndAfter.Value = _pattern.Occurrences;
      }

      // With an end, a positive Occurrences selects End after and anything else selects End by.
      // Checking these radios runs their CheckedChanged handlers.
      if (!_pattern.NoEndDate)
      {
        if (_pattern.Occurrences > 0)
        {
          rbEndAfter.Checked = true;
        }
        else
        {
          rbEndBy.Checked = true;
        }
        dpRecEnd.Value = _pattern.PatternEndDate;
      }
      else
      {
        // With no end date, the end picker shows a suggestion one month after the start, which is
        // not written to the pattern here.
        dpRecEnd.Value = _pattern.PatternStartDate.AddMonths(1);
      }
    }

    /// <summary>
    /// Writes the controls for the selected type into _pattern. Only the properties that type uses
    /// are assigned, so values left over from an earlier type remain on the pattern. The times are
    /// then updated from the time controls.
    /// </summary>
    private void SetPatternFromControls()
    {
      if (rbDaily.Checked)
      {
        if (rbDayNumber.Checked)
        {
          _pattern.RecurrenceType = RecurrenceTypeEnum.Daily;
          _pattern.Interval = (int)txtDayNumber.Value;
        }
        else
        {
          _pattern.RecurrenceType = RecurrenceTypeEnum.Workdays;
        }
      }
      else if (rbMonthly.Checked)
      {
        if (rbRecur.Checked)
        {
          _pattern.RecurrenceType = RecurrenceTypeEnum.Monthly;
          _pattern.Interval = (int)txtMonthNumber.Value;
          _pattern.DayOfMonth = (int)txtMonthDayNumber.Value;
        }
        else
        {
          _pattern.RecurrenceType = RecurrenceTypeEnum.MonthlyNth;
          // The list index converts back to the 1-based enum value, matching how Initialize
          // subtracts 1.
          _pattern.Instance = (WeekOfMonthEnum)cmbWeekNumber1.SelectedIndex + 1;
          UpdatePatternDayOfWeekMask(cmbWeekDayName.SelectedIndex);
          _pattern.Interval = (int)txtMonthNumber1.Value;
        }
      }
      else if (rbWeekly.Checked)
      {
        _pattern.RecurrenceType = RecurrenceTypeEnum.Weekly;
        _pattern.Interval = (int)txtWeekNumber.Value;

        // The mask is rebuilt from scratch. Each checked box's DayOfWeek name is parsed as a
        // WeekDaysEnum member of the same name, so Monday and Friday checked give Monday | Friday.
        // The two enums must share day names for this to work.
        _pattern.DayOfWeekMask = WeekDaysEnum.None;
        foreach (CheckBox cb in _dayOfWeekMaskBoxes)
        {
          if (cb.Checked)
          {
            _pattern.DayOfWeekMask |= (WeekDaysEnum)Enum.Parse(typeof(WeekDaysEnum), Enum.GetName(typeof(DayOfWeek), cb.Tag));
          }
        }
      }
      else if (rbMDayNumber.Checked)
      {
        // Yearly on a fixed day of a fixed month.
        _pattern.RecurrenceType = RecurrenceTypeEnum.Yearly;
        _pattern.DayOfMonth = (int)txtDayNumber1.Value;
        _pattern.MonthOfYear = cmbMonths.SelectedIndex + 1;
      }
      else
      {
        // Reached whenever none of the branches above applies, including Yearly with The selected.
        _pattern.RecurrenceType = RecurrenceTypeEnum.YearlyNth;
        _pattern.MonthOfYear = cmbMonths1.SelectedIndex + 1;
        _pattern.Instance = (WeekOfMonthEnum)cmbWeekNumber.SelectedIndex + 1;
        UpdatePatternDayOfWeekMask(cmbDayOfWeek.SelectedIndex);
      }

      // The end is derived as start + duration, so tpEnd reaches the pattern only through
      // cmbDuration.
      _pattern.StartTime = tpStart.SelectedTime;
      _pattern.EndTime = _pattern.StartTime.Add(cmbDuration.SelectedInterval);
      // Moves StartTime by whole days so its date matches PatternStartDate while keeping the time
      // of day. A start time on the 10th with a pattern start on the 12th gives a difference of 2,
      // so the time moves forward two days.
      int dayDifference = (int)(_pattern.PatternStartDate - _pattern.StartTime.Date).TotalDays;
      _pattern.StartTime = _pattern.StartTime.AddDays(dayDifference);
    }

    private void SetPattern()
    {
      // The copy's pattern is completed first, then copied onto the original appointment.
      SetPatternFromControls();
      _initialMaster.CopyPatternFrom(_master);
    }

    /// <summary>
    /// Inverse of the index layout built in InitializeControls and read by Initialize. An index
    /// outside 0 to 9, such as -1 when nothing is selected, leaves the mask unchanged.
    /// </summary>
    private void UpdatePatternDayOfWeekMask(int index)
    {
      switch (index)
      {
        case 0:
          _pattern.DayOfWeekMask = WeekDaysEnum.EveryDay;
          break;
        case 1:
          _pattern.DayOfWeekMask = WeekDaysEnum.WorkDays;
          break;
        case 2:
          _pattern.DayOfWeekMask = WeekDaysEnum.WeekendDays;
          break;
        case 3:
          _pattern.DayOfWeekMask = WeekDaysEnum.Sunday;
          break;
        case 4:
          _pattern.DayOfWeekMask = WeekDaysEnum.Monday;
          break;
        case 5:
          _pattern.DayOfWeekMask = WeekDaysEnum.Tuesday;
          break;
        case 6:
          _pattern.DayOfWeekMask = WeekDaysEnum.Wednesday;
          break;
        case 7:
          _pattern.DayOfWeekMask = WeekDaysEnum.Thursday;
          break;
        case 8:
          _pattern.DayOfWeekMask = WeekDaysEnum.Friday;
          break;
        case 9:
          _pattern.DayOfWeekMask = WeekDaysEnum.Saturday;
          break;
      }
    }

    /// <summary>
    /// Reads the duration, start and end values; the pickers' getters throw on input they cannot
    /// use. Each failure shows a localized message, focuses the offending control and returns false
    /// at once.
    /// </summary>
    private bool CheckTimes()
    {
      if (!cmbDuration.Validate())
      {
        // Keeps the dialog open when the check runs from OK.
        DialogResult = DialogResult.None;
        MessageBox.Show(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("IncorrectDuration", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        cmbDuration.Focus();
        return false;
      }
      try
      {
        DateTime tryDt = tpStart.SelectedTime;
      }
      catch
      {
        MessageBox.Show(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("IncorrectStart", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        tpStart.Focus();
        return false;
      }
      try
      {
        DateTime tryDt = tpEnd.SelectedTime;
      }
      catch
      {
        MessageBox.Show(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("IncorrectEnd", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        tpEnd.Focus();
        return false;
      }
      try
      {
        // Adding the duration to the start can pass DateTime's range; that case is reported as a
        // bad duration.
        DateTime tryDt = tpStart.SelectedTime.AddMinutes(cmbDuration.SelectedInterval.TotalMinutes);
      }
      catch
      {
        DialogResult = DialogResult.None;
        MessageBox.Show(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("IncorrectDuration", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        cmbDuration.Focus();
        return false;
      }
      return true;
    }

    #endregion

    #region Handlers

    /// <summary>
    /// A new start moves the end to keep the duration. With a duration of 1:00, a start of 09:00
    /// gives an end of 10:00.
    /// </summary>
    private void tpStart_ValueChanged(object sender, EventArgs e)
    {
      if (!changing && CheckTimes())
      {
        // The flag is set before tpEnd changes, so tpEnd's handler does not recompute the duration
        // from the half-updated pair.
        changing = true;
        DateTime newEnd = tpStart.SelectedTime.Add(cmbDuration.SelectedInterval);
        tpEnd.MinValue = newEnd.Date;
        tpEnd.SelectedTime = newEnd;
        changing = false;
      }
    }

    /// <summary>
    /// A new end recomputes the duration. An end of 11:30 with a start of 09:00 gives 2:30.
    /// </summary>
    private void tpEnd_ValueChanged(object sender, EventArgs e)
    {
      if (!changing && CheckTimes())
      {
        changing = true;
        cmbDuration.SelectedInterval = tpEnd.SelectedTime - tpStart.SelectedTime;
        changing = false;
      }
    }

    /// <summary>
    /// Despite its name, this runs on the duration picker's SelectedIndexChanged and TextChanged
    /// events and moves the end to start + duration.
    /// </summary>
    private void cmbDuration_Leave(object sender, EventArgs e)
    {
      if (!changing && CheckTimes())
      {
        changing = true;
        DateTime newEnd = tpStart.SelectedTime.AddMinutes(cmbDuration.SelectedInterval.TotalMinutes);
        tpEnd.MinValue = newEnd.Date;
        tpEnd.SelectedTime = newEnd;
        changing = false;
      }
    }

    /// <summary>
    /// Checks run in this order: times, end date, weekly days, then day of month for the selected
    /// type. The first failure returns false.
    /// </summary>
    private bool CheckValues()
    {
      if (!CheckTimes())
      {
        return false;
      }
      if (rbEndBy.Checked)
      {
        // End by must fall on a later date than the start; the same day fails.
        if (dpRecEnd.Value.Date <= dpRecStart.Value.Date)
        {
          ShowError();
          dpRecEnd.Focus();
          return false;
        }
      }
      // A weekly pattern needs at least one day checked.
      if (rbWeekly.Checked && 
        !chkFriday.Checked && 
        !chkMonday.Checked && 
        !chkSaturday.Checked && 
        !chkSunday.Checked && 
        !chkThursday.Checked && 
        !chkTuesday.Checked && 
        !chkWednesday.Checked)
      {
        ShowError();
        return false;
      }
      if (rbMonthly.Checked && rbRecur.Checked)
      {
        // A day above 28 does not exist in every month, so the user confirms a warning; Cancel
        // returns false, and OK lets the value through.
        if (txtMonthDayNumber.Value > 28 &&  
            MessageBox.Show(string.Format(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("ShortMonthWarning", _schedule.CalendarInfo.CultureInfo), txtMonthDayNumber.Text), Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
        {
          return false;
        }
      } 
      else if (rbYearly.Checked && rbMDayNumber.Checked)
      {
        // Indexes 3, 5, 8 and 10 are April, June, September and November, which reject day 31.
        // Index 1 is February, which accepts 29 only if the current UTC year is a leap year in the
        // schedule culture's calendar and rejects anything above 29.
        switch (cmbMonths.SelectedIndex)
        {
          case 3:
          case 5:
          case 8:
          case 10:
            if (txtDayNumber1.Value > 30)
            {
              ShowError();
              return false;
            }
            break;
          case 1:
            int maxFeb = (int)txtDayNumber1.Value;
            if (maxFeb == 29)
            {
              if (!_schedule.CalendarInfo.CultureInfo.Calendar.IsLeapYear(DateTime.UtcNow.Year))
              {
                if (!_schedule.CalendarInfo.CultureInfo.Calendar.IsLeapYear(DateTime.UtcNow.Year))
                {
                  ShowError();
                  return false;
                }
              }
            }
            else if (maxFeb > 29)
            {
              ShowError();
              return false;
            }
            break;
        }
      }
      return true;
    }

    /// <summary>
    /// Clears the recurrence on the original appointment immediately and closes, bypassing
    /// validation and the working copy.
    /// </summary>
    private void btnRemove_Click(object sender, EventArgs e)
    {
      _initialMaster.ClearRecurrencePattern();
      _initialPattern = null;
      Close();
    }

    /// <summary>
    /// OK handler: it confirms first if the working pattern has exceptions or removed occurrences,
    /// then validates, and only then copies the pattern back.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      if (_pattern.Exceptions.Count > 0 || _pattern.RemovedOccurrences.Count > 0)
      {
        if (DialogResult.Cancel == MessageBox.Show(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("RemoveExceptionsConfirmation", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation))
        {
          // Setting None keeps the dialog open after the user cancels the confirmation.
          DialogResult = DialogResult.None;
          return;
        }
      }
      if (CheckValues())
      {
        // SetPattern runs only after CheckValues has passed.
        SetPattern();
        DialogResult = DialogResult.OK;
        Close();
      }
      else
      {
        DialogResult = DialogResult.None;
      }
    }

    /// <summary>
    /// Shows the daily panel and hides the other three. BringToFront is needed because all four
    /// panels overlap at one position. The cnt_ValueChanged call only resyncs when the radio has
    /// focus.
    /// </summary>
    private void rbDaily_CheckedChanged(object sender, EventArgs e)
    {
      if (rbDaily.Checked)
      {
        grpWeekly.Visible = grpMonthly.Visible = grpYearly.Visible = false;
        grpDaily.BringToFront();
        grpDaily.Visible = true;
        cnt_ValueChanged(sender, null);
      }
    }

    /// <summary>
    /// Same as the daily handler, for the weekly panel.
    /// </summary>
    private void rbWeekly_CheckedChanged(object sender, EventArgs e)
    {
      if (rbWeekly.Checked)
      {
        grpDaily.Visible = grpMonthly.Visible = grpYearly.Visible = false;
        grpWeekly.BringToFront();
        grpWeekly.Visible = true;
        cnt_ValueChanged(sender, null);
      }
    }

    /// <summary>
    /// Same as the daily handler, for the monthly panel.
    /// </summary>
    private void rbMonthly_CheckedChanged(object sender, EventArgs e)
    {
      if (rbMonthly.Checked)
      {
        grpDaily.Visible = grpWeekly.Visible = grpYearly.Visible = false;
        grpMonthly.BringToFront();
        grpMonthly.Visible = true;
        cnt_ValueChanged(sender, null);
      }
    }

    /// <summary>
    /// Same as the daily handler, for the yearly panel.
    /// </summary>
    private void rbYearly_CheckedChanged(object sender, EventArgs e)
    {
      if (rbYearly.Checked)
      {
        grpDaily.Visible = grpMonthly.Visible = grpWeekly.Visible = false;
        grpYearly.BringToFront();
        grpYearly.Visible = true;
        cnt_ValueChanged(sender, null);
      }
    }

    /// <summary>
    /// Central sync for user edits. It acts only once the form is created and the sender has focus,
    /// so values set in code during Initialize do not re-enter it and recurse. The tagged radio is
    /// checked first, so SetPatternFromControls reads the option that was edited; Initialize then
    /// reloads every control from the updated pattern.
    /// </summary>
    private void cnt_ValueChanged(object sender, EventArgs e)
    {
      if (Created && ((Control)sender).Focused)
      {
        RadioButton rb = ((Control)sender).Tag as RadioButton;
        if (rb != null)
        {
          rb.Checked = true;
        }
        SetPatternFromControls();
        Initialize();
      }
    }

    /// <summary>
    /// Typing a count selects End after and stores the count.
    /// </summary>
    private void txtEndAfter_TextChanged(object sender, EventArgs e)
    {
      if (txtEndAfter.Focused)
      {
        rbEndAfter.Checked = true;
        rbEndAfter_CheckedChanged(sender, null);
      }
    }

    /// <summary>
    /// Writes the count straight into Occurrences, without waiting for OK.
    /// </summary>
    private void rbEndAfter_CheckedChanged(object sender, EventArgs e)
    {
      if (rbEndAfter.Checked)
      {
        _pattern.Occurrences = (int)txtEndAfter.Value;
        cnt_ValueChanged(sender, null);
      }
    }

    /// <summary>
    /// Picking a date in the focused end picker selects End by and applies the date.
    /// </summary>
    private void dpRecEnd_ValueChanged(object sender, EventArgs e)
    {
      if (dpRecEnd.Focused)
      {
        rbEndBy.Checked = true;
        rbEndBy_CheckedChanged(sender, null);
      }
    }

    /// <summary>
    /// An end date not after the start date reverts the picker to the pattern's end date; a later
    /// date is stored as PatternEndDate. Occurrences is not reset here.
    /// </summary>
    private void rbEndBy_CheckedChanged(object sender, EventArgs e)
    {
      if (rbEndBy.Checked)
      {
        if (dpRecEnd.Value.Date <= dpRecStart.Value.Date)
        {
          dpRecEnd.Value = _pattern.PatternEndDate;
        }
        else
        {
          _pattern.PatternEndDate = dpRecEnd.Value;
        }
      }
    }

    /// <summary>
    /// NoEndDate itself is set through the binding; this only resets the end picker to one month
    /// after the start.
    /// </summary>
    private void rbNoEndDate_CheckedChanged(object sender, EventArgs e)
    {
      if (rbNoEndDate.Checked)
      {
        dpRecEnd.Value = _pattern.PatternStartDate.AddMonths(1);
      }
    }

    /// <summary>
    /// Escape closes the dialog unless AppointmentForm.CanCloseForm refuses for the focused
    /// control; because KeyPreview is set, this sees the key first.
    /// </summary>
    private void cnt_KeyPress(object sender, KeyPressEventArgs e)
    {
      Control focusedControl = AppointmentForm.GetFocusedControl();
      if (e.KeyChar == (char)Keys.Escape && AppointmentForm.CanCloseForm(focusedControl))
      {
        Close();
      }
    }

    /// <summary>
    /// Shared message for pattern rules that CheckValues rejects; callers set focus themselves.
    /// </summary>
    private void ShowError()
    {
      MessageBox.Show(C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("IncorrectPattern", _schedule.CalendarInfo.CultureInfo), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    #endregion

    #region Component designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {         
      // Disposes the component container only during explicit disposal, then lets the base form
      // release its controls.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.RightToLeftLayout = true;

      this.grpTime = new System.Windows.Forms.GroupBox();
      this.lblDuration = new System.Windows.Forms.Label();
      this.lblEnd = new System.Windows.Forms.Label();
      this.lblStart = new System.Windows.Forms.Label();
      this.tpEnd = new C1.Win.MisaVia.Forms.TimePicker();
      this.tpStart = new C1.Win.MisaVia.Forms.TimePicker();
      this.cmbDuration = new TimeSpanPicker();
      this.grpYearly = new System.Windows.Forms.Panel();
      this.panel3 = new System.Windows.Forms.Panel();
      this.rbMDayNumber = new System.Windows.Forms.RadioButton();
      this.rbThe = new System.Windows.Forms.RadioButton();
      this.lblOf = new System.Windows.Forms.Label();
      this.cmbMonths1 = new System.Windows.Forms.ComboBox();
      this.cmbDayOfWeek = new System.Windows.Forms.ComboBox();
      this.cmbWeekNumber = new System.Windows.Forms.ComboBox();
      this.cmbMonths = new System.Windows.Forms.ComboBox();
      this.txtDayNumber1 = new System.Windows.Forms.NumericUpDown();
      this.grpMonthly = new System.Windows.Forms.Panel();
      this.panel2 = new System.Windows.Forms.Panel();
      this.rbRecur = new System.Windows.Forms.RadioButton();
      this.rbThe1 = new System.Windows.Forms.RadioButton();
      this.label1 = new System.Windows.Forms.Label();
      this.cmbWeekDayName = new System.Windows.Forms.ComboBox();
      this.cmbWeekNumber1 = new System.Windows.Forms.ComboBox();
      this.lblMonth1 = new System.Windows.Forms.Label();
      this.lblEvery = new System.Windows.Forms.Label();
      this.lblMonth = new System.Windows.Forms.Label();
      this.txtMonthNumber = new System.Windows.Forms.NumericUpDown();
      this.txtMonthNumber1 = new System.Windows.Forms.NumericUpDown();
      this.txtMonthDayNumber = new System.Windows.Forms.NumericUpDown();
      this.grpWeekly = new System.Windows.Forms.Panel();
      this.chkWednesday = new System.Windows.Forms.CheckBox();
      this.chkSaturday = new System.Windows.Forms.CheckBox();
      this.chkFriday = new System.Windows.Forms.CheckBox();
      this.chkThursday = new System.Windows.Forms.CheckBox();
      this.chkTuesday = new System.Windows.Forms.CheckBox();
      this.chkMonday = new System.Windows.Forms.CheckBox();
      this.chkSunday = new System.Windows.Forms.CheckBox();
      this.txtWeekNumber = new System.Windows.Forms.NumericUpDown();
      this.lblWeek = new System.Windows.Forms.Label();
      this.lblRecurEvery = new System.Windows.Forms.Label();
      this.grpType = new System.Windows.Forms.GroupBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.rbYearly = new System.Windows.Forms.RadioButton();
      this.grpDaily = new System.Windows.Forms.Panel();
      this.txtDayNumber = new System.Windows.Forms.NumericUpDown();
      this.panel1 = new System.Windows.Forms.Panel();
      this.rbDayNumber = new System.Windows.Forms.RadioButton();
      this.rbWorkDay = new System.Windows.Forms.RadioButton();
      this.lblDay = new System.Windows.Forms.Label();
      this.rbMonthly = new System.Windows.Forms.RadioButton();
      this.rbWeekly = new System.Windows.Forms.RadioButton();
      this.rbDaily = new System.Windows.Forms.RadioButton();
      this.grpRange = new System.Windows.Forms.GroupBox();
      this.panel4 = new System.Windows.Forms.Panel();
      this.rbNoEndDate = new System.Windows.Forms.RadioButton();
      this.rbEndAfter = new System.Windows.Forms.RadioButton();
      this.rbEndBy = new System.Windows.Forms.RadioButton();
      this.dpRecStart = new System.Windows.Forms.DateTimePicker();
      this.dpRecEnd = new System.Windows.Forms.DateTimePicker();
      this.lblOccurrences = new System.Windows.Forms.Label();
      this.txtEndAfter = new System.Windows.Forms.NumericUpDown();
      this.lblStart1 = new System.Windows.Forms.Label();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnRemove = new System.Windows.Forms.Button();
      this.grpTime.SuspendLayout();
      this.grpYearly.SuspendLayout();
      this.panel3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtDayNumber1)).BeginInit();
      this.grpMonthly.SuspendLayout();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtMonthNumber)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtMonthNumber1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtMonthDayNumber)).BeginInit();
      this.grpWeekly.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtWeekNumber)).BeginInit();
      this.grpType.SuspendLayout();
      this.grpDaily.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtDayNumber)).BeginInit();
      this.panel1.SuspendLayout();
      this.grpRange.SuspendLayout();
      this.panel4.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtEndAfter)).BeginInit();
      this.SuspendLayout();
      // 
      // grpTime
      // 
      this.grpTime.Controls.Add(this.lblDuration);
      this.grpTime.Controls.Add(this.lblEnd);
      this.grpTime.Controls.Add(this.lblStart);
      this.grpTime.Controls.Add(this.tpEnd);
      this.grpTime.Controls.Add(this.tpStart);
      this.grpTime.Controls.Add(this.cmbDuration);
      this.grpTime.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpTime.Location = new System.Drawing.Point(8, 8);
      this.grpTime.Name = "grpTime";
      this.grpTime.Padding = new System.Windows.Forms.Padding(2);
      this.grpTime.Size = new System.Drawing.Size(541, 48);
      this.grpTime.TabIndex = 0;
      this.grpTime.TabStop = false;
      this.grpTime.Text = "Appointment time";
      // 
      // lblDuration
      // 
      this.lblDuration.AutoSize = true;
      this.lblDuration.Location = new System.Drawing.Point(346, 20);
      this.lblDuration.Name = "lblDuration";
      this.lblDuration.Size = new System.Drawing.Size(52, 13);
      this.lblDuration.TabIndex = 4;
      this.lblDuration.Text = "D&uration:";
      // 
      // lblEnd
      // 
      this.lblEnd.AutoSize = true;
      this.lblEnd.Location = new System.Drawing.Point(172, 20);
      this.lblEnd.Name = "lblEnd";
      this.lblEnd.Size = new System.Drawing.Size(29, 13);
      this.lblEnd.TabIndex = 2;
      this.lblEnd.Text = "E&nd:";
      // 
      // lblStart
      // 
      this.lblStart.AutoSize = true;
      this.lblStart.Location = new System.Drawing.Point(5, 20);
      this.lblStart.Name = "lblStart";
      this.lblStart.Size = new System.Drawing.Size(35, 13);
      this.lblStart.TabIndex = 0;
      this.lblStart.Text = "S&tart:";
      // 
      // tpEnd
      // 
      this.tpEnd.Location = new System.Drawing.Point(251, 17);
      this.tpEnd.MinValue = new System.DateTime(0);
      this.tpEnd.Name = "tpEnd";
      this.tpEnd.Size = new System.Drawing.Size(89, 21);
      this.tpEnd.Step = System.TimeSpan.Parse("00:30:00");
      this.tpEnd.TabIndex = 3;

      // 
      // tpStart
      // 
      this.tpStart.Location = new System.Drawing.Point(77, 17);
      this.tpStart.MinValue = new System.DateTime(0);
      this.tpStart.Name = "tpStart";
      this.tpStart.Size = new System.Drawing.Size(89, 21);
      this.tpStart.Step = System.TimeSpan.Parse("00:30:00");
      this.tpStart.TabIndex = 1;
      // 
      // cmbDuration
      // 
      this.cmbDuration.Location = new System.Drawing.Point(430, 17);
      this.cmbDuration.Name = "cmbDuration";
      this.cmbDuration.Size = new System.Drawing.Size(89, 21);
      this.cmbDuration.TabIndex = 5;
      this.cmbDuration.SelectedIndexChanged += new System.EventHandler(this.cmbDuration_Leave);
      this.cmbDuration.TextChanged += new System.EventHandler(this.cmbDuration_Leave);

      //
      // grpYearly
      // 
      this.grpYearly.Controls.Add(this.panel3);
      this.grpYearly.Controls.Add(this.lblOf);
      this.grpYearly.Controls.Add(this.cmbMonths1);
      this.grpYearly.Controls.Add(this.cmbDayOfWeek);
      this.grpYearly.Controls.Add(this.cmbWeekNumber);
      this.grpYearly.Controls.Add(this.cmbMonths);
      this.grpYearly.Controls.Add(this.txtDayNumber1);
      this.grpYearly.Location = new System.Drawing.Point(95, 502);
      this.grpYearly.Name = "grpYearly";
      this.grpYearly.Size = new System.Drawing.Size(449, 88);
      this.grpYearly.TabIndex = 4;
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.rbMDayNumber);
      this.panel3.Controls.Add(this.rbThe);
      this.panel3.Location = new System.Drawing.Point(0, 3);
      this.panel3.Margin = new System.Windows.Forms.Padding(2);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(71, 80);
      this.panel3.TabIndex = 0;
      // 
      // rbMDayNumber
      // 
      this.rbMDayNumber.AutoSize = true;
      this.rbMDayNumber.Checked = true;
      this.rbMDayNumber.Location = new System.Drawing.Point(3, 1);
      this.rbMDayNumber.Name = "rbMDayNumber";
      this.rbMDayNumber.Size = new System.Drawing.Size(53, 17);
      this.rbMDayNumber.TabIndex = 0;
      this.rbMDayNumber.TabStop = true;
      this.rbMDayNumber.Text = "E&very";
      this.rbMDayNumber.UseVisualStyleBackColor = true;
      // 
      // rbThe
      // 
      this.rbThe.AutoSize = true;
      this.rbThe.Location = new System.Drawing.Point(3, 30);
      this.rbThe.Name = "rbThe";
      this.rbThe.Size = new System.Drawing.Size(43, 17);
      this.rbThe.TabIndex = 3;
      this.rbThe.Text = "Th&e";
      this.rbThe.UseVisualStyleBackColor = true;
      // 
      // lblOf
      // 
      this.lblOf.AutoSize = true;
      this.lblOf.Location = new System.Drawing.Point(286, 35);
      this.lblOf.Name = "lblOf";
      this.lblOf.Size = new System.Drawing.Size(17, 13);
      this.lblOf.TabIndex = 6;
      this.lblOf.Text = "of";
      // 
      // cmbMonths1
      // 
      this.cmbMonths1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbMonths1.FormattingEnabled = true;
      this.cmbMonths1.Location = new System.Drawing.Point(326, 33);
      this.cmbMonths1.Name = "cmbMonths1";
      this.cmbMonths1.Size = new System.Drawing.Size(109, 21);
      this.cmbMonths1.TabIndex = 7;
      // 
      // cmbDayOfWeek
      // 
      this.cmbDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbDayOfWeek.FormattingEnabled = true;
      this.cmbDayOfWeek.Location = new System.Drawing.Point(168, 32);
      this.cmbDayOfWeek.Name = "cmbDayOfWeek";
      this.cmbDayOfWeek.Size = new System.Drawing.Size(99, 21);
      this.cmbDayOfWeek.TabIndex = 5;
      // 
      // cmbWeekNumber
      // 
      this.cmbWeekNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbWeekNumber.FormattingEnabled = true;
      this.cmbWeekNumber.Location = new System.Drawing.Point(84, 32);
      this.cmbWeekNumber.Name = "cmbWeekNumber";
      this.cmbWeekNumber.Size = new System.Drawing.Size(62, 21);
      this.cmbWeekNumber.TabIndex = 4;
      // 
      // cmbMonths
      // 
      this.cmbMonths.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbMonths.FormattingEnabled = true;
      this.cmbMonths.Location = new System.Drawing.Point(84, 3);
      this.cmbMonths.Name = "cmbMonths";
      this.cmbMonths.Size = new System.Drawing.Size(109, 21);
      this.cmbMonths.TabIndex = 1;
      // 
      // txtDayNumber1
      // 
      this.txtDayNumber1.Location = new System.Drawing.Point(226, 3);
      this.txtDayNumber1.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
      this.txtDayNumber1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtDayNumber1.Name = "txtDayNumber1";
      this.txtDayNumber1.Size = new System.Drawing.Size(39, 21);
      this.txtDayNumber1.TabIndex = 2;
      this.txtDayNumber1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // grpMonthly
      // 
      this.grpMonthly.Controls.Add(this.panel2);
      this.grpMonthly.Controls.Add(this.label1);
      this.grpMonthly.Controls.Add(this.cmbWeekDayName);
      this.grpMonthly.Controls.Add(this.cmbWeekNumber1);
      this.grpMonthly.Controls.Add(this.lblMonth1);
      this.grpMonthly.Controls.Add(this.lblEvery);
      this.grpMonthly.Controls.Add(this.lblMonth);
      this.grpMonthly.Controls.Add(this.txtMonthNumber);
      this.grpMonthly.Controls.Add(this.txtMonthNumber1);
      this.grpMonthly.Controls.Add(this.txtMonthDayNumber);
      this.grpMonthly.Location = new System.Drawing.Point(95, 408);
      this.grpMonthly.Name = "grpMonthly";
      this.grpMonthly.Size = new System.Drawing.Size(449, 88);
      this.grpMonthly.TabIndex = 3;
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.rbRecur);
      this.panel2.Controls.Add(this.rbThe1);
      this.panel2.Location = new System.Drawing.Point(0, 2);
      this.panel2.Margin = new System.Windows.Forms.Padding(2);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(71, 80);
      this.panel2.TabIndex = 0;
      // 
      // rbRecur
      // 
      this.rbRecur.AutoSize = true;
      this.rbRecur.Checked = true;
      this.rbRecur.Location = new System.Drawing.Point(3, 2);
      this.rbRecur.Name = "rbRecur";
      this.rbRecur.Size = new System.Drawing.Size(44, 17);
      this.rbRecur.TabIndex = 0;
      this.rbRecur.TabStop = true;
      this.rbRecur.Text = "D&ay";
      this.rbRecur.UseVisualStyleBackColor = true;
      // 
      // rbThe1
      // 
      this.rbThe1.AutoSize = true;
      this.rbThe1.Location = new System.Drawing.Point(3, 30);
      this.rbThe1.Name = "rbThe1";
      this.rbThe1.Size = new System.Drawing.Size(43, 17);
      this.rbThe1.TabIndex = 5;
      this.rbThe1.Text = "Th&e";
      this.rbThe1.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(255, 6);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(50, 13);
      this.label1.TabIndex = 4;
      this.label1.Text = "month(s)";
      // 
      // cmbWeekDayName
      // 
      this.cmbWeekDayName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbWeekDayName.FormattingEnabled = true;
      this.cmbWeekDayName.Location = new System.Drawing.Point(152, 32);
      this.cmbWeekDayName.Name = "cmbWeekDayName";
      this.cmbWeekDayName.Size = new System.Drawing.Size(96, 21);
      this.cmbWeekDayName.TabIndex = 7;
      // 
      // cmbWeekNumber1
      // 
      this.cmbWeekNumber1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbWeekNumber1.FormattingEnabled = true;
      this.cmbWeekNumber1.Location = new System.Drawing.Point(84, 32);
      this.cmbWeekNumber1.Name = "cmbWeekNumber1";
      this.cmbWeekNumber1.Size = new System.Drawing.Size(62, 21);
      this.cmbWeekNumber1.TabIndex = 6;
      // 
      // lblMonth1
      // 
      this.lblMonth1.AutoSize = true;
      this.lblMonth1.Location = new System.Drawing.Point(374, 34);
      this.lblMonth1.Name = "lblMonth1";
      this.lblMonth1.Size = new System.Drawing.Size(50, 13);
      this.lblMonth1.TabIndex = 10;
      this.lblMonth1.Text = "month(s)";
      // 
      // lblEvery
      // 
      this.lblEvery.AutoSize = true;
      this.lblEvery.Location = new System.Drawing.Point(255, 34);
      this.lblEvery.Name = "lblEvery";
      this.lblEvery.Size = new System.Drawing.Size(48, 13);
      this.lblEvery.TabIndex = 8;
      this.lblEvery.Text = "of every";
      // 
      // lblMonth
      // 
      this.lblMonth.AutoSize = true;
      this.lblMonth.Location = new System.Drawing.Point(133, 8);
      this.lblMonth.Name = "lblMonth";
      this.lblMonth.Size = new System.Drawing.Size(48, 13);
      this.lblMonth.TabIndex = 2;
      this.lblMonth.Text = "of every";
      // 
      // txtMonthNumber
      // 
      this.txtMonthNumber.Location = new System.Drawing.Point(212, 3);
      this.txtMonthNumber.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.txtMonthNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtMonthNumber.Name = "txtMonthNumber";
      this.txtMonthNumber.Size = new System.Drawing.Size(39, 21);
      this.txtMonthNumber.TabIndex = 3;
      this.txtMonthNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // txtMonthNumber1
      // 
      this.txtMonthNumber1.Location = new System.Drawing.Point(326, 31);
      this.txtMonthNumber1.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.txtMonthNumber1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtMonthNumber1.Name = "txtMonthNumber1";
      this.txtMonthNumber1.Size = new System.Drawing.Size(39, 21);
      this.txtMonthNumber1.TabIndex = 9;
      this.txtMonthNumber1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // txtMonthDayNumber
      // 
      this.txtMonthDayNumber.Location = new System.Drawing.Point(84, 3);
      this.txtMonthDayNumber.Maximum = new decimal(new int[] {
            31,
            0,
            0,
            0});
      this.txtMonthDayNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtMonthDayNumber.Name = "txtMonthDayNumber";
      this.txtMonthDayNumber.Size = new System.Drawing.Size(39, 21);
      this.txtMonthDayNumber.TabIndex = 1;
      this.txtMonthDayNumber.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
      // 
      // grpWeekly
      // 
      this.grpWeekly.Controls.Add(this.chkWednesday);
      this.grpWeekly.Controls.Add(this.chkSaturday);
      this.grpWeekly.Controls.Add(this.chkFriday);
      this.grpWeekly.Controls.Add(this.chkThursday);
      this.grpWeekly.Controls.Add(this.chkTuesday);
      this.grpWeekly.Controls.Add(this.chkMonday);
      this.grpWeekly.Controls.Add(this.chkSunday);
      this.grpWeekly.Controls.Add(this.txtWeekNumber);
      this.grpWeekly.Controls.Add(this.lblWeek);
      this.grpWeekly.Controls.Add(this.lblRecurEvery);
      this.grpWeekly.Location = new System.Drawing.Point(95, 312);
      this.grpWeekly.Name = "grpWeekly";
      this.grpWeekly.Size = new System.Drawing.Size(449, 88);
      this.grpWeekly.TabIndex = 2;
      // 
      // chkWednesday
      // 
      this.chkWednesday.AutoSize = true;
      this.chkWednesday.Location = new System.Drawing.Point(338, 29);
      this.chkWednesday.Name = "chkWednesday";
      this.chkWednesday.Size = new System.Drawing.Size(83, 17);
      this.chkWednesday.TabIndex = 6;
      this.chkWednesday.Text = "Wednesday";
      this.chkWednesday.UseVisualStyleBackColor = true;
      // 
      // chkSaturday
      // 
      this.chkSaturday.AutoSize = true;
      this.chkSaturday.Location = new System.Drawing.Point(228, 52);
      this.chkSaturday.Name = "chkSaturday";
      this.chkSaturday.Size = new System.Drawing.Size(70, 17);
      this.chkSaturday.TabIndex = 9;
      this.chkSaturday.Text = "Saturday";
      this.chkSaturday.UseVisualStyleBackColor = true;
      // 
      // chkFriday
      // 
      this.chkFriday.AutoSize = true;
      this.chkFriday.Location = new System.Drawing.Point(117, 52);
      this.chkFriday.Name = "chkFriday";
      this.chkFriday.Size = new System.Drawing.Size(56, 17);
      this.chkFriday.TabIndex = 8;
      this.chkFriday.Text = "Friday";
      this.chkFriday.UseVisualStyleBackColor = true;
      // 
      // chkThursday
      // 
      this.chkThursday.AutoSize = true;
      this.chkThursday.Location = new System.Drawing.Point(6, 52);
      this.chkThursday.Name = "chkThursday";
      this.chkThursday.Size = new System.Drawing.Size(71, 17);
      this.chkThursday.TabIndex = 7;
      this.chkThursday.Text = "Thursday";
      this.chkThursday.UseVisualStyleBackColor = true;
      // 
      // chkTuesday
      // 
      this.chkTuesday.AutoSize = true;
      this.chkTuesday.Location = new System.Drawing.Point(228, 29);
      this.chkTuesday.Name = "chkTuesday";
      this.chkTuesday.Size = new System.Drawing.Size(67, 17);
      this.chkTuesday.TabIndex = 5;
      this.chkTuesday.Text = "Tuesday";
      this.chkTuesday.UseVisualStyleBackColor = true;
      // 
      // chkMonday
      // 
      this.chkMonday.AutoSize = true;
      this.chkMonday.Location = new System.Drawing.Point(117, 29);
      this.chkMonday.Name = "chkMonday";
      this.chkMonday.Size = new System.Drawing.Size(64, 17);
      this.chkMonday.TabIndex = 4;
      this.chkMonday.Text = "Monday";
      this.chkMonday.UseVisualStyleBackColor = true;
      // 
      // chkSunday
      // 
      this.chkSunday.AutoSize = true;
      this.chkSunday.Location = new System.Drawing.Point(6, 29);
      this.chkSunday.Name = "chkSunday";
      this.chkSunday.Size = new System.Drawing.Size(62, 17);
      this.chkSunday.TabIndex = 3;
      this.chkSunday.Text = "Sunday";
      this.chkSunday.UseVisualStyleBackColor = true;
      // 
      // txtWeekNumber
      // 
      this.txtWeekNumber.Location = new System.Drawing.Point(97, 3);
      this.txtWeekNumber.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
      this.txtWeekNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtWeekNumber.Name = "txtWeekNumber";
      this.txtWeekNumber.Size = new System.Drawing.Size(39, 21);
      this.txtWeekNumber.TabIndex = 1;
      this.txtWeekNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // lblWeek
      // 
      this.lblWeek.AutoSize = true;
      this.lblWeek.Location = new System.Drawing.Point(166, 6);
      this.lblWeek.Name = "lblWeek";
      this.lblWeek.Size = new System.Drawing.Size(64, 13);
      this.lblWeek.TabIndex = 2;
      this.lblWeek.Text = "week(s) on:";
      // 
      // lblRecurEvery
      // 
      this.lblRecurEvery.AutoSize = true;
      this.lblRecurEvery.Location = new System.Drawing.Point(3, 6);
      this.lblRecurEvery.Name = "lblRecurEvery";
      this.lblRecurEvery.Size = new System.Drawing.Size(66, 13);
      this.lblRecurEvery.TabIndex = 0;
      this.lblRecurEvery.Text = "Re&cur every";
      // 
      // grpType
      // 
      this.grpType.Controls.Add(this.groupBox1);
      this.grpType.Controls.Add(this.rbYearly);
      this.grpType.Controls.Add(this.grpDaily);
      this.grpType.Controls.Add(this.rbMonthly);
      this.grpType.Controls.Add(this.rbWeekly);
      this.grpType.Controls.Add(this.rbDaily);
      this.grpType.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpType.Location = new System.Drawing.Point(8, 56);
      this.grpType.Name = "grpType";
      this.grpType.Padding = new System.Windows.Forms.Padding(2);
      this.grpType.Size = new System.Drawing.Size(541, 115);
      this.grpType.TabIndex = 1;
      this.grpType.TabStop = false;
      this.grpType.Text = "Recurrence pattern";
      // 
      // groupBox1
      // 
      this.groupBox1.Location = new System.Drawing.Point(81, 16);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(2, 89);
      this.groupBox1.TabIndex = 6;
      this.groupBox1.TabStop = false;
      // 
      // rbYearly
      // 
      this.rbYearly.AutoSize = true;
      this.rbYearly.Location = new System.Drawing.Point(8, 88);
      this.rbYearly.Name = "rbYearly";
      this.rbYearly.Size = new System.Drawing.Size(55, 17);
      this.rbYearly.TabIndex = 3;
      this.rbYearly.Text = "&Yearly";
      this.rbYearly.UseVisualStyleBackColor = true;
      this.rbYearly.CheckedChanged += new System.EventHandler(this.rbYearly_CheckedChanged);
      // 
      // grpDaily
      // 
      this.grpDaily.Controls.Add(this.txtDayNumber);
      this.grpDaily.Controls.Add(this.panel1);
      this.grpDaily.Controls.Add(this.lblDay);
      this.grpDaily.Location = new System.Drawing.Point(87, 18);
      this.grpDaily.Name = "grpDaily";
      this.grpDaily.Size = new System.Drawing.Size(449, 88);
      this.grpDaily.TabIndex = 4;
      // 
      // txtDayNumber
      // 
      this.txtDayNumber.Location = new System.Drawing.Point(117, 5);
      this.txtDayNumber.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
      this.txtDayNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtDayNumber.Name = "txtDayNumber";
      this.txtDayNumber.Size = new System.Drawing.Size(46, 21);
      this.txtDayNumber.TabIndex = 1;
      this.txtDayNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.rbDayNumber);
      this.panel1.Controls.Add(this.rbWorkDay);
      this.panel1.Location = new System.Drawing.Point(2, 2);
      this.panel1.Margin = new System.Windows.Forms.Padding(2, 2, 0, 2);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(112, 80);
      this.panel1.TabIndex = 0;
      // 
      // rbDayNumber
      // 
      this.rbDayNumber.AutoSize = true;
      this.rbDayNumber.Checked = true;
      this.rbDayNumber.Location = new System.Drawing.Point(3, 3);
      this.rbDayNumber.Name = "rbDayNumber";
      this.rbDayNumber.Size = new System.Drawing.Size(53, 17);
      this.rbDayNumber.TabIndex = 0;
      this.rbDayNumber.TabStop = true;
      this.rbDayNumber.Text = "E&very";
      this.rbDayNumber.UseVisualStyleBackColor = true;
      // 
      // rbWorkDay
      // 
      this.rbWorkDay.AutoSize = true;
      this.rbWorkDay.Location = new System.Drawing.Point(3, 30);
      this.rbWorkDay.Name = "rbWorkDay";
      this.rbWorkDay.Size = new System.Drawing.Size(99, 17);
      this.rbWorkDay.TabIndex = 1;
      this.rbWorkDay.Text = "Every wee&kday";
      this.rbWorkDay.UseVisualStyleBackColor = true;
      // 
      // lblDay
      // 
      this.lblDay.AutoSize = true;
      this.lblDay.Location = new System.Drawing.Point(169, 7);
      this.lblDay.Name = "lblDay";
      this.lblDay.Size = new System.Drawing.Size(38, 13);
      this.lblDay.TabIndex = 2;
      this.lblDay.Text = "day(s)";
      // 
      // rbMonthly
      // 
      this.rbMonthly.AutoSize = true;
      this.rbMonthly.Location = new System.Drawing.Point(8, 65);
      this.rbMonthly.Name = "rbMonthly";
      this.rbMonthly.Size = new System.Drawing.Size(63, 17);
      this.rbMonthly.TabIndex = 2;
      this.rbMonthly.Text = "&Monthly";
      this.rbMonthly.UseVisualStyleBackColor = true;
      this.rbMonthly.CheckedChanged += new System.EventHandler(this.rbMonthly_CheckedChanged);
      // 
      // rbWeekly
      // 
      this.rbWeekly.AutoSize = true;
      this.rbWeekly.Location = new System.Drawing.Point(8, 42);
      this.rbWeekly.Name = "rbWeekly";
      this.rbWeekly.Size = new System.Drawing.Size(60, 17);
      this.rbWeekly.TabIndex = 1;
      this.rbWeekly.Text = "&Weekly";
      this.rbWeekly.UseVisualStyleBackColor = true;
      this.rbWeekly.CheckedChanged += new System.EventHandler(this.rbWeekly_CheckedChanged);
      // 
      // rbDaily
      // 
      this.rbDaily.AutoSize = true;
      this.rbDaily.Location = new System.Drawing.Point(8, 19);
      this.rbDaily.Name = "rbDaily";
      this.rbDaily.Size = new System.Drawing.Size(48, 17);
      this.rbDaily.TabIndex = 0;
      this.rbDaily.Text = "&Daily";
      this.rbDaily.UseVisualStyleBackColor = true;
      this.rbDaily.CheckedChanged += new System.EventHandler(this.rbDaily_CheckedChanged);
      // 
      // grpRange
      // 
      this.grpRange.Controls.Add(this.panel4);
      this.grpRange.Controls.Add(this.dpRecStart);
      this.grpRange.Controls.Add(this.dpRecEnd);
      this.grpRange.Controls.Add(this.lblOccurrences);
      this.grpRange.Controls.Add(this.txtEndAfter);
      this.grpRange.Controls.Add(this.lblStart1);
      this.grpRange.Dock = System.Windows.Forms.DockStyle.Top;
      this.grpRange.Location = new System.Drawing.Point(8, 171);
      this.grpRange.Name = "grpRange";
      this.grpRange.Padding = new System.Windows.Forms.Padding(2);
      this.grpRange.Size = new System.Drawing.Size(541, 98);
      this.grpRange.TabIndex = 5;
      this.grpRange.TabStop = false;
      this.grpRange.Text = "Range of recurrence";

      //
      // panel4
      // 
      this.panel4.Controls.Add(this.rbNoEndDate);
      this.panel4.Controls.Add(this.rbEndAfter);
      this.panel4.Controls.Add(this.rbEndBy);
      this.panel4.Location = new System.Drawing.Point(237, 10);
      this.panel4.Margin = new System.Windows.Forms.Padding(2);
      this.panel4.Name = "panel4";
      this.panel4.Size = new System.Drawing.Size(121, 86);
      this.panel4.TabIndex = 2;
      // 
      // rbNoEndDate
      // 
      this.rbNoEndDate.AutoSize = true;
      this.rbNoEndDate.Checked = true;
      this.rbNoEndDate.Location = new System.Drawing.Point(12, 11);
      this.rbNoEndDate.Name = "rbNoEndDate";
      this.rbNoEndDate.Size = new System.Drawing.Size(84, 17);
      this.rbNoEndDate.TabIndex = 0;
      this.rbNoEndDate.TabStop = true;
      this.rbNoEndDate.Text = "N&o end date";
      this.rbNoEndDate.UseVisualStyleBackColor = true;
      // 
      // rbEndAfter
      // 
      this.rbEndAfter.AutoSize = true;
      this.rbEndAfter.Location = new System.Drawing.Point(12, 34);
      this.rbEndAfter.Name = "rbEndAfter";
      this.rbEndAfter.Size = new System.Drawing.Size(74, 17);
      this.rbEndAfter.TabIndex = 1;
      this.rbEndAfter.Text = "End a&fter:";
      this.rbEndAfter.UseVisualStyleBackColor = true;
      // 
      // rbEndBy
      // 
      this.rbEndBy.AutoSize = true;
      this.rbEndBy.Location = new System.Drawing.Point(12, 60);
      this.rbEndBy.Name = "rbEndBy";
      this.rbEndBy.Size = new System.Drawing.Size(62, 17);
      this.rbEndBy.TabIndex = 2;
      this.rbEndBy.Text = "End &by:";
      this.rbEndBy.UseVisualStyleBackColor = true;
      // 
      // dpRecStart
      // 
      this.dpRecStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dpRecStart.Location = new System.Drawing.Point(78, 19);
      this.dpRecStart.Name = "dpRecStart";
      this.dpRecStart.Size = new System.Drawing.Size(150, 21);
      this.dpRecStart.TabIndex = 1;
      // 
      // dpRecEnd
      // 
      this.dpRecEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dpRecEnd.Location = new System.Drawing.Point(363, 66);
      this.dpRecEnd.Name = "dpRecEnd";
      this.dpRecEnd.Size = new System.Drawing.Size(148, 21);
      this.dpRecEnd.TabIndex = 4;
      this.dpRecEnd.ValueChanged += new System.EventHandler(this.dpRecEnd_ValueChanged);
      // 
      // lblOccurrences
      // 
      this.lblOccurrences.AutoSize = true;
      this.lblOccurrences.Location = new System.Drawing.Point(427, 46);
      this.lblOccurrences.Name = "lblOccurrences";
      this.lblOccurrences.Size = new System.Drawing.Size(65, 13);
      this.lblOccurrences.TabIndex = 5;
      this.lblOccurrences.Text = "occurrences";
      // 
      // txtEndAfter
      // 
      this.txtEndAfter.Location = new System.Drawing.Point(363, 42);
      this.txtEndAfter.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
      this.txtEndAfter.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.txtEndAfter.Name = "txtEndAfter";
      this.txtEndAfter.Size = new System.Drawing.Size(48, 21);
      this.txtEndAfter.TabIndex = 3;
      this.txtEndAfter.TextChanged += new System.EventHandler(this.txtEndAfter_TextChanged);
      this.txtEndAfter.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      // 
      // lblStart1
      // 
      this.lblStart1.AutoSize = true;
      this.lblStart1.Location = new System.Drawing.Point(4, 22);
      this.lblStart1.Name = "lblStart1";
      this.lblStart1.Size = new System.Drawing.Size(35, 13);
      this.lblStart1.TabIndex = 0;
      this.lblStart1.Text = "&Start:";
      // 
      // btnOk
      // 
      this.btnOk.Location = new System.Drawing.Point(70, 280);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(80, 25);
      this.btnOk.TabIndex = 6;
      this.btnOk.Text = "OK";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(165, 280);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(80, 25);
      this.btnCancel.TabIndex = 7;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnRemove
      // 
      this.btnRemove.Location = new System.Drawing.Point(264, 280);
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.Size = new System.Drawing.Size(136, 25);
      this.btnRemove.TabIndex = 8;
      this.btnRemove.Text = "&Remove Recurrence";
      this.btnRemove.UseVisualStyleBackColor = true;
      this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
      // 
      // RecurrenceForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(557, 594);
      this.Controls.Add(this.grpWeekly);
      this.Controls.Add(this.grpMonthly);
      this.Controls.Add(this.btnRemove);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.grpRange);
      this.Controls.Add(this.grpType);
      this.Controls.Add(this.grpTime);
      this.Controls.Add(this.grpYearly);
      this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "RecurrenceForm";
      this.Padding = new System.Windows.Forms.Padding(8);
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Appointment Recurrence";
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cnt_KeyPress);
      this.grpTime.ResumeLayout(false);
      this.grpTime.PerformLayout();
      this.grpYearly.ResumeLayout(false);
      this.grpYearly.PerformLayout();
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtDayNumber1)).EndInit();
      this.grpMonthly.ResumeLayout(false);
      this.grpMonthly.PerformLayout();
      this.panel2.ResumeLayout(false);
      this.panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtMonthNumber)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtMonthNumber1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtMonthDayNumber)).EndInit();
      this.grpWeekly.ResumeLayout(false);
      this.grpWeekly.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtWeekNumber)).EndInit();
      this.grpType.ResumeLayout(false);
      this.grpType.PerformLayout();
      this.grpDaily.ResumeLayout(false);
      this.grpDaily.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtDayNumber)).EndInit();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      this.grpRange.ResumeLayout(false);
      this.grpRange.PerformLayout();
      this.panel4.ResumeLayout(false);
      this.panel4.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.txtEndAfter)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
