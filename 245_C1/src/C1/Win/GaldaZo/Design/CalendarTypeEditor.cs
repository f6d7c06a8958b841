/*
 * Supplies a design-time drop-down for picking a CalendarType value. EditValue gets the culture of
 * the edited C1TextBox or FormatInfo through GetCulture. It lists "Default" plus the distinct type
 * names of that culture's optional calendars, then waits in DropDownControl. A click in the list
 * runs OnListBoxClick, which closes the drop-down through the service that EditValue stored in the
 * shared field.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms.Design;

namespace C1.Win.GaldaZo.Design
{
	internal class CalendarTypeEditor : UITypeEditor
	{
		private IWindowsFormsEditorService _wfes;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			else return base.GetEditStyle (context);
		}

		public void OnListBoxClick (object sender, EventArgs e)
		{
			_wfes.CloseDropDown();
		}

		public static CultureInfo GetCulture(object instance)
		{
			C1TextBox ctrl = null;
			if (instance is C1TextBox) ctrl = (C1TextBox)instance;
			if (instance is FormatInfo) ctrl = (C1TextBox)((FormatInfo)instance).HostControl;
			if (ctrl != null) return ctrl.EffectiveCulture;
            throw new ArgumentException("C1TextBox or FormatInfo type expected.");
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				_wfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (_wfes != null)
				{
					CultureInfo ci = CalendarTypeEditor.GetCulture(context.Instance);
                    System.Windows.Forms.ListBox lb = new System.Windows.Forms.ListBox();
					lb.Click += new EventHandler (OnListBoxClick);
					lb.BorderStyle = System.Windows.Forms.BorderStyle.None;
					// i is the index to preselect, and n is the index the next new name will get;
					// n starts at 1 because "Default" takes index 0. For example, calendars
					// Gregorian, Gregorian, Japanese with value "JapaneseCalendar" give items
					// Default, GregorianCalendar, JapaneseCalendar, and i = 2.
					int i = -1;
					Calendar[] cals = ci.OptionalCalendars;
					int n = 1;
					lb.Items.Add("Default");
					foreach (Calendar cal in cals)
					{
						if (!lb.Items.Contains(cal.GetType().Name))
						{
							lb.Items.Add(cal.GetType().Name);
							if (cal.GetType().Name == Convert.ToString(value))
							{
								i = n;
							}
							n++;
						}
					}
					if (i > -1) lb.SelectedIndex = i;
					_wfes.DropDownControl(lb);
					// With no selection the old value is kept. Index 0 maps to
					// CalendarType.Default, and any other item is parsed as the CalendarType
					// member of that name.
					if (lb.SelectedItem == null)
						return value;
					else if (lb.SelectedIndex == 0)
						return CalendarType.Default;
					else
						return Enum.Parse(typeof (CalendarType), (string)lb.SelectedItem);
				}
			}
			return value;
		}
	}
}
