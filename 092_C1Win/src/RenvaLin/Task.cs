/*
 * Models one schedulable row of a Gantt project: its dates, duration, split parts, constraints,
 * links, outline position, error text and styles, together with the rules that keep them
 * consistent. Setters write fields, mark the task initialized and call h with a property name, and
 * date and duration setters also clear whichever value must be derived again. Reschedule later
 * fills that value in, forward or backward by the project's ScheduleFrom, honouring links and
 * constraints. Summary rows read dates and progress from outline children, cached by
 * UpdateSummaryTask and rolled up the parent chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Globalization;
using System.Text;
using System.Drawing.Design;
using C1.Win.RenvaLin.Localization;
using C1.Win.RenvaLin.Design;
using C1.Win.MisaVia;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Represents a task of the project.
    /// </summary>
    public class Task : BaseTask, ICustomTypeDescriptor, ITypeDescriptorContext
    {
        #region ** fields
        /// <summary>
        /// Property names that GetProperties drops from the property list while the project view is
        /// in design mode.
        /// </summary>
        static readonly string[] _hidden = new string[] { "IsEdit", "Key", "Summary", "IsCollapsed" };

        string _text = string.Empty;
        TaskMode _mode = TaskMode.Manual;
        /// <summary>
        /// Calendar ID kept while no calendar object is held; -1 means the task has no calendar of
        /// its own. CalendarID prefers the held object's ID over this field.
        /// </summary>
        int _fCalID = -1;
        CustomCalendar _calendar;
        /// <summary>
        /// NaN marks a duration that is not set. Reschedule, ShouldSerializeDuration,
        /// IdentifyBarType and the tooltip all test for it.
        /// </summary>
        double _duration = double.NaN;
        DurationUnits _dUnits = DurationUnits.Days;
        /// <summary>
        /// Raw dates of the task. While Summary is true the Start and Finish getters return the
        /// cached summary dates instead of these fields.
        /// </summary>
        DateTime? _start;
        DateTime? _finish;
        double _percentComplete;
        DateTime? _deadline;
        ConstraintType _constraintType = ConstraintType.Default;
        DateTime? _constraintDate = null;
        /// <summary>
        /// Created on the first non-empty SetColumnError, so a task that never had a column error
        /// holds null here.
        /// </summary>
        Dictionary<string, string> _errors = null;
        string _errorMessage = string.Empty;
        BarStyleCollection _barStyles;
        FieldStyleCollection _fieldStyles;
        PredecessorCollection _predecessors;
        ResourceRefCollection _resources;
        bool _hideBar;
        bool _reflectSummary;
        bool _reflectGroup;

        bool _summary;
        bool _isCollapsed;

        /// <summary>
        /// Holds the inactive flag: the Inactive property, _SetInactive and _UpdateInactive all
        /// read and write this field.
        /// </summary>
        internal bool XmlSerializationHelper;
        /// <summary>
        /// Cached parent object. When it is null, OutlineParent resolves _outlineParentId against
        /// the project and stores the result here.
        /// </summary>
        Task _outlineParent;
        int _outlineParentId = -1;
        ChildCollection _outlineChildren;
        /// <summary>
        /// Split-task parts, null for a task that is not split. Entries alternate bar and gap
        /// durations, starting and ending with a bar, as SplitTask requires.
        /// </summary>
        Parts _barParts;

        /// <summary>
        /// Earliest and latest dates of the children, recomputed by UpdateSummaryTask and returned
        /// by Start, Finish, GridStart and GridFinish while Summary is true.
        /// </summary>
        DateTime? _summaryStart;
        DateTime? _summaryFinish;
        DateTime? _summaryGridStart;
        DateTime? _summaryGridFinish;

        /// <summary>
        /// Set by most value setters once the row gets real data; its setter runs _OnInitialized
        /// only on the change from false to true.
        /// </summary>
        bool _initialized;
        /// <summary>
        /// Within this class only Reschedule clears it. _honorRelationForwards and
        /// _honorRelationBackwards read other tasks' value to decide whether scheduling may
        /// proceed.
        /// </summary>
        bool _dirty;
        #endregion

        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="Task"/> class.
        /// </summary>
        public Task()
        {
            // Both style collections call h with their property name on any list change, through
            // _BarStylesListChanged and _FieldStylesListChanged.
            _barStyles = new BarStyleCollection();
            _barStyles.ListChanged += new ListChangedEventHandler(_BarStylesListChanged);
            _fieldStyles = new FieldStyleCollection();
            _fieldStyles.ListChanged += new ListChangedEventHandler(_FieldStylesListChanged);
            // Predecessor and resource collections receive this task as owner and are assigned
            // only here, so the properties that expose them have no setters.
            _predecessors = new PredecessorCollection(this);
            _resources = new ResourceRefCollection(this);
        }
        #endregion

        #region ** IClonedable
        /// <summary>
        /// Returns a new instance of the <see cref="Task"/> that is the copy of the current instance.
        /// </summary>
        /// <returns>The copy of the current instance.</returns>
        public override sealed object Clone()
        {
            // The copy starts as a fresh Task so it owns its own collections and event
            // subscriptions before CopyTo fills it in.
            Task task = new Task();
            CopyTo(task);
            return task;
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// Writes the destination's fields directly rather than through setters, so no h calls, no
        /// clearing of dependent dates and no Initialized side effects happen while copying.
        /// </summary>
        internal override void CopyTo(object obj)
        {
            base.CopyTo(obj);
            Task dest = (Task)obj;
            dest._text = Name;
            dest._mode = Mode;
            // A held calendar object is shared by reference with the copy; otherwise only the ID
            // is copied and the copy looks it up later through Calendar.
            if (_calendar != null)
            {
                dest._calendar = _calendar;
            }
            else
            {
                dest._fCalID = CalendarID;
            }
            dest._duration = Duration;
            dest._dUnits = DurationUnits;
            dest._start = Start;
            dest._finish = Finish;
            dest._percentComplete = PercentComplete;
            dest._deadline = Deadline;
            dest._constraintType = ConstraintType;
            dest._constraintDate = ConstraintDate;
            dest._hideBar = HideBar;
            // The parent is copied as an ID only, so the copy resolves its own parent object the
            // first time OutlineParent is read.
            dest._outlineParentId = OutlineParentID;
            dest._reflectSummary = ReflectOnSummary;
            dest._reflectGroup = ReflectOnGroup;
            // Each predecessor, resource reference, field style and bar style is cloned into the
            // copy's own collection, so edits to the copy's lists leave this task's lists as they
            // are.
            foreach (Predecessor pred in Predecessors)
            {
                dest._predecessors.Add((Predecessor)((ICloneable)pred).Clone());
            }
            foreach (ResourceRef res in ResourceRefs)
            {
                dest._resources.Add((ResourceRef)((ICloneable)res).Clone());
            }
            foreach (FieldStyle fs in FieldStyles)
            {
                dest._fieldStyles.Add(fs.Clone() as FieldStyle);
            }
            foreach (BarStyle bs in BarStyles)
            {
                dest._barStyles.Add((BarStyle)((ICloneable)bs).Clone());
            }
            // Initialized is copied last through its setter, so if it turns true on the copy,
            // _OnInitialized runs with every other value already in place.
            dest.Initialized = Initialized;
        }
        /// <summary>
        /// Releases all resources used by this <see cref="Task"/>.
        /// </summary>
        public override void Dispose()
        {
            // Only the bar styles collection is released here.
            _barStyles.ClearAndDispose();
        }
        internal override sealed string Error
        {
            get { return _errorMessage; }
        }
        /// <summary>
        /// Sets an error string for specified column name.
        /// </summary>
        /// <param name="columnName">The column name.</param>
        /// <param name="message">The error message.</param>
        public void SetColumnError(string columnName, string message)
        {
            // A null or empty message clears the column's error; the project's RefreshView is
            // called only when an entry was actually removed.
            if (string.IsNullOrEmpty(message))
            {
                if (_errors != null)
                {
                    if (_errors.Remove(columnName))
                    {
                        _XmlChanged();
                    }
                }
            }
            else
            {
                if (_errors == null)
                {
                    _errors = new Dictionary<string, string>();
                }
                // A non-empty message replaces any earlier one for the column and refreshes the
                // view even when the text is unchanged.
                _errors[columnName] = message;
                _XmlChanged();
            }
        }
        /// <summary>
        /// Gets the error message (if any) for the specified column.
        /// </summary>
        public override sealed string this[string columnName]
        {
            get
            {
                string res;
                // Returns an empty string, not null, for a column without an error and before any
                // error has been set.
                if (_errors != null && _errors.TryGetValue(columnName, out res))
                {
                    return res;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Each attribute is passed its default where the helper takes one. Start, Finish, Duration
        /// and the constraint pair are written only when their ShouldSerialize checks pass, so
        /// values that Reschedule derives are left out of the file.
        /// </summary>
        internal override void SaveAttributes(XmlWriter writer)
        {
            XmlAttributeHelper.a(writer, "name", Name, string.Empty);
            XmlAttributeHelper.a(writer, "mode", Mode, TaskMode.Manual);
            XmlAttributeHelper.a(writer, "calendarID", CalendarID, -1);
            if (RowHeight != -1)
            {
                XmlAttributeHelper.a(writer, "rowHeight", RowHeight, -1);
            }
            if (ShouldSerializeStart()) XmlAttributeHelper.a(writer, "start", Start);
            if (ShouldSerializeFinish()) XmlAttributeHelper.a(writer, "finish", Finish);
            XmlAttributeHelper.a(writer, "durationUnits", DurationUnits, DurationUnits.Days);
            if (ShouldSerializeDuration()) XmlAttributeHelper.a(writer, "duration", Duration);
            XmlAttributeHelper.a(writer, "percentComplete", PercentComplete, 0d);
            XmlAttributeHelper.a(writer, "deadline", Deadline);
            if (ShouldSerializeConstraintType()) XmlAttributeHelper.a(writer, "constraintType", ConstraintType, ConstraintType.Default);
            if (ShouldSerializeConstraintDate()) XmlAttributeHelper.a(writer, "constraintDate", ConstraintDate);
            XmlAttributeHelper.a(writer, "hideBar", HideBar, false);
            XmlAttributeHelper.a(writer, "outlineParentID", OutlineParentID, -1);
            // Tests the raw _summary field, so placeholder and group tasks, which report Summary
            // true by type, do not write this attribute.
            if (_summary)
                XmlAttributeHelper.a(writer, "summary", Summary, false);
            if (IsCollapsed) XmlAttributeHelper.a(writer, "isCollapsed", IsCollapsed, false);
            if (Inactive) XmlAttributeHelper.a(writer, "inactive", Inactive, false);

            if (ReflectOnSummary) XmlAttributeHelper.a(writer, "reflectOnSummary", ReflectOnSummary, false);
            if (ReflectOnGroup) XmlAttributeHelper.a(writer, "reflectOnGroup", ReflectOnGroup, false);

            base.SaveAttributes(writer);
        }
        /// <summary>
        /// Reads through the public setters, so each value triggers its usual side effects. Mode is
        /// set before Start and Finish because SetStart and SetFinish store a date only on manual
        /// tasks unless updating is suppressed, and DurationUnits comes before Duration so the
        /// units setter cannot convert the loaded duration.
        /// </summary>
        internal override void LoadAttributes(XmlNode node)
        {
            Name = XmlAttributeHelper.a(node, "name", string.Empty);
            Mode = XmlAttributeHelper.a(node, "mode", TaskMode.Manual);
            CalendarID = XmlAttributeHelper.a(node, "calendarID", -1);
            Start = XmlAttributeHelper.a(node, "start");
            Finish = XmlAttributeHelper.a(node, "finish");
            DurationUnits = XmlAttributeHelper.a(node, "durationUnits", DurationUnits.Days);
            Duration = XmlAttributeHelper.c(node, "duration");
            PercentComplete = XmlAttributeHelper.a(node, "percentComplete", 0d);
            Deadline = XmlAttributeHelper.a(node, "deadline");
            ConstraintType = XmlAttributeHelper.a(node, "constraintType", ConstraintType.Default);
            ConstraintDate = XmlAttributeHelper.a(node, "constraintDate");
            HideBar = XmlAttributeHelper.a(node, "hideBar", false);
            OutlineParentID = XmlAttributeHelper.a(node, "outlineParentID", -1);
            Summary = XmlAttributeHelper.a(node, "summary", false);
            IsCollapsed = XmlAttributeHelper.a(node, "isCollapsed", false);
            Inactive = XmlAttributeHelper.a(node, "inactive", false);
            RowHeight = XmlAttributeHelper.a(node, "rowHeight", -1);
            ReflectOnSummary = XmlAttributeHelper.a(node, "reflectOnSummary", false);
            ReflectOnGroup = XmlAttributeHelper.a(node, "reflectOnGroup", false);

            base.LoadAttributes(node);
            // The setters above may have marked the task initialized; this recomputes the flag
            // from the final values, so a row loaded with only defaults ends up uninitialized.
            UpdateInitialized();
        }

        /// <summary>
        /// Elements are written as predecessors, resource references, base elements, bar styles,
        /// field styles and then parts; LoadElements looks each one up by name.
        /// </summary>
        internal override void SaveElements(XmlWriter writer)
        {
            Predecessors.WriteXml(writer, "predecessors");
            ResourceRefs.a(writer, "resourceRefs");
            base.SaveElements(writer);
            BarStyles.WriteBarStyles(writer, "barStyles");
            FieldStyles.WriteXml(writer, "fieldStyles");
            SaveParts(writer);
        }

        internal override void LoadElements(XmlNode node)
        {
            XmlNode predecessors = XmlAttributeHelper.d(node, "predecessors");
            // A missing predecessors element empties the collection instead of keeping links held
            // before the load.
            if (predecessors != null) Predecessors.ReadXml(predecessors); else Predecessors.Clear();
            ResourceRefs.a(XmlAttributeHelper.d(node, "resourceRefs"));
            base.LoadElements(node);
            BarStyles.ReadBarStyles(XmlAttributeHelper.d(node, "barStyles"));
            FieldStyles.ReadXml(XmlAttributeHelper.d(node, "fieldStyles"));
            LoadParts(node);
        }
        #endregion

        #region ** private serialize methods
        /// <summary>
        /// Writes nothing for an unsplit task; otherwise one Parts element with a Part child per
        /// duration, each value formatted in the invariant culture so the file reads the same in
        /// any locale.
        /// </summary>
        internal void SaveParts(XmlWriter writer)
        {
            if (Parts == null)
            {
                return;
            }

            writer.WriteStartElement("Parts");

            foreach (double part in Parts)
            {
                TypeConverter conv = TypeDescriptor.GetConverter(part);
                if (conv != null && conv.CanConvertFrom(typeof(string)) && conv.CanConvertTo(typeof(string)))
                {
                    writer.WriteStartElement("Part");
                    writer.WriteAttributeString("value", conv.ConvertToInvariantString(part));
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Returns false and keeps the current parts when the node has no Parts/Part children.
        /// Otherwise it rebuilds _barParts from each Part value, using 1 for a Part without a value
        /// attribute, and assigns the field directly so the Parts setter's finish and duration
        /// recalculation does not run.
        /// </summary>
        internal bool LoadParts(XmlNode node)
        {
            XmlNodeList parts = node.SelectNodes("Parts/Part");

            if (parts.Count == 0)
            {
                return false;
            }

            TypeConverter doubleConv = TypeDescriptor.GetConverter(typeof(double));
            List<double> barParts = new List<double>();

            bool changed = Parts == null || barParts.Count != Parts.Count;
            int currentBarPart = 0;

            foreach (XmlNode part in parts)
            {
                // ConvertFromInvariantString matches SaveParts, which wrote every value in the
                // invariant culture.
                double barPart = (double)doubleConv.ConvertFromInvariantString(XmlAttributeHelper.a(part, "value", "1"));

                barParts.Add(barPart);

                if (!changed)
                {
                    changed = barPart != Parts[currentBarPart++];
                }
            }

            _barParts = new Parts(barParts, this);
            return changed;
        }
        #endregion

        #region ** public methods

        /// <summary>
        /// Gets or sets whether task is deactivated.
        /// </summary>
        [C1Description("Task.Inactive", "Indicates if the task is inactive."),
        DefaultValue(false)]
        public override bool Inactive
        {
            get { return XmlSerializationHelper; }
            set
            {
                if (XmlSerializationHelper != value)
                {
                    // The new flag is pushed down to the whole subtree, then the parent recomputes
                    // its own flag from its children, which can climb further up the chain.
                    _SetInactive(value);

                    if (OutlineParent != null)
                    {
                        OutlineParent._UpdateInactive();
                    }

                    h("Inactive");
                }
            }
        }

        /// <summary>
        /// Gets the parts of the split task.
        /// </summary>
        [Browsable(false)]
        public override Parts Parts
        {
            get { return this._barParts; }
            internal set
            {
                this._barParts = value;

                // With a project attached, new parts recompute the finish from Start through the
                // parts and set the duration to the parts' working total, writing the fields
                // directly rather than through the Finish and Duration setters.
                if (this._barParts != null && this.Project != null)
                {
                    _finish = this.Parts.CalculateFinish(Start, null);
                    _duration = this.WorkDuration;
                }

                h("Parts");
            }
        }

        /// <summary>
        /// Gets or sets the ID of the task.
        /// </summary>
        public override sealed int ID
        {
            get
            {
                return base.ID;
            }
            set
            {
                int oldID = base.ID;
                base.ID = value;

                // When an initialized task gets a new ID, every predecessor link in the project
                // that pointed at the old ID is renumbered. Example: task 4 becomes 9, so a link
                // on task 6 that read 4 now reads 9.
                if (Initialized && oldID != value && Project != null)
                {
                    foreach (Task task in Project.Tasks)
                        foreach (Predecessor pred in task.Predecessors)
                            if (pred.PredecessorTaskID == oldID)
                                pred.PredecessorTaskID = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the id of the new task (the task that will be added to the project by "Add New Task").
        /// </summary>
        public override sealed int NextID
        {
            get { return base.NextID; }
            set
            {
                if (value != base.NextID)
                {
                    base.NextID = value;
                    h("NextID");
                }
            }
        }

        /// <summary>
        /// Gets or sets the task notes.
        /// </summary>
        public override sealed string Notes
        {
            get { return base.Notes; }
            set { base.Notes = value; }
        }

        /// <summary>
        /// Internal. Used in design time.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override sealed bool Initialized
        {
            get
            {
                return _initialized;
            }
            set
            {
                // h is called only on a change, and only a change to true runs _OnInitialized,
                // which may attach the task to an outline parent.
                if (_initialized != value)
                {
                    _initialized = value;
                    h("Initialized");
                    if (value)
                    {
                        _OnInitialized();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the task name.
        /// </summary>
        [C1Description("Task.Name", "Specifies the task name."),
        Localizable(true), DefaultValue("")]
        public override sealed string Name
        {
            get
            {
                return _text;
            }
            set
            {
                if (SetName(value))
                {
                    h("Name");
                }
            }
        }

        /// <summary>
        /// Marks the task initialized before storing, so the first name typed into an empty row
        /// makes it a real task. Returns whether the text changed, so Name calls h only then.
        /// </summary>
        internal bool SetName(string val)
        {
            if (_text != val)
            {
                Initialized = true;
                _text = val;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets or sets the <see cref="Task"/> <see cref="TaskMode"/> (manual or auto).
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed object GridTaskMode
        {
            get
            {
                // Group and placeholder rows and uninitialized rows return null so the grid cell
                // stays empty; otherwise the mode is returned boxed.
                if (this is GroupTask2 || this is PlaceholderTask)
                {
                    return null;
                }

                return !_initialized ? null : (object)_mode;
            }
            set
            {
                // Values that are not a TaskMode, null included, are ignored.
                if (value is TaskMode)
                {
                    this.Mode = (TaskMode)value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Task"/> <see cref="TaskMode"/> (manual or auto).
        /// </summary>
        [C1Description("Task.Mode", "Specifies how the task is scheduled (manually or automatically)."),
        DefaultValue(TaskMode.Manual)]
        public override sealed TaskMode Mode
        {
            get { return _mode; }
            set
            {
                // Initialized is set even when the mode is unchanged, so assigning the current
                // mode to an empty row still initializes it.
                Initialized = true;
                if (_mode != value)
                {
                    _mode = value;
                    h("Mode");
                    _XmlChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the task calendar ID. For subtasks, -1 means the subtask uses the parent task calendar. 
        /// </summary>
        [Browsable(false),
        DefaultValue(-1)]
        public override sealed int CalendarID
        {
            get
            {
                // A held calendar object takes precedence over the stored ID.
                return _calendar == null ? _fCalID : _calendar.ID;
            }
            set
            {
                // Also runs when an object is held whose ID equals value, dropping the object
                // reference so only the ID is kept.
                if (_calendar != null || _fCalID != value)
                {
                    Initialized = true;
                    _fCalID = value;
                    _calendar = null;
                    h("Calendar");
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom calendar.
        /// </summary>
        [C1Description("Task.Calendar", "Specifies a custom calendar for the task."),
        DefaultValue(null),
        TypeConverter(typeof(CalendarPropertyConverter)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override sealed CustomCalendar Calendar
        {
            get
            {
                // Returns the held object, or else searches the schedule's custom calendars for
                // _fCalID; null when the ID is -1, no project is attached or no calendar has that
                // ID.
                if (_calendar != null)
                {
                    return _calendar;
                }

                int id = _fCalID;
                if (id != -1 && Project != null)
                {
                    foreach (CustomCalendar cc in Project.View.Schedule.CustomCalendars)
                    {
                        if (cc.ID == id)
                        {
                            return cc;
                        }
                    }
                }
                return null;
            }
            set
            {
                // Setting through the CalendarID property descriptor runs that setter, which
                // clears _calendar, so the object is stored only after it.
                int id = value != null ? value.ID : -1;
                if (_fCalID != id)
                {
                    TypeDescriptor.GetProperties(this)["CalendarID"].SetValue(this, id);
                }
                _calendar = value;
            }
        }


        /// <summary>
        /// Gets the collection of bar styles redefined for the given task.
        /// </summary>
        [C1Description("Task.BarStyles", "The collection of bar styles redefined for the given task."),
        Editor(typeof(BarStyleCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override sealed BarStyleCollection BarStyles
        {
            get { return _barStyles; }
        }

        /// <summary>
        /// Designer serialization check: bar styles are written only when the task defines at least
        /// one.
        /// </summary>
        private bool ShouldSerializeBarStyles()
        {
            return BarStyles.Count > 0;
        }

        /// <summary>
        /// Gets the collection of column styles redefined for the given task.
        /// </summary>
        [C1Description("Task.FieldStyles", "The collection of field styles for the given task."),
        Editor(typeof(FieldStyleCollectionEditor), typeof(UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override sealed FieldStyleCollection FieldStyles
        {
            get { return _fieldStyles; }
        }

        private bool ShouldSerializeFieldStyles()
        {
            return FieldStyles.Count > 0;
        }

        /// <summary>
        /// This property is for internal use only and can change at any time. Please, use Start instead.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed DateTime? GridStart
        {
            get
            {
                return Summary ? _summaryGridStart : _start;
            }
            set
            {
                // Manual tasks take the edited date as their start. Auto tasks, whose start is
                // computed, turn it into a start constraint or a new duration. The completed
                // amount, Duration times PercentComplete, is captured first and reapplied at the
                // end so completed work stays constant.
                double comDuration = double.NaN;

                if (PercentComplete > 0 && !double.IsNaN(Duration))
                {
                    comDuration = Duration * PercentComplete;
                }

                if (Mode == TaskMode.Manual)
                {
                    this.Start = value;
                }
                else if (value != null)
                {
                    // An unset duration is replaced by 1 unit below, so an auto task placed from
                    // the grid gets a bar.
                    double tmpDur = double.NaN;
                    if (double.IsNaN(_duration))
                    {
                        tmpDur = 1d;
                    }

                    ConstraintType tmpCT = _constraintType;
                    ScheduleFrom sf = Project.ScheduleFrom;

                    // The default path is used without a constraint date, or when the current type
                    // opposes the schedule direction: a no-later-than type while scheduling from
                    // the project start, or finish-no-earlier-than while scheduling from the
                    // finish.
                    if (_constraintDate == null ||
                        (sf == ScheduleFrom.ProjectStartDate && (tmpCT == ConstraintType.FinishNoLaterThan || tmpCT == ConstraintType.StartNoLaterThan)) ||
                        (sf == ScheduleFrom.ProjectFinishDate && tmpCT == ConstraintType.FinishNoEarlierThan))
                    {
                        tmpCT = ConstraintType.Default;
                    }

                    switch (tmpCT)
                    {
                        // The default path picks the start constraint matching the direction,
                        // start-no-earlier-than from the project start and start-no-later-than
                        // from the project finish, then sets its date to the edited value.
                        case ConstraintType.Default:
                            if (sf == ScheduleFrom.ProjectStartDate)
                            {
                                _constraintType = ConstraintType.StartNoEarlierThan;
                            }
                            else
                            {
                                _constraintType = ConstraintType.StartNoLaterThan;
                            }

                            _SetDateConstraint(value.Value);
                            break;
                        case ConstraintType.StartNoLaterThan:
                        case ConstraintType.StartNoEarlierThan:
                        case ConstraintType.MustStartOn:
                            _SetDateConstraint(value.Value);
                            break;
                        // A finish constraint keeps its date; the duration becomes the working
                        // time from the edited start to that date, measured in the task's units
                        // with its calendar.
                        default:
                            tmpDur = GanttHelpers.GetWorkingDuration(
                                    this.Calendar,
                                    Project.View.Schedule,
                                    DurationUnits,
                                    value.Value, _constraintDate.Value);
                            break;
                    }

                    if (!double.IsNaN(tmpDur))
                    {
                        this.Duration = tmpDur;
                    }
                }

                // Example: a duration of 4 at 50% gives 2 completed units; if the duration is now
                // 8, PercentComplete becomes 2 / 8 = 0.25.
                if (!double.IsNaN(comDuration) && !double.IsNaN(Duration) && Duration > 0)
                {
                    PercentComplete = comDuration / Duration;
                }
            }
        }

        /// <summary>
        /// Gets or sets the start of the <see cref="Task"/> or <see cref="GroupTask2"/>.
        /// </summary>
        [Editor(typeof(NullableDateTimeEditor), typeof(System.Drawing.Design.UITypeEditor)),
        C1Description("Task.Start", "Gets or sets (for manual tasks only) the task start date and time."),
        TypeConverter(typeof(NullableDateTimeConverter)),
        RefreshProperties(RefreshProperties.Repaint)]
        public override sealed DateTime? Start
        {
            get
            {
                return Summary ? _summaryStart : _start;
            }
            set
            {
                if (SetStart(value))
                {
                    h("Start");
                }
            }
        }

        /// <summary>
        /// A new date is accepted only on manual tasks or while updating is suppressed; any other
        /// call returns false and leaves the task unchanged.
        /// </summary>
        internal bool SetStart(DateTime? val)
        {
            var updSup = UpdatingSuppressed;
            if (_start != val)
            {
                if (updSup || Mode == TaskMode.Manual)
                {
                    Initialized = true;
                    _start = val;

                    if (!updSup)
                    {
                        bool setFinishToNull = false;

                        // Scheduling from the project start makes the start the driving value, so
                        // any constraint is cleared and, when a duration is known, the finish is
                        // dropped below for Reschedule to recompute.
                        if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                        {
                            setFinishToNull = true;
                            _constraintType = ConstraintType.Default;
                            _constraintDate = null;
                        }

                        // A finish earlier than the new start collapses the task to a zero-length
                        // milestone at the start, unless the project schedules from its start and
                        // a duration is known, in which case the finish is cleared below instead.
                        if (_start != null && _finish != null && _finish.Value < _start.Value)
                        {
                            if (!setFinishToNull || double.IsNaN(Duration))
                            {
                                _finish = _start;
                                _duration = 0;
                                return true;
                            }
                        }

                        // Example: start Mar 1, duration 3, finish Mar 4; moving the start to Mar
                        // 5 while scheduling from the project start clears the finish, which
                        // Reschedule derives from Mar 5 and 3 units. Otherwise a present finish
                        // makes the duration NaN so it is computed again from the two dates.
                        if (setFinishToNull && !double.IsNaN(Duration))
                        {
                            _finish = null;
                        }
                        else if (_finish != null)
                        {
                            _duration = double.NaN;
                        }
                    }
                    else if (_start != null && _finish != null && _finish.Value < _start.Value)
                    {
                        // While updating is suppressed only the order of the dates is repaired,
                        // constraints stay untouched, and the duration becomes 0 only for manual
                        // tasks.
                        _finish = _start;
                        if (Mode == TaskMode.Manual)
                        {
                            _duration = 0;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Start is persisted only for manual tasks, since Reschedule derives the start of auto
        /// tasks.
        /// </summary>
        internal bool ShouldSerializeStart()
        {
            return this.Start != null && this.Mode == TaskMode.Manual;
        }
        /// <summary>
        /// Resets the value of the start property.
        /// </summary>
        public void ResetStart()
        {
            Start = null;
        }

        /// <summary>
        /// This property is for internal use only and can change at any time. Please, use Finish instead.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed DateTime? GridFinish
        {
            get
            {
                return Summary ? _summaryGridFinish : _finish;
            }
            set
            {
                // Mirror of GridStart for the finish: manual tasks take the date, auto tasks get a
                // finish constraint or a recomputed duration, and the completed amount is
                // preserved the same way.
                double comDuration = double.NaN;

                if (PercentComplete > 0 && !double.IsNaN(Duration))
                {
                    comDuration = Duration * PercentComplete;
                }

                if (Mode == TaskMode.Manual)
                {
                    this.Finish = value;
                }
                else if (value != null)
                {
                    double tmpDur = double.NaN;
                    if (double.IsNaN(_duration))
                    {
                        tmpDur = 1d;
                    }

                    ConstraintType tmpCT = _constraintType;
                    ScheduleFrom sf = Project.ScheduleFrom;

                    // Default path without a constraint date, or for types that oppose the
                    // direction: start-no-later-than from the project start,
                    // finish-no-earlier-than or start-no-earlier-than from the project finish.
                    if (_constraintDate == null ||
                        (sf == ScheduleFrom.ProjectStartDate && tmpCT == ConstraintType.StartNoLaterThan) ||
                        (sf == ScheduleFrom.ProjectFinishDate && (tmpCT == ConstraintType.FinishNoEarlierThan || tmpCT == ConstraintType.StartNoEarlierThan)))
                    {
                        tmpCT = ConstraintType.Default;
                    }

                    switch (tmpCT)
                    {
                        // Finish-no-earlier-than is chosen when scheduling from the project start,
                        // finish-no-later-than when scheduling from the finish.
                        case ConstraintType.Default:
                            if (sf == ScheduleFrom.ProjectStartDate)
                            {
                                _constraintType = ConstraintType.FinishNoEarlierThan;
                            }
                            else
                            {
                                _constraintType = ConstraintType.FinishNoLaterThan;
                            }

                            _SetDateConstraint(value.Value);
                            break;
                        case ConstraintType.FinishNoEarlierThan:
                        case ConstraintType.FinishNoLaterThan:
                        case ConstraintType.MustFinishOn:
                            _SetDateConstraint(value.Value);
                            break;
                        // A start constraint keeps its date; the duration becomes the working time
                        // from that date to the edited finish.
                        default:
                            tmpDur = GanttHelpers.GetWorkingDuration(
                                this.Calendar,
                                Project.View.Schedule,
                                DurationUnits, _constraintDate.Value, value.Value);
                            break;
                    }

                    if (!double.IsNaN(tmpDur))
                    {
                        this.Duration = tmpDur;
                    }
                }

                if (!double.IsNaN(comDuration) && !double.IsNaN(Duration) && Duration > 0)
                {
                    PercentComplete = comDuration / Duration;
                }
            }
        }

        /// <summary>
        /// Gets or sets the finish of the <see cref="Task"/> or <see cref="GroupTask2"/> (for manual tasks only).
        /// </summary>
        [C1Description("Task.Finish", "Gets or sets (for manual tasks only) the task finish date and time."),
        RefreshProperties(RefreshProperties.Repaint),
        Editor(typeof(NullableDateTimeEditor), typeof(System.Drawing.Design.UITypeEditor)),
        TypeConverter(typeof(NullableDateTimeConverter))]
        public override sealed DateTime? Finish
        {
            get
            {
                return Summary ? _summaryFinish : _finish;
            }
            set
            {
                if (SetFinish(value))
                {
                    h("Finish");
                }
            }
        }

        /// <summary>
        /// Mirror of SetStart. Scheduling from the project finish makes the finish drive:
        /// constraints are cleared and a known duration drops the start for Reschedule to
        /// recompute; otherwise a present start clears the duration. A finish before the start
        /// collapses the task to a milestone at the finish.
        /// </summary>
        internal bool SetFinish(DateTime? val)
        {
            bool upd = UpdatingSuppressed;
            if (_finish != val)
            {
                if (upd || Mode == TaskMode.Manual)
                {
                    Initialized = true;
                    _finish = val;
                    if (!upd)
                    {
                        bool setStartToNull = false;

                        if (Project.ScheduleFrom == ScheduleFrom.ProjectFinishDate)
                        {
                            setStartToNull = true;
                            _constraintType = ConstraintType.Default;
                            _constraintDate = null;
                        }

                        if (_start != null && _finish != null && _finish.Value < _start.Value)
                        {
                            if (!setStartToNull || double.IsNaN(Duration))
                            {
                                _start = _finish;
                                _duration = 0;
                                return true;
                            }
                        }

                        if (setStartToNull && !double.IsNaN(Duration))
                        {
                            _start = null;
                        }
                        else if (_start != null)
                        {
                            _duration = double.NaN;
                        }
                    }
                    else if (_start != null && _finish != null && _finish.Value < _start.Value)
                    {
                        _start = _finish;
                        if (Mode == TaskMode.Manual)
                        {
                            _duration = 0;
                        }
                    }
                    return true;
                }
            }
            return false;
        }


        internal bool ShouldSerializeFinish()
        {
            return this.Finish != null && this.Mode == TaskMode.Manual;
        }

        /// <summary>
        /// Resets the value of the finish property.
        /// </summary>
        public void ResetFinish()
        {
            Finish = null;
        }

        /// <summary>
        /// This property is for internal use only and can change at any time. Please, use Duration instead.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        TypeConverter(typeof(DurationConverter))]
        public override sealed double GridDuration
        {
            // Summary rows show the working time between their grid dates, not between their
            // actual dates.
            get { return Summary ? _GetSummaryTime() : _duration; }
            set
            {
                // Completed work is captured before the change so percent complete can be rescaled
                // to the new duration, as in GridStart.
                double comDuration = double.NaN;

                if (PercentComplete > 0 && !double.IsNaN(Duration))
                {
                    comDuration = Duration * PercentComplete;
                }

                this.Duration = value;


                if (!double.IsNaN(comDuration) && !double.IsNaN(Duration) && Duration > 0)
                {
                    PercentComplete = comDuration / Duration;
                }
            }
        }

        /// <summary>
        /// Gets or sets the task duration.
        /// </summary>
        [C1Description("Task.Duration", "Specifies the task duration (units specified by DurationUnits)."),
        RefreshProperties(RefreshProperties.Repaint),
        TypeConverter(typeof(DurationConverter))]
        public override sealed double Duration
        {
            // Summary tasks compute the duration from their summary Start and Finish; other tasks
            // return the stored value, NaN while unset.
            get { return Summary ? GetSummaryDuration() : _duration; }
            set
            {
                // Negative values throw; NaN passes this test, which is how ResetDuration clears
                // the duration.
                if (value < 0)
                {
                    throw new ArgumentException(Strings.Design.DurationSetNegative);
                }

                // NaN never equals itself, so assigning NaN to an unset duration still enters this
                // block and calls h.
                if (_duration != value)
                {
                    Initialized = true;
                    _duration = value;
                    if (!UpdatingSuppressed)
                    {
                        // The date opposite the schedule direction is cleared so Reschedule
                        // rebuilds it from the driving date and the new duration: the finish when
                        // scheduling from the start, the start when scheduling from the finish.
                        if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
                        {
                            if (_start != null)
                            {
                                _finish = null;
                            }
                        }
                        else if (_finish != null)
                        {
                            _start = null;
                        }

                        // Split parts are then trimmed or extended so their bar total matches the
                        // new duration.
                        FitPartsToDuration();
                    }
                    h("Duration");
                }
            }
        }

        internal bool ShouldSerializeDuration()
        {
            // Summary durations are derived and never written. Manual tasks write the duration
            // only when they have no dates, since with dates it is recomputed from them; auto
            // tasks write any set duration.
            if (!Summary && !double.IsNaN(Duration))
            {
                if (Mode == TaskMode.Manual)
                {
                    return this.Start == null && this.Finish == null;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Resets the value of the duration property.
        /// </summary>
        public void ResetDuration()
        {
            Duration = double.NaN;
        }



        internal void SetDurationRaw(double val)
        {
            // Stores the value without validation, h call or clearing of dates.
            _duration = val;
        }

        /// <summary>
        /// This property is for internal use only and can change at any time. Please, use DurationUnits instead.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed object GridDurationUnits
        {
            get
            {
                // Null for an uninitialized row so the grid cell stays blank.
                return !_initialized ? null : (object)_dUnits;
            }
            set
            {
                if (value is DurationUnits)
                {
                    DurationUnits = (DurationUnits)value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the task duration units.
        /// </summary>
        [C1Description("Task.DurationUnits", "Time units for the task duration."),
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue(DurationUnits.Days)]
        public override sealed DurationUnits DurationUnits
        {
            get { return _dUnits; }
            set
            {
                // Marks the task initialized even when the unit does not change.
                Initialized = true;
                if (_dUnits != value)
                {
                    List<double> parts = new List<double>();
                    // The stored duration and each split part are converted from the old unit to
                    // the new one through the project's schedule; this is skipped for an unset
                    // duration or while updating is suppressed.
                    if (!UpdatingSuppressed && !double.IsNaN(_duration))
                    {
                        _duration = GanttHelpers.ConvertDuration(Project.View.Schedule, _duration, _dUnits, value);

                        if (_barParts != null)
                        {
                            foreach (double part in _barParts)
                            {
                                parts.Add(GanttHelpers.ConvertDuration(Project.View.Schedule, part, _dUnits, value));
                            }
                        }
                    }

                    _dUnits = value;
                    // Parts are rebuilt from the converted list. When nothing was converted the
                    // list is empty, SplitTask rejects the zero-length array, and the current
                    // parts stay as they were.
                    this.SplitTask(parts.ToArray());
                    h("DurationUnits");
                }
            }
        }

        /// <summary>
        /// This property is for internal use only and can change at any time. Please, use PercentComplete instead.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never),
        TypeConverter(typeof(GridPercentConverter))]
        public override sealed double GridPercent
        {
            // The grid works on a 0 to 100 scale: 45 entered in the grid stores 0.45.
            get { return PercentComplete * 100; }
            set { PercentComplete = value * 0.01; }
        }

        /// <summary>
        /// Gets or sets the task progress.
        /// </summary>
        [C1Description("Task.PercentComplete", "Specifies the completion stage of this task. The value must be between 0 and 1."),
        TypeConverter(typeof(PercentConverter)),
        DefaultValue(0d)]
        public override sealed double PercentComplete
        {
            get
            {
                // For a summary, progress is the children's average weighted by their durations in
                // days, and the result overwrites the stored field on every read. Example:
                // children of 2 days at 50% and 3 days at 100% give (1 + 3) / 5 = 0.8.
                if (Summary)
                {
                    _percentComplete = 0;
                    double dur = 0d;
                    double completed = 0d;
                    bool isDateOnly = false;
                    foreach (BaseTask bTask in this.OutlineChildren)
                    {
                        double bDuration = bTask.GetDurationInDays();

                        if (bDuration > 0)
                        {
                            dur += bDuration;
                            completed += bDuration * bTask.PercentComplete;
                        }
                        else if (bDuration == 0 && bTask.PercentComplete < 1)
                        {
                            // A zero-length child that is not complete marks the summary as
                            // holding an open milestone.
                            isDateOnly = true;
                        }
                    }

                    if (dur > 0)
                        _percentComplete = completed / dur;

                    // Such a summary cannot show 100% while a milestone is open: a result of 1 or
                    // more is capped at 0.99.
                    if (isDateOnly && _percentComplete >= 1)
                        _percentComplete = 0.99;
                }

                return _percentComplete;
            }
            set
            {
                // Out-of-range values are clamped rather than rejected: 1.5 stores 1 and -0.2
                // stores 0.
                if (value < 0) value = 0;
                if (value > 1) value = 1;
                if (_percentComplete != value)
                {
                    Initialized = true;
                    _percentComplete = value;
                    // Progress set on a parent is spread over its children by date in
                    // _SetOutlineChildrenPercentComplete.
                    if (OutlineChildren.Count > 0)
                    {
                        _SetOutlineChildrenPercentComplete(value);
                    }
                    h("PercentComplete");
                }
            }
        }

        /// <summary>
        /// Gets or sets the deadline of the task.
        /// </summary>
        [C1Description("Task.Deadline", "Specifies the task's deadline."),
        TypeConverter(typeof(NullableDateTimeConverter)),
        DefaultValue(typeof(DateTime?), null),
        Editor(typeof(NullableDateEditor), typeof(UITypeEditor))]
        public override sealed DateTime? Deadline
        {
            get { return _deadline; }
            set
            {
                // Only a change marks the task initialized and calls h.
                if (_deadline != value)
                {
                    Initialized = true;
                    _deadline = value;
                    h("Deadline");
                }
            }
        }

        /// <summary>
        /// This property is for internal use only and can change at any time. Please, use ConstraintType instead.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed object GridConstraintType
        {
            get
            {
                // Manual tasks and uninitialized rows show no constraint type, and manual tasks
                // also ignore grid edits of it.
                return _initialized && _mode != TaskMode.Manual ? (object)_constraintType : null;
            }
            set
            {
                if (_mode != TaskMode.Manual && value is ConstraintType)
                {
                    this.ConstraintType = (ConstraintType)value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the constraint type of the task.
        /// </summary>
        [C1Description("Task.ConstraintType", "Specifies the type of constraint for scheduling a task.")]
        public override sealed ConstraintType ConstraintType
        {
            get { return _constraintType; }
            set
            {
                Initialized = true;
                if (_constraintType != value)
                {
                    _constraintType = value;
                    // The value is stored for manual tasks too, but h is called only for other
                    // tasks; only the auto rescheduling paths read constraints.
                    if (_mode != TaskMode.Manual)
                    {
                        h("ConstraintType");
                    }
                }
            }
        }

        internal bool ShouldSerializeConstraintType()
        {
            return _mode != TaskMode.Manual && this.ConstraintType != ConstraintType.Default;
        }
        /// <summary>
        /// Resets the value of the ConstraintType property.
        /// </summary>
        public void ResetConstraintType()
        {
            this.ConstraintType = ConstraintType.Default;
        }

        /// <summary>
        /// This property is for internal use only and can change at any time. Please, use ConstraintDate instead.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed DateTime? GridConstraintDate
        {
            get
            {
                // Shown and editable only while the grid shows a non-default constraint type,
                // which already excludes manual and uninitialized rows.
                object ct = GridConstraintType;

                if (ct is ConstraintType && (ConstraintType)ct != ConstraintType.Default)
                {
                    return _constraintDate;
                }

                return null;
            }
            set
            {
                object ct = GridConstraintType;

                if (ct is ConstraintType && (ConstraintType)ct != ConstraintType.Default)
                {
                    ConstraintDate = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the start or finish constraint date (depending on the type of constraint).
        /// </summary>
        [C1Description("Task.ConstraintDate", "Specifies the start (finish) date for a start (finish) date constraint."),
        TypeConverter(typeof(NullableDateTimeConverter)),
        Editor(typeof(NullableDateEditor), typeof(UITypeEditor))]
        public override sealed DateTime? ConstraintDate
        {
            get { return _constraintDate; }
            set
            {
                if (_constraintDate != value)
                {
                    Initialized = true;
                    _constraintDate = value;

                    // On a non-manual task, giving a date while the type is Default also picks a
                    // type matching the direction: start-no-earlier-than from the project start,
                    // finish-no-later-than from the project finish. Setting it through the
                    // property descriptor runs the ConstraintType setter.
                    if (_mode != TaskMode.Manual)
                    {
                        if (!UpdatingSuppressed)
                        {
                            if (value != null && this.ConstraintType == ConstraintType.Default)
                            {
                                TypeDescriptor.GetProperties(this)["ConstraintType"].SetValue(this,
                                    Project.ScheduleFrom == ScheduleFrom.ProjectStartDate ?
                                    ConstraintType.StartNoEarlierThan : ConstraintType.FinishNoLaterThan);
                            }
                        }

                        h("ConstraintDate");
                    }
                }
            }
        }

        /// <summary>
        /// Used by GridStart and GridFinish after they have chosen _constraintType themselves; it
        /// stores the date without the ConstraintDate setter's automatic choice of type.
        /// </summary>
        private void _SetDateConstraint(DateTime val)
        {
            Initialized = true;
            _constraintDate = val;
            h("ConstraintDate");
        }
        internal bool ShouldSerializeConstraintDate()
        {
            if (_mode != TaskMode.Manual && ConstraintDate != null)
            {
                return this.ConstraintType != ConstraintType.Default;
            }

            return false;
        }
        /// <summary>
        /// Resets the value of the ConstraintDate property.
        /// </summary>
        public void ResetConstraintDate()
        {
            ConstraintDate = null;
        }

        /// <summary>
        /// Gets or sets whether bar should be visible. 
        /// </summary>
        /// <remarks>This property refers to the bar on the chart. 
        /// Text of the bar can be removed by setting BarStyle.TextTemplate of the bar to empty string. 
        /// </remarks>
        [C1Description("Task.HideBar", "Indicates if the task bar shouldn't appear on the chart."),
        DefaultValue(false)]
        public override sealed bool HideBar
        {
            get { return _hideBar; }
            set
            {
                // Besides h, a change calls the project's RefreshView through _XmlChanged.
                if (_hideBar != value)
                {
                    _hideBar = value;
                    h("HideBar");
                    _XmlChanged();
                }
            }
        }

        /// <summary>
        /// This property is for internal use only and can change at any time. Please, use Predecessors instead.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        EditorBrowsable(EditorBrowsableState.Never)]
        public override sealed string GridPredecessors
        {
            get
            {
                // Builds the grid text as comma-separated 1-based row numbers in the project's
                // original order, each followed by the localized suffix for finish-to-finish,
                // start-to-finish or start-to-start; finish-to-start gets none. Example: links to
                // original indexes 2 (finish-to-start) and 4 (start-to-start) give "3", a comma,
                // then "5" with the start-to-start suffix.
                StringBuilder sb = new StringBuilder();
                if (this.Predecessors.Count > 0 && Project != null)
                {
                    TaskCollection tasks = Project.Tasks;
                    foreach (Predecessor pred in _predecessors)
                    {
                        Task task = pred.PredecessorTask;
                        // A predecessor whose task is not in the current task list adds neither a
                        // number nor a separator.
                        for (int i = 0; i < tasks.Count; i++)
                        {
                            Task t = tasks[i];

                            if (t == task)
                            {
                                if (sb.Length > 0)
                                {
                                    sb.Append(',');
                                }

                                int id = tasks.IndexInOriginal(t);
                                sb.Append(id + 1);
                                switch (pred.PredecessorType)
                                {
                                    case PredecessorType.FinishToFinish:
                                        sb.Append(Strings.Common.FF);
                                        break;
                                    case PredecessorType.StartToFinish:
                                        sb.Append(Strings.Common.SF);
                                        break;
                                    case PredecessorType.StartToStart:
                                        sb.Append(Strings.Common.SS);
                                        break;
                                    default:
                                        break;
                                }

                                break;
                            }
                        }
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Gets the list of the <see cref="Predecessor"/> items for the <see cref="Task"/>.
        /// </summary>
        [Editor(typeof(PredecessorCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Description("Task.Predecessors", "List of tasks that must be finished/started before this task can start/finish.")]
        public override sealed PredecessorCollection Predecessors
        {
            get { return this._predecessors; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the task is reflected on summary bar.
        /// </summary>
        [C1Description("Task.ReflectOnSummary", "Gets or sets a value indicating whether the task is reflected on summary bar."),
        DefaultValue(false)]
        public override bool ReflectOnSummary
        {
            get
            {
                return this._reflectSummary;
            }
            set
            {
                if (this._reflectSummary != value)
                {
                    this._reflectSummary = value;
                    this.h("ReflectOnSummary");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the task is reflected on group bar.
        /// </summary>
        [C1Description("Task.ReflectOnGroup", "Gets or sets a value indicating whether the task is reflected on group bar."),
        DefaultValue(false)]
        public override bool ReflectOnGroup
        {
            get
            {
                return this._reflectGroup;
            }
            set
            {
                if (this._reflectGroup != value)
                {
                    this._reflectGroup = value;
                    this.h("ReflectOnGroup");
                }
            }
        }
        /// <summary>
        /// Gets the tasks that have this <see cref="Task"/> as a predecessor.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEnumerable<Task> Successors
        {
            get
            {
                // Lazy iterator over every project task but this one; a task linking to this one
                // twice is yielded twice. A project must be attached when enumeration starts.
                int chk = this.ID;
                foreach (Task t in Project.Tasks)
                {
                    if (t.ID == chk || t.Predecessors.Count <= 0)
                    {
                        continue;
                    }
                    foreach (Predecessor pred in t.Predecessors)
                    {
                        if (pred.PredecessorTaskID == chk)
                        {
                            yield return t;
                        }
                    }
                }
            }
        }

        private bool ShouldSerializePredecessors()
        {
            return this.Predecessors.Count > 0;
        }
        /// <summary>
        /// This property is for internal use only and can change at any time. Please, use ResourceRefs instead.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override sealed string ResourceNames
        {
            get
            {
                // Joins names with ", ", skipping references whose resource is missing or has an
                // empty name.
                StringBuilder sb = new StringBuilder();
                if (_resources.Count > 0)
                {
                    foreach (ResourceRef rr in _resources)
                    {
                        Resource r = rr.Resource;

                        if (r != null && r.Name.Length > 0)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(", ");
                            }
                            sb.Append(r.Name);
                        }
                    }
                }

                return sb.ToString();
            }
        }
        /// <summary>
        /// Gets the list of the <see cref="ResourceRef"/> items for the <see cref="Task"/>.
        /// </summary>
        [C1Description("Task.ResourceRefs", "List of resources used by this task."),
        Editor(typeof(ResourceRefCollectionEditor), typeof(System.Drawing.Design.UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public override sealed ResourceRefCollection ResourceRefs
        {
            get { return this._resources; }
        }
        private bool ShouldSerializeResourceRefs()
        {
            return this.ResourceRefs.Count > 0;
        }

        /// <summary>
        /// Gets or sets the error message for this task.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public override sealed string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // Null is stored as an empty string, and a change calls the project's RefreshView.
                if (value == null) value = string.Empty;
                if (value != _errorMessage)
                {
                    _errorMessage = value;
                    _XmlChanged();
                }
            }
        }

        internal void SetErrorMessageRaw(string val)
        {
            _errorMessage = val;
        }

        /// <summary>
        /// Gets the outline level of the task.
        /// </summary>
        /// <remarks>Project summary task has OutlineLevel 0, while all other tasks have OutlineLevel 1 or more.</remarks>
        [C1Description("Task.OutlineLevel", "Specifies the outline level of the task."),
        Browsable(false),
        DefaultValue(1)]
        public override sealed int OutlineLevel
        {
            get
            {
                // Counts parents up the chain: the project summary, having no parent, is 0, its
                // children are 1, their children 2.
                if (OutlineParent != null)
                {
                    return OutlineParent.OutlineLevel + 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the outline parent of the task.
        /// </summary>
        [DefaultValue(-1),
        Browsable(false)]
        public override sealed int OutlineParentID
        {
            get
            {
                // The cached parent object's ID wins; otherwise the stored ID is returned, -1 for
                // none.
                if (_outlineParent == null)
                {
                    return _outlineParentId;
                }
                return _outlineParent.ID;
            }
            set
            {
                if (SetOutlineParentId(value))
                {
                    h("OutlineParent");
                }
            }
        }

        internal bool SetOutlineParentId(int val)
        {
            // A task cannot become its own parent. A change drops the cached parent object so
            // OutlineParent resolves the new ID on its next read.
            if (_outlineParentId != val && ID != val)
            {
                _outlineParent = null;
                _outlineParentId = val;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets or sets the outline parent for the task.
        /// </summary>
        [Browsable(false), DefaultValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override sealed Task OutlineParent
        {
            get
            {
                if (_outlineParent != null)
                {
                    return _outlineParent;
                }
                // Resolves the ID lazily, checking the project summary first and then searching
                // the project's tasks, and caches the result; null without a project or when the
                // ID is -1.
                if (_outlineParentId != -1 && Project != null)
                {
                    if (_outlineParentId == Project.ProjectSummary.ID)
                    {
                        _outlineParent = Project.ProjectSummary;
                    }
                    else
                    {
                        _outlineParent = Project.Tasks.Search(_outlineParentId);
                    }
                    return _outlineParent;
                }
                return null;
            }
            set
            {
                // Assigning the ID first clears the cache, after which the object is stored;
                // assigning this task itself is ignored.
                int val = value == null ? -1 : value.ID;
                if (val != _outlineParentId && val != this.ID)
                {
                    OutlineParentID = val;
                    _outlineParent = value;
                }
            }
        }
        #endregion

        #region ** methods

        /// <summary>
        /// Tries to split the existing task into two parts - provided date is inside the task duration,
        /// and duration of the new subtask greater than 0.
        /// </summary>
        /// <param name="start">The date where the gap begins.</param>
        /// <param name="duration">The duration of the gap.</param>
        /// <returns>Bool value indicating whether task was successfully split.</returns>
        public override bool SplitTask(DateTime start, double duration)
        {
            // try to locate subtask containing specified date, if any
            int index = GetSubtaskToSplit(start = RoundToNearestUnit(start, DurationUnits));
            // -1 covers summary, group, placeholder and uninitialized tasks as well as dates not
            // strictly inside a bar part.
            if (index == -1)
            {
                // given date is not within the task
                return false;
            }

            // create new array with the updated subtask parts
            Parts barParts = _barParts ?? new Parts(null, this);
            // Example: one 5-day part split 2 days in with a 1-day gap gives firstValue 2 and
            // lastValue 3, and the inserts below turn [5] into [2, 1, 3].
            List<double> realBarParts = new List<double>(barParts);
            double partOldValue = realBarParts[index];
            // of existing part, the first one goes from the part start to new part begin...
            double firstValue = GanttHelpers.GetWorkingDuration(this.Calendar, this.Project.View.Schedule, DurationUnits,
                                    barParts.PartDates[index], start);
            // ... the last one is the rest of the old part.
            double lastValue = partOldValue - firstValue;

            // do nothing if start coincides with old part start or end
            if (firstValue == 0 || lastValue == 0)
            {
                return false;
            }

            // Inserting twice at the same index leaves firstValue before duration, giving first,
            // gap and rest in that order.
            realBarParts[index] = lastValue;
            realBarParts.Insert(index, duration);
            realBarParts.Insert(index, firstValue);

            return this.SplitTask(realBarParts.ToArray());
        }

        /// <summary>
        /// Splits the task into subtasks with durations present in the durations array.
        /// </summary>
        /// <param name="durations">Array of subtask durations.</param>
        /// <returns>Bool value indicating whether task was successfully split.</returns>
        /// <remarks>
        /// <para>Subtask(s) is (are) inserted one after another starting from the task Start date
        /// and are separated from each other by gaps.</para>
        /// <para>Argument content:</para><br/>
        /// 
        /// <para>Index:</para><para>0 - duration of the bar part with number 0</para>
        /// <para>1 - duration of the SUSPEND (gap) part with number 1</para> 
        /// <para>2 - duration of the bar part with number 2</para>
        /// <para>3 - duration of the SUSPEND (gap) part with number 3</para>
        /// <br/>
        /// <para>and so on...</para>
        /// </remarks>
        public bool SplitTask(double[] durations)
        {
            // Bars and gaps alternate and must start and end with a bar, so the count is odd: [2,
            // 1, 3] is accepted, while [2, 1] or an empty array returns false and leaves the parts
            // unchanged.
            if (durations.Length % 2 != 1)
            {
                return false;
            }

            // Goes through the Parts setter so the finish and duration are recomputed from the new
            // parts.
            this.Parts = new Parts(durations, this);
            return true;
        }

        /// <summary>
        /// Returns the index of the bar part that strictly contains the date, or -1. As in
        /// UpdateParts, part i spans PartDates[i] to PartDates[i + 1], and stepping by 2 tests only
        /// bars; an unsplit task counts as bar 0 between Start and Finish. A date on a boundary
        /// matches nothing.
        /// </summary>
        internal override int GetSubtaskToSplit(DateTime start)
        {
            if (this is GroupTask2 || this is PlaceholderTask || Summary || !Initialized)
            {
                return -1;
            }

            if (this.Parts == null)
            {
                if (this.Start != null && this.Finish != null && this.Start.Value < start && start < this.Finish.Value)
                {
                    return 0;
                }
            }
            else
            {
                for (int i = 0; i < this.Parts.PartDates.Count; i += 2)
                {
                    if (this.Parts.PartDates[i] < start && start < this.Parts.PartDates[i + 1])
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        internal override void UpdateParts()
        {
            // Two boundary dates mean a single bar, which is stored as no split at all.
            if (this.Parts.PartDates.Count == 2)
            {
                this._barParts = null;
                return;
            }

            List<double> parts = new List<double>();
            // Each pair of neighbouring boundaries becomes one working duration: 4 boundaries give
            // 3 values, bar, gap, bar.
            for (int i = 0; i < this.Parts.PartDates.Count - 1; i++)
            {
                parts.Add(GanttHelpers.GetWorkingDuration(this.Calendar, this.Project.View.Schedule, this.DurationUnits,
                    this.Parts.PartDates[i], this.Parts.PartDates[i + 1]));
            }

            this._barParts = new Parts(parts, this);
        }

        /// <summary>
        /// Makes the bars add up to Duration, counting only bars in the running sum. Example: parts
        /// [3, 1, 4] with duration 5 become [3, 1, 2]; with duration 9 the last bar grows to 6.
        /// </summary>
        internal void FitPartsToDuration()
        {
            if (this.Parts == null || double.IsNaN(this.Duration))
            {
                return;
            }

            // A zero duration holds no bars, so the split is dropped.
            if (this.Duration <= 0)
            {
                this._barParts = null;
                return;
            }

            double curPartSum = 0;
            List<double> parts = new List<double>();
            bool isBarPart = true;
            foreach (double part in this.Parts)
            {
                if (isBarPart)
                {
                    curPartSum += part;
                }

                if (curPartSum < this.Duration)
                {
                    parts.Add(part);
                }
                else
                {
                    parts.Add(part - (curPartSum - this.Duration));
                    this._barParts = new Parts(parts, this);
                    return;
                }

                isBarPart = !isBarPart;
            }

            if (curPartSum < this.Duration)
            {
                // A shortfall goes onto the last entry through the indexer, changing the existing
                // Parts object in place instead of replacing it.
                this.Parts[this.Parts.Count - 1] += this.Duration - curPartSum;
            }
        }

        /// <summary>
        /// Fits the parts between two dates: an inverted range drops the split; otherwise the parts
        /// compute their dates within from and to, and UpdateParts rebuilds the durations from
        /// those dates.
        /// </summary>
        internal void TrimPartsToRange(DateTime from, DateTime to)
        {
            if (this.Parts == null)
            {
                return;
            }

            if (from > to)
            {
                this._barParts = null;
                return;
            }
            this.Parts.CalculateFinish(from, to);
            UpdateParts();
        }

        /// <summary>
        /// An unsplit task uses Duration for this and for WorkDuration, and 0 for
        /// SuspensionDuration; a split task asks its parts for all three.
        /// </summary>
        internal override double CommonDuration
        {
            get
            {
                if (this.Parts != null)
                {
                    return this.Parts.CommonDuration;
                }
                return this.Duration;
            }
        }

        internal override double SuspensionDuration
        {
            get
            {
                if (this.Parts != null)
                {
                    return this.Parts.SuspensionDuration;
                }
                return 0;
            }
        }

        internal override double WorkDuration
        {
            get
            {
                if (this.Parts != null)
                {
                    return this.Parts.WorkDuration;
                }
                return this.Duration;
            }
        }

        /// <summary>
        /// Gets the duration of the task in days.
        /// </summary>
        /// <returns>The duration in days, or NaN if it can't be calculated.</returns>
        public sealed override double GetDurationInDays()
        {
            // A duration already in days, or unset, is returned as is; other units need the
            // project's schedule to convert, so without a project the answer is NaN.
            if (double.IsNaN(Duration) || _dUnits == DurationUnits.Days)
            {
                return Duration;
            }
            else
            {
                if (Project == null)
                {
                    return double.NaN;
                }
                return GanttHelpers.ConvertDuration(Project.View.Schedule, Duration, _dUnits, DurationUnits.Days);
            }
        }

        /// <summary>
        /// Gets the value for the property with specified name.
        /// </summary>
        /// <param name="fieldName">The property name.</param>
        /// <param name="defaultValue">The value that will be returned if the property with specified fieldName is not found.</param>
        /// <returns>The property value.</returns>
        public override sealed object GetFieldValue(string fieldName, object defaultValue)
        {
            return base.GetFieldValue(fieldName, defaultValue);
        }
        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="fieldName">The property name.</param>
        /// <param name="value">The new value.</param>
        /// <returns>True if value has been set.</returns>
        public override sealed bool SetFieldValue(string fieldName, object value)
        {
            return base.SetFieldValue(fieldName, value);
        }

        /// <summary>
        /// Adds a child to the <see cref="Task"/>.
        /// </summary>
        /// <param name="child">The child task.</param>
        public void AddChild(Task child)
        {
            AdoptChild(child);
        }
        /// <summary>
        /// Removes a child from the task.
        /// </summary>
        /// <param name="child">The child task that should be removed. After calling this method the project ProjectSummary will become its outline parent.</param>
        public void RemoveChild(Task child)
        {
            // Uninitialized rows are left alone. Otherwise the child is detached and, with a
            // project attached, adopted by the project summary so it stays in the outline.
            if (child.Initialized)
            {
                RejectChild(child);

                if (Project != null)
                {
                    Project.ProjectSummary.AdoptChild(child);
                }
            }
        }
        #endregion

        #region ** internal methods

        internal bool ScheduleFromLinks()
        {
            // Only manual tasks with links and a known start, finish and duration are moved; every
            // other case returns true with no change.
            if (Mode == TaskMode.Manual && this.Predecessors.Count > 0)
            {
                if (this.Start != null && this.Finish != null && !double.IsNaN(this.Duration))
                {
                    var view = Project.View;
                    var sd = view.Schedule;

                    DateTime? predStart = this.ComputeStartFromLinks(sd, this.Predecessors);
                    DateTime? predFinish = this.ComputeFinishFromLinks(sd, this.Predecessors);

                    // A link start wins when both exist: the finish is derived from it and
                    // CommonDuration, and the start is derived from a link finish only when no
                    // start link applies.
                    if (predStart != null)
                    {
                        predFinish = GanttHelpers.SubtractWorkingDuration(
                            this.Calendar, sd, predStart.Value, this.CommonDuration, this.DurationUnits);
                    }
                    else if (predFinish != null)
                    {
                        predStart = GanttHelpers.AddWorkingDuration(
                            this.Calendar, sd, predFinish.Value, this.CommonDuration, this.DurationUnits);
                    }

                    // A move command is issued only when a date actually differs, and its result
                    // is returned.
                    if (predStart != null && predFinish != null &&
                        (predStart != this.Start || predFinish != this.Finish))
                    {
                        return new MoveTaskCommand2(view, this, predStart.Value, predFinish.Value).Execute(true);
                    }
                }
            }

            return true;
        }

        #endregion

        #region ** properties &  methods (internal)
        /// <summary>
        /// Gets whether the task is summary task.
        /// </summary>
        public sealed override bool Summary
        {
            get
            {
                // Placeholder and group tasks count as summaries whatever _summary holds; the
                // setter changes only the field.
                return _summary || this is PlaceholderTask || this is GroupTask2;
            }
            internal set
            {
                if (_summary != value)
                {
                    _summary = value;
                    h("Summary");
                }
            }
        }

        internal override bool AncestorIsCollapsed
        {
            get
            {
                // True when any parent up the chain is collapsed.
                var parent = OutlineParent;
                return parent != null && (parent.IsCollapsed || parent.AncestorIsCollapsed);
            }
        }

        /// <summary>
        /// Gets whether the task details are collapsed from display.
        /// </summary>
        public sealed override bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                if (_isCollapsed != value)
                {
                    _isCollapsed = value;
                    // Calls the view's ApplyFilterVisibility so rows under this task follow the
                    // new state, except while updating is suppressed or without a project.
                    if (!UpdatingSuppressed && Project != null)
                    {
                        Project.View.ApplyFilterVisibility();
                    }
                }
            }
        }

        internal override int OutlineIndex
        {
            get
            {
                var parent = OutlineParent;
                // Position among the parent's children; 0 for a task without a parent, the same
                // value as a first child.
                return parent != null ? parent.OutlineChildren.IndexOf(this) : 0;
            }
        }

        internal override ChildCollection OutlineChildren
        {
            get
            {
                // Created on first access, with _HandleSubTasksChanged subscribed to the
                // collection's aaa event, which calls h("OutlineChildren").
                if (_outlineChildren == null)
                {
                    _outlineChildren = new ChildCollection();
                    _outlineChildren.aaa += new EventHandler(_HandleSubTasksChanged);
                }
                return _outlineChildren;
            }
        }

        internal override bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }

        void _HandleSubTasksChanged(object sender, EventArgs e)
        {
            h("OutlineChildren");
        }

        internal override void SetProject(Project project)
        {
            base.SetProject(project);
            // Bar styles take the project's view, or null when the task is detached.
            _barStyles.View = project != null ? project.View : null;
        }

        internal override void UpdateInitialized()
        {
            // Initialized becomes true exactly when some scheduling value differs from its
            // default: a task with only a name counts, one with only notes or styles does not.
            Initialized =
                Name.Length > 0 ||
                Mode != TaskMode.Manual ||
                Start != null ||
                Finish != null ||
                !double.IsNaN(Duration) || DurationUnits != DurationUnits.Days ||
                PercentComplete != 0 ||
                CalendarID != -1 ||
                Deadline != null ||
                ConstraintType != ConstraintType.Default ||
                ConstraintDate != null;
        }

        internal override bool Reschedule(bool honorPreds)
        {
            // With the duration unset there is nothing to compute for a summary, an auto task or a
            // task without dates; the task is only marked clean.
            if (Project == null || (double.IsNaN(_duration) && (Summary || Mode == TaskMode.Automatic ||
                (_start == null && _finish == null))))
            {
                _dirty = false;
                return true;
            }

            CustomCalendar cal = this.Calendar;
            Schedule sched = Project.View.Schedule;

            // Forward scheduling honours links into this task, backward scheduling honours links
            // out of it to successors.
            if (Project.ScheduleFrom == ScheduleFrom.ProjectStartDate)
            {
                // If a task this one depends on is still dirty, returns false without changing
                // anything, leaving _dirty set.
                if (honorPreds && !_honorRelationForwards())
                {
                    return false;
                }

                if (Mode == TaskMode.Automatic)
                {
                    _autoRescheduleFrwd(cal, sched, honorPreds);
                }
                else
                {
                    _manualRescheduleFrwd(cal, sched, honorPreds);
                }
            }
            else
            {
                if (honorPreds && !_honorRelationBackwards())
                {
                    return false;
                }

                if (Mode == TaskMode.Automatic)
                {
                    _autoRescheduleBkwrd(cal, sched, honorPreds);
                }
                else
                {
                    _manualRescheduleBkwrd(cal, sched, honorPreds);
                }
            }

            // A finish past the deadline sets ErrorMessage, with the deadline formatted by the
            // schedule's c() and the view culture; an earlier message is not cleared here.
            if (Finish != null)
            {
                if (Deadline != null)
                {
                    if (Finish.Value > Deadline.Value)
                    {
                        var view = Project.View;
                        string valStr = Deadline.Value.ToString(view.Schedule.c(), view.CultureInfo);
                        ErrorMessage = string.Format(Strings.GanttView.TaskGoesPastDeadline, valStr);
                    }
                }
            }

            // Split parts need both dates: without them the split is dropped, with them the parts'
            // dates are updated.
            if (Parts != null)
            {
                if (Start == null || Finish == null)
                {
                    _barParts = null;
                }
                else
                {
                    Parts.UpdateDates();
                }
            }

            _dirty = false;
            return true;
        }

        /// <summary>
        /// Rounds half up by adding half a unit, then truncating. Example: 14:40 in hours becomes
        /// 15:10, then 15:00; 13:00 in days becomes 01:00 next day, then that day's midnight.
        /// Months add 15 days and take the 1st, so April 16 becomes May 1 and April 10 becomes
        /// April 1.
        /// </summary>
        internal override DateTime RoundToNearestUnit(DateTime dt, DurationUnits units)
        {
            switch (units)
            {
                case DurationUnits.Days:
                    return dt.AddDays(.5).Date;
                case DurationUnits.Hours:
                    dt = dt.AddHours(.5);
                    return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
                case DurationUnits.Minutes:
                    dt = dt.AddMinutes(.5);
                    return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
                case DurationUnits.Months:
                    dt = dt.AddDays(15);
                    return new DateTime(dt.Year, dt.Month, 1);
                case DurationUnits.Weeks:
                    // Weeks add three and a half days and take the start of that week, using the
                    // first day of week from the view's culture.
                    return GanttHelpers.GetStartOfWeek(dt.AddDays(3.5), (int)Project.View.CultureInfo.DateTimeFormat.FirstDayOfWeek);
                default:
                    return dt;
            }
        }

        internal override BarType IdentifyBarType()
        {
            // The order of tests sets precedence: inactivity first, then auto tasks with no
            // duration, group rows, summaries, and last the shape given by the raw dates and
            // duration. Equal start and finish make a milestone, and a lone duration of 0 a
            // duration-only milestone.
            if (Inactive)
            {
                if (Summary)
                {
                    return BarType.InactiveSummary;
                }
                else if (_start != null && _finish != null && _start.Value == _finish.Value)
                {
                    return BarType.InactiveMilestone;
                }
                else
                {
                    return BarType.InactiveTask;
                }
            }
            else if (Mode == TaskMode.Automatic && double.IsNaN(Duration))
            {
                return BarType.Undefined;
            }
            else if (this is GroupTask2)
            {
                return BarType.GroupTask;
            }
            else if (Summary)
            {
                // Level 0 is the project summary itself.
                if (this.OutlineLevel > 0)
                {
                    return BarType.SummaryTask;
                }
                else
                {
                    return BarType.ProjectSummary;
                }
            }
            else if (_start != null && _finish != null)
            {
                if (_start.Value == _finish.Value)
                {
                    return BarType.Milestone;
                }
                else
                {
                    if (Mode == TaskMode.Automatic)
                    {
                        return BarType.AutoTask;
                    }
                    else
                    {
                        return BarType.ManualTask;
                    }
                }
            }
            else if (_start != null)
            {
                return BarType.StartOnly;
            }
            else if (_finish != null)
            {
                return BarType.FinishOnly;
            }
            else if (!double.IsNaN(_duration))
            {
                if (_duration == 0)
                {
                    return BarType.DurationOnlyMilestone;
                }
                else
                {
                    return BarType.DurationOnly;
                }
            }
            else
            {
                return BarType.Undefined;
            }
        }

        internal override BarStyle GetStyle(BarType bt)
        {
            // The style for a bar type is looked up in three places: the task's own styles
            // (skipped for group and placeholder rows), then the project's, then a clone of the
            // built-in default.
            BarStyle result = null;

            if (!(this is GroupTask2) && !(this is PlaceholderTask))
            {
                result = BarStyles.Search(bt);
                if (result != null)
                {
                    return result;
                }
            }

            if (this.Project != null)
            {
                result = this.Project.BarStyles.Search(bt);
                if (result != null)
                {
                    return result;
                }
            }

            result = (BarStyle)GanttResources.GetBarStyle(bt).Clone();

            // The cloned default is added to the project's styles, so the next lookup for this bar
            // type finds it there.
            if (Project != null)
            {
                Project.BarStyles.Add(result);
            }
            return result;
        }

        internal override string GetDeadlineToolTip()
        {
            // Hidden bars get no tooltip. Otherwise Deadline and Project must be set, since both
            // are dereferenced directly.
            if (HideBar)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append(Strings.Common.Deadline).Append(' ');
            sb.Append(Deadline.Value.ToString(Project.View.Schedule.c(),
                Project.View.CultureInfo));
            sb.AppendLine();
            sb.Append(Strings.Common.Task).Append(' ');
            if (Name.Length > 0)
            {
                sb.Append(Name);
            }
            else
            {
                sb.Append(Strings.GanttView.UnnamedTaskBrief);
            }

            return sb.ToString();
        }

        internal override string GetToolTip()
        {
            if (HideBar)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            // A zero duration labels the row a milestone and drops the start line; an unset
            // duration is NaN, not 0, so it is labelled a task and only the duration line is
            // skipped.
            if (Duration != 0)
            {
                if (Summary)
                    sb.Append(Strings.Common.SummaryTask).Append(' ');
                else
                    sb.Append(Strings.Common.Task).Append(' ');
            }
            else
            {
                sb.Append(Strings.Common.Milestone).Append(' ');
            }

            if (Name.Length > 0)
            {
                sb.Append(Name);
            }
            else
            {
                sb.Append(Strings.GanttView.UnnamedTaskBrief);
            }

            if (Start != null && Duration != 0)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Start).Append(' ');
                sb.Append(Start.Value.ToString(Project.View.Schedule.c(),
                    Project.View.CultureInfo));
            }

            if (Finish != null)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Finish).Append(' ');
                sb.Append(Finish.Value.ToString(Project.View.Schedule.c(),
                    Project.View.CultureInfo));
            }

            if (!double.IsNaN(Duration) && Duration != 0)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Duration).Append(' ');
                // At most four decimals with no trailing zeros: 2.5 prints as 2.5 and 3 as 3,
                // followed by the unit label.
                sb.Append(Duration.ToString("#0.####", Project.View.CultureInfo));
                sb.Append(GanttHelpers.GetDurationUnitLabel(DurationUnits));
            }

            if (PercentComplete > 0)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Complete).Append(' ');
                sb.Append(GanttHelpers.FormatPercent(PercentComplete, Project.View.CultureInfo));
            }

            if (Notes.Length > 0)
            {
                sb.AppendLine();
                sb.Append(Strings.Common.Notes).Append(' ');
                sb.Append(Notes);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Removes a child task from this task.
        /// </summary>
        /// <param name="task">The child task to remove.</param>
        /// <remarks>This method is for internal use only. Please, use BaseTask.OutlineParent property
        /// to add child tasks to parents.</remarks>
        internal override void RejectChild(BaseTask task)
        {
            // Detaches the child on both sides, turns this task back into a plain task when its
            // last child leaves, and recomputes summary dates up the chain. Null is ignored.
            if (task != null)
            {
                this._Remove(task);
                task.OutlineParent = null;

                if (this.OutlineChildren.Count == 0)
                {
                    this.Summary = false;
                }

                this.UpdateSummaryTask();
            }
        }

        /// <summary>
        /// Adds a child task to this task.
        /// </summary>
        /// <param name="task">The task to add.</param>
        /// <remarks>This method is for internal use only. Please, use BaseTask.OutlineParent property
        /// to add child tasks to parents.</remarks>
        internal override void AdoptChild(BaseTask task)
        {
            // A task has one parent, so any current parent gives it up first.
            Task parent = task.OutlineParent;
            if (parent != null)
            {
                parent.RejectChild(task);
            }

            // Uninitialized rows end up detached but are not attached here.
            if (task.Initialized)
            {
                task.OutlineParent = this;
                if (!this.Summary)
                {
                    this.Summary = true;
                }

                // The child is inserted at the position matching its order in the project's task
                // list, then base.d is called with this task.
                this._InsertOutlineChild(task);
                base.d(this);

                // While updating is suppressed the summary dates are not refreshed here.
                if (!UpdatingSuppressed)
                {
                    this.UpdateSummaryTask();
                }

                // The new parent is expanded, which shows the added child.
                this.IsCollapsed = false;
            }
        }

        /// <summary>
        /// Updates the summary information for the current task.
        /// </summary>
        /// <remarks>This method is for internal use only and can change at any time.</remarks>
        internal override void UpdateSummaryTask()
        {
            // Refreshes the four cached summary dates, then repeats on the cached parent so a
            // change rolls up to the top. It follows _outlineParent rather than the resolving
            // OutlineParent getter, so a parent known only by ID is not reached.
            if (Summary)
            {
                _summaryStart = _GetMinStart();
                _summaryFinish = _GetMaxEnd();
                _summaryGridStart = _GetMinGridStart();
                _summaryGridFinish = _GetMaxGridEnd();
            }
            if (_outlineParent != null)
            {
                _outlineParent.UpdateSummaryTask();
            }
        }

        internal void Outdent() // move task left
        {
            // Only tasks at level 2 or deeper can move left, since level 1 tasks already sit under
            // the project summary. Example: P has children A, B, C; outdenting B first makes C a
            // child of B, then moves B under P's parent, and P recomputes its inactive flag.
            if (this.OutlineLevel > 1)
            {
                Task parent = this.OutlineParent;
                this._MoveChildrenToSiblings();
                this._Outdent2();
                parent._UpdateInactive();
            }
        }

        internal BaseTask IndentUnder(BaseTask newParent) // move task right
        {
            // A first child cannot be indented. Without an explicit parent, the previous sibling
            // becomes the new parent.
            int index = this.OutlineIndex;
            if (index > 0)
            {
                BaseTask parent = (newParent == null ? this._outlineParent.OutlineChildren[index - 1] : newParent);
                TaskCollection list = this.Project.Tasks;
                int gindex = list.IndexInOriginal(this);

                if (gindex > 0)
                {
                    // Walks back through the project list past uninitialized rows to the nearest
                    // initialized row above.
                    Task prev = list.OriginalList[gindex - 1];
                    while (!prev.Initialized && gindex > 1)
                    {
                        gindex--;
                        prev = list[gindex - 1];
                    }

                    // The move happens only if this task is not deeper than that row, so a task
                    // goes at most one level below the row above it. Returns the new parent, or
                    // null when nothing moved.
                    if (parent != null && prev.Initialized && this.OutlineLevel <= prev.OutlineLevel)
                    {
                        this.OutlineParent.RejectChild(this);
                        parent.AdoptChild(this);
                        // Collapsed ancestors are expanded so the moved row stays visible.
                        if (this.AncestorIsCollapsed)
                            this._MakeItVisible();
                        this.OutlineParent._UpdateInactive();
                        return parent;
                    }
                }
            }

            return null;
        }

        internal override void RemoveChildren() // remove all children tasks
        {
            ChildCollection tc = this.OutlineChildren;
            TaskCollection pc = this.Project.Tasks;
            // Children are visited from the end so removals do not shift the indexes still to
            // come; each child's own subtree is cleared first, then the child leaves the outline
            // and the project's task list.
            for (int i = tc.Count - 1; i >= 0; i--)
            {
                BaseTask bTask = tc[i];

                bTask.RemoveChildren();
                this.RejectChild(bTask);

                Task task = bTask as Task;
                // Row-source children are turned into a Task through aq() before being removed
                // from the task list.
                if (task == null && bTask is TaskRowSource)
                    task = (bTask as TaskRowSource).aq();
                pc.Remove(task);
            }
        }

        internal void SortChildren(IComparer<Task> cmp)
        {
            // Sorts depth first: each child orders its own children before this level is sorted
            // with the same comparer and the project list is reordered to match.
            List<Task> list = new List<Task>();
            ChildCollection col = this.OutlineChildren;
            if (col.Count == 0)
            {
                return;
            }

            foreach (Task task in col)
            {
                task.SortChildren(cmp);
                list.Add(task);
            }

            if (list.Count > 0)
            {
                list.Sort(cmp);
                this.Project.Tasks.ReorderOutlineRuns(list);
            }
        }

        internal int GetMaxDescendantIndex()
        {
            // Largest index in the project's task list among this task and all its descendants;
            // for a task without children it is its own index.
            ChildCollection tc = this.OutlineChildren;

            int maxIndex = this.Project.Tasks.IndexOf(this);

            foreach (BaseTask t in tc)
            {
                int index = ((Task)t).GetMaxDescendantIndex();
                maxIndex = Math.Max(maxIndex, index);
            }
            return maxIndex;
        }
        #endregion

        #region ** BaseTask implementation
        /// <summary>
        /// Builds a TaskProperties snapshot; the nullable dates pass through CloneNullable, and
        /// each predecessor and resource reference is cloned into the snapshot's own lists.
        /// </summary>
        internal TaskProperties ToTaskData()
        {
            TaskProperties data = new TaskProperties();

            data.Name = this.Name;
            data.SetNotes(this.Notes);
            data.SetIsActive(HideBar);
            data.SetStartDate(GanttHelpers.CloneNullable(Deadline));
            data.SetPercentComplete(this.CalendarID);
            data.SetMode(this.Mode);
            data.SetDuration(this.Duration);
            data.SetActualStart(GanttHelpers.CloneNullable(Start));
            data.SetActualFinish(GanttHelpers.CloneNullable(Finish));
            data.SetConstraintKind(this.ConstraintType);
            data.SetConstraintDate(GanttHelpers.CloneNullable(ConstraintDate));
            data.SetDurationUnit(this.DurationUnits);
            data.SetIsMilestone(ReflectOnSummary);
            data.SetIsCompleted(ReflectOnGroup);

            List<Predecessor> predecessors = data.GetPredecessors();
            foreach (Predecessor pred in this.Predecessors)
            {
                predecessors.Add(((ICloneable)pred).Clone() as Predecessor);
            }

            List<ResourceRef> resources = data.GetResourceRefs();
            foreach (ResourceRef resRef in this.ResourceRefs)
            {
                resources.Add(((ICloneable)resRef).Clone() as ResourceRef);
            }

            data.SetEffort(this.PercentComplete);
            return data;
        }
        #endregion

        #region ** private methods
        private void _OnInitialized()
        {
            // Places a newly initialized row into the outline first, then calls the view's
            // EnsureVisibleRow.
            _CheckSchedulePersistence();
            if (Project != null && Project.View != null)
            {
                Project.View.EnsureVisibleRow();
            }
        }

        private void _XmlChanged()
        {
            // Calls the project's RefreshView; without a project nothing happens.
            if (Project != null)
            {
                Project.RefreshView();
            }
        }

        private void _manualRescheduleFrwd(CustomCalendar cal, Schedule sched, bool honorPreds)
        {
            // With both dates known the dates win: parts are fitted between them and the duration
            // becomes the working time between them minus the gaps. Example: a span of five
            // working days holding a one-day gap gives a duration of 4.
            if (_start != null && _finish != null)
            {
                TrimPartsToRange(_start.Value, _finish.Value);
                _duration = GanttHelpers.GetWorkingDuration(cal, sched, _dUnits, _start.Value, _finish.Value) - SuspensionDuration;
            }
            else if (_start != null && !double.IsNaN(_duration))
            {
                // With one date and a duration, the missing date is derived from the known one and
                // CommonDuration, which includes any gaps.
                _finish = GanttHelpers.SubtractWorkingDuration(cal, sched, _start.Value, CommonDuration, _dUnits);
            }
            else if (_finish != null && !double.IsNaN(_duration))
            {
                _start = GanttHelpers.AddWorkingDuration(cal, sched, _finish.Value, CommonDuration, _dUnits);
            }

            if (honorPreds)
            {
                Task startRef;
                Task finishRef;
                DateTime? predStart = _GetPredStart(sched, out startRef);
                DateTime? predFinish = _GetPredFinish(sched, out finishRef);
                // Links do not move manual tasks; a start earlier than the start links demand, or
                // a finish earlier than the finish links demand, only sets the link conflict
                // error, and only when the linked task is active.
                if ((_start != null && predStart != null && _start.Value < predStart.Value && startRef != null && !startRef.Inactive) ||
                    (_finish != null && predFinish != null && _finish.Value < predFinish.Value && finishRef != null && !finishRef.Inactive))
                {
                    ErrorMessage = Strings.GanttView.LinkConflictError;
                }
            }
        }

        private void _manualRescheduleBkwrd(CustomCalendar cal, Schedule sched, bool honorPreds)
        {
            // Same as the forward version, except that with one date the known finish is tried
            // first, and the conflict test uses successor limits: a start or finish later than the
            // limit is flagged.
            if (_start != null && _finish != null)
            {
                TrimPartsToRange(_start.Value, _finish.Value);
                _duration = GanttHelpers.GetWorkingDuration(cal, sched, _dUnits, _start.Value, _finish.Value) - SuspensionDuration;
            }
            else if (_finish != null && !double.IsNaN(_duration))
            {
                _start = GanttHelpers.AddWorkingDuration(cal, sched, _finish.Value, CommonDuration, _dUnits);
            }
            else if (_start != null && !double.IsNaN(_duration))
            {
                _finish = GanttHelpers.SubtractWorkingDuration(cal, sched, _start.Value, CommonDuration, _dUnits);
            }

            if (honorPreds)
            {
                Task startRef;
                Task finishRef;
                DateTime? limitStart = _GetLimitStart(sched, out startRef);
                DateTime? limitFinish = _GetLimitFinish(sched, out finishRef);
                if ((_start != null && limitStart != null && _start.Value > limitStart.Value && startRef != null && !startRef.Inactive) ||
                    (_finish != null && limitFinish != null && _finish.Value > limitFinish.Value && finishRef != null && !finishRef.Inactive))
                {
                    ErrorMessage = Strings.GanttView.LinkConflictError;
                }
            }
        }

        private void _autoRescheduleFrwd(CustomCalendar cal, Schedule sched, bool honorPreds)
        {
            // The start is picked by priority: the latest date demanded by start links, then a
            // start-no-earlier-than date, then a start derived from a finish-no-earlier-than date
            // and the duration, and last the project's schedule start.
            DateTime? predStart = honorPreds ? _GetPredStart(sched) : null;

            DateTime start;
            if (predStart != null)
            {
                start = predStart.Value;
            }
            else if (_constraintType == ConstraintType.StartNoEarlierThan && _constraintDate != null)
            {
                start = _constraintDate.Value;
            }
            else if (_constraintType == ConstraintType.FinishNoEarlierThan && _constraintDate != null && !double.IsNaN(_duration))
            {
                start = GanttHelpers.AddWorkingDuration(cal, sched, _constraintDate.Value, _duration, _dUnits);
            }
            else
            {
                start = Project.GetScheduleStart();
            }

            // A violated start constraint overrides the chosen start; if that places it before
            // what the links demand, the constraint-link error is set.
            DateTime? constrained = _CheckStartConstraint(start);
            if (constrained != null)
            {
                if (predStart != null && constrained.Value < predStart.Value)
                {
                    ErrorMessage = Strings.GanttView.ConstraintLinkError;
                }
                start = constrained.Value;
            }

            _start = start;
            // The finish is cleared first, so an auto task without a duration ends with a start
            // only.
            _finish = null;

            if (!double.IsNaN(_duration))
            {
                // The finish follows from the start and CommonDuration, after which finish links
                // and the finish constraint may replace it.
                _finish = GanttHelpers.SubtractWorkingDuration(cal, sched, _start.Value, CommonDuration, _dUnits);
                bool adjusted = false;

                DateTime? predFinish = honorPreds ? _GetPredFinish(sched) : null;
                if (predFinish != null)
                {
                    _finish = predFinish;
                    adjusted = true;
                }

                DateTime? finishConstrained = _CheckFinishConstraint(_finish.Value);
                if (finishConstrained != null)
                {
                    if ((predStart != null || predFinish != null) && finishConstrained.Value < _finish.Value)
                    {
                        ErrorMessage = Strings.GanttView.ConstraintLinkError;
                    }
                    _finish = finishConstrained;
                    adjusted = true;
                }

                // If the finish was replaced, the start is derived back from it and tested once
                // more against the start constraint; a constraint that still applies wins, and the
                // finish is recomputed from it.
                if (adjusted)
                {
                    _start = GanttHelpers.AddWorkingDuration(cal, sched, _finish.Value, _duration, _dUnits);
                    constrained = _CheckStartConstraint(_start.Value);
                    if (constrained != null)
                    {
                        if (constrained.Value < _start.Value)
                        {
                            ErrorMessage = Strings.GanttView.ConstraintLinkError;
                        }
                        _start = constrained;
                        _finish = GanttHelpers.SubtractWorkingDuration(cal, sched, _start.Value, CommonDuration, _dUnits);
                    }
                }
            }
        }

        private void _autoRescheduleBkwrd(CustomCalendar cal, Schedule sched, bool honorPreds)
        {
            // Mirror of the forward version working from the finish: successor limits first, then
            // a finish-no-later-than date, then a finish derived from a start-no-later-than date,
            // and last the project's start limit.
            DateTime? limitFinish = honorPreds ? _GetLimitFinish(sched) : null;

            DateTime finish;
            if (limitFinish != null)
            {
                finish = limitFinish.Value;
            }
            else if (_constraintType == ConstraintType.FinishNoLaterThan && _constraintDate != null)
            {
                finish = _constraintDate.Value;
            }
            else if (_constraintType == ConstraintType.StartNoLaterThan && _constraintDate != null && !double.IsNaN(_duration))
            {
                finish = GanttHelpers.SubtractWorkingDuration(cal, sched, _constraintDate.Value, CommonDuration, _dUnits);
            }
            else
            {
                finish = Project.GetStartLimit();
            }

            // A deadline caps the chosen finish before the finish constraint is applied.
            if (Deadline != null && finish > Deadline.Value)
            {
                finish = Deadline.Value;
            }

            DateTime? constrained = _CheckFinishConstraint(finish);
            if (constrained != null)
            {
                if (limitFinish != null && constrained.Value > limitFinish.Value)
                {
                    ErrorMessage = Strings.GanttView.ConstraintLinkError;
                }
                finish = constrained.Value;
            }

            _finish = finish;
            _start = null;

            // The rest mirrors the forward path: derive the start, apply successor start limits
            // and the start constraint, and if either changed it, derive the finish again and
            // recheck the finish constraint.
            if (!double.IsNaN(_duration))
            {
                _start = GanttHelpers.AddWorkingDuration(cal, sched, _finish.Value, CommonDuration, _dUnits);
                bool adjusted = false;

                DateTime? limitStart = honorPreds ? _GetLimitStart(sched) : null;
                if (limitStart != null)
                {
                    _start = limitStart;
                    adjusted = true;
                }

                DateTime? startConstrained = _CheckStartConstraint(_start.Value);
                if (startConstrained != null)
                {
                    if ((limitStart != null || limitFinish != null) && startConstrained.Value > _start.Value)
                    {
                        ErrorMessage = Strings.GanttView.ConstraintLinkError;
                    }
                    _start = startConstrained;
                    adjusted = true;
                }

                if (adjusted)
                {
                    _finish = GanttHelpers.SubtractWorkingDuration(cal, sched, _start.Value, CommonDuration, _dUnits);
                    constrained = _CheckFinishConstraint(_finish.Value);
                    if (constrained != null)
                    {
                        if (constrained.Value > _finish.Value)
                        {
                            ErrorMessage = Strings.GanttView.ConstraintLinkError;
                        }
                        _finish = constrained;
                        _start = GanttHelpers.AddWorkingDuration(cal, sched, _finish.Value, CommonDuration, _dUnits);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the constraint date when the date breaks a start constraint, else null. Example:
        /// start-no-earlier-than Mar 10 returns Mar 10 for Mar 8 and null for Mar 12; must-start-on
        /// returns its date for any other date. Finish types and a missing constraint date give
        /// null.
        /// </summary>
        private DateTime? _CheckStartConstraint(DateTime date)
        {
            DateTime? ret = null;
            if (_constraintDate != null)
            {
                if ((_constraintType == ConstraintType.StartNoLaterThan && date > _constraintDate.Value) ||
                    (_constraintType == ConstraintType.StartNoEarlierThan && date < _constraintDate.Value) ||
                    (_constraintType == ConstraintType.MustStartOn && date != _constraintDate.Value))
                {
                    ret = _constraintDate;
                }
            }
            return ret;
        }

        /// <summary>
        /// Same test for the three finish constraint types.
        /// </summary>
        private DateTime? _CheckFinishConstraint(DateTime date)
        {
            DateTime? ret = null;
            if (_constraintDate != null)
            {
                if ((_constraintType == ConstraintType.FinishNoLaterThan && date > _constraintDate.Value) ||
                    (_constraintType == ConstraintType.FinishNoEarlierThan && date < _constraintDate.Value) ||
                    (_constraintType == ConstraintType.MustFinishOn && date != _constraintDate.Value))
                {
                    ret = _constraintDate;
                }
            }
            return ret;
        }

        private bool _honorRelationForwards()
        {
            // False when any predecessor task is still dirty; Reschedule then leaves this task
            // unscheduled.
            foreach (Predecessor pred in Predecessors)
            {
                Task task = pred.PredecessorTask;
                if (task != null && task.Dirty)
                {
                    return false;
                }
            }
            return true;
        }

        private bool _honorRelationBackwards()
        {
            // Backward counterpart: false when any dirty task other than this one lists this task
            // as a predecessor.
            int id = ID;
            foreach (Task t in Project.Tasks)
            {
                if (t.Dirty && t.ID != id && t.Predecessors.Count > 0)
                {
                    foreach (Predecessor pred in t.Predecessors)
                    {
                        if (pred.PredecessorTaskID == id)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private void _Outdent2()
        {
            // Outdent calls this only at level 2 or deeper, so the grandparent exists.
            Task par = this.OutlineParent;
            Task grpar = par.OutlineParent;

            par.RejectChild(this);
            grpar.AdoptChild(this);
        }

        private void _MoveChildrenToSiblings()
        {
            // Later siblings become children of this task, keeping their order, before this task
            // moves up a level.
            var newSiblings = this._GetElementsBelow();

            Task par = this.OutlineParent;
            for (int i = 0; i < newSiblings.Count; i++)
            {
                var task = newSiblings[i];
                par.RejectChild(task);
                this.AdoptChild(task);
            }
        }

        private List<BaseTask> _GetElementsBelow()
        {
            // The siblings after this one under the same parent, in order; empty for a task
            // without a parent and for a last child.
            List<BaseTask> newSiblings = new List<BaseTask>();
            var par = this.OutlineParent;
            if (par != null)
            {
                var parChildren = par.OutlineChildren;
                for (int i = this.OutlineIndex + 1; i < parChildren.Count; i++)
                {
                    newSiblings.Add(parChildren[i]);
                }
            }

            return newSiblings;
        }

        private void _CheckSchedulePersistence()
        {
            // Group rows, rows already in the outline, detached rows and the project summary are
            // left alone, as is any row while the task list is resetting.
            if (this is GroupTask2 || this.OutlineParent != null || Project == null || this == Project.ProjectSummary)
            {
                return;
            }

            var tasks = Project.Tasks;
            if (tasks.Resetting)
            {
                return;
            }
            // Otherwise the task list picks a parent from the row's position, that parent adopts
            // the row, and collapsed ancestors are expanded.
            tasks.GetInsertionParent(tasks.IndexInOriginal(this)).AdoptChild(this);
            this._MakeItVisible();
        }

        private DateTime? _GetMinStart()
        {
            // Earliest child start, falling back to ba() when a child's Start is null. Inactive
            // children are skipped unless this task is inactive too, so an active summary spans
            // only active children.
            DateTime? ret = null;
            foreach (BaseTask task in this.OutlineChildren)
            {
                if ((task.Inactive && !this.Inactive))
                {
                    continue;
                }

                DateTime? st = task.Start ?? task.ba();
                if (st != null)
                {
                    if (ret == null || ret.Value > st.Value)
                    {
                        // Rebuilding from ticks gives the stored date DateTimeKind.Unspecified.
                        ret = new DateTime(st.Value.Ticks);
                    }
                }
            }
            return ret;
        }

        private DateTime? _GetMaxEnd()
        {
            // Latest child finish under the same skipping rule, falling back to bf().
            DateTime? ret = null;
            foreach (BaseTask task in this.OutlineChildren)
            {
                if ((task.Inactive && !this.Inactive))
                {
                    continue;
                }

                DateTime? end = task.Finish ?? task.bf();
                if (end != null)
                {
                    if (ret == null || ret.Value < end.Value)
                    {
                        ret = new DateTime(end.Value.Ticks);
                    }
                }
            }
            return ret;
        }

        private DateTime? _GetMinGridStart()
        {
            // Grid versions of the same scans, using GridStart with a8() as fallback here and
            // GridFinish with bj() below.
            DateTime? ret = null;
            foreach (BaseTask task in this.OutlineChildren)
            {
                if ((task.Inactive && !this.Inactive))
                {
                    continue;
                }

                DateTime? st = task.GridStart ?? task.a8();
                if (st != null)
                {
                    if (ret == null || ret.Value > st.Value)
                    {
                        ret = new DateTime(st.Value.Ticks);
                    }
                }
            }
            return ret;
        }

        private DateTime? _GetMaxGridEnd()
        {
            DateTime? ret = null;
            foreach (BaseTask task in this.OutlineChildren)
            {
                if ((task.Inactive && !this.Inactive))
                {
                    continue;
                }

                DateTime? end = task.GridFinish ?? task.bj();
                if (end != null)
                {
                    if (ret == null || ret.Value < end.Value)
                    {
                        ret = new DateTime(end.Value.Ticks);
                    }
                }
            }
            return ret;
        }

        private double _GetSummaryTime()
        {
            // Working time between the grid dates in this task's units, NaN when either date is
            // missing or no project is attached; GetSummaryDuration does the same from Start and
            // Finish.
            if (GridStart != null && GridFinish != null && Project != null)
            {
                return GanttHelpers.GetWorkingDuration(this.Calendar, Project.View.Schedule, DurationUnits, GridStart.Value, GridFinish.Value);
            }

            return double.NaN;
        }

        private double GetSummaryDuration()
        {
            if (Start != null && Finish != null && Project != null)
            {
                return GanttHelpers.GetWorkingDuration(this.Calendar, Project.View.Schedule, DurationUnits, Start.Value, Finish.Value);
            }

            return double.NaN;
        }

        private void _InsertOutlineChild(BaseTask child)
        {
            // A child already in the list is not added twice.
            if (OutlineChildren.Contains(child))
            {
                return;
            }

            Task task = child as Task;
            // Resolves the Task used for ordering: row sources through aq(), placeholders through
            // UpdateInactiveFromChildren.
            if (task == null && child is TaskRowSource)
            {
                task = (child as TaskRowSource).aq();
            }
            else if (task is PlaceholderTask)
            {
                task = (child as PlaceholderTask).UpdateInactiveFromChildren();
            }
            // Plain tasks are ordered by their index in the original list, other children by their
            // index in the current list.
            int index = _GetInsertPosition(task, child is Task);
            OutlineChildren.Insert(index, child);
        }

        private void _Remove(BaseTask task)
        {
            OutlineChildren.Remove(task);
        }

        private int _GetInsertPosition(Task child, bool isTask)
        {
            // Scans children from the end and inserts just after the last one that comes before
            // the child in the project. Example: children at indexes 2, 5 and 9 with a new child
            // at 7 give position 2, between 5 and 9; a child before all of them goes to 0.
            int projectIndex = isTask ? Project.Tasks.IndexInOriginal(child) : Project.Tasks.IndexOf(child);

            for (int i = OutlineChildren.Count - 1; i >= 0; i--)
            {
                BaseTask t = OutlineChildren[i];
                Task task = t as Task;
                if (task == null && t is TaskRowSource)
                {
                    task = (t as TaskRowSource).aq();
                }
                if (projectIndex > (isTask ? Project.Tasks.IndexInOriginal(task) : Project.Tasks.IndexOf(task)))
                {
                    return i + 1;
                }
            }

            return 0;
        }

        private void _MakeItVisible()
        {
            // Expands ancestors from the nearest upward until none is collapsed or the top is
            // reached.
            Task parent = OutlineParent;
            while (AncestorIsCollapsed)
            {
                parent.IsCollapsed = false;
                parent = parent.OutlineParent;
                if (parent == null)
                    break;
            }
        }

        /// <summary>
        /// Finds a cut-off date by bisection so the children's work done before it, in days, is the
        /// requested fraction of their total within 0.0001. Each child then gets the share of its
        /// own duration that lies before that date.
        /// </summary>
        private void _SetOutlineChildrenPercentComplete(double percent)
        {
            int count = OutlineChildren.Count;
            double dayDelta = 0.0001;
            DateTime?[] startD = new DateTime?[count];
            DateTime?[] finishD = new DateTime?[count];
            double[] durations = new double[count];
            double durSum = 0;

            for (int i = 0; i < OutlineChildren.Count; i++)
            {
                BaseTask child = OutlineChildren[i];
                // Dates and day durations are read once, outside the search loop.
                startD[i] = child.ba();
                finishD[i] = child.bf();
                durations[i] = child.GetDurationInDays();
                durSum += durations[i];
            }

            double leftBound = 0, rightBound = this.GetDurationInDays(),
                   currDay;

            // Bisects the offset from Start in days between 0 and this task's length until the
            // interval is under 1e-06 days; if no offset meets the tolerance by then, the children
            // are left unchanged.
            while (leftBound < rightBound - 1e-06)
            {
                currDay = (leftBound + rightBound) / 2;

                // The guess becomes a date counted from Start, which must be set for this call.
                DateTime currentDate = GanttHelpers.SubtractWorkingDuration(Calendar, Project.View.Schedule, Start.Value, currDay, DurationUnits.Days);
                double completed = 0;

                double[] currCompleted = new double[count];

                for (int i = 0; i < OutlineChildren.Count; i++)
                {
                    BaseTask task = OutlineChildren[i];
                    double durInDays = durations[i];

                    // A child finished by the guessed date counts in full; a started one counts
                    // its working time so far, unless that already reaches its whole duration.
                    if (finishD[i] != null && currentDate >= finishD[i])
                    {
                        completed += durInDays;
                        currCompleted[i] = durInDays;
                        continue;
                    }

                    if (startD[i] != null && currentDate > startD[i])
                    {
                        double completedInDays = GanttHelpers.GetWorkingDuration(task.Calendar, task.Project.View.Schedule,
                                                DurationUnits.Days, startD[i].Value, currentDate);

                        if (completedInDays < durInDays)
                        {
                            completed += completedInDays;
                            currCompleted[i] = completedInDays;
                        }
                    }
                }

                // Example: a 10-day parent with A on days 0 to 4 and B on days 4 to 10, target
                // 0.5: the guess at day 5 completes 4 + 1 of 10 days, so A gets 1.0 and B 1/6.
                double ratio = completed / durSum;
                if (Math.Abs(ratio - percent) < dayDelta)
                {
                    for (int i = 0; i < OutlineChildren.Count; i++)
                    {
                        BaseTask task = OutlineChildren[i];
                        if (currCompleted[i] == 0)
                        {
                            task.PercentComplete = 0;
                        }
                        else
                        {
                            task.PercentComplete = currCompleted[i] / durations[i];
                        }
                    }

                    return;
                }

                // Too much work done means the guess is too late, so the upper bound moves down;
                // otherwise the lower bound moves up.
                if (ratio > percent)
                {
                    rightBound = currDay;
                }
                else
                {
                    leftBound = currDay;
                }
            }
        }

        /// <summary>
        /// Writes the flag on this task and every descendant without calling h for them.
        /// </summary>
        private void _SetInactive(bool value)
        {
            XmlSerializationHelper = value;

            foreach (Task task in OutlineChildren)
            {
                task._SetInactive(value);
            }
        }
        private void _UpdateInactive()
        {
            // A parent is inactive exactly when it has children and all of them are inactive, so a
            // childless task becomes active. A change climbs to the next parent and calls h.
            bool allInactive = OutlineChildren.Count > 0;
            foreach (Task task in OutlineChildren)
            {
                allInactive &= task.Inactive;
            }
            if (Inactive != allInactive)
            {
                XmlSerializationHelper = allInactive;
                if (OutlineParent != null)
                {
                    OutlineParent._UpdateInactive();
                }
                h("Inactive");
            }
        }

        private DateTime? _GetPredStart(Schedule sd)
        {
            Task dummy;
            return ComputeStartFromLinks(sd, Predecessors, out dummy);
        }

        private DateTime? _GetPredStart(Schedule sd, out Task refTask)
        {
            return ComputeStartFromLinks(sd, Predecessors, out refTask);
        }

        internal DateTime? ComputeStartFromLinks(Schedule sd, IEnumerable preds)
        {
            Task dummy;
            return ComputeStartFromLinks(sd, preds, out dummy);
        }

        /// <summary>
        /// Latest date demanded by finish-to-start and start-to-start links, each offset from the
        /// predecessor's finish or start by its lag in working days; null when no link yields a
        /// date.
        /// </summary>
        internal DateTime? ComputeStartFromLinks(Schedule sd, IEnumerable preds, out Task refTask)
        {
            DateTime? ret = null;
            refTask = null;
            foreach (Predecessor pred in preds)
            {
                DateTime? curr = null;
                if (pred.PredecessorType == PredecessorType.FinishToStart)
                {
                    Task pt = pred.FindPredecessorTask(this);
                    if (pt != null && pt.Finish != null)
                    {
                        curr = GanttHelpers.OffsetByWorkingDays(pt, sd, pt.Finish.Value, pred.Lag);
                        // refTask follows each link that yields a date in loop order, not only the
                        // link that gives the result.
                        refTask = pt;
                    }
                }
                else if (pred.PredecessorType == PredecessorType.StartToStart)
                {
                    Task pt = pred.FindPredecessorTask(this);
                    if (pt != null && pt.Start != null)
                    {
                        curr = GanttHelpers.OffsetByWorkingDays(pt, sd, pt.Start.Value, pred.Lag);
                        refTask = pt;
                    }
                }

                if (curr != null && (ret == null || curr.Value > ret.Value))
                {
                    ret = curr;
                }
            }

            return ret;
        }

        DateTime? _GetLimitStart(Schedule sd)
        {
            Task dummy;
            return _GetLimitStart(sd, out dummy);
        }

        /// <summary>
        /// Scans tasks listing this one as a predecessor and returns the earliest limit they set: a
        /// start-to-start link uses the successor's start, a start-to-finish link its finish, each
        /// moved back by the lag. Only the first link from each successor to this task is
        /// considered.
        /// </summary>
        DateTime? _GetLimitStart(Schedule sd, out Task refTask)
        {
            DateTime? ret = null;
            refTask = null;

            int id = this.ID;

            foreach (Task t in Project.Tasks)
            {
                if (t.ID == id || t.Predecessors.Count <= 0)
                    continue;

                foreach (Predecessor p in t.Predecessors)
                {
                    if (p.PredecessorTaskID != id) continue;

                    DateTime? refDate = null;
                    if (p.PredecessorType == PredecessorType.StartToStart && t.Start.HasValue)
                    {
                        refDate = GanttHelpers.OffsetByWorkingDays(this, sd, t.Start.Value,
                            -p.Lag);
                        refTask = t;
                    }
                    else if (p.PredecessorType == PredecessorType.StartToFinish && t.Finish.HasValue)
                    {
                        refDate = GanttHelpers.OffsetByWorkingDays(this, sd, t.Finish.Value,
                            -p.Lag);
                        refTask = t;
                    }

                    // A date not earlier than the current minimum is dropped, although refTask was
                    // already set above.
                    if (refDate == null || (ret != null && refDate.Value >= ret.Value))
                        break;

                    ret = refDate;
                    break;
                }
            }
            return ret;
        }

        private DateTime? _GetPredFinish(Schedule sd)
        {
            Task dummy;
            return ComputeFinishFromLinks(sd, Predecessors, out dummy);
        }

        private DateTime? _GetPredFinish(Schedule sd, out Task refTask)
        {
            return ComputeFinishFromLinks(sd, Predecessors, out refTask);
        }

        internal DateTime? ComputeFinishFromLinks(Schedule sd, IEnumerable preds)
        {
            Task dummy;
            return ComputeFinishFromLinks(sd, preds, out dummy);
        }

        /// <summary>
        /// Finish counterpart of ComputeStartFromLinks, using finish-to-finish links from the
        /// predecessor's finish and start-to-finish links from its start.
        /// </summary>
        internal DateTime? ComputeFinishFromLinks(Schedule sd, IEnumerable preds, out Task refTask)
        {
            DateTime? ret = null;
            refTask = null;

            foreach (Predecessor pred in preds)
            {
                DateTime? curr = null;
                if (pred.PredecessorType == PredecessorType.FinishToFinish)
                {
                    Task pt = pred.FindPredecessorTask(this);
                    if (pt != null && pt.Finish != null)
                    {
                        curr = GanttHelpers.OffsetByWorkingDays(pt, sd, pt.Finish.Value, pred.Lag);
                        refTask = pt;
                    }
                }
                else if (pred.PredecessorType == PredecessorType.StartToFinish)
                {
                    Task pt = pred.FindPredecessorTask(this);
                    if (pt != null && pt.Start != null)
                    {
                        curr = GanttHelpers.OffsetByWorkingDays(pt, sd, pt.Start.Value, pred.Lag);
                        refTask = pt;
                    }
                }

                if (curr != null && (ret == null || curr.Value > ret.Value))
                {
                    ret = curr;
                }
            }

            return ret;
        }

        DateTime? _GetLimitFinish(Schedule sd)
        {
            Task dummy;
            return _GetLimitFinish(sd, out dummy);
        }

        /// <summary>
        /// Finish counterpart of _GetLimitStart: finish-to-start links limit by the successor's
        /// start, finish-to-finish links by its finish.
        /// </summary>
        DateTime? _GetLimitFinish(Schedule sd, out Task refTask)
        {
            DateTime? ret = null;
            refTask = null;

            int id = this.ID;

            foreach (Task t in Project.Tasks)
            {
                if (t.ID == id || t.Predecessors.Count <= 0)
                    continue;

                foreach (Predecessor p in t.Predecessors)
                {
                    if (p.PredecessorTaskID != id) continue;

                    DateTime? refDate = null;
                    if (p.PredecessorType == PredecessorType.FinishToStart && t.Start.HasValue)
                    {
                        refDate = GanttHelpers.OffsetByWorkingDays(this, sd, t.Start.Value,
                            -p.Lag);
                        refTask = t;
                    }
                    else if (p.PredecessorType == PredecessorType.FinishToFinish && t.Finish.HasValue)
                    {
                        refDate = GanttHelpers.OffsetByWorkingDays(this, sd, t.Finish.Value,
                            -p.Lag);
                        refTask = t;
                    }

                    if (refDate == null || (ret != null && refDate.Value >= ret.Value))
                        break;

                    ret = refDate;
                    break;
                }
            }
            return ret;
        }
        #endregion

        #region ** ICustomTypeDescriptor

        /// <summary>
        /// Attributes are those of BaseTask; the other descriptor members defer to the static
        /// descriptors of Task.
        /// </summary>
        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(typeof(BaseTask));
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(typeof(Task));
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(typeof(Task));
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(typeof(Task));
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(typeof(Task));
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(typeof(Task));
        }
        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(typeof(Task), editorBaseType);
        }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(System.Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(typeof(Task), attributes);
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(typeof(Task));
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(System.Attribute[] attributes)
        {
            // Starts from the static property list of Task, ignoring the attribute filter passed
            // in.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(typeof(Task), null);
            List<PropertyDescriptor> l = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor p in pdc)
            {
                // Outside design mode every property is kept. In design mode the names in _hidden
                // are removed and the project summary also loses Predecessors; && binds tighter
                // than ||, which groups those two tests.
                if (this.Project == null ||
                    this.Project.View == null ||
                    this.Project.View.IsDesignMode == false ||
                    !Array.Exists(_hidden, delegate(string item) { return item.Equals(p.Name); })
                    && (this.Project.ProjectSummary != this || p.Name != "Predecessors")
                    )
                    l.Add(p);
            }

            // At run time, descriptors of custom field columns are appended so their values are
            // reachable as task properties.
            if (this.Project != null &&
                this.Project.View != null &&
                this.Project.View.IsDesignMode == false)
            {
                foreach (BaseColumn column in this.Project.View.Columns)
                {
                    if (column is CustomFieldColumn)
                    {
                        if ((column as CustomFieldColumn).PropertyDescriptor != null)
                        {
                            l.Add((column as CustomFieldColumn).PropertyDescriptor);
                        }
                    }
                }
            }

            return new PropertyDescriptorCollection(l.ToArray());
        }

        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            return ((ICustomTypeDescriptor)this).GetProperties(null);
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
        #endregion

        #region ** ITypeDescriptorContext

        /// <summary>
        /// Minimal context with this task as the instance, no container and no services; change
        /// notifications are accepted and do nothing.
        /// </summary>
        IContainer ITypeDescriptorContext.Container
        {
            get { return null; }
        }

        object ITypeDescriptorContext.Instance
        {
            get { return this; }
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return true;
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return TypeDescriptor.GetDefaultProperty(typeof(Task)); }
        }
        #endregion

        #region ** IServiceProvider
        object IServiceProvider.GetService(Type serviceType)
        {
            return null;
        }
        #endregion

        #region ** event handlers
        /// <summary>
        /// Any add, remove or change in the bar styles calls h with "BarStyles"; field styles do
        /// the same below.
        /// </summary>
        private void _BarStylesListChanged(object sender, ListChangedEventArgs e)
        {
            h("BarStyles");
        }

        void _FieldStylesListChanged(object sender, ListChangedEventArgs e)
        {
            h("FieldStyles");
        }
        #endregion
    }
}
