using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using C1.Win.RenvaLin;
using Xunit;

namespace NetFx.Tests
{
    /// <summary>
    /// The Gantt view's calendar-exception recurrence (C1.Win.RenvaLin.RecurrencePattern in C1.Win.RenvaLin.4): the
    /// rule by which a custom calendar's exception covers a day (CalendarException asks it for each date), and its
    /// XML form in the view's saved layout.
    /// </summary>
    public class RenvaLinRecurrencePatternTests
    {
        static bool Matches(RecurrencePattern p, int month, int monthLength, int day, System.DayOfWeek weekDay)
        {
            return (bool)typeof(RecurrencePattern).GetMethod("MatchesDate", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(p, new object[] { month, monthLength, day, (int)weekDay });
        }

        [Fact]
        public void LastFridayOfAMonthIsCoveredAndNoOtherDay()
        {
            var p = new RecurrencePattern { WeekDays = WeekDays.Friday, WeekOfMonth = WeekOfMonth.Last };
            // November 2026: 30 days, Fridays on the 6th, 13th, 20th and 27th
            Assert.True(Matches(p, 11, 30, 27, System.DayOfWeek.Friday));
            Assert.False(Matches(p, 11, 30, 20, System.DayOfWeek.Friday));
            Assert.False(Matches(p, 11, 30, 26, System.DayOfWeek.Thursday));
        }

        [Fact]
        public void NegativeDayCountsFromTheMonthsEndAndMonthRestrictsTheYear()
        {
            var p = new RecurrencePattern { DayOfMonth = -1, MonthOfYear = 12 };
            Assert.True(Matches(p, 12, 31, 31, System.DayOfWeek.Thursday));
            Assert.False(Matches(p, 12, 31, 30, System.DayOfWeek.Wednesday));
            Assert.False(Matches(p, 11, 30, 30, System.DayOfWeek.Monday));
        }

        [Fact]
        public void PatternKeepsItsRulesThroughItsXml()
        {
            var p = new RecurrencePattern { Interval = 2, WeekDays = WeekDays.Monday | WeekDays.Wednesday, WeekOfMonth = WeekOfMonth.Second };
            var sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb))
                typeof(RecurrencePattern).GetMethod("WriteXml", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p, new object[] { w, "pattern" });
            var doc = new XmlDocument();
            doc.LoadXml(sb.ToString());

            var read = new RecurrencePattern();
            typeof(RecurrencePattern).GetMethod("ReadXml", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(read, new object[] { doc.DocumentElement });
            Assert.Equal(2, read.Interval);
            Assert.Equal(WeekDays.Monday | WeekDays.Wednesday, read.WeekDays);
            Assert.True(Matches(read, 3, 31, 9, System.DayOfWeek.Monday));
            Assert.False(Matches(read, 3, 31, 2, System.DayOfWeek.Monday));
        }
    }

    /// <summary>
    /// The Gantt view (RenvaLin) refuses to start without a licence: its own check lets an unlicensed run go on
    /// after its nag (answered here by a timer), and the grid it builds (C1.Win.BrateTra) refuses; its scheduling over a working calendar (the schedule's default week, 8:00-12:00 and 13:00-17:00 on
    /// weekdays, and its calendar exceptions) is reached as the task model reaches it, through GanttHelpers.
    /// </summary>
    public class RenvaLinTests
    {
        static readonly Assembly Gantt = typeof(RenvaLin).Assembly;

        static object Helper(string name, params object[] args)
        {
            return Gantt.GetType("C1.Win.RenvaLin.GanttHelpers").GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
        }

        // the finish of a task that starts at a date and lasts a working duration (forward scheduling)
        static DateTime Finish(Schedule schedule, DateTime start, double duration, DurationUnits units)
        {
            return (DateTime)Helper("SubtractWorkingDuration", null, schedule, start, duration, units);
        }

        static double WorkingDays(Schedule schedule, DateTime start, DateTime finish)
        {
            return (double)Helper("GetWorkingDuration", null, schedule, DurationUnits.Days, start, finish);
        }

        [Fact]
        public void GanttViewRefusesToStartWithoutALicence()
        {
            Exception error = null;
            var t = new Thread(() =>
            {
                // the nag (the about box) is shown modally before the refusal: a timer closes it
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms) { f.Close(); break; } };
                timer.Start();
                try { new RenvaLin(); }
                catch (Exception ex) { error = ex; }
                timer.Stop();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(60000));
            Assert.IsType<LicenseException>(error);
        }

