/*
 * Provides the dialog for editing one appointment. The constructors either create an Appointment
 * or take an existing one (editing a copy in that case), call BeginEdit and link it to the
 * schedule's appointment collection. OnLoad runs Initialize, which copies the appointment into the
 * controls and only then wires the date and time handlers. While the dialog is open, the date and
 * time pickers keep start, end and _duration consistent through SetUpEndDateTimeControls, guarded
 * by _changing. Save, print, preview and export each first call SetAppointment, which validates
 * with CheckTimes and writes the controls back into the working appointment; Save then copies into
 * the original, asks the schedule to confirm, and commits with EndEdit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using C1.Win.MisaVia.UI;
using C1.MisaVia;
using C1.Win.Localization;
using C1.Util.Win;
using C1.Util;
using C1.Win.MisaVia.Forms;
using C1.Win.MisaVia.Localization;
using Label = System.Windows.Forms.Label;

namespace C1.Win.MisaVia.Forms
{
    /// <summary>
    /// The appointment form used in <see cref="MisaVia"/>. Inherits from <see cref="Form"/>.
    /// </summary>
    [EndUserLocalizeOptions]
    public class AppointmentForm : Form
    {
        #region fields
        /// <summary>
        /// The owning schedule, which supplies settings, culture, storage, print info and
        /// locations. Every constructor except the parameterless one assigns it, and Initialize and
        /// the handlers dereference it.
        /// </summary>
        [EndUserLocalizeOptions(true)]
        private MisaVia _schedule;

        /// <summary>
        /// The appointment the controls read and write. For an existing appointment it is a Copy,
        /// so the stored object changes only when btnSave_Click copies this one back into it.
        /// </summary>
        private Appointment _appointment;
        /// <summary>
        /// The stored appointment behind the copy in _appointment. It is set when editing an
        /// existing appointment, or when btnRecurrence_Click switches from an occurrence to its
        /// master. btnSave_Click copies into it and then clears it, and btnDelete_Click deletes it.
        /// </summary>
        internal Appointment _initialAppointment;
        /// <summary>
        /// The schedule's appointment collection. It supplies the labels, statuses, categories,
        /// resources and contacts offered in the combos, and btnSave_Click adds new appointments to
        /// it.
        /// </summary>
        private AppointmentCollection _ownerCollection;
        /// <summary>
        /// Reminder sound chosen in the form. SetAppointment compares it with the appointment's
        /// file and applies it only when the two differ.
        /// </summary>
        [EndUserLocalizeOptions(true)]
        private String _soundFile;
        /// <summary>
        /// True until the appointment has been saved. btnDelete_Click just closes when it is set,
        /// btnRecurrence_Click treats it as creating a new pattern, and accepting a pattern there
        /// clears it.
        /// </summary>
        private bool _isNew = false;
        /// <summary>
        /// Set by constructors that ask for recurrence editing, so that AppointmentForm_Shown opens
        /// the recurrence dialog as soon as the form appears.
        /// </summary>
        private bool _showRecurrence = false;
        /// <summary>
        /// Set when the recurrence dialog returns OK. btnSave_Click then calls OnChanged after
        /// CopyFrom, so the pattern's moved start and end are picked up.
        /// </summary>
        private bool _patternChanged = false;

        /// <summary>
        /// Working lists for multi-select mode. The list dialogs receive them, and SetAppointment
        /// assigns them to the appointment only when their contents differ.
        /// </summary>
        private ResourceList _resourceList;
        private ContactList _contactList;
        private CategoryList _categoryList;
        /// <summary>
        /// Length of the span between start and end. Moving the start shifts the end by this amount
        /// (for example, start 10:00 with _duration 1:30 gives end 11:30), and editing the end
        /// recomputes it.
        /// </summary>
        private TimeSpan _duration;
        /// <summary>
        /// Re-entrancy guard. While it is true, the picker change handlers return at once, so
        /// values set in code do not trigger further recalculation.
        /// </summary>
        private bool _changing;
        /// <summary>
        /// Guards btnSaveAs_Click so that a second export cannot start while one is running; it is
        /// reset in the finally block.
        /// </summary>
        private bool _saving;
        #endregion

        #region interface

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentForm"/> class.
        /// </summary>
        /// <param name="schedule"><see cref="MisaVia"/> object which owns AppointmentCollection.</param>
        public AppointmentForm(MisaVia schedule)
        {
            _isNew = true;

            _schedule = schedule;
            this.RightToLeft = _schedule.RightToLeft;
            _ownerCollection = _schedule.DataStorage.AppointmentStorage.Appointments;
            // A fresh appointment takes the schedule's default reminder lead time and reminder
            // flag. BeginEdit opens the edit that btnSave_Click later ends with EndEdit.
            _appointment = new Appointment();
            _appointment.ReminderTimeBeforeStart = _schedule.Settings.ReminderTimeBeforeStart;
            _appointment.BeginEdit();
            // This only links the appointment to the collection; btnSave_Click adds it after the
            // schedule confirms the save.
            _appointment.ParentCollection = _ownerCollection;
            _appointment.ReminderSet = _schedule.Settings.SetReminder;

            // InitializeComponent must run before localization, because localization rewrites the
            // controls' text for the schedule's culture. The controls are filled later, in OnLoad.
            InitializeComponent();

            // localize
            C1.Win.Localization.StringsManager.LocalizeControl(
                typeof(C1.Win.MisaVia.Localization.Strings), this, this.GetType(), _schedule.CalendarInfo.CultureInfo);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentForm"/> class.
        /// </summary>
        /// <param name="schedule"><see cref="MisaVia"/> object which owns AppointmentCollection.</param>
        /// <param name="start">value for <see cref="Start"/> appointment's property.</param>
        /// <param name="end">value for <see cref="End"/> appointment's property.</param>
        /// <param name="allDay">value for <see cref="AllDayEvent"/> appointment's property.</param>
        /// <param name="recurring">The appointment in this form is recurring.
        /// If <b>true</b> - process shows dialog for setting the pattern immediately.</param>
        public AppointmentForm(MisaVia schedule, DateTime start, DateTime end, 
                                                    bool allDay, bool recurring)
        {
            _isNew = true;

            _schedule = schedule;
            this.RightToLeft = _schedule.RightToLeft;
            _ownerCollection = _schedule.DataStorage.AppointmentStorage.Appointments;
            _appointment = new Appointment();
            _appointment.ReminderTimeBeforeStart = _schedule.Settings.ReminderTimeBeforeStart;
            _appointment.BeginEdit();
            // Start, end and the all-day flag come from the caller's selection, typically the time
            // range chosen in the schedule view.
            _appointment.Start = start;
            _appointment.End = end;
            _appointment.AllDayEvent = allDay;
            _appointment.ParentCollection = _ownerCollection;
            _appointment.ReminderSet = _schedule.Settings.SetReminder;
            // The result of GetRecurrencePattern is discarded here. The call gives the appointment
            // a pattern, so IsRecurring becomes true and AppointmentForm_Shown opens the
            // recurrence dialog.
            if (recurring)
            {
                _appointment.GetRecurrencePattern();
                _showRecurrence = true;
            }

            InitializeComponent();

            // localize
            C1.Win.Localization.StringsManager.LocalizeControl(
                typeof(C1.Win.MisaVia.Localization.Strings), this, this.GetType(), _schedule.CalendarInfo.CultureInfo);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentForm"/> class.
        /// </summary>
        /// <param name="schedule"><see cref="MisaVia"/> object which owns AppointmentCollection.</param>
        /// <param name="appointment">The <see cref="Appointment"/> object which properties will be 
        /// edited in this form.</param>
        public AppointmentForm(MisaVia schedule, Appointment appointment)
            : this(schedule, appointment, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentForm"/> class.
        /// </summary>
        /// <param name="schedule"><see cref="MisaVia"/> object which owns AppointmentCollection.</param>
        /// <param name="appointment">The <see cref="Appointment"/> object which properties will be 
        /// edited in this form.</param>
        /// <param name="editRecurrence">The appointment in this form is recurring.
        /// If <b>true</b> - process shows <see cref="RecurrenceForm"/> immediately.</param>
        public AppointmentForm(MisaVia schedule, Appointment appointment, 
            bool editRecurrence)
            : this(schedule, appointment, editRecurrence, appointment.ParentCollection == null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppointmentForm"/> class.
        /// </summary>
        /// <param name="schedule"><see cref="MisaVia"/> object which owns AppointmentCollection.</param>
        /// <param name="appointment">The <see cref="Appointment"/> object which properties will be 
        /// edited in this form.</param>
        /// <param name="editRecurrence">The appointment in this form is recurring.
        /// If <b>true</b> - process shows <see cref="RecurrenceForm"/> immediately.</param>
        /// <param name="isNew">Form will edit new or existing appointment.</param>
        public AppointmentForm(MisaVia schedule, Appointment appointment, bool editRecurrence, bool isNew)
        {
            _schedule = schedule;
            this.RightToLeft = _schedule.RightToLeft;
            _ownerCollection = _schedule.DataStorage.AppointmentStorage.Appointments;
            _isNew = isNew;
            // A new appointment is edited directly and attached to the collection. An existing one
            // is copied, and the original is kept in _initialAppointment, so cancelling the form
            // leaves the stored appointment untouched.
            if (isNew)
            {
                _appointment = appointment;
                _appointment.ParentCollection = _ownerCollection; // assign owner collection
            }
            else
            {
                _initialAppointment = appointment;
                _appointment = appointment.Copy();
            }
            // BeginEdit is called on whichever object the controls will edit: the caller's own
            // object when it is new, or the copy otherwise.
            _appointment.BeginEdit();
            if (editRecurrence)
            {
                _appointment.GetRecurrencePattern();
                _showRecurrence = true;
            }

            InitializeComponent();

            // localize
            C1.Win.Localization.StringsManager.LocalizeControl(
                typeof(C1.Win.MisaVia.Localization.Strings), this, this.GetType(), _schedule.CalendarInfo.CultureInfo);
        }

        #region Parameterless constructor

        /// <summary>
        /// Builds and localizes the controls without a schedule or appointment. _schedule and
        /// _appointment stay unset, which is why AppointmentForm_Shown checks _schedule for null.
        /// </summary>
        internal AppointmentForm()
        {
            InitializeComponent();
            
            // localize
            C1.Win.Localization.StringsManager.LocalizeControl(
                typeof(C1.Win.MisaVia.Localization.Strings), this, this.GetType());
        }

        #endregion Parameterless constructor

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Load"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // KeyPreview routes key presses to the form before the focused control, so that
            // cnt_KeyPress can treat Enter as Tab and Escape as close.
            this.KeyPreview = true;
            Initialize();
            // need that for correct calculation of minimum size:
            flowLayoutPanel1.Height = pnPrivate.Location.Y + pnPrivate.Height + 10; // 10 - panel's padding

            // The layout handler is attached after Initialize has chosen which picker panels are
            // visible, so the panel count it uses reflects the final choice.
            flowLayoutPanel1.Layout += new LayoutEventHandler(flowLayoutPanel1_Layout);
            base.OnLoad(e);
        }

        #endregion interface

        /// <summary>
        /// Arranges the flow panel as two columns. Each picker panel gets half the width minus 10
        /// pixels. pnPrivate, the last panel, spans the full width when the number of visible
        /// panels (itself included) is odd, meaning it sits alone on the last row. For example, at
        /// width 600 each half is 290; with pnContact, pnCategory and pnPrivate visible the count
        /// is 3, so pnPrivate gets 590.
        /// </summary>
        void flowLayoutPanel1_Layout(object sender, LayoutEventArgs e)
        {
            int halfW = flowLayoutPanel1.Width / 2 - 10;
            Panel panel1 = pnCategories;
            Panel panel2 = pnCategory;
            Panel panel3 = pnContact;
            Panel panel4 = pnContacts;
            pnResource.Width = pnResources.Width = panel4.Width = panel3.Width = panel2.Width = panel1.Width = halfW;
   
            int vis = 0;
            foreach (var panel in flowLayoutPanel1.Controls)
            {
                if (((Panel)panel).Visible)
                    vis++;
            }
            if (vis % 2 != 0)
                pnPrivate.Width = flowLayoutPanel1.Width - 10;
            else
                pnPrivate.Width = halfW;
        }

        #region utils

        // initialization
        private void Initialize()
        {
            // _initializing stays true until the end of this method, so the chkAllDay assignment
            // below does not shift dates.
            _initializing = true;
            // With large buttons, toolbar images are 32 pixels and both the toolbar and the form
            // grow 16 pixels taller.
            if (_schedule.LargeButtons)
            {
                toolStrip1.SuspendLayout();
                toolStrip1.ImageScalingSize = new Size(32, 32);
                toolStrip1.Size = new Size(toolStrip1.Size.Width, toolStrip1.Size.Height + 16);
                toolStrip1.ResumeLayout();
                toolStrip1.PerformLayout();
                Size = new Size(Size.Width, Size.Height + 16);
                this.ResumeLayout();
            }
            // The print and preview buttons are hidden when the schedule's print info disables
            // those features.
            if (!_schedule.PrintInfo.IsPreviewEnabled)
                btnPreview.Visible = false;
            if (!_schedule.PrintInfo.IsPrintingEnabled)
                btnPrint.Visible = false;

            // The handler is removed before it is added, so there is still only one subscription
            // when btnRecurrence_Click calls Initialize a second time. Dispose removes it for
            // good.
            _schedule.ReminderRemove -= new EventHandler<ReminderEventArgs>(_schedule_ReminderRemove);
            _schedule.ReminderRemove += new EventHandler<ReminderEventArgs>(_schedule_ReminderRemove);
            // 1) properties
            chkPrivate.Checked = _appointment.Private;

            // Both date pickers use the calendar's date format, converted to a picker pattern. The
            // time pickers get the culture, time format and time scale, and each must call
            // Initialize after these are set.
            dpStart.CustomFormat = dpEnd.CustomFormat = Utils.ParseDateFormatIntoDatePattern(_schedule.CalendarInfo.DateFormatString, _schedule.CalendarInfo.CultureInfo);
            tpStart.FormatInfo = tpEnd.FormatInfo = _schedule.CalendarInfo.CultureInfo;
            tpStart.FormatString = tpEnd.FormatString = Utils.ParseTimeFormatIntoTimePattern(_schedule.CalendarInfo.TimeFormatString, _schedule.CalendarInfo.CultureInfo);
            tpStart.TimeScale = tpEnd.TimeScale = _schedule.CalendarInfo.TimeScale;
            tpStart.Initialize();
            tpEnd.Initialize();

            // 2) reminder
            cmbReminder.FormatInfo = _schedule.CalendarInfo.CultureInfo;
            // The reminder combo's items are filled before Duration is assigned further down.
            cmbReminder.PopulateItems();
            chkReminder.Checked = _appointment.ReminderSet;
            _soundFile = _appointment.ReminderSoundFile;

            // importance
            switch (_appointment.Importance)
            {
                case ImportanceEnum.Low:
                    btnLowImportance.Checked = true;
                    break;

                case ImportanceEnum.High:
                    btnHighImportance.Checked = true;
                    break;

                default:
                    break;
            }

            // label
            cmbLabel.DataSource = this._ownerCollection.Labels;
            cmbLabel.DisplayMember = "Text";
            // Labels and statuses are owner-drawn by cmb_DrawItem as a colour swatch followed by
            // text.
            cmbLabel.DrawItem += new DrawItemEventHandler(cmb_DrawItem);
            cmbLabel.DrawMode = DrawMode.OwnerDrawFixed;

            // busy status
            cmbStatus.DataSource = this._ownerCollection.Statuses;
            cmbStatus.DisplayMember = "Text";
            cmbStatus.DrawItem += new DrawItemEventHandler(cmb_DrawItem);
            cmbStatus.DrawMode = DrawMode.OwnerDrawFixed;

            // location
            _schedule.AddLocation(_appointment.Location); // this will add location if needed
            cmbLocation.DataSource = _schedule.Locations;

            // Both the enabled state of the reminder controls and the reminder check follow
            // ReminderSet.
            cmbReminder.Enabled = btnSound.Enabled = chkReminder.Checked = _appointment.ReminderSet;
            cmbReminder.Duration = _appointment.ReminderTimeBeforeStart;

            // When the appointment recurs, this hides the time panel. SetAppointment relies on
            // that to take its times from the pattern.
            UpdateRecurrenceControls();

            _duration = _appointment.Duration;
            // The picker ranges start from the calendar's limits but are widened to include the
            // appointment's own start and end, because a DateTimePicker rejects a Value outside
            // MinDate and MaxDate. For example, a calendar starting on the 10th with an
            // appointment starting on the 5th at 14:00 gives a MinDate of the 5th at 00:00.
            DateTime first = _schedule.CalendarInfo.FirstDate;
            DateTime last = _schedule.CalendarInfo.LastTime;
            // those limits need to shift if appointment is outside of them
            if (_appointment.Start < first)
            {
                first = _appointment.Start.Date;
            }
            dpStart.MinDate = dpEnd.MinDate = first;
            dpStart.MaxDate = dpEnd.MaxDate = last;
            if (_appointment.Start > last)
                dpStart.MaxDate = _appointment.Start;
            if (_appointment.End > last)
                dpEnd.MaxDate = _appointment.End;
            // _initializing is still true at this point, so chkAllDay_CheckedChanged only toggles
            // the time pickers and the title.
            chkAllDay.Checked = _appointment.AllDayEvent;
            SetUpEndDateTimeControls(_appointment.Start, _appointment.End, chkAllDay.Checked, true);

            // The handlers are attached only after the pickers hold their initial values, so none
            // of the assignments above trigger them. TextChanged is wired as well, so a typed time
            // is handled the same way as a picked one.
            dpStart.ValueChanged += new EventHandler(dpStart_ValueChanged);
            tpStart.SelectedIndexChanged += new EventHandler(tpStart_SelectedIndexChanged);
            tpStart.TextChanged += new EventHandler(tpStart_SelectedIndexChanged);
            dpEnd.ValueChanged += new EventHandler(dpEnd_ValueChanged);
            tpEnd.SelectedIndexChanged += new EventHandler(tpEnd_SelectedIndexChanged);
            tpEnd.TextChanged += new EventHandler(tpEnd_SelectedIndexChanged);

            // 3) text and location
            if (_appointment.Label != null)
                cmbLabel.SelectedItem = _appointment.Label;
            // A status that is not one of the list's own objects but has a built-in StatusType is
            // replaced by the collection's status of that type. Custom statuses, and statuses
            // already in the list, are selected as they are.
            if (_appointment.BusyStatus != null)
            {
                // on Load we should show appointment information even if it is invalid
                // (object loaded from XML or set via OM -> cmbStatus does not contain such status)
                // fix for the case if cmbStatus contains correct status with same name (B#226879):
                if (!cmbStatus.Items.Contains(_appointment.BusyStatus) && _appointment.BusyStatus.StatusType != StatusTypeEnum.Custom)
                    cmbStatus.SelectedItem = _ownerCollection.Statuses[_appointment.BusyStatus.StatusType];
                else
                    cmbStatus.SelectedItem = _appointment.BusyStatus;
            }
            // FindStringExact returns -1 when the text is not found, which leaves no location
            // selected.
            cmbLocation.SelectedIndex = cmbLocation.FindStringExact(_appointment.Location);
            txtSubject.Text = _appointment.Subject;
            MakeTitle();

            // Localized text used as item 0 of each single-select combo, meaning "nothing chosen".
            string none = Strings.Labels.Item("None", _schedule.CalendarInfo.CultureInfo);

            MisaViaSettings settings = _schedule.Settings;

            // 4) categories
            _categoryList = new CategoryList(_appointment.Categories.Owner);
            if (settings.AllowCategoriesEditing || (settings.AllowCategoriesMultiSelection && _ownerCollection.Categories.Count > 0))
            {
                // labels and categories
                if (_appointment.Categories != null && _appointment.Categories.Count > 0)
                {
                    foreach (Category category in _appointment.Categories)
                        _categoryList.Add(category);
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
                    // The "None" string sits at index 0, so SelectedIndex 0 means no category;
                    // SetAppointment adds an item only when the index is above 0.
                    List<object> list = new List<object>(); // for adding "none"-item
                    list.Insert(0, none);
                    foreach (object item in _ownerCollection.Categories)
                    {
                        list.Add(item);
                    }
                    cmbCategory.DataSource = list;
                    cmbCategory.DisplayMember = "Text";
                    if (_appointment.Categories != null && _appointment.Categories.Count > 0)
                        cmbCategory.SelectedItem = _appointment.Categories[0];
                    else
                        cmbCategory.SelectedIndex = 0;
                }
            }

            // 5) resources
            _resourceList = new ResourceList(_appointment.Resources.Owner);
            if (settings.AllowResourcesEditing || (settings.AllowResourcesMultiSelection && _ownerCollection.Resources.Count > 0))
            {
                if (_appointment.Resources != null && _appointment.Resources.Count > 0)
                {
                    foreach (Resource resource in _appointment.Resources)
                        _resourceList.Add(resource);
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
                    List<object> list = new List<object>(); // for adding "none"-item
                    list.Insert(0, none);
                    foreach (object item in _ownerCollection.Resources)
                    {
                        list.Add(item);
                    }
                    cmbResource.DataSource = list;
                    cmbResource.DisplayMember = "Text";
                    if (_appointment.Resources != null && _appointment.Resources.Count > 0)
                        cmbResource.SelectedItem = _appointment.Resources[0];
                    else
                        cmbResource.SelectedIndex = 0;
                }
            }

            // 6) contacts
            _contactList = new ContactList(_appointment.Links.Owner);
            if (settings.AllowContactsEditing || (settings.AllowContactsMultiSelection && _ownerCollection.Contacts.Count > 0))
            {
                if (_appointment.Links != null && _appointment.Links.Count > 0)
                {
                    foreach (Contact contact in _appointment.Links)
                        _contactList.Add(contact);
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
                    List<object> list = new List<object>(); // for adding "none"-item
                    list.Insert(0, none);
                    foreach (object item in _ownerCollection.Contacts)
                    {
                        list.Add(item);
                    }
                    cmbContact.DataSource = list;
                    cmbContact.DisplayMember = "Text";
                    if (_appointment.Links != null && _appointment.Links.Count > 0)
                        cmbContact.SelectedItem = _appointment.Links[0];
                    else
                        cmbContact.SelectedIndex = 0;
                }
            }
            // 7) body
            txtBody.Text = _appointment.Body;
            // From here on, toggling chkAllDay adjusts the dates.
            _initializing = false;
        }

        /// <summary>
        /// When the schedule removes a reminder that belongs to this copy or to its original, the
        /// check box is cleared, so a later save writes ReminderSet as false.
        /// </summary>
        void _schedule_ReminderRemove(object sender, ReminderEventArgs e)
        {
            if (e.Reminder != null)
            {
                if (e.Reminder.ParentAppointment == _initialAppointment || e.Reminder.ParentAppointment == _appointment)
                    chkReminder.Checked = false;
            }
        }

        // sets corresponding values for date and time controls 
        private void SetUpEndDateTimeControls(DateTime start, DateTime end, bool allDay, bool initialize)
        {   
            // Sets all four pickers from start, end and the all-day flag with the guard raised,
            // then recomputes _duration. Start and end are first clamped to the pickers' MaxDate.
            _changing = true;
            // dpEnd and tpEnd are dependent from values of dpStart and tpStart, that's why we are using three sequential steps for it
            if (start > dpStart.MaxDate)
            {
                start = dpStart.MaxDate;
            }
            if (end > dpEnd.MaxDate)
            {
                end = dpEnd.MaxDate;
            }
            // The start date also becomes dpEnd.MinDate, before dpEnd.Value is set, so the end
            // date can never be earlier than the start date.
            dpStart.Value = tpStart.FirstDate = dpEnd.MinDate = start.Date;

            // An all-day end is stored as the following midnight, so the end picker shows one day
            // less, but never less than the start day. For example, start Mar 3 with end Mar 5
            // 00:00 shows Mar 4. A zero-length span (end Mar 3) would give Mar 2, which is below
            // MinDate, so the picker shows Mar 3.
            if (allDay)
            {
                if (end.AddDays(-1) < dpEnd.MinDate)
                    dpEnd.Value = dpEnd.MinDate;
                else
                    dpEnd.Value = end.AddDays(-1);
                // On initialization the hidden time pickers get the working-day start, with the
                // end 30 minutes later (9:00 gives 9:30). Otherwise they keep their times of day
                // and move to the new dates.
                if (initialize)
                {
                    TimeSpan workingDayStart = _schedule.CalendarInfo.StartDayTime;
                    tpEnd.FirstDate = tpStart.Value =
                        start.Add(workingDayStart);
                    tpEnd.Value = dpEnd.Value.Add(workingDayStart).AddMinutes(30);
                }
                else
                {
                    tpEnd.FirstDate = tpStart.Value = dpStart.Value.Date.Add(tpStart.Value.TimeOfDay);
                    tpEnd.Value = dpEnd.Value.Date.Add(tpEnd.Value.TimeOfDay);
                }
            }
            else
            {
                // The end time picker's FirstDate is the end's date when the end falls on a later
                // day, and the start otherwise. For example, Mar 3 10:00 to Mar 3 11:00 uses
                // 10:00, while an end on Mar 4 uses Mar 4 00:00.
                dpEnd.Value = end;
                tpStart.Value = start;
                tpEnd.FirstDate = start < end.Date ? end.Date : start;
                tpEnd.Value = end;
            }
            // _duration is read back from the controls through Start and End. The guard is cleared
            // on return, whatever the caller had set.
            _duration = End - Start;
            _changing = false;
        }

        /// <summary>
        /// Copies the controls into _appointment and returns false, changing nothing, if CheckTimes
        /// fails. OnChanged is called after each label or list change.
        /// </summary>
        private bool SetAppointment()
        {
            if (!CheckTimes())
                return false;
            // first set "safe" properties
            _appointment.Private = chkPrivate.Checked;
            _appointment.Subject = txtSubject.Text;
            _appointment.Body = txtBody.Text;
            _appointment.BusyStatus = (Status)cmbStatus.SelectedItem;
            // The label is compared with Equals, so re-saving an unchanged label does not call
            // OnChanged.
            if (cmbLabel.SelectedIndex >= 0 && !((C1.MisaVia.Label)cmbLabel.SelectedItem).Equals(_appointment.Label))
            {
                _appointment.Label = (C1.MisaVia.Label)cmbLabel.SelectedItem;
                _appointment.OnChanged();
            }
            // In single-select mode the categories are rewritten unless they are exactly the one
            // item shown in the combo. For example, two existing categories are reduced to the
            // combo's choice, and "None" (index 0) leaves the list empty.
            if (pnCategory.Visible)
            {
                if (_appointment.Categories.Count != 1 || _appointment.Categories[0] != cmbCategory.SelectedItem)
                {
                    _appointment.Categories.Clear();
                    if (cmbCategory.SelectedIndex > 0)
                        _appointment.Categories.Add((Category)cmbCategory.SelectedItem);
                    _appointment.OnChanged();
                }
            }
            else 
            {
                // In multi-select mode the working list replaces the appointment's categories only
                // when BaseList.AreEqual reports that they differ.
                if (!BaseList<Category>.AreEqual(_categoryList, _appointment.Categories))
                {
                    _appointment.Categories = _categoryList;
                    _appointment.OnChanged();
                }
            }
            if (pnContact.Visible)
            {
                if (_appointment.Links.Count != 1 || _appointment.Links[0] != cmbContact.SelectedItem)
                {
                    _appointment.Links.Clear();
                    if (cmbContact.SelectedIndex > 0)
                        _appointment.Links.Add((Contact)cmbContact.SelectedItem);
                    _appointment.OnChanged();
                }
            }
            else 
            {
                if (!BaseList<Contact>.AreEqual(_contactList, _appointment.Links))
                {
                    _appointment.Links = _contactList;
                    _appointment.OnChanged();
                }
            }
            if (pnResource.Visible)
            {
                if (_appointment.Resources.Count != 1 || _appointment.Resources[0] != cmbResource.SelectedItem)
                {
                    _appointment.Resources.Clear();
                    if (cmbResource.SelectedIndex > 0)
                        _appointment.Resources.Add((Resource)cmbResource.SelectedItem);
                    _appointment.OnChanged();
                }
            }
            else 
            {
                if (!BaseList<Resource>.AreEqual(_resourceList, _appointment.Resources))
                {
                    _appointment.Resources = _resourceList;
                    _appointment.OnChanged();
                }
            }

            // start/end dates depend from recurrence pattern if it presents
            if (chkAllDay.Visible)
            {
                DateTime end;
                // An all-day end is exclusive. For example, pickers showing Mar 3 and Mar 4 store
                // Start as Mar 3 00:00 and End as Mar 5 00:00.
                if (chkAllDay.Checked)
                {
                    _appointment.Start = dpStart.Value.Date;
                    end = dpEnd.Value.Date.AddDays(1);
                }
                else
                {
                    _appointment.Start = dpStart.Value.Date.Add(tpStart.Value.TimeOfDay);
                    end = dpEnd.Value.Date.Add(tpEnd.Value.TimeOfDay);
                }
                // The end is clamped so that it is never before the start.
                _appointment.End = _appointment.Start > end ? _appointment.Start : end;
                _appointment.AllDayEvent = chkAllDay.Checked;
            }
            else
            {
                // 1) if pattern was moved its StartTime and EndTime were changed in the form,
                // that's why we are updating Appointment.Start and Appointment.End from pattern
                RecurrencePattern p = _appointment.GetRecurrencePattern();
                _appointment.Start = p.StartTime;
                DateTime end = p.EndTime;
                _appointment.End = _appointment.Start > end ? _appointment.Start : end;
                // 2) update AllDayEvent according to customized recurrence patter (user may uncheck it in the RecurrenceForm)
                _appointment.AllDayEvent = _appointment.IsPatternAllDay;
            }

            // and then set "unsafe" properites
            if (btnLowImportance.Checked)
                _appointment.Importance = ImportanceEnum.Low;
            else if (btnHighImportance.Checked)
                _appointment.Importance = ImportanceEnum.High;
            else 
                _appointment.Importance = ImportanceEnum.Normal;
            
            // location
            _appointment.Location = cmbLocation.Text;
            //reminder    
            if (chkReminder.Checked)
            {
                _appointment.ReminderPlaySound = true;
                if (cmbReminder.Duration != _appointment.ReminderTimeBeforeStart)
                    _appointment.ReminderTimeBeforeStart = cmbReminder.Duration;
                if (!_appointment.ReminderSoundFile.Equals(_soundFile))
                {
                    if (_soundFile.Length > 0)
                    {
                        _appointment.ReminderOverrideDefault = true;
                        _appointment.ReminderSoundFile = _soundFile;
                    }
                    else
                        _appointment.ReminderPlaySound = false;
                }
                _appointment.ReminderSet = true;
            }
            else
                _appointment.ReminderSet = false;

            return true;
        }

        /// <summary>
        /// Gets the appointment.
        /// </summary>
        /// <value>The appointment.</value>
        public Appointment Appointment
        {
            get
            {
                // After a successful save this is the stored appointment, because btnSave_Click
                // points _appointment at _initialAppointment.
                return _appointment;
            }
        }

        internal MisaVia Schedule
        {
            get
            {
                return _schedule;
            }
        }

        private DateTime Start
        {
            get
            {
                // All-day gives midnight of the start date; otherwise the date comes from dpStart
                // and the time of day from tpStart.
                return chkAllDay.Checked ? dpStart.Value.Date : dpStart.Value.Date.Add(tpStart.Value.TimeOfDay);
            }
        }

        private DateTime End
        {
            get
            {
                // All-day gives midnight after the end date (an end picker showing Mar 4 yields
                // Mar 5 00:00); otherwise the date comes from dpEnd and the time from tpEnd.
                return chkAllDay.Checked ? dpEnd.Value.Date.AddDays(1) : dpEnd.Value.Date.Add(tpEnd.Value.TimeOfDay);
            }
        }

        /// <summary>
        /// Handles DrawItem event for combobox.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DrawItemEventArgs"/> instance containing the event data.</param>
        private void cmb_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Draws a square swatch sized from the row height, then the item text to its right.
            // For a 16-pixel row the outline is 12×12 at (x+2, y+2), the fill is 11×11 at (x+3,
            // y+3), and the text starts at x+16.
            BaseObject obj = (sender as ComboBox).Items[e.Index] as BaseObject;
            e.DrawBackground();
            // draw outline of rectangle filled with color
            using (Pen p = new Pen(Color.Black, 1))
            {
                e.Graphics.DrawRectangle(p, e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);
            }
            e.Graphics.FillRectangle(obj.Brush.Brush, e.Bounds.X + 3, e.Bounds.Y + 3, e.Bounds.Height - 5, e.Bounds.Height - 5);
            using (Brush b = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(obj.ToString(), e.Font, b, e.Bounds.X + e.Bounds.Height, e.Bounds.Y);
            }
            e.DrawFocusRectangle();
        }

        #endregion utils

        #region events

        /// <summary>
        /// Handles Click event for Save toolstrip button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Focus moves to the toolbar before the controls are read, so the control being edited
            // loses focus first.
            toolStrip1.Focus();
            // user can save the appointment if it is valid and doesn't overlap other appointments
            if (!SetAppointment())
                return;
            // The working copy is kept in app so that it can be restored if the schedule rejects
            // the save.
            Appointment app = _appointment;
            // For an existing appointment the copy's values go into the stored object, which
            // becomes _appointment from here on.
            if (_initialAppointment != null)
            {
                _initialAppointment.BeginEdit();
                _initialAppointment.CopyFrom(_appointment, true);
                _appointment = _initialAppointment;
                // now pattern has initial start/end dates, and we need to update them if pattern was moved in the form:
                if (_patternChanged)
                    _appointment.OnChanged();
            }

            // event occurs before saving the appointment to the collection in the Schedule
            if (!_schedule.ConfirmAppointmentSave(_appointment))
            {
                _appointment.CancelEdit();
                _appointment = app;
                txtSubject.Focus();
                return;
            }

            // EndEdit commits the changes. _initialAppointment is cleared first, so a later Delete
            // click just closes the form.
            _initialAppointment = null;
            _appointment.EndEdit();

            // if it is not present in the owner collection then add it there:
            if (!_ownerCollection.Contains(_appointment) &&
                _appointment.RecurrenceState != RecurrenceStateEnum.Exception &&
                _appointment.RecurrenceState != RecurrenceStateEnum.Occurrence)
                _ownerCollection.Add(_appointment);
            DialogResult = DialogResult.OK;
            this.Close();
        }

        // print appointment
        /// <summary>
        /// Handles Click event for Print toolstrip button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Prints the working appointment after copying the controls into it, without saving
            // it.
            if (SetAppointment())
                _schedule.PrintInfo.Print(_appointment);
        }

        /// <summary>
        /// Handles Click event for Print Preview toolstrip button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnPrintPreview_Click(object sender, EventArgs e)
        {
            // Same as printing, but opens a preview of the working appointment.
            if (SetAppointment())
                _schedule.PrintInfo.Preview(_appointment);
        }

        // set recurrence pattern
        /// <summary>
        /// Handles Click event for Recurrence toolstrip button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnRecurrence_Click(object sender, EventArgs e)
        {
            // The pattern is treated as new when the appointment is new or not yet recurring. In
            // that case its start date and times come from the pickers; for example, all-day Mar 3
            // to Mar 4 gives StartTime Mar 3 00:00 and EndTime Mar 5 00:00.
            if (!CheckTimes())
                return;
            bool creatingNew = _isNew || _appointment.RecurrenceState == RecurrenceStateEnum.NotRecurring;
            RecurrencePattern p = _appointment.GetRecurrencePattern();
            if (creatingNew)
            {
                p.PatternStartDate = dpStart.Value.Date;
                if (chkAllDay.Checked)
                {
                    p.StartTime = dpStart.Value.Date;
                    p.EndTime = dpEnd.Value.Date.AddDays(1);
                }
                else
                {
                    p.StartTime = Start;
                    p.EndTime = End;
                }
            }
            // When the pattern belongs to another appointment (this one is an occurrence), the
            // occurrence edit is cancelled. The form then edits a copy of the master, and
            // Initialize reloads the controls from it.
            if (p.ParentAppointment != _appointment)
            {
                // if we are editing occurrence of recurring appoinntment:
                _appointment.CancelEdit();
                _initialAppointment = p.ParentAppointment;
                _appointment = p.ParentAppointment.Copy();
                _appointment.BeginEdit();
                p = _appointment.GetRecurrencePattern();
                Initialize();
            }
            RecurrenceForm form = new RecurrenceForm(_schedule, p, creatingNew);
            form.ShowDialog();
            // On OK, the pickers' ranges widen to cover the pattern start and the start plus its
            // duration. For example, an Apr 1 start with a duration of 2 hours covers up to Apr 1
            // 02:00.
            if (form.DialogResult == DialogResult.OK)
            {
                _changing = true;
                _patternChanged = true;
                DateTime start = p.PatternStartDate;
                if (dpStart.MinDate > start)
                {
                    dpStart.MinDate = start;
                }
                DateTime end = p.PatternStartDate.Add(p.Duration);
                if (dpStart.MaxDate < end)
                {
                    dpStart.MaxDate = end;
                    dpEnd.MaxDate = end;
                }
                dpEnd.MinDate = p.PatternStartDate.Date;
                // The form stays all-day only if both pattern times are midnights and the end
                // minus one day is not before the start. Unchecking the box runs
                // chkAllDay_CheckedChanged, and the call below then overwrites its picker changes.
                if (chkAllDay.Checked)
                {
                    DateTime date = p.EndTime.Date.AddDays(-1);
                    if (p.EndTime != p.EndTime.Date || p.StartTime != p.StartTime.Date || date < p.StartTime)
                        chkAllDay.Checked = false;
                }
                SetUpEndDateTimeControls(p.StartTime, p.EndTime, chkAllDay.Checked, true);
                // Once a pattern is accepted, the form stops treating the appointment as new, so
                // later clicks edit the existing pattern.
                _isNew = false;
                _changing = false;
            }
            else
            {
                // Cancelling the dialog while creating a pattern removes it again, so the
                // appointment returns to non-recurring.
                if (creatingNew)
                    _appointment.ClearRecurrencePattern();
            }
            UpdateRecurrenceControls();
        }

        // updates recurrence controls' caption and visibility
        private void UpdateRecurrenceControls()
        {
            // A recurring appointment shows the pattern's description in place of the time panel.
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

        // high importance
        /// <summary>
        /// Handles Click event for High Importance toolstrip button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnHighImportance_Click(object sender, EventArgs e)
        {
            // The importance buttons toggle and exclude each other; unchecking both means Normal.
            btnHighImportance.Checked = !btnHighImportance.Checked;
            if (btnHighImportance.Checked && btnLowImportance.Checked)
                btnLowImportance.Checked = false;
        }

        // low importance
        /// <summary>
        /// Handles Click event for ButtonLowImportance toolstrip button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnLowImportance_Click(object sender, EventArgs e)
        {
            btnLowImportance.Checked = !btnLowImportance.Checked;
            if (btnLowImportance.Checked && btnHighImportance.Checked)
                btnHighImportance.Checked = false;
        }

        // delete the appointment from the collection and close the form
        /// <summary>
        /// Handles Click event for Delete toolstrip button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // A new appointment, or one without a stored original, is not in the collection, so
            // the form just closes. Otherwise the schedule is asked to confirm before the stored
            // appointment is deleted.
            if (_isNew || _initialAppointment == null)
            {
                this.Close();
                return;
            }
            if (!_schedule.ConfirmAppointmentDelete(this, _initialAppointment))
                return;

            _initialAppointment.Delete();
            this.Close();
        }

        // all day event
        /// <summary>
        /// Handles CheckedChanged event for chkAllDay checkbox.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void chkAllDay_CheckedChanged(object sender, EventArgs e)
        {
            // The time pickers' visibility and the title always follow the check box; the dates
            // change only after Initialize has finished.
            tpEnd.Visible = tpStart.Visible = !chkAllDay.Checked;
            MakeTitle();
            if (!_initializing)
            {
                _changing = true;
                if (chkAllDay.Checked)
                {
                    // Checking the box with an end at midnight moves the shown end date back one
                    // day, because all-day ends display inclusively. For example, 10:00 Mar 3 to
                    // Mar 5 00:00 shows Mar 4, and End then reads Mar 5.
                    if (tpEnd.Value == tpEnd.Value.Date)
                    {
                        if (dpEnd.Value.AddDays(-1) >= dpEnd.MinDate)
                            dpEnd.Value = dpEnd.Value.AddDays(-1);
                    }
                }
                else
                {
                    // Unchecking the box first clamps the time pickers to the date limits.
                    if (tpEnd.Value > dpEnd.MaxDate)
                    {
                        tpEnd.FirstDate = dpEnd.MaxDate.Date;
                        tpEnd.Value = dpEnd.MaxDate;
                    }
                    if (tpStart.Value > dpStart.MaxDate)
                    {
                        tpStart.Value = dpStart.MaxDate;
                    }

                    // The guard is lowered here, so the dpEnd change below runs
                    // dpEnd_ValueChanged, which re-synchronizes all the pickers.
                    _changing = false;
                    // A midnight end time moves the end date forward one day, returning to an
                    // exclusive end. Any other end time is rebuilt from End.
                    if (tpEnd.Value == tpEnd.Value.Date)
                    {
                        if (dpEnd.Value.AddDays(1) <= dpEnd.MaxDate)
                            dpEnd.Value = dpEnd.Value.AddDays(1);
                    }
                    else
                    {
                        tpEnd.FirstDate = Start > dpEnd.Value.Date ? Start : dpEnd.Value.Date;
                        tpEnd.Value = End;
                    }
                }
                // _duration is recomputed from the pickers once they have settled.
                _duration = End - Start;
                _changing = false;
            }
        }

        // select sound for appointment's reminder
        /// <summary>
        /// Handles Click event for Sound button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSound_Click(object sender, EventArgs e)
        {
            // Offers only .wav files. The chosen path is just stored here and is applied in
            // SetAppointment.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = Strings.AppointmentFormStrings.Item("SoundFiles", _schedule.CalendarInfo.CultureInfo) + " (*.wav)|*.wav";
            dialog.Title = Strings.AppointmentFormStrings.Item("Sound", _schedule.CalendarInfo.CultureInfo);
            dialog.RestoreDirectory = true;
            dialog.CheckFileExists = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                _soundFile = dialog.FileName;
            }
        }

        /// <summary>
        /// Handles Click event for select Contacts button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnContacts_Click(object sender, EventArgs e)
        {
            // The dialog receives the working contact list. On OK the text box is refreshed from
            // that list; the appointment itself changes only on save.
            ContactListForm form = new ContactListForm(_schedule, _contactList);
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                txtContacts.Text = _contactList.ToString();
            }
        }

        /// <summary>
        /// Handles Click event for select Categories button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCategories_Click(object sender, EventArgs e)
        {
            // Same as contacts, using the working category list.
            CategoryListForm form = new CategoryListForm(_schedule, _categoryList);
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                txtCategories.Text = _categoryList.ToString();
            }
        }

        /// <summary>
        /// Handles Click event for select Resources button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnResources_Click(object sender, EventArgs e)
        {
            // Same as contacts, using the working resource list.
            ResourceListForm form = new ResourceListForm(_schedule, _resourceList);
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                txtResources.Text = _resourceList.ToString();
            }
        }

        private void chkReminder_CheckedChanged(object sender, EventArgs e)
        {
            // The lead-time combo and the sound button are usable only while the reminder is on.
            cmbReminder.Enabled = btnSound.Enabled = chkReminder.Checked;
        }

        // process start/end date/time pickers' events:
        private void dpStart_ValueChanged(object sender, EventArgs e)
        {
            // Moving the start date keeps _duration. For example, Mar 3 10:00 with 1:30 moved to
            // Mar 6 gives an end of Mar 6 11:30.
            if (!_changing)
            {
                _changing = true;
                DateTime start = Start;
                SetUpEndDateTimeControls(start, start.Add(_duration), chkAllDay.Checked, false);
                _changing = false;
            }
        }

        private void dpEnd_ValueChanged(object sender, EventArgs e)
        {
            // Changing the end date keeps the start; SetUpEndDateTimeControls recomputes _duration
            // from the new end.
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
        /// A new start time, clamped to dpStart.MaxDate, shifts the end by _duration, clamped to
        /// dpEnd.MaxDate. _duration is then recomputed, so it shrinks when clamping occurred. For
        /// example, 23:00 plus 2 hours gives an end on the next day at 01:00, with tpEnd.FirstDate
        /// at that day's midnight.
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
                    tpStart.FirstDate = start.Date;
                    tpStart.Value = start;
                }
                DateTime end = start.Add(_duration);
                if (end > dpEnd.MaxDate)
                {
                    end = dpEnd.MaxDate;
                }
                dpEnd.MinDate = start.Date;
                tpEnd.FirstDate = start < end.Date ? end.Date : start;
                dpEnd.Value = tpEnd.Value = end;
                _duration = end - start;
                _changing = false;
            }
        }

        /// <summary>
        /// The end is read from tpEnd.Value, which carries its date, and copied to dpEnd. The
        /// resulting span can be negative; CheckTimes rejects an end before the start on save.
        /// </summary>
        private void tpEnd_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_changing)
            {
                _changing = true;
                DateTime end = tpEnd.Value;
                if (end > dpEnd.MaxDate)
                {
                    end = dpEnd.MaxDate;
                    tpEnd.FirstDate = end.Date;
                    tpEnd.Value = end;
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

        // Saves appointment to file
        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            // The finally block clears _saving on every exit, including the early return and any
            // exception from Export.
            try
            {
                if (_saving || !this.SetAppointment())
                    return;
                _saving = true;
                this._schedule.Export(_appointment, Strings.AppointmentFormStrings.Item("SaveAppointment", _schedule.CalendarInfo.CultureInfo));
            }
            finally
            {
                _saving = false;
            }
        }

        private void txtBody_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Passes the clicked link's text to Process.Start.
            System.Diagnostics.Process.Start(e.LinkText);
        }

        // should we close popup form by pressing ESC
        private void cnt_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus to the next control by sending Tab, except in the body, where it
            // stays in the text. Escape closes the form unless CanCloseForm says the focused
            // control needs the key.
            if (e.Handled) return;
            Control focused = GetFocusedControl();
            if (e.KeyChar == (char)13 && focused != this.txtBody)
            {
                SendKeys.Send("{TAB}");
            }
            else if (e.KeyChar == (char)System.Windows.Forms.Keys.Escape && CanCloseForm(focused))
            {
                this.Close();
            }
        }

        // validate start/end dates/times
        private bool CheckTimes()
        {
            // The reminder lead time is checked first, using the IncorrectDuration message.
            string message = Strings.RecurrenceFormStrings.Item("IncorrectDuration", _schedule.CalendarInfo.CultureInfo);
            if (!cmbReminder.IsValid())
            {
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cmbReminder.Focus();
                return false;
            }

            DateTime start, end;
            // An empty start text is refilled from the picker's current value. Reading Value
            // inside the try turns unparsable text into the IncorrectStart warning.
            try { if (string.IsNullOrEmpty(this.tpStart.Text))
                    tpStart.Text = tpStart.Value.ToString(tpStart.FormatString, tpStart.FormatInfo);
                start = tpStart.Value; }
            catch
            {
                message = Strings.RecurrenceFormStrings.Item("IncorrectStart", _schedule.CalendarInfo.CultureInfo);
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tpStart.Focus();
                return false;
            }
            // An empty end text is rejected outright, unlike the start.
            try { if (string.IsNullOrEmpty(this.tpEnd.Text))
                {
                    message = Strings.RecurrenceFormStrings.Item("IncorrectEnd", _schedule.CalendarInfo.CultureInfo);
                    MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    tpEnd.Focus();
                    return false;
                }
                end = tpEnd.Value; }
            catch
            {
                message = Strings.RecurrenceFormStrings.Item("IncorrectEnd", _schedule.CalendarInfo.CultureInfo);
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                tpEnd.Focus();
                return false;
            }
            // All-day compares dates only, so a one-day event (same start and end date) passes.
            // Equal start and end pass; only an end before the start fails.
            if (chkAllDay.Checked)
            {
                start = dpStart.Value.Date;
                end = dpEnd.Value.Date;
            }
            else
            {
                start = dpStart.Value.Date.Add(tpStart.Value.TimeOfDay);
                end = dpEnd.Value.Date.Add(tpEnd.Value.TimeOfDay);
            }
            if (end < start)
            {
                message = Strings.AppointmentFormStrings.Item("InvalidTimeError", _schedule.CalendarInfo.CultureInfo);
                MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            return true;
        }

        // sets title of the form
        private void MakeTitle()
        {
            // The title reads "<subject or Untitled> - <Event or Appointment>", localized, with
            // Event used for all-day.
            if (!string.IsNullOrEmpty(txtSubject.Text))
                this.Text = txtSubject.Text;
            else
                this.Text = Strings.AppointmentFormStrings.Item("Untitled", _schedule.CalendarInfo.CultureInfo);
            if (chkAllDay.Checked)
                this.Text += " - " + Strings.AppointmentFormStrings.Item("Event", _schedule.CalendarInfo.CultureInfo);
            else
                this.Text += " - " + Strings.AppointmentFormStrings.Item("Appointment", _schedule.CalendarInfo.CultureInfo);
        }
        #endregion events

        #region keystroke

        /// <summary>
        /// Returns the control that owns the native focus window, or null when nothing has focus.
        /// FromChildHandle walks up the parent windows when the focused window is not itself a
        /// control.
        /// </summary>
        internal static Control GetFocusedControl()
        {
            IntPtr hWnd = User32.GetFocus();
            if (hWnd != IntPtr.Zero)
            {
                Control c = Control.FromHandle(hWnd);
                if (c == null)
                    c = FromChildHandle(hWnd);
                return c;
            }
            return null;
        }

        private void AppointmentForm_Shown(object sender, EventArgs e)
        {
            // The recurrence dialog opens only after the form is visible, and only for a recurring
            // appointment that a constructor asked to edit.
            if (_schedule != null && !this.DesignMode && _appointment.IsRecurring && _showRecurrence)
                btnRecurrence_Click(this, null);
        }

        /// <summary>
        /// Escape should not close the form while a date picker has focus, or a combo is dropped
        /// down or is a DropDownList. Any other control allows it.
        /// </summary>
        internal static bool CanCloseForm(Control control)
        {
            if (control is DateTimePicker)
                return false;
            ComboBox comboBox = control as ComboBox;
            if (comboBox != null)
            {
                if (comboBox.DroppedDown || comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
                    return false;
            }
            return true;
        }

        #endregion keystroke

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing stops the schedule from holding on to this form and calling into
                // it after disposal.
                if (_schedule != null)
                    _schedule.ReminderRemove -= new EventHandler<ReminderEventArgs>(_schedule_ReminderRemove);
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region initialization
        private System.ComponentModel.IContainer components;
        private TimeSpanComboBox cmbReminder;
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
        private C1.Win.MisaVia.C1TimePicker tpEnd;
        private C1.Win.MisaVia.C1TimePicker tpStart;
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
        /// <summary>
        /// Starts true so that chkAllDay changes made before Initialize completes do not shift
        /// dates.
        /// </summary>
        private bool _initializing = true;

        /// <summary>
        /// Creates and arranges the controls and applies the form's resources. The time pickers
        /// start with a 30-minute scale, which Initialize replaces with the calendar's scale.
        /// </summary>
        private void InitializeComponent()
        {
            this.RightToLeftLayout = true;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppointmentForm));
            this.cmbLabel = new ComboBox();
            this.cmbLocation = new ComboBox();
            this.txtSubject = new TextBox();
            this.lblLabel = new Label();
            this.lblLocation = new Label();
            this.lblSubject = new Label();
            this.pnRecurrence = new Panel();
            this.label1 = new Label();
            this.lblRecurrenceMaster = new Label();
            this.pnTime = new Panel();
            this.dpEnd = new DateTimePicker();
            this.dpStart = new DateTimePicker();
            this.chkAllDay = new CheckBox();
            this.lblEnd = new Label();
            this.lblStart = new Label();
            this.pnProps = new Panel();
            this.pnPropsBody = new Panel();
            this.txtBody = new RichTextBox();
            this.pnPropsTop = new Panel();
            this.chkReminder = new CheckBox();
            this.btnSound = new Button();
            this.cmbStatus = new ComboBox();
            this.lblAvailability = new Label();
            this.groupBox2 = new GroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.pnContacts = new Panel();
            this.btnContacts = new Button();
            this.txtContacts = new TextBox();
            this.pnContact = new Panel();
            this.cmbContact = new ComboBox();
            this.lblContact = new Label();
            this.pnCategories = new Panel();
            this.btnCategories = new Button();
            this.txtCategories = new TextBox();
            this.pnCategory = new Panel();
            this.cmbCategory = new ComboBox();
            this.lblCategory = new Label();
            this.pnResources = new Panel();
            this.btnResources = new Button();
            this.txtResources = new TextBox();
            this.pnResource = new Panel();
            this.cmbResource = new ComboBox();
            this.lblResource = new Label();
            this.pnPrivate = new Panel();
            this.chkPrivate = new CheckBox();
            this.toolStrip1 = new ToolStrip();
            this.btnSave = new ToolStripButton();
            this.btnSaveAs = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnPrint = new ToolStripButton();
            this.btnPreview = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.btnRecurrence = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.btnHighImportance = new ToolStripButton();
            this.btnLowImportance = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.btnDelete = new ToolStripButton();
            this.pnSubject = new Panel();
            this.groupBox1 = new GroupBox();
            this.cmbReminder = new TimeSpanComboBox();
            this.tpEnd = new C1.Win.MisaVia.C1TimePicker();
            this.tpStart = new C1.Win.MisaVia.C1TimePicker();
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
            this.cmbLabel.DropDownStyle = ComboBoxStyle.DropDownList;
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
            this.txtSubject.TextChanged += new EventHandler(this.txtSubject_TextChanged);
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
            this.dpEnd.Format = DateTimePickerFormat.Custom;
            resources.ApplyResources(this.dpEnd, "dpEnd");
            this.dpEnd.Name = "dpEnd";
            // 
            // dpStart
            // 
            this.dpStart.Format = DateTimePickerFormat.Custom;
            resources.ApplyResources(this.dpStart, "dpStart");
            this.dpStart.Name = "dpStart";
            // 
            // chkAllDay
            // 
            resources.ApplyResources(this.chkAllDay, "chkAllDay");
            this.chkAllDay.Name = "chkAllDay";
            this.chkAllDay.UseVisualStyleBackColor = true;
            this.chkAllDay.CheckedChanged += new EventHandler(this.chkAllDay_CheckedChanged);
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
            this.txtBody.LinkClicked += new LinkClickedEventHandler(this.txtBody_LinkClicked);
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
            this.chkReminder.CheckedChanged += new EventHandler(this.chkReminder_CheckedChanged);
            // 
            // btnSound
            // 
            this.btnSound.Image = global::C1.Win.MisaVia.Properties.Resources.sound1;
            resources.ApplyResources(this.btnSound, "btnSound");
            this.btnSound.Name = "btnSound";
            this.btnSound.UseVisualStyleBackColor = true;
            this.btnSound.Click += new EventHandler(this.btnSound_Click);
            // 
            // cmbStatus
            // 
            this.cmbStatus.DropDownStyle = ComboBoxStyle.DropDownList;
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
            this.btnContacts.Click += new EventHandler(this.btnContacts_Click);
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
            this.cmbContact.DropDownStyle = ComboBoxStyle.DropDownList;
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
            this.btnCategories.Click += new EventHandler(this.btnCategories_Click);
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
            this.cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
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
            this.btnResources.Click += new EventHandler(this.btnResources_Click);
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
            this.cmbResource.DropDownStyle = ComboBoxStyle.DropDownList;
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
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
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
            this.toolStrip1.RenderMode = ToolStripRenderMode.Professional;
            // 
            // btnSave
            // 
            this.btnSave.Image = global::C1.Win.MisaVia.Properties.Resources.save;
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.btnSaveAs, "btnSaveAs");
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Click += new EventHandler(this.btnSaveAs_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnPrint
            // 
            this.btnPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPrint.Image = global::C1.Win.MisaVia.Properties.Resources.print;
            resources.ApplyResources(this.btnPrint, "btnPrint");
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // btnPreview
            // 
            this.btnPreview.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPreview.Image = global::C1.Win.MisaVia.Properties.Resources.Preview;
            this.btnPreview.Name = "btnPreview";
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.Click += new EventHandler(this.btnPrintPreview_Click);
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
            this.btnRecurrence.Click += new EventHandler(this.btnRecurrence_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // btnHighImportance
            // 
            this.btnHighImportance.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnHighImportance.Image = global::C1.Win.MisaVia.Properties.Resources.importance_up;
            resources.ApplyResources(this.btnHighImportance, "btnHighImportance");
            this.btnHighImportance.Name = "btnHighImportance";
            this.btnHighImportance.Click += new EventHandler(this.btnHighImportance_Click);
            // 
            // btnLowImportance
            // 
            this.btnLowImportance.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnLowImportance.Image = global::C1.Win.MisaVia.Properties.Resources.importance_down;
            resources.ApplyResources(this.btnLowImportance, "btnLowImportance");
            this.btnLowImportance.Name = "btnLowImportance";
            this.btnLowImportance.Click += new EventHandler(this.btnLowImportance_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnDelete.Image = global::C1.Win.MisaVia.Properties.Resources.delete;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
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
            this.tpEnd.FirstDate = System.DateTime.Parse("0001-01-01T00:00:00.0000000");
            this.tpEnd.Name = "tpEnd";
            this.tpEnd.TimeScale = System.TimeSpan.Parse("00:30:00");
            // 
            // tpStart
            // 
            this.tpStart.CausesValidation = false;
            resources.ApplyResources(this.tpStart, "tpStart");
            this.tpStart.FirstDate = System.DateTime.Parse("0001-01-01T00:00:00.0000000");
            this.tpStart.Name = "tpStart";
            this.tpStart.TimeScale = System.TimeSpan.Parse("00:30:00");
            // 
            // AppointmentForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.pnProps);
            this.Controls.Add(this.pnTime);
            this.Controls.Add(this.pnRecurrence);
            this.Controls.Add(this.pnSubject);
            this.Controls.Add(this.toolStrip1);
            this.Name = "AppointmentForm";
            this.Shown += new EventHandler(this.AppointmentForm_Shown);
            this.KeyPress += new KeyPressEventHandler(this.cnt_KeyPress);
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
