extern alias P116_C1WinMisaViaDesign;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.MisaVia.Design.Editors;
using C1.Win.MisaVia.Design.Forms;
using Xunit;

namespace NetFx.Tests
{
    public class C1WinMisaViaDesignTests
    {
        // the collection editor's dialog lists what GetItems hands it
        static object[] Items(DictionaryEditor editor, object value)
        {
            return (object[])typeof(DictionaryEditor).GetMethod("GetItems", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(editor, new[] { value });
        }

        [Fact]
        public void DictionaryEditorListsTheDictionarysValuesInOrderAndNothingForOtherValues()
        {
            var map = new SortedDictionary<int, string> { { 3, "c" }, { 1, "a" }, { 2, "b" } };
            var editor = new DictionaryEditor(map.GetType());
            Assert.Equal(new object[] { "a", "b", "c" }, Items(editor, map));
            Assert.Empty(Items(editor, null));
            Assert.Empty(Items(editor, new ArrayList { "x" }));
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args);
        }

        [Fact]
        public void HolidayListEditorAddsAPickedDayOnceAndRemovesTheSelectedDayFromTheSettingsList()
        {
            // the schedule settings form hands its holidays (or weekend exceptions) to this editor
            var holidays = new List<DateTime> { new DateTime(2026, 12, 25), new DateTime(2026, 1, 1) };
            using (var form = new DayCollectionForm(holidays))
            {
                Call(form, "DayCollectionForm_Load", form, EventArgs.Empty);
                ListBox list = Field<ListBox>(form, "_lst");
                DateTimePicker picker = Field<DateTimePicker>(form, "_dtp");
                Assert.Equal(new[] { new DateTime(2026, 1, 1), new DateTime(2026, 12, 25) }, list.Items.Cast<DateTime>());

                // a day picked in the calendar is added once, without its time of day
                picker.Value = new DateTime(2026, 5, 1, 15, 30, 0);
                Call(form, "_dtp_CloseUp", picker, EventArgs.Empty);
                picker.Value = new DateTime(2026, 5, 1, 9, 0, 0);
                Call(form, "_dtp_CloseUp", picker, EventArgs.Empty);
                picker.Value = new DateTime(2026, 12, 25);
                Call(form, "_dtp_CloseUp", picker, EventArgs.Empty);
                Assert.Equal(new[] { new DateTime(2026, 12, 25), new DateTime(2026, 1, 1), new DateTime(2026, 5, 1) }, holidays);
                Assert.Equal(3, list.Items.Count);

                // the selected day leaves both the list shown and the settings' list
                list.SelectedItems.Add(new DateTime(2026, 1, 1));
                Call(form, "_btnRemove_Click", form, EventArgs.Empty);
                Assert.Equal(new[] { new DateTime(2026, 12, 25), new DateTime(2026, 5, 1) }, holidays);
                Assert.Equal(new[] { new DateTime(2026, 5, 1), new DateTime(2026, 12, 25) }, list.Items.Cast<DateTime>());
            }
        }

        // the drop-down service of the property grid: the user checks "drag" and unchecks "delete" in the list shown
        class DropDownService : IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            public object[] Shown;
            public object GetService(Type t) { return t == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null; }
            public void DropDownControl(Control control)
            {
                var list = (CheckedListBox)control;
                Shown = list.Items.Cast<object>().ToArray();
                list.SetItemChecked(Array.IndexOf(Shown, C1.Win.MisaVia.EditOptions.AllowDrag), true);
                list.SetItemChecked(Array.IndexOf(Shown, C1.Win.MisaVia.EditOptions.AllowAppointmentDelete), false);
            }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        [Fact]
        public void SchedulersEditOptionsAreEditedAsFlagsInTheDesignAssemblysDropDown()
        {
            // the control names its editor by string; the property grid finds it in this assembly
            var property = System.ComponentModel.TypeDescriptor.GetProperties(typeof(C1.Win.MisaVia.MisaVia))["EditOptions"];
            var editor = (System.Drawing.Design.UITypeEditor)property.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
            Assert.Equal("C1.Design.FlagsUITypeEditor", editor.GetType().FullName);

            var service = new DropDownService();
            var value = C1.Win.MisaVia.EditOptions.AllowAppointmentEdit | C1.Win.MisaVia.EditOptions.AllowAppointmentDelete;
            var edited = editor.EditValue(null, service, value);
            Assert.Equal(C1.Win.MisaVia.EditOptions.AllowAppointmentEdit | C1.Win.MisaVia.EditOptions.AllowDrag, edited);
            // one box a single flag: neither None nor a combined value is listed
            Assert.DoesNotContain(C1.Win.MisaVia.EditOptions.None, service.Shown.Cast<C1.Win.MisaVia.EditOptions>());
            // without the grid's service the value stays as it was
            Assert.Equal(value, editor.EditValue(null, null, value));
        }
    }
}

