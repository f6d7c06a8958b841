/*
 * Closes the open drop-down part of whichever control has keyboard focus, hides its resize
 * grippers, and can later show those grippers again. HideDropDownAndGripper maps the Win32 focus
 * handle to a control, tries the built-in combo box and date picker first, and otherwise walks the
 * control's type hierarchy down to the Windows Forms assembly. On each type it tries
 * assembly-specific probes and then generic reflection probes for a writable DroppedDown-style
 * property or a parameterless CloseDropDown-style method. Whether grippers were hidden is kept in
 * a static flag that RestoreDropDownAndGripper reads and clears, so the two calls are meant to be
 * used in pairs.
 */
namespace C1.Win.TouchToolKit
{
	using System;
	using System.Reflection;
	using System.Windows.Forms;

	internal class DropDownAndGripperHelper
	{
		private static bool _hasShownGrippers = false;

		internal static void HideDropDownAndGripper()
		{
			var hwnd = User32.GetFocus();
			if (hwnd != IntPtr.Zero)
			{
				// FromChildHandle maps a child window handle, such as an inner edit box, to the
				// nearest owning Windows Forms control.
				var c = Control.FromChildHandle(hwnd);
				if (c != null)
				{
					HideDropDowns(c);
					HideGrippersE40(c);
				}
			}
		}

