/*
 * Array editor for strings, where new entries start as the empty string.
 */
using System;
using System.ComponentModel.Design;

namespace C1.Web.Wijmo.Controls.Design.UITypeEditors
{
	public class StringArrayEditor : BaseArrayEditor<string>
	{
		protected override object CreateInstance(Type itemType)
		{
			if (itemType == typeof(string))
			{
				return string.Empty;
			}

			return base.CreateInstance(itemType);
		}
	}
}
