/*
 * Keeps a project's tasks, its internal task model, resources, bar styles, anchor dates and
 * duration masks, and reacts to changes in them by rescheduling, redrawing the view or raising
 * PropertyChanged. Reschedule is the central path: it runs CalculateSchedule over the task
 * collection and then over the task model, and then CalculateDateRange stores the earliest task
 * start and latest task finish. GetScheduleStart, GetScheduleEnd, GetStartLimit and GetFinishLimit
 * combine those stored values with the anchor date chosen by ScheduleFrom. WriteXml and ReadXml
 * handle the same elements in the same order: settings, duration formats, bar styles, resources,
 * project summary, then tasks.
 */
namespace C1.Win.RenvaLin
{
    using System;
    using C1.GanttView;
    using C1.Win.RenvaLin.Localization;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Represents the project in RenvaLin.
    /// </summary>
    public partial class Project : IDisposable, IKeyName
    {
        // fields
        private RenvaLin _view;
        private TaskCollection _tasks;
        private TaskModel _internalTasks;
        private ResourceCollection _resources;
        private BarStyleCollection _barStyles;
        private ScheduleFrom _scheduleFrom;
        private DateTime _startDate;
        private DateTime _finishDate;
        /// <summary>
        /// Set only by CalculateDateRange; both stay null when no task gives a date, and the Get*
        /// limit methods then fall back to the anchor dates.
        /// </summary>
        private DateTime? _projectStart;
        private DateTime? _projectFinish;
        /// <summary>
        /// Set while Reschedule runs, so change events raised by the rescheduled tasks do not start
        /// a nested pass and RefreshView skips its refresh.
        /// </summary>
        private bool _updatingSchedule;
        /// <summary>
        /// Created on first use by the ProjectSummary getter, or replaced by ReadXml when the file
        /// holds a projectSummary element.
        /// </summary>
        private Task _projectSummary;
        /// <summary>
        /// Maps a duration unit to its display mask; a unit with no entry has no mask, and
        /// GetDurationFormat returns null for it.
        /// </summary>
        private Dictionary<DurationUnits, string> _durationMasks = new Dictionary<DurationUnits, string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Project"/> class.
        /// </summary>
        /// <param name="view">The RenvaLin instance.</param>
        public Project(RenvaLin view)
        {
            this._view = view;

            this._tasks = new TaskCollection(this);
            this._tasks.ListChanged += new ListChangedEventHandler(_tasks_ListChanged);
            this._internalTasks = new TaskModel(this, _tasks);
            // The task model's Changed handler only marks the grid busy and invalidates the chart;
            // rescheduling comes from the task collection's ListChanged handler.
            this._internalTasks.Changed += new EventHandler(_internalTasks_ListChanged);

            this._resources = new ResourceCollection(this);
            this._resources.ListChanged += new ListChangedEventHandler(_resources_ListChanged);

            this._barStyles = new BarStyleCollection();
            this._barStyles.ListChanged += new ListChangedEventHandler(_barStyles_ListChanged);
            this._barStyles.View = view;

            // Today's date has no time part, which matches the setters because they also truncate
            // to the date; the finish date starts on the same day.
            this._startDate = DateTime.Today; // today
            this._finishDate = _startDate;
        }

        /// <summary>
        /// Clears the resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Updating is set for the clear and reset afterwards, so the collection is not left in
            // that state once it is empty.
            _tasks.Updating = true;
            _tasks.ClearAndDispose();
            _tasks.Updating = false;

            _barStyles.ClearAndDispose();
        }

