/*
 * Runs a dialog that edits one appointment of a schedule. The constructors prepare a working
 * Appointment and open an edit on it. For a new appointment that is the object itself; for an
 * existing one it is a copy. OnLoad calls Initialize to push the appointment's values and the
 * schedule's settings into the controls. The date and time handlers then keep start, end and
 * _duration consistent, guarded by _changing. SetAppointment reads the controls back into the
 * working appointment, and btnSave_Click copies it onto the original, asks the schedule for
 * approval, ends the edit and adds new appointments to the owner collection.
 */
namespace C1.Win.MisaVia.Forms
{
  #region using ...

  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using C1.MisaVia;
  using C1.Win.Localization;
  using C1.Win.MisaVia.Localization;
  using C1.Util.Win;
  using Label = System.Windows.Forms.Label;
  #endregion using ...

  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  [EndUserLocalizeOptions]
  public class AppointmentForm : Form
  {
    #region Field definitions

    [EndUserLocalizeOptions(true)]
    private MisaVia _schedule;
    /// <summary>
    /// The object the controls edit. For an existing appointment it is a copy, so edits reach the
    /// original only when btnSave_Click copies them across.
    /// </summary>
    private Appointment _appointment;
    /// <summary>
    /// The appointment passed in, or the series master after btnRecurrence_Click switches to it. It
    /// stays null for new appointments and is reset to null after a successful save;
    /// btnDelete_Click deletes this object.
    /// </summary>
    internal Appointment _initialAppointment;
    /// <summary>
    /// The schedule's appointment collection. It supplies the label, status, category, resource and
    /// contact choices and receives new appointments on save.
    /// </summary>
    private AppointmentCollection _ownerCollection;
    [EndUserLocalizeOptions(true)]
    private string _soundFile;
    /// <summary>
    /// Stays true until Initialize finishes, so chkAllDay_CheckedChanged only updates visibility
    /// and the title while the stored AllDayEvent value is being loaded.
    /// </summary>
    private bool _initializing = true;
    private bool _isNew;
    /// <summary>
    /// Set when a constructor is asked to edit recurrence; AppointmentForm_Shown then opens the
    /// recurrence dialog straight away.
    /// </summary>
    private bool _showRecurrence;
    /// <summary>
    /// Set when RecurrenceForm returns OK, so btnSave_Click marks the original appointment as
    /// changed even if CopyFrom alone would not.
    /// </summary>
    private bool _patternChanged;
    /// <summary>
    /// Working list edited by ResourceListForm in multi-select mode; SetAppointment assigns it to
    /// the appointment only when its contents differ.
    /// </summary>
    private ResourceList _resourceList;
    private ContactList _contactList;
    private CategoryList _categoryList;
    /// <summary>
    /// End minus start as shown in the controls. Moving the start date or time shifts the end by
    /// this amount.
    /// </summary>
    private TimeSpan _duration;
    /// <summary>
    /// Re-entrancy guard. Handlers that assign picker values set it first, so the ValueChanged and
    /// SelectedIndexChanged events those assignments raise do nothing.
    /// </summary>
    private bool _changing;
    /// <summary>
    /// Stays true while btnSaveAs_Click is exporting, so a second click during the export returns
    /// at once.
    /// </summary>
    private bool _saving;
    private System.ComponentModel.IContainer components;
    private TimeSpanPicker cmbReminder;
    [EndUserLocalizeOptions(true)]
    private ToolStrip toolStrip1;
    private ToolStripButton btnSave;
    private ToolStripButton btnPrint;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripButton btnRecurrence;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripButton btnHighImportance;
    private ToolStripButton btnLowImportance;
    private ToolStripSeparator toolStripSeparator4;
    private ToolStripButton btnDelete;
    private ComboBox cmbLabel;
    private ComboBox cmbLocation;
    private TextBox txtSubject;
    private Label lblLabel;
    private Label lblLocation;
    private Label lblSubject;
    private Panel pnTime;
    private TimePicker tpEnd;
    private TimePicker tpStart;
    private DateTimePicker dpEnd;
    private DateTimePicker dpStart;
    private CheckBox chkAllDay;
    private Label lblEnd;
    private Label lblStart;
    private Panel pnProps;
    private TextBox txtContacts;
    private CheckBox chkPrivate;
    private Button btnContacts;
    private Button btnCategories;
    private TextBox txtCategories;
    private RichTextBox txtBody;
    private ComboBox cmbStatus;
    private Label lblAvailability;
    private Button btnSound;
    private CheckBox chkReminder;
    private TextBox txtResources;
    private Button btnResources;
    [EndUserLocalizeOptions(true)]
    private Label lblRecurrenceMaster;
    private Panel pnRecurrence;
    private Label label1;
    private ToolStripButton btnSaveAs;
    private Panel pnSubject;
    private GroupBox groupBox2;
    private GroupBox groupBox1;
    private ToolStripButton btnPreview;
    private Panel pnContacts;
    private Panel pnCategories;
    private Panel pnResources;
    private FlowLayoutPanel flowLayoutPanel1;
    private Panel pnContact;
    private Label lblContact;
    private ComboBox cmbContact;
    private Panel pnCategory;
    private ComboBox cmbCategory;
    private Label lblCategory;
    private Panel pnResource;
    private ComboBox cmbResource;
    private Label lblResource;
    private Panel pnPropsTop;
    private Panel pnPropsBody;
    private Panel pnPrivate;
    #endregion Field definitions

    #region Constructor.

    /// <summary>
    /// Initializes a new instance of the AppointmentForm class.
    /// </summary>
    public AppointmentForm(MisaVia schedule)
    {
      // A fresh appointment is new by definition; btnDelete_Click just closes the form for it, and
      // btnRecurrence_Click seeds a pattern from the current dates.
      _isNew = true;

      _schedule = schedule;
      RightToLeft = _schedule.RightToLeft;
      _ownerCollection = _schedule.DataStorage.AppointmentStorage.Appointments;
      // The new appointment takes the schedule's reminder defaults. BeginEdit is opened before it
      // is attached to the collection, so btnSave_Click can later EndEdit or CancelEdit it.
      _appointment = new Appointment();
      _appointment.ReminderTimeBeforeStart = _schedule.Settings.ReminderTimeBeforeStart;
      _appointment.BeginEdit();
      _appointment.ParentCollection = _ownerCollection;
      _appointment.ReminderSet = _schedule.Settings.SetReminder;

      InitializeComponent();
      C1.Win.Localization.StringsManager.LocalizeControl(
        typeof(C1.Win.MisaVia.Localization.Strings), this, GetType(), _schedule.CalendarInfo.CultureInfo);
    }

    /// <summary>
    /// Initializes a new instance of the AppointmentForm class.
    /// </summary>
    public AppointmentForm(MisaVia schedule, DateTime start, DateTime end, bool allDay, bool recurring)
    {
      _isNew = true;

      _schedule = schedule;
      RightToLeft = _schedule.RightToLeft;
      _ownerCollection = _schedule.DataStorage.AppointmentStorage.Appointments;
      _appointment = new Appointment();
      _appointment.ReminderTimeBeforeStart = _schedule.Settings.ReminderTimeBeforeStart;
      _appointment.BeginEdit();
      _appointment.Start = start;
      _appointment.End = end;
      _appointment.AllDayEvent = allDay;
      _appointment.ParentCollection = _ownerCollection;
      _appointment.ReminderSet = _schedule.Settings.SetReminder;

      if (recurring)
      {
        _appointment.GetRecurrencePattern(); // Make sure that pattern is initialized
        // The recurring flag only prepares the pattern here; the dialog itself opens from
        // AppointmentForm_Shown once the form is visible.
        _showRecurrence = true;
      }

      InitializeComponent();
      C1.Win.Localization.StringsManager.LocalizeControl(
        typeof(C1.Win.MisaVia.Localization.Strings), this, GetType(), _schedule.CalendarInfo.CultureInfo);
    }

    /// <summary>
    /// Initializes a new instance of the AppointmentForm class.
    /// </summary>
    public AppointmentForm(MisaVia schedule, Appointment appointment) : this(schedule, appointment, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the AppointmentForm class.
    /// </summary>
    public AppointmentForm(MisaVia schedule, Appointment appointment, bool editRecurrence)
      : this(schedule, appointment, editRecurrence, appointment.ParentCollection == null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the AppointmentForm class.
    /// </summary>
    public AppointmentForm(MisaVia schedule, Appointment appointment, bool editRecurrence, bool isNew)
    {
      _schedule = schedule;
      RightToLeft = _schedule.RightToLeft;
      _ownerCollection = _schedule.DataStorage.AppointmentStorage.Appointments;
      // When the caller did not say, the chained constructor treats an appointment without a
      // ParentCollection as new.
      _isNew = isNew;

      if (isNew)
      {
        // A new appointment is edited directly and attached to the owner collection, but it is
        // added to that collection only in btnSave_Click.
        _appointment = appointment;
        _appointment.ParentCollection = _ownerCollection;
      }
      else
      {
        // An existing appointment is kept aside and a copy is edited, so closing without saving
        // leaves the original untouched.
        _initialAppointment = appointment;
        _appointment = appointment.Copy();
      }

      // Both paths open an edit on the working object. btnSave_Click ends it, and
      // btnRecurrence_Click cancels it when it switches to the series master.
      _appointment.BeginEdit();

      if (editRecurrence)
      {
        _appointment.GetRecurrencePattern(); // Make sure that pattern is initialized
        _showRecurrence = true;
      }

      InitializeComponent();
      C1.Win.Localization.StringsManager.LocalizeControl(
        typeof(C1.Win.MisaVia.Localization.Strings), this, GetType(), _schedule.CalendarInfo.CultureInfo);
    }
    /// <summary>
    /// Initializes a new instance localized with the default culture.
    /// Need for tests.
    /// </summary>
    internal AppointmentForm() 
    {
      // This constructor leaves _schedule and _appointment unset and builds only the controls with
      // default-culture strings.
      InitializeComponent();
      C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.MisaVia.Localization.Strings), this, GetType());
    }

