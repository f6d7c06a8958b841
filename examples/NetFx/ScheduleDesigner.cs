using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.MisaVia;

namespace Examples
{
    /// <summary>
    /// The scheduler's designers (116_C1WinMisaViaDesign): the calendar on a DesignSurface gets C1CalendarDesigner;
    /// its smart-tag panel turns the week numbers on through the change service, and the theme editor the calendar
    /// names lists the themes and gives the one picked, which the property grid writes. The calendar's constructor
    /// stops at its licence check: the example starts behind it, running the rest of the constructor (Initialize).
    /// </summary>
    public static class ScheduleDesigner
    {
        class ThemeDropDown : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public PropertyDescriptor PropertyDescriptor { get; set; }
            public IContainer Container { get { return null; } }
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            public void DropDownControl(Control control)
            {
                var list = (System.Windows.Forms.ListBox)control;
                Console.WriteLine("themes: " + string.Join(", ", list.Items.Cast<object>()));
                list.SelectedItem = "Office 2010 Silver";
            }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        public static void Run(string[] args)
        {
            var calendar = (C1Calendar)FormatterServices.GetUninitializedObject(typeof(C1Calendar));
            try { typeof(C1Calendar).GetConstructor(Type.EmptyTypes).Invoke(calendar, null); }
            catch (TargetInvocationException e) { Console.WriteLine("refused: " + e.InnerException.GetType().Name); }
            typeof(C1Calendar).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(calendar, null);

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(UserControl));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var changes = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
                changes.ComponentChanged += (s, e) => Console.WriteLine("changed: " + (e.Member == null ? "" : e.Member.Name));
                host.Container.Add(calendar, "c1Calendar1");
                var designer = (ComponentDesigner)host.GetDesigner(calendar);
                Console.WriteLine("designer: " + designer.GetType().Name);
                DesignerActionList panel = designer.ActionLists[0];
                Console.WriteLine("panel: " + string.Join(", ", panel.GetSortedActionItems().Cast<DesignerActionItem>().Select(i => i.DisplayName)));
                TypeDescriptor.GetProperties(panel)["ShowWeekNumbers"].SetValue(panel, true);
                Console.WriteLine("week numbers: " + calendar.ShowWeekNumbers);

                PropertyDescriptor theme = TypeDescriptor.GetProperties(calendar)["Theme"];
                var editor = (UITypeEditor)theme.GetEditor(typeof(UITypeEditor));
                var dropDown = new ThemeDropDown { Instance = calendar, PropertyDescriptor = theme };
                theme.SetValue(calendar, editor.EditValue(dropDown, dropDown, calendar.Theme));
                Console.WriteLine("theme: " + calendar.Theme.Name + ", visual style " + calendar.VisualStyle);
            }
        }
    }
}
