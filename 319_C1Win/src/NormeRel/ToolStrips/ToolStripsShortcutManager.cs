/*
 * Keeps a fixed list of keyboard shortcuts for toolbar commands, filled once by the static
 * constructor. GetShortcutText gives the display text for a command, and TestKeystroke checks
 * whether a key press matches one of its shortcuts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
	internal static class ToolStripsShortcutManager
	{
		static private List<ToolStripsShortcut> shortcuts = new List<ToolStripsShortcut>();

		/// <summary>
		/// Returns the first shortcut added for the command, so Copy shows "Ctrl+C" rather than its
		/// Insert form; a command with no shortcut gives an empty string.
		/// </summary>
		public static string GetShortcutText(CommandButton button)
		{
			foreach( ToolStripsShortcut ts in shortcuts )
				if( ts.Command == button) 
					return ts.ToString();

			return "";
		}

		/// <summary>
		/// Turns the Modifiers flags into the three separate booleans that ToolStripsShortcut
		/// stores.
		/// </summary>
		static private void Add( Modifiers modifiers, Keys keyChar, CommandButton command )
		{
			shortcuts.Add( new ToolStripsShortcut( (Modifiers.Control & modifiers) == Modifiers.Control,
				(Modifiers.Alt & modifiers) == Modifiers.Alt, 
                (Modifiers.Shift & modifiers) == Modifiers.Shift, keyChar, command ));
		}


		#region TestKeystroke
		/// <summary>
		/// Every modifier must match exactly, so Ctrl+Shift+B does not match the Ctrl+B Bold
		/// shortcut; any of a command's shortcuts can match.
		/// </summary>
		internal static bool TestKeystroke( bool control, bool alt, bool shift, 
			Keys keyCode, CommandButton command )
		{
			foreach( ToolStripsShortcut ts in shortcuts )
				if( ts.Command == command && ts.Ctrl == control && ts.Alt == alt && ts.Shift == shift && keyCode == ts.KeyChar ) 
					return true;

			return false;
		}
		#endregion


		/// <summary>
		/// Commands may appear more than once, as Copy, Cut and Paste do; the first one listed for
		/// a command is the one GetShortcutText shows.
		/// </summary>
		static ToolStripsShortcutManager()
		{
			Add( Modifiers.Control, Keys.B, CommandButton.Bold );
			Add( Modifiers.Control, Keys.I, CommandButton.Italic);
			Add( Modifiers.Control, Keys.U, CommandButton.Underline );

			Add( Modifiers.Control, Keys.Z, CommandButton.Undo );
			Add( Modifiers.Control, Keys.Y, CommandButton.Redo );
			Add( Modifiers.Control, Keys.A, CommandButton.SelectAll );

			Add( Modifiers.Control, Keys.C, CommandButton.Copy );
			// Ctrl+Insert is the alternative Copy shortcut; Paste uses Ctrl+Shift+Insert below.
			Add( Modifiers.Control, Keys.Insert, CommandButton.Copy );
			Add( Modifiers.Control, Keys.X, CommandButton.Cut );
			Add( Modifiers.Control, Keys.Delete, CommandButton.Cut );
			Add( Modifiers.Control, Keys.V, CommandButton.Paste );
			Add( Modifiers.ControlShift, Keys.Insert, CommandButton.Paste );
			Add( Modifiers.Control, Keys.Space, CommandButton.ClearFormatting );

			Add( Modifiers.Control, Keys.F, CommandButton.Find );
			Add( Modifiers.Control, Keys.H, CommandButton.Replace );
			
			Add( Modifiers.Control, Keys.P, CommandButton.Print );
			
			Add( Modifiers.Control, Keys.S, CommandButton.Save);

			Add( Modifiers.Control, Keys.N, CommandButton.New );
			Add( Modifiers.Control, Keys.O, CommandButton.Open );
		}
	}
}
