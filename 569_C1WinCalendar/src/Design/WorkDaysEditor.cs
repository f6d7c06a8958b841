// Written from its caller (no part holds it in process): the drop-down editor that C1CalendarView.WorkDays names
// ("C1.Win.Calendar.Design.WorkDaysEditor, C1.Win.Calendar.4.Design"). It lists the seven days in DayOfWeek order,
// named in the view's culture, checks the working ones and gives back a WorkDays of the days left checked.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.CalendarView;

namespace C1.Win.Calendar.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	public class WorkDaysEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = provider == null ? null :
				(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			WorkDays days = value as WorkDays;
			if (service == null || days == null)
				return value;

			C1CalendarView view = context == null ? null : context.Instance as C1CalendarView;
			CultureInfo ci = view != null ? view.CurrentCulture : CultureInfo.CurrentCulture;
			using (CheckedListBox list = new CheckedListBox())
			{
				list.BorderStyle = BorderStyle.None;
				list.CheckOnClick = true;
				foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
					list.Items.Add(ci.DateTimeFormat.GetDayName(day), days.IsSelected(day));
				list.Height = list.Items.Count * list.ItemHeight + 4;
				service.DropDownControl(list);

				WorkDays result = new WorkDays(new DayOfWeek[0]);
				foreach (int index in list.CheckedIndices)
					result.SetDay((DayOfWeek)index, true);
				return result;
			}
		}
	}
}