        internal void WriteXml(XmlWriter w, string n)
        {
            w.WriteStartElement(n);
            XmlAttributeHelper.WriteEnumAttrib(w, "scheduleFrom", this.ScheduleFrom, ScheduleFrom.ProjectStartDate);
            // Only the date that anchors the schedule is written: the start date when scheduling
            // from start, the finish date otherwise.
            if (IsScheduledFromStart())
                XmlAttributeHelper.WriteDateAttrib(w, "startDate", this.StartDate);
            if (IsScheduledFromFinish())
                XmlAttributeHelper.WriteDateAttrib(w, "finishDate", this.FinishDate);

            w.WriteStartElement("durationFormats");
            // Emits one durationFormat element for each unit that has a non-empty mask, using the
            // enum name as the name attribute and the mask as its text.
            foreach (DurationUnits du in Enum.GetValues(typeof(DurationUnits)))
            {
                string mask = GetDurationFormat(du);
                if (!String.IsNullOrEmpty(mask))
                {
                    w.WriteStartElement("durationFormat");
                    XmlAttributeHelper.WriteAttrib(w, "name", du.ToString(), "");
                    w.WriteString(mask);
                    w.WriteEndElement();
                }
            }
            w.WriteEndElement();

            this.BarStyles.WriteBarStyles(w, "barStyles");
            this.Resources.WriteXml(w, "resources");
            this._projectSummary.WriteElement(w, "projectSummary");
            this.Tasks.WriteTasks(w, "tasks");
            w.WriteEndElement();
        }

        internal void ReadXml(XmlNode n)
        {
            // Both dates are read whatever ScheduleFrom says, and they go through the property
            // setters, so each one is range-checked and truncated to a date.
            this.ScheduleFrom = XmlAttributeHelper.ReadEnumAttrib<ScheduleFrom>(n, "scheduleFrom", ScheduleFrom.ProjectStartDate);
            this.StartDate = XmlAttributeHelper.ReadDateAttrib(n, "startDate");
            this.FinishDate = XmlAttributeHelper.ReadDateAttrib(n, "finishDate");

            // Clearing first makes the file's formats replace the current ones instead of being
            // merged with them.
            this.DurationUnitMasks.Clear();
            foreach (XmlElement item in XmlAttributeHelper.SelectNode(n, "durationFormats"))
            {
                try
                {
                    // Enum.Parse throws on an unknown or empty name, and Dictionary.Add throws on
                    // a repeated unit; the empty catch drops that entry and keeps reading the
                    // rest.
                    DurationUnits du = (DurationUnits)Enum.Parse(typeof(DurationUnits), XmlAttributeHelper.ReadAttrib(item, "name", ""));
                    this.DurationUnitMasks.Add(du, item.InnerText);
                }
                catch { }
            }
            // When the view has a theme applied, the file's bar styles are ignored, so the theme's
            // styles stay in place.
            if (!this.View.ThemeApplied)
                this.BarStyles.ReadBarStyles(XmlAttributeHelper.SelectNode(n, "barStyles"));
            this.Resources.ReadXml(XmlAttributeHelper.SelectNode(n, "resources"));
            XmlNode l = XmlAttributeHelper.SelectNode(n, "projectSummary");
            // The summary is replaced only when the element exists; the new task gets its project
            // later, the first time the ProjectSummary getter runs.
            if (l != XmlAttributeHelper.NullNode())
            {
                _projectSummary = new Task();
                ((BaseObject)_projectSummary).LoadObject(l);
            }
            this.Tasks.ReadTasks(XmlAttributeHelper.SelectNode(n, "tasks"));
        }

        /// <summary>
        /// Gets the RenvaLin instance associated with this Project object.
        /// </summary>
        public RenvaLin View
        {
            get { return _view; }
        }

        /// <summary>
        /// Gets the summary tasks for this project.
        /// </summary>
        public Task ProjectSummary
        {
            // Creates the summary on demand and attaches it to this project if it has none; this
            // also covers a summary loaded by ReadXml or assigned through the setter.
            get
            {
                if (_projectSummary == null)
                    CreateProjectSummaryTask();
                if (_projectSummary.Project == null)
                    _projectSummary.SetProject(this);
                return _projectSummary;
            }
            set
            {
                _projectSummary = value;
            }
        }

        /// <summary>
        /// Gets the collection of tasks in this project.
        /// </summary>
        public TaskCollection Tasks
        {
            get { return this._tasks; }
        }

