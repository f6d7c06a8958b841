/*
 * Exposes CheckBox state through get and set methods, and lets callers subscribe a plain
 * EventHandler to every change of checked state. A static dictionary remembers the wrapper made
 * for each CheckBox so that a later removal can detach it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace C1.WPF.Core
{
	/// <summary>
	/// CheckBoxEx allows you to give you advanced control over <see cref="CheckBox"/> controls.
	/// </summary>
	internal static class CheckBoxEx
	{
		private static Dictionary<CheckBox, RoutedEventHandler> _handlers = new Dictionary<CheckBox, RoutedEventHandler>();

		public static bool? GetIsChecked(this CheckBox checkBox)
			=> checkBox.IsChecked;
		public static void SetIsChecked(this CheckBox checkBox, bool? isChecked)
			=> checkBox.IsChecked = isChecked;

		public static void SetIsThreeState(this CheckBox checkBox, bool isThreeState)
			=> checkBox.IsThreeState = isThreeState;


		public static void AddCheckedListener(this CheckBox checkBox, EventHandler handler)
		{
			// The wrapper drops the RoutedEventArgs and passes a fresh EventArgs, keeping the
			// sender unchanged.
			RoutedEventHandler handler2 = (s, e) => handler(s, new EventArgs());
			_handlers[checkBox] = handler2;
			checkBox.Checked += handler2;
			checkBox.Unchecked += handler2;
			checkBox.Indeterminate += handler2;
		}

		public static void RemoveCheckedListener(this CheckBox checkBox, EventHandler handler)
		{
			// Removal finds the stored wrapper by CheckBox, then detaches it from all three events
			// it was attached to.
			if (_handlers.TryGetValue(checkBox, out var existing))
			{
				_handlers.Remove(checkBox);
				checkBox.Checked -= existing;
				checkBox.Unchecked -= existing;
				checkBox.Indeterminate -= existing;
			}
		}

		public static void SetForeground(this CheckBox checkBox, Brush color)
		{
		}
	}
}