        [Fact]
        public void TaskDurationsRunOverWorkingHoursAndSkipTheWeekend()
        {
            var schedule = new Schedule(null);
            // Thursday 10 December 2026, 8:00: two working days end on Friday at 17:00
            DateTime start = new DateTime(2026, 12, 10, 8, 0, 0);
            Assert.Equal(new DateTime(2026, 12, 11, 17, 0, 0), Finish(schedule, start, 2, DurationUnits.Days));
            // three days run over the weekend to Monday evening
            Assert.Equal(new DateTime(2026, 12, 14, 17, 0, 0), Finish(schedule, start, 3, DurationUnits.Days));
            // six hours from 8:00 skip the lunch break: 15:00
            Assert.Equal(new DateTime(2026, 12, 10, 15, 0, 0), Finish(schedule, start, 6, DurationUnits.Hours));
            // and the working time between two dates is measured the same way
            Assert.Equal(3d, WorkingDays(schedule, start, new DateTime(2026, 12, 14, 17, 0, 0)), 3);
        }

        [Fact]
        public void ANonworkingExceptionMovesTheFinish()
        {
            var schedule = new Schedule(null);
            // Friday 11 December 2026 made a holiday: two days from Thursday end on Monday
            schedule.CalendarExceptions.Add(new CalendarException { Name = "Holiday", StartDate = new DateTime(2026, 12, 11), FinishDate = new DateTime(2026, 12, 11), Workday = false });
            DateTime start = new DateTime(2026, 12, 10, 8, 0, 0);
            Assert.Equal(new DateTime(2026, 12, 14, 17, 0, 0), Finish(schedule, start, 2, DurationUnits.Days));
        }
    }
}

namespace NetFx.Tests
{
    using System;
    using System.Collections.Generic;
    using C1.Win.RenvaLin;
    using Xunit;

    /// <summary>
    /// The filters the view's filter menu applies (the task filter applier asks each one for each task): the
    /// predefined ones and an advanced filter, which a task passes when it meets all its conditions.
    /// </summary>
    public class RenvaLinFilterTests
    {
        static Task NewTask(string name, double percentComplete, DateTime? deadline = null)
        {
            var t = new Task { Name = name, Mode = TaskMode.Manual, Start = new DateTime(2026, 12, 1), Finish = new DateTime(2026, 12, 4) };
            t.PercentComplete = percentComplete;
            t.Deadline = deadline;
            return t;
        }

        [Fact]
        public void MenuFiltersSplitTasksByProgressAndLateness()
        {
            Task done = NewTask("Done", 1), half = NewTask("Half", 0.5), late = NewTask("Late", 0.2, new DateTime(2026, 12, 3));
            Assert.True(new CompletedTasksFilter().ApplyFilter(done));
            Assert.False(new CompletedTasksFilter().ApplyFilter(half));
            Assert.True(new IncompleteTasksFilter().ApplyFilter(half));
            // finishing after its deadline makes a task late; a finished task is never late
            Assert.True(new LateTasksFilter().ApplyFilter(late));
            Assert.False(new LateTasksFilter().ApplyFilter(NewTask("DoneLate", 1, new DateTime(2026, 12, 3))));
        }

        [Fact]
        public void AdvancedFilterNeedsEveryConditionAndReadsValuesAsThePropertysType()
        {
            var filter = new AdvancedFilter("Big and unfinished", new List<ConditionTaskFilter>
            {
                new ConditionTaskFilter("Name", FilterOperator.Contains, "build"),
                new ConditionTaskFilter("PercentComplete", FilterOperator.LessThan, "0.5"),
            });
            Assert.True(filter.ApplyFilter(NewTask("Build the frame", 0.25)));
            Assert.False(filter.ApplyFilter(NewTask("Build the roof", 0.75)));
            Assert.False(filter.ApplyFilter(NewTask("Paint", 0)));
            // a condition on a property the task does not have lets no task pass
            Assert.False(new ConditionTaskFilter("NoSuchField", FilterOperator.Equals, "x").ApplyFilter(NewTask("A", 0)));
        }