        private void _tasks_ListChanged(object sender, ListChangedEventArgs e)
        {
            // The chart layout is refreshed only for item edits, but every kind of list change
            // reschedules and raises "Tasks".
            if (e.ListChangedType == ListChangedType.ItemChanged && _view != null)
                _view.RefreshChartLayout();
            Reschedule();
            RaisePropertyChanged("Tasks");
        }

        private void _internalTasks_ListChanged(object sender, EventArgs e)
        {
            // No rescheduling happens here; the view is only marked busy and redrawn, and even
            // that is skipped while the view suppresses updates.
            if (!_view.UpdatingSuppressed)
            {
                _view.SetGridBusy(true);
                _view.InvalidateChart();
            }
        }

        internal TaskModel TaskModel
        {
            get { return this._internalTasks; }
        }

        /// <summary>
        /// Gets the collection of resources available in this project.
        /// </summary>
        public ResourceCollection Resources
        {
            get { return this._resources; }
        }

        /// <summary>
        /// Gets the set of bar styles used in current project.
        /// </summary>
        public BarStyleCollection BarStyles
        {
            get { return this._barStyles; }
        }

        private void _resources_ListChanged(object sender, ListChangedEventArgs e)
        {
            this.RedrawView();
            RaisePropertyChanged("Resources");
        }

        private void _barStyles_ListChanged(object sender, ListChangedEventArgs e)
        {
            this.RedrawView();
            RaisePropertyChanged("BarStyles");
        }

        /// <summary>
        /// Specifies whether the project should be scheduled from
        /// project start date or from project finish date, setting
        /// a bound for the other highest (for PjSF) or lowest (for SF).
        /// </summary>
        [ValueLabel]
        public ScheduleFrom ScheduleFrom
        {
            get { return _scheduleFrom; }
            set
            {
                // Changing the anchor alters every date the limit methods return, so a real change
                // always reschedules.
                if (_scheduleFrom != value)
                {
                    _scheduleFrom = value;
                    Reschedule();
                    RaisePropertyChanged("ScheduleFrom");
                }
            }
        }

