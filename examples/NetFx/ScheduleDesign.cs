using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.MisaVia.Design.Editors;

namespace Examples
{
    /// <summary>
    /// The scheduler's designers (116_C1WinMisaViaDesign, C1.Win.MisaVia.4.Design): the dictionary editor edits a
    /// dictionary as the property grid does; the editor service plays the grid's part, prints the items the
    /// editor's collection dialog lists and closes it. Then the schedule settings form's holiday editor
    /// (DayCollectionForm): it lists the holidays in date order and adds a day picked in its calendar once. Between
    /// them the scheduler's EditOptions are edited in the flags drop-down its property names (FlagsUITypeEditor).
    /// </summary>
    public static class ScheduleDesign
    {
        class EditorService : IWindowsFormsEditorService, ITypeDescriptorContext
        {
            public IContainer Container { get { return null; } }
            public object Instance { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            public void DropDownControl(Control control)
            {
                // the flags editor's list: the user checks "drag" as well
                var list = (CheckedListBox)control;
                for (int i = 0; i < list.Items.Count; i++)
                {
                    Console.WriteLine("flag listed: {0}{1}", list.Items[i], list.GetItemChecked(i) ? " (checked)" : "");
                    if (list.Items[i].ToString() == "AllowDrag") list.SetItemChecked(i, true);
                }
            }
            public DialogResult ShowDialog(Form dialog)
            {
                // the dialog fills its list as it loads
                typeof(Form).GetMethod("OnLoad", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(dialog, new object[] { EventArgs.Empty });
                Print(dialog);
                return DialogResult.Cancel;
            }
            static void Print(Control c)
            {
                var list = c as System.Windows.Forms.ListBox;
                if (list != null)
                    foreach (object item in list.Items) Console.WriteLine("listed: " + item);
                foreach (Control child in c.Controls) Print(child);
            }
        }

        public static void Run(string[] args)
        {
            var regions = new Dictionary<string, string> { { "morning", "08:00-12:00" }, { "afternoon", "13:00-17:00" } };
            var editor = new DictionaryEditor(regions.GetType());
            Console.WriteLine("edit style: " + editor.GetEditStyle((ITypeDescriptorContext)null));
            var service = new EditorService();
            editor.EditValue(service, service, regions);

            // the scheduler's EditOptions property names its drop-down editor in this assembly by string
            var options = TypeDescriptor.GetProperties(typeof(C1.Win.MisaVia.MisaVia))["EditOptions"];
            var flagsEditor = (System.Drawing.Design.UITypeEditor)options.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
            Console.WriteLine("EditOptions editor: " + flagsEditor.GetType().FullName);
            Console.WriteLine("edited: " + flagsEditor.EditValue(service, service, C1.Win.MisaVia.EditOptions.AllowAppointmentEdit));

            var holidays = new List<DateTime> { new DateTime(2026, 12, 25), new DateTime(2026, 1, 1) };
            using (var form = new C1.Win.MisaVia.Design.Forms.DayCollectionForm(holidays))
            {
                var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                typeof(Form).GetMethod("OnLoad", flags).Invoke(form, new object[] { EventArgs.Empty });
                var picker = (DateTimePicker)form.GetType().GetField("_dtp", flags).GetValue(form);
                foreach (var day in new[] { new DateTime(2026, 5, 1, 15, 30, 0), new DateTime(2026, 5, 1, 9, 0, 0) })
                {
                    picker.Value = day;   // the day picked twice in the drop-down calendar
                    form.GetType().GetMethod("_dtp_CloseUp", flags).Invoke(form, new object[] { picker, EventArgs.Empty });
                }
                var list = (System.Windows.Forms.ListBox)form.GetType().GetField("_lst", flags).GetValue(form);
                foreach (DateTime day in list.Items) Console.WriteLine("holiday shown: {0:yyyy-MM-dd}", day);
                Console.WriteLine("holidays kept: " + string.Join(", ", holidays.ConvertAll(d => d.ToString("yyyy-MM-dd"))));
            }
        }
    }
}