        [Fact]
        public void GroupingOnANumericCustomFieldSortsAHeaderRowBesideATaskByText()
        {
            // a group's header row compares by its text, a task by the field's number
            var group = new CustomFieldGroup("Cost", true);
            var header = new GroupTask2 { Name = "Cost: 5" };
            Task task = NewTask("Paint", 0);
            task.SetFieldValue("Cost", 3m);
            Assert.True(group.GetCompareValue(header, task) > 0);
            Assert.True(group.GetCompareValue(task, header) < 0);
        }
    }
}

namespace NetFx.Tests
{
    using System;
    using System.Reflection;
    using C1.Win.RenvaLin;
    using Xunit;

    /// <summary>
    /// 093's alias task (C1.Win.RenvaLin.AliasTask, internal in C1.Win.RenvaLin.4): a row that shows another task's
    /// details without its schedule.
    /// </summary>
    public class RenvaLinAliasTaskTests
    {
        [Fact]
        public void AliasKeepsTheSourcesDetailsButNoneOfItsSchedule()
        {
            var source = new Task { Name = "Build", Mode = TaskMode.Manual, Start = new DateTime(2026, 12, 1), Finish = new DateTime(2026, 12, 4) };
            source.PercentComplete = 0.5;
            source.Deadline = new DateTime(2026, 12, 10);
            source.Predecessors.Add(new Predecessor(7, PredecessorType.FinishToStart, 0));

            Type aliasType = typeof(Task).Assembly.GetType("C1.Win.RenvaLin.AliasTask", true);
            var alias = (Task)Activator.CreateInstance(aliasType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { source }, null);

            Assert.Same(source, aliasType.GetProperty("SourceTask").GetValue(alias));
            Assert.Equal("Build", alias.Name);
            Assert.Equal(0.5, alias.PercentComplete);
            Assert.Null(alias.Start);
            Assert.Null(alias.Finish);
            Assert.Null(alias.Deadline);
            Assert.Empty(alias.Predecessors);
            // the source keeps its own schedule and links
            Assert.Equal(new DateTime(2026, 12, 1), source.Start);
            Assert.Single(source.Predecessors);
        }
    }
}

namespace NetFx.Tests
{
    using System;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using C1.Win.RenvaLin;
    using C1.Win.RenvaLin.Printing;
    using Xunit;

    /// <summary>
    /// The Gantt view's print style form (C1.Win.RenvaLin.Printing.PrintStyleOptionsForm, internal) over the view's
    /// PrintInfo: it loads the settings, and OK writes the header, footer, legend, repeated columns and fitting back.
    /// The view's constructor stops at its grid's licence check, so its PrintInfo is made over an unstarted view
    /// (the form reads only the view's dialog font).
    /// </summary>
    public class RenvaLinPrintStyleTests
    {
        static PrintInfo NewPrintInfo()
        {
            var view = (RenvaLin)FormatterServices.GetUninitializedObject(typeof(RenvaLin));
            return (PrintInfo)typeof(PrintInfo).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(RenvaLin) }, null)
                .Invoke(new object[] { view });
        }

        static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        static Form Open(PrintInfo info)
        {
            Type formType = typeof(PrintInfo).Assembly.GetType("C1.Win.RenvaLin.Printing.PrintStyleOptionsForm", true);
            return (Form)Activator.CreateInstance(formType, info);
        }

        static void ClickOk(Form form)
        {
            form.GetType().GetMethod("btnOk_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void StyleFormWritesItsSettingsBackOnOk()
        {
            PrintInfo info = NewPrintInfo();
            info.NumberOfRepeatColumns = 2;
            using (Form form = Open(info))
            {
                Assert.Equal("[Page number]", Field<TextBox>(form, "txtFooterCenter").Text);
                Assert.True(Field<CheckBox>(form, "chbPrintRepeatColumns").Checked);
                Field<TextBox>(form, "txtHeaderLeft").Text = "Plan";
                Field<RadioButton>(form, "rbPrintOnlyFirstColumns").Checked = true;
                Field<NumericUpDown>(form, "nudNumberOfFirstColumns").Value = 3;
                // fit to page, both ways (the list's third entry)
                Field<RadioButton>(form, "rbFitToPage").Checked = true;
                Field<ComboBox>(form, "cbFit").SelectedIndex = 2;
                ClickOk(form);
            }
            Assert.Equal("Plan", info.HeaderLeft);
            Assert.False(info.PrintAllGridColumns);
            Assert.Equal(3, info.NumberOfFirstColumns);
            Assert.Equal(2, info.NumberOfRepeatColumns);
            Assert.True(info.FitHorizontally && info.FitVertically);
        }

        [Fact]
        public void UncheckedRepeatColumnsAndAdjustToClearTheirSettings()
        {
            PrintInfo info = NewPrintInfo();
            info.NumberOfRepeatColumns = 2;
            info.FitHorizontally = true;
            using (Form form = Open(info))
            {
                Assert.Equal(0, Field<ComboBox>(form, "cbFit").SelectedIndex);
                Field<CheckBox>(form, "chbPrintRepeatColumns").Checked = false;
                Field<RadioButton>(form, "rbAdjustTo").Checked = true;
                Field<NumericUpDown>(form, "nudScaling").Value = 1.5m;
                ClickOk(form);
            }
            Assert.Equal(0, info.NumberOfRepeatColumns);
            Assert.False(info.FitHorizontally || info.FitVertically);
            Assert.Equal(1.5, info.Scale);
        }

        [Fact]
        public void ScaleOutsideItsRangeIsRefused()
        {
            PrintInfo info = NewPrintInfo();
            Assert.Throws<ArgumentOutOfRangeException>(() => info.Scale = 0.05);
            Assert.Throws<ArgumentOutOfRangeException>(() => info.Scale = 6);
            Assert.Equal(1.0, info.Scale);
        }
    }
}