    #endregion Constructor.

    /// <summary>
    /// Raises the Load event, only when Visible property is changed from False to True.
    /// </summary>
    /// <param name="e">Contains data about the event.</param>
    protected override void OnLoad(EventArgs e)
    {
      // KeyPreview lets the form's KeyPress handler, cnt_KeyPress, see Enter and Escape before the
      // focused control does.
      KeyPreview = true;

      // The controls are filled before base.OnLoad raises Load, so Load subscribers see the
      // appointment's values.
      Initialize();

      // The flow panel is sized to end 10 pixels below pnPrivate. The Layout handler is attached
      // only after Initialize has decided which panels are visible.
      flowLayoutPanel1.Height = pnPrivate.Location.Y + pnPrivate.Height + 10;
      flowLayoutPanel1.Layout += new LayoutEventHandler(flowLayoutPanel1_Layout);
      base.OnLoad(e);
    }

    /// <summary>
    /// Lays the flow panel out as two columns. The six list and combo panels each take half the
    /// width minus 10; with a 400 pixel panel that is 190. pnPrivate is counted with the other
    /// visible panels. If the count is odd, pnPrivate sits alone on the last row and spans the full
    /// width; if even, it pairs with the preceding panel at half width. For example, three list
    /// panels plus pnPrivate is 4, so it gets 190.
    /// </summary>
    private void flowLayoutPanel1_Layout(object sender, LayoutEventArgs e)
    {
      int hwidth = flowLayoutPanel1.Width / 2 - 10;
      Panel oddPanel = pnCategories;
      Panel oddPanel0 = pnCategory;
      Panel oddPanel1 = pnContact;
      Panel oddPanel2 = pnContacts;

      oddPanel.Width = oddPanel0.Width = oddPanel1.Width = oddPanel2.Width = pnResource.Width = pnResources.Width = hwidth;

      int acc = 0;
      // Every child of flowLayoutPanel1 is a Panel, so the cast in the foreach holds.
      foreach(Panel panel in flowLayoutPanel1.Controls)
      {
        if (panel.Visible)
          acc ++;
      }

      if (acc % 2 != 0)
      {
        pnPrivate.Width = flowLayoutPanel1.Width - 10;
      }
      else
      {
        pnPrivate.Width = hwidth;
      }
    }
    #region Private Methods

    /// <summary>
    /// Copies the schedule's settings and the working appointment into the controls.
    /// btnRecurrence_Click also calls it after switching to the series master, which is why
    /// _initializing is set again here.
    /// </summary>
    private void Initialize()
    {
      _initializing = true;

      // Large-button mode uses 32 pixel toolbar images and makes the strip and the form 16 pixels
      // taller.
      if (_schedule.LargeButtons)
      {
        toolStrip1.SuspendLayout();
        toolStrip1.ImageScalingSize = new Size(32, 32);
        toolStrip1.Size = new Size(toolStrip1.Size.Width, toolStrip1.Size.Height + 16);
        toolStrip1.ResumeLayout();
        toolStrip1.PerformLayout();
        Size = new Size(Size.Width, Size.Height + 16);
        ResumeLayout();
      }
      if (!_schedule.PrintInfo.IsPreviewEnabled)
      {
        btnPreview.Visible = false;
      }
      if (!_schedule.PrintInfo.IsPrintingEnabled)
      {
        btnPrint.Visible = false;
      }

      // Removing the handler before adding it keeps a single subscription when Initialize runs
      // more than once.
      _schedule.ReminderRemove -= new EventHandler<ReminderEventArgs>(_schedule_ReminderRemove);
      _schedule.ReminderRemove += new EventHandler<ReminderEventArgs>(_schedule_ReminderRemove);

      chkPrivate.Checked = _appointment.Private;

      // Both date pickers use the schedule's date format translated for its culture.
      dpStart.CustomFormat = dpEnd.CustomFormat = 
        Utils.ParseDateFormatIntoDatePattern(_schedule.CalendarInfo.DateFormatString, _schedule.CalendarInfo.CultureInfo);
      tpStart.Culture = tpEnd.Culture = _schedule.CalendarInfo.CultureInfo;
      tpStart.FormatString = tpEnd.FormatString = 
        Utils.ParseTimeFormatIntoTimePattern(_schedule.CalendarInfo.TimeFormatString, _schedule.CalendarInfo.CultureInfo);
      // The time pickers use the schedule's time scale as their step and are initialized only
      // after culture, format and step are assigned.
      tpStart.Step = tpEnd.Step = _schedule.CalendarInfo.TimeScale;
      tpStart.Initialize();
      tpEnd.Initialize();
      cmbReminder.Culture = _schedule.CalendarInfo.CultureInfo;
      cmbReminder.Initialize();
      chkReminder.Checked = _appointment.ReminderSet;
      _soundFile = _appointment.ReminderSoundFile;

      // Normal importance leaves both toggle buttons unchecked, which SetAppointment reads back as
      // Normal.
      switch (_appointment.Importance)
      {
        case ImportanceEnum.Low:
          btnLowImportance.Checked = true;
          break;
        case ImportanceEnum.High:
          btnHighImportance.Checked = true;
          break;
      }

      // The label and status combos are owner-drawn by cmb_DrawItem, which puts a colour swatch
      // before each item's text.
      cmbLabel.DataSource = _ownerCollection.Labels;
      cmbLabel.DisplayMember = "Text";
      cmbLabel.DrawItem += new DrawItemEventHandler(cmb_DrawItem);
      cmbLabel.DrawMode = DrawMode.OwnerDrawFixed;

      cmbStatus.DataSource = _ownerCollection.Statuses;
      cmbStatus.DisplayMember = "Text";
      cmbStatus.DrawItem += new DrawItemEventHandler(cmb_DrawItem);
      cmbStatus.DrawMode = DrawMode.OwnerDrawFixed;

      // The appointment's location is added to the schedule's location list so FindStringExact can
      // select it further down.
      _schedule.AddLocation(_appointment.Location);
      cmbLocation.DataSource = _schedule.Locations;

      cmbReminder.Enabled = btnSound.Enabled = chkReminder.Checked = _appointment.ReminderSet;
      cmbReminder.SelectedInterval = _appointment.ReminderTimeBeforeStart;
      UpdateRecurrenceControls();

      // Appointment here is this form's property, so this is the working appointment's duration.
      // SetUpEndDateTimeControls recomputes it from the controls.
      _duration = Appointment.Duration;
      // The pickers allow the schedule's date range, widened to include the appointment. For
      // example, if the range starts on 1 January and the appointment starts on 20 December,
      // MinDate becomes 20 December.
      DateTime firstDate = _schedule.CalendarInfo.FirstDate;
      DateTime lastDate = _schedule.CalendarInfo.LastTime;

      if (_appointment.Start < firstDate)
      {
        firstDate = _appointment.Start.Date;
      }

      dpStart.MinDate = dpEnd.MinDate = firstDate;
      dpEnd.MaxDate = dpStart.MaxDate = lastDate;
      if (_appointment.Start > lastDate)
      {
        dpStart.MaxDate = _appointment.Start;
      }
      if (_appointment.End > lastDate)
      {
        dpEnd.MaxDate = _appointment.End;
      }

      // Checking chkAllDay here raises its handler while _initializing is still true, so only
      // visibility and the title change.
      chkAllDay.Checked = _appointment.AllDayEvent;
      // The last argument, true, places the hidden time pickers at the working-day start, so
      // unchecking all-day later shows sensible times.
      SetUpEndDateTimeControls(_appointment.Start, _appointment.End, chkAllDay.Checked, true);

      // The date and time handlers are attached only after the initial values are set, so loading
      // does not trigger recalculation. TextChanged is routed too, so typed times are handled as
      // well as list picks.
      dpStart.ValueChanged += new EventHandler(dpStart_ValueChanged);
      tpStart.SelectedIndexChanged += new EventHandler(tpStart_SelectedIndexChanged);
      tpStart.TextChanged += new EventHandler(tpStart_SelectedIndexChanged);
      dpEnd.ValueChanged += new EventHandler(dpEnd_ValueChanged);
      tpEnd.SelectedIndexChanged += new EventHandler(tpEnd_SelectedIndexChanged);
      tpEnd.TextChanged += new EventHandler(tpEnd_SelectedIndexChanged);

      if (_appointment.Label != null)
      {
        cmbLabel.SelectedItem = _appointment.Label;
      }

      if (_appointment.BusyStatus != null)
      {
        // A status that is not in the combo and is not custom is replaced by the collection's
        // standard status of the same type. Custom statuses, and statuses already in the combo,
        // are selected as they are.
        if (!cmbStatus.Items.Contains(_appointment.BusyStatus)
          && _appointment.BusyStatus.StatusType != StatusTypeEnum.Custom)
        {
          cmbStatus.SelectedItem = _ownerCollection.Statuses[_appointment.BusyStatus.StatusType];
        }
        else
        {
          cmbStatus.SelectedItem = _appointment.BusyStatus;
        }
      }

      // FindStringExact returns -1 when the location has no exact match, which leaves the combo
      // with no selection.
      cmbLocation.SelectedIndex = cmbLocation.FindStringExact(_appointment.Location);
      txtSubject.Text = _appointment.Subject;
      MakeTitle();

      // The localized "None" string becomes entry 0 of each single-select combo; SetAppointment
      // treats index 0 as no selection.
      string none = C1.Win.MisaVia.Localization.Strings.Labels.Item("None", _schedule.CalendarInfo.CultureInfo);
      MisaViaSettings setting = _schedule.Settings;
      _categoryList = new CategoryList(_appointment.Categories.Owner);

      // The multi-select panel is used when editing is allowed, or when multi-selection is allowed
      // and categories exist. Otherwise a single-choice combo is shown, hidden entirely when the
      // collection has no categories. The combo can show only the first category the appointment
      // has.
      if (setting.AllowCategoriesEditing || (setting.AllowCategoriesMultiSelection && _ownerCollection.Categories.Count > 0))
      {
        if (_appointment.Categories != null && _appointment.Categories.Count > 0)
        {
          foreach (Category item in _appointment.Categories)
          {
            _categoryList.Add(item);
          }
          txtCategories.Text = _categoryList.ToString();
        }
        pnCategory.Visible = false;
      }
      else
      {
        pnCategories.Visible = false;
        if (_ownerCollection.Categories.Count == 0)
        {
          pnCategory.Visible = false;
        }
        else
        {
          var list = new System.Collections.Generic.List<object>();
          list.Insert(0, none);
          foreach (object c in _ownerCollection.Categories)
          {
            list.Add(c);
          }
          cmbCategory.DataSource = list;
          cmbCategory.DisplayMember = "Text";
          if (_appointment.Categories != null && _appointment.Categories.Count > 0)
          {
            cmbCategory.SelectedItem = _appointment.Categories[0];
          }
          else
            cmbCategory.SelectedIndex = 0;
        }
      }

      // Resources follow the same choice between a multi-select list panel and a single-choice
      // combo as categories.
      _resourceList = new ResourceList(_appointment.Resources.Owner);
      if (setting.AllowResourcesEditing || (setting.AllowResourcesMultiSelection && _ownerCollection.Resources.Count > 0))
      {
        if (_appointment.Resources != null && _appointment.Resources.Count > 0)
        {
          foreach (Resource f in _appointment.Resources)
          {
            _resourceList.Add(f);
          }
          txtResources.Text = _resourceList.ToString();
        }
        pnResource.Visible = false;
      }
      else
      {
        pnResources.Visible = false;
        if (_ownerCollection.Resources.Count == 0)
        {
          pnResource.Visible = false;
        }
        else
        {
          var list = new System.Collections.Generic.List<object>();
          list.Insert(0, none);
          foreach (object r in _ownerCollection.Resources)
          {
            list.Add(r);
          }
          cmbResource.DataSource = list;
          cmbResource.DisplayMember = "Text";

          if (_appointment.Resources != null && _appointment.Resources.Count > 0)
          {
            cmbResource.SelectedItem = _appointment.Resources[0];
          }
          else
            cmbResource.SelectedIndex = 0;
        }
      }

      // Contacts are read from the appointment's Links and follow the same panel choice as
      // categories and resources.
      _contactList = new ContactList(_appointment.Links.Owner);
      if (setting.AllowContactsEditing || (setting.AllowContactsMultiSelection && _ownerCollection.Contacts.Count > 0))
      {
        if (_appointment.Links != null && _appointment.Links.Count > 0)
        {
          foreach (Contact item in _appointment.Links)
          {
            _contactList.Add(item);
          }
          txtContacts.Text += _contactList.ToString();
        }
        pnContact.Visible = false;
      }
      else
      {
        pnContacts.Visible = false;
        if (_ownerCollection.Contacts.Count == 0)
        {
          pnContact.Visible = false;
        }
        else
        {
          var list = new System.Collections.Generic.List<object>();
          list.Insert(0, none);
          foreach (object c in _ownerCollection.Contacts)
          {
            list.Add(c);
          }
          cmbContact.DataSource = list;
          cmbContact.DisplayMember = "Text";
          if (_appointment.Links != null && _appointment.Links.Count > 0)
          {
            cmbContact.SelectedItem = _appointment.Links[0];
          }
          else
            cmbContact.SelectedIndex = 0;
        }
      }

      txtBody.Text = _appointment.Body;

      _initializing = false;
    }

