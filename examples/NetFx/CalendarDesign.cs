using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Calendar;

namespace Examples
{
    /// <summary>
    /// The calendar's design assembly (569_C1WinCalendar, C1.Win.Calendar.4.Design): the calendar view names its
    /// designer and its Calendar and WorkDays editors there by string; the property grid's lookups find them, and the
    /// work-days drop-down edits the default work week (the service plays the grid's part and checks Saturday).
    /// </summary>
    public static class CalendarDesign
    {
        class GridService : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
            public void DropDownControl(Control control)
            {
                var list = (CheckedListBox)control;
                for (int i = 0; i < list.Items.Count; i++)
                    Console.WriteLine("day listed: {0}{1}", list.Items[i], list.GetItemChecked(i) ? " (working)" : "");
                list.SetItemChecked((int)DayOfWeek.Saturday, true);
            }
        }

        public static void Run(string[] args)
        {
            var designer = (DesignerAttribute)TypeDescriptor.GetAttributes(typeof(C1CalendarView))[typeof(DesignerAttribute)];
            Console.WriteLine("designer: " + Type.GetType(designer.DesignerTypeName, true).FullName);
            var properties = TypeDescriptor.GetProperties(typeof(C1CalendarView));
            foreach (string name in new[] { "Calendar", "WorkDays" })
                Console.WriteLine("{0} editor: {1}", name, properties[name].GetEditor(typeof(UITypeEditor)).GetType().FullName);

            var editor = (UITypeEditor)properties["WorkDays"].GetEditor(typeof(UITypeEditor));
            var service = new GridService();
            Console.WriteLine("work days: " + editor.EditValue(service, service, new C1.CalendarView.WorkDays()));
        }
    }
}
