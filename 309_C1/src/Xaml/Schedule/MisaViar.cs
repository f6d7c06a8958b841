#nullable enable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Windows.ApplicationModel;
using Windows.Foundation;
using Windows.UI.Notifications;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using C1.MisaVia;
using C1.Util.Localization;
using C1.Xaml.Calendar;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// Represents the control that displays appointments or events on a timetable.
    /// </summary>
    [TemplatePart(Name = "PART_FlipView", Type = typeof(ItemsControl))]
    [ContentProperty(Name = "NestedSetters")]
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        #region Dependency Properties

        /// <summary>
        /// Identifies the <see cref="SelectedDateTime"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateTimeProperty =
            DependencyProperty.Register("SelectedDateTime", typeof(DateTime), typeof(MisaViar), new PropertyMetadata(DateTime.Today.Date, OnSelectedDateTimeChanged));

        /// <summary>
        /// Represents the current selected interval as a single <see cref="DateTimeInterval"/> objects.
        /// </summary>
        public static readonly DependencyProperty SelectedDateTimeIntervalProperty =
            DependencyProperty.Register("SelectedDateTimeInterval", typeof(DateTimeInterval), typeof(MisaViar), new PropertyMetadata(null, OnSelectedDateTimeIntervalPropertyChanged));

        /// <summary>
        /// Represents the current selected interval as a single <see cref="VisualInterval"/> object.
        /// </summary>
        public static readonly DependencyProperty SelectedVisualIntervalProperty =
            DependencyProperty.Register("SelectedVisualInterval", typeof(VisualInterval), typeof(MisaViar), new PropertyMetadata(null, OnSelectedVisualIntervalChanged));

        /// <summary>
        /// Represents the selected <see cref="IntervalAppointment"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedIntervalAppointmentProperty =
            DependencyProperty.Register("SelectedIntervalAppointment", typeof(IntervalAppointment), typeof(MisaViar), new PropertyMetadata(null, OnSelectedIntervalAppointmentChanged));

        /// <summary>
        /// Represents the selected <see cref="C1.MisaVia.Appointment"/>.
        /// </summary>
        public static readonly DependencyProperty SelectedAppointmentProperty =
            DependencyProperty.Register("SelectedAppointment", typeof(C1.MisaVia.Appointment), typeof(MisaViar), new PropertyMetadata(null, OnSelectedAppointmentChanged));

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="VisualIntervalGroupDescriptions"/> property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalGroupDescriptionsProperty =
            DependencyProperty.Register("VisualIntervalGroupDescriptions", typeof(IntervalGroupDescriptionCollection), typeof(MisaViar), null);

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="VisibleDates"/> property.
        /// </summary>
        public static readonly DependencyProperty VisibleDatesProperty =
            DependencyProperty.Register("VisibleDates", typeof(DateList), typeof(MisaViar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="VisualStartTime"/> property.
        /// </summary>
        public static readonly DependencyProperty VisualStartTimeProperty =
            DependencyProperty.Register("VisualStartTime", typeof(DateTime), typeof(MisaViar),
                new PropertyMetadata(DateTime.MinValue, OnVisualStartTimeChanged));

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="VisualEndTime"/> property.
        /// </summary>
        public static readonly DependencyProperty VisualEndTimeProperty =
            DependencyProperty.Register("VisualEndTime", typeof(DateTime), typeof(MisaViar), null);

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="VisualIntervalScale"/> property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalScaleProperty =
            DependencyProperty.Register("VisualIntervalScale", typeof(TimeSpan), typeof(MisaViar),
                new PropertyMetadata(TimeSpan.FromMinutes(30), OnVisualIntervalScaleChanged));

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="SmallVisualIntervalScale"/> property.
        /// </summary>
        public static readonly DependencyProperty SmallVisualIntervalScaleProperty =
            DependencyProperty.Register("SmallVisualIntervalScale", typeof(TimeSpan), typeof(MisaViar),
                new PropertyMetadata(TimeSpan.Zero, OnSmallVisualIntervalScaleChanged));

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="VisualTimeSpan"/> property.
        /// </summary>
        public static readonly DependencyProperty VisualTimeSpanProperty =
            DependencyProperty.Register("VisualTimeSpan", typeof(TimeSpan), typeof(MisaViar),
                new PropertyMetadata(TimeSpan.FromDays(0), OnVisualTimeSpanChanged));

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="Start"/> property.
        /// </summary>
        public static readonly DependencyProperty StartProperty =
             DependencyProperty.Register("Start", typeof(DateTime), typeof(MisaViar),
                new PropertyMetadata(DateTime.Today.AddYears(-1), OnStartChanged));

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="End"/> property.
        /// </summary>
        public static readonly DependencyProperty EndProperty =
            DependencyProperty.Register("End", typeof(DateTime), typeof(MisaViar),
                new PropertyMetadata(DateTime.Today.AddYears(1), OnEndChanged));

        /// <summary>
        /// This value is read only when AllDayAreaHeightProperty is registered. Because the field
        /// is static and assigned before that registration, changing it afterwards does not alter
        /// the metadata default of 80.
        /// </summary>
        private static double DEFAULT_ALLDAY_AREA_HEIGHT = 80d;

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="AllDayAreaHeight"/> property.
        /// </summary>
        public static readonly DependencyProperty AllDayAreaHeightProperty =
            DependencyProperty.Register("AllDayAreaHeight", typeof(double), typeof(MisaViar), new PropertyMetadata(DEFAULT_ALLDAY_AREA_HEIGHT));

        /// <summary>
        /// Identifies dependency property <see cref="HasVisibleAppointments"/>.
        /// </summary>
        public static readonly DependencyProperty HasVisibleAppointmentsProperty =
            DependencyProperty.Register("HasVisibleAppointments", typeof(bool), typeof(MisaViar), new PropertyMetadata(false));

        /// <summary>
        /// Identifies dependency property <see cref="BoldedDates"/>.
        /// </summary>
        public static readonly DependencyProperty BoldedDatesProperty =
            DependencyProperty.Register("BoldedDates", typeof(DateList), typeof(MisaViar), new PropertyMetadata(null));

        /// <summary>
        /// Identifies dependency property <see cref="ActiveReminders"/>.
        /// </summary>
        public static readonly DependencyProperty ActiveRemindersProperty =
            DependencyProperty.Register("ActiveReminders", typeof(ReadOnlyObservableCollection<Reminder>), typeof(MisaViar), null);

        /// <summary>
        /// Identifies dependency property <see cref="LargeStartTimeChange"/>.
        /// </summary>
        public static readonly DependencyProperty LargeStartTimeChangeProperty =
            DependencyProperty.Register("LargeStartTimeChange", typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.Zero));

        /// <summary>
        /// Identifies dependency property <see cref="SmallStartTimeChange"/>.
        /// </summary>
        public static readonly DependencyProperty SmallStartTimeChangeProperty =
            DependencyProperty.Register("SmallStartTimeChange", typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.FromDays(7)));

        #endregion

        #region ICommand

        internal bool _needFocusSelectedAppointment;
        private bool _needEditSelectedApp;
        /// <summary>
        /// These commands are static and shared by every scheduler. Each is identified by its name
        /// together with the owner type MisaViar, so names must stay unique within this type.
        /// </summary>
        public static readonly CalviNix DecrementStartTimeSmallCommand = new CalviNix("DecrementStartTimeSmall", typeof(MisaViar));
        public static readonly CalviNix DecrementStartTimeLargeCommand = new CalviNix("DecrementStartTimeLarge", typeof(MisaViar));
        public static readonly CalviNix IncrementStartTimeSmallCommand = new CalviNix("IncrementStartTimeSmall", typeof(MisaViar));
        public static readonly CalviNix IncrementStartTimeLargeCommand = new CalviNix("IncrementStartTimeLarge", typeof(MisaViar));
        public static readonly CalviNix SetRelativeStartTimeCommand = new CalviNix("SetRelativeStartTime", typeof(MisaViar));
        public static readonly CalviNix NavigateToPreviousAppointmentCommand = new CalviNix("NavigateToPreviousAppointment", typeof(MisaViar));
        public static readonly CalviNix NavigateToNextAppointmentCommand = new CalviNix("NavigateToNextAppointment", typeof(MisaViar));
        public static readonly CalviNix EditAppointmentDialogCommand = new CalviNix("EditAppointmentDialog", typeof(MisaViar));
        public static readonly CalviNix NewAppointmentDialogCommand = new CalviNix("NewAppointmentDialog", typeof(MisaViar));
        public static readonly CalviNix DeleteAppointmentCommand = new CalviNix("DeleteAppointment", typeof(MisaViar));
        public static readonly CalviNix ChangeStyleCommand = new CalviNix("ChangeStyle", typeof(MisaViar));

        /// <summary>
        /// Import, Export, Dismiss and Snooze are created in the same way as the commands above.
        /// They are registered together with the navigation and editing commands in the static
        /// constructor.
        /// </summary>
        public static readonly CalviNix ImportCommand = new CalviNix("Import", typeof(MisaViar));
        public static readonly CalviNix ExportCommand = new CalviNix("Export", typeof(MisaViar));
        public static readonly CalviNix DismissCommand = new CalviNix("Dismiss", typeof(MisaViar));
        public static readonly CalviNix SnoozeCommand = new CalviNix("Snooze", typeof(MisaViar));

        #endregion

        #region Grouping

        private string _groupBy;
        private bool _showEmptyGroup;

        private bool _updatingGroups;

        /// <summary>
        /// Identifies the <see cref="SelectedGroupItem"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedGroupItemProperty =
            DependencyProperty.Register("SelectedGroupItem", typeof(SchedulerGroupItem), typeof(MisaViar),
                new PropertyMetadata(null));

        #endregion

        #region Fields

        // Visible Dates
        private readonly DateList _visibleDates;
        private readonly DateList _boldedDates;
        private DependencyProperty _selStartDateInitiator, _selIntervalDateInitiator;

        /// <summary>
        /// The storage is readonly, so one storage instance belongs to the control for its whole
        /// lifetime, and DataStorage always returns that same object.
        /// </summary>
        private readonly MisaViaStorage _dataStorage;
        /// <summary>
        /// The field is internal and readonly, so other types in the assembly share this one
        /// appointment collection.
        /// </summary>
        internal readonly AppointmentCollection _appCollection;
        /// <summary>
        /// This collection backs the ContentProperty "NestedSetters", so child elements declared in
        /// XAML inside the control are added to it.
        /// </summary>
        private readonly NestedPropertySetterCollection _nestedSetters;
        private bool _isUpdating;
        private bool _startChangeStyle;

        private bool _rebuildingIntervals;
        private bool _visibleDatesChanged;
        private bool _coverPanesNeedRedraw, _paneUpdating;
        private bool _needHonorFirstVisibleTime;

        /// <summary>
        /// This collection is the only writable store of active reminders. Changes made here
        /// surface through the read-only wrapper below, which views the same collection rather than
        /// a copy.
        /// </summary>
        private readonly ObservableCollection<Reminder> _activeRemindersInternal;
        /// <summary>
        /// This wrapper over the internal collection is what ActiveReminders hands out, so
        /// consumers receive change notifications but cannot modify the list.
        /// </summary>
        private readonly ReadOnlyObservableCollection<Reminder> _activeReminders;

        private MisaViarViewModel _currView;
        /// <summary>
        /// This holds one view model per view. _curViewIndex selects the view model in use.
        /// </summary>
        private List<MisaViarViewModel> _views;
        private bool _isDisposed;

        private MisaViarResources schedulerResources;
        private bool _themeChanging;

        #endregion

        #region Theme

        /// <summary>
        /// These brush properties have no change callback and default to null, so nothing is
        /// painted with them until a theme or the template supplies a value.
        /// </summary>
        public static readonly DependencyProperty GridLinesBrushProperty =
            DependencyProperty.Register("GridLinesBrush", typeof(Brush), typeof(MisaViar),
                 new PropertyMetadata(null));

        public static readonly DependencyProperty TodayBackgroundProperty =
            DependencyProperty.Register("TodayBackground", typeof(Brush), typeof(MisaViar),
                 new PropertyMetadata(null));

        public static readonly DependencyProperty CurrentTimeBrushProperty =
            DependencyProperty.Register("CurrentTimeBrush", typeof(Brush), typeof(MisaViar),
                 new PropertyMetadata(null));

        public static readonly DependencyProperty ControlBackgroundProperty =
            DependencyProperty.Register("ControlBackground", typeof(Brush), typeof(MisaViar),
                 new PropertyMetadata(null));

        public static readonly DependencyProperty ControlForegroundProperty =
            DependencyProperty.Register("ControlForeground", typeof(Brush), typeof(MisaViar),
                 new PropertyMetadata(null));

        public static readonly DependencyProperty AppointmentForegroundProperty =
            DependencyProperty.Register("AppointmentForeground", typeof(Brush), typeof(MisaViar),
                 new PropertyMetadata(null));

        public static readonly DependencyProperty AlternatingBackgroundProperty =
            DependencyProperty.Register("AlternatingBackground", typeof(Brush), typeof(MisaViar),
                 new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(MisaViar),
                 new PropertyMetadata(null));

        /// <summary>
        /// This is internal, so only this assembly can switch the theme dictionary. Every change
        /// goes through OnThemeChanged.
        /// </summary>
        internal static readonly DependencyProperty ThemeProperty =
            DependencyProperty.Register("Theme", typeof(ResourceDictionary), typeof(MisaViar),
                 new PropertyMetadata(null, OnThemeChanged));

        #endregion

        #region Visual properies: ViewType, OneDayStyle, WorkingWeekStyle, WeekStyle, MonthStyle

        /// <summary>
        /// Identifies the <see cref="ViewType"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewTypeProperty =
            DependencyProperty.Register("ViewType", typeof(ViewType), typeof(MisaViar),
                 new PropertyMetadata(ViewType.Month, OnViewTypeChanged));
        private bool _updatingStyle;

        /// <summary>
        /// Identifies the <see cref="OneDayStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty OneDayStyleProperty =
            DependencyProperty.Register("OneDayStyle", typeof(Style), typeof(MisaViar),
                 new PropertyMetadata(null, OnOneDayStyleChanged));

        /// <summary>
        /// Identifies the <see cref="WorkingWeekStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WorkingWeekStyleProperty =
            DependencyProperty.Register("WorkingWeekStyle", typeof(Style), typeof(MisaViar),
                 new PropertyMetadata(null, OnWorkingWeekStyleChanged));

        /// <summary>
        /// Identifies the <see cref="WeekStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekStyleProperty =
            DependencyProperty.Register("WeekStyle", typeof(Style), typeof(MisaViar),
                 new PropertyMetadata(null, OnWeekStyleChanged));

        /// <summary>
        /// Identifies the <see cref="MonthStyle"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthStyleProperty =
            DependencyProperty.Register("MonthStyle", typeof(Style), typeof(MisaViar),
                 new PropertyMetadata(null, OnMonthStyleChanged));
        #endregion

        #region VisualIntervals: VisualIntervalTemplate, VisualIntervalPanel, IntervalAppointmentTemplate, VisualIntervalGroupStyles

        /// <summary>
        ///  Identifies the <see cref="VisualIntervalTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalTemplateProperty =
            DependencyProperty.Register("VisualIntervalTemplate", typeof(DataTemplate), typeof(MisaViar),
                 new PropertyMetadata(null));

        /// <summary>
        /// Identifies the <see cref="VisualIntervalPanel"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalPanelProperty =
            DependencyProperty.Register("VisualIntervalPanel", typeof(ItemsPanelTemplate), typeof(MisaViar),
                 new PropertyMetadata(null));

        /// <summary>
        /// This flag belongs alongside IntervalAppointmentTemplate, whose changes go through
        /// OnIntervalAppointmentTemplateChanged.
        /// </summary>
        private bool _defaultIntervalAppointmentTemplate;
        /// <summary>
        ///  Identifies the <see cref="IntervalAppointmentTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IntervalAppointmentTemplateProperty =
            DependencyProperty.Register("IntervalAppointmentTemplate", typeof(DataTemplate), typeof(MisaViar),
                 new PropertyMetadata(null, OnIntervalAppointmentTemplateChanged));

        /// <summary>
        ///  Identifies the <see cref="EditAppointmentTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EditAppointmentTemplateProperty =
            DependencyProperty.Register("EditAppointmentTemplate", typeof(DataTemplate), typeof(MisaViar),
                 new PropertyMetadata(null, null));

        /// <summary>
        ///  Identifies the <see cref="ShowRemindersTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowRemindersTemplateProperty =
            DependencyProperty.Register("ShowRemindersTemplate", typeof(DataTemplate), typeof(MisaViar),
                 new PropertyMetadata(null, null));

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="VisualIntervalGroupStyles"/> property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalGroupStylesProperty =
            DependencyProperty.Register("VisualIntervalGroupStyles", typeof(IntervalGroupStyleCollection), typeof(MisaViar),
                 null);

        /// <summary>
        /// Identifies the <see cref="ViewStyleSelector"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewStyleSelectorProperty =
            DependencyProperty.Register("ViewStyleSelector", typeof(C1StyleSelector), typeof(MisaViar),
                 new PropertyMetadata(null));
        #endregion

        #region View

        private ItemsControl _flipView;
        private C1LoopPanel _loopPanel;
        /// <summary>
        /// There are several scroll viewers, and the flag below guards their position syncing so
        /// that one viewer's change is not echoed back by the others.
        /// </summary>
        private List<ScrollViewer> _scrollViewers;
        private bool _syncingScrollPositions;

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="Settings"/> property.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty =
           DependencyProperty.Register("Settings", typeof(MisaViarSettings), typeof(MisaViar),
               new PropertyMetadata(null, OnSettingsChanged));

        /// <summary>
        /// Identifies dependency property corresponding to the <see cref="CalendarHelper"/> property.
        /// </summary>
        public static readonly DependencyProperty CalendarHelperProperty =
           DependencyProperty.Register("CalendarHelper", typeof(CalendarHelper), typeof(MisaViar),
               new PropertyMetadata(null, OnCalendarHelperChanged));

        IAsyncAction _rebuildOp;

        /// <summary>
        /// Identifies the <see cref="DayViewDayHeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DayViewDayHeaderFormatProperty =
            DependencyProperty.Register("DayViewDayHeaderFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("dddd MMM d"));

        /// <summary>
        /// Identifies the <see cref="WeekViewDayHeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekViewDayHeaderFormatProperty =
            DependencyProperty.Register("WeekViewDayHeaderFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("D"));

        /// <summary>
        /// Identifies the <see cref="MonthViewDayHeaderMonthFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthViewDayHeaderMonthFormatProperty =
            DependencyProperty.Register("MonthViewDayHeaderMonthFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("MMMM"));

        /// <summary>
        /// Identifies the <see cref="MonthViewDayHeaderDayFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthViewDayHeaderDayFormatProperty =
            DependencyProperty.Register("MonthViewDayHeaderDayFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("%d"));

        /// <summary>
        /// Identifies the <see cref="MonthViewHeaderFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthViewHeaderFormatProperty =
            DependencyProperty.Register("MonthViewHeaderFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("dddd"));

        /// <summary>
        /// Identifies the <see cref="TimeFormat"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TimeFormatProperty =
            DependencyProperty.Register("TimeFormat", typeof(string), typeof(MisaViar), new PropertyMetadata("", OnTimeFormatChanged));

        /// <summary>
        /// This is the comparison used to order appointments. It takes two
        /// C1.MisaVia.Appointment values.
        /// </summary>
        private Comparison<C1.MisaVia.Appointment> _appointmentComparison;

        /// <summary>
        /// Identifies the <see cref="IsDragDropDisabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDragDropDisabledProperty =
            DependencyProperty.Register("IsDragDropDisabled", typeof(bool), typeof(MisaViar), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="IsInPlaceEditingDisabled"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsInPlaceEditingDisabledProperty =
            DependencyProperty.Register("IsInPlaceEditingDisabled", typeof(bool), typeof(MisaViar), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="ShowWorkTimeOnly"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowWorkTimeOnlyProperty =
            DependencyProperty.Register("ShowWorkTimeOnly", typeof(bool), typeof(MisaViar), new PropertyMetadata(false, OnShowWorkTimeOnlyChanged));

        private Windows.UI.Xaml.Controls.Flyout _remindersWindow;

        #endregion

        #region State

        /// <summary>
        /// These fields hold per-instance runtime state, separate from the dependency properties
        /// above.
        /// </summary>
        private bool _isLoaded;
        private C1FullscreenDialog _appointmentWindow;
        private bool _attached;
        private int _curViewIndex;
        private ToastNotifier _notifier;
        private bool _skipAppChangedEvent;

        #endregion

        /// <summary>
        /// The static constructor runs once per type, so the commands are registered a single time
        /// for all scheduler instances. Registration is skipped in the XAML designer, where the
        /// command infrastructure is not wanted.
        /// </summary>
        static MisaViar()
        {
            // DesignModeEnabled is true only inside the XAML designer.
            if (!DesignMode.DesignModeEnabled)
            {
                // This runs before any instance exists, so command bindings made in constructors
                // can rely on the commands being registered.
                RegisterCommands();
            }
        }

        #region ** object model

        /// <summary>
        /// Gets or sets the height of the all-day area in a day view.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("MisaViar.AllDayAreaHeight", "Determines the height of All-Day area in a Day View.")]
        [DefaultValue(true)]
        public double AllDayAreaHeight
        {
            // The stored value is boxed as a double. A value set from XAML or code must be a
            // double, or the cast fails.
            get { return (double)GetValue(AllDayAreaHeightProperty); }
            set { SetValue(AllDayAreaHeightProperty, value); }
        }

        /// <summary>
        /// Represents the <see cref="MisaViaStorage"/> used by control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("MisaViar.DataStorage", "The MisaViaStorage object.")]
        public MisaViaStorage DataStorage
        {
            // This returns the instance created with the control, never a replacement, so handlers
            // attached to it stay valid.
            get { return _dataStorage; }
        }

        /// <summary>
        /// Gets a collection of <see cref="C1.MisaVia.Reminder"/> objects that represents all active reminders.
        /// </summary>
        public ReadOnlyObservableCollection<Reminder> ActiveReminders
        {
            // There is no setter, so callers can observe the reminder list but cannot replace it
            // or add to it.
            get { return (ReadOnlyObservableCollection<Reminder>)GetValue(ActiveRemindersProperty); }
        }

        /// <summary>
        /// Gets or sets the selected date and time.
        /// </summary>
        public System.DateTime SelectedDateTime
        {
            // The default comes from DateTime.Today.Date, which is evaluated once when the static
            // field is initialized, not on each read. In a process that stays alive past midnight,
            // an unset SelectedDateTime still holds the earlier day.
            get { return (DateTime)GetValue(SelectedDateTimeProperty); }
            set { SetValue(SelectedDateTimeProperty, value); }
        }

        /// <summary>
        /// Represents the current selected interval as a single <see cref="DateTimeInterval"/> objects.
        /// </summary>
        public DateTimeInterval SelectedDateTimeInterval
        {
            // This is read-only from outside, and the value is pushed by the class itself through
            // SetValue. Changes trigger OnSelectedDateTimeIntervalPropertyChanged.
            get { return (DateTimeInterval)GetValue(SelectedDateTimeIntervalProperty); }
        }

        /// <summary>
        /// Represents the selected <see cref="IntervalAppointment"/>.
        /// </summary>
        /// <remarks>IntervalAppointment class stores information about the Appointments displayed (may repeat) in a specific interval.</remarks>
        public IntervalAppointment SelectedIntervalAppointment
        {
            // IntervalAppointment and Appointment are kept as two separate properties, each with
            // its own change callback.
            get { return (IntervalAppointment)GetValue(SelectedIntervalAppointmentProperty); }
            set { SetValue(SelectedIntervalAppointmentProperty, value); }
        }

        /// <summary>
        /// Represents the selected <see cref="C1.MisaVia.Appointment"/>.
        /// </summary>
        public C1.MisaVia.Appointment SelectedAppointment
        {
            // This is set and read as a C1.MisaVia.Appointment. Assigning null clears the
            // selection through OnSelectedAppointmentChanged.
            get { return (C1.MisaVia.Appointment)GetValue(SelectedAppointmentProperty); }
            set { SetValue(SelectedAppointmentProperty, value); }
        }

        /// <summary>
        /// Gets the visual start time of current <see cref="VisualInterval"/>.
        /// </summary>
        public DateTime VisualStartTime
        {
            // The default is DateTime.MinValue until a value is assigned. Changes are routed
            // through OnVisualStartTimeChanged.
            get { return (DateTime)GetValue(VisualStartTimeProperty); }
            set { SetValue(VisualStartTimeProperty, value); }
        }

        /// <summary>
        /// Gets the list of currently visible dates.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.VisibleDates", "Gets the list of currently visible dates.")]
        public DateList VisibleDates
        {
            // This has no public setter. The value is a DateList stored on the dependency
            // property, and it is null until the control assigns it.
            get { return (DateList)GetValue(VisibleDatesProperty); }
        }

        /// <summary>
        /// Gets the visual time span of current <see cref="VisualInterval"/>.
        /// </summary>
        public TimeSpan VisualTimeSpan
        {
            // The default is zero days. Changes are routed through OnVisualTimeSpanChanged.
            get { return (TimeSpan)GetValue(VisualTimeSpanProperty); }
            set { SetValue(VisualTimeSpanProperty, value); }
        }

        /// <summary>
        /// Gets the visual end time of current <see cref="VisualInterval"/>.
        /// </summary>
        public DateTime VisualEndTime
        {
            // This is read-only here, with no setter and no change callback registered, so its
            // value is assigned through SetValue elsewhere in the class.
            get { return (DateTime)GetValue(VisualEndTimeProperty); }
        }

        /// <summary>
        /// Gets or sets the <see cref="TimeSpan"/> that describes a big visual scale interval (days, weeks). This will either be the 
        /// day, week or month.
        /// </summary>
        public TimeSpan VisualIntervalScale
        {
            // The default is 30 minutes. Changes go through OnVisualIntervalScaleChanged, so
            // assigning the same value again raises no callback.
            get { return (TimeSpan)GetValue(VisualIntervalScaleProperty); }
            set { SetValue(VisualIntervalScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the <see cref="TimeSpan"/> that describes a small visual scale interval (hours).
        /// </summary>
        public TimeSpan SmallVisualIntervalScale
        {
            // The default is TimeSpan.Zero, so a small scale exists only after it is set
            // explicitly.
            get { return (TimeSpan)GetValue(SmallVisualIntervalScaleProperty); }
            set { SetValue(SmallVisualIntervalScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the start of a large time slots area (a start of a visual interval that should be default
        /// according to a specified View StartTime).
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.Start", "Defines a beginning of an overall period of time that can be represented by the control.")]
        public DateTime Start
        {
            // The default is evaluated once at type initialization. If the type is initialized on
            // 10 March, the default Start is 10 March of the previous year, and it does not move
            // forward as the process keeps running.
            get { return (DateTime)GetValue(StartProperty); }
            set { SetValue(StartProperty, value); }
        }

        /// <summary>
        /// Determines whether the <see cref="Start"/> dependency property value should be serialized to XAML.
        /// </summary>
        /// <returns>true if the dependency property has been explicitly set; otherwise, false.</returns>
        protected internal bool ShouldSerializeStart()
        {
            // ReadLocalValue returns UnsetValue when no local value was set. A Start that only
            // carries its metadata default, a year before the day the type was initialized, is
            // therefore never written to XAML, so a date computed at design time does not end up
            // frozen in markup.
            return ReadLocalValue(StartProperty) != DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Gets / sets the end of a large time slots area (an end of a visual interval that should be default
        /// according to a specified View StartTime).
        /// </summary>
        [C1Category("Calendar")]
        [C1Description("MisaViar.End", "Defines an end of an overall period of time that can be represented by the control.")]
        public DateTime End
        {
            // The default is DateTime.Today plus one year, fixed at type initialization, so
            // together with Start the default range is two years centred on that day.
            get { return (DateTime)GetValue(EndProperty); }
            set { SetValue(EndProperty, value); }
        }

        /// <summary>
        /// Determines whether the <see cref="End"/> dependency property value should be serialized to XAML.
        /// </summary>
        /// <returns>true if the dependency property has been explicitly set; otherwise, false.</returns>
        protected internal bool ShouldSerializeEnd()
        {
            // End follows the same rule as Start: only a locally set value is serialized, and the
            // default of one year ahead of the initialization day is not.
            return ReadLocalValue(EndProperty) != DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Gets or sets a collection of <see cref="IntervalGroupDescription"/> that describes how a collection of <see cref="VisualInterval"/> is grouped into tiers.
        /// </summary>
        public IntervalGroupDescriptionCollection VisualIntervalGroupDescriptions
        {
            // This has no change callback and no default, so the value is null until a collection
            // is assigned.
            get { return (IntervalGroupDescriptionCollection)GetValue(VisualIntervalGroupDescriptionsProperty); }
            set { SetValue(VisualIntervalGroupDescriptionsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the large time interval amout to use when changing the StartTime(Start Day Of Week in One Day Work Week View,
        /// Start Day Of Month in Month View etc).
        /// </summary>
        public TimeSpan LargeStartTimeChange
        {
            // Reading this unboxes the stored value to TimeSpan.
            get { return (TimeSpan)GetValue(LargeStartTimeChangeProperty); }
            set { SetValue(LargeStartTimeChangeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the small time interval amout to use when changing the StartTime.(hours, days)
        /// </summary>
        public TimeSpan SmallStartTimeChange
        {
            // The default is seven days.
            get { return (TimeSpan)GetValue(SmallStartTimeChangeProperty); }
            set { SetValue(SmallStartTimeChangeProperty, value); }
        }

        /// <summary>
        /// Gets a value indicating whether there is at least one visible appointment.
        /// </summary>
        public bool HasVisibleAppointments
        {
            // This is read-only to callers, and the default is false until the control updates it.
            get { return (bool)GetValue(HasVisibleAppointmentsProperty); }
        }

        #endregion
    }
}