    /// <summary>
    /// When the schedule removes a reminder belonging to either the original or the working copy,
    /// the reminder box is unchecked to match.
    /// </summary>
    private void _schedule_ReminderRemove(object sender, ReminderEventArgs e)
    {
      if ((e.Reminder != null)
        && ((e.Reminder.ParentAppointment == _initialAppointment)
        || (e.Reminder.ParentAppointment == _appointment)))
      {
        chkReminder.Checked = false;
      }
    }

    /// <summary>
    /// Writes start and end into the four pickers, clamped to the pickers' MaxDate, then recomputes
    /// _duration. The end date picker cannot go before the start day. An all-day end is exclusive,
    /// so the end picker shows the day before it. For example, 3 March 00:00 to 5 March 00:00 shows
    /// 4 March. A zero-length all-day range shows the start day instead. With initialize true, the
    /// hidden time pickers get the working-day start, and the end gets that time plus 30 minutes.
    /// </summary>
    private void SetUpEndDateTimeControls(DateTime start, DateTime end, bool allDay, bool initialize)
    {
      _changing = true;

      if (start > dpStart.MaxDate)
      {
        start = dpStart.MaxDate;
      }
      if (end > dpEnd.MaxDate)
      {
        end = dpEnd.MaxDate;
      }

      DateTime d;
      dpStart.Value = tpStart.MinValue = dpEnd.MinDate = d = start.Date;
      if (allDay)
      {
        if (end.AddDays(-1) < dpEnd.MinDate)
        {
          dpEnd.Value = dpEnd.MinDate;
        }
        else
        {
          dpEnd.Value = end.AddDays(-1);
        }
        if (initialize)
        {
          TimeSpan workStart = _schedule.CalendarInfo.StartDayTime;
          tpEnd.MinValue = tpStart.SelectedTime = d = start.Add(workStart);
          tpEnd.SelectedTime = dpEnd.Value.Add(workStart).AddMinutes(30);
        }
        else
        {
          // When not initializing, the hidden time pickers keep their time of day and are moved
          // onto the new dates.
          d = dpStart.Value.Date;
          tpEnd.MinValue = tpStart.SelectedTime = d = d.Add(tpStart.SelectedTime.TimeOfDay);
          d = dpEnd.Value.Date;
          tpEnd.SelectedTime = d.Add(tpEnd.SelectedTime.TimeOfDay);
        }
      }
      else
      {
        dpEnd.Value = end;
        tpStart.SelectedTime = start;
        // The end time may not go below the start time on the same day. For example, 3 March 09:00
        // to 4 March 17:00 gives a minimum of 4 March 00:00, while 09:00 to 17:00 on one day gives
        // a minimum of 09:00.
        tpEnd.MinValue = start < end.Date ? end.Date : start;
        tpEnd.SelectedTime = end;
      }

      _duration = End - Start;
      _changing = false;
    }

