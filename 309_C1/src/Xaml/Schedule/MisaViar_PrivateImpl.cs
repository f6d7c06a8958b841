/*
 * Keeps the scheduler control's views, styles and storage subscriptions in step with its data.
 * Storage events are wired in AttachToStorage and unwired in DetachFromStorage, bolded dates are
 * copied over from storage, and a changed appointment is pushed into each view by removing it and
 * adding it back. Theme, view-type and per-view style properties feed one another: a theme change
 * reloads the four named styles and reapplies whichever was shown, while a view-type change picks
 * the matching style and lets a BeforeViewChange handler cancel or replace it. Scrolling setup
 * builds view models for the flip view, or a single view when the template has none, then rebuilds
 * visual intervals. The flags _themeChanging and _updatingStyle stop these property callbacks from
 * re-entering each other.
 */
using C1.Xaml.Calendar;
using C1.MisaVia;
using C1.Util.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
    public partial class MisaViar
    {
        /// <summary>
        /// Asks every view to drop the appointment and returns true if any of them did. The
        /// non-short-circuit |= makes sure each view is visited even after one has already returned
        /// true.
        /// </summary>
        private bool RemoveAppointmentFromIntervals(Appointment app)
        {
            var ret = false;
            foreach (var view in _views)
            {
                ret |= view.RemoveAppointmentFromIntervals(app);
            }
            return ret;
        }

        /// <summary>
        /// Re-places an appointment in every view by removing it and then adding it back, so a
        /// changed start, end or owner moves it into the right intervals. Returns true if either
        /// step reported a change. The add runs even when the remove found nothing, so an
        /// appointment that is not yet shown still gets placed.
        /// </summary>
        private bool RefreshAppointmentInIntervals(Appointment app)
        {
            var ret = RemoveAppointmentFromIntervals(app);
            ret |= AddAppointmentToIntervals(app);
            return ret;
        }

        /// <summary>
        /// Handler for the storage's bolded-dates change. The control keeps its own copy of the set
        /// and rebuilds it wholesale rather than diffing it. The clear and the refill sit between
        /// BeginUpdate and EndUpdate, so they reach the collection as one update.
        /// </summary>
        private void Days_BoldedDatesChanged(object sender, EventArgs e)
        {
            _boldedDates.BeginUpdate();
            _boldedDates.Clear();
            var bds = _dataStorage.Days._boldedDates.Items;
            var cnt = bds.Count;
            for (int i = 0; i < cnt; i++ )
            {
                _boldedDates.Add(bds[i]);
            }
            _boldedDates.EndUpdate();
        }

        /// <summary>
        /// Attempts to avoid repeated re-layout of cover panes inside the ICoverPaneHostControl control.
        /// </summary>
        /// <param name="forceLayoutProcess">
        /// Pass true to request layout invalidation and therefore layout process.
        /// </param>
        internal void CoverPanesDirty(bool forceLayoutProcess)
        {
            // The flag is set even when no arrange is requested or layout is suspended. That way
            // the next arrange pass still knows the cover panes must be redrawn.
            _coverPanesNeedRedraw = true;
            if (forceLayoutProcess && !IsLayoutSuspended)
            {
                this.InvalidateArrange();
            }
        }
        
        /// <summary>
        /// True while a BeginUpdate block is open or intervals are being rebuilt. CoverPanesDirty
        /// and UpdateHasVisibleAppointments skip their layout work in that window and leave it to a
        /// later pass.
        /// </summary>
        internal bool IsLayoutSuspended
        {
            get
            {
                return _isUpdating || _rebuildingIntervals;
            }
        }

        /// <summary>
        /// Sets HasVisibleAppointments on the control and on each visible group item. The control
        /// gets true as soon as any visible date is in the bolded set, whatever that date's
        /// appointments belong to. Each group item starts in the unknown list. It is set true and
        /// removed once an appointment on a bolded visible date is a member of its group under
        /// _groupBy. Items still in the list at the end are set false. Example: with groups A and B
        /// and one visible bolded day holding only an appointment of A, the control and A get true
        /// and B gets false.
        /// </summary>
        private void UpdateHasVisibleAppointments()
        {
            // Skipped before initialization and while layout is suspended, so the previous values
            // stay until a later call.
            if (!IsInitialized || IsLayoutSuspended)
                return;

            var days = _dataStorage.Days;
            var bds = days._boldedDates.Items;
            var cnt = _visibleDates.Count;
            var val = false;
            // A copy, so matched items can be removed from it without touching VisibleGroupItems.
            var itemsWithUnknownState = new List<SchedulerGroupItem>(VisibleGroupItems);
            for (int j = 0; j < cnt; j++)
            {
                var v = _visibleDates[j];
                if (bds.Contains(v))
                {
                    val = true;
                    var dayInfo = days[v];
                    foreach (var app in dayInfo.Appointments)
                    {
                        // Walks backwards so that RemoveAt(i) does not shift the items still
                        // waiting to be checked.
                        for (int i = itemsWithUnknownState.Count - 1; i >= 0; i--)
                        {
                            var item = itemsWithUnknownState[i];
                            if (app.IsGroupMember(item.Owner, _groupBy))
                            {
                                item.SetValue(SchedulerGroupItem.HasVisibleAppointmentsProperty, true);
                                itemsWithUnknownState.RemoveAt(i);
                            }
                        }
                    }
                }
            }
            foreach (var item in itemsWithUnknownState)
            {
                item.SetValue(SchedulerGroupItem.HasVisibleAppointmentsProperty, false);
            }
            SetValue(MisaViar.HasVisibleAppointmentsProperty, val);
        }
        /// <summary>
        /// Subscribes the control to reminder, appointment, bolded-date and data-source
        /// synchronization events. DetachFromStorage runs first, so calling this again does not
        /// leave a handler subscribed twice and firing twice. It reads _dataStorage and
        /// _appCollection as they are at the moment of the call, so those fields must already point
        /// at the storage to follow.
        /// </summary>
        private void AttachToStorage()
        {
            DetachFromStorage();
            _dataStorage.Reminders.ReminderAdd += Reminders_ReminderAdd;
            _dataStorage.Reminders.ReminderFire += Reminders_ReminderFire;
            _dataStorage.Reminders.ReminderChange += Reminders_ReminderChange;
            _dataStorage.Reminders.ReminderSnooze += Reminders_ReminderSnooze;
            _dataStorage.Reminders.ReminderRemove += Reminders_ReminderRemove;
            _appCollection.AppointmentAdded += Appointments_AppointmentAdded;
            _appCollection.AppointmentChanged += Appointments_AppointmentChanged;
            _appCollection.AppointmentRemoved += Appointments_AppointmentRemoved;
            _appCollection.AppointmentCustomAction += Appointments_AppointmentCustomAction;
            _appCollection.AppointmentRecurrenceStateChanged += Appointments_AppointmentRecurrenceStateChanged;
            _dataStorage.Days.BoldedDatesChanged += Days_BoldedDatesChanged;
            _dataStorage.AppointmentStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
            _dataStorage.CategoryStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
            _dataStorage.ContactStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
            _dataStorage.OwnerStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
            _dataStorage.LabelStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
            _dataStorage.ResourceStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
            _dataStorage.StatusStorage.DataSourceItemSynchronized += DataSourceItemSynchronized_EH;
        }

        /// <summary>
        /// Removes every handler that AttachToStorage adds, from the same objects. Removing a
        /// handler that was never added has no effect, which is why AttachToStorage can call this
        /// unconditionally. It must run while _dataStorage and _appCollection still refer to the
        /// objects that were subscribed to.
        /// </summary>
        private void DetachFromStorage()
        {
            _dataStorage.Reminders.ReminderAdd -= Reminders_ReminderAdd;
            _dataStorage.Reminders.ReminderFire -= Reminders_ReminderFire;
            _dataStorage.Reminders.ReminderChange -= Reminders_ReminderChange;
            _dataStorage.Reminders.ReminderSnooze -= Reminders_ReminderSnooze;
            _dataStorage.Reminders.ReminderRemove -= Reminders_ReminderRemove;
            _dataStorage.Days.BoldedDatesChanged -= Days_BoldedDatesChanged;
            _appCollection.AppointmentAdded -= Appointments_AppointmentAdded;
            _appCollection.AppointmentChanged -= Appointments_AppointmentChanged;
            _appCollection.AppointmentRemoved -= Appointments_AppointmentRemoved;
            _appCollection.AppointmentCustomAction -= Appointments_AppointmentCustomAction;
            _appCollection.AppointmentRecurrenceStateChanged -= Appointments_AppointmentRecurrenceStateChanged;
            _dataStorage.AppointmentStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
            _dataStorage.CategoryStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
            _dataStorage.ContactStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
            _dataStorage.OwnerStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
            _dataStorage.LabelStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
            _dataStorage.ResourceStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
            _dataStorage.StatusStorage.DataSourceItemSynchronized -= DataSourceItemSynchronized_EH;
        }

        /// <summary>
        /// Runs the disposing path, then tells the garbage collector not to call the finalizer,
        /// because cleanup has already gone through Dispose(true).
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region styling things
        /// <summary>
        /// The brush accessors below only get and set their dependency property values. Bindings
        /// and styles that set these properties go to the dependency property directly and bypass
        /// the accessors.
        /// </summary>
        [C1Category("Brushes"),
        ]
        public Brush GridLinesBrush
        {
            get
            {
                return (Brush)GetValue(GridLinesBrushProperty);
            }
            set
            {
                SetValue(GridLinesBrushProperty, value);
            }
        }
        [C1Category("Brushes")]
        [C1Description("MisaViar.TodayBackground", "Gets or sets a Brush object used to color current day.")]
        public Brush TodayBackground
        {
            get
            {
                return (Brush)GetValue(TodayBackgroundProperty);
            }
            set
            {
                SetValue(TodayBackgroundProperty, value);
            }
        }
        [C1Category("Brushes")]
        [C1Description("MisaViar.CurrentTimeBrush", "Gets or sets a Brush object used to color the current time.")]
        public Brush CurrentTimeBrush
        { 
            get
            {
                return (Brush)GetValue(CurrentTimeBrushProperty);
            }
            set
            {
                SetValue(CurrentTimeBrushProperty, value);
            }
        }

        [C1Category("Brushes")]
        [C1Description("MisaViar.ControlBackground", "Gets or sets a Brush object that is the face color of a control (Time Ruler, Month View header, etc.).")]
        public Brush ControlBackground
        {
            get
            {
                return (Brush)GetValue(ControlBackgroundProperty);
            }
            set
            {
                SetValue(ControlBackgroundProperty, value);
            }
        }
        [C1Category("Brushes")]
        [C1Description("MisaViar.ControlForeground", "Gets or sets a Brush object that is the text color in a control (Time Ruler, Month View header, etc.).")]
        public Brush ControlForeground
        {
            get
            {
                return (Brush)GetValue(ControlForegroundProperty);
            }
            set
            {
                SetValue(ControlForegroundProperty, value);
            }
        }

        [C1Category("Brushes")]
        [C1Description("MisaViar.AppointmentForeground", "Gets or sets a Brush object used as a foreground for appointment elements.")]
        public Brush AppointmentForeground
        {
            get
            {
                return (Brush)GetValue(AppointmentForegroundProperty);
            }
            set
            {
                SetValue(AppointmentForegroundProperty, value);
            }
        }
        [C1Category("Brushes"),
        C1Description("MisaViar.AlternatingBackground", "Gets or sets a Brush object used as background for working hours and days of alternating months."),
        ]
        public Brush AlternatingBackground
        {
            get
            {
                return (Brush)GetValue(AlternatingBackgroundProperty);
            }
            set
            {
                SetValue(AlternatingBackgroundProperty, value);
            }
        }
        [C1Category("Brushes")]
        [C1Description("MisaViar.SelectedBackground", "Gets or sets a Brush object used to highlight currently selected day.")]
        public Brush SelectedBackground
        {
            get
            {
                return (Brush)GetValue(SelectedBackgroundProperty);
            }
            set
            {
                SetValue(SelectedBackgroundProperty, value);
            }
        }
        #endregion styling things
        #region theming
        /// <summary>
        /// Internal theme resources. The instance OnThemeChanged handler below replaces a null
        /// value with schedulerResources.DefaultTheme.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("MisaViar.Theme", "Gets or sets a ResourceDictionary object containing Scheduler theme resources.")]
        internal ResourceDictionary Theme
        {
            get
            {
                return (ResourceDictionary)GetValue(ThemeProperty);
            }
            set
            {
                SetValue(ThemeProperty, value);
            }
        }
        private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnThemeChanged(e);
        }
        /// <summary>
        /// Applies a new theme while keeping the current view. Before the styles are replaced it
        /// records which named style is shown in t (0 month, 1 week, 2 working week, 3 day, -1 none
        /// or custom). This must happen first because InvalidateStyles swaps those style objects,
        /// and the reference comparison would fail afterwards. It then reapplies the matching new
        /// style and restores any local VisualIntervalScale. It finishes with EndUpdate if it
        /// opened the update itself, or with a direct RebuildVisualIntervals(true) when an outer
        /// update was already open.
        /// </summary>
        private void OnThemeChanged(DependencyPropertyChangedEventArgs e)
        {
            var nowUpdatingStyle = false;
            var t = -1;
            // While _themeChanging is set, the four On*StyleChanged callbacks return before
            // calling ChangeStyle. That leaves the switch below as the only place the shown style
            // changes.
            _themeChanging = true;
            if (!_isUpdating)
            {
                nowUpdatingStyle = true;
                BeginUpdate();
            }
            TimeSpan? vis = null;
            // Only a locally set scale is kept. A value that came from a style is left for the new
            // style to supply.
            if (this.ReadLocalValue(VisualIntervalScaleProperty) != DependencyProperty.UnsetValue)
            {
                vis = VisualIntervalScale;
            }
            if (Theme != null && Style != null)
            {
                if (Style == MonthStyle)
                {
                    t = 0;
                }
                else if (Style == WeekStyle)
                {
                    t = 1;
                }
                else if (Style == WorkingWeekStyle)
                {
                    t = 2;
                }
                else if (Style == OneDayStyle)
                {
                    t = 3;
                }
            }
            if (Theme == null)
            {
                // A null theme is replaced by the default, so InvalidateStyles always has
                // resources to read.
                this.SetValue(ThemeProperty, schedulerResources.DefaultTheme);
            }
            InvalidateStyles();

            // The local value is cleared so a value from the applied style can take effect. The
            // saved local value, if there was one, is set again after the switch.
            ClearValue(VisualIntervalScaleProperty);
            // reset style
            switch (t)
            {
                case 0: ChangeStyle(MonthStyle); break;
                case 1: ChangeStyle(WeekStyle); break;
                case 2: ChangeStyle(WorkingWeekStyle); break;
                case 3: ChangeStyle(OneDayStyle); break;
            }

            if (vis != null)
            {
                VisualIntervalScale = vis.Value;
            }

            _themeChanging = false;
            if (nowUpdatingStyle)
                EndUpdate();
            else
                RebuildVisualIntervals(true);
        }
        /// <summary>
        /// Points schedulerResources at Theme and reloads the four named styles and the default
        /// templates from it. The interval appointment template is cleared and replaced only when
        /// it is the resource default, so a template set by the user survives a theme change. The
        /// edit and reminders templates are filled only when they are null.
        /// </summary>
        private void InvalidateStyles()
        {
            // Clearing first drops the old theme's default before the new default is read from the
            // updated resources.
            if (_defaultIntervalAppointmentTemplate)
                ClearValue(IntervalAppointmentTemplateProperty);

            schedulerResources.Theme = Theme;

            MonthStyle = schedulerResources.MonthStyle;
            WorkingWeekStyle = schedulerResources.WorkingWeekStyle;
            WeekStyle = schedulerResources.WeekStyle;
            OneDayStyle = schedulerResources.OneDayStyle;

            if (EditAppointmentTemplate == null)
                EditAppointmentTemplate = schedulerResources.EditAppointmentTemplate;
            if (ShowRemindersTemplate == null)
                ShowRemindersTemplate = schedulerResources.ShowRemindersTemplate;
            if (_defaultIntervalAppointmentTemplate || IntervalAppointmentTemplate == null)
                IntervalAppointmentTemplate = schedulerResources.IntervalAppointmentTemplate;
        }
        #endregion theming
        /// <summary>
        /// ViewType and Style are kept in step. OnViewTypeChanged turns a new ViewType into a style
        /// change, and UpdateViewType writes ViewType back from the current Style.
        /// </summary>
        public ViewType ViewType
        {
            get
            {
                return (ViewType)GetValue(ViewTypeProperty);
            }
            set
            {
                SetValue(ViewTypeProperty, value);
            }
        }
        private static void OnViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnViewTypeChanged();
        }
        /// <summary>
        /// Maps the new ViewType to one of the four named styles. If that differs from the current
        /// Style, it raises BeforeViewChange with that style and SelectedDateTime. An unhandled
        /// event applies args.Style, so a handler may substitute its own style. A handled event
        /// cancels the switch, and UpdateViewType sets ViewType back to match the style still
        /// shown. The _updatingStyle check skips all of this while UpdateViewType itself is writing
        /// ViewType.
        /// </summary>
        private void OnViewTypeChanged()
        {
            if (!_updatingStyle)
            {
                Style style = null;
                switch (ViewType)
                {
                    // Custom and any other value select no style, so setting ViewType to one of
                    // them changes nothing here.
                    default: return;
                    case Schedule.ViewType.Day:
                        style = OneDayStyle;
                        break;
                    case Schedule.ViewType.Month:
                        style = MonthStyle;
                        break;
                    case Schedule.ViewType.Week:
                        style = WeekStyle;
                        break;
                    case Schedule.ViewType.WorkingWeek:
                        style = WorkingWeekStyle;
                        break;
                }
                if (Style != style)
                {
                    var args = new BeforeViewChangeEventArgs();
                    args.Style = style;
                    args.Dates = new DateTime[] { SelectedDateTime };
                    OnBeforeViewChange(args);
                    if (!args.Handled)
                    {
                        ChangeStyle(args.Style);
                    }
                    else
                    {
                        UpdateViewType();
                    }
                }
            }
        }
        /// <summary>
        /// Derives ViewType from the current Style by reference. Null counts as Month, and a style
        /// that is none of the four named ones gives Custom. _updatingStyle is set around the write
        /// so OnViewTypeChanged ignores the change it causes.
        /// </summary>
        private void UpdateViewType()
        {
            _updatingStyle = true;

            if (Style == MonthStyle || Style == null)
            {
                ViewType = Schedule.ViewType.Month;
            }
            else if (Style == WeekStyle)
            {
                ViewType = Schedule.ViewType.Week;
            }
            else if(Style == WorkingWeekStyle)
            {
                ViewType = Schedule.ViewType.WorkingWeek;
            }
            else if (Style == OneDayStyle)
            {
                ViewType = Schedule.ViewType.Day;
            }
            else
            {
                ViewType = Schedule.ViewType.Custom;
            }
            _updatingStyle = false;
        }

        [C1Category("View")]
        [C1Description("MisaViar.OneDayStyle", "Gets or sets a Style object that defines a UI representation of the control in a Day View mode.")]
        public Style OneDayStyle
        {
            get
            {
                return (Style)GetValue(OneDayStyleProperty);
            }
            set
            {
                SetValue(OneDayStyleProperty, value);
            }
        }

        /// <summary>
        /// A null value is replaced by the current resource default, which changes the property
        /// again. Outside a theme change, if the control was showing the old style object, it
        /// switches to the replacement so the shown view follows it. An old value of null never
        /// triggers a switch.
        /// </summary>
        private static void OnOneDayStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scheduler = (MisaViar)d;
            if (scheduler.OneDayStyle == null)
                scheduler.SetValue(OneDayStyleProperty, scheduler.schedulerResources.OneDayStyle);
            if (scheduler._themeChanging)
                return;
            if (e.OldValue != null && scheduler.Style == (Style)e.OldValue)
            {
                scheduler.ChangeStyle(scheduler.OneDayStyle);
            }
        }
        [C1Category("View")]
        [C1Description("MisaViar.WorkingWeekStyle", "Gets or sets a Style object that defines a UI representation of the control in a Work Week View mode.")]
        public Style WorkingWeekStyle
        {
            get
            {
                return (Style)GetValue(WorkingWeekStyleProperty);
            }
            set
            {
                SetValue(WorkingWeekStyleProperty, value);
            }
        }

        /// <summary>
        /// Same rules as OnOneDayStyleChanged, applied to the working week style.
        /// </summary>
        private static void OnWorkingWeekStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scheduler = (MisaViar)d;
            if (scheduler.WorkingWeekStyle == null)
                scheduler.SetValue(WorkingWeekStyleProperty, scheduler.schedulerResources.WorkingWeekStyle);
            if (scheduler._themeChanging)
                return;
            if (e.OldValue != null && scheduler.Style == (Style)e.OldValue)
            {
                scheduler.ChangeStyle(scheduler.WorkingWeekStyle);
            }
        }
        [C1Category("View")]
        [C1Description("MisaViar.WeekStyle", "Gets or sets a Style object that defines a UI representation of the control in a Week View mode.")]
        public Style WeekStyle
        {
            get
            {
                return (Style)GetValue(WeekStyleProperty);
            }
            set
            {
                SetValue(WeekStyleProperty, value);
            }
        }
        /// <summary>
        /// Same rules as OnOneDayStyleChanged, applied to the week style.
        /// </summary>
        private static void OnWeekStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scheduler = (MisaViar)d;
            if (scheduler.WeekStyle == null)
                scheduler.SetValue(WeekStyleProperty, scheduler.schedulerResources.WeekStyle);
            if (scheduler._themeChanging)
                return;
            if (e.OldValue != null && scheduler.Style == (Style)e.OldValue)
            {
                scheduler.ChangeStyle(scheduler.WeekStyle);
            }
        }

        [C1Category("View")]
        [C1Description("MisaViar.MonthStyle", "Gets or sets a Style object that defines a UI representation of the control in a Month View mode.")]
        public Style MonthStyle
        {
            get
            {
                return (Style)GetValue(MonthStyleProperty);
            }
            set
            {
                SetValue(MonthStyleProperty, value);
            }
        }

        /// <summary>
        /// Same rules as OnOneDayStyleChanged, applied to the month style; a null Style also counts
        /// as month in UpdateViewType.
        /// </summary>
        private static void OnMonthStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scheduler = (MisaViar)d;
            if (scheduler.MonthStyle == null)
                scheduler.SetValue(MonthStyleProperty, scheduler.schedulerResources.MonthStyle);
            if (scheduler._themeChanging)
                return;
            if (e.OldValue != null && scheduler.Style == (Style)e.OldValue)
            {
                scheduler.ChangeStyle(scheduler.MonthStyle);
            }
        }

        public DataTemplate VisualIntervalTemplate
        {
            get
            {
                return (DataTemplate)GetValue(VisualIntervalTemplateProperty);
            }
            set
            {
                SetValue(VisualIntervalTemplateProperty, value);
            }
        }

        public ItemsPanelTemplate VisualIntervalPanel
        {
            get
            {
                return (ItemsPanelTemplate)GetValue(VisualIntervalPanelProperty);
            }
            set
            {
                SetValue(VisualIntervalPanelProperty, value);
            }
        }

        [C1Category("View")]
        [C1Description("MisaViar.IntervalAppointmentTemplate", "Gets or sets a DataTemplate that defines a UI representation of an IntervalAppointment object.")]
        public DataTemplate IntervalAppointmentTemplate
        {
            get
            {
                return (DataTemplate)GetValue(IntervalAppointmentTemplateProperty);
            }
            set
            {
                SetValue(IntervalAppointmentTemplateProperty, value);
            }
        }

        private static void OnIntervalAppointmentTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)d).OnIntervalAppointmentTemplateChanged();
        }
        /// <summary>
        /// Records whether the current template is the resource default. InvalidateStyles reads
        /// this flag to decide whether a theme change may clear and replace the template.
        /// </summary>
        private void OnIntervalAppointmentTemplateChanged()
        {
            _defaultIntervalAppointmentTemplate = IntervalAppointmentTemplate == schedulerResources.IntervalAppointmentTemplate;
        }
        [C1Category("View")]
        [C1Description("MisaViar.EditAppointmentTemplate", "Gets or sets a DataTemplate that defines a UI for the Edit Appointment dialog.")]
        public DataTemplate EditAppointmentTemplate
        {
            get
            {
                return (DataTemplate)GetValue(EditAppointmentTemplateProperty);
            }
            set
            {
                SetValue(EditAppointmentTemplateProperty, value);
            }
        }
        [C1Category("View")]
        [C1Description("MisaViar.ShowRemindersTemplate", "Gets or sets a DataTemplate that defines a UI for the Show Reminders dialog.")]
        public DataTemplate ShowRemindersTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ShowRemindersTemplateProperty);
            }
            set
            {
                SetValue(ShowRemindersTemplateProperty, value);
            }
        }

        public IntervalGroupStyleCollection VisualIntervalGroupStyles
        {
            get
            {
                return (IntervalGroupStyleCollection)GetValue(VisualIntervalGroupStylesProperty);
            }
            set
            {
                SetValue(VisualIntervalGroupStylesProperty, value);
            }
        }

        public C1StyleSelector ViewStyleSelector
        {
            get
            {
                return (C1StyleSelector)GetValue(ViewStyleSelectorProperty);
            }
            set
            {
                SetValue(ViewStyleSelectorProperty, value);
            }
        }

        /// <summary>
        /// Scrolls sv the shortest distance that brings elem into the viewport, or puts elem's
        /// top-left corner at the viewport's top-left when forceTopLeft is true. Transforming the
        /// point (HorizontalOffset, VerticalOffset) from elem to sv gives elem's position in the
        /// viewport plus the current offsets, which is its position in the scrolled content when no
        /// scaling lies between them. Example: offset 100, viewport 300 wide, elem 50 wide at 420
        /// in content. 100 is not past 420, but 100 &lt; 470 - 300, so the offset becomes 170 and
        /// elem's right edge meets the viewport's right edge.
        /// </summary>
        internal void ScrollIntoView(ScrollViewer sv, FrameworkElement elem, bool forceTopLeft)
        {
            var childsLocation = elem.TransformToVisual(sv).Transform(new Point(sv.HorizontalOffset, sv.VerticalOffset));
            var r = new Rect(childsLocation, new Point(childsLocation.X + elem.ActualWidth, childsLocation.Y + elem.ActualHeight));
            var horzOffset = sv.HorizontalOffset;
            var vertOffset = sv.VerticalOffset;
            if (sv.HorizontalOffset > r.Left || forceTopLeft)
            {
                horzOffset = r.Left;
            }
            else if(sv.HorizontalOffset < r.Right - sv.ViewportWidth)
            {
                horzOffset = r.Right - sv.ViewportWidth;
            }

            if (sv.VerticalOffset > r.Top || forceTopLeft)
            {
                vertOffset = r.Top;
            }
            else if (sv.VerticalOffset < r.Bottom - sv.ViewportHeight)
            {
                vertOffset = r.Bottom - sv.ViewportHeight;
            }
            // The null zoom factor keeps the current zoom, and true jumps without animation. sv is
            // then handed to SyncScrollPositions.
            sv.ChangeView(horzOffset, vertOffset, null, true);
            SyncScrollPositions(sv);
        }

        private void SynchScrollBarWithScheduler()
        {
        }

        /// <summary>
        /// Rebuilds the scrolling setup from the template. With a PART_FlipView items control, it
        /// fills _views with view models around _currView and binds the flip view to them. Without
        /// one, it keeps _currView as the only view and makes it the DataContext of the control's
        /// first child element. In both cases scroll viewers are initialized and visual intervals
        /// rebuilt at the end, once _views holds its final content.
        /// </summary>
        private void InitializeScrolling()
        {
            DisposeScrolling(false);
            this.ManipulationMode = ManipulationModes.TranslateX;
            _flipView = GetTemplateChild("PART_FlipView") as ItemsControl;
            if (_flipView != null)
            {
                _views.Clear();
                if (_views.Count < 3)
                {
                    // Each branch adds a Previous model, _currView and a Next model, rotated so
                    // that _currView sits at index _curViewIndex. 0 gives current, next, previous;
                    // 1 gives previous, current, next; 2 gives next, previous, current. Read as a
                    // loop, the previous model is always just before _currView and the next model
                    // just after it. The local named curr is the Previous-type model.
                    switch (_curViewIndex)
                    {
                        default:
                            var curr = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Previous);
                            var next = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Next);
                            switch (_curViewIndex)
                            {
                                case 0: // curr
                                    _views.Add(_currView);
                                    _views.Add(next);
                                    _views.Add(curr);
                                    break;
                                case 2: // prev
                                    _views.Add(next);
                                    _views.Add(curr);
                                    _views.Add(_currView);
                                    break;
                            }
                            break;
                        // if I have already created 3 views
                        case 1: // curr
                            var prev = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Previous);
                            var _next = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Next);
                            _views.Add(prev);
                            _views.Add(_currView);
                            _views.Add(_next);
                            break;
                    }
                    // The index is reset to -1 once the views have been placed.
                    _curViewIndex = -1;
                }
                _flipView.ItemsSource = _views;

                // ApplyTemplate runs before ItemsPanelRoot is read. The as-cast leaves _loopPanel
                // null when that root is missing or is not a C1LoopPanel.
                _flipView.ApplyTemplate();
                _flipView.Loaded += _flipView_Loaded;
                _loopPanel = _flipView.ItemsPanelRoot as C1LoopPanel;
            }
            else
            {
                // Without a flip view only _currView is kept. A list of several views is emptied,
                // and _currView is added if absent, so the list ends with that one entry.
                if (_views.Count > 1)
                {
                    _views.Clear();
                }
                if (!_views.Contains(_currView))
                {
                    _views.Add(_currView);
                }
                // The first FrameworkElement among the control's direct children gets _currView as
                // its DataContext. Bindings inside that element then resolve against the current
                // view model.
                this.GetChildren(firstLevelOnly: true).Where(item => item is FrameworkElement).FirstOrDefault().DataContext = _currView;
            }
            InitializeScrollViewers(null);
            RebuildVisualIntervals(false);
        }
    }
}