namespace NetFx.Tests
{
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Linq;
    using System.Windows.Forms;
    using C1.Win.BrateTra;
    using C1.Win.MisaVia.Design;
    using Xunit;
    using VisualStyle = C1.Win.BrateTra.VisualStyle;

    /// <summary>
    /// The table views' smart-tag panel (TableDesignerActionList): it lists the view's schedule and visual style, and
    /// its column dragging and filtering only where the view leaves those properties browsable; what the panel sets
    /// goes to the view through its property descriptors. The table view (C1.Win.Schedule.Extended) is in no part, so
    /// a control with the properties the panel names plays it.
    /// </summary>
    public class MisaViaTableDesignerActionListTests
    {
        class TableHost : Control
        {
            public C1.Win.MisaVia.MisaVia Schedule { get; set; }
            public VisualStyle VisualStyle { get; set; }
            public AllowDraggingEnum AllowDragging { get; set; }
            [Browsable(false)]
            public bool AllowFiltering { get; set; }
        }

        [Fact]
        public void PanelListsOnlyBrowsablePropertiesAndWritesThroughToTheView()
        {
            var view = new TableHost { VisualStyle = VisualStyle.System, AllowDragging = AllowDraggingEnum.Columns };
            var panel = new TableDesignerActionList(view);

            var names = panel.GetSortedActionItems().OfType<DesignerActionPropertyItem>().Select(i => i.MemberName).ToArray();
            Assert.Equal(new[] { "Schedule", "VisualStyle", "AllowDragging" }, names);

            Assert.Equal(VisualStyle.System, panel.VisualStyle);
            panel.AllowDragging = AllowDraggingEnum.None;
            panel.VisualStyle = VisualStyle.Office2010Blue;
            Assert.Equal(AllowDraggingEnum.None, view.AllowDragging);
            Assert.Equal(VisualStyle.Office2010Blue, view.VisualStyle);
        }
    }
}

