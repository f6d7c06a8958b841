/*
 * Builds the core of a scheduling control. The static constructor registers the control's
 * dependency properties, each with a default and some with change callbacks, creates the command
 * objects shared by all instances, and registers those commands unless a XAML designer is running.
 * Each instance creates its storage object first and takes the calendar helper and appointment
 * collection from it. It also gives itself its own settings object, date lists and a reminders
 * collection exposed through a read-only wrapper, puts the seven storages into initialization
 * mode, and applies the default theme before choosing the month style. The Loaded handler always
 * hooks layout updates, but attaches the storage, collection and calendar listeners only while
 * _attached is false, then refreshes the appointment data so those listeners see what is already
 * loaded.
 */
#region ================== NAMESPACES

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Notifications;
using Windows.UI.Text;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Markup;
using C1.MisaVia;
using C1.Xaml.Calendar;
using DateList = C1.Xaml.Calendar.DateList;
using C1.Util.Localization;

using Reminder = C1.MisaVia.Reminder;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Point = Windows.Foundation.Point;
using Windows.Storage;
using Windows.System;

#endregion

namespace C1.Xaml.Schedule
{
    #region MisaViar

    /// <summary>
    /// The <see cref="MisaViar"/> control allows you to display
    /// and edit data with time-relative nature (tasks, reminders, events).
    /// </summary>
    [ContentProperty(Name = "NestedSetters")]
    [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
    [TemplatePart(Name = "PART_FlipView", Type = typeof(ItemsControl))]
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable
    {
        #region fields

        #region public static fields

        /// <summary>
        /// Identifies the <see cref="SelectedDateTime"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateTimeProperty;

        /// <summary>
        /// Identifies the <see cref="SelectedDateTimeInterval"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedDateTimeIntervalProperty;

        /// <summary>
        /// Identifies the <see cref="SelectedVisualInterval"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedVisualIntervalProperty;

        /// <summary>
        /// Identifies the <see cref="SelectedIntervalAppointment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedIntervalAppointmentProperty;

        /// <summary>
        /// Identifies the <see cref="SelectedAppointment"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedAppointmentProperty;

        /// <summary>
        /// Identifies the <see cref="VisualIntervalGroupDescriptions"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalGroupDescriptionsProperty;

        /// <summary>
        /// Identifies the <see cref="VisibleDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisibleDatesProperty;

        /// <summary>
        /// Identifies the <see cref="VisualStartTime"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualStartTimeProperty;

        /// <summary>
        /// Identifies the <see cref="VisualEndTime"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualEndTimeProperty;

        /// <summary>
        /// Identifies the <see cref="VisualIntervalScale"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalScaleProperty;

        /// <summary>
        /// Identifies the "SmallVisualIntervalScale" dependency property.
        /// </summary>
        public static readonly DependencyProperty SmallVisualIntervalScaleProperty;

        /// <summary>
        /// Identifies the "VisualTimeSpan" dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualTimeSpanProperty;

        /// <summary>
        /// Identifies the <see cref="Start"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StartProperty;

        /// <summary>
        /// Identifies the <see cref="End"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EndProperty;

        /// <summary>
        /// Used only as the registered default of AllDayAreaHeightProperty. Static field
        /// initializers run before the static constructor body, so the registration reads 80.0.
        /// Because the field is not readonly, a later assignment would not change the default
        /// already stored in the property metadata. It would only affect code that reads the field
        /// directly.
        /// </summary>
        private static double DEFAULT_ALLDAY_AREA_HEIGHT = 80.0;

        /// <summary>
        /// Identifies the <see cref="AllDayAreaHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllDayAreaHeightProperty;

        /// <summary>
        /// Identifies the <see cref="HasVisibleAppointments"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty HasVisibleAppointmentsProperty;

        /// <summary>
        /// Identifies the <see cref="BoldedDates"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BoldedDatesProperty;

        /// <summary>
        /// Identifies the <see cref="ActiveReminders"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ActiveRemindersProperty;

        /// <summary>
        /// Identifies the "LargeStartTimeChange" dependency property.
        /// </summary>
        public static readonly DependencyProperty LargeStartTimeChangeProperty;

        /// <summary>
        /// Identifies the "SmallStartTimeChange" dependency property.
        /// </summary>
        public static readonly DependencyProperty SmallStartTimeChangeProperty;

        /// <summary>
        /// Identifies the "GridLinesBrush" dependency property.
        /// </summary>
        public static readonly DependencyProperty GridLinesBrushProperty;

        /// <summary>
        /// Identifies the "TodayBackground" dependency property.
        /// </summary>
        public static readonly DependencyProperty TodayBackgroundProperty;

        /// <summary>
        /// Identifies the "CurrentTimeBrush" dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentTimeBrushProperty;

        /// <summary>
        /// Identifies the "ControlBackground" dependency property.
        /// </summary>
        public static readonly DependencyProperty ControlBackgroundProperty;

        /// <summary>
        /// Identifies the "ControlForeground" dependency property.
        /// </summary>
        public static readonly DependencyProperty ControlForegroundProperty;

        /// <summary>
        /// Identifies the "AppointmentForeground" dependency property.
        /// </summary>
        public static readonly DependencyProperty AppointmentForegroundProperty;

        /// <summary>
        /// Identifies the "AlternatingBackground" dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingBackgroundProperty;

        /// <summary>
        /// Identifies the "SelectedBackground" dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundProperty;

        /// <summary>
        /// Internal, unlike the other identifiers. It is registered with OnThemeChanged, and every
        /// instance constructor assigns it MisaViarResources.DefaultTheme. That callback therefore
        /// runs during construction of each control, before the control picks its initial style.
        /// </summary>
        internal static readonly DependencyProperty ThemeProperty;

        /// <summary>
        /// Identifies the "ViewType" dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewTypeProperty;

        /// <summary>
        /// Identifies the "OneDayStyle" dependency property.
        /// </summary>
        public static readonly DependencyProperty OneDayStyleProperty;

        /// <summary>
        /// Identifies the "WorkingWeekStyle" dependency property.
        /// </summary>
        public static readonly DependencyProperty WorkingWeekStyleProperty;

        /// <summary>
        /// Identifies the "WeekStyle" dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekStyleProperty;

        /// <summary>
        /// Identifies the "MonthStyle" dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthStyleProperty;

        /// <summary>
        /// Identifies the "VisualIntervalTemplate" dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalTemplateProperty;

        /// <summary>
        /// Identifies the "VisualIntervalPanel" dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalPanelProperty;

        /// <summary>
        /// Identifies the "IntervalAppointmentTemplate" dependency property.
        /// </summary>
        public static readonly DependencyProperty IntervalAppointmentTemplateProperty;

        /// <summary>
        /// Identifies the "EditAppointmentTemplate" dependency property.
        /// </summary>
        public static readonly DependencyProperty EditAppointmentTemplateProperty;

        /// <summary>
        /// Identifies the "ShowRemindersTemplate" dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowRemindersTemplateProperty;

        /// <summary>
        /// Identifies the "VisualIntervalGroupStyles" dependency property.
        /// </summary>
        public static readonly DependencyProperty VisualIntervalGroupStylesProperty;

        /// <summary>
        /// Identifies the "ViewStyleSelector" dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewStyleSelectorProperty;

        /// <summary>
        /// Identifies the "Settings" dependency property.
        /// </summary>
        public static readonly DependencyProperty SettingsProperty;

        /// <summary>
        /// Identifies the "CalendarHelper" dependency property.
        /// </summary>
        public static readonly DependencyProperty CalendarHelperProperty;

        /// <summary>
        /// Identifies the "DayViewDayHeaderFormat" dependency property.
        /// </summary>
        public static readonly DependencyProperty DayViewDayHeaderFormatProperty;

        /// <summary>
        /// Identifies the "WeekViewDayHeaderFormat" dependency property.
        /// </summary>
        public static readonly DependencyProperty WeekViewDayHeaderFormatProperty;

        /// <summary>
        /// Identifies the "MonthViewDayHeaderMonthFormat" dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthViewDayHeaderMonthFormatProperty;

        /// <summary>
        /// Identifies the "MonthViewDayHeaderDayFormat" dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthViewDayHeaderDayFormatProperty;

        /// <summary>
        /// Identifies the "MonthViewHeaderFormat" dependency property.
        /// </summary>
        public static readonly DependencyProperty MonthViewHeaderFormatProperty;

        /// <summary>
        /// Identifies the "TimeFormat" dependency property.
        /// </summary>
        public static readonly DependencyProperty TimeFormatProperty;

        /// <summary>
        /// Identifies the "IsDragDropDisabled" dependency property.
        /// </summary>
        public static readonly DependencyProperty IsDragDropDisabledProperty;

        /// <summary>
        /// Identifies the "IsInPlaceEditingDisabled" dependency property.
        /// </summary>
        public static readonly DependencyProperty IsInPlaceEditingDisabledProperty;

        /// <summary>
        /// Identifies the "ShowWorkTimeOnly" dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowWorkTimeOnlyProperty;

        #endregion public static fields

        #region commands

        /// <summary>
        /// Created once in the static constructor and shared by every MisaViar instance, so
        /// anything attached to one of them is seen by all controls. Each is named after its field
        /// without the "Command" suffix and tied to typeof(MisaViar).
        /// </summary>
        public static readonly CalviNix DecrementStartTimeSmallCommand;
        public static readonly CalviNix DecrementStartTimeLargeCommand;
        public static readonly CalviNix IncrementStartTimeSmallCommand;
        public static readonly CalviNix IncrementStartTimeLargeCommand;
        public static readonly CalviNix SetRelativeStartTimeCommand;
        public static readonly CalviNix NavigateToPreviousAppointmentCommand;
        public static readonly CalviNix NavigateToNextAppointmentCommand;
        public static readonly CalviNix EditAppointmentDialogCommand;
        public static readonly CalviNix NewAppointmentDialogCommand;
        public static readonly CalviNix DeleteAppointmentCommand;
        public static readonly CalviNix ChangeStyleCommand;
        public static readonly CalviNix ImportCommand;
        public static readonly CalviNix ExportCommand;
        public static readonly CalviNix DismissCommand;
        public static readonly CalviNix SnoozeCommand;

        #endregion commands

        #region internal fields

        /// <summary>
        /// Internal rather than private, so other types in the assembly may read or set it. The
        /// neighbouring _needEditSelectedApp flag can only be touched by this class.
        /// </summary>
        internal bool _needFocusSelectedAppointment;
        private bool _needEditSelectedApp;

        #endregion internal fields

        #region private fields

        private string _groupBy;
        private bool _showEmptyGroup;
        private bool _updatingGroups;
        /// <summary>
        /// Declared among the private fields but public. It is registered in the static
        /// constructor, between the command creations, with a null default and no change callback,
        /// so assigning it runs no handler of this class.
        /// </summary>
        public static readonly DependencyProperty SelectedGroupItemProperty;

        /// <summary>
        /// Readonly: each field always refers to the instance assigned during construction, which
        /// the constructor also sets as the matching dependency property's value.
        /// </summary>
        private readonly DateList _visibleDates;
        private readonly DateList _boldedDates;
        private DependencyProperty _selStartDateInitiator;
        private DependencyProperty _selIntervalDateInitiator;

        /// <summary>
        /// Created first in the constructor because the calendar helper is built from its Info and
        /// _appCollection is taken from its AppointmentStorage. Moving that creation later would
        /// make both of those lines fail. Readonly, so DataStorage returns this one object for the
        /// control's lifetime.
        /// </summary>
        private readonly MisaViaStorage _dataStorage;
        /// <summary>
        /// The same collection object as _dataStorage.AppointmentStorage.Appointments at
        /// construction time. The first Loaded calls RefreshData(true) on it once the listeners are
        /// attached.
        /// </summary>
        internal readonly AppointmentCollection _appCollection;

        /// <summary>
        /// Constructed with this control as its owner. The class's ContentProperty attribute names
        /// "NestedSetters", so child content written inside the control in XAML is assigned to the
        /// property of that name rather than to Content.
        /// </summary>
        private readonly NestedPropertySetterCollection _nestedSetters;

        /// <summary>
        /// None of these flags is assigned in the constructor, so they all start as false on every
        /// new instance.
        /// </summary>
        private bool _isUpdating;
        private bool _startChangeStyle;
        private bool _rebuildingIntervals;
        private bool _visibleDatesChanged;
        private bool _coverPanesNeedRedraw;
        private bool _paneUpdating;
        private bool _needHonorFirstVisibleTime;

        /// <summary>
        /// The only mutable reminders list. Items are added and removed here, and the first Loaded
        /// subscribes to its CollectionChanged event.
        /// </summary>
        private readonly ObservableCollection<Reminder> _activeRemindersInternal;
        /// <summary>
        /// A read-only view over _activeRemindersInternal, not a copy. Every change to the inner
        /// collection is visible through it, and callers holding it cannot add or remove items
        /// themselves.
        /// </summary>
        private readonly ReadOnlyObservableCollection<Reminder> _activeReminders;

        /// <summary>
        /// Created in the constructor with ViewModelType.Current and placed as the first and only
        /// element of _views. Code that walks _views therefore meets the current view first until
        /// more entries are added.
        /// </summary>
        private MisaViarViewModel _currView;
        private List<MisaViarViewModel> _views;

        private bool _isDisposed;
        private MisaViarResources schedulerResources;
        private bool _themeChanging;
        private bool _updatingStyle;
        private bool _defaultIntervalAppointmentTemplate;
        /// <summary>
        /// The type matches the PART_FlipView template part declared on the class, which is an
        /// ItemsControl.
        /// </summary>
        private ItemsControl _flipView;
        private C1LoopPanel _loopPanel;
        /// <summary>
        /// Created empty in the constructor, so it is never null on a constructed control.
        /// </summary>
        private List<ScrollViewer> _scrollViewers;
        private bool _syncingScrollPositions;
        private IAsyncAction _rebuildOp;
        private Comparison<C1.MisaVia.Appointment> _appointmentComparison;
        private Flyout _remindersWindow;
        private bool _isLoaded;
        private C1FullscreenDialog _appointmentWindow;
        /// <summary>
        /// Set on the first Loaded before the listeners are attached. Any later Loaded, while it
        /// stays true, skips the whole attach block, so the storage and collection handlers are not
        /// added a second time.
        /// </summary>
        private bool _attached;
        private int _curViewIndex;
        private ToastNotifier _notifier;
        private bool _skipAppChangedEvent;

        #endregion private fields

        #region events

        private DataSourceItemSynchronizedEventHandler _dataSourceItemSynchronizedHandler;
        private EventHandler<BeforeViewChangeEventArgs> _beforeViewChangeHandler;
        private EventHandler<RoutedEventArgs> _routedEventHandler;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler1;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler2;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler3;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler4;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler5;
        private EventHandler<AddingAppointmentEventArgs> _addingAppointmentHandler;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler6;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler7;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler8;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler9;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler10;
        private EventHandler<AppointmentActionEventArgs> _appointmentActionHandler11;
        private EventHandler<ReminderActionEventArgs> _reminderActionHandler1;
        private EventHandler<ReminderActionEventArgs> _reminderActionHandler2;
        private EventHandler<ReminderActionEventArgs> _reminderActionHandler3;
        private EventHandler<ReminderActionEventArgs> _reminderActionHandler4;
        private EventHandler<ReminderActionEventArgs> _reminderActionHandler5;
        private EventHandler<DateTimePropertyChangeEventArgs> _dateTimePropertyChangeHandler1;
        private EventHandler<DateTimePropertyChangeEventArgs> _dateTimePropertyChangeHandler2;
        private EventHandler<DateTimePropertyChangeEventArgs> _dateTimePropertyChangeHandler3;
        private EventHandler<PropertyChangeEventArgsBase> _propertyChangeHandler;
        private EventHandler _eventHandler1;
        private EventHandler _eventHandler2;
        private EventHandler _eventHandler3;
        #endregion events

        #endregion fields

        #region ctor

        /// <summary>
        /// The CLR wrapper over AllDayAreaHeightProperty, which defaults to
        /// DEFAULT_ALLDAY_AREA_HEIGHT (80.0). The property is registered without a change callback,
        /// so setting it triggers no handler in this class; only whatever reads the value sees the
        /// change.
        /// </summary>
        [C1Description("MisaViar.AllDayAreaHeight", "Determines the height of All-Day area in a Day View.")]
        [DefaultValue(true)]
        [C1Category("Layout")]
        public double AllDayAreaHeight
        {
            get { return (double)GetValue(AllDayAreaHeightProperty); }
            set { SetValue(AllDayAreaHeightProperty, value); }
        }

        /// <summary>
        /// Runs once per type before first use. It registers every identifier above, creates the
        /// fifteen commands, and conditionally registers them. DateTime.Today is read once here, so
        /// the defaults are fixed for the process. If the type is first touched on day D,
        /// SelectedDateTime defaults to D, Start to D minus one year and End to D plus one year,
        /// even after the clock passes midnight.
        /// </summary>
        static MisaViar()
        {
            // register dependency properties
            SelectedDateTimeProperty = DependencyProperty.Register("SelectedDateTime",
                typeof(DateTime), typeof(MisaViar),
                new PropertyMetadata(DateTime.Today.Date, OnSelectedDateTimeChanged));

            // Registered with a null default and OnSelectedDateTimeIntervalPropertyChanged. The
            // SelectedDateTimeInterval wrapper has only a getter, so the value is assigned through
            // SetValue on this identifier rather than through the property.
            SelectedDateTimeIntervalProperty = DependencyProperty.Register("SelectedDateTimeInterval",
                typeof(DateTimeInterval), typeof(MisaViar),
                new PropertyMetadata(null, OnSelectedDateTimeIntervalPropertyChanged));

            // Null until a visual interval is selected; OnSelectedVisualIntervalChanged runs on
            // each change of the stored reference.
            SelectedVisualIntervalProperty = DependencyProperty.Register("SelectedVisualInterval",
                typeof(VisualInterval), typeof(MisaViar),
                new PropertyMetadata(null, OnSelectedVisualIntervalChanged));

            SelectedIntervalAppointmentProperty = DependencyProperty.Register("SelectedIntervalAppointment",
                typeof(IntervalAppointment), typeof(MisaViar),
                new PropertyMetadata(null, OnSelectedIntervalAppointmentChanged));

            // A property changed callback runs only when the effective value actually changes. For
            // these reference-typed selections, assigning the same object again does not call
            // OnSelectedAppointmentChanged.
            SelectedAppointmentProperty = DependencyProperty.Register("SelectedAppointment",
                typeof(C1.MisaVia.Appointment), typeof(MisaViar),
                new PropertyMetadata(null, OnSelectedAppointmentChanged));

            // Null metadata gives a null default and no callback, so this class is not notified
            // when the group descriptions collection is replaced.
            VisualIntervalGroupDescriptionsProperty =
                DependencyProperty.Register("VisualIntervalGroupDescriptions",
                typeof(IntervalGroupDescriptionCollection), typeof(MisaViar), null);

            // VisibleDatesProperty
            VisibleDatesProperty = DependencyProperty.Register("VisibleDates"
                , typeof(DateList), typeof(MisaViar), new PropertyMetadata(null));

            // VisualStartTimeProperty
            VisualStartTimeProperty = DependencyProperty.Register("VisualStartTime"
                , typeof(DateTime), typeof(MisaViar), new PropertyMetadata(DateTime.MinValue, OnVisualStartTimeChanged));

            // VisualEndTimeProperty
            VisualEndTimeProperty = DependencyProperty.Register("VisualEndTime"
                , typeof(DateTime), typeof(MisaViar), null);

            // VisualIntervalScaleProperty
            VisualIntervalScaleProperty = DependencyProperty.Register("VisualIntervalScale"
                , typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.FromMinutes(30), OnVisualIntervalScaleChanged));

            // SmallVisualIntervalScaleProperty
            SmallVisualIntervalScaleProperty = DependencyProperty.Register("SmallVisualIntervalScale"
                , typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.Zero, OnSmallVisualIntervalScaleChanged));

            // VisualTimeSpanProperty
            VisualTimeSpanProperty = DependencyProperty.Register("VisualTimeSpan"
                , typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.FromDays(0), OnVisualTimeSpanChanged));

