/*
 * Extension methods that give Android CheckBox the checked-state and listener calls used
 * elsewhere. The nullable state maps onto a plain boolean, and the three-state and foreground
 * calls do nothing. Listeners are wrapped and tracked per checkbox so that they can be detached
 * later.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Widget;
using Android.Runtime;

namespace C1.Android.Core
{
    internal static class CheckBoxEx
    {
		/// <summary>
		/// Holds one wrapper per checkbox, which is what RemoveCheckedListener detaches.
		/// </summary>
		static Dictionary<CheckBox, EventHandler<CompoundButton.CheckedChangeEventArgs>> _handlers = new Dictionary<CheckBox, EventHandler<CompoundButton.CheckedChangeEventArgs>>();

		public static bool? GetIsChecked(this CheckBox checkBox)
		{
			return checkBox.Checked;
		}

		public static void SetIsChecked(this CheckBox checkBox, bool? isChecked)
		{
			// A null value unchecks the box.
			checkBox.Checked = isChecked.GetValueOrDefault();
		}

		public static void SetIsThreeState(this CheckBox checkBox, bool isThreeState)
		{
			// No implementation on Android.
		}

		public static void AddCheckedListener(this CheckBox checkBox, EventHandler handler)
		{
			// Wraps the plain handler so it can subscribe to the generic CheckedChange event.
			EventHandler<CompoundButton.CheckedChangeEventArgs> h = (s, e) =>
			{
				handler(s, e);
			};

			// A second add for the same checkbox replaces the stored wrapper, so only the latest
			// one can be removed.
			_handlers[checkBox] = h;
			checkBox.CheckedChange += h;
        }

		public static void RemoveCheckedListener(this CheckBox checkBox, EventHandler handler)
		{
			EventHandler<CompoundButton.CheckedChangeEventArgs> h;
			// Lookup is by checkbox only, and the handler argument isn't used.
			if (_handlers.TryGetValue(checkBox, out h))
			{
				_handlers.Remove(checkBox);
				checkBox.CheckedChange -= h;
			}
        }

        public static void SetForeground(this CheckBox checkBox, global::Android.Graphics.Color? color)
        {
			// No implementation for this on Android.
        }
    }
}
