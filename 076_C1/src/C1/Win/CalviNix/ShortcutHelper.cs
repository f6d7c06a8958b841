/*
 * Turns key codes into Windows Forms Shortcut values and Shortcut values into readable text.
 * ParseShortcut prepends Shift, then Ctrl, then Alt to the key name, which gives the
 * Alt-Ctrl-Shift order the Shortcut enum uses. It then lets the enum's type converter check the
 * name, so any unknown combination becomes Shortcut.None.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	internal class ShortcutHelper
	{
		/// <summary>
		/// The lookahead leaves out a modifier that ends the string, so ToDisplayString turns
		/// "CtrlShiftA" into "Ctrl+Shift+A" but puts no "+" after a trailing name.
		/// </summary>
		static Regex modifierRegex = new Regex("(Alt|Ctrl|Shift)(?=.)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
		static TypeConverter shortcutConverter = TypeDescriptor.GetConverter(typeof(Shortcut));
		
		public static string ToDisplayString(Shortcut shcut)
		{
			return modifierRegex.Replace(shcut.ToString(), "$&+");
		}

		public static Shortcut ParseShortcut(int key, bool isAlt, bool isCtrl, bool isShift)
		{
			// Example: key 0x35 is Keys.D5, which becomes "5" and, with isCtrl set, "Ctrl5", which
			// converts to Shortcut.Ctrl5.
			Keys keys = (Keys)key;
			string shcstr = keys.ToString(System.Globalization.CultureInfo.InvariantCulture);
			// remove digits prefix
			if (shcstr.CompareTo("D0") >= 0 && shcstr.CompareTo("D9")  <= 0)
				shcstr = shcstr.Substring(1);
			else if (shcstr == "Delete")
				shcstr = "Del"; // allow "Del" also
			else if (shcstr == "Insert")
				shcstr = "Ins"; // allow "Ins" also
			else if (shcstr == "Back")
				shcstr = "Bksp";
			// add modifiers
			if (isShift)
				shcstr = "Shift" + shcstr;
			if (isCtrl)
				shcstr = "Ctrl" + shcstr;
			if (isAlt)
				shcstr = "Alt" + shcstr;
			
			// check validity and convert
			if (shortcutConverter.IsValid(shcstr))
				return (Shortcut)shortcutConverter.ConvertFromInvariantString(shcstr);
			else
				return Shortcut.None;
		}
	}
}