            // StartProperty
            StartProperty = DependencyProperty.Register("Start"
                , typeof(DateTime), typeof(MisaViar), new PropertyMetadata(DateTime.Today.AddYears(-1), OnStartChanged));

            // EndProperty
            EndProperty = DependencyProperty.Register("End"
                , typeof(DateTime), typeof(MisaViar), new PropertyMetadata(DateTime.Today.AddYears(1), OnEndChanged));

            // AllDayAreaHeightProperty
            AllDayAreaHeightProperty = DependencyProperty.Register("AllDayAreaHeight"
                , typeof(double), typeof(MisaViar), new PropertyMetadata(DEFAULT_ALLDAY_AREA_HEIGHT));

            // HasVisibleAppointmentsProperty
            HasVisibleAppointmentsProperty = DependencyProperty.Register("HasVisibleAppointments"
                , typeof(bool), typeof(MisaViar), new PropertyMetadata(false));

            // BoldedDatesProperty
            BoldedDatesProperty = DependencyProperty.Register("BoldedDates"
                , typeof(DateList), typeof(MisaViar), new PropertyMetadata(null));

            // ActiveRemindersProperty
            ActiveRemindersProperty = DependencyProperty.Register("ActiveReminders",
                                                                  typeof(ReadOnlyObservableCollection<Reminder>),
                                                                  typeof(MisaViar), null);
            // LargeStartTimeChangeProperty
            LargeStartTimeChangeProperty = DependencyProperty.Register("LargeStartTimeChange",
                typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.Zero));

            // SmallStartTimeChangeProperty
            SmallStartTimeChangeProperty = DependencyProperty.Register("SmallStartTimeChange",
                typeof(TimeSpan), typeof(MisaViar), new PropertyMetadata(TimeSpan.FromDays(7)));

            // register commands
            DecrementStartTimeSmallCommand = new CalviNix("DecrementStartTimeSmall", typeof(MisaViar));
            DecrementStartTimeLargeCommand = new CalviNix("DecrementStartTimeLarge", typeof(MisaViar));
            IncrementStartTimeSmallCommand = new CalviNix("IncrementStartTimeSmall", typeof(MisaViar));
            IncrementStartTimeLargeCommand = new CalviNix("IncrementStartTimeLarge", typeof(MisaViar));
            SetRelativeStartTimeCommand = new CalviNix("SetRelativeStartTime", typeof(MisaViar));
            NavigateToPreviousAppointmentCommand = new CalviNix("NavigateToPreviousAppointment", typeof(MisaViar));
            NavigateToNextAppointmentCommand = new CalviNix("NavigateToNextAppointment", typeof(MisaViar));
            EditAppointmentDialogCommand = new CalviNix("EditAppointmentDialog", typeof(MisaViar));
            NewAppointmentDialogCommand = new CalviNix("NewAppointmentDialog", typeof(MisaViar));
            DeleteAppointmentCommand = new CalviNix("DeleteAppointment", typeof(MisaViar));
            ChangeStyleCommand = new CalviNix("ChangeStyle", typeof(MisaViar));
            ImportCommand = new CalviNix("Import", typeof(MisaViar));
            ExportCommand = new CalviNix("Export", typeof(MisaViar));
            DismissCommand = new CalviNix("Dismiss", typeof(MisaViar));
            SnoozeCommand = new CalviNix("Snooze", typeof(MisaViar));

            // Registered in the middle of the command block, but it is an ordinary property with a
            // null default and no callback. Its position here has no effect on the commands.
            SelectedGroupItemProperty = DependencyProperty.Register("SelectedGroupItem", typeof(SchedulerGroupItem), typeof(MisaViar),
                new PropertyMetadata(null));

            #region view dependency properties

            // The first of eight brush properties registered the same way: a null default and no
            // change callback. Assigning one changes nothing in this class directly; the value
            // takes effect only where a template or binding reads it.
            GridLinesBrushProperty = DependencyProperty.Register("GridLinesBrush", typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            TodayBackgroundProperty = DependencyProperty.Register("TodayBackground", typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            CurrentTimeBrushProperty = DependencyProperty.Register("CurrentTimeBrush", typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            ControlBackgroundProperty = DependencyProperty.Register("ControlBackground", typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            ControlForegroundProperty = DependencyProperty.Register("ControlForeground", typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            AppointmentForegroundProperty = DependencyProperty.Register("AppointmentForeground", typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            AlternatingBackgroundProperty = DependencyProperty.Register("AlternatingBackground", typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(MisaViar), new PropertyMetadata(null));

            #endregion view dependency properties

            #region themes

            // The constructor sets this property to the default theme. Because that is a change
            // from the null default, OnThemeChanged runs during construction of every instance.
            ThemeProperty = DependencyProperty.Register("Theme", typeof(ResourceDictionary), typeof(MisaViar), new PropertyMetadata(null, OnThemeChanged));

            #endregion

            #region styles

            // Defaults to ViewType.Month. A registered default does not invoke OnViewTypeChanged,
            // so the constructor assigns the month style itself to keep Style in step with the
            // default view.
            ViewTypeProperty = DependencyProperty.Register("ViewType", typeof(ViewType), typeof(MisaViar), new PropertyMetadata(ViewType.Month, OnViewTypeChanged));

            // Each of the four view styles has its own callback (OnOneDayStyleChanged,
            // OnWorkingWeekStyleChanged, OnWeekStyleChanged, OnMonthStyleChanged), so replacing
            // any one of them is reported to the control separately.
            OneDayStyleProperty = DependencyProperty.Register("OneDayStyle", typeof(Style), typeof(MisaViar), new PropertyMetadata(null, OnOneDayStyleChanged));

            WorkingWeekStyleProperty = DependencyProperty.Register("WorkingWeekStyle", typeof(Style), typeof(MisaViar), new PropertyMetadata(null, OnWorkingWeekStyleChanged));

            WeekStyleProperty = DependencyProperty.Register("WeekStyle", typeof(Style), typeof(MisaViar), new PropertyMetadata(null, OnWeekStyleChanged));

            MonthStyleProperty = DependencyProperty.Register("MonthStyle", typeof(Style), typeof(MisaViar), new PropertyMetadata(null, OnMonthStyleChanged));

            #endregion

            #region visual interval

            // Both this and VisualIntervalPanel default to null without callbacks, so replacing
            // either runs no code in this class.
            VisualIntervalTemplateProperty = DependencyProperty.Register("VisualIntervalTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null));

            VisualIntervalPanelProperty = DependencyProperty.Register("VisualIntervalPanel", typeof(ItemsPanelTemplate), typeof(MisaViar), new PropertyMetadata(null));

            #endregion

            #region interval appointment

            // Unlike the edit and reminders templates registered below, this template has a change
            // callback, OnIntervalAppointmentTemplateChanged, which runs whenever it is replaced.
            IntervalAppointmentTemplateProperty = DependencyProperty.Register("IntervalAppointmentTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null, OnIntervalAppointmentTemplateChanged));

            // A null callback here has the same effect as passing no callback: the edit template
            // is only stored and read.
            EditAppointmentTemplateProperty = DependencyProperty.Register("EditAppointmentTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null, null));

            ShowRemindersTemplateProperty = DependencyProperty.Register("ShowRemindersTemplate", typeof(DataTemplate), typeof(MisaViar), new PropertyMetadata(null, null));

            #endregion

            #region styles

            // Null metadata gives this collection property a null default and no change callback.
            VisualIntervalGroupStylesProperty = DependencyProperty.Register("VisualIntervalGroupStyles", typeof(IntervalGroupStyleCollection), typeof(MisaViar), null);

            ViewStyleSelectorProperty = DependencyProperty.Register("ViewStyleSelector", typeof(C1StyleSelector), typeof(MisaViar), new PropertyMetadata(null));

            #endregion

            #region settings

            // The registered default is null. The instance constructor assigns a new
            // MisaViarSettings to each control, so no settings object is shared between instances
            // through the metadata default, and OnSettingsChanged runs once during construction.
            SettingsProperty = DependencyProperty.Register("Settings", typeof(MisaViarSettings), typeof(MisaViar), new PropertyMetadata(null, OnSettingsChanged));

            // Also null by default and filled per instance. The constructor sets it to a
            // CalendarHelper built from the storage's Info, which triggers
            // OnCalendarHelperChanged. Wrapping the method in PropertyChangedCallback explicitly
            // works the same as the shorter form used elsewhere.
            CalendarHelperProperty = DependencyProperty.Register("CalendarHelper", typeof(CalendarHelper), typeof(MisaViar), new PropertyMetadata(null, new PropertyChangedCallback(OnCalendarHelperChanged)));

            #endregion

            // DayViewDayHeaderFormatProperty
            DayViewDayHeaderFormatProperty = DependencyProperty.Register("DayViewDayHeaderFormat"
                , typeof(string), typeof(MisaViar), new PropertyMetadata("dddd MMM d"));

            // WeekViewDayHeaderFormatProperty
            WeekViewDayHeaderFormatProperty = DependencyProperty.Register("WeekViewDayHeaderFormat"
                , typeof(string), typeof(MisaViar), new PropertyMetadata("D"));

            // MonthViewDayHeaderMonthFormatProperty
            MonthViewDayHeaderMonthFormatProperty = DependencyProperty.Register("MonthViewDayHeaderMonthFormat"
                , typeof(string), typeof(MisaViar), new PropertyMetadata("MMMM"));

            // MonthViewDayHeaderDayFormatProperty
            MonthViewDayHeaderDayFormatProperty = DependencyProperty.Register("MonthViewDayHeaderDayFormat"
                , typeof(string), typeof(MisaViar), new PropertyMetadata("%d"));

            // MonthViewHeaderFormatProperty
            MonthViewHeaderFormatProperty = DependencyProperty.Register("MonthViewHeaderFormat"
                , typeof(string), typeof(MisaViar), new PropertyMetadata("dddd"));

            // TimeFormatProperty
            TimeFormatProperty = DependencyProperty.Register("TimeFormat"
                , typeof(string), typeof(MisaViar), new PropertyMetadata("", OnTimeFormatChanged));

            // IsDragDropDisabledProperty
            IsDragDropDisabledProperty = DependencyProperty.Register("IsDragDropDisabled"
                , typeof(bool), typeof(MisaViar), new PropertyMetadata(false));

            // IsInPlaceEditingDisabledProperty
            IsInPlaceEditingDisabledProperty = DependencyProperty.Register("IsInPlaceEditingDisabled"
                , typeof(bool), typeof(MisaViar), new PropertyMetadata(false));

            // ShowWorkTimeOnlyProperty
            ShowWorkTimeOnlyProperty = DependencyProperty.Register("ShowWorkTimeOnly"
                , typeof(bool), typeof(MisaViar), new PropertyMetadata(false, OnShowWorkTimeOnlyChanged));

            // When a XAML designer hosts the control, RegisterCommands is skipped. Because the
            // static constructor does not run again, commands stay unregistered for the rest of
            // that designer process.
            if (!Windows.ApplicationModel.DesignMode.DesignModeEnabled)
            {
                // Called after every command field above has been assigned, so all fifteen
                // CalviNix objects exist when it runs. A static constructor runs once per type,
                // so this runs at most once per process.
                RegisterCommands();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MisaViar"/> class.
        /// </summary>
        public MisaViar()
        {
            _dataStorage = new MisaViaStorage(this);
            // The helper is built from the storage created just above. Setting it here, instead of
            // relying on the null default, gives each control its own helper tied to its own
            // storage.
            SetValue(CalendarHelperProperty, new CalendarHelper(_dataStorage.Info));
            SetValue(SettingsProperty, new MisaViarSettings());
            // The view model receives this control, which is still mid-construction. Fields
            // assigned further down, such as _appCollection and the date lists, are still null at
            // this point.
            _currView = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Current);
            _views = new List<MisaViarViewModel> { _currView };
            _scrollViewers = new List<ScrollViewer>();
            schedulerResources = new MisaViarResources();

            // Cached so the control can reach the appointments without going through the storage
            // each time. It is readonly, so later code should not expect it to follow a replaced
            // Appointments collection.
            _appCollection = _dataStorage.AppointmentStorage.Appointments;
            _nestedSetters = new NestedPropertySetterCollection(this);
            // Both lists are created before the SetValue calls below that publish them, so the
            // properties never expose a null list after construction.
            _visibleDates = new DateList();
            _boldedDates = new DateList();
            // The wrapper on the next line is built over this same instance. Replacing
            // _activeRemindersInternal later would leave the published wrapper pointing at the old
            // collection, which is why both fields are readonly.
            _activeRemindersInternal = new ObservableCollection<Reminder>();
            _activeReminders = new ReadOnlyObservableCollection<Reminder>(_activeRemindersInternal);
            SetValue(VisibleDatesProperty, _visibleDates);
            SetValue(BoldedDatesProperty, _boldedDates);
            // ActiveReminders has only a getter, so this SetValue is how the value is put in
            // place. It holds the read-only wrapper, not the mutable collection.
            SetValue(ActiveRemindersProperty, _activeReminders);

            // the storages end their initialization on the first template application (OnApplyTemplate)
            ((ISupportInitialize)_dataStorage.AppointmentStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.CategoryStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.ContactStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.OwnerStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.LabelStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.ResourceStorage).BeginInit();
            ((ISupportInitialize)_dataStorage.StatusStorage).BeginInit();

            // the theme fills the view styles and templates; the default view (ViewType.Month) is the month style
            SetValue(ThemeProperty, MisaViarResources.DefaultTheme);
            // Must follow the theme assignment. The month style property's registered default is
            // null, so reading it earlier would give nothing to assign.
            Style = MonthStyle;

            // Subscribed once per instance in the constructor. Loaded can fire each time the
            // control enters the visual tree, so its body must tolerate being run repeatedly.
            Loaded += MisaViar_Loaded;
            Unloaded += MisaViar_Unloaded;
        }

        /// <summary>
        /// LayoutUpdated is hooked on every Loaded (Unloaded unhooks it); the storage, collection and
        /// calendar handlers only while detached (Unloaded detaches them once the control leaves the tree).
        /// </summary>
        void MisaViar_Loaded(object sender, RoutedEventArgs e)
        {
            // Not covered by the _attached guard, so it is added on every Loaded. The matching
            // removal has to happen before the next Loaded, or MisaViar_LayoutUpdated runs twice
            // per layout pass.
            LayoutUpdated += MisaViar_LayoutUpdated;
            // Skips the whole attach block while _attached is already true. This keeps the
            // storage, collection and calendar handlers from being added again on a repeated
            // Loaded.
            if (!_attached)
            {
                // Set before AttachToStorage runs. A Loaded that arrives while attachment is still
                // in progress then sees true and does not attach a second time.
                _attached = true;
                AttachToStorage();
                // Subscribed here rather than in the constructor, so changes to the visible dates
                // are heard only once the control is in the tree and attached.
                _visibleDates.CollectionChanged += _visibleDates_CollectionChanged;
                _activeRemindersInternal.CollectionChanged += _activeRemindersInternal_CollectionChanged;
                // Removing first keeps at most one subscription of this handler even if one was
                // already present. For a standard event, removing a handler that is not subscribed
                // does nothing.
                CalendarHelper.PropertyChanged -= CalendarHelper_PropertyChanged;
                CalendarHelper.PropertyChanged += CalendarHelper_PropertyChanged;
                // the days, bolded dates and reminders of what the storages loaded, now heard by the handlers
                _appCollection.RefreshData(true);
            }
        }

        #endregion ctor

        #region public properties

        /// <summary>
        /// Gets the MisaViaStorage object.
        /// </summary>
        [C1Description("MisaViar.DataStorage", "The MisaViaStorage object.")]
        [C1Category("Data")]
        public MisaViaStorage DataStorage
        {
            // Always the storage created in the constructor, because _dataStorage is readonly and
            // never reassigned.
            get
            {
                return _dataStorage;
            }
        }

        /// <summary>
        /// Reads the dependency property, not the field. ActiveRemindersProperty is public, so a
        /// SetValue call made elsewhere could replace the stored wrapper, and this getter would
        /// then return the new value.
        /// </summary>
        public ReadOnlyObservableCollection<Reminder> ActiveReminders
        {
            get
            {
                return (ReadOnlyObservableCollection<Reminder>)GetValue(ActiveRemindersProperty);
            }
        }

        /// <summary>
        /// The setter goes through SetValue, so OnSelectedDateTimeChanged runs only when the new
        /// value differs from the stored one. The default is the day the type was initialized, at
        /// midnight.
        /// </summary>
        public DateTime SelectedDateTime
        {
            get
            {
                return (DateTime)GetValue(SelectedDateTimeProperty);
            }
            set
            {
                SetValue(SelectedDateTimeProperty, value);
            }
        }

        /// <summary>
        /// Gets the <see cref="DateTimeInterval"/> representing the range between start and end dates of the <see cref="VisibleDates"/> collection.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Interval")]
        public DateTimeInterval SelectedDateTimeInterval
        {
            // Getter only; the interval is assigned through SelectedDateTimeIntervalProperty and
            // stays null until that happens.
            get
            {
                return (DateTimeInterval)GetValue(SelectedDateTimeIntervalProperty);
            }
        }

        /// <summary>
        /// Setting a different IntervalAppointment invokes OnSelectedIntervalAppointmentChanged;
        /// setting null clears the selection and also counts as a change if a value was stored.
        /// </summary>
        public IntervalAppointment SelectedIntervalAppointment
        {
            get
            {
                return (IntervalAppointment)GetValue(SelectedIntervalAppointmentProperty);
            }
            set
            {
                SetValue(SelectedIntervalAppointmentProperty, value);
            }
        }

        /// <summary>
        /// Holds the appointment itself, as opposed to SelectedIntervalAppointment, which holds its
        /// interval-level item. Each has its own change callback.
        /// </summary>
        public C1.MisaVia.Appointment SelectedAppointment
        {
            get
            {
                return (C1.MisaVia.Appointment)GetValue(SelectedAppointmentProperty);
            }
            set
            {
                SetValue(SelectedAppointmentProperty, value);
            }
        }

        /// <summary>
        /// Defaults to DateTime.MinValue until something assigns it; every real change runs
        /// OnVisualStartTimeChanged.
        /// </summary>
        public DateTime VisualStartTime
        {
            get
            {
                return (DateTime)GetValue(VisualStartTimeProperty);
            }
            set
            {
                SetValue(VisualStartTimeProperty, value);
            }
        }

        #endregion public properties
    }

    #endregion MisaViar
}
