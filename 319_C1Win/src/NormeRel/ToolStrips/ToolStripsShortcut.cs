/*
 * Holds one keyboard shortcut for a toolbar command: a key, three modifier flags and the command
 * it triggers, which ToString turns into display text.
 */
using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
	internal class ToolStripsShortcut
	{
		private readonly bool ctrl;
		private readonly bool alt;
		private readonly bool shift;
		private readonly Keys keyChar;
		private readonly CommandButton command;

		public ToolStripsShortcut( bool ctrl, bool alt, bool shift, Keys keyChar, CommandButton command )
		{
			this.ctrl = ctrl;
			this.alt = alt;
			this.shift = shift;
			this.keyChar = keyChar;
			this.command = command;
		}

		public bool Ctrl
		{
			get
			{
				return ctrl;
			}
		}

		public bool Alt
		{
			get
			{
				return alt;
			}
		}

		public bool Shift
		{
			get
			{
				return shift;
			}
		}

		public Keys KeyChar
		{
			get
			{
				return keyChar;
			}
		}

		public CommandButton Command
		{
			get
			{
				return command;
			}
		}


		/// <summary>
		/// Joins the set modifiers with "+" and appends the key's enum name. Example: ctrl and
		/// shift with Keys.Insert give "Ctrl+Shift+Insert".
		/// </summary>
		public override string ToString()
		{
			string shortcut ="";
			if( Ctrl)
				shortcut = "Ctrl";

			if( Alt )
			{
				if( shortcut !="" )
					shortcut+="+";
				shortcut+= "Alt";
			}

			if( Shift )
			{
				if( shortcut !="" )
					shortcut+="+";
				shortcut+= "Shift";
			}

			shortcut = shortcut + "+" + keyChar.ToString();

			return shortcut;
		}

	}
}
