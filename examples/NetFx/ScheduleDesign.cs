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
    /// editor's collection dialog lists and closes it.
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
            public void DropDownControl(Control control) { }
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
        }
    }
}
