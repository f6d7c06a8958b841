/*
 * Extension methods that expose a C1CheckBox's checked state, its Checked event and its Color
 * under shared accessor names. Adding the same handler twice subscribes it twice, as with any C#
 * event.
 */
using System;

namespace C1.iOS.Core
{
	internal static class CheckBoxEx
	{
		public static bool GetIsChecked(this C1CheckBox checkBox)
		{
			return checkBox.IsChecked;
		}

		public static void SetIsChecked(this C1CheckBox checkBox, bool isChecked)
		{
			checkBox.IsChecked = isChecked;
		}

		public static void AddCheckedListener(this C1CheckBox checkBox, EventHandler handler)
		{
			checkBox.Checked += handler;
		}

		public static void RemoveCheckedListener(this C1CheckBox checkBox, EventHandler handler)
		{
			checkBox.Checked -= handler;
		}

		public static void SetForegroundColor(this C1CheckBox checkBox, UIKit.UIColor color)
		{
			checkBox.Color = color;
		}
	}
}