        /// <summary>
        /// The project start date.
        /// </summary>
        [ValueLabel]
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                // Only DateTime.MinValue and DateTime.MaxValue themselves can fail this test, so
                // those two values are rejected.
                if (value <= DateTime.MinValue || value >= DateTime.MaxValue)
                    GanttHelpers.ThrowArgumentOutOfRange("StartDate", Strings.Design.DateOutOfRange);
                // The time is dropped before comparing, so setting 10:30 on the day already stored
                // changes nothing and raises no event.
                value = value.Date;
                if (_startDate != value)
                {
                    _startDate = value;
                    // A new start date reschedules only when it anchors the schedule;
                    // PropertyChanged is raised either way.
                    if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
                        Reschedule();
                    RaisePropertyChanged("StartDate");
                }
            }
        }

        internal bool IsScheduledFromStart()
        {
            return _scheduleFrom == ScheduleFrom.ProjectStartDate;
        }

        /// <summary>
        /// The project finish date.
        /// </summary>
        [ValueLabel]
        public DateTime FinishDate
        {
            get { return _finishDate; }
            set
            {
                if (value <= DateTime.MinValue || value >= DateTime.MaxValue)
                    GanttHelpers.ThrowArgumentOutOfRange("FinishDate", Strings.Design.DateOutOfRange);
                value = value.Date;
                if (_finishDate != value)
                {
                    _finishDate = value;
                    // Same rule as StartDate: rescheduling happens only when the finish date
                    // anchors the schedule.
                    if (_scheduleFrom == ScheduleFrom.ProjectFinishDate)
                        Reschedule();
                    RaisePropertyChanged("FinishDate");
                }
            }
        }

        internal bool IsScheduledFromFinish()
        {
            return _scheduleFrom == ScheduleFrom.ProjectFinishDate;
        }

        /// <summary>
        /// Gets the dictionary of duration masks.
        /// </summary>
        public Dictionary<DurationUnits, string> DurationUnitMasks
        {
            get { return _durationMasks; }
            internal set { _durationMasks = value; }
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.INotifyPropertyChanged.PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.ComponentModel.PropertyChangedEventArgs"/> that contains the event data.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
        }

        internal void RaisePropertyChanged(string p)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(p));
        }

        internal bool UpdatingSuppressed
        {
            // A project with no view counts as suppressed, so RefreshView does nothing in that
            // case.
            get { return (_view == null || _view.UpdatingSuppressed); }
        }

        internal DateTime GetScheduleStart()
        {
            // When scheduling from the finish, the result is the earliest task start (date only),
            // but never later than the finish date. With no stored start, MaxValue is capped down
            // to the finish date.
            if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
                return _startDate;
            DateTime start = DateTime.MaxValue;
            if (_projectStart != null)
                start = ((DateTime)_projectStart).Date;
            if (start > _finishDate)
                start = _finishDate;
            return start;
        }

        /// <summary>
        /// Returns the earliest stored task start (date only), capped at the anchor date. For
        /// example, with start-based scheduling, a start date of day 5 and an earliest task on day
        /// 9 give day 5.
        /// </summary>
        internal DateTime GetScheduleEnd()
        {
            DateTime start = DateTime.MaxValue;
            if (_projectStart != null)
                start = ((DateTime)_projectStart).Date;
            if (_scheduleFrom == ScheduleFrom.ProjectFinishDate)
            {
                if (start > _finishDate)
                    start = _finishDate;
            }
            else
            {
                if (start > _startDate)
                    start = _startDate;
            }
            return start;
        }

        internal DateTime GetStartLimit()
        {
            // When scheduling from the finish, the finish date is the limit; otherwise the limit
            // is the latest task finish rounded up to a whole day, and never earlier than the
            // start date.
            if (_scheduleFrom == ScheduleFrom.ProjectFinishDate)
                return _finishDate;
            DateTime end = DateTime.MinValue;
            if (_projectFinish != null)
            {
                DateTime pf = (DateTime)_projectFinish;
                // Adding 86370 seconds (30 seconds short of a day) and then taking the date rounds
                // up any finish 30 seconds or more past midnight. A finish at day 10 17:00 becomes
                // day 11, and a finish at day 10 00:00 stays on day 10.
                pf = pf.AddSeconds(86370d);
                end = pf.Date;
            }
            if (end < _startDate)
                end = _startDate;
            return end;
        }

        internal DateTime GetFinishLimit()
        {
            DateTime end = DateTime.MinValue;
            if (_projectFinish != null)
            {
                DateTime pf = (DateTime)_projectFinish;
                pf = pf.AddSeconds(86370d);
                end = pf.Date;
            }
            // The rounded latest finish is raised to the anchor date when it is earlier; with no
            // stored finish, MinValue becomes the anchor date.
            if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
            {
                if (end < _startDate)
                    end = _startDate;
            }
            else
            {
                if (end < _finishDate)
                    end = _finishDate;
            }
            return end;
        }

        internal void RefreshView()
        {
            if (!_updatingSchedule && !UpdatingSuppressed)
                _view.RefreshGridState(false);
        }

        internal void RedrawView()
        {
            if (_view != null)
                _view.InvalidateChart();
        }

        internal void Reschedule()
        {
            // The flag is set before the passes and cleared before the view is told, so events
            // raised during scheduling do not recurse. The task collection is scheduled before the
            // model, and the date range is computed last, from the scheduled tasks.
            if (!_updatingSchedule && !_view.UpdatingSuppressed)
            {
                _updatingSchedule = true;

                CalculateSchedule(this._tasks);
                CalculateSchedule(this._internalTasks);
                CalculateDateRange();

                _updatingSchedule = false;

                _view.SetGridBusy(true);
                _view.InvalidateChart();
            }
        }

        internal void CalculateDateRange()
        {
            // Recomputed from scratch on every call, and only over the task collection, not over
            // the task model.
            _projectFinish = null;
            _projectStart = null;

            foreach (Task task in _tasks)
            {
                // A task with either date contributes to the earliest start and latest finish; a
                // task with neither date and a NaN duration is skipped.
                if (task.Start != null || task.Finish != null)
                {
                    if (task.Start != null)
                    {
                        if (_projectStart == null || task.Start < _projectStart)
                            _projectStart = task.Start;
                    }
                    if (task.Finish != null)
                    {
                        if (_projectFinish == null || task.Finish > _projectFinish)
                            _projectFinish = task.Finish;
                    }
                }
                else
                {
                    if (double.IsNaN(task.Duration))
                        continue;

                    // A task with a duration but no dates contributes the anchor date, plus a date
                    // derived from that anchor through its calendar, its working duration and its
                    // units.
                    if (_scheduleFrom == ScheduleFrom.ProjectStartDate)
                    {
                        // start-based calculation
                        DateTime st = _startDate;
                        if (_projectStart == null || st < _projectStart)
                            _projectStart = st;
                        st = GanttHelpers.SubtractWorkingDuration(task.Calendar, _view.Schedule, st, task.Duration, task.DurationUnits);
                        if (_projectFinish == null || st > _projectFinish)
                            _projectFinish = st;
                    }
                    else
                    {
                        // finish-based calculation
                        DateTime st = _finishDate;
                        if (_projectFinish == null || st > _projectFinish)
                            _projectFinish = st;
                        st = GanttHelpers.AddWorkingDuration(task.Calendar, _view.Schedule, st, task.Duration, task.DurationUnits);
                        if (_projectStart == null || st < _projectStart)
                            _projectStart = st;
                    }
                }
            }
        }

        internal string GetDurationFormat(DurationUnits du)
        {
            string mask;
            if (_durationMasks.TryGetValue(du, out mask))
                return mask;
            return null;
        }

        private void CreateProjectSummaryTask()
        {
            _projectSummary = new Task();
            _projectSummary.Mode = TaskMode.Automatic;
            _projectSummary.Name = C1.Win.RenvaLin.Localization.Strings.Project.ProjectSummaryTaskName;
        }

        private void CalculateSchedule(ICollection tasks)
        {
            // The model is recognized by reference, and only tasks whose outline parent is a
            // GroupTask2 or a PlaceholderTask are reset in it; every task in the plain collection
            // is reset.
            bool model = object.ReferenceEquals(tasks, this.TaskModel);
            foreach (BaseTask t in tasks)
            {
                if (!model || t.OutlineParent is GroupTask2 || t.OutlineParent is PlaceholderTask)
                {
                    t.ErrorMessage = string.Empty;
                    t.Dirty = true;
                }
            }

            bool wasinv;
            // Each pass reschedules the dirty tasks and updates their outline parents; a pass
            // repeats while any Reschedule(true) call returns true. The project summary is left
            // out of the passes and updated once afterwards.
            do
            {
                wasinv = false;
                foreach (BaseTask t in tasks)
                {
                    if (t.Dirty)
                    {
                        wasinv |= t.Reschedule(true);
                        if (t.OutlineParent != null && !object.ReferenceEquals(t.OutlineParent, this.ProjectSummary))
                            t.UpdateSummaryTask();
                    }
                }
            } // rescan since outlines might have been invalidated
            while (wasinv);
            ProjectSummary.UpdateSummaryTask();

            // A task that is still dirty after the passes, and that received no error of its own,
            // is rescheduled once with false and given the circular-reference message.
            foreach (BaseTask t in tasks)
                if (t.Dirty && t.ErrorMessage.Length == 0)
                {
                    t.Reschedule(false);
                    t.ErrorMessage = C1.Win.RenvaLin.Localization.Strings.GanttView.CircularReference;
                }

            // After scheduling the model, its children are sorted from the root.
            if (model)
                TaskModel.SortChildren(null);
        }

        #region IKeyName

        string IKeyName.KeyName
        {
            get { return "Project"; }
        }

        #endregion
    }
}
