using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
	/// <summary>
	/// Immutable description of one toolbar shortcut: modifier flags, the key and the command it
	/// triggers. Fields are set once in the constructor.
	/// </summary>
	internal class ToolStripsShortcut
	{
		private readonly bool _ctrl;
		private readonly bool _alt;
		private readonly bool _shift;
		private readonly Keys _keyChar;
		private readonly CommandButton _command;

		//        Input Parameters:
		//    ctrl- flag that determines whether or not the Ctrl key has to be pressed with the accelerator keys
		//    alt- flag that determines whether or not the Alt key has to be pressed with the accelerator keys
		//    shift- flag that determines whether or not the Shift key has to be pressed with the accelerator keys
		//    keyChar- accelerator key. 
		public ToolStripsShortcut( bool ctrl, bool alt, bool shift, Keys keyChar, CommandButton command)
		{
			_ctrl= ctrl;
			_alt= alt;
			_shift= shift;
			_keyChar= keyChar;
			_command= command;
		}
		
		//return true if there is the flag to press with accelerator key Ctrl
		public bool Ctrl	   {   get   { return _ctrl; }		 }
		//return true if there is the flag to press with accelerator key Alt
		public bool Alt	   {   get   { return _alt; }	  }
		//return true if there is the flag to press with accelerator key Shift
		public bool Shift	   {   get   { return _shift; }	   }
		//Return the accelerator key. 
		public Keys KeyChar { get { return _keyChar; } }
		//Return the command for this Shortcut
		public CommandButton Command { get { return _command; } }
		//ToString override 
		public override string ToString()
		{
			// Modifiers are always written in the order Ctrl, Alt, Shift, joined by "+". Example:
			// ctrl and shift with Keys.B give "Ctrl+Shift+B".
			string shortcut="";
			if (Ctrl)
				shortcut="Ctrl";

			if (Alt)
			{
				if (shortcut!="")
					shortcut+="+";
				shortcut+="Alt";
			}

			if (Shift)
			{
				if (shortcut!="")
					shortcut+="+";
				shortcut+="Shift";
			}
			// The separator goes in only when a modifier was written, so a shortcut with no
			// modifiers shows just the key name.
			if (shortcut!="")
				shortcut+="+";
			// Uses the Keys enum name, so Keys.D1 shows as "D1", not "1".
			shortcut= shortcut+ _keyChar.ToString();
			return shortcut;
		}
	}
}
