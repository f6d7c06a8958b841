/*
 * Sets up the scheduler control and keeps its grouping, appointment intervals and active reminders
 * in step with the underlying storage. The constructor builds the storage, the current view model
 * and the date and reminder collections, then puts every storage into initialization mode before
 * calling Initialize. Grouping flows from GroupBy or ShowEmptyGroupItem into UpdateGroups, which
 * rebuilds GroupItems and refills the page of VisibleGroupItems. Navigation commands flow through
 * UpdateVisibleGroups into NavigateToGroup. Both paths end with RebuildVisualIntervals,
 * UpdateCanNavigate and UpdateGroupScrollBar, in that order. Storage notifications update the
 * visual intervals, and reminder notifications are re-posted to the dispatcher thread before they
 * touch _activeRemindersInternal.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.MisaVia;
using C1.MisaVia.Localization;
using C1.Util.Localization;
using C1.Util.Licensing;

namespace C1.WPF.Schedule
{
    /// <summary>
    /// Represents a calendar-style control for fast and convenient data arranging.
    /// </summary>
    public partial class MisaViar : Control, ICoverPaneHostControl, IDisposable, ICalendarHelperOwner, IWeakEventListener
    {

        #region Fields

        /// <summary>
        /// An empty value means no grouping; UpdateGroups accepts only "Category", "Contact",
        /// "Owner" and "Resource" and throws NotSupportedException for any other non-empty value.
        /// </summary>
        private string _groupBy = "";

        private bool _isUpdating = true;
        private bool _needHonorFirstVisibleTime = true;
        /// <summary>
        /// Every view model that UpdateCoverPanes refreshes; the constructor adds the current view
        /// as its first entry.
        /// </summary>
        private List<MisaViarViewModel> _views = new List<MisaViarViewModel>();

        MisaViarResources schedulerResources = new MisaViarResources();
        List<ScrollViewer> _scrollViewers = new List<ScrollViewer>();

        private List<C1Window> _appointmentWindows = new List<C1Window>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MisaViar"/> class.
        /// </summary>
        public MisaViar()
        {
            // Licensing runs before any storage or collection is created.
            LicenseHelper.License(typeof(MisaViar), this);

            // 1. create storages
            _dataStorage = new MisaViaStorage(this);

            // The calendar helper is built from the storage's Info, so the storage must already
            // exist at this point.
            SetValue(CalendarHelperProperty, new CalendarHelper(_dataStorage.Info));
            SetValue(SettingsProperty, new MisaViarSettings());

            // The current view model is created after the calendar helper and settings values are
            // set. It is added to _views so that UpdateCoverPanes reaches it, and grouping,
            // GetDefaultHost and focus handling all go through it.
            _currView = new MisaViarViewModel(this, MisaViarViewModel.ViewModelType.Current);
            _views.Add(_currView);

            // 2. create collections
            _appCollection = _dataStorage.AppointmentStorage.Appointments;
            _nestedSetters = new NestedPropertySetterCollection(this);
            _visibleDates = new DateList();
            _boldedDates = new DateList();
            _activeRemindersInternal = new ObservableCollection<Reminder>();
            // Reminder handlers change only the internal collection; the read-only wrapper over it
            // is what gets published through ActiveRemindersProperty.
            _activeReminders = new ReadOnlyObservableCollection<Reminder>(_activeRemindersInternal);

            // These read-only dependency properties hold the same list instances the control
            // changes later, so bindings see in-place updates without the property value being
            // replaced.
            SetValue(VisibleDatesPropertyKey, _visibleDates);
            SetValue(BoldedDatesPropertyKey, _boldedDates);
            SetValue(ActiveRemindersPropertyKey, _activeReminders);

            // 3. firstly init all storages collection
            ((System.ComponentModel.ISupportInitialize)_dataStorage.AppointmentStorage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dataStorage.CategoryStorage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dataStorage.ContactStorage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dataStorage.OwnerStorage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dataStorage.LabelStorage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dataStorage.ResourceStorage).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dataStorage.StatusStorage).BeginInit();

            // The Loaded handler is attached before Initialize runs.
            Loaded += MisaViar_Loaded;

            // Runs only after the collections exist and all seven storages have been put into
            // BeginInit mode.
            Initialize();
        }

        #endregion

        #region events

        /// <summary>
        /// Occurs when the selection start date is changed.
        /// </summary>
        [C1Category("Selection")]
        [C1Description("MisaViar.StartChanged", "Occurs when the Start property value has been changed.")]
        public event EventHandler<DateTimePropertyChangeEventArgs> StartChanged
        {
            // Handlers are stored on the routed event, so they also receive the event when it is
            // raised from this element.
            add { AddHandler(MisaViar.StartChangedEvent, value); }
            remove { RemoveHandler(MisaViar.StartChangedEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="StartChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="DateTimePropertyChangeEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnStartChanged(DateTimePropertyChangeEventArgs e)
        {
            // RaiseEvent routes by the RoutedEvent carried in the args, so callers must build the
            // args with StartChangedEvent.
            RaiseEvent(e);
        }

        /// <summary>
        /// Occurs when the selection end date is changed.
        /// </summary>
        [C1Category("Selection")]
        [C1Description("MisaViar.EndChanged", "Occurs when the End property value has been changed.")]
        public event EventHandler<DateTimePropertyChangeEventArgs> EndChanged
        {
            add { AddHandler(MisaViar.EndChangedEvent, value); }
            remove { RemoveHandler(MisaViar.EndChangedEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="EndChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="DateTimePropertyChangeEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnEndChanged(DateTimePropertyChangeEventArgs e)
        {
            // As with OnStartChanged, the args must already carry EndChangedEvent.
            RaiseEvent(e);
        }

        /// <summary>
        /// Occurs when the selection SelectedDateTime property is changed.
        /// </summary>
        [C1Category("Selection")]
        [C1Description("MisaViar.SelectedDateTimeChanged", "Occurs when the SelectedDateTime property value has been changed.")]
        public event EventHandler<DateTimePropertyChangeEventArgs> SelectedDateTimeChanged
        {
            add { AddHandler(MisaViar.SelectedDateTimeChangedEvent, value); }
            remove { RemoveHandler(MisaViar.SelectedDateTimeChangedEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="SelectedDateTimeChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="DateTimePropertyChangeEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnSelectedDateTimeChanged(DateTimePropertyChangeEventArgs e)
        {
            // The args must already carry SelectedDateTimeChangedEvent for handlers of
            // SelectedDateTimeChanged to receive them.
            RaiseEvent(e);
        }

        /// <summary>
        /// Occurs when the SelectedAppointment property is changed.
        /// </summary>
        [C1Category("Selection")]
        [C1Description("MisaViar.SelectedAppointmentChanged", "Occurs when the SelectedAppointment property value has been changed.")]
        public event EventHandler<PropertyChangeEventArgsBase> SelectedAppointmentChanged
        {
            add { AddHandler(MisaViar.SelectedAppointmentChangedEvent, value); }
            remove { RemoveHandler(MisaViar.SelectedAppointmentChangedEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="SelectedAppointmentChanged"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="PropertyChangeEventArgsBase"/> that contains the event data.
        /// </param>
        protected virtual void OnSelectedAppointmentChanged(PropertyChangeEventArgsBase e)
        {
            // The args must carry SelectedAppointmentChangedEvent.
            RaiseEvent(e);
        }

        /// <summary>
        /// Occurs when the Reminder snoozes.
        /// </summary>
        [C1Category("Reminder")]
        [C1Description("MisaViar.ReminderSnooze", "Fired when Reminder is snoozed.")]
        public event EventHandler<ReminderActionEventArgs> ReminderSnooze
        {
            add { AddHandler(ReminderSnoozeEvent, value); }
            remove { RemoveHandler(ReminderSnoozeEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="ReminderSnooze"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="ReminderActionEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnReminderSnooze(ReminderActionEventArgs e)
        {
            // Reminders_ReminderSnooze calls this with args built on ReminderSnoozeEvent, after
            // any removal from the active list.
            RaiseEvent(e);
        }

        /// <summary>
        /// Occurs when the Reminder is removed.
        /// </summary>
        [C1Category("Reminder")]
        [C1Description("MisaViar.ReminderRemoved", "Fired when Reminder is removed.")]
        public event EventHandler<ReminderActionEventArgs> ReminderRemoved
        {
            add { AddHandler(ReminderRemovedEvent, value); }
            remove { RemoveHandler(ReminderRemovedEvent, value); }
        }

        /// <summary>
        /// Raises the <see cref="ReminderRemoved"/> event.
        /// </summary>
        /// <param name="e">
        /// A <see cref="ReminderActionEventArgs"/> that contains the event data.
        /// </param>
        protected virtual void OnReminderRemoved(ReminderActionEventArgs e)
        {
            // Reminders_ReminderRemove calls this after the reminder has already been cleared from
            // the active list and its appointment.
            RaiseEvent(e);
        }

        #endregion

        #region Public

        #region Group

        /// <summary>
        /// Gets a value indicating whether the right part of the Scheduler is split in groups.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsGrouped
        {
            // Only UpdateGroups writes this value, and it does so through SetValue directly; it is
            // true whenever GroupBy is non-empty.
            get { return (bool)GetValue(IsGroupedProperty); }
            private set { SetValue(IsGroupedProperty, value); }
        }

        /// <summary>
        /// Gets the currently selected group item.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SchedulerGroupItem SelectedGroupItem
        {
            get { return (SchedulerGroupItem)GetValue(SelectedGroupItemProperty); }
            // NavigateToGroup and UpdateGroups reset this to null when the selected group scrolls
            // out of the visible page.
            internal set { SetValue(SelectedGroupItemProperty, value); }
        }

        /// <summary>
        /// Gets or sets the total number of groups displayed on the screen.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("MisaViar.GroupPageSize", "Determines the maximum number of GroupItems displayed in UI.")]
        public int GroupPageSize
        {
            // Upper bound on VisibleGroupItems.Count when NavigateToGroup and UpdateGroups fill
            // the page.
            get { return (int)GetValue(GroupPageSizeProperty); }
            set { SetValue(GroupPageSizeProperty, value); }
        }
        /// <summary>
        /// An increment of 0 keeps the current first visible group and refills the page at the new
        /// size.
        /// </summary>
        private static void OnGroupPageSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MisaViar)(d)).UpdateVisibleGroups(0, null);
        }

        /// <summary>
        /// Set only by UpdateCanNavigate; it becomes true when a checked group exists after the
        /// last visible one.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanNavigateNextGroup
        {
            get { return (bool)GetValue(CanNavigateNextGroupProperty); }
            private set { SetValue(CanNavigateNextGroupProperty, value); }
        }

        /// <summary>
        /// Set only by UpdateCanNavigate; it becomes true when a checked group exists before the
        /// first visible one.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanNavigatePreviousGroup
        {
            get { return (bool)GetValue(CanNavigatePreviousGroupProperty); }
            private set { SetValue(CanNavigatePreviousGroupProperty, value); }
        }

        [C1Description("MisaViar.IsTotalGroupItemEnabled", "Determines whether the total group is enabled.")]
        [C1Category("Behavior")]
        public bool IsTotalGroupItemEnabled
        {
            get { return (bool)GetValue(IsTotalGroupItemEnabledProperty); }
            set { SetValue(IsTotalGroupItemEnabledProperty, value); }
        }

        /// <summary>
        /// Shared executed handler for the hide and navigate group commands.
        /// </summary>
        private static void OnGroupCommand(object target, ExecutedRoutedEventArgs args)
        {
            MisaViar cal = (MisaViar)target;
            // When focus is inside a child element, focus is pulled back to the control itself
            // before the command acts.
            if (cal.IsKeyboardFocusWithin)
                cal.Focus();
            if (args.Command == MisaViar.HideGroupCommand)
            {
                // An explicit SchedulerGroupItem parameter wins; otherwise the selected group is
                // hidden. With neither, nothing happens.
                SchedulerGroupItem item = (args.Parameter as SchedulerGroupItem) ?? cal.SelectedGroupItem;
                if (item != null)
                {
                    item.IsChecked = false;
                }
            }
            else
                cal.OnGroupNavigationCommand(args.Command, args.Parameter);
        }

        /// <summary>
        /// An int parameter is treated as a relative step, whatever the command. A string parameter
        /// selects a page step or a jump to the first or last group. Any other value, including
        /// null, moves by one group.
        /// </summary>
        private void OnGroupNavigationCommand(ICommand command, object parameter)
        {
            if (parameter is int)
            {
                UpdateVisibleGroups((int)parameter, null);
                return;
            }
            if (command == NavigateToPreviousGroupCommand)
            {
                switch ((string)parameter)
                {
                    case "Page":
                        // A whole page back: with GroupPageSize 4 the increment is -4.
                        UpdateVisibleGroups(-GroupPageSize, null);
                        break;
                    case "Home":
                        // home true jumps to index 0; the increment is ignored.
                        UpdateVisibleGroups(0, true);
                        break;
                    default:
                        UpdateVisibleGroups(-1, null);
                        break;
                }
            }
            else if (command == MisaViar.NavigateToNextGroupCommand)
            {
                switch ((string)parameter)
                {
                    case "Page":
                        UpdateVisibleGroups(GroupPageSize, null);
                        break;
                    case "End":
                        // home false jumps to the last index, and NavigateToGroup then backfills
                        // earlier groups so that a full last page is shown.
                        UpdateVisibleGroups(0, false);
                        break;
                    default:
                        UpdateVisibleGroups(1, null);
                        break;
                }
            }
        }

        /// <summary>
        /// The command is enabled exactly when UpdateCanNavigate last found a checked group before
        /// the visible page.
        /// </summary>
        private static void OnCanExecutePreviousGroupCommand(object target, CanExecuteRoutedEventArgs args)
        {
            MisaViar cs = target as MisaViar;
            if (cs != null)
                args.CanExecute = cs.CanNavigatePreviousGroup;
        }

        /// <summary>
        /// Mirrors CanNavigateNextGroup, which UpdateCanNavigate recomputes after every page
        /// change.
        /// </summary>
        private static void OnCanExecuteNextGroupCommand(object target, CanExecuteRoutedEventArgs args)
        {
            MisaViar cs = target as MisaViar;
            if (cs != null)
                args.CanExecute = cs.CanNavigateNextGroup;
        }

        /// <summary>
        /// Gets or sets the property the data by which to group all AppointmentItems. 
        /// </summary>
        [C1Description("MisaViar.GroupBy", "Gets or sets the type of grouping.")]
        [DefaultValue("")]
        [C1Category("Behavior")]
        public string GroupBy
        {
            get
            {
                return _groupBy;
            }
            set
            {
                // Only a real change rebuilds the groups; assigning the same string does nothing.
                if (_groupBy != value)
                {
                    _groupBy = value;
                    UpdateGroups();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display GroupItem which contains AppointmentItems with empty 
        /// GroupBy field, e.g. GroupBy field (Resource, Category, Label, Status).
        /// </summary>
        [C1Description("MisaViar.ShowEmptyGroupItem", "Determines whether to show an empty group item.")]
        [DefaultValue(false)]
        [C1Category("Behavior")]
        public bool ShowEmptyGroupItem
        {
            get { return _showEmptyGroup; }
            // Controls whether the group item at index 0 is checked and then rebuilds the groups;
            // the same value assigned again is ignored.
            set { if (_showEmptyGroup != value) { _showEmptyGroup = value; UpdateGroups(); } }
        }

        /// <summary>
        /// Gets a generic collection of all SchedulerGroupItems.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SchedulerGroupItemCollection GroupItems
        {
            get
            {
                // Reads from the current view model, so this collection is the one that
                // UpdateGroups rebuilds in place.
                return _currView.GroupItems;
            }
        }

        /// <summary>
        /// Gets a generic collection of the visible SchedulerGroupItems.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SchedulerGroupItemCollection VisibleGroupItems
        {
            get
            {
                // The page of groups currently shown; NavigateToGroup and UpdateGroups clear and
                // refill it.
                return _currView.VisibleGroupItems;
            }
        }

        /// <summary>
        /// Gets SchedulerGroupItem which contains all AppointmentItems whether they belong to a group or not.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SchedulerGroupItem TotalGroupItem
        {
            get
            {
                // Taken from the current view model; the grouping code here never adds it to
                // GroupItems.
                return _currView.TotalGroupItem;
            }
        }

        #endregion

        /// <summary>
        /// Scrolls groups vertically to display the group with the specified index on the first place.
        /// </summary>
        /// <param name="index">
        /// The index of specified <see cref="SchedulerGroupItem"/>.
        /// </param>
        public void NavigateToGroup(int index)
        {
            // Without grouping there is a single visible item, so there is nothing to page
            // through.
            if (string.IsNullOrEmpty(_groupBy))
                return;

            // Batches the clear-and-refill below into a single update that ends after
            // RebuildVisualIntervals.
            VisibleGroupItems.BeginUpdate();

            // Clamps the requested index into range: with 6 group items, a request of 9 becomes 5
            // and a request of -2 becomes 0.
            int lastIndex = this.GroupItems.Count - 1;
            index = Math.Max(0, index);
            index = Math.Min(index, lastIndex);

            // The previously visible items stay in update mode until after the new page is built
            // and the intervals are rebuilt.
            List<SchedulerGroupItem> updatingItems = new List<SchedulerGroupItem>();
            foreach (SchedulerGroupItem item in VisibleGroupItems)
            {
                item.BeginUpdate();
                updatingItems.Add(item);
            }

            VisibleGroupItems.Clear();

            // Walks forward from the index and takes only checked groups, stopping when the page
            // is full.
            for (int i = index; i <= lastIndex && VisibleGroupItems.Count < GroupPageSize; i++)
            {
                SchedulerGroupItem item = GroupItems[i];
                if (item.IsChecked)
                    VisibleGroupItems.Add(item);
            }

            // When the forward walk did not fill the page, checked groups before the index are
            // prepended. For example, with 6 checked items, page size 3 and index 5, the forward
            // walk adds 5, then this walk inserts 4 and then 3, giving 3, 4, 5.
            if (VisibleGroupItems.Count < GroupPageSize && index >= 0)
            {
                for (int i = index - 1; i >= 0 && VisibleGroupItems.Count < GroupPageSize; i--)
                {
                    SchedulerGroupItem item = GroupItems[i];
                    if (item.IsChecked)
                        VisibleGroupItems.Insert(0, item);
                }
            }

            // When no group is checked, item 0 is shown anyway so the page is never empty.
            if (VisibleGroupItems.Count == 0)
                VisibleGroupItems.Add(GroupItems[0]);

            // A selection that left the page is cleared on both the item and the control.
            if (SelectedGroupItem != null && !VisibleGroupItems.Contains(SelectedGroupItem))
            {
                SelectedGroupItem.IsSelected = false;
                SelectedGroupItem = null;
            }

            // Runs while VisibleGroupItems is still in update mode, before the batched change is
            // released.
            RebuildVisualIntervals(false);
            
            VisibleGroupItems.EndUpdate();
            foreach (SchedulerGroupItem item in updatingItems)
                item.EndUpdate();
            // Navigation flags and buttons are recomputed only after EndUpdate has published the
            // new page.
            UpdateCanNavigate();
            UpdateGroupScrollBar();
        }


        #endregion //Public

        #region Private


        /// <summary>
        /// Storage change handlers rebuild the groups only when the current grouping comes from the
        /// storage that changed.
        /// </summary>
        private void Categories_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_groupBy == "Category")
                UpdateGroups();
        }

        private void Contacts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_groupBy == "Contact")
                UpdateGroups();
        }

        private void Owners_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_groupBy == "Owner")
                UpdateGroups();
        }

        private void Resources_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_groupBy == "Resource")
                UpdateGroups();
        }

        /// <summary>
        /// Computes the target first index and delegates to NavigateToGroup. The base index is the
        /// position of the first visible item, or 0 if none is visible. home overrides the base and
        /// ignores increment; otherwise the increment is added.
        /// </summary>
        internal void UpdateVisibleGroups(int increment, bool? home)
        {
            if (string.IsNullOrEmpty(_groupBy))
                return;

            int index = 0;
            int maxIndex = GroupItems.Count - 1;
            if (VisibleGroupItems.Count > 0)
                index = GroupItems.IndexOf(VisibleGroupItems[0]);
            if (home.HasValue)
                index = home.Value ? 0 : maxIndex;
            else
                index += increment;
            // Clamps the result to the range 0 to maxIndex; for example, a base of 2 with an
            // increment of -4 gives 0.
            index = Math.Max(0, index);
            index = Math.Min(index, maxIndex);
            int i;
            // For backward moves, steps further back past unchecked groups so that the page starts
            // on a checked one. With a base of 5, an increment of -1 and item 4 unchecked, the
            // loop lands on 3. It stops at 0 even if item 0 is unchecked.
            if (increment < 0)
            {
                for (i = index; i > 0 && !GroupItems[i].IsChecked; i--) ;
                index = i;
            }

            NavigateToGroup(index);
        }

        /// <summary>
        /// Rebuilds GroupItems from the storage named by GroupBy and fills the first page.
        /// _updatingGroups ignores calls that arrive while a rebuild is already running.
        /// </summary>
        private void UpdateGroups()
        {
            if (_updatingGroups)
                return;
            _updatingGroups = true;

            SetValue(IsGroupedProperty, !string.IsNullOrEmpty(_groupBy));

            // Item 0 survives every rebuild, and its IsChecked flag tracks ShowEmptyGroupItem.
            GroupItems[0].IsChecked = ShowEmptyGroupItem;
            GroupItems.BeginUpdate();
            VisibleGroupItems.BeginUpdate();

            // Removes from the end down to index 1, so indices of items still to be removed do not
            // shift and item 0 is kept; each removed item is disposed.
            for (int i = GroupItems.Count - 1; i >= 1; i--)
            {
                GroupItems[i].Dispose();
                GroupItems.RemoveAt(i);
            }

            #region Resource
            VisibleGroupItems.Clear();
            // Without grouping, only item 0 is shown.
            if (string.IsNullOrEmpty(_groupBy))
                VisibleGroupItems.Add(GroupItems[0]);
            else
            {
                switch (_groupBy)
                {
                    case "Category":
                        foreach (Category category in DataStorage.CategoryStorage.Categories)
                        {
                            // Each group item is bound to the current view and wraps one category;
                            // the other cases do the same for contacts, owners and resources.
                            SchedulerGroupItem group = new SchedulerGroupItem(_currView, category);
                            GroupItems.Add(group);
                        }
                        break;

                    case "Contact":
                        foreach (Contact contact in DataStorage.ContactStorage.Contacts)
                        {
                            SchedulerGroupItem group = new SchedulerGroupItem(_currView, contact);
                            GroupItems.Add(group);
                        }
                        break;

                    case "Owner":
                        // Owners are read from OwnerStorage.Contacts, so they are Contact objects
                        // like the Contact case.
                        foreach (Contact owner in DataStorage.OwnerStorage.Contacts)
                        {
                            SchedulerGroupItem group = new SchedulerGroupItem(_currView, owner);
                            GroupItems.Add(group);
                        }
                        break;

                    case "Resource":
                        foreach (Resource resource in DataStorage.ResourceStorage.Resources)
                        {
                            SchedulerGroupItem group = new SchedulerGroupItem(_currView, resource);
                            GroupItems.Add(group);
                        }
                        break;

                    default:
                        // Any GroupBy value other than the four names above throws here.
                        throw new System.NotSupportedException(
                            "In the current version supported grouping by Resource, Contact, Category or Owner only"
                        );
                }

                // Fills the first page from index 0 with checked groups, so item 0 only appears
                // when ShowEmptyGroupItem checked it.
                for (int i = 0; i < GroupItems.Count && VisibleGroupItems.Count < GroupPageSize; i++)
                {
                    SchedulerGroupItem group = GroupItems[i];
                    if (group.IsChecked)
                        VisibleGroupItems.Add(group);
                }
                // Same fallback as in NavigateToGroup: item 0 is shown when nothing else is
                // checked.
                if (VisibleGroupItems.Count == 0)
                    VisibleGroupItems.Add(GroupItems[0]);
            }
            #endregion

            // Clears the selection when the previously selected group is no longer on the visible
            // page.
            if (SelectedGroupItem != null && !VisibleGroupItems.Contains(SelectedGroupItem))
            {
                SelectedGroupItem.IsSelected = false;
                SelectedGroupItem = null;
            }

            // Rebuilds the intervals while both collections are still in update mode, then
            // releases VisibleGroupItems before GroupItems.
            RebuildVisualIntervals(false);

            VisibleGroupItems.EndUpdate();
            GroupItems.EndUpdate();
            // The guard is released before the navigation and scroll bar updates, which do not
            // rebuild the groups.
            _updatingGroups = false;

            UpdateCanNavigate();

            UpdateGroupScrollBar();
        }

        /// <summary>
        /// Clears the flags and buttons on every visible item first, so that only the edge items
        /// can end up showing buttons. When ungrouped, both flags stay false.
        /// </summary>
        internal void UpdateCanNavigate()
        {
            int count = GroupItems.Count;
            foreach (SchedulerGroupItem item in VisibleGroupItems)
                item.ShowNextButton = item.ShowPreviousButton = false;
            CanNavigateNextGroup = false;
            CanNavigatePreviousGroup = false;
            if (VisibleGroupItems.Count == 0 || !IsGrouped)
                return;

            SchedulerGroupItem item1 = VisibleGroupItems[0];
            int index = GroupItems.IndexOf(item1);
            // Only the first visible item gets a previous button, and only when some checked group
            // lies before it. For example, if the first visible index is 3 and only item 0 before
            // it is checked, the button is still shown.
            if (index > 0)
            {
                for (int i = index - 1; i >= 0; i--)
                {
                    if (GroupItems[i].IsChecked)
                    {
                        CanNavigatePreviousGroup = true;
                        item1.ShowPreviousButton = true;
                        break;
                    }
                }
            }

            SchedulerGroupItem item2 = VisibleGroupItems[VisibleGroupItems.Count - 1];
            index = GroupItems.IndexOf(item2);
            // Symmetric check for the last visible item: it gets a next button when any checked
            // group follows it.
            if (index < count - 1)
            {
                for (int i = index + 1; i < count; i++)
                {
                    if (GroupItems[i].IsChecked)
                    {
                        CanNavigateNextGroup = true;
                        item2.ShowNextButton = true;
                        break;
                    }
                }
            }
        }

        #endregion Private

        #region ICoverPaneHostControl Members

        /// <summary>
        /// Cover panes are hosted by the current view model by default.
        /// </summary>
        ICoverPaneHost ICoverPaneHostControl.GetDefaultHost()
        {
            return _currView;
        }

        internal void UpdateCoverPanes()
        {
            // _paneUpdating stops re-entry while the view models are updating their panes.
            if (_paneUpdating)
                return;
            _paneUpdating = true;
            foreach (MisaViarViewModel item in _views)
                item.UpdateCoverPanes();
            _paneUpdating = false;
            // Runs after the panes are rebuilt, so the first visible time can be applied to the
            // updated layout.
            HonorFirstVisibleTime();
            // A pending focus request is kept until an appointment is selected, so a later pane
            // update can satisfy it.
            if (_needFocusSelectedAppointment)
            {
                if (SelectedAppointment != null)
                {
                    _currView.FocusAppointment(SelectedAppointment);
                    _needFocusSelectedAppointment = false;
                }
            }
        }
        #endregion

        #region Keys

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Keys already handled, or typed into a TextBox, are ignored so that editing text
            // never cancels actions or deletes appointments.
            if (e.Handled || e.OriginalSource as TextBox != null)
                return;
            if (e.Key == Key.Escape)
            {
                // Escape cancels the view's pending data object action and redraws the panes to
                // drop its visuals.
                _currView.CancelDataObjectAction();
                UpdateCoverPanes();
            }
            else if (e.Key == Key.Delete || (e.Key == Key.D && KeyboardUtil.Ctrl))
                DeleteAppointment();
        }

        #endregion

        #region Appointments

        /// <summary>
        /// Maps each appointment to the interval elements that show it, using only
        /// AppointmentsCoverPane panes and that pane's filter. The map is a list of pairs searched
        /// linearly by reference, so an appointment that spans several intervals gathers all of its
        /// elements under one key.
        /// </summary>
        private void CollectElementsForAppointments(ICoverElementsPane pane, IList<KeyValuePair<object, IList<FrameworkElement>>> objectElements)
        {
            AppointmentsCoverPane appointmentPane = pane as AppointmentsCoverPane;
            if (appointmentPane != null)
            {
                List<FrameworkElement> elements = pane.HostElementsList;
                int count = elements.Count;

                AppointmentFilterEnum appsFilter = AppointmentsCoverPane.GetAppointmentFilter(pane);
                for (int i = 0; i < count; i++)
                {
                    VisualInterval interval = elements[i].DataContext as VisualInterval;
                    if (interval != null)
                    {
                        List<Appointment> appointments = new List<Appointment>();
                        interval.CollectAppointments(appointmentPane, appsFilter, ref appointments);
                        int appCount = appointments.Count;
                        if (appCount > 0)
                        {
                            // Sorting each interval's appointments means new keys are added in
                            // AppointmentComparison order within each interval.
                            appointments.Sort(AppointmentComparison);
                            for (int j = 0; j < appCount; j++)
                            {
                                Appointment appointment = appointments[j];
                                IList<FrameworkElement> appointmentElements = null;
                                int ocount = objectElements.Count;
                                for (int k = 0; k < ocount; k++)
                                {
                                    KeyValuePair<object, IList<FrameworkElement>> oval = objectElements[k];
                                    // Matches the appointment by reference equality, because Key
                                    // is typed as object.
                                    if (oval.Key == appointment)
                                    {
                                        appointmentElements = objectElements[k].Value;
                                        break;
                                    }
                                }
                                if (appointmentElements == null)
                                {
                                    appointmentElements = new List<FrameworkElement>();
                                    objectElements.Add(new KeyValuePair<object, IList<FrameworkElement>>(appointment, appointmentElements));
                                }
                                appointmentElements.Add(elements[i]);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Queues the call at SystemIdle, the lowest dispatcher priority, so it runs after pending
        /// input and rendering work.
        /// </summary>
        private void BeginInvoke(Delegate method, object arg1, object arg2)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.SystemIdle, method, arg1, arg2);
        }

        private void Appointments_AppointmentRecurrenceStateChanged(object sender, AppointmentEventArgs e)
        {
            Appointment app = e.Appointment;

            // The appointment is always removed from the intervals first; it is added back as a
            // single item only when it is no longer recurring.
            bool changed = RemoveAppointmentFromIntervals(app);
            if (app.RecurrenceState == RecurrenceStateEnum.NotRecurring)
                changed |= AddAppointmentToIntervals(app);
            if (changed)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }
            // The event is raised even when no interval changed.
            OnAppointmentRecurrenceStateChanged(new AppointmentActionEventArgs(MisaViar.AppointmentRecurrenceStateChangedEvent, app));

        }

        private void Appointments_AppointmentRemoved(object sender, AppointmentEventArgs e)
        {
            Appointment appointment = e.Appointment;
            CloseAppointmentForms(appointment);

            // A recurring master's reminders belong to its occurrences. They are collected into a
            // separate list first, because ClearActiveReminder removes items from
            // _activeRemindersInternal and would shift the indices of the loop.
            if (appointment.IsRecurring)
            {
                // all Reminders are cleared
                List<Reminder> reminders = new List<Reminder>();
                for (int i = 0; i < _activeRemindersInternal.Count; i++)
                {
                    Reminder reminder = _activeRemindersInternal[i];
                    if (reminder.ParentAppointment.ParentRecurrence == appointment)
                        reminders.Add(reminder);
                }
                for (int i = 0; i < reminders.Count; i++)
                    ClearActiveReminder(reminders[i], true);
            }
            else
                ClearActiveReminder(appointment.Reminder, true);

            // The intervals are cleared after the reminders, and the panes are marked dirty even
            // if nothing was shown.
            RemoveAppointmentFromIntervals(appointment);

            UpdateHasVisibleAppointments();
            CoverPanesDirty(true);

            OnAppointmentDeleted(new AppointmentActionEventArgs(MisaViar.AppointmentDeletedEvent, appointment));
        }

        private void Appointments_AppointmentChanged(object sender, AppointmentEventArgs e)
        {
            // While _skipAppChangedEvent is set, changes are ignored entirely, including the
            // public event.
            if (_skipAppChangedEvent)
                return;

            bool changed = false;
            // A changed occurrence is treated as a change to its master, so the whole series is
            // refreshed.
            Appointment app = (e.Appointment.ParentRecurrence ?? e.Appointment);

            if (app.IsRecurring)
            {
                // For a series, its occurrences are removed and then regenerated only for the
                // visible time range, since any occurrence may have moved.
                DateTime vst = VisualStartTime;
                DateTime vet = VisualEndTime;
                changed = RemoveAppointmentFromIntervals(app);
                AppointmentList apps = _appCollection.GetOccurrences(app, vst, vet);
                int appCount = apps.Count;
                for (int i = 0; i < appCount; i++)
                    changed |= AddAppointmentToIntervals(apps[i]);
            }
            else
                changed = RefreshAppointmentInIntervals(app);
            if (changed)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }

            OnAppointmentChanged(new AppointmentActionEventArgs(MisaViar.AppointmentChangedEvent, app));
        }

        private void Appointments_AppointmentAdded(object sender, AppointmentEventArgs e)
        {
            DateTime vst = VisualStartTime;
            DateTime vet = VisualEndTime;
            // Only occurrences that fall within the visible range are added to the intervals.
            AppointmentList apps = _appCollection.GetOccurrences(e.Appointment, vst, vet);

            int appCount = apps.Count;
            bool changed = false;
            for (int i = 0; i < appCount; i++)
                changed |= AddAppointmentToIntervals(apps[i]);
            if (changed)
            {
                UpdateHasVisibleAppointments();
                CoverPanesDirty(true);
            }

            // The public event carries the appointment that was added, not its generated
            // occurrences.
            OnAppointmentAdded(new AppointmentActionEventArgs(MisaViar.AppointmentAddedEvent, e.Appointment));
        }

        #endregion

        #region Reminders

        private void Reminders_ReminderFire(object sender, ReminderEventArgs e)
        {
            // Storage reminder notifications may arrive on another thread; each handler re-posts
            // itself to the dispatcher with the same sender and args and returns.
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(new EventHandler<ReminderEventArgs>(Reminders_ReminderFire), sender, e);
                return;
            }

            // Reminders that fire after disposal are dropped.
            if (_isDisposed)
                return;

            Reminder reminder = e.Reminder;
            reminder.IsActive = true;
            // The Contains check keeps a reminder that fires again from appearing twice in the
            // active list.
            if (!_activeRemindersInternal.Contains(reminder))
                _activeRemindersInternal.Add(reminder);

            ReminderActionEventArgs args = new ReminderActionEventArgs(MisaViar.ReminderFireEvent, reminder);
            OnReminderFire(args);
            // A handler that marks the event handled suppresses the built-in reminder display.
            if (args.Handled)
                return;

            ShowReminder(reminder);
        }

        private void Reminders_ReminderAdd(object sender, ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(new EventHandler<ReminderEventArgs>(Reminders_ReminderAdd), sender, e);
                return;
            }

            Reminder reminder = e.Reminder;

            OnReminderAdded(new ReminderActionEventArgs(MisaViar.ReminderAddedEvent, reminder));
        }

        private void Reminders_ReminderChange(object sender, ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(new EventHandler<ReminderEventArgs>(Reminders_ReminderChange), sender, e);
                return;
            }

            // A changed reminder leaves the active list but stays set on its appointment.
            ClearActiveReminder(e.Reminder, false);
            OnReminderChanged(new ReminderActionEventArgs(MisaViar.ReminderChangedEvent, e.Reminder));
        }

        private void Reminders_ReminderSnooze(object sender, ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(new EventHandler<ReminderEventArgs>(Reminders_ReminderSnooze), sender, e);
                return;
            }

            Reminder reminder = e.Reminder;
            // A snoozed reminder leaves the active list only once it is no longer active.
            if (!reminder.IsActive)
                ClearActiveReminder(reminder, false);

            OnReminderSnooze(new ReminderActionEventArgs(MisaViar.ReminderSnoozeEvent, reminder));
        }

        private void Reminders_ReminderRemove(object sender, ReminderEventArgs e)
        {
            if (!Dispatcher.CheckAccess())
            {
                BeginInvoke(new EventHandler<ReminderEventArgs>(Reminders_ReminderRemove), sender, e);
                return;
            }

            // Removal clears the reminder from the active list and from its appointment, then
            // raises the public event.
            ClearActiveReminder(e.Reminder, true);
            OnReminderRemoved(new ReminderActionEventArgs(MisaViar.ReminderRemovedEvent, e.Reminder));
        }

        /// <summary>
        /// Removes the reminder from the active list; a null reminder is ignored. When
        /// removeFromAppointment is true, the appointment found through the open appointment
        /// windows has ReminderSet turned off.
        /// </summary>
        private void ClearActiveReminder(Reminder reminder, bool removeFromAppointment)
        {
            if (reminder == null)
                return;

            if (_activeRemindersInternal.Contains(reminder))
                _activeRemindersInternal.Remove(reminder);

            if (removeFromAppointment)
            {
                // if an Appointment form is open, Reminder could be in separate Appointment (not contained
                // within Scheduler Appointments Collection)
                Appointment appointment = FindAppointmentInAppointmentWindow(reminder.ParentAppointment);
                // When no appointment is found, only the active list entry is removed.
                if (appointment != null)
                {
                    appointment.ReminderSet = false;
                }
            }
        }

        #endregion

    }
}
