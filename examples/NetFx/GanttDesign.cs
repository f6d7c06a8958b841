using System;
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

namespace Examples
{
    /// <summary>
    /// The Gantt view's designer (092_C1Win, GanttViewDesigner) on a DesignSurface: its smart-tag panel docks the view
    /// through the change service; then the resource storage's editor maps the resources to a table's columns (the
    /// editor service fills the mapping page as the user would and presses OK). The view's constructor stops at its
    /// grid's licence check: the view here is made without it (only UserControl's constructor runs) and given its
    /// project.
    /// </summary>
    public static class GanttDesign
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Services : IServiceProvider, IWindowsFormsEditorService, ITypeDescriptorContext
        {
            public IComponentChangeService Changes;
            public DataTable Table;
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public IContainer Container { get { return null; } }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public object GetService(Type t)
            {
                if (t == typeof(IWindowsFormsEditorService)) return this;
                return t == typeof(IComponentChangeService) ? Changes : null;
            }
            public void DropDownControl(Control control) { }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form form)
            {
                Console.WriteLine("dialog: " + form.Text);
                Control page = form.Controls.Cast<Control>().Single(c => c.GetType().Name == "GanttViewBaseMappingControl");
                object picker = page.GetType().GetField("_cmbDS", Any).GetValue(page);
                picker.GetType().GetProperty("Value").SetValue(picker, Table);
                foreach (ComboBox combo in (ComboBox[])page.GetType().GetProperty("Combos", Any).GetValue(page))
                {
                    var names = combo.Items.Cast<object>().Select(o => o.ToString()).ToList();
                    Console.WriteLine("  " + ((C1.MisaVia.MappingInfo)combo.Tag).PropertyName + ": " + string.Join(", ", names));
                    // the first column of the field's type
                    if (names.Count > 1) combo.SelectedIndex = 1;
                }
                form.GetType().GetMethod("_btnOk_Click", Any).Invoke(form, new object[] { null, EventArgs.Empty });
                return form.DialogResult;
            }
        }

        public static void Run(string[] args)
        {
            var view = (RenvaLin)FormatterServices.GetUninitializedObject(typeof(RenvaLin));
            typeof(UserControl).GetConstructor(Type.EmptyTypes).Invoke(view, null);
            typeof(RenvaLin).GetField("project", Any).SetValue(view, new Project(view));
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                changes.ComponentChanged += (s, e) => Console.WriteLine("changed: " + (e.Member == null ? "" : e.Member.Name));
                host.Container.Add(view, "ganttView1");
                var designer = (ComponentDesigner)host.GetDesigner(view);
                Console.WriteLine("designer: " + designer.GetType().Name);
                DesignerActionList panel = designer.ActionLists[0];
                Console.WriteLine("panel: " + string.Join(", ", panel.GetSortedActionItems().Cast<DesignerActionItem>().Select(i => i.DisplayName)));
                panel.GetType().GetMethod("DockInParent").Invoke(panel, null);
                Console.WriteLine("dock: " + view.Dock);

                var table = new DataTable("Resources");
                table.Columns.Add("ResId", typeof(int));
                table.Columns.Add("ResName", typeof(string));
                table.Columns.Add("Rate", typeof(decimal));
                var storage = ((RenvaLinStorage)Activator.CreateInstance(typeof(RenvaLinStorage), Any, null, new object[] { view }, null)).ResourceStorage;
                var editor = (UITypeEditor)Activator.CreateInstance(typeof(RenvaLin).Assembly.GetType("C1.Win.RenvaLin.Design.StorageEditor", true), true);
                var services = new Services { Changes = changes, Table = table, Instance = storage };
                editor.EditValue(services, services, storage);
                Console.WriteLine("bound to: " + ((DataTable)storage.DataSource).TableName);
                foreach (C1.MisaVia.MappingInfo info in storage.Mappings)
                    Console.WriteLine("  " + info.PropertyName + " <- " + info.MappingName);
            }
        }
    }
}
