/*
 * Routes the scheduler's commands and raises its public events. The change-style command picks a
 * date from the clicked interval or the current selection and raises BeforeViewChange, whose
 * handlers may cancel or rewrite the request before ChangeStyle runs. The reminder command finds
 * the scheduler from its target and sends Dismiss or Snooze to a single reminder, a list of
 * reminders, or every active reminder when no target is given. Import and Export let the user pick
 * an .ics file, hand it to DataStorage, and show any exception message in a dialog. Most On*
 * methods just invoke their event when it has subscribers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using C1.MisaVia;
using C1.Xaml;
using C1.Util.Localization;

namespace C1.Xaml.Schedule
{
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        /// <summary>
        /// Builds the view-change request from the clicked element and the command parameter, lets
        /// BeforeViewChange handlers veto or alter it, then applies it through ChangeStyle.
        /// </summary>
        protected virtual void OnChangeStyleCommand(ExecutedRoutedEventArgs args)
        {
            // OriginalSource is the element that started the command; when it is not a Button,
            // element is null and the selected date is kept.
            var element = ((C1RoutedEventArgs)args).OriginalSource as Button;
            if (this.HasFocus())
            {
                this.Focus();
            }

            DateTime dt = SelectedDateTime;
            VisualInterval vi;
            // A button bound to a VisualInterval supplies its own start, so clicking an interval
            // starting at 09:00 opens the new view on that time instead of SelectedDateTime.
            if (element != null && (vi = element.DataContext as VisualInterval) != null)
            {
                dt = vi.StartTime;
            }

            // GetStyle turns the command parameter into the style that handlers see and may
            // replace.
            var style = GetStyle(args.Parameter);
            var e = new BeforeViewChangeEventArgs
            {
                Style = style,
                Dates = new[] { dt }
            };
            // Handlers run before anything changes, so setting Handled cancels the switch
            // completely.
            OnBeforeViewChange(e);

            if (e.Handled)
            {
                return;
            }

            // A handler can change both Style and Dates; only the first entry of Dates is used,
            // and a null Dates falls back to the date chosen above.
            ChangeStyle(e.Style, (e.Dates != null) ? e.Dates[0] : dt);
        }

        /// <summary>
        /// Static handler shared by the reminder commands, so the scheduler is either the target
        /// itself or the nearest MisaViar ancestor of the target.
        /// </summary>
        private static void OnReminderCommand(object target, ExecutedRoutedEventArgs args)
        {
            MisaViar scheduler = target is MisaViar
                ? target as MisaViar
                : VTreeHelper.GetParentOfType((DependencyObject)target, typeof(MisaViar)) as MisaViar;
            // A target with no scheduler above it is ignored.
            if (scheduler == null)
            {
                return;
            }

            // I. dismissing reminders.
            if (args.Command == DismissCommand)
            {
                // The parameter may be null, a Reminder or a list of reminders; Dismiss handles
                // each form.
                scheduler.Dismiss(args.Parameter);
                return;
            }

            // II. snoozing reminders.
            if (args.Command == SnoozeCommand)
            {
                // The snooze parameter is a list whose first item is the delay and whose optional
                // second item selects the reminders.
                IList list = args.Parameter as IList;
                if (list != null && list.Count > 0)
                {
                    object delay = list[0];
                    // The delay is converted in place with the invariant culture; the snooze runs
                    // only when the call returns null, which the code treats as success, and delay
                    // then holds a TimeSpan. Any other result leaves every reminder untouched.
                    if (DataValueUtils.TryConvertToType(ref delay, typeof(TimeSpan), CultureInfo.InvariantCulture) == null)
                    {
                        // Passing null when there is no second item snoozes every active reminder.
                        // For example, a list holding only a five-minute delay snoozes all of them
                        // by five minutes, while adding one Reminder as the second item snoozes
                        // only that reminder.
                        scheduler.Snooze((TimeSpan)delay, list.Count > 1 ? list[1] : null);
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when changes made to one of the DataStorage collections has been 
        /// fully reflected in the <see cref="P:C1.Xaml.Schedule.MisaViar.DataStorage">storage's</see> underlying data source.
        /// </summary>
        [C1Description("MisaViar.DataSourceItemSynchronized", "Occurs when changes made to one of the DataStorage collections has been fully reflected in the storage underlying data source.")]
        [C1Category("Data")]
        public event DataSourceItemSynchronizedEventHandler DataSourceItemSynchronized;

        /// <summary>
        /// Raises the <see cref="E:C1.Xaml.Schedule.MisaViar.DataSourceItemSynchronized" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:C1.MisaVia.ItemSynchronizedEventArgs" /> that contains the event data.</param>
        protected virtual void OnDataSourceItemSynchronized(ItemSynchronizedEventArgs e)
        {
            if (this.DataSourceItemSynchronized != null)
            {
                this.DataSourceItemSynchronized(this, e);
            }
        }

        /// <summary>
        /// Forwards an item-synchronized notification as this control's own
        /// DataSourceItemSynchronized event, with this control as the sender.
        /// </summary>
        private void DataSourceItemSynchronized_EH(object sender, ItemSynchronizedEventArgs e)
        {
            this.OnDataSourceItemSynchronized(e);
        }

        /// <summary>
        /// Occurred before the range of visible days or the view type is changed.
        /// </summary>
        [C1Description("MisaViar.BeforeViewChange", "Fired before the range of visible days or the view type is changed.")]
        [C1Category("UI")]
        public event EventHandler<BeforeViewChangeEventArgs> BeforeViewChange;

        /// <summary>
        /// Raises the <see cref="E:C1.Xaml.Schedule.MisaViar.BeforeViewChange" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:C1.Xaml.Schedule.BeforeViewChangeEventArgs" /> that contains the event data.</param>
        protected virtual void OnBeforeViewChange(BeforeViewChangeEventArgs e)
        {
            if (BeforeViewChange != null)
            {
                BeforeViewChange(this, e);
            }
        }

        /// <summary>
        /// Occurred after the Element style has been changed. Range of visible days and visible working hours don't change.
        /// </summary>
        [C1Description("MisaViar.StyleChanged", "Fired after the control style has been changed.")]
        [C1Category("UI")]
        public event EventHandler<RoutedEventArgs> StyleChanged;

        /// <summary>
        /// UpdateViewType is called before StyleChanged is raised, so whatever it refreshes is
        /// already in place when handlers run.
        /// </summary>
        protected virtual void OnStyleChanged()
        {
            this.UpdateViewType();

            var e = new RoutedEventArgs();
            if (this.StyleChanged != null)
            {
                this.StyleChanged(this, e);
            }
        }

        [C1Category("Appointment")]
        [C1Description("MisaViar.BeforeAppointmentResize", "Fired before Appointment is resized by end-user.")]
        public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentResize;

        /// <summary>
        /// protected internal lets other code in the assembly raise this event during a resize, and
        /// derived controls can override it.
        /// </summary>
        protected internal virtual void OnBeforeAppointmentResize(AppointmentActionEventArgs e)
        {
            if (BeforeAppointmentResize != null)
            {
                BeforeAppointmentResize(this, e);
            }
        }

        [C1Category("Appointment")]
        [C1Description("MisaViar.BeforeAppointmentDrop", "Fired before Appointment is dropped.")]
        public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentDrop;

        /// <summary>
        /// Also protected internal, so drag-and-drop code elsewhere in the assembly can raise it
        /// before a drop is applied.
        /// </summary>
        protected internal virtual void OnBeforeAppointmentDrop(AppointmentActionEventArgs e)
        {
            if (BeforeAppointmentDrop != null)
            {
                BeforeAppointmentDrop(this, e);
            }
        }

        [C1Description("MisaViar.BeforeAppointmentSave", "Fired before Appointment is saved by end-user.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> BeforeAppointmentSave;

        protected virtual void OnBeforeAppointmentSave(AppointmentActionEventArgs e)
        {
            if (BeforeAppointmentSave != null)
            {
                BeforeAppointmentSave(this, e);
            }
        }

        [C1Description("MisaViar.UserEditingAppointment", "Occurs before the Edit Appointment dialog will appear on a screen for editing of an existent appointment.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> UserEditingAppointment;

        protected virtual void OnUserEditingAppointment(AppointmentActionEventArgs e)
        {
            if (UserEditingAppointment != null)
            {
                UserEditingAppointment(this, e);
            }
        }

        /// <summary>
        /// Occurs when user closes Edit Appointment dialog without saving.
        /// </summary>
        [C1Description("MisaViar.UserClosingAppointment", "Occurs when user closes Edit Appointment dialog without saving.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> UserClosingAppointment;

        protected virtual void OnUserClosingAppointment(AppointmentActionEventArgs e)
        {
            // Copying the delegate to a local first means that an unsubscribe between the null
            // check and the call cannot leave a null delegate to invoke.
            var handler = this.UserClosingAppointment;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs before the Edit Appointment dialog appears on a screen for adding of a new appointment.
        /// </summary>
        [C1Description("MisaViar.UserAddingAppointment", "Occurs before the Edit Appointment dialog appears on a screen for adding a new appointment.")]
        [C1Category("Appointment")]
        public event EventHandler<AddingAppointmentEventArgs> UserAddingAppointment;

        protected virtual void OnUserAddingAppointment(AddingAppointmentEventArgs e)
        {
            if (UserAddingAppointment != null)
            {
                UserAddingAppointment(this, e);
            }
        }

        /// <summary>
        /// Occurs before the deleting of an appointment by user.
        /// </summary>
        [C1Description("MisaViar.UserDeletingAppointment", "Occurs before the deleting an appointment by user.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> UserDeletingAppointment;

        protected virtual void OnUserDeletingAppointment(AppointmentActionEventArgs e)
        {
            if (UserDeletingAppointment != null)
            {
                UserDeletingAppointment(this, e);
            }
        }

        /// <summary>
        /// Occurs when an appointment is added.
        /// </summary>
        [C1Description("MisaViar.AppointmentAdded", "Occurs when appointment is added.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentAdded;

        protected virtual void OnAppointmentAdded(AppointmentActionEventArgs e)
        {
            if (AppointmentAdded != null)
            {
                AppointmentAdded(this, e);
            }
        }

        [C1Category("Appointment")]
        [C1Description("MisaViar.AppointmentDeleted", "Occurs when appointment is deleted.")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentDeleted;

        protected virtual void OnAppointmentDeleted(AppointmentActionEventArgs e)
        {
            if (AppointmentDeleted != null)
            {
                AppointmentDeleted(this, e);
            }
        }

        [C1Category("Appointment")]
        [C1Description("MisaViar.AppointmentChanged", "Occurs when appointment is changed.")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentChanged;

        protected virtual void OnAppointmentChanged(AppointmentActionEventArgs e)
        {
            if (AppointmentChanged != null)
            {
                AppointmentChanged(this, e);
            }
        }

        [C1Category("Appointment")]
        [C1Description("MisaViar.AppointmentRecurrenceStateChanged", "Occurs when Appointment.RecurrenceState is changed.")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentRecurrenceStateChanged;

        protected virtual void OnAppointmentRecurrenceStateChanged(AppointmentActionEventArgs e)
        {
            if (AppointmentRecurrenceStateChanged != null)
            {
                AppointmentRecurrenceStateChanged(this, e);
            }
        }

        /// <summary>
        /// Occurs when a custom action of an <see cref="Appointment"/> executes.
        /// </summary>
        [C1Description("MisaViar.AppointmentCustomAction", "Fired when a custom action of an Appointment executes.")]
        [C1Category("Appointment")]
        public event EventHandler<AppointmentActionEventArgs> AppointmentCustomAction;

        protected virtual void OnAppointmentCustomAction(AppointmentActionEventArgs e)
        {
            var handler = this.AppointmentCustomAction;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The picker accepts only .ics files. Cancelling the picker returns null and ends the
        /// method with no import.
        /// </summary>
        private async void Import()
        {
            // Get an input file from end-user
            var picker = new FileOpenPicker();
            picker.FileTypeFilter.Add(".ics");

            StorageFile file = await picker.PickSingleFileAsync();
            if (file == null)
            {
                return;
            }

            // Only the import call sits inside the try, so a failed import shows its message in a
            // dialog rather than ending the async void method with an exception.
            try
            {
                await this.DataStorage.ImportICalendarAsync(file);
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// When the parameter is an IAppointmentStorage, only that storage is exported; otherwise
        /// the overload that takes just the file is used.
        /// </summary>
        private async void Export(object parameter)
        {
            IAppointmentStorage storage = parameter as IAppointmentStorage;
            var picker = new FileSavePicker();
            // The save dialog offers a single "iCal files" choice with the .ics extension and
            // suggests "Appointments" as the file name.
            picker.FileTypeChoices.Add("iCal files", new List<string> { ".ics" });
            picker.SuggestedFileName = "Appointments";

            // Cancelling the save dialog returns null and nothing is written.
            StorageFile file = await picker.PickSaveFileAsync();
            if (file == null)
            {
                return;
            }

            try
            {
                if (storage != null)
                {
                    await this.DataStorage.ExportICalendarAsync(storage, file);
                }
                else
                {
                    await this.DataStorage.ExportICalendarAsync(file);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Shows the message in a dialog titled "MisaViar", using this control's Dispatcher.
        /// </summary>
        private void ShowErrorMessage(string message)
        {
            ShowMessageDialog(message, "MisaViar", Dispatcher);
        }

        /// <summary>
        /// Finds the appointment behind a UI element: either its DataContext is the Appointment
        /// itself, or an IntervalAppointment that wraps one. It returns null for anything that is
        /// not a FrameworkElement, and for other data contexts.
        /// </summary>
        private static Appointment GetAppointmentFromContext(object element)
        {
            FrameworkElement fe = element as FrameworkElement;
            if (fe != null)
            {
                object o = fe.DataContext;

                Appointment app = o as Appointment;
                if (app == null)
                {
                    IntervalAppointment iapp = o as IntervalAppointment;
                    if (iapp != null)
                    {
                        app = iapp.Appointment;
                    }
                }

                return app;
            }

            return null;
        }

        /// <summary>
        /// Returns the VisualInterval bound to a FrameworkElement, or null when the element or its
        /// data context has a different type.
        /// </summary>
        private static VisualInterval GetIntervalFromContext(object element)
        {
            FrameworkElement fe = element as FrameworkElement;
            if (fe != null)
            {
                return fe.DataContext as VisualInterval;
            }

            return null;
        }

        /// <summary>
        /// Moves the visible start by a signed amount; for example, TimeSpan.FromHours(-1) shows
        /// one hour earlier.
        /// </summary>
        private void ShiftStartTime(TimeSpan amount)
        {
            this.VisualStartTime += amount;
        }

        /// <summary>
        /// Accepts three parameter forms: null snoozes every active reminder, a Reminder snoozes
        /// just that one, and an IList snoozes each Reminder it contains. Any other parameter does
        /// nothing.
        /// </summary>
        private void Snooze(TimeSpan delay, object parameter)
        {
            if (parameter == null)
            {
                // Walking from the end keeps the remaining indices valid if ClearActiveReminder
                // removes the entry from _activeReminders while the loop runs.
                for (int i = this._activeReminders.Count - 1; i >= 0; i--)
                {
                    this.SnoozeReminder(this._activeReminders[i], delay);
                }

                return;
            }

            Reminder reminder = parameter as Reminder;
            if (reminder != null)
            {
                this.SnoozeReminder(reminder, delay);
                return;
            }

            IList list = parameter as IList;
            if (list != null)
            {
                // List items that are not Reminder instances are skipped. The loop also runs
                // backwards here, so the list is processed in reverse order.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    reminder = list[i] as Reminder;
                    if (reminder != null)
                    {
                        this.SnoozeReminder(reminder, delay);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same three parameter forms as Snooze: null means every active reminder, a
        /// single Reminder means just that one, and an IList means each Reminder it holds.
        /// </summary>
        private void Dismiss(object parameter)
        {
            if (parameter == null)
            {
                // Walks backwards for the same reason as in Snooze, because DismissReminder clears
                // entries from _activeReminders as it goes.
                for (int i = this._activeReminders.Count - 1; i >= 0; i--)
                {
                    this.DismissReminder(this._activeReminders[i]);
                }

                return;
            }

            Reminder reminder = parameter as Reminder;
            if (reminder != null)
            {
                this.DismissReminder(reminder);
                return;
            }

            IList list = parameter as IList;
            if (list != null)
            {
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    reminder = list[i] as Reminder;
                    if (reminder != null)
                    {
                        this.DismissReminder(reminder);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the reminder from the control before dismissing the reminder itself; it passes
        /// true where SnoozeReminder passes false.
        /// </summary>
        private void DismissReminder(Reminder rem)
        {
            this.ClearActiveReminder(rem, true);
            rem.Dismiss();
        }

        /// <summary>
        /// Clears the reminder with false, then asks the reminder to snooze for the given delay.
        /// </summary>
        private void SnoozeReminder(Reminder rem, TimeSpan delay)
        {
            this.ClearActiveReminder(rem, false);
            rem.Snooze(delay);
        }
    }
}
