using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.Calendar;
using C1.Win.Calendar.Design;
using Xunit;

namespace NetFx.Tests
{
    /// <summary>
    /// The calendar's design-time assembly C1.Win.Calendar.4.Design: the calendar view names its designer and its
    /// Calendar property's editor in it by string, as the designer host and the property grid look them up.
    /// </summary>
    public class CalendarDesignTests
    {
        class Context : ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
        {
            public object Instance { get; set; }
            public IContainer Container { get { return null; } }
            public PropertyDescriptor PropertyDescriptor { get { return null; } }
            public bool OnComponentChanging() { return true; }
            public void OnComponentChanged() { }
            public object GetService(Type t) { return t == typeof(IWindowsFormsEditorService) ? this : null; }
            public string[] Listed;
            public void DropDownControl(Control control)
            {
                // the user makes Saturday a working day and Monday a day off
                var list = (CheckedListBox)control;
                Listed = new string[list.Items.Count];
                list.Items.CopyTo(Listed, 0);
                list.SetItemChecked((int)DayOfWeek.Saturday, true);
                list.SetItemChecked((int)DayOfWeek.Monday, false);
            }
            public void CloseDropDown() { }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.Cancel; }
        }

        [Fact]
        public void CalendarViewsDesignerAndCalendarEditorAreFoundInTheDesignAssembly()
        {
            var designer = (DesignerAttribute)TypeDescriptor.GetAttributes(typeof(C1CalendarView))[typeof(DesignerAttribute)];
            Assert.Equal(typeof(C1CalendarViewDesigner), Type.GetType(designer.DesignerTypeName, true));

            var property = TypeDescriptor.GetProperties(typeof(C1CalendarView))["Calendar"];
            var editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
            Assert.IsType<CalendarEditor>(editor);

            // a drop-down for a calendar view's property; the editor takes the culture's calendars from the view
            // alone and refuses another instance
            var context = new Context { Instance = new object() };
            Assert.Equal(UITypeEditorEditStyle.DropDown, editor.GetEditStyle(context));
            Assert.Equal(UITypeEditorEditStyle.None, editor.GetEditStyle(null));
            Assert.Throws<ArgumentException>(() => editor.EditValue(context, context, null));
        }

        [Fact]
        public void WorkDaysAreEditedInTheDropDownTheViewsPropertyNames()
        {
            var property = TypeDescriptor.GetProperties(typeof(C1CalendarView))["WorkDays"];
            var editor = (UITypeEditor)property.GetEditor(typeof(UITypeEditor));
            Assert.IsType<WorkDaysEditor>(editor);

            var context = new Context();
            var days = (C1.CalendarView.WorkDays)editor.EditValue(context, context, new C1.CalendarView.WorkDays());
            Assert.Equal(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames, context.Listed);
            Assert.Equal("Tuesday,Wednesday,Thursday,Friday,Saturday", string.Join(",", days.Days));
            // no drop-down service: the value is kept
            var kept = new C1.CalendarView.WorkDays();
            Assert.Same(kept, editor.EditValue(context, null, kept));
        }
    }
}