		private static bool CloseDropdown(Control c, Type type, string methodName = "CloseDropDown")
		{
			try
			{
				// Searches this type and its base types but stops at the first Windows Forms
				// framework type, so methods declared by built-in controls are never invoked here.
				while (type != null && type.Assembly != typeof(TextBox).Assembly)
				{
					var info = type.GetMethod(methodName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
					// Only parameterless overloads are invoked; any exception during lookup or
					// invocation makes the method return false.
					if (info != null && info.GetParameters().Length == 0)
					{
						info.Invoke(c, new object[0]);
						return true;
					}

					type = type.BaseType;
				}
			}
			catch
			{
			}

			return false;
		}

		private static bool HasDropDown(Control c, Type type, bool droppedDown = false, string propertyName = "DroppedDown")
		{
			try
			{
				var info = type.GetProperty(propertyName, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
				// The property must be a readable and writable bool. True is returned only when
				// the value differed from droppedDown and the write stuck; e.g. a DroppedDown of
				// true is set to false and true is returned if it reads back false, while an
				// already matching value returns false.
				if (info != null && info.CanRead && info.CanWrite && info.PropertyType == typeof(bool))
				{
					var r = (bool)info.GetValue(c, null);
					if (r != droppedDown)
					{
						info.SetValue(c, droppedDown, null);
						r = (bool)info.GetValue(c, null);
						return r == droppedDown;
					}
				}
			}
			catch { }
			return false;
		}

		private static void HideDropDowns(Control c)
		{
			var type = c.GetType();

            // When HasPeerDropDown returns true (a built-in framework control, or a date picker
            // whose calendar was closed) the reflection walk is skipped.
            if (!HasPeerDropDown(c))
            {
                while (!IsWinFormsType(type))
                {
                    // The first probe that claims the type ends the walk; the two assembly-prefix
                    // probes claim every type from their assembly, even when nothing was closed.
                    if (HasDropDownEditor(c, type) ||
                        HasDropDownPlus(c, type) ||
                        HasDropDownE40(c, type) ||
                        HasDropDown(c, type))
                        break;

                    type = type.BaseType;
                }
            }

			// Tool strip overflow drop-downs are closed on the control and on every ancestor,
			// whatever the result above.
			while (c != null)
			{
				foreach (var i in c.Controls)
				{
					if (i is ToolStrip)
						(i as ToolStrip).OverflowButton.DropDown.Close();
				}
				c = c.Parent;
			}
		}

		private static bool IsWinFormsType(Type type)
		{
			return type.Assembly == typeof(TextBox).Assembly;
		}

		private static bool HasDropDownEditor(Control c, Type type)
		{
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.Editors", StringComparison.OrdinalIgnoreCase))
			{
				HasDropDown(c, type, propertyName: "DroppedDown");
				return true;
			}

			return false;
		}

        private static bool HasPeerDropDown(Control c)
        {
            var cmb = c as ComboBox;
            if (cmb != null && cmb.DroppedDown)
            {
                cmb.DroppedDown = false;
                return true;
            }

            var dtp = c as DateTimePicker;
            if (dtp != null)
            {
                // A nonzero result is treated as a window handle, and that window's parent is
                // passed to CloseWindow.
                var r = User32.SendMessage(dtp.Handle, 0x1008, IntPtr.Zero, IntPtr.Zero);
                if (r != IntPtr.Zero)
                {
                    r = User32.GetParent(r);
                    if (r != IntPtr.Zero)
                        return User32.CloseWindow(r);
                }
            }
            // For a combo box that is not dropped down, or a date picker without that window, the
            // result only says whether the control's type comes from the Windows Forms assembly.
            return IsWinFormsType(c.GetType());
        }


		private static bool HasDropDownPlus(Control c, Type type)
		{
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.PlusPak", StringComparison.OrdinalIgnoreCase))
			{
				// Falls back to invoking CloseDropDown when writing the property changed nothing.
				if (!HasDropDown(c, type, propertyName: "DroppedDown"))
					CloseDropdown(c, type);

				return true;
			}

			return false;
		}

		private static bool HasDropDownE40(Control c, Type type)
		{
			if (type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.BaseGrid", StringComparison.OrdinalIgnoreCase) ||
				type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.MultiRow.v40", StringComparison.OrdinalIgnoreCase))
			{
				// Tries each method name in order and stops after the first one that is found and
				// invoked.
				foreach (var mn in new[] { "CloseDropDownCalendar", "CloseDropDownCalculator", "CloseDropDownList", "CloseDropDownEdit" })
				{
					if (CloseDropdown(c, type, mn))
						break;
				}
				return true;
			}

			return false;
		}

		private static bool HasDropDown(Control c, Type type)
		{
			foreach (var pn in new[] { "DroppedDown", "DropDown" })
			{
				if (HasDropDown(c, type, propertyName: pn))
					return true;
			}

			foreach (var mn in new[] { "CloseDropDown", "CloseDropDownList" })
			{
				if (CloseDropdown(c, type, mn))
					return true;
			}
			return false;
		}

		private static void HideGrippersE40(Control c)
		{
			// Writing ShowGrippers false succeeds only when it was true, so the flag records
			// whether grippers were visible and have now been hidden.
			_hasShownGrippers = IsGrippersE40Shown(c);
		}

		private static bool IsGrippersE40Shown(Control c)
		{
			var type = c.GetType();
			return type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.Editors", StringComparison.OrdinalIgnoreCase) &&
			   HasDropDown(c, type, propertyName: "ShowGrippers", droppedDown: false);
		}

		internal static void RestoreDropDownAndGripper()
		{
			var hwnd = User32.GetFocus();
			if (hwnd != IntPtr.Zero)
			{
				var c = Control.FromChildHandle(hwnd);
				if (c != null)
					RestoreGrippersE40(c);
			}
		}

		private static void RestoreGrippersE40(Control c)
		{
			// Grippers are shown again only if the last hide actually hid them, and the flag is
			// cleared so a second restore does nothing.
			if (_hasShownGrippers)
			{
				ShowGrippersE40(c);
				_hasShownGrippers = false;
			}
		}

		private static bool ShowGrippersE40(Control c)
		{
			var type = c.GetType();
			return type.Assembly.GetName().Name.StartsWith("GrapeCity.Win.Editors", StringComparison.OrdinalIgnoreCase) &&
					HasDropDown(c, type, propertyName: "ShowGrippers", droppedDown: true);
		}
	}
}
