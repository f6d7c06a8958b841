/*
 * Offers a drop-down list editor that lets a designer pick a Calendar object for a calendar view.
 * It lists "Default" first, then each distinct calendar class name from the control's culture's
 * OptionalCalendars. Clicking a row closes the drop-down, and the chosen row is turned back into a
 * Calendar instance. The returned value is the original one when no service is available or
 * nothing is selected.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Text;

using System.Globalization;
using System.Reflection;

namespace C1.Win.Calendar.Design
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[global::SmartAssembly.Attributes.DoNotObfuscateType]
	public class CalendarEditor : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so the list's click handler can close the drop-down that EditValue
		/// opened.
		/// </summary>
		IWindowsFormsEditorService _wfes;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}

			return base.GetEditStyle(context);
		}

		public void OnListBoxClick(object sender, EventArgs e)
		{
			_wfes.CloseDropDown();
		}

		/// <summary>
		/// Throws ArgumentException for any instance other than a C1CalendarView.
		/// </summary>
		public static CultureInfo GetCulture(object instance)
		{
			if (instance is C1CalendarView)
			{
				return ((C1CalendarView)instance).CurrentCulture;
			}
			throw new ArgumentException("C1CalendarView type expected.");
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				_wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (_wfes != null)
				{
					CultureInfo ci = GetCulture(context.Instance);

					ListBox lb = new ListBox();
					lb.Click += new EventHandler(OnListBoxClick);
					lb.BorderStyle = BorderStyle.None;
					// -1 means the current value matched no listed calendar, so nothing is
					// preselected.
					int index = -1;

					object[] calendars = ci.OptionalCalendars;
					// Starts at 1 because row 0 is "Default"; i tracks the row index of the next
					// added calendar.
					int i = 1;
					// The calendar behind each row after "Default", in row order.
					var listed = new System.Collections.Generic.List<System.Globalization.Calendar>();

					lb.Items.Add("Default");
					foreach (System.Globalization.Calendar calendar in calendars)
					{
						// Calendars sharing a class name appear once, and only the first of them
						// goes into listed. For example, two GregorianCalendar entries give one
						// row that maps to the first entry.
						if (!lb.Items.Contains(calendar.GetType().Name))
						{
							lb.Items.Add(calendar.GetType().Name);
							listed.Add(calendar);
							if (calendar.GetType().Name == Convert.ToString(value))
							{
								index = i;
							}
							i++;
						}
					}

					if (index > -1)
					{
						lb.SelectedIndex = index;
					}

					// Blocks until the drop-down closes, either from OnListBoxClick or when the
					// user dismisses it.
					_wfes.DropDownControl(lb);

					if (lb.SelectedItem == null)			// No selection, return the passed-in value as is
						return value;

					if (lb.SelectedIndex == 0)
					{
						// "Default" yields the current thread culture's calendar, not a calendar
						// taken from the control's culture.
						return CultureInfo.CurrentCulture.Calendar;
					}

					// Other rows map to the first calendar of the row's type name.
					return listed[lb.SelectedIndex - 1];
				}
			}
			return value;
		}
	}
}
