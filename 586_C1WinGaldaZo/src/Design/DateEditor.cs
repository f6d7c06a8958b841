/*
 * Shows a month calendar as the property-grid drop-down for a date, but only when the edited
 * object is a DateEditMonthCalendar whose DateIsNull is false. EditValue builds a calendar adapter
 * and opens it through the editor service, which it stores in a field. DateValueChanged uses that
 * field to close the drop-down once a date is selected, and the calendar's date is then returned.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;

using C1.Win.GaldaZo.Base;

namespace C1.Win.GaldaZo.Design
{
	/// <summary>
	/// Summary description for DateEditor.
	/// </summary>
	internal class DateEditor : System.Drawing.Design.UITypeEditor
	{
		private IWindowsFormsEditorService dateEditSvc = null;

		public DateEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			DateEditMonthCalendar dem = context.Instance as DateEditMonthCalendar;
			if (dem != null)
			{
				if (dem.DateIsNull)
				{
					return UITypeEditorEditStyle.None;
				}
				return UITypeEditorEditStyle.DropDown;
			}
			else
			{
				return UITypeEditorEditStyle.None;
			}
		}

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				DateEditMonthCalendar dem = context.Instance as DateEditMonthCalendar;
				if (dem.DateIsNull)
				{
					return dem.Date;
				}
				
				Base.DateTimeCalendarAdapter cal = new Base.DateTimeCalendarAdapter();
				cal.Calendar.ShowClearButton = false;
				cal.Calendar.DateSelected += new NullableDateTimeEventHandler(DateValueChanged);
				
				cal.Calendar.Date = (DateTime)value;

				dateEditSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				
				dateEditSvc.DropDownControl(cal);
				
				// DropDownControl blocks until the drop-down closes, so this reads the date the
				// user picked, or the starting date if the list was dismissed.
				return cal.Calendar.Date;
			}
			return value;
		}

		private void DateValueChanged(object sender, NullableDateTimeEventArgs e)
		{
			if (dateEditSvc != null)
			{
				dateEditSvc.CloseDropDown();
			}
		}
	}
}
