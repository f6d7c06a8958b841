/*
 * Shows a window listing the schedule's due reminders, each with a live "due in" text, and lets
 * the user dismiss, snooze or open them. The _reminders list and the list view are kept in step,
 * and each list item's Tag holds its Reminder object. ReminderFire adds entries and the
 * collection's snooze, change and remove events take them out; both paths marshal to the UI thread
 * through Invoke. The constructor only snapshots and subscribes, so Initialize must be called to
 * fill the list and show or hide the window. A timer refreshes the times while the window is
 * visible, a user close only hides it, and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Media;
using System.ComponentModel;
using C1.MisaVia;
using C1.Win.MisaVia.Localization;
using C1.Win.Localization;

namespace C1.Win.MisaVia.Forms
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    [EndUserLocalizeOptions()]
    internal class ReminderForm : Form
    {
        /// <summary>
        /// The schedule's reminder collection. It is kept so that Dispose can detach the three
        /// handlers added in the constructor.
        /// </summary>
        ReminderCollection _collection;
        /// <summary>
        /// The reminders currently shown, in step with lstReminders. AddReminder and RemoveReminder
        /// check Contains against this list, so one reminder never appears twice.
        /// </summary>
        internal List<Reminder> _reminders;
        /// <summary>
        /// The owning schedule. It supplies the culture, date and time formats, edit options and
        /// the AppointmentChanged event.
        /// </summary>
        [EndUserLocalizeOptions(true)]
        MisaVia _schedule;

        /// <summary>
        /// Only snapshots the active reminders and subscribes to events; the list view stays empty
        /// until Initialize runs.
        /// </summary>
        public ReminderForm(MisaVia schedule)
        {
            _schedule = schedule;
            Owner = _schedule.ParentForm;
            RightToLeft = _schedule.RightToLeft;

            // Only reminders active right now are taken; ones that come due later arrive through
            // ReminderFire.
            _collection = _schedule.DataStorage.Reminders;
            _reminders = new List<Reminder>();
            foreach(Reminder rem in _collection)
                if(rem.IsActive)
                    _reminders.Add(rem);

            // Each of these events makes the reminder leave this window; Dispose removes the same
            // four subscriptions.
            _collection.ReminderSnooze += new EventHandler<ReminderEventArgs>(_collection_ReminderSnooze);
            _collection.ReminderChange += new EventHandler<ReminderEventArgs>(_collection_ReminderChange);
            _collection.ReminderRemove += new EventHandler<ReminderEventArgs>(_collection_ReminderRemove);
            _schedule.AppointmentChanged += new EventHandler<AppointmentEventArgs>(_schedule_AppointmentChanged);

            InitializeComponent();

            // Localization runs after InitializeComponent because it works on the controls that
            // call creates.
            StringsManager.LocalizeControl(typeof(Strings), this, this.GetType(), _schedule.CalendarInfo.CultureInfo);
            lblSubject.Font = new Font(this.Font, FontStyle.Bold);
            cmbReminder.Culture = _schedule.CalendarInfo.CultureInfo;
            cmbReminder.Initialize(false);
            cmbReminder.SelectedIndex = 0;
            // KeyPreview lets the form's KeyPress handler, cnt_KeyPress, see Escape before the
            // focused child control does.
            KeyPreview = true;
        }

        /// <summary>
        /// Leaves _schedule, _collection and _reminders unset and subscribes to nothing; Dispose
        /// skips its cleanup because _schedule is null.
        /// </summary>
        internal ReminderForm()
        {
            InitializeComponent();

            StringsManager.LocalizeControl(typeof(Strings), this, this.GetType());
            lblSubject.Font = new Font(this.Font, FontStyle.Bold);
            cmbReminder.Initialize(false);
            cmbReminder.SelectedIndex = 0;
            KeyPreview = true;
        }

        /// <summary>
        /// CreateHandle comes first so that InvokeRequired is reliable for calls from other threads
        /// even while the form has never been shown.
        /// </summary>
        public void Initialize()
        {
            CreateHandle();
            foreach(Reminder rem in _reminders)
            {
                ListViewItem item = new ListViewItem(new string[]{rem.Caption, ""});
                item.Tag = rem;
                lstReminders.Items.Add(item);
            }

            if(_reminders.Count > 0)
            {
                // Called with nulls to set the title and disable the buttons, since nothing is
                // selected yet. The time column stays empty until Show raises VisibleChanged,
                // which runs timerRefresh_Tick.
                lstReminders_SelectedIndexChanged(null, null);
                Show();
                timerRefresh.Enabled = true;
            }
            else
                Hide();
        }

        /// <summary>
        /// Suppresses the context menu when no row is selected, so Open always has something to act
        /// on.
        /// </summary>
        void _cntMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(lstReminders.SelectedIndices.Count == 0)
                e.Cancel = true;
        }

        void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Does nothing unless the schedule is enabled and its edit options include
            // AllowAppointmentEdit.
            if(!_schedule.Enabled || (_schedule.EditOptions & EditOptions.AllowAppointmentEdit) == 0)
                return;

            foreach(ListViewItem li in lstReminders.SelectedItems)
            {
                Reminder rem = (Reminder)li.Tag;
                // Skips an appointment whose editor is already open and only brought forward, or
                // one that OnBeforeAppointmentShow rejects. Otherwise each selected item gets its
                // own non-modal editor.
                if(_schedule.ActivateOpenedAppointmentForm(rem.ParentAppointment)
                    || !_schedule.OnBeforeAppointmentShow(_schedule, rem.ParentAppointment))
                    continue;

                AppointmentForm frm = new AppointmentForm(_schedule, rem.ParentAppointment);
                frm.Show();
                frm.BringToFront();
            }
        }

        /// <summary>
        /// Remove, change and snooze events from the collection all take the reminder off this
        /// window; RemoveReminder ignores ones not shown.
        /// </summary>
        void _collection_ReminderRemove(object sender, ReminderEventArgs e)
        {
            RemoveReminder(e.Reminder);
        }

        void _collection_ReminderChange(object sender, ReminderEventArgs e)
        {
            RemoveReminder(e.Reminder);
        }

        void _collection_ReminderSnooze(object sender, ReminderEventArgs e)
        {
            RemoveReminder(e.Reminder);
        }

        internal void ReminderFire(Reminder reminder)
        {
            AddReminder(reminder);
        }

        /// <summary>
        /// Returns true only if the reminder was shown. A call from another thread is re-run on the
        /// UI thread and its boxed bool is unboxed. When the last entry goes, the form hides.
        /// </summary>
        bool RemoveReminder(Reminder reminder)
        {
            if(InvokeRequired)
                return (bool)Invoke(new _removeDelegate(this.RemoveReminder), reminder);
            
            if(_reminders.Contains(reminder))
            {
                // The first selected index is captured before removal, because removing a selected
                // item changes the selection. It defaults to 0 when nothing is selected.
                int selIndex = lstReminders.SelectedItems.Count > 0 ? lstReminders.SelectedIndices[0] : 0;
                foreach(ListViewItem li in lstReminders.Items)
                {
                    if(li.Tag == reminder)
                    {
                        lstReminders.Items.Remove(li);
                        break;
                    }
                }
                _reminders.Remove(reminder);
                if(_reminders.Count > 0)
                {
                    if(lstReminders.SelectedItems.Count == 0)
                    {
                        // Clamped to the new last index. Example: with three rows, removing the
                        // selected row 2 leaves two, so row 1 is selected. Selecting raises
                        // SelectedIndexChanged, which refreshes the title.
                        selIndex = selIndex > _reminders.Count - 1 ? _reminders.Count - 1 : selIndex;
                        lstReminders.Items[selIndex].Selected = true;
                    }
                    else
                        RefreshText();
                }
                else
                    Hide();
                return true;
            }
            return false;
        }

        /// <summary>
        /// A reminder that is already shown is not added again and plays no sound, but the form is
        /// still shown. A new one goes to the top, and its due text is computed at once.
        /// </summary>
        void AddReminder(Reminder reminder)
        {
            if(InvokeRequired)
            {
                Invoke(new _addDelegate(this.AddReminder), reminder);
                return;
            }
            if(!_reminders.Contains(reminder))
            {
                _reminders.Add(reminder);
                ListViewItem item = new ListViewItem(new string[]{reminder.Caption, ""});
                item.Tag = reminder;
                lstReminders.Items.Insert(0, item);
                item.SubItems[1].Text = TimeTo(reminder);
                if(reminder.ParentAppointment.ReminderPlaySound)
                {
                    // A custom file is used only when the appointment overrides the default, names
                    // a file and that file exists; otherwise the system exclamation plays.
                    if(reminder.ParentAppointment.ReminderOverrideDefault && reminder.ParentAppointment.ReminderSoundFile.Length > 0 && 
                        System.IO.File.Exists(reminder.ParentAppointment.ReminderSoundFile))
                    {
                        try
                        {
                            SoundPlayer sp = new SoundPlayer(reminder.ParentAppointment.ReminderSoundFile);
                            sp.Play();
                        }
                        catch
                        {
                            // If creating or playing the file's player throws, a SoundPlayer
                            // created with no file is played instead.
                            new SoundPlayer().Play();
                        }
                    }
                    else
                        SystemSounds.Exclamation.Play();
                }
                // An existing selection is kept. Only when nothing is selected does the new row
                // become selected, which refreshes the title through the selection handler.
                if(lstReminders.SelectedItems.Count == 0)
                    item.Selected = true;
                else
                    RefreshText();
            }
            // Runs even for a duplicate. A change to visible triggers VisibleChanged, which
            // refreshes all times and restarts the timer.
            Show();
        }

        /// <summary>
        /// Each pass removes _reminders[0] before calling Dismiss, so the loop advances. Any later
        /// collection event for that reminder finds it gone, and RemoveReminder returns false.
        /// </summary>
        private void btnDismissAll_Click(object sender, EventArgs e)
        {
            while(_reminders.Count>0)
            {
                Reminder r = _reminders[0];
                RemoveReminder(r);
                r.Dismiss();
            }
        }

        private void btnDismiss_Click(object sender, EventArgs e)
        {
            if(lstReminders.SelectedItems.Count > 0)
            {
                // The selected reminders are copied first because RemoveReminder deletes rows and
                // so changes SelectedItems during the loop.
                List<Reminder> list = new List<Reminder>();
                foreach(ListViewItem li in lstReminders.SelectedItems)
                    list.Add((Reminder)li.Tag);
                foreach(Reminder r in list)
                {
                    RemoveReminder(r);
                    r.Dismiss();
                }
            }
        }

        private void btnSnooze_Click(object sender, EventArgs e)
        {
            if(lstReminders.SelectedItems.Count > 0)
            {
                // If the picker's text is not a valid interval, a message shows that text, focus
                // returns to the picker and nothing is snoozed.
                if(!cmbReminder.Validate(false))
                {
                    MessageBox.Show(string.Format(Strings.Reminder.Item("InvalidTime", _schedule.CalendarInfo.CultureInfo), cmbReminder.Text),
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    cmbReminder.Focus();
                    return;
                }
                // The same interval applies to every selected reminder; each is taken off the
                // window before Snooze is called on it.
                TimeSpan timeSpan = cmbReminder.SelectedInterval;
                List<Reminder> list = new List<Reminder>();
                foreach(ListViewItem li in lstReminders.SelectedItems)
                    list.Add((Reminder)li.Tag);
                foreach(Reminder r in list)
                {
                    RemoveReminder(r);
                    r.Snooze(timeSpan);
                }
            }
        }

        /// <summary>
        /// With more than one reminder the title is the formatted count; with one or zero it is the
        /// single-reminder text.
        /// </summary>
        void RefreshText()
        {
            if(_reminders.Count > 1)
                Text = string.Format(Strings.Reminder.Item("RemindersNumber", _schedule.CalendarInfo.CultureInfo), _reminders.Count);
            else
                Text = Strings.Reminder.Item("OneReminder", _schedule.CalendarInfo.CultureInfo);
        }

        /// <summary>
        /// All the buttons and the picker are enabled only while some row is selected. Exactly one
        /// selected row shows its details, with subject and location cut to 32 characters plus
        /// "..." (a 40-character subject shows its first 32). Two or more show a count instead. The
        /// snooze picker resets to its first entry on every change.
        /// </summary>
        private void lstReminders_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshText();
            if(lstReminders.SelectedItems.Count == 0)
                btnDismissAll.Enabled = btnDismiss.Enabled = btnSnooze.Enabled = btnOpen.Enabled = cmbReminder.Enabled = false;
            else
            {
                // Makes Snooze appear as the default button while rows are selected.
                btnSnooze.NotifyDefault(true);
                btnDismissAll.Enabled = btnDismiss.Enabled = btnSnooze.Enabled = btnOpen.Enabled = cmbReminder.Enabled = true;
            }
            if(lstReminders.SelectedItems.Count == 1)
            {
                Reminder reminder = (Reminder)lstReminders.SelectedItems[0].Tag;
                if(reminder.Caption.Length > 32)
                    lblSubject.Text = reminder.Caption.Substring(0, 32) + "...";
                else
                    lblSubject.Text = reminder.Caption;
                lblStartValue.Text = reminder.ParentAppointment.Start.ToString(_schedule.CalendarInfo.DateFormatString, _schedule.CalendarInfo.CultureInfo) 
                    + " " + reminder.ParentAppointment.Start.ToString(_schedule.CalendarInfo.TimeFormatString, _schedule.CalendarInfo.CultureInfo);
                // The location caption is hidden when the location is empty, while its value label
                // stays visible with empty text.
                lblLocation.Visible = !string.IsNullOrEmpty(reminder.ParentAppointment.Location);
                if(reminder.ParentAppointment.Location.Length > 32)
                    lblLocationValue.Text = reminder.ParentAppointment.Location.Substring(0, 32) + "...";
                else
                    lblLocationValue.Text = reminder.ParentAppointment.Location;
                lblStartValue.Visible = lblLocationValue.Visible = lblStart.Visible = true;
                lstReminders.Select();
            }
            else
            {
                lblSubject.Text = string.Format(Strings.Reminder.Item("SelectedRemindersNumber", _schedule.CalendarInfo.CultureInfo), lstReminders.SelectedIndices.Count);
                lblStartValue.Visible = lblLocationValue.Visible = lblStart.Visible = lblLocation.Visible = false;
            }
            cmbReminder.SelectedIndex = 0;
        }

        /// <summary>
        /// Only a user close is cancelled and turned into Hide, so the form and its subscriptions
        /// survive. Closes for other reasons go through.
        /// </summary>
        void ReminderForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if(e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        void ReminderForm_VisibleChanged(object sender, EventArgs e)
        {
            // The null check covers the parameterless constructor. Becoming visible refreshes the
            // times at once, then every 15 seconds; hiding stops the timer.
            if(Visible && _schedule != null)
            {
                timerRefresh_Tick(null, null);
                timerRefresh.Enabled = true;
            }
            else
                timerRefresh.Enabled = false;
        }

        /// <summary>
        /// Recomputes each row's due text from its Tag; the subject column is left as it is.
        /// </summary>
        void timerRefresh_Tick(object sender, EventArgs e)
        {
            for(int i=0; i<lstReminders.Items.Count; i++)
            {
                ListViewItem item = lstReminders.Items[i];
                item.SubItems[1].Text = TimeTo((Reminder)item.Tag);
            }
        }

        /// <summary>
        /// Matches rows by reference between the changed appointment's Reminder and each Tag. It
        /// updates the subject and reruns the selection handler so the detail labels follow.
        /// </summary>
        void _schedule_AppointmentChanged(object sender, AppointmentEventArgs e)
        {
            for(int i=0; i<lstReminders.Items.Count; i++)
            {
                var li = lstReminders.Items[i];
                if(e.Appointment.Reminder == li.Tag)
                {
                    li.SubItems[0].Text = ((Reminder)li.Tag).Caption;
                    lstReminders_SelectedIndexChanged(null, null);
                }
            }
        }

        /// <summary>
        /// Shared by the list view and the snooze picker. Enter clicks Snooze, and Escape hides the
        /// form when AppointmentForm.CanCloseForm allows it for that control.
        /// </summary>
        private void cmbReminder_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(e.KeyChar == '\r')
                btnSnooze.PerformClick();
            else if(e.KeyChar == (char)(int)Keys.Escape && AppointmentForm.CanCloseForm(cmbReminder))
                Hide();
        }

        /// <summary>
        /// Form-level handler, reached before child controls because KeyPreview is on. Escape is
        /// checked against whichever control has focus.
        /// </summary>
        private void cnt_KeyPress(object sender, KeyPressEventArgs e)
        {
            Control c = AppointmentForm.GetFocusedControl();
            if(e.KeyChar == (char)(int)Keys.Escape && AppointmentForm.CanCloseForm(c))
                Hide();
        }

        /// <summary>
        /// Builds the due text in the largest whole unit: days, then hours, then minutes, each
        /// truncated. Example: start 2h30m ahead gives ts = 2:30:57, TotalHours 2.5 becomes 2, so
        /// the NHours text is formatted with 2. A span of 57 seconds or less gives "Now". Between
        /// 57 and 60 seconds no unit matches and the text stays empty.
        /// </summary>
        string TimeTo(Reminder reminder)
        {
            TimeSpan ts;
            bool overdue = false;
            // Local time, compared with the appointment's Start as a local value.
            DateTime now = DateTime.UtcNow.ToLocalTime();
            // The 57-second margin decides overdue. Example: Start 30 s ago gives start 27 s
            // ahead, not overdue, and ts = 27 s, so "Now". Start 2 minutes ago is overdue with ts
            // = 2:00 measured from the unshifted Start.
            DateTime start = reminder.ParentAppointment.Start.AddSeconds(57);
            int i = 0;
            if(start < now)
            {
                ts = now - reminder.ParentAppointment.Start;
                overdue = true;
            }
            else
                ts = start - now;

            string text = "";
            if(ts <= new TimeSpan(0, 0, 57))
                text = Strings.Reminder.Item("Now", _schedule.CalendarInfo.CultureInfo);
            else
            {
                i = (int)ts.TotalDays;
                if(i > 0)
                {
                    if(overdue)
                        text = (i == 1) ? Strings.Reminder.Item("OneDayOverdue", _schedule.CalendarInfo.CultureInfo) :
                            Strings.Reminder.Item("NDaysOverdue", _schedule.CalendarInfo.CultureInfo);
                    else
                        text = (i == 1) ? Strings.TimeSpanStrings.Item("OneDay", _schedule.CalendarInfo.CultureInfo) : 
                            Strings.TimeSpanStrings.Item("NDays", _schedule.CalendarInfo.CultureInfo);
                }
                else
                {
                    i = (int)ts.TotalHours;
                    if(i > 0)
                    {
                        if(overdue)
                            text = (i == 1) ? Strings.Reminder.Item("OneHourOverdue", _schedule.CalendarInfo.CultureInfo) :
                                Strings.Reminder.Item("NHoursOverdue", _schedule.CalendarInfo.CultureInfo);
                        else
                            text = (i == 1) ? Strings.TimeSpanStrings.Item("OneHour", _schedule.CalendarInfo.CultureInfo) : 
                                Strings.TimeSpanStrings.Item("NHours", _schedule.CalendarInfo.CultureInfo);
                    }
                    else
                    {
                        i = (int)ts.TotalMinutes;
                        if(i > 0)
                        {
                            if(overdue)
                                text = (i == 1) ? Strings.Reminder.Item("OneMinuteOverdue", _schedule.CalendarInfo.CultureInfo) :
                                    Strings.Reminder.Item("NMinutesOverdue", _schedule.CalendarInfo.CultureInfo);
                            else
                                text = (i == 1) ? Strings.TimeSpanStrings.Item("OneMinute", _schedule.CalendarInfo.CultureInfo) : 
                                    Strings.TimeSpanStrings.Item("NMinutes", _schedule.CalendarInfo.CultureInfo);
                        }
                    }
                }
            }
            // Only strings with a {0} placeholder are formatted with i, so the singular texts are
            // used as they are.
            if(text.Contains("{0}"))
                text = string.Format(text, i);
            return text;
        }

        /// <summary>
        /// Cleanup runs only once, when disposing with components present and a schedule set.
        /// Detaching with new delegate instances works because delegates compare equal by target
        /// and method. The subscriptions are removed so the schedule and collection no longer hold
        /// this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null && _schedule != null && !IsDisposed)
            {
                _schedule.AppointmentChanged -= new EventHandler<AppointmentEventArgs>(_schedule_AppointmentChanged);
                _collection.ReminderSnooze -= new EventHandler<ReminderEventArgs>(_collection_ReminderSnooze);
                _collection.ReminderChange -= new EventHandler<ReminderEventArgs>(_collection_ReminderChange);
                _collection.ReminderRemove -= new EventHandler<ReminderEventArgs>(_collection_ReminderRemove);
                _collection = null;
                _reminders.Clear();
                _reminders = null;
                components.Dispose();
                Owner = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires events. Double-click and the Open Item button share the
        /// context menu's Open handler, and the list view and picker share one KeyPress handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.RightToLeftLayout = true;
            this.components = new System.ComponentModel.Container();
            this.btnSnooze = new System.Windows.Forms.Button();
            this.btnDismiss = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnDismissAll = new System.Windows.Forms.Button();
            this.lblSnooze = new System.Windows.Forms.Label();
            this.lblSubject = new System.Windows.Forms.Label();
            this.lblStart = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.lblStartValue = new System.Windows.Forms.Label();
            this.lblLocationValue = new System.Windows.Forms.Label();
            this.lstReminders = new System.Windows.Forms.ListView();
            this.colSubject = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this._cntMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cmbReminder = new TimeSpanPicker();
            this._cntMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSnooze
            // 
            this.btnSnooze.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSnooze.AutoSize = true;
            this.btnSnooze.Location = new System.Drawing.Point(455, 334);
            this.btnSnooze.Margin = new System.Windows.Forms.Padding(4);
            this.btnSnooze.Name = "btnSnooze";
            this.btnSnooze.Size = new System.Drawing.Size(112, 25);
            this.btnSnooze.TabIndex = 6;
            this.btnSnooze.Text = "&Snooze";
            this.btnSnooze.UseVisualStyleBackColor = true;
            this.btnSnooze.Click += new System.EventHandler(this.btnSnooze_Click);
            // 
            // btnDismiss
            // 
            this.btnDismiss.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDismiss.AutoSize = true;
            this.btnDismiss.Location = new System.Drawing.Point(455, 281);
            this.btnDismiss.Margin = new System.Windows.Forms.Padding(4);
            this.btnDismiss.Name = "btnDismiss";
            this.btnDismiss.Size = new System.Drawing.Size(112, 25);
            this.btnDismiss.TabIndex = 3;
            this.btnDismiss.Text = "&Dismiss";
            this.btnDismiss.UseVisualStyleBackColor = true;
            this.btnDismiss.Click += new System.EventHandler(this.btnDismiss_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpen.AutoSize = true;
            this.btnOpen.Location = new System.Drawing.Point(335, 281);
            this.btnOpen.Margin = new System.Windows.Forms.Padding(4);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(112, 25);
            this.btnOpen.TabIndex = 2;
            this.btnOpen.Text = "&Open Item";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // btnDismissAll
            // 
            this.btnDismissAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDismissAll.AutoSize = true;
            this.btnDismissAll.Location = new System.Drawing.Point(14, 281);
            this.btnDismissAll.Margin = new System.Windows.Forms.Padding(4);
            this.btnDismissAll.Name = "btnDismissAll";
            this.btnDismissAll.Size = new System.Drawing.Size(112, 25);
            this.btnDismissAll.TabIndex = 1;
            this.btnDismissAll.Text = "Dismiss &All";
            this.btnDismissAll.UseVisualStyleBackColor = true;
            this.btnDismissAll.Click += new System.EventHandler(this.btnDismissAll_Click);
            // 
            // lblSnooze
            // 
            this.lblSnooze.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSnooze.AutoSize = true;
            this.lblSnooze.Location = new System.Drawing.Point(10, 316);
            this.lblSnooze.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSnooze.Name = "lblSnooze";
            this.lblSnooze.Size = new System.Drawing.Size(185, 13);
            this.lblSnooze.TabIndex = 4;
            this.lblSnooze.Text = "Click Snooze to be reminded again in:";
            // 
            // lblSubject
            // 
            this.lblSubject.AutoSize = true;
            this.lblSubject.Location = new System.Drawing.Point(40, 15);
            this.lblSubject.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSubject.Name = "lblSubject";
            this.lblSubject.Size = new System.Drawing.Size(51, 13);
            this.lblSubject.TabIndex = 7;
            this.lblSubject.Text = "Meet Joe";
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(40, 44);
            this.lblStart.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(58, 13);
            this.lblStart.TabIndex = 8;
            this.lblStart.Text = "Start time:";
            // 
            // lblLocation
            // 
            this.lblLocation.AutoSize = true;
            this.lblLocation.Location = new System.Drawing.Point(40, 75);
            this.lblLocation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(51, 13);
            this.lblLocation.TabIndex = 9;
            this.lblLocation.Text = "Location:";
            // 
            // lblStartValue
            // 
            this.lblStartValue.AutoSize = true;
            this.lblStartValue.Location = new System.Drawing.Point(112, 44);
            this.lblStartValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStartValue.Name = "lblStartValue";
            this.lblStartValue.Size = new System.Drawing.Size(52, 13);
            this.lblStartValue.TabIndex = 10;
            this.lblStartValue.Text = "12:00 am";
            // 
            // lblLocationValue
            // 
            this.lblLocationValue.AutoSize = true;
            this.lblLocationValue.Location = new System.Drawing.Point(112, 75);
            this.lblLocationValue.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLocationValue.Name = "lblLocationValue";
            this.lblLocationValue.Size = new System.Drawing.Size(36, 13);
            this.lblLocationValue.TabIndex = 11;
            this.lblLocationValue.Text = "Office";
            // 
            // lstReminders
            // 
            this.lstReminders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstReminders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSubject,
            this.colTime});
            this.lstReminders.ContextMenuStrip = this._cntMenu;
            this.lstReminders.FullRowSelect = true;
            this.lstReminders.HideSelection = false;
            this.lstReminders.Location = new System.Drawing.Point(14, 106);
            this.lstReminders.Margin = new System.Windows.Forms.Padding(4);
            this.lstReminders.Name = "lstReminders";
            this.lstReminders.Size = new System.Drawing.Size(553, 166);
            this.lstReminders.TabIndex = 0;
            this.lstReminders.UseCompatibleStateImageBehavior = false;
            this.lstReminders.View = System.Windows.Forms.View.Details;
            this.lstReminders.SelectedIndexChanged += new System.EventHandler(this.lstReminders_SelectedIndexChanged);
            this.lstReminders.DoubleClick += new System.EventHandler(this.openToolStripMenuItem_Click);
            this.lstReminders.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbReminder_KeyPress);
            // 
            // colSubject
            // 
            this.colSubject.Text = "Subject";
            this.colSubject.Width = 275;
            // 
            // colTime
            // 
            this.colTime.Text = "Due in";
            this.colTime.Width = 206;
            // 
            // _cntMenu
            // 
            this._cntMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem});
            this._cntMenu.Name = "_cntMenu";
            this._cntMenu.ShowImageMargin = false;
            this._cntMenu.ShowItemToolTips = false;
            this._cntMenu.Size = new System.Drawing.Size(88, 28);
            this._cntMenu.Opening += new System.ComponentModel.CancelEventHandler(this._cntMenu_Opening);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(87, 24);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 15000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox1.Image = Properties.Resources.appSubjectImage;
            this.pictureBox1.Location = new System.Drawing.Point(14, 14);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 18);
            this.pictureBox1.TabIndex = 13;
            this.pictureBox1.TabStop = false;
            // 
            // cmbReminder
            // 
            this.cmbReminder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbReminder.Location = new System.Drawing.Point(14, 336);
            this.cmbReminder.Margin = new System.Windows.Forms.Padding(4);
            this.cmbReminder.Name = "cmbReminder";
            this.cmbReminder.Size = new System.Drawing.Size(364, 21);
            this.cmbReminder.TabIndex = 5;
            this.cmbReminder.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbReminder_KeyPress);
            // 
            // ReminderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(581, 374);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lstReminders);
            this.Controls.Add(this.lblLocationValue);
            this.Controls.Add(this.lblStartValue);
            this.Controls.Add(this.lblLocation);
            this.Controls.Add(this.lblStart);
            this.Controls.Add(this.lblSubject);
            this.Controls.Add(this.cmbReminder);
            this.Controls.Add(this.lblSnooze);
            this.Controls.Add(this.btnDismissAll);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.btnDismiss);
            this.Controls.Add(this.btnSnooze);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = Properties.Resources.bell;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "ReminderForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Reminder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ReminderForm_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.ReminderForm_VisibleChanged);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cnt_KeyPress);
            this._cntMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Owns the refresh timer and the context menu, which Dispose releases through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TimeSpanPicker cmbReminder;
        private System.Windows.Forms.Button btnSnooze;
        private System.Windows.Forms.Button btnDismiss;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnDismissAll;
        private System.Windows.Forms.Label lblSnooze;
        [EndUserLocalizeOptions(true)]
        private System.Windows.Forms.Label lblSubject;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.Label lblLocation;
        [EndUserLocalizeOptions(true)]
        private System.Windows.Forms.Label lblStartValue;
        [EndUserLocalizeOptions(true)]
        private System.Windows.Forms.Label lblLocationValue;
        private System.Windows.Forms.ListView lstReminders;
        private System.Windows.Forms.ColumnHeader colSubject;
        private System.Windows.Forms.ColumnHeader colTime;
        /// <summary>
        /// Ticks every 15000 ms, and only while the form is visible.
        /// </summary>
        private System.Windows.Forms.Timer timerRefresh;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ContextMenuStrip _cntMenu;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;

        /// <summary>
        /// Delegate types used to re-run AddReminder and RemoveReminder on the UI thread through
        /// Invoke.
        /// </summary>
        delegate void _addDelegate(Reminder reminder);
        delegate bool _removeDelegate(Reminder reminder);
    }
}
