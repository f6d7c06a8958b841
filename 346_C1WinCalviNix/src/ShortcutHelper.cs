/*
 * Converts between the Shortcut enum and text. ShortcutToString inserts a plus after each modifier
 * name that has more text after it, and GetShortcutText prefers a command's own ShortcutText.
 * KeyToShortcut builds an enum name from a virtual key and the modifier flags and parses it,
 * returning Shortcut.None for names the enum lacks.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
namespace C1.Win.CalviNix 
{
	internal class ShortcutHelper
	{
		private static KeysConverter sKeysConverter=new KeysConverter();

		private static string ShortcutToString(Shortcut sc){
			// E.g. CtrlShiftF5 becomes Ctrl+Shift+F5.
			return s_splitter.Replace(sc.ToString(),"$&+");
		}
		public static string InvariantShortcutToString(Shortcut sc){
			return ShortcutToString(sc);
		}
		public static string GetShortcutText(CalviNix command){
			// Nothing is shown when no shortcut is assigned, not even a custom ShortcutText.
			if((int)command.Shortcut==0)
				return string.Empty;
			if(! string.IsNullOrEmpty(command.ShortcutText))
				return command.ShortcutText;
			return ShortcutToString(command.Shortcut);
		}

		/// <summary>
		/// The lookahead keeps a trailing modifier name from getting a plus.
		/// </summary>
		private static readonly Regex s_splitter=new Regex(@"(Alt|Ctrl|Shift)(?=.)",RegexOptions.IgnoreCase|RegexOptions.Compiled);

		private static readonly TypeConverter s_shortcutConverter=TypeDescriptor.GetConverter(typeof(Shortcut));

		/// <summary>
		/// Key names are renamed to the enum's spelling, e.g. D5 with Ctrl becomes Ctrl5 and Delete
		/// with Shift becomes ShiftDel. Prefixes go in the order Alt, Ctrl, Shift, matching the
		/// enum names; a combination the enum has no member for gives Shortcut.None.
		/// </summary>
		public static Shortcut KeyToShortcut(int vk, bool alt, bool ctrl, bool shift){
			Keys key=(Keys)vk;
			string s=key.ToString();
			// to solve shortcuttext mistake
			if(s.CompareTo("D0")>=0 && s.CompareTo("D9")<=0)
				s=s.Substring(1);
			else if(s=="Delete")
				s="Del";
			else if(s=="Insert")
				s="Ins";
			else if(s=="Back")
				s="Bksp";
			else if(s=="Left")
				s="LeftArrow";
			else if(s=="Right")
				s="RightArrow";
			else if(s=="Down")
				s="DownArrow";
			else if(s=="Up")
				s="UpArrow";

			if(shift) s="Shift"+s;
			if(ctrl) s="Ctrl" +s;
			if(alt) s="Alt"+s;
            if (s_shortcutConverter.IsValid(s))
            {
                return (Shortcut)s_shortcutConverter.ConvertFromInvariantString(s);
            }
            return Shortcut.None;
		}
	}
}