    /// <summary>
    /// Validates the times, then copies every control into the working appointment. It returns
    /// false without changes when CheckTimes fails. Label and list changes call MarkChanged.
    /// </summary>
    private bool SetAppointment()
    {
      if (!CheckTimes())
      {
        return false;
      }

      _appointment.Private = chkPrivate.Checked;
      _appointment.Subject = txtSubject.Text;
      _appointment.Body = txtBody.Text;
      _appointment.BusyStatus = (Status)cmbStatus.SelectedItem;
      if (cmbLabel.SelectedIndex >= 0 && !((C1.MisaVia.Label)cmbLabel.SelectedItem).Equals(_appointment.Label))
      {
        _appointment.Label = (C1.MisaVia.Label)cmbLabel.SelectedItem;
        _appointment.MarkChanged();
      }
      // In single-choice mode the list is rewritten unless it already holds exactly the selected
      // item. For example, [A, B] with A selected becomes [A], and choosing None leaves it empty.
      if (pnCategory.Visible)
      {
        if (_appointment.Categories.Count != 1 || _appointment.Categories[0] != cmbCategory.SelectedItem)
        {
          _appointment.Categories.Clear();

          if (cmbCategory.SelectedIndex > 0)
          {
            _appointment.Categories.Add((Category)cmbCategory.SelectedItem);
          }
          _appointment.MarkChanged();
        }
      }
      else if (!BaseList<Category>.IsEquals(_categoryList, _appointment.Categories))
      {
        _appointment.Categories = _categoryList;
        _appointment.MarkChanged();
      }

      if (pnContact.Visible)
      {
        if (_appointment.Links.Count != 1 || _appointment.Links[0] != cmbContact.SelectedItem)
        {
          _appointment.Links.Clear();
          if (cmbContact.SelectedIndex > 0)
          {
            _appointment.Links.Add((Contact)cmbContact.SelectedItem);
          }
          _appointment.MarkChanged();
        }
      }
      else if (!BaseList<Contact>.IsEquals(_contactList, _appointment.Links))
      {
        _appointment.Links = _contactList;
        _appointment.MarkChanged();
      }

      if (pnResource.Visible)
      {
        if (_appointment.Resources.Count != 1 || _appointment.Resources[0] != cmbResource.SelectedItem)
        {
          _appointment.Resources.Clear();
          if (cmbResource.SelectedIndex > 0)
          {
            _appointment.Resources.Add((Resource)cmbResource.SelectedItem);
          }
          _appointment.MarkChanged();
        }
      }
      else if (!BaseList<Resource>.IsEquals(_resourceList, _appointment.Resources))
      {
        _appointment.Resources = _resourceList;
        _appointment.MarkChanged();
      }

      // chkAllDay.Visible is false while UpdateRecurrenceControls hides pnTime, because a control
      // reports its parent's visibility. Recurring appointments therefore take their times from
      // the pattern.
      if (chkAllDay.Visible)
      {
        DateTime end;

        if (chkAllDay.Checked)
        {
          _appointment.Start = dpStart.Value.Date;
          // The all-day end is stored as the midnight after the last day shown.
          end = dpEnd.Value.Date.AddDays(1);
        }
        else
        {
          _appointment.Start = dpStart.Value.Date.Add(tpStart.SelectedTime.TimeOfDay);
          end = dpEnd.Value.Date.Add(tpEnd.SelectedTime.TimeOfDay);
        }
        // An end before the start collapses to the start, so the stored range is never negative.
        _appointment.End = _appointment.Start > end ? _appointment.Start : end;
        _appointment.AllDayEvent = chkAllDay.Checked;
      }
      else
      {
        RecurrencePattern pt = _appointment.GetRecurrencePattern();
        _appointment.Start = pt.StartTime;
        DateTime end = pt.EndTime;
        _appointment.End = _appointment.Start > end ? _appointment.Start : end;
        // For a recurring appointment, AllDayEvent comes from whether the pattern's times cover
        // whole days, not from the hidden checkbox.
        _appointment.AllDayEvent = _appointment.IsFullDayRange();
      }

      if (btnLowImportance.Checked)
      {
        _appointment.Importance = ImportanceEnum.Low;
      }
      else if (btnHighImportance.Checked)
      {
        _appointment.Importance = ImportanceEnum.High;
      }
      else
      {
        _appointment.Importance = ImportanceEnum.Normal;
      }

      _appointment.Location = cmbLocation.Text;

      if (chkReminder.Checked)
      {
        _appointment.ReminderPlaySound = true;
        if (cmbReminder.SelectedInterval !=_appointment.ReminderTimeBeforeStart)
        {
          _appointment.ReminderTimeBeforeStart = cmbReminder.SelectedInterval;
        }
        // A changed sound file overrides the default when a path was chosen; an empty path turns
        // the sound off instead.
        if (!_appointment.ReminderSoundFile.Equals(_soundFile))
        {
          if (_soundFile.Length > 0)
          {
            _appointment.ReminderOverrideDefault = true;
            _appointment.ReminderSoundFile = _soundFile;
          }
          else
          {
            _appointment.ReminderPlaySound = false;
          }
        }
        _appointment.ReminderSet = true;
      }
      else
      {
        _appointment.ReminderSet = false;
      }

      return true;
    }
    #endregion Private Methods

    #region Public Properties
    /// <summary>
    /// Gets Appointment initialized with form field values.
    /// </summary>
    public Appointment Appointment
    {
      // Before a save this is the working copy; after a successful save btnSave_Click points it at
      // the original.
      get { return _appointment; }
    }

    internal MisaVia Schedule
    {
      get { return _schedule; }
    }

    #endregion Public Properties

    #region ... Helpers

    /// <summary>
    /// All-day starts are midnight of the start date; otherwise the start is the date picker plus
    /// the time picker's time of day.
    /// </summary>
    private DateTime Start
    {
      get
      {
        return chkAllDay.Checked ?
          dpStart.Value.Date : dpStart.Value.Date.Add(tpStart.SelectedTime.TimeOfDay);
      }
    }

    /// <summary>
    /// An all-day end is exclusive. For example, an end picker on 4 March gives 5 March 00:00.
    /// </summary>
    private DateTime End
    {
      get
      {
        return chkAllDay.Checked ?
          dpEnd.Value.Date.AddDays(1) : dpEnd.Value.Date.Add(tpEnd.SelectedTime.TimeOfDay);
      }
    }
    #endregion ... Helpers


    /// <summary>
    /// Draws Label or Status items in Label and Status combos
    /// </summary>
    private void cmb_DrawItem(object sender, DrawItemEventArgs e)
    {
      // Draws a square swatch the item height minus 4 pixels, inset 2 pixels, and fills it with
      // the item's brush one pixel inside the border. The text starts one item-height to the
      // right. A 16 pixel row gives a 12 pixel frame with an 11 pixel fill.
      BaseObject item = (sender as ComboBox).Items[e.Index] as BaseObject;

      e.DrawBackground();
      using (Pen pen = new Pen(Color.Black, 1))
      {
        e.Graphics.DrawRectangle(pen, e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);
      }
      e.Graphics.FillRectangle(item.Brush.Brush, e.Bounds.X + 3, e.Bounds.Y + 3, e.Bounds.Height - 5, e.Bounds.Height - 5);
      using (Brush textBrush = new SolidBrush(e.ForeColor))
      {
        e.Graphics.DrawString(item.ToString(), e.Font, textBrush, e.Bounds.X + e.Bounds.Height, e.Bounds.Y);
      }
      e.DrawFocusRectangle();
    }

    #region Buttons options handlers
    private void btnSave_Click(object sender, EventArgs e)
    {
      // Moving focus to the toolstrip takes it away from the control being edited before its value
      // is read.
      toolStrip1.Focus();
      if (!SetAppointment())
      {
        return;
      }

      // The working copy is kept in tmp so a veto from the schedule can restore it.
      Appointment tmp = _appointment;
      if (_initialAppointment != null)
      {
        // The original takes the edited values inside its own edit, and the form then continues
        // with the original.
        _initialAppointment.BeginEdit();
        _initialAppointment.CopyFrom(_appointment, true);
        _appointment = _initialAppointment;
        if (_patternChanged)
        {
          _appointment.MarkChanged();
        }
      }
      // If the schedule rejects the save, the original's edit is cancelled, the copy is restored
      // and the form stays open.
      if (!_schedule.OnBeforeAppointmentSave(_appointment))
      {
        _appointment.CancelEdit();
        _appointment = tmp;
        txtSubject.Focus();
        return;
      }
      _initialAppointment = null;
      _appointment.EndEdit();
      // Appointments already in the collection are not added again, and neither are exceptions or
      // occurrences of a series.
      if (!_ownerCollection.Contains(_appointment) 
        && _appointment.RecurrenceState != RecurrenceStateEnum.Exception
        && _appointment.RecurrenceState != RecurrenceStateEnum.Occurrence)
      {
        _ownerCollection.Add(_appointment);
      }

      DialogResult = DialogResult.OK;
      Close();
    }

    private void btnPrint_Click(object sender, EventArgs e)
    {
      // Printing uses the current field values, written into the working appointment without
      // saving it.
      if (SetAppointment())
      {
        _schedule.PrintInfo.Print(_appointment);
      }
    }

    private void btnPrintPreview_Click(object sender, EventArgs e)
    {
      if (SetAppointment())
      {
        _schedule.PrintInfo.Preview(_appointment);
      }
    }

    private void btnRecurrence_Click(object sender, EventArgs e)
    {
      if (!CheckTimes())
      {
        return;
      }

      // New or non-recurring appointments get their pattern seeded from the current start and end.
      bool isNew = _isNew || _appointment.RecurrenceState == RecurrenceStateEnum.NotRecurring;
      RecurrencePattern pt = _appointment.GetRecurrencePattern();

      if (isNew)
      {
        pt.PatternStartDate = dpStart.Value.Date;
        if (chkAllDay.Checked)
        {
          pt.StartTime = dpStart.Value.Date;
          pt.EndTime = dpEnd.Value.Date.AddDays(1);
        }
        else
        {
          pt.StartTime = Start;
          pt.EndTime = End;
        }
      }

      // When the pattern belongs to another appointment, the edit switches to that appointment,
      // the series master. The current edit is cancelled, a copy of the master is edited, and the
      // controls are reloaded from it.
      if (pt.ParentAppointment != _appointment)
      {
        _appointment.CancelEdit();
        _initialAppointment = pt.ParentAppointment;
        _appointment = pt.ParentAppointment.Copy();
        _appointment.BeginEdit();
        pt = _appointment.GetRecurrencePattern();
        Initialize();
      }

      RecurrenceForm form = new RecurrenceForm(_schedule, pt, isNew);
      form.ShowDialog();
      if (form.DialogResult == DialogResult.OK)
      {
        _changing = true;

        _patternChanged = true;
        // The date pickers are widened to the pattern's range, from PatternStartDate to
        // PatternStartDate plus Duration.
        DateTime oldMinDate = pt.PatternStartDate;
        if (dpStart.MinDate > oldMinDate)
        {
          dpStart.MinDate = oldMinDate;
        }

        DateTime maxDate = pt.PatternStartDate.Add(pt.Duration);
        if (dpStart.MaxDate < maxDate)
        {
          dpStart.MaxDate = maxDate;
          dpEnd.MaxDate = maxDate;
        }
        dpEnd.MinDate = pt.PatternStartDate.Date;

        // All-day stays checked only if both pattern times are midnight and end minus one day is
        // not before the start. For example, 3 March 00:00 to 3 March 12:00 unchecks it.
        if (chkAllDay.Checked)
        {
          DateTime tmp = pt.EndTime.Date.AddDays(-1);
          if (pt.EndTime != pt.EndTime.Date
            || pt.StartTime != pt.StartTime.Date
            || tmp < pt.StartTime)
          {
            chkAllDay.Checked = false;
          }
        }
        SetUpEndDateTimeControls(pt.StartTime, pt.EndTime, chkAllDay.Checked, true);
        _isNew = false;

        _changing = false;
      }
      else if (isNew)
      {
        // Cancelling the dialog for a freshly created pattern removes it, so the appointment stays
        // non-recurring.
        _appointment.ClearRecurrencePattern();
      }

      UpdateRecurrenceControls();
    }

