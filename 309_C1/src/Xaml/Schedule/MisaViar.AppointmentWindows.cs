/*
 * Part of the schedule control that manages its pop-up windows and file transfers. When the
 * full-screen appointment dialog closes, the code commits or discards the edit, and the dialog may
 * be editing either the appointment itself or a copy whose Tag holds the real one. Before a
 * recurring appointment is edited or deleted, a flyout asks whether the single occurrence or the
 * whole series is meant. The field _appointmentWindow is shared: the close handler clears it, the
 * delete handler closes it when it shows the deleted series, and ClearWindows tears it down with
 * the reminders window once the control leaves the visual tree. Message dialogs are raised from
 * the thread pool, and appointments are imported and exported as XML or iCal through file pickers.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using C1.MisaVia;
using C1.Xaml.Calendar;
using System.Threading.Tasks;
using Windows.ApplicationModel.Core;
using Windows.Foundation;
using Windows.Globalization.DateTimeFormatting;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.System.Threading;
using Windows.UI.Popups;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Automation.Peers;
using Windows.Data.Xml.Dom;

namespace C1.Xaml.Schedule
{
    public partial class MisaViar
        : Control, ICoverPaneHostControl, IDisposable
    {
        #region Private/internal Methods

        /// <summary>
        /// Handles the appointment dialog's Closed event. It unhooks itself and clears DataContext,
        /// Content and ContentTemplate so the closed dialog keeps no appointment reference. The
        /// dialog's Content is the edited appointment, and its Tag holds the real appointment when
        /// a copy was edited.
        /// </summary>
        private void appWindow_Closed(object sender, EventArgs e)
        {
            C1FullscreenDialog w = sender as C1FullscreenDialog;
            Appointment app = (Appointment)w.Content;
            w.Closed -= new EventHandler(appWindow_Closed);
            w.DataContext = null;
            w.Content = null;
            w.ContentTemplate = null;
            // Runs only while the dialog is still tracked: the field is reset and focus returns to
            // the control, with a flag asking for the selected appointment to be focused.
            if (_appointmentWindow != null)
            {
                _appointmentWindow = null;
                _needFocusSelectedAppointment = true;
                this.Focus();
            }
            // Any result other than OK counts as a cancel. The real appointment (taken from Tag
            // when a copy was edited) is reported to OnUserClosingAppointment and selected, and
            // the copy is dropped without EndEdit.
            if (w.DialogResult != MessageBoxResult.OK)
            {
                if (app != null && app.Tag is Appointment)
                {
                    app = app.Tag as Appointment;
                }
                AppointmentActionEventArgs args = new AppointmentActionEventArgs(app);
                OnUserClosingAppointment(args);
                SelectedAppointment = app;
            }
            else
            {
                if (app != null)
                {
                    // Occurrences and exceptions raise _skipAppChangedEvent while they are
                    // committed. The flag is cleared again at the end of this branch, or earlier
                    // on a veto or before the parent recurrence is committed.
                    if (app.RecurrenceState == RecurrenceStateEnum.Occurrence || app.RecurrenceState == RecurrenceStateEnum.Exception)
                    {
                        _skipAppChangedEvent = true;
                    }
                    // With no real appointment in Tag, the dialog edited the appointment directly,
                    // so EndEdit alone commits it.
                    if (app.Tag == null || !(app.Tag is Appointment))
                    {
                        app.EndEdit();
                        SelectedAppointment = app;
                    }
                    else
                    {
                        // Copy case: the real appointment is put into edit mode and takes the
                        // copy's values. Before that, the copy's Tag, which pointed at realApp, is
                        // set to realApp's own Tag.
                        Appointment realApp = (Appointment)app.Tag;
                        app.Tag = realApp.Tag;
                        realApp.BeginEdit();
                        realApp.CopyFrom(app, false);
                        if (realApp.IsRecurring)
                        {
                            realApp.SetDirty();
                        }
                        AppointmentActionEventArgs args = new AppointmentActionEventArgs(realApp);
                        OnBeforeAppointmentSave(args);
                        // A handler that sets Handled vetoes the save. The edit on the real
                        // appointment is cancelled, the flag is cleared, and the method returns
                        // before EndEdit, the parent update or any add to the collection.
                        if (args.Handled)
                        {
                            realApp.CancelEdit();
                            _skipAppChangedEvent = false;
                            SelectedAppointment = realApp;
                            return;
                        }
                        realApp.EndEdit();
                        // After an occurrence or exception is committed, its parent recurrence is
                        // also dirtied and committed. BeginEdit is called only if the parent is
                        // not already editing. The skip flag is cleared first so the parent's
                        // change is not suppressed.
                        if (realApp.ParentRecurrence != null)
                        {
                            _skipAppChangedEvent = false;
                            if (!realApp.ParentRecurrence.IsEdit)
                            {
                                realApp.ParentRecurrence.BeginEdit();
                            }
                            realApp.ParentRecurrence.SetDirty();
                            realApp.ParentRecurrence.EndEdit();
                        }
                        // An appointment created in the dialog is not yet in _appCollection. Only
                        // non-recurring appointments and masters are added, since occurrences and
                        // exceptions belong to their master.
                        if (!_appCollection.Contains(realApp))
                        {
                            if (realApp.RecurrenceState == RecurrenceStateEnum.NotRecurring || realApp.RecurrenceState == RecurrenceStateEnum.Master)
                            {
                                _appCollection.Add(realApp);
                            }
                        }
                        SelectedAppointment = realApp;
                    }
                    _skipAppChangedEvent = false;
                }
            }
        }

        /// <summary>
        /// Returns the dialog's appointment when it is the given appointment or a copy whose Tag is
        /// that appointment. Returns null when no dialog is open or the dialog shows something
        /// else.
        /// </summary>
        private Appointment FindAppointmentInAppointmentWindow(Appointment originalAppointment)
        {
            if (_appointmentWindow != null)
            {
                Appointment app = _appointmentWindow.DataContext as Appointment;
                if (app != null)
                {
                    if (app == originalAppointment || app.Tag == originalAppointment)
                    {
                        return app;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Resolves the Default theme to the application's theme (Dark gives Dark, any other value
        /// gives Light) so flyout content matches the app. An explicit theme is returned as it is.
        /// </summary>
        internal ElementTheme GetThemeForFlyout()
        {
            if (RequestedTheme == ElementTheme.Default && Windows.UI.Xaml.Application.Current != null)
            {
                return Windows.UI.Xaml.Application.Current.RequestedTheme == ApplicationTheme.Dark ? ElementTheme.Dark : ElementTheme.Light;
            }
            return RequestedTheme;
        }

        private bool CanShowDialog()
        {
            return true;
        }

        /// <summary>
        /// Anchors the choice flyout above the focused appointment presenter, or above the nearest
        /// presenter ancestor inside this control, and falls back to the control itself. The remove
        /// flag decides whether closing leads to delete or edit handling.
        /// </summary>
        private void ShowRecChoiceDialog(Appointment appointment, bool remove)
        {
            var element = FocusManager.GetFocusedElement() as FrameworkElement;
            if (!(element is IntervalAppointmentPresenter))
            {
                element = VTreeHelper.GetParentOfType(element, typeof(IntervalAppointmentPresenter), this) as FrameworkElement;
            }
            RecChoiceControl c = new RecChoiceControl(appointment, remove);
            Style style = new Style();
            style.TargetType = typeof(Windows.UI.Xaml.Controls.FlyoutPresenter);
            style.Setters.Add(new Setter(Windows.UI.Xaml.Controls.Control.PaddingProperty, 0));
            Windows.UI.Xaml.Controls.Flyout cm = new Windows.UI.Xaml.Controls.Flyout();
            cm.Content = c;
            cm.Placement = FlyoutPlacementMode.Top;
            cm.FlyoutPresenterStyle = style;
            c.RequestedTheme = GetThemeForFlyout();
            if (remove)
            {
                cm.Closed += new EventHandler<object>(deleteChoice_Closed);
            }
            else
            {
                cm.Closed += new EventHandler<object>(editChoice_Closed);
            }
            c.Flyout = cm;
            cm.ShowAt(element != null ? element : this);
        }

        /// <summary>
        /// IsOccurrence stays null when the user made no choice, and then nothing happens. True
        /// edits the occurrence itself, and false edits its parent series.
        /// </summary>
        private void editChoice_Closed(object sender, object e)
        {
            RecChoiceControl control = (sender as Flyout).Content as RecChoiceControl;
            if (control != null)
            {
                if (control.IsOccurrence != null)
                {
                    Appointment editApp = control.Appointment;
                    if (!control.IsOccurrence.Value)
                    {
                        editApp = editApp.ParentRecurrence;
                    }
                    EditAppointmentInternal(editApp);
                }
            }
        }

        /// <summary>
        /// Forms for the chosen occurrence are closed first. When the whole series is chosen, the
        /// open dialog is also closed if its appointment is the series, a copy of it, one of its
        /// occurrences, or a copy of an occurrence. The series is then deleted instead of the
        /// occurrence.
        /// </summary>
        private void deleteChoice_Closed(object sender, object e)
        {
            RecChoiceControl control = (sender as Flyout).Content as RecChoiceControl;
            if (control != null)
            {
                if (control.IsOccurrence != null)
                {
                    Appointment app = control.Appointment;
                    CloseAppointmentForms(app);
                    if (!control.IsOccurrence.Value)
                    {
                        app = app.ParentRecurrence;
                        if (_appointmentWindow != null)
                        {
                            Appointment currApp = (Appointment)_appointmentWindow.DataContext;
                            if (currApp == app || currApp.Tag == app || currApp.ParentRecurrence == app || (currApp.Tag is Appointment && ((Appointment)currApp.Tag).ParentRecurrence == app))
                            {
                                _appointmentWindow.Close();
                                _appointmentWindow = null;
                            }
                        }
                    }
                    app.Delete();
                }
            }
        }

        /// <summary>
        /// Hides the reminders window and clears its content's DataContext, ContentTemplate and Tag
        /// so nothing keeps the control's data alive. The appointment dialog is closed, and both
        /// fields end as null.
        /// </summary>
        private void ClearWindows()
        {
            if (_remindersWindow != null)
            {
                _remindersWindow.Hide();
                ContentControl c = _remindersWindow.Content as ContentControl;
                if (c != null)
                {
                    c.DataContext = null;
                    c.ContentTemplate = null;
                    c.Tag = null;
                }
                _remindersWindow.Content = null;
                _remindersWindow = null;
            }
            if (_appointmentWindow != null)
            {
                _appointmentWindow.Close();
                _appointmentWindow = null;
            }
        }

        /// <summary>
        /// Shows a message dialog from any thread; with no dispatcher given, the main view's
        /// dispatcher is used. action is declared first so the lambda can queue itself again.
        /// </summary>
        static void ShowMessageDialog(string content, string title, Windows.UI.Core.CoreDispatcher dispatcher = null)
        {
            if (dispatcher == null)
            {
                dispatcher = CoreApplication.MainView.CoreWindow.Dispatcher;
            }
            WorkItemHandler action = null;
            action = async (op) =>
            {
                IAsyncOperation<IUICommand> result = null;
                // The lock on typeof(MessageDialog) lets one caller at a time start a dialog and
                // wait for it to close. ShowAsync is started on the UI thread, and the pool thread
                // waits for the dialog's result.
                lock (typeof(MessageDialog))
                {
                    dispatcher.RunAsync(Windows.UI.Core.CoreDispatcherPriority.Normal,
                        () =>
                        {
                            try
                            {
                                result = new MessageDialog(content, title).ShowAsync();
                            }
                            catch (UnauthorizedAccessException)
                            {
                                result = null;
                            }
                        }).AsTask().Wait();
                    result?.AsTask().Wait();
                }
                // When ShowAsync threw UnauthorizedAccessException, for example while another
                // dialog is already showing, result is null. The work item then waits 50 ms and
                // queues itself again until the dialog can be shown.
                if (result == null)
                {
                    await System.Threading.Tasks.Task.Delay(50);
                    ThreadPool.RunAsync(action);
                }
            };
            ThreadPool.RunAsync(action);
        }

        private bool IsCurrentViewScrollViewer(ScrollViewer item)
        {
            return item.DataContext == _currView;
        }

        /// <summary>
        /// Subscribes to selection changes only when the flip view's items panel is a C1LoopPanel.
        /// Scroll viewers are initialised when none are recorded or the only one holds the
        /// TimeRuler.
        /// </summary>
        private void AttachLoopPanel()
        {
            _loopPanel = _flipView.ItemsPanelRoot as C1LoopPanel;
            if (_loopPanel != null)
            {
                _loopPanel.SelectionChanged += OnLoopPanelSelectionChaged;
            }
            if (_scrollViewers.Count == 0 || (_scrollViewers.Count == 1 && _scrollViewers[0].Content is TimeRuler))
            {
                InitializeScrollViewers(null);
            }
        }

        private void CompleteUpdate()
        {
            EndUpdate();
        }

        /// <summary>
        /// Acts only when the control is no longer in the visual tree. It marks itself detached,
        /// unsubscribes from storage, visible dates, active reminders and CalendarHelper, and
        /// clears its windows.
        /// </summary>
        private void DetachIfRemoved()
        {
            if (!PlatformIndependent.IsInVisualTree(this))
            {
                _attached = false;
                DetachFromStorage();
                _visibleDates.CollectionChanged -= _visibleDates_CollectionChanged;
                _activeRemindersInternal.CollectionChanged -= _activeRemindersInternal_CollectionChanged;
                CalendarHelper.PropertyChanged -= CalendarHelper_PropertyChanged;
                ClearWindows();
            }
        }

        /// <summary>
        /// A single Appointment parameter is wrapped in a list and names the suggested file. An
        /// IList&lt;Appointment&gt; exports just those appointments, and any other value exports
        /// the whole storage. The SettingsIdentifier is shared with import, so both pickers
        /// remember the same folder.
        /// </summary>
        private async void ExportItem_Tapped(object parameter)
        {
            FileSavePicker savePicker = new FileSavePicker();
            savePicker.SuggestedStartLocation = PickerLocationId.ComputerFolder;
            savePicker.SettingsIdentifier = "MisaViarImportExportFolder";

            // Dropdown of file types the user can save the file as 
            savePicker.FileTypeChoices.Add("Xml", new List<string>() { ".xml" });
            savePicker.FileTypeChoices.Add("iCal", new List<string>() { ".ics" });

            // Default file name if the user does not type one in or select a file to replace 
            savePicker.SuggestedFileName = "MisaVia";

            var appointment = parameter as Appointment;
            if (appointment != null)
            {
                List<Appointment> apps = new List<Appointment>();
                apps.Add(appointment);
                savePicker.SuggestedFileName = appointment.GetFileName();
                parameter = apps;
            }

            StorageFile file = await savePicker.PickSaveFileAsync();
            if (file != null)
            {
                // The chosen extension picks the format, and an unexpected extension keeps XML.
                FileFormatEnum fileFormat = FileFormatEnum.XML;
                switch (file.FileType)
                {
                    case ".xml":
                        fileFormat = FileFormatEnum.XML;
                        break;
                    case ".ics":
                        fileFormat = FileFormatEnum.iCal;
                        break;
                }
                // DeferUpdates before writing and CompleteUpdatesAsync afterwards keep other apps
                // from updating the file mid-write. SetLength(0) truncates an existing file so a
                // shorter export leaves no old trailing bytes.
                CachedFileManager.DeferUpdates(file);
                var apps = parameter as IList<Appointment>;
                try
                {
                    using (var stream = await file.OpenStreamForWriteAsync())
                    {
                        stream.SetLength(0);
                        if (apps == null)
                        {
                            await _dataStorage.ExportAsync(stream, fileFormat);
                        }
                        else
                        {
                            await _dataStorage.ExportAsync(stream, apps, fileFormat);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Errors are shown, not rethrown. CompleteUpdatesAsync is still attempted
                    // after a failed write.
                    ShowErrorMessage(exc.Message);
                }
                try
                {
                    await CachedFileManager.CompleteUpdatesAsync(file);
                }
                catch (Exception exc)
                {
                    ShowErrorMessage(exc.Message);
                }
            }
        }

        /// <summary>
        /// Offers only .xml and .ics files and maps the extension to a format as export does. A
        /// FileNotFoundException shows its own message, and any other failure shows the generic
        /// import-error resource.
        /// </summary>
        private async void ImportItem_Tapped(object sender)
        {
            FileOpenPicker openPicker = new FileOpenPicker();
            openPicker.FileTypeFilter.Add(".xml");
            openPicker.FileTypeFilter.Add(".ics");
            openPicker.SuggestedStartLocation = PickerLocationId.ComputerFolder;
            openPicker.SettingsIdentifier = "MisaViarImportExportFolder";
            StorageFile file = await openPicker.PickSingleFileAsync();
            if (file != null)
            {
                FileFormatEnum fileFormat = FileFormatEnum.XML;
                switch (file.FileType)
                {
                    case ".xml":
                        fileFormat = FileFormatEnum.XML;
                        break;
                    case ".ics":
                        fileFormat = FileFormatEnum.iCal;
                        break;
                }
                try
                {
                    using (var stream = await file.OpenStreamForReadAsync())
                    {
                        await DataStorage.ImportAsync(stream, fileFormat);
                    }
                }
                catch (FileNotFoundException exc)
                {
                    ShowErrorMessage(exc.Message);
                }
                catch (Exception)
                {
                    ShowErrorMessage(C1.Silverlight.Schedule.Resources.MisaVia_Exceptions.ImportError);
                }
            }
        }

        #endregion
    }
}
