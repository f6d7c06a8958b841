using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using Xunit;

namespace NetFx.Tests.TrueDBGridDesign
{
    public class TrueDBGridDesignerTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // the grid behind its licence check (the constructor refuses; Construct() does the rest), bound to two rows
        // and sited on a design surface as a form designer would
        private static C1TrueDBGrid Sited(DesignSurface surface)
        {
            var grid = (C1TrueDBGrid)FormatterServices.GetUninitializedObject(typeof(C1TrueDBGrid));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(C1TrueDBGrid).GetConstructor(Type.EmptyTypes).Invoke(grid, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(C1TrueDBGrid).GetMethod("Construct", Any).Invoke(grid, null);
            surface.BeginLoad(typeof(UserControl));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            host.Container.Add(grid, "grid1");
            grid.Size = new Size(400, 200);
            ((Control)host.RootComponent).Controls.Add(grid);
            var t = new DataTable();
            t.Columns.Add("Id", typeof(int));
            t.Columns.Add("Name", typeof(string));
            t.Rows.Add(1, "Apple");
            t.Rows.Add(2, "Pear");
            grid.DataSource = t;
            return grid;
        }

        private static T Designer<T>(DesignSurface surface, IComponent c) where T : class
        {
            return ((IDesignerHost)surface.GetService(typeof(IDesignerHost))).GetDesigner(c) as T;
        }

        [Fact]
        public void TheGridOnADesignSurfaceGetsItsDesignerVerbsAndSmartTag()
        {
            using (var surface = new DesignSurface())
            {
                var grid = Sited(surface);
                var designer = Designer<ComponentDesigner>(surface, grid);
                Assert.Equal("TDBGridDesigner", designer.GetType().Name);
                var verbs = designer.Verbs.Cast<DesignerVerb>().ToDictionary(v => v.Text);
                Assert.Equal(new[] { "Add Absent Fields", "Retrieve Fields", "Clear Fields", "Design...", "Save layout...", "Load layout...", "About C1TrueDBGrid" }, verbs.Keys);

                int changes = 0;
                ((IComponentChangeService)surface.GetService(typeof(IComponentChangeService))).ComponentChanged += (s, e) => changes++;
                verbs["Clear Fields"].Invoke();
                Assert.Equal(0, grid.Columns.Count);
                verbs["Retrieve Fields"].Invoke();
                Assert.Equal(new[] { "Id", "Name" }, grid.Columns.Cast<C1DataColumn>().Select(c => c.Caption));
                Assert.Equal(2, changes);

                // the smart tag: the grid's tasks, whose properties go through the grid's descriptors
                var list = designer.ActionLists[0];
                Assert.Equal("C1TrueDBGridActionList", list.GetType().Name);
                var names = list.GetSortedActionItems().Cast<DesignerActionItem>().Select(i => i.DisplayName).ToArray();
                Assert.Contains("Enable Adding", names);
                Assert.Contains("Enable FilterBar", names);
                list.GetType().GetProperty("AllowAddNew").SetValue(list, true);
                Assert.True(grid.AllowAddNew);
                Assert.True(changes > 2);
            }
        }

        // answers the style editor's modal form once it is up: a back colour on the edited copy, then the result
        private static void AnswerStyleForm(Color back, DialogResult result)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "StyleEditorForm");
                if (form == null) return;
                timer.Stop();
                ((Style)form.GetType().GetProperty("Style", Any).GetValue(form)).BackColor = back;
                form.DialogResult = result;
            };
            timer.Start();
        }

        [Fact]
        public void TheGroupByTaskEditsTheGroupStyleInItsFormAndKeepsItOnCancel()
        {
            using (var surface = new DesignSurface())
            {
                var grid = Sited(surface);
                var designer = Designer<ComponentDesigner>(surface, grid);
                var groupBy = (DesignerActionList)Activator.CreateInstance(designer.GetType().Assembly.GetType("C1.Win.C1TrueDBGrid.Designer.C1GroupbyActionList"), designer, grid);
                Color before = grid.GroupStyle.BackColor;
                AnswerStyleForm(Color.Orange, DialogResult.Cancel);
                groupBy.GetType().GetMethod("GroupByStyle").Invoke(groupBy, null);
                Assert.Equal(before, grid.GroupStyle.BackColor);
                AnswerStyleForm(Color.Orange, DialogResult.OK);
                groupBy.GetType().GetMethod("GroupByStyle").Invoke(groupBy, null);
                Assert.Equal(Color.Orange.ToArgb(), grid.GroupStyle.BackColor.ToArgb());
            }
        }

        [Fact]
        public void TheGroupedColumnsEditorTakesARemovedColumnOutOfTheGrouping()
        {
            using (var surface = new DesignSurface())
            {
                var grid = Sited(surface);
                grid.GroupedColumns.Add(grid.Columns[1]);
                var editor = Activator.CreateInstance(Designer<ComponentDesigner>(surface, grid).GetType().Assembly.GetType("C1.Win.C1TrueDBGrid.Design.C1GroupedColumnCollectionEditor"), typeof(C1DataColumnCollection));
                // a grouped column is sorted and hidden in the split; the collection form drops it from the grouped
                // columns, then the editor shows it again, unsorted
                grid.Columns[1].SortDirection = SortDirEnum.Descending;
                grid.Splits[0].DisplayColumns[1].Visible = false;
                grid.GroupedColumns.RemoveAt(0);
                editor.GetType().GetMethod("DestroyInstance", Any).Invoke(editor, new object[] { grid.Columns[1] });
                Assert.Equal(SortDirEnum.None, grid.Columns[1].SortDirection);
                Assert.True(grid.Splits[0].DisplayColumns[1].Visible);
            }
        }

        [Fact]
        public void AGridThatRefusesUpdatesStartsNoEditAndAClosedFilterBarTakesNoClick()
        {
            using (var surface = new DesignSurface())
            {
                var grid = Sited(surface);
                grid.AllowUpdate = false;
                grid.EditActive = true;
                Assert.False(grid.EditActive);
                grid.AllowUpdate = true;
                grid.EditActive = true;
                Assert.True(grid.EditActive);
                grid.EditActive = false;

                var split = grid.Splits[0];
                var header = grid.GetType().GetMethod("GetColumnRect", Any).Invoke(grid, new object[] { split, 0 });
                var below = new Point(((Rectangle)header).X + 2, ((Rectangle)header).Bottom + 2);
                var inFilterBar = split.GetType().GetMethod("PointInFilterBar", Any);
                Assert.Equal(-1, inFilterBar.Invoke(split, new object[] { below }));
                grid.FilterBar = true;
                Assert.Equal(0, inFilterBar.Invoke(split, new object[] { below }));
            }
        }

        sealed class EditorHost : ITypeDescriptorContext, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            public int Changes;
            public object Instance { get; set; }
            public IContainer Container => null;
            public PropertyDescriptor PropertyDescriptor => null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { Changes++; }
            public object GetService(Type t) => t == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog) => DialogResult.OK;
        }

        [Fact]
        public void TheValueItemsEditorResolvesButItsFormsGridMeetsTheLicenceCheck()
        {
            using (var surface = new DesignSurface())
            {
                var grid = Sited(surface);
                var items = grid.Columns[1].ValueItems;
                var editor = (System.Drawing.Design.UITypeEditor)TypeDescriptor.GetEditor(items, typeof(System.Drawing.Design.UITypeEditor));
                Assert.Equal("C1ValueItemUITypeEditor", editor.GetType().Name);
                var host = new EditorHost { Instance = grid.Columns[1] };
                Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, editor.GetEditStyle(host));
                // the form lists the items on a grid of its own, whose constructor refuses without a licence
                Assert.Throws<LicenseException>(() => editor.EditValue(host, host, items));
                Assert.Equal(0, host.Changes);
            }
        }

        [Fact]
        public void TheStylePropertysEditorEditsTheStyleInItsFormAndKeepsItOnCancel()
        {
            using (var surface = new DesignSurface())
            {
                var grid = Sited(surface);
                Style style = grid.CaptionStyle;
                var editor = (System.Drawing.Design.UITypeEditor)TypeDescriptor.GetEditor(style, typeof(System.Drawing.Design.UITypeEditor));
                Assert.Equal("StyleUITypeEditor", editor.GetType().Name);
                var host = new EditorHost { Instance = grid };
                Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.Modal, editor.GetEditStyle(host));
                Color before = style.BackColor;
                AnswerStyleForm(Color.Orange, DialogResult.Cancel);
                Assert.Same(style, editor.EditValue(host, host, style));
                Assert.Equal(before, style.BackColor);
                Assert.Equal(0, host.Changes);
                AnswerStyleForm(Color.Orange, DialogResult.OK);
                Assert.Same(style, editor.EditValue(host, host, style));
                Assert.Equal(Color.Orange.ToArgb(), style.BackColor.ToArgb());
                Assert.Equal(1, host.Changes);
                // no context: the value comes back untouched, no form
                Assert.Same(style, editor.EditValue(null, host, style));
            }
        }

        [Fact]
        public void AColumnsEditMaskResolvesItsMaskEditor()
        {
            using (var surface = new DesignSurface())
            {
                var grid = Sited(surface);
                var editor = TypeDescriptor.GetProperties(grid.Columns[1])["EditMask"].GetEditor(typeof(System.Drawing.Design.UITypeEditor));
                Assert.Equal("GaldaZoMaskUITypeEditor", editor.GetType().Name);
            }
        }
    }
}