    /// <summary>
    /// A recurring appointment shows the pattern's description in place of the time panel, and the
    /// recurrence button is shown as checked.
    /// </summary>
    private void UpdateRecurrenceControls()
    {
      if (_appointment.IsRecurring)
      {
        btnRecurrence.Checked = pnRecurrence.Visible = true;
        lblRecurrenceMaster.Text = _appointment.GetRecurrencePattern().Description;
        pnTime.Visible = false;
      }
      else
      {
        btnRecurrence.Checked = pnRecurrence.Visible = false;
        pnTime.Visible = true;
      }
    }

    /// <summary>
    /// The two importance buttons toggle and exclude each other; both unchecked means Normal.
    /// </summary>
    private void btnHighImportance_Click(object sender, EventArgs e)
    {
      btnHighImportance.Checked = !btnHighImportance.Checked;
      if (btnHighImportance.Checked && btnLowImportance.Checked)
      {
        btnLowImportance.Checked = false;
      }
    }

    private void btnLowImportance_Click(object sender, EventArgs e)
    {
      btnLowImportance.Checked = !btnLowImportance.Checked;
      if (btnLowImportance.Checked && btnHighImportance.Checked)
      {
        btnHighImportance.Checked = false;
      }
    }

    /// <summary>
    /// A new appointment, or one with no original, has nothing stored to delete, so the form just
    /// closes. Otherwise the schedule is asked before the original is deleted.
    /// </summary>
    private void btnDelete_Click(object sender, EventArgs e)
    {
      if (_isNew || _initialAppointment == null)
      {
        Close();
        return;
      }

      if (_schedule.OnBeforeAppointmentDelete(this, _initialAppointment))
      {
        _initialAppointment.Delete();
        Close();
      }
    }
    #endregion Buttons options handlers

    /// <summary>
    /// Visibility and the title always follow the checkbox; the date adjustments run only after
    /// Initialize. Checking it with an end at midnight moves the end date back a day, so 09:00 3
    /// March to 00:00 5 March shows 4 March. When unchecking, the times are clamped to MaxDate
    /// first.
    /// </summary>
    private void chkAllDay_CheckedChanged(object sender, EventArgs e)
    {
      tpEnd.Visible = tpStart.Visible = !chkAllDay.Checked;
      MakeTitle();

      if (!_initializing)
      {
        _changing = true;
        if (chkAllDay.Checked)
        {
          if (tpEnd.SelectedTime == tpEnd.SelectedTime.Date)
          {
            if (dpEnd.Value.AddDays(-1) >= dpEnd.MinDate)
            {
              dpEnd.Value = dpEnd.Value.AddDays(-1);
            }
          }
        }
        else
        {
          if (tpEnd.SelectedTime > dpEnd.MaxDate)
          {
            tpEnd.MinValue = dpEnd.MaxDate.Date;
            tpEnd.SelectedTime = dpEnd.MaxDate;
          }
          if (tpStart.SelectedTime > dpStart.MaxDate)
          {
            tpStart.SelectedTime = dpStart.MaxDate;
          }
          // _changing is cleared here, before dpEnd.Value is assigned, so dpEnd_ValueChanged runs
          // and recomputes the pickers through SetUpEndDateTimeControls.
          _changing = false;
          // A midnight end time moves the end date forward a day to restore the exclusive end;
          // otherwise the end time's minimum and value are reapplied.
          if (tpEnd.SelectedTime == tpEnd.SelectedTime.Date)
          {
            if (dpEnd.Value.AddDays(1) <= dpEnd.MaxDate)
            {
              dpEnd.Value = dpEnd.Value.AddDays(1);
            }
          }
          else
          {
            tpEnd.MinValue = Start > dpEnd.Value.Date ? Start : dpEnd.Value.Date;
            tpEnd.SelectedTime = End;
          }
        }
        _duration = End - Start;
        _changing = false;
      }
    }

    /// <summary>
    /// Only .wav files can be chosen; cancelling the dialog keeps the previous _soundFile.
    /// </summary>
    private void btnSound_Click(object sender, EventArgs e)
    {
      OpenFileDialog dlg = new OpenFileDialog();
      dlg.Filter = C1.Win.MisaVia.Localization.Strings.AppointmentFormStrings.Item("SoundFiles", _schedule.CalendarInfo.CultureInfo) + @" (*.wav)|*.wav";
      dlg.Title = C1.Win.MisaVia.Localization.Strings.AppointmentFormStrings.Item("Sound", _schedule.CalendarInfo.CultureInfo);
      dlg.RestoreDirectory = true;
      dlg.CheckFileExists = true;
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        _soundFile = dlg.FileName;
      }
    }

    private void btnContacts_Click(object sender, EventArgs e)
    {
      // The dialog receives _contactList itself; only the text box is refreshed here, and only on
      // OK.
      ContactListForm dlg = new ContactListForm(_schedule, _contactList);
      dlg.ShowDialog();
      if (dlg.DialogResult == DialogResult.OK)
      {
        txtContacts.Text = _contactList.ToString();
      }
    }

    private void btnCategories_Click(object sender, EventArgs e)
    {
      // The dialog receives _categoryList itself; only the read-only text is refreshed here, and
      // only on OK.
      CategoryListForm dlg = new CategoryListForm(_schedule, _categoryList);
      dlg.ShowDialog();
      if (dlg.DialogResult == DialogResult.OK)
      {
        txtCategories.Text = _categoryList.ToString();
      }
    }

    private void btnResources_Click(object sender, EventArgs e)
    {
      // The dialog receives _resourceList itself; only the read-only text is refreshed here, and
      // only on OK.
      ResourceListForm dlg = new ResourceListForm(_schedule, _resourceList);
      dlg.ShowDialog();
      if (dlg.DialogResult == DialogResult.OK)
      {
        txtResources.Text = _resourceList.ToString();
      }
    }

    private void chkReminder_CheckedChanged(object sender, EventArgs e)
    {
      cmbReminder.Enabled = btnSound.Enabled = chkReminder.Checked;
    }

    /// <summary>
    /// Moving the start date keeps the duration. For example, 09:00 to 10:00 on 3 March moved to 5
    /// March becomes 09:00 to 10:00 on 5 March.
    /// </summary>
    private void dpStart_ValueChanged(object sender, EventArgs e)
    {
      if (!_changing)
      {
        _changing = true;
        DateTime start = Start;
        SetUpEndDateTimeControls(start, start.Add(_duration), chkAllDay.Checked, false);
        _changing = false;
      }
    }

    /// <summary>
    /// Changing the end date keeps the start, so the duration changes; SetUpEndDateTimeControls
    /// recomputes it.
    /// </summary>
    private void dpEnd_ValueChanged(object sender, EventArgs e)
    {
      if (!_changing)
      {
        _changing = true;

        DateTime start = Start;
        DateTime end = End;
        SetUpEndDateTimeControls(start, end, chkAllDay.Checked, false);

        _changing = false;
      }
    }

