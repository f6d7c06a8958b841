using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Design;
using Xunit;

namespace NetFx.Tests.GridDesign
{
    public class GridDesignerTests
    {
        [Fact]
        public void TheGridOnADesignSurfaceGetsItsDesigner()
        {
            // the grid behind its licence check (which refuses here), put on a design surface as a form designer would
            var grid = (BrateTra)FormatterServices.GetUninitializedObject(typeof(BrateTra));
            var e = Assert.Throws<TargetInvocationException>(() => typeof(BrateTra).GetConstructor(Type.EmptyTypes).Invoke(grid, null));
            Assert.IsType<LicenseException>(e.InnerException);
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(grid, "grid1");
                ((Control)host.RootComponent).Controls.Add(grid);

                var designer = host.GetDesigner(grid);
                Assert.IsType<GridDesigner>(designer);
                var verbs = ((GridDesigner)designer).Verbs.Cast<DesignerVerb>().Select(v => v.Text).ToArray();
                Assert.Equal(new[] { "About BrateTra...", "Styles...", "Designer..." }, verbs);

                // its smart tag offers the column and style editors
                var items = ((GridDesigner)designer).ActionLists[0].GetSortedActionItems().Cast<DesignerActionItem>().Select(i => i.DisplayName).ToArray();
                Assert.Contains("Designer...", items);
                Assert.Contains("Styles...", items);

                // the style and column editor dialogs preview the grid on a grid of their own, which meets the
                // licence check: the verbs are refused before the dialog opens, and the grid is not changed
                int changed = 0;
                ((IComponentChangeService)surface.GetService(typeof(IComponentChangeService))).ComponentChanged += (s, a) => changed++;
                foreach (DesignerVerb verb in ((GridDesigner)designer).Verbs.Cast<DesignerVerb>().Skip(1))
                    Assert.Throws<LicenseException>(() => verb.Invoke());
                Assert.Equal(0, changed);

                // a smart-tag item sets the grid's property through its descriptor (one change), then the designer
                // announces the whole grid changed (a second)
                var list = ((GridDesigner)designer).ActionLists[0];
                list.GetType().GetProperty("AllowFiltering").SetValue(list, true);
                Assert.True(grid.AllowFiltering);
                Assert.Equal(2, changed);
            }
        }

        // the editors and converters the grid's properties name in this assembly (and the TrueDBGrid column's expression
        // editor, which its attribute names here too): what the property grid finds for grids sited on a design surface
        [Fact]
        public void TheGridsPropertiesGetTheEditorsAndConvertersTheyNameInTheDesignAssembly()
        {
            var grid = (BrateTra)FormatterServices.GetUninitializedObject(typeof(BrateTra));
            Assert.IsType<LicenseException>(Assert.Throws<TargetInvocationException>(() => typeof(BrateTra).GetConstructor(Type.EmptyTypes).Invoke(grid, null)).InnerException);
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            var tdb = (C1.Win.C1TrueDBGrid.C1TrueDBGrid)FormatterServices.GetUninitializedObject(typeof(C1.Win.C1TrueDBGrid.C1TrueDBGrid));
            Assert.IsType<LicenseException>(Assert.Throws<TargetInvocationException>(() => tdb.GetType().GetConstructor(Type.EmptyTypes).Invoke(tdb, null)).InnerException);
            tdb.GetType().GetMethod("Construct", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(tdb, null);
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var box = new TextBox { Name = "textBox1" };     // as the form's code names it (Mono's Control.Name does not read the site's)
                host.Container.Add(grid, "grid1");
                host.Container.Add(box, "textBox1");
                host.Container.Add(tdb, "tdb1");
                ((Control)host.RootComponent).Controls.AddRange(new Control[] { grid, box, tdb });
                var table = new System.Data.DataTable();
                table.Columns.Add("Price", typeof(decimal));
                tdb.DataSource = table;

                Func<object, string, object> editor = (o, name) => TypeDescriptor.GetProperties(o)[name].GetEditor(typeof(UITypeEditor));
                Func<object, string, object> converter = (o, name) => TypeDescriptor.GetProperties(o)[name].Converter;
                Action<string, object> named = (type, o) =>
                {
                    Assert.Equal(type, o.GetType().FullName);
                    Assert.Equal("C1.Win.BrateTra.4.Design", o.GetType().Assembly.GetName().Name);
                };
                named("C1.Win.BrateTra.Design.FlagEditor", editor(grid, "EditOptions"));
                named("C1.Win.BrateTra.Design.FlagEditor", editor(grid, "ScrollOptions"));
                named("C1.Win.BrateTra.Design.GridStyleEditor", editor(grid, "Styles"));
                named("C1.Win.BrateTra.Design.GridStyleConverter", converter(grid, "Styles"));
                named("C1.Win.C1TrueDBGrid.Design.ExpressionEditorUITypeEditor", editor(tdb.Columns[0], "FooterExpression"));

                // a column's cell editor is picked among the form's controls, by name, through the column's grid
                var editors = (TypeConverter)converter(grid.Cols[1], "Editor");
                named("C1.Win.BrateTra.Design.GridColumnEditorConverter", editors);
                var context = new Context { Instance = grid.Cols[1] };
                Assert.Equal(new object[] { null, box }, editors.GetStandardValues(context).Cast<object>());
                Assert.Same(box, editors.ConvertFrom(context, null, "textBox1"));
                Assert.Null(editors.ConvertFrom(context, null, "(default)"));
            }
        }