namespace NetFx.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Data;
    using System.Drawing.Design;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using C1.GanttView;
    using C1.Win.RenvaLin;
    using Xunit;

    /// <summary>
    /// The Gantt view's designer (GanttViewDesigner, which the view names) on a DesignSurface, and its storage editor's
    /// mapping page. The view's constructor shows its nag and then stops at its grid's licence check: the view here is
    /// made without its own constructor (only UserControl's runs), and given the project its storages read.
    /// </summary>
    public class GanttViewDesignerTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static RenvaLin UnstartedView()
        {
            var view = (RenvaLin)FormatterServices.GetUninitializedObject(typeof(RenvaLin));
            typeof(UserControl).GetConstructor(Type.EmptyTypes).Invoke(view, null);
            typeof(RenvaLin).GetField("project", Any).SetValue(view, new Project(view));
            return view;
        }

        // the property grid's services: the designer's change service and a dialog service that fills the mapping page
        class EditorServices : IServiceProvider, IWindowsFormsEditorService
        {
            public IComponentChangeService Changes;
            public Action<Form> Fill;
            public object GetService(Type t)
            {
                if (t == typeof(IWindowsFormsEditorService)) return this;
                return t == typeof(IComponentChangeService) ? Changes : null;
            }
            public void DropDownControl(Control control) { }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { Fill(dialog); return dialog.DialogResult; }
        }

        [Fact]
        public void DesignerDocksTheViewThroughTheChangeServiceAndTheStorageEditorMapsResourcesToATable()
        {
            RenvaLin view = UnstartedView();
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(view, "ganttView1");
                var designer = (ComponentDesigner)host.GetDesigner(view);
                Assert.Equal("C1.Win.RenvaLin.Design.GanttViewDesigner", designer.GetType().FullName);
                var lists = designer.ActionLists.Cast<DesignerActionList>().ToArray();
                Assert.Equal("C1.Win.Localization.Design.LocalizeActionList", lists[1].GetType().FullName);
                var methods = lists[0].GetSortedActionItems().OfType<DesignerActionMethodItem>().Select(i => i.MemberName).ToArray();
                Assert.Equal(new[] { "EditBarStyles", "EditCalendars", "EditColumns", "EditResources", "EditTasks", "LoadXml", "SaveXml", "DockInParent", "ShowAboutBox" }, methods);

                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                var changed = new List<string>();
                changes.ComponentChanged += (s, e) => changed.Add(e.Member == null ? null : e.Member.Name);
                lists[0].GetType().GetMethod("DockInParent").Invoke(lists[0], null);
                Assert.Equal(DockStyle.Fill, view.Dock);
                Assert.Contains("Dock", changed);
                // docked, the panel offers to undock instead
                Assert.Contains("UndockInParent", lists[0].GetSortedActionItems().OfType<DesignerActionMethodItem>().Select(i => i.MemberName));

                // the resource storage's mapping editor over a table of resources
                var table = new DataTable("Resources");
                table.Columns.Add("ResId", typeof(int));
                table.Columns.Add("ResName", typeof(string));
                table.Columns.Add("Rate", typeof(decimal));
                table.Columns.Add("Kind", typeof(int));
                var storage = ((RenvaLinStorage)Activator.CreateInstance(typeof(RenvaLinStorage), Any, null, new object[] { view }, null)).ResourceStorage;
                var editor = (UITypeEditor)Activator.CreateInstance(typeof(RenvaLin).Assembly.GetType("C1.Win.RenvaLin.Design.StorageEditor", true), true);
                bool? completeBefore = null;
                string[] idChoices = null;
                var services = new EditorServices { Changes = changes };
                services.Fill = form =>
                {
                    Assert.Contains("Resource", form.Text);
                    Control page = form.Controls.Cast<Control>().Single(c => c.GetType().Name == "GanttViewBaseMappingControl");
                    // the table is picked in the data-source picker (its drop-down tree does not open on Mono)
                    object picker = page.GetType().GetField("_cmbDS", Any).GetValue(page);
                    picker.GetType().GetProperty("Value").SetValue(picker, table);
                    var combos = (ComboBox[])page.GetType().GetProperty("Combos", Any).GetValue(page);
                    Func<C1.MisaVia.MappingInfo, ComboBox> combo = info => combos.Single(c => c.Tag == info);
                    completeBefore = (bool)page.GetType().GetMethod("HasRequiredMappingsSelected").Invoke(page, null);
                    // an int field is offered the int columns only
                    idChoices = combo(storage.Mappings.ResourceID).Items.Cast<object>().Select(o => o.ToString()).ToArray();
                    combo(storage.Mappings.ResourceID).SelectedItem = "ResId";
                    combo(storage.Mappings.Name).SelectedItem = "ResName";
                    combo(storage.Mappings.Cost).SelectedItem = "Rate";
                    form.GetType().GetMethod("_btnOk_Click", Any).Invoke(form, new object[] { null, EventArgs.Empty });
                };
                changed.Clear();
                var context = new TypeDescriptionContext(storage);
                Assert.Same(storage, editor.EditValue(context, services, storage));
                Assert.False(completeBefore);
                Assert.Equal(new[] { "(none)", "ResId", "Kind" }, idChoices);
                // the storage takes the table (its reload then stops at the unstarted view's chart, so the page's change
                // notice for DataSource is not sent here); each mapping chosen is written through the change service, and
                // the storage's own change, announced before the dialog, is reported done on OK
                Assert.Same(table, storage.DataSource);
                Assert.Equal("ResId", storage.Mappings.ResourceID.MappingName);
                Assert.Equal("ResName", storage.Mappings.Name.MappingName);
                Assert.Equal("Rate", storage.Mappings.Cost.MappingName);
                Assert.True(string.IsNullOrEmpty(storage.Mappings.Notes.MappingName));
                Assert.Equal(new[] { "MappingName", "MappingName", "MappingName", null }, changed);
            }
        }

        [Fact]
        public void SmartTagsCollectionEditorsOpenWithTheDesignerAsTheirContext()
        {
            RenvaLin view = UnstartedView();
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(view, "ganttView1");
                var designer = (ComponentDesigner)host.GetDesigner(view);
                DesignerActionList panel = designer.ActionLists[0];
                foreach (string item in new[] { "EditResources", "EditTasks", "EditColumns", "EditBarStyles" })
                {
                    // the collection dialog is modal: a timer reads it and presses its Cancel button
                    Form dialog = null;
                    object context = null;
                    var timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        timer.Stop();
                        dialog = Application.OpenForms.Cast<Form>().Last();
                        try { context = dialog.GetType().GetProperty("Context", Any).GetValue(dialog); }
                        finally { dialog.CancelButton.PerformClick(); }
                    };
                    timer.Start();
                    // the panel's item calls its method by name (Mono's DesignerActionMethodItem.Invoke is not implemented)
                    panel.GetType().GetMethod(item).Invoke(panel, null);
                    timer.Stop();
                    Assert.Same(designer, context);
                    // the caption names the edited property, which the editor reads from its context
                    Assert.Equal("RenvaLin." + item.Substring(4) + " Collection Editor", dialog.Text);
                    Assert.False(dialog.Visible);
                }
            }
        }

        class TypeDescriptionContext : ITypeDescriptorContext
        {
            public TypeDescriptionContext(object instance) { Instance = instance; }
            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public IContainer Container { get { return null; } }
            public object GetService(Type t) { return null; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
        }
    }
}