    /// <summary>
    /// A new start time, clamped to MaxDate, moves the end by the same duration. For example, 09:00
    /// to 10:00 moved to 09:30 becomes 09:30 to 10:30. An end past MaxDate is clamped, which
    /// shortens _duration.
    /// </summary>
    private void tpStart_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!_changing)
      {
        _changing = true;

        DateTime start = Start;
        if (start > dpStart.MaxDate)
        {
          start = dpStart.MaxDate;
          tpStart.MinValue = start.Date;
          tpStart.SelectedTime = start;
        }
        DateTime end = start.Add(_duration);
        if (end > dpEnd.MaxDate)
        {
          end = dpEnd.MaxDate;
        }
        dpEnd.MinDate = start.Date;
        tpEnd.MinValue = start < end.Date ? end.Date : start;
        dpEnd.Value = tpEnd.SelectedTime = end;
        _duration = end - start;

        _changing = false;
      }
    }

    /// <summary>
    /// A new end time, clamped to MaxDate, changes the duration measured from Start.
    /// </summary>
    private void tpEnd_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!_changing)
      {
        _changing = true;

        DateTime end = tpEnd.SelectedTime;
        if (end > dpEnd.MaxDate)
        {
          end = dpEnd.MaxDate;
          tpEnd.MinValue = end.Date;
          tpEnd.SelectedTime = end;
        }
        dpEnd.Value = end;
        _duration = end - Start;

        _changing = false;
      }
    }

    private void txtSubject_TextChanged(object sender, EventArgs e)
    {
      MakeTitle();
    }

    /// <summary>
    /// Exports the working appointment after SetAppointment succeeds. The finally block clears
    /// _saving on every path.
    /// </summary>
    private void btnSaveAs_Click(object sender, EventArgs e)
    {
      try
      {
        if (_saving || !SetAppointment())
        {
          return;
        }
        _saving = true;
        _schedule.Export(_appointment, C1.Win.MisaVia.Localization.Strings.AppointmentFormStrings.Item("SaveAppointment", _schedule.CalendarInfo.CultureInfo));
      }
      finally
      {
        _saving = false;
      }
    }

    /// <summary>
    /// Link text that is not an absolute URI is retried with the http scheme prefixed. File and UNC
    /// targets are ignored, and anything else is opened with Process.Start.
    /// </summary>
    private void txtBody_LinkClicked(object sender, LinkClickedEventArgs e)
    {
      Uri uri;
      if (!Uri.TryCreate(e.LinkText, UriKind.Absolute, out uri)
        && !Uri.TryCreate(Uri.UriSchemeHttp + Uri.SchemeDelimiter + e.LinkText, UriKind.Absolute, out uri))
      {
        return;
      }
      if (uri.IsFile || uri.IsUnc)
      {
        return;
      }
      System.Diagnostics.Process.Start(uri.AbsoluteUri);
    }

    /// <summary>
    /// Shows a warning and returns false on the first problem: an invalid reminder interval, an
    /// unreadable start time, an empty or unreadable end time, or an end before the start. An empty
    /// start text is refilled from the selected time instead of rejected. In all-day mode only the
    /// dates are compared, so a single-day event passes.
    /// </summary>
    private bool CheckTimes()
    {
      if (!cmbReminder.Validate())
      {
        System.Windows.Forms.MessageBox.Show(
          C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("IncorrectDuration", _schedule.CalendarInfo.CultureInfo),
          System.Windows.Forms.Application.ProductName,
          System.Windows.Forms.MessageBoxButtons.OK,
          System.Windows.Forms.MessageBoxIcon.Warning);
        cmbReminder.Focus();
        return false;
      }
      DateTime start, end;
      try
      {
        if (string.IsNullOrEmpty(tpStart.Text))
        {
          this.tpStart.Text = this.tpStart.SelectedTime.ToString(this.tpStart.FormatString, this.tpStart.Culture);
        }
        DateTime tpStartSpan = tpStart.SelectedTime;
      }
      catch
      {
        System.Windows.Forms.MessageBox.Show(
          C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("IncorrectStart", _schedule.CalendarInfo.CultureInfo),
          System.Windows.Forms.Application.ProductName,
          System.Windows.Forms.MessageBoxButtons.OK,
          System.Windows.Forms.MessageBoxIcon.Warning);
        tpStart.Focus();
        return false;
      }
      try
      {
        if (string.IsNullOrEmpty(tpEnd.Text))
        {
          System.Windows.Forms.MessageBox.Show(
            C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("IncorrectEnd", _schedule.CalendarInfo.CultureInfo),
            System.Windows.Forms.Application.ProductName,
            System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Warning);
          tpEnd.Focus();
          return false;
        }
        DateTime tpEndSpan = tpEnd.SelectedTime;
      }
      catch
      {
        System.Windows.Forms.MessageBox.Show(
          C1.Win.MisaVia.Localization.Strings.RecurrenceFormStrings.Item("IncorrectEnd", _schedule.CalendarInfo.CultureInfo),
          System.Windows.Forms.Application.ProductName,
          System.Windows.Forms.MessageBoxButtons.OK,
          System.Windows.Forms.MessageBoxIcon.Warning);
        tpEnd.Focus();
        return false;
      }
      if (chkAllDay.Checked)
      {
        start = dpStart.Value.Date;
        end = dpEnd.Value.Date;
      }
      else
      {
        start = dpStart.Value.Date.Add(tpStart.SelectedTime.TimeOfDay);
        end = dpEnd.Value.Date.Add(tpEnd.SelectedTime.TimeOfDay);
      }

      if (end < start)
      {
        System.Windows.Forms.MessageBox.Show(
          C1.Win.MisaVia.Localization.Strings.AppointmentFormStrings.Item("InvalidTimeError", _schedule.CalendarInfo.CultureInfo),
          System.Windows.Forms.Application.ProductName,
          System.Windows.Forms.MessageBoxButtons.OK,
          System.Windows.Forms.MessageBoxIcon.Warning);
        return false;
      }

      return true;
    }

    /// <summary>
    /// The window title is the subject, or the localized "Untitled", followed by "Event" for
    /// all-day appointments and "Appointment" otherwise.
    /// </summary>
    private void MakeTitle()
    {
      if (!string.IsNullOrEmpty(txtSubject.Text))
      {
        Text = txtSubject.Text;
      }
      else
      {
        Text = C1.Win.MisaVia.Localization.Strings.AppointmentFormStrings.Item("Untitled", _schedule.CalendarInfo.CultureInfo);
      }

      if (chkAllDay.Checked)
      {
        Text += " - " + C1.Win.MisaVia.Localization.Strings.AppointmentFormStrings.Item("Event", _schedule.CalendarInfo.CultureInfo);
      }
      else
      {
        Text += " - " + C1.Win.MisaVia.Localization.Strings.AppointmentFormStrings.Item("Appointment", _schedule.CalendarInfo.CultureInfo);
      }
    }

    /// <summary>
    /// Enter moves to the next control except in the body text. Escape closes the form unless
    /// CanCloseForm refuses for the focused control.
    /// </summary>
    private void cnt_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.Handled)
      {
        return;
      }

      Control control = GetFocusedControl();

      if (e.KeyChar == '\r' && (object)control != (object)txtBody)
      {
        SendKeys.Send("{TAB}");
      }
      else if (e.KeyChar == '\x001B' && CanCloseForm(control))
      {
        Close();
      }
    }

    /// <summary>
    /// Maps the native focus handle to a control. It falls back to FromChildHandle for child
    /// windows and returns null when nothing has focus or no control matches.
    /// </summary>
    internal static Control GetFocusedControl()
    {
      IntPtr focus = UI.Win32.GetFocus();
      if (focus != IntPtr.Zero)
      {
        Control control = Control.FromHandle(focus);
        if (control == null)
        {
          control = Control.FromChildHandle(focus);
        }
        return control ?? null;
      }
      return null;
    }

    /// <summary>
    /// Escape is left to date pickers, open combo drop-downs and DropDownList combos instead of
    /// closing the form.
    /// </summary>
    internal static bool CanCloseForm(Control control)
    {
      if (control is DateTimePicker)
      {
        return false;
      }

      ComboBox cmb = control as ComboBox;
      if (cmb != null
        && (cmb.DroppedDown
        || cmb.DropDownStyle == ComboBoxStyle.DropDownList))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The recurrence dialog opens automatically only when a constructor asked for it and the
    /// appointment is recurring.
    /// </summary>
    private void AppointmentForm_Shown(object sender, EventArgs e)
    {
      if (_schedule != null && !DesignMode && _appointment.IsRecurring && _showRecurrence)
      {
        btnRecurrence_Click(this, null);
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {      
      if (disposing)
      {
        if (_schedule != null)
        {
          // The schedule holds a delegate to this form through ReminderRemove, so the handler is
          // removed when the form is disposed.
          _schedule.ReminderRemove -= new EventHandler<C1.MisaVia.ReminderEventArgs>(_schedule_ReminderRemove);
        }

        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.RightToLeftLayout = true;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppointmentForm));
      this.cmbLabel = new System.Windows.Forms.ComboBox();
      this.cmbLocation = new System.Windows.Forms.ComboBox();
      this.txtSubject = new System.Windows.Forms.TextBox();
      this.lblLabel = new System.Windows.Forms.Label();
      this.lblLocation = new System.Windows.Forms.Label();
      this.lblSubject = new System.Windows.Forms.Label();
      this.pnRecurrence = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.lblRecurrenceMaster = new System.Windows.Forms.Label();
      this.pnTime = new System.Windows.Forms.Panel();
      this.dpEnd = new System.Windows.Forms.DateTimePicker();
      this.dpStart = new System.Windows.Forms.DateTimePicker();
      this.chkAllDay = new System.Windows.Forms.CheckBox();
      this.lblEnd = new System.Windows.Forms.Label();
      this.lblStart = new System.Windows.Forms.Label();
      this.pnProps = new System.Windows.Forms.Panel();
      this.pnPropsBody = new System.Windows.Forms.Panel();
      this.txtBody = new System.Windows.Forms.RichTextBox();
      this.pnPropsTop = new System.Windows.Forms.Panel();
      this.chkReminder = new System.Windows.Forms.CheckBox();
      this.btnSound = new System.Windows.Forms.Button();
      this.cmbStatus = new System.Windows.Forms.ComboBox();
      this.lblAvailability = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.pnContacts = new System.Windows.Forms.Panel();
      this.btnContacts = new System.Windows.Forms.Button();
      this.txtContacts = new System.Windows.Forms.TextBox();
      this.pnContact = new System.Windows.Forms.Panel();
      this.cmbContact = new System.Windows.Forms.ComboBox();
      this.lblContact = new System.Windows.Forms.Label();
      this.pnCategories = new System.Windows.Forms.Panel();
      this.btnCategories = new System.Windows.Forms.Button();
      this.txtCategories = new System.Windows.Forms.TextBox();
      this.pnCategory = new System.Windows.Forms.Panel();
      this.cmbCategory = new System.Windows.Forms.ComboBox();
      this.lblCategory = new System.Windows.Forms.Label();
      this.pnResources = new System.Windows.Forms.Panel();
      this.btnResources = new System.Windows.Forms.Button();
      this.txtResources = new System.Windows.Forms.TextBox();
      this.pnResource = new System.Windows.Forms.Panel();
      this.cmbResource = new System.Windows.Forms.ComboBox();
      this.lblResource = new System.Windows.Forms.Label();
      this.pnPrivate = new System.Windows.Forms.Panel();
      this.chkPrivate = new System.Windows.Forms.CheckBox();
      this.toolStrip1 = new System.Windows.Forms.ToolStrip();
      this.btnSave = new System.Windows.Forms.ToolStripButton();
      this.btnSaveAs = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.btnPrint = new System.Windows.Forms.ToolStripButton();
      this.btnPreview = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.btnRecurrence = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.btnHighImportance = new System.Windows.Forms.ToolStripButton();
      this.btnLowImportance = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
      this.btnDelete = new System.Windows.Forms.ToolStripButton();
      this.pnSubject = new System.Windows.Forms.Panel();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.cmbReminder = new C1.Win.MisaVia.Forms.TimeSpanPicker();
      this.tpEnd = new C1.Win.MisaVia.Forms.TimePicker();
      this.tpStart = new C1.Win.MisaVia.Forms.TimePicker();
      this.pnRecurrence.SuspendLayout();
      this.pnTime.SuspendLayout();
      this.pnProps.SuspendLayout();
      this.pnPropsBody.SuspendLayout();
      this.pnPropsTop.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.pnContacts.SuspendLayout();
      this.pnContact.SuspendLayout();
      this.pnCategories.SuspendLayout();
      this.pnCategory.SuspendLayout();
      this.pnResources.SuspendLayout();
      this.pnResource.SuspendLayout();
      this.pnPrivate.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.pnSubject.SuspendLayout();
      this.SuspendLayout();
      // 
      // cmbLabel
      // 
      resources.ApplyResources(this.cmbLabel, "cmbLabel");
      this.cmbLabel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbLabel.FormattingEnabled = true;
      this.cmbLabel.Name = "cmbLabel";
      // 
      // cmbLocation
      // 
      resources.ApplyResources(this.cmbLocation, "cmbLocation");
      this.cmbLocation.FormattingEnabled = true;
      this.cmbLocation.Name = "cmbLocation";
      // 
      // txtSubject
      // 
      resources.ApplyResources(this.txtSubject, "txtSubject");
      this.txtSubject.Name = "txtSubject";
      this.txtSubject.TextChanged += new System.EventHandler(this.txtSubject_TextChanged);
      // 
      // lblLabel
      // 
      resources.ApplyResources(this.lblLabel, "lblLabel");
      this.lblLabel.Name = "lblLabel";
      // 
      // lblLocation
      // 
      resources.ApplyResources(this.lblLocation, "lblLocation");
      this.lblLocation.Name = "lblLocation";
      // 
      // lblSubject
      // 
      resources.ApplyResources(this.lblSubject, "lblSubject");
      this.lblSubject.Name = "lblSubject";
      // 
      // pnRecurrence
      // 
      this.pnRecurrence.Controls.Add(this.label1);
      this.pnRecurrence.Controls.Add(this.lblRecurrenceMaster);
      resources.ApplyResources(this.pnRecurrence, "pnRecurrence");
      this.pnRecurrence.Name = "pnRecurrence";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // lblRecurrenceMaster
      // 
      resources.ApplyResources(this.lblRecurrenceMaster, "lblRecurrenceMaster");
      this.lblRecurrenceMaster.Name = "lblRecurrenceMaster";
      // 
      // pnTime
      // 
      this.pnTime.Controls.Add(this.tpEnd);
      this.pnTime.Controls.Add(this.tpStart);
      this.pnTime.Controls.Add(this.dpEnd);
      this.pnTime.Controls.Add(this.dpStart);
      this.pnTime.Controls.Add(this.chkAllDay);
      this.pnTime.Controls.Add(this.lblEnd);
      this.pnTime.Controls.Add(this.lblStart);
      resources.ApplyResources(this.pnTime, "pnTime");
      this.pnTime.Name = "pnTime";
      // 
      // dpEnd
      // 
      this.dpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      resources.ApplyResources(this.dpEnd, "dpEnd");
      this.dpEnd.Name = "dpEnd";
      // 
      // dpStart
      // 
      this.dpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      resources.ApplyResources(this.dpStart, "dpStart");
      this.dpStart.Name = "dpStart";
      // 
      // chkAllDay
      // 
      resources.ApplyResources(this.chkAllDay, "chkAllDay");
      this.chkAllDay.Name = "chkAllDay";
      this.chkAllDay.UseVisualStyleBackColor = true;
      this.chkAllDay.CheckedChanged += new System.EventHandler(this.chkAllDay_CheckedChanged);
      // 
      // lblEnd
      // 
      resources.ApplyResources(this.lblEnd, "lblEnd");
      this.lblEnd.Name = "lblEnd";
      // 
      // lblStart
      // 
      resources.ApplyResources(this.lblStart, "lblStart");
      this.lblStart.Name = "lblStart";
      // 
      // pnProps
      // 
      this.pnProps.Controls.Add(this.pnPropsBody);
      this.pnProps.Controls.Add(this.pnPropsTop);
      this.pnProps.Controls.Add(this.groupBox2);
      this.pnProps.Controls.Add(this.flowLayoutPanel1);
      resources.ApplyResources(this.pnProps, "pnProps");
      this.pnProps.Name = "pnProps";
      // 
      // pnPropsBody
      // 
      this.pnPropsBody.Controls.Add(this.txtBody);
      resources.ApplyResources(this.pnPropsBody, "pnPropsBody");
      this.pnPropsBody.Name = "pnPropsBody";
      // 
      // txtBody
      // 
      resources.ApplyResources(this.txtBody, "txtBody");
      this.txtBody.Name = "txtBody";
      this.txtBody.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtBody_LinkClicked);
      // 
      // pnPropsTop
      // 
      this.pnPropsTop.Controls.Add(this.chkReminder);
      this.pnPropsTop.Controls.Add(this.cmbReminder);
      this.pnPropsTop.Controls.Add(this.btnSound);
      this.pnPropsTop.Controls.Add(this.cmbStatus);
      this.pnPropsTop.Controls.Add(this.lblAvailability);
      resources.ApplyResources(this.pnPropsTop, "pnPropsTop");
      this.pnPropsTop.Name = "pnPropsTop";
      // 
      // chkReminder
      // 
      resources.ApplyResources(this.chkReminder, "chkReminder");
      this.chkReminder.Name = "chkReminder";
      this.chkReminder.UseVisualStyleBackColor = true;
      this.chkReminder.CheckedChanged += new System.EventHandler(this.chkReminder_CheckedChanged);
      // 
      // btnSound
      // 
      this.btnSound.Image = global::C1.Win.MisaVia.Properties.Resources.sound1;
      resources.ApplyResources(this.btnSound, "btnSound");
      this.btnSound.Name = "btnSound";
      this.btnSound.UseVisualStyleBackColor = true;
      this.btnSound.Click += new System.EventHandler(this.btnSound_Click);
      // 
      // cmbStatus
      // 
      this.cmbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbStatus.FormattingEnabled = true;
      resources.ApplyResources(this.cmbStatus, "cmbStatus");
      this.cmbStatus.Name = "cmbStatus";
      // 
      // lblAvailability
      // 
      resources.ApplyResources(this.lblAvailability, "lblAvailability");
      this.lblAvailability.Name = "lblAvailability";
      // 
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // flowLayoutPanel1
      // 
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
      this.flowLayoutPanel1.Controls.Add(this.pnContacts);
      this.flowLayoutPanel1.Controls.Add(this.pnContact);
      this.flowLayoutPanel1.Controls.Add(this.pnCategories);
      this.flowLayoutPanel1.Controls.Add(this.pnCategory);
      this.flowLayoutPanel1.Controls.Add(this.pnResources);
      this.flowLayoutPanel1.Controls.Add(this.pnResource);
      this.flowLayoutPanel1.Controls.Add(this.pnPrivate);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      // 
      // pnContacts
      // 
      resources.ApplyResources(this.pnContacts, "pnContacts");
      this.pnContacts.Controls.Add(this.btnContacts);
      this.pnContacts.Controls.Add(this.txtContacts);
      this.pnContacts.Name = "pnContacts";
      // 
      // btnContacts
      // 
      resources.ApplyResources(this.btnContacts, "btnContacts");
      this.btnContacts.Name = "btnContacts";
      this.btnContacts.UseVisualStyleBackColor = true;
      this.btnContacts.Click += new System.EventHandler(this.btnContacts_Click);
      // 
      // txtContacts
      // 
      resources.ApplyResources(this.txtContacts, "txtContacts");
      this.txtContacts.BackColor = System.Drawing.SystemColors.Window;
      this.txtContacts.Name = "txtContacts";
      this.txtContacts.ReadOnly = true;
      // 
      // pnContact
      // 
      this.pnContact.Controls.Add(this.cmbContact);
      this.pnContact.Controls.Add(this.lblContact);
      resources.ApplyResources(this.pnContact, "pnContact");
      this.pnContact.Name = "pnContact";
      // 
      // cmbContact
      // 
      resources.ApplyResources(this.cmbContact, "cmbContact");
      this.cmbContact.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbContact.Name = "cmbContact";
      // 
      // lblContact
      // 
      resources.ApplyResources(this.lblContact, "lblContact");
      this.lblContact.Name = "lblContact";
      // 
      // pnCategories
      // 
      resources.ApplyResources(this.pnCategories, "pnCategories");
      this.pnCategories.Controls.Add(this.btnCategories);
      this.pnCategories.Controls.Add(this.txtCategories);
      this.pnCategories.Name = "pnCategories";
      // 
      // btnCategories
      // 
      resources.ApplyResources(this.btnCategories, "btnCategories");
      this.btnCategories.Name = "btnCategories";
      this.btnCategories.UseVisualStyleBackColor = true;
      this.btnCategories.Click += new System.EventHandler(this.btnCategories_Click);
      // 
      // txtCategories
      // 
      resources.ApplyResources(this.txtCategories, "txtCategories");
      this.txtCategories.BackColor = System.Drawing.SystemColors.Window;
      this.txtCategories.Name = "txtCategories";
      this.txtCategories.ReadOnly = true;
      // 
      // pnCategory
      // 
      this.pnCategory.Controls.Add(this.cmbCategory);
      this.pnCategory.Controls.Add(this.lblCategory);
      resources.ApplyResources(this.pnCategory, "pnCategory");
      this.pnCategory.Name = "pnCategory";
      // 
      // cmbCategory
      // 
      resources.ApplyResources(this.cmbCategory, "cmbCategory");
      this.cmbCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbCategory.Name = "cmbCategory";
      // 
      // lblCategory
      // 
      resources.ApplyResources(this.lblCategory, "lblCategory");
      this.lblCategory.Name = "lblCategory";
      // 
      // pnResources
      // 
      resources.ApplyResources(this.pnResources, "pnResources");
      this.pnResources.Controls.Add(this.btnResources);
      this.pnResources.Controls.Add(this.txtResources);
      this.pnResources.Name = "pnResources";
      // 
      // btnResources
      // 
      resources.ApplyResources(this.btnResources, "btnResources");
      this.btnResources.Name = "btnResources";
      this.btnResources.UseVisualStyleBackColor = true;
      this.btnResources.Click += new System.EventHandler(this.btnResources_Click);
      // 
      // txtResources
      // 
      resources.ApplyResources(this.txtResources, "txtResources");
      this.txtResources.BackColor = System.Drawing.SystemColors.Window;
      this.txtResources.Name = "txtResources";
      this.txtResources.ReadOnly = true;
      // 
      // pnResource
      // 
      this.pnResource.Controls.Add(this.cmbResource);
      this.pnResource.Controls.Add(this.lblResource);
      resources.ApplyResources(this.pnResource, "pnResource");
      this.pnResource.Name = "pnResource";
      // 
      // cmbResource
      // 
      resources.ApplyResources(this.cmbResource, "cmbResource");
      this.cmbResource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbResource.Name = "cmbResource";
      // 
      // lblResource
      // 
      resources.ApplyResources(this.lblResource, "lblResource");
      this.lblResource.Name = "lblResource";
      // 
      // pnPrivate
      // 
      this.pnPrivate.Controls.Add(this.chkPrivate);
      resources.ApplyResources(this.pnPrivate, "pnPrivate");
      this.pnPrivate.Name = "pnPrivate";
      // 
      // chkPrivate
      // 
      resources.ApplyResources(this.chkPrivate, "chkPrivate");
      this.chkPrivate.Name = "chkPrivate";
      this.chkPrivate.UseVisualStyleBackColor = true;
      // 
      // toolStrip1
      // 
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSave,
            this.btnSaveAs,
            this.toolStripSeparator1,
            this.btnPrint,
            this.btnPreview,
            this.toolStripSeparator2,
            this.btnRecurrence,
            this.toolStripSeparator3,
            this.btnHighImportance,
            this.btnLowImportance,
            this.toolStripSeparator4,
            this.btnDelete});
      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.Name = "toolStrip1";
      this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
      // 
      // btnSave
      // 
      this.btnSave.Image = global::C1.Win.MisaVia.Properties.Resources.save;
      resources.ApplyResources(this.btnSave, "btnSave");
      this.btnSave.Name = "btnSave";
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // btnSaveAs
      // 
      this.btnSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      resources.ApplyResources(this.btnSaveAs, "btnSaveAs");
      this.btnSaveAs.Name = "btnSaveAs";
      this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // btnPrint
      // 
      this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnPrint.Image = global::C1.Win.MisaVia.Properties.Resources.print;
      resources.ApplyResources(this.btnPrint, "btnPrint");
      this.btnPrint.Name = "btnPrint";
      this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
      // 
      // btnPreview
      // 
      this.btnPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnPreview.Image = global::C1.Win.MisaVia.Properties.Resources.Preview;
      this.btnPreview.Name = "btnPreview";
      resources.ApplyResources(this.btnPreview, "btnPreview");
      this.btnPreview.Click += new System.EventHandler(this.btnPrintPreview_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // btnRecurrence
      // 
      this.btnRecurrence.Image = global::C1.Win.MisaVia.Properties.Resources.recc;
      resources.ApplyResources(this.btnRecurrence, "btnRecurrence");
      this.btnRecurrence.Name = "btnRecurrence";
      this.btnRecurrence.Click += new System.EventHandler(this.btnRecurrence_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // btnHighImportance
      // 
      this.btnHighImportance.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnHighImportance.Image = global::C1.Win.MisaVia.Properties.Resources.importance_up;
      resources.ApplyResources(this.btnHighImportance, "btnHighImportance");
      this.btnHighImportance.Name = "btnHighImportance";
      this.btnHighImportance.Click += new System.EventHandler(this.btnHighImportance_Click);
      // 
      // btnLowImportance
      // 
      this.btnLowImportance.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnLowImportance.Image = global::C1.Win.MisaVia.Properties.Resources.importance_down;
      resources.ApplyResources(this.btnLowImportance, "btnLowImportance");
      this.btnLowImportance.Name = "btnLowImportance";
      this.btnLowImportance.Click += new System.EventHandler(this.btnLowImportance_Click);
      // 
      // toolStripSeparator4
      // 
      this.toolStripSeparator4.Name = "toolStripSeparator4";
      resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
      // 
      // btnDelete
      // 
      this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.btnDelete.Image = global::C1.Win.MisaVia.Properties.Resources.delete;
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // pnSubject
      // 
      this.pnSubject.Controls.Add(this.cmbLabel);
      this.pnSubject.Controls.Add(this.groupBox1);
      this.pnSubject.Controls.Add(this.lblSubject);
      this.pnSubject.Controls.Add(this.lblLocation);
      this.pnSubject.Controls.Add(this.cmbLocation);
      this.pnSubject.Controls.Add(this.lblLabel);
      this.pnSubject.Controls.Add(this.txtSubject);
      resources.ApplyResources(this.pnSubject, "pnSubject");
      this.pnSubject.Name = "pnSubject";
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // cmbReminder
      // 
      resources.ApplyResources(this.cmbReminder, "cmbReminder");
      this.cmbReminder.Name = "cmbReminder";
      // 
      // tpEnd
      // 
      this.tpEnd.CausesValidation = false;
      resources.ApplyResources(this.tpEnd, "tpEnd");
      this.tpEnd.MinValue = new System.DateTime(0L);
      this.tpEnd.Name = "tpEnd";
      this.tpEnd.Step = System.TimeSpan.Parse("00:30:00");
      // 
      // tpStart
      // 
      this.tpStart.CausesValidation = false;
      resources.ApplyResources(this.tpStart, "tpStart");
      this.tpStart.MinValue = new System.DateTime(0L);
      this.tpStart.Name = "tpStart";
      this.tpStart.Step = System.TimeSpan.Parse("00:30:00");
      // 
      // AppointmentForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.pnProps);
      this.Controls.Add(this.pnTime);
      this.Controls.Add(this.pnRecurrence);
      this.Controls.Add(this.pnSubject);
      this.Controls.Add(this.toolStrip1);
      this.Icon = global::C1.Win.MisaVia.Properties.Resources.appointmentIcon;
      this.Name = "AppointmentForm";
      this.Shown += new System.EventHandler(this.AppointmentForm_Shown);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cnt_KeyPress);
      this.pnRecurrence.ResumeLayout(false);
      this.pnRecurrence.PerformLayout();
      this.pnTime.ResumeLayout(false);
      this.pnTime.PerformLayout();
      this.pnProps.ResumeLayout(false);
      this.pnPropsBody.ResumeLayout(false);
      this.pnPropsTop.ResumeLayout(false);
      this.pnPropsTop.PerformLayout();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.pnContacts.ResumeLayout(false);
      this.pnContacts.PerformLayout();
      this.pnContact.ResumeLayout(false);
      this.pnContact.PerformLayout();
      this.pnCategories.ResumeLayout(false);
      this.pnCategories.PerformLayout();
      this.pnCategory.ResumeLayout(false);
      this.pnCategory.PerformLayout();
      this.pnResources.ResumeLayout(false);
      this.pnResources.PerformLayout();
      this.pnResource.ResumeLayout(false);
      this.pnResource.PerformLayout();
      this.pnPrivate.ResumeLayout(false);
      this.pnPrivate.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.pnSubject.ResumeLayout(false);
      this.pnSubject.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