        sealed class Context : ITypeDescriptorContext, IServiceProvider, System.Windows.Forms.Design.IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public IContainer Container => null;
            public PropertyDescriptor PropertyDescriptor => null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
            public object GetService(Type t) => t == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService) ? this : null;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) { }
            public DialogResult ShowDialog(Form dialog) => dialog.ShowDialog();
        }

        // answers the style editor's modal form once it is up: sets a back colour on the edited copy and closes it
        static void AnswerStyleForm(Color back, DialogResult result)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "StyleEditorForm");
                if (form == null) return;
                timer.Stop();
                ((SellaRex)form.GetType().GetProperty("Style").GetValue(form)).BackColor = back;
                form.DialogResult = result;
            };
            timer.Start();
        }

        [Fact]
        public void AStyleIsEditedInTheStyleEditorAndMergedBackOnOK()
        {
            var grid = (BrateTra)FormatterServices.GetUninitializedObject(typeof(BrateTra));
            Assert.Throws<TargetInvocationException>(() => typeof(BrateTra).GetConstructor(Type.EmptyTypes).Invoke(grid, null));
            typeof(BrateTraBase).GetMethod("InitializeGrid", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, null);
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                host.Container.Add(grid, "grid1");
                ((Control)host.RootComponent).Controls.Add(grid);
                int changes = 0;
                ((IComponentChangeService)surface.GetService(typeof(IComponentChangeService))).ComponentChanged += (s, e) => changes++;

                // the grid's cell style names 087's SellaRexEditor, a modal editor
                SellaRex style = grid.Styles.Normal;
                var editor = (UITypeEditor)TypeDescriptor.GetEditor(style, typeof(UITypeEditor));
                Assert.Equal("SellaRexEditor", editor.GetType().Name);
                var context = new Context { Instance = ((GridDesigner)host.GetDesigner(grid)).ActionLists[0] };
                Assert.Equal(UITypeEditorEditStyle.Modal, editor.GetEditStyle(context));

                // without an editor service, or for a value that is no style, nothing is edited
                Assert.Same(style, editor.EditValue(context, new ServiceContainer(), style));
                Assert.Equal("x", editor.EditValue(context, context, "x"));

                // Cancel leaves the style as it was; OK merges the edited copy into it and tells the designer
                Color before = style.BackColor;
                AnswerStyleForm(Color.Orange, DialogResult.Cancel);
                Assert.Same(style, editor.EditValue(context, context, style));
                Assert.Equal(before, style.BackColor);
                Assert.Equal(0, changes);
                AnswerStyleForm(Color.Orange, DialogResult.OK);
                Assert.Same(style, editor.EditValue(context, context, style));
                Assert.Equal(Color.Orange.ToArgb(), style.BackColor.ToArgb());
                Assert.Equal(1, changes);
            }
        }
    }
}
