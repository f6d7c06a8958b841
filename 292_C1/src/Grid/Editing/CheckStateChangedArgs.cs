/*
 * Carries the index of an item whose check state changed, with its new and old states, in
 * read-only fields set once by the constructor.
 */
using System;

namespace Grid.Editing
{

	// EventArgs for a check state change.
	internal class CheckStateChangedArgs : EventArgs
	{	
		public readonly System.Windows.Forms.CheckState NewState;
		public readonly System.Windows.Forms.CheckState OldState;
		public readonly int Index;
		public CheckStateChangedArgs(int index, System.Windows.Forms.CheckState newState, System.Windows.Forms.CheckState oldState)
		{this.Index = index;
			this.NewState = newState;
			this.OldState = oldState; 
		}

	}
}
