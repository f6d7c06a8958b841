/*
 * Array editor for DateTime values, where new entries start at the current local time.
 */
using System;

namespace C1.Web.Wijmo.Controls.Design.UITypeEditors
{
	public class DateTimeArrayEditor : BaseArrayEditor<DateTime>
	{
		protected override object CreateInstance(Type itemType)
		{
			if (itemType == typeof(DateTime))
			{
				return DateTime.Now;
			}
			return base.CreateInstance(itemType);
		}
	}
}
