/*
 * Keeps a fixed table of keyboard shortcuts for tool strip button commands, filled once by the
 * static constructor. Buttons call TestKeystroke from the editor's KeyDown to decide whether a key
 * combination belongs to their command, and GetShortcutText turns a command's first shortcut into
 * display text such as Ctrl+B. Each entry is an immutable ToolStripsShortcut holding three
 * modifier flags, a key and a command.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// All fields are readonly and set only in the constructor, so an entry never changes after it
	/// is registered.
	/// </summary>
	internal class ToolStripsShortcut
	{
		private readonly bool _ctrl;
		private readonly bool _alt;
		private readonly bool _shift;
		private readonly Keys _keyChar;
		private readonly CommandButton _command;

		public ToolStripsShortcut(bool ctrl, bool alt, bool shift, Keys keyChar, CommandButton command)
		{
			_ctrl = ctrl;
			_alt = alt;
			_shift = shift;
			_keyChar = keyChar;
			_command = command;
		}

		#region Public properties

		public bool Ctrl
		{
			get { return _ctrl; }
		}

		public bool Alt
		{
			get { return _alt; }
		}

		public bool Shift
		{
			get { return _shift; }
		}

		public Keys KeyChar
		{
			get { return _keyChar; }
		}

		public CommandButton Command
		{
			get { return _command; }
		}

		
		#endregion

		#region Public methods

		/// <summary>
		/// Joins the set modifiers with a plus sign in the order Ctrl, Alt, Shift, then appends a
		/// plus sign and the key's enum name; for example, Ctrl and Shift with Insert give
		/// Ctrl+Shift+Insert.
		/// </summary>
		public override string ToString()
		{
			string shortcutText = "";

			if (Ctrl)
			{
				shortcutText = "Ctrl";
			}
			if (Alt)
			{
				if (shortcutText != "")
				{
					shortcutText += "+";
				}
				shortcutText += "Alt";
			}
			if (Shift)
			{
				if (shortcutText != "")
				{
					shortcutText += "+";
				}
				shortcutText += "Shift";
			}

			shortcutText += "+" + _keyChar;

			return shortcutText;
		}

		#endregion
	}

	/// <summary>
	/// Several entries may share a command (Copy has Ctrl+C and Ctrl+Insert).
	/// </summary>
	internal static class ToolStripsShortcutManager
	{
		/// <summary>
		/// Order matters: every lookup scans from the front, so the first entry added for a command
		/// supplies its display text.
		/// </summary>
		private static List<ToolStripsShortcut> s_list = new List<ToolStripsShortcut>();

		static ToolStripsShortcutManager()
		{
			Add(Modifiers.Control, Keys.B, CommandButton.Bold);
			Add(Modifiers.Control, Keys.I, CommandButton.Italic);
			Add(Modifiers.Control, Keys.U, CommandButton.Underline);
			Add(Modifiers.Control, Keys.Z, CommandButton.Undo);
			Add(Modifiers.Control, Keys.Y, CommandButton.Redo);
			Add(Modifiers.Control, Keys.A, CommandButton.SelectAll);
			Add(Modifiers.Control, Keys.C, CommandButton.Copy);
			Add(Modifiers.Control, Keys.Insert, CommandButton.Copy);
			Add(Modifiers.Control, Keys.X, CommandButton.Cut);
			Add(Modifiers.Control, Keys.Delete, CommandButton.Cut);
			Add(Modifiers.Control, Keys.V, CommandButton.Paste);
			Add(Modifiers.ControlShift, Keys.Insert, CommandButton.Paste);
			Add(Modifiers.Control, Keys.Space, CommandButton.ClearFormatting);
			Add(Modifiers.Control, Keys.F, CommandButton.Find);
			Add(Modifiers.Control, Keys.H, CommandButton.Replace);
			Add(Modifiers.Control, Keys.P, CommandButton.Print);
			Add(Modifiers.Control, Keys.S, CommandButton.Save);
			Add(Modifiers.Control, Keys.N, CommandButton.New);
			Add(Modifiers.Control, Keys.O, CommandButton.Open);
		}

		private static void Add(Modifiers modifiers, Keys keyChar, CommandButton command)
		{
			// Each flag is true only when all bits of that Modifiers value are present in the
			// argument, so a combined value sets several flags.
			s_list.Add(new ToolStripsShortcut(((int)Modifiers.Control & (int)modifiers) == (int)Modifiers.Control,
				   ((int)Modifiers.Alt & (int)modifiers) == (int)Modifiers.Alt,
				   ((int)Modifiers.Shift & (int)modifiers) == (int)Modifiers.Shift,
				   keyChar,
				   command));
		}

		/// <summary>
		/// Copy returns Ctrl+C rather than Ctrl+Insert because that entry was added first; a
		/// command with no entry returns an empty string.
		/// </summary>
		public static string GetShortcutText(CommandButton button)
		{
			foreach (ToolStripsShortcut toolStripsShortcut in s_list)
			{
				if (toolStripsShortcut.Command == button)
				{
					return toolStripsShortcut.ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// All three modifier flags must match exactly, so Ctrl+Shift+C does not trigger Copy,
		/// while any of a command's entries may match.
		/// </summary>
		internal static bool TestKeystroke(bool control, bool alt, bool shift, Keys keyCode, CommandButton command)
		{
			foreach (ToolStripsShortcut toolStripsShortcut in s_list)
			{
				if (toolStripsShortcut.Command == command
				    && toolStripsShortcut.Ctrl == control
				    && toolStripsShortcut.Alt == alt
				    && toolStripsShortcut.Shift == shift
				    && keyCode == toolStripsShortcut.KeyChar)
				{
					return true;
				}
			}
			return false;
		}
	}
}