namespace NetFx.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using C1.Win.MisaVia;
    using C1.Win.MisaVia.UI;
    using Xunit;

    /// <summary>
    /// The scheduler's designers on a DesignSurface. The calendar's constructor stops at its licence check; the test
    /// starts behind it: the rest of the constructor (its Initialize) is run on the refused object.
    /// </summary>
    public class MisaViaDesignerTests
    {
        // the property grid's drop-down: it records the themes listed and picks one
        class ThemeDropDown : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public string Pick;
            public string[] Listed;
            public IContainer Container { get { return null; } }
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public void DropDownControl(Control control)
            {
                var list = (ListBox)control;
                Listed = list.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                list.SelectedItem = Pick;
            }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        static C1Calendar CalendarBehindItsLicenceCheck()
        {
            var calendar = (C1Calendar)FormatterServices.GetUninitializedObject(typeof(C1Calendar));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1Calendar).GetConstructor(Type.EmptyTypes).Invoke(calendar, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(C1Calendar).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(calendar, null);
            return calendar;
        }

        [Fact]
        public void CalendarsDesignerSetsItsPanelsPropertiesThroughTheChangeServiceAndAppliesAPickedTheme()
        {
            C1Calendar calendar = CalendarBehindItsLicenceCheck();
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(calendar, "c1Calendar1");
                var designer = (ComponentDesigner)host.GetDesigner(calendar);
                Assert.Equal("C1.Win.MisaVia.Design.C1CalendarDesigner", designer.GetType().FullName);

                var lists = designer.ActionLists.Cast<DesignerActionList>().ToArray();
                Assert.Equal(new[] { "C1CalendarActionList", "LocalizeActionList" }, lists.Select(l => l.GetType().Name));
                DesignerActionList panel = lists[0];
                var items = panel.GetSortedActionItems().Cast<DesignerActionItem>().OfType<DesignerActionPropertyItem>().Select(i => i.MemberName).ToArray();
                Assert.Contains("ShowWeekNumbers", items);
                Assert.Contains("Theme", items);

                var changed = new List<string>();
                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                changes.ComponentChanged += (s, e) => changed.Add(e.Member == null ? null : e.Member.Name);
                bool weeks = calendar.ShowWeekNumbers;
                TypeDescriptor.GetProperties(panel)["ShowWeekNumbers"].SetValue(panel, !weeks);
                Assert.Equal(!weeks, calendar.ShowWeekNumbers);
                // (the sited property's descriptor and the panel both tell the change service)
                Assert.NotEmpty(changed);
                Assert.All(changed, m => Assert.Equal("ShowWeekNumbers", m));

                // the theme editor the calendar names lists the built-in themes and "Customize", and gives the one picked
                PropertyDescriptor theme = TypeDescriptor.GetProperties(calendar)["Theme"];
                var editor = (UITypeEditor)theme.GetEditor(typeof(UITypeEditor));
                Assert.Equal("C1.Win.MisaVia.Design.BaseThemeEditor", editor.GetType().FullName);
                var dropDown = new ThemeDropDown { Instance = calendar, PropertyDescriptor = theme, Pick = "Office 2010 Blue" };
                Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(dropDown));
                var picked = (CalendarTheme)editor.EditValue(dropDown, dropDown, calendar.Theme);
                Assert.Contains("System", dropDown.Listed);
                Assert.Contains("Office 2007 Black", dropDown.Listed);
                Assert.Equal("(Customize...)", dropDown.Listed.Last());
                Assert.Equal("Office 2010 Blue", picked.Name);
                Assert.NotSame(calendar.Theme, picked);

                // the property grid writes the editor's value: the change service hears of it and the calendar takes it
                // (the panel's own Theme item ends in DesignerActionUIService.Refresh, which Mono does not implement)
                changed.Clear();
                theme.SetValue(calendar, picked);
                Assert.Same(picked, calendar.Theme);
                Assert.Equal(VisualStyle.Office2010Blue, calendar.VisualStyle);
                Assert.Contains("Theme", changed);

                // the theme converter reads the current theme back from the calendar
                var themeConverter = (TypeConverter)Activator.CreateInstance(designer.GetType().Assembly.GetType("C1.Win.MisaVia.Design.BaseThemeConverter"), true);
                Assert.Same(picked, themeConverter.ConvertFrom(dropDown, null, "Office 2010 Blue"));
            }
        }

        [Fact]
        public void CalendarsPanelReportsAThemeFormatChangeOnTheCalendar()
        {
            C1Calendar calendar = CalendarBehindItsLicenceCheck();
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(calendar, "c1Calendar1");
                calendar.VisualStyle = VisualStyle.System;
                DesignerActionList panel = ((ComponentDesigner)host.GetDesigner(calendar)).ActionLists[0];
                Assert.Contains("DayHeader", panel.GetSortedActionItems().OfType<DesignerActionPropertyItem>().Select(i => i.MemberName));

                var changing = new List<object>();
                var changed = new List<object>();
                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                changes.ComponentChanging += (s, e) => changing.Add(e.Component);
                changes.ComponentChanged += (s, e) => changed.Add(e.Component);
                TypeDescriptor.GetProperties(panel)["DayHeader"].SetValue(panel, "dddd");
                Assert.Equal("dddd", TypeDescriptor.GetProperties(panel)["DayHeader"].GetValue(panel));
                // the change announced on the calendar is completed on the calendar
                Assert.Equal(new object[] { calendar }, changing);
                Assert.Contains(calendar, changed);
            }
        }

        // the calendar dropped on a form being designed: the designer its [Designer] attribute names
        static ComponentDesigner CalendarsDesigner(DesignSurface surface, C1Calendar calendar)
        {
            surface.BeginLoad(typeof(Form));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            host.Container.Add(calendar, "c1Calendar1");
            ((Form)host.RootComponent).Controls.Add(calendar);
            return (ComponentDesigner)host.GetDesigner(calendar);
        }

        // the translation editor that the designer's Localize opens for its component's assembly: Visual Studio's
        // automation object is not here, so it is made as DoOpenDesigner makes it once it has found the project
        static Form TranslationEditor(ComponentDesigner designer)
        {
            const BindingFlags any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            Assembly framework = typeof(C1.Win.Localization.Design.LocalizeActionList).Assembly;
            Type editorType = framework.GetType("C1.Win.Localization.Design.StringsDesigner", true);
            Assembly assembly = designer.Component.GetType().Assembly;
            object strings = editorType.GetMethod("FindStringsType", any).Invoke(null, new object[] { assembly, designer.Component.GetType().Namespace });
            object resources = Activator.CreateInstance(framework.GetType("AssemblyResources", true), any, null,
                new[] { Activator.CreateInstance(framework.GetType("C1.Win.Localization.Design.Reference", true)), assembly, strings }, null);
            return (Form)Activator.CreateInstance(editorType, any, null, new object[] { resources, null }, null);
        }

        [Fact]
        public void CalendarsFloatieOpensItsThreeFormsAndItsAssemblyOpensInTheTranslationEditor()
        {
            C1Calendar calendar = CalendarBehindItsLicenceCheck();
            using (var surface = new DesignSurface())
            {
                ComponentDesigner designer = CalendarsDesigner(surface, calendar);
                // a click on the calendar (through the window target the designer routes its messages by) selects it
                foreach (int message in new[] { 0x201 /* WM_LBUTTONDOWN */, 0x202 /* WM_LBUTTONUP */ })
                {
                    Message m = Message.Create(calendar.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), (IntPtr)((5 << 16) | 5));
                    calendar.WindowTarget.OnMessage(ref m);
                }
                Assert.Same(calendar, ((ISelectionService)surface.GetService(typeof(ISelectionService))).PrimarySelection);

                var floatie = (P116_C1WinMisaViaDesign::C1.Util.Design.Floaties.MainFloatie)designer.GetType().GetField("_mainFloatie", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(designer);
                floatie.IsOpen = true; // (the mouse over it opens it)
                var shown = new List<string>();
                foreach (ToolStripItem button in floatie.Items.Cast<ToolStripItem>().Take(3))
                {
                    button.PerformClick();
                    Form form = floatie.OwnedForms.Single(f => !f.IsDisposed);
                    Assert.True(form.Visible);
                    shown.Add(form.GetType().Name);
                    form.Close();
                    Assert.True(form.IsDisposed);
                }
                Assert.Equal(new[] { "CalendarThemeForm", "CalendarSettingsForm", "ScheduleSettingsForm" }, shown);

                // the last button, Localize: the editor lists the strings and the localizable forms of the assembly
                using (Form editor = TranslationEditor(designer))
                {
                    var tree = (TreeView)editor.GetType().GetField("_tree", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                    TreeNode forms = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Forms");
                    Assert.Contains("ResourceListForm", forms.Nodes.Cast<TreeNode>().Select(n => n.Text));
                }
            }
        }

        // a mouse click on a tool strip's item, through the strip's window target
        static void Click(ToolStrip strip, string text)
        {
            ToolStripItem item = strip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
            var at = (IntPtr)(((item.Bounds.Y + item.Bounds.Height / 2) << 16) | (item.Bounds.X + item.Bounds.Width / 2));
            foreach (int message in new[] { 0x200 /* WM_MOUSEMOVE */, 0x201 /* WM_LBUTTONDOWN */, 0x202 /* WM_LBUTTONUP */ })
            {
                Message m = Message.Create(strip.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), at);
                strip.WindowTarget.OnMessage(ref m);
                Application.DoEvents();
            }
        }

        [Fact]
        public void CalendarsTranslationEditorAddsACultureByItsPlusButtonAndRemovesItByItsMinusButton()
        {
            C1Calendar calendar = CalendarBehindItsLicenceCheck();
            using (var surface = new DesignSurface())
            using (Form editor = TranslationEditor(CalendarsDesigner(surface, calendar)))
            {
                editor.Show();
                Application.DoEvents();
                Func<string, object> field = name => editor.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(editor);
                var grid = (DataGridView)field("_grid");
                ToolStrip tools = editor.Controls.OfType<ToolStrip>().Single();
                ((ComboBox)field("_cultures")).SelectedItem = "de-DE";
                Click(tools, "+");
                Assert.Equal(3, grid.Columns.Count);

                // the culture of the current column is removed once the question is answered Yes
                grid.CurrentCell = grid.Rows[0].Cells[2];
                string question = null;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    Form box = Application.OpenForms.Cast<Form>().Last();
                    question = box.Text;
                    try { box.Controls.OfType<Button>().Single(b => b.Text == "Yes").PerformClick(); }
                    finally { if (box.Visible) box.DialogResult = DialogResult.No; }
                };
                timer.Start();
                Click(tools, "-");
                timer.Stop();
                Assert.Equal(C1.Win.Localization.Design.DesignLocalizationStrings.Question, question);
                Assert.Equal(2, grid.Columns.Count);
            }
        }

        // the property grid's dialog service: it fills the mapping page the storage editor shows and presses OK
        class MappingDialog : IServiceProvider, IWindowsFormsEditorService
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
        public void StorageEditorsDialogWritesThePagesSourceAndMappingsToTheLabelStorageOnOk()
        {
            // the storage as the schedule holds it (internal constructor), sited on a schedule made without its own
            // constructor (the licence check's), which the editor reads as the page's schedule
            var schedule = (MisaVia)FormatterServices.GetUninitializedObject(typeof(MisaVia));
            typeof(UserControl).GetConstructor(Type.EmptyTypes).Invoke(schedule, null);
            var data = (C1.MisaVia.MisaViaStorage)Activator.CreateInstance(typeof(C1.MisaVia.MisaViaStorage), true);
            data.Site = schedule;
            C1.MisaVia.LabelStorage labels = data.LabelStorage;

            var table = new System.Data.DataTable("Labels");
            table.Columns.Add("Pos", typeof(int));
            table.Columns.Add("Caption", typeof(string));
            table.Columns.Add("Words", typeof(string));
            var changed = new List<string>();
            var changes = new ComponentChangeRecorder(changed);
            var dialog = new MappingDialog { Changes = changes };
            dialog.Fill = form =>
            {
                Assert.Equal("StorageEditorForm", form.GetType().Name);
                Control page = form.Controls.Cast<Control>().Single(c => c.GetType().Name == "LabelMappingControl");
                // the table is picked in the data-source picker (its drop-down tree does not open on Mono)
                object picker = page.GetType().GetField("_cmbDS", BindingFlags.Instance | BindingFlags.Public).GetValue(page);
                picker.GetType().GetProperty("Value").SetValue(picker, table);
                Func<string, ComboBox> combo = name => (ComboBox)page.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
                combo("_cmbIndexMapping").SelectedItem = "Pos";
                combo("_cmb1").SelectedItem = "Caption";
                combo("_cmb3").SelectedItem = "Words";
                form.GetType().GetMethod("_btnOk_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            };
            PropertyDescriptor property = TypeDescriptor.GetProperties(data)["LabelStorage"];
            var editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
            Assert.Equal("C1.Win.MisaVia.Design.StorageEditor", editor.GetType().FullName);
            Assert.Same(labels, editor.EditValue(new ThemeDropDown { Instance = data, PropertyDescriptor = property }, dialog, labels));
            Assert.Same(table, labels.DataSource);
            Assert.Equal("Pos", labels.Mappings.IndexMapping.MappingName);
            Assert.Equal("Caption", labels.Mappings.CaptionMapping.MappingName);
            Assert.Equal("Words", labels.Mappings.TextMapping.MappingName);
            Assert.Contains("DataSource", changed);
            Assert.Equal(3, changed.Count(m => m == "MappingName"));
        }

        class ComponentChangeRecorder : IComponentChangeService
        {
            readonly List<string> _changed;
            public ComponentChangeRecorder(List<string> changed) { _changed = changed; }
            public void OnComponentChanged(object component, MemberDescriptor member, object oldValue, object newValue) { _changed.Add(member == null ? null : member.Name); }
            public void OnComponentChanging(object component, MemberDescriptor member) { }
            public event ComponentEventHandler ComponentAdded { add { } remove { } }
            public event ComponentEventHandler ComponentAdding { add { } remove { } }
            public event ComponentChangedEventHandler ComponentChanged { add { } remove { } }
            public event ComponentChangingEventHandler ComponentChanging { add { } remove { } }
            public event ComponentEventHandler ComponentRemoved { add { } remove { } }
            public event ComponentEventHandler ComponentRemoving { add { } remove { } }
            public event ComponentRenameEventHandler ComponentRename { add { } remove { } }
        }

        [Fact]
        public void ScheduleIsRefusedOnTheSurfaceAndNamesTheBuiltDesignerAndThemeEditor()
        {
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                Exception e = Record.Exception(() => host.CreateComponent(typeof(MisaVia)));
                while (e != null && e.InnerException != null) e = e.InnerException;
                Assert.IsType<LicenseException>(e);
            }
            var designer = (DesignerAttribute)TypeDescriptor.GetAttributes(typeof(MisaVia))[typeof(DesignerAttribute)];
            Assert.Equal("C1.Win.MisaVia.Design.MisaViaDesigner", Type.GetType(designer.DesignerTypeName, true).FullName);
            var editor = (EditorAttribute)TypeDescriptor.GetProperties(typeof(MisaVia))["Theme"].Attributes[typeof(EditorAttribute)];
            Assert.Equal("C1.Win.MisaVia.Design.BaseThemeEditor", Type.GetType(editor.EditorTypeName, true).FullName);
        }
    }
}
