using System;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Implementation of a rotate action.
	/// </summary>
	internal class RotateAction : Action
	{
		/// <summary>
		/// Creates a new rotate action using given input parameters.
		/// </summary>
		public RotateAction(MouseButtons mouseButton,
						Keys keyModifier)
			: base("Rotate", mouseButton, keyModifier, ActionType.Rotate)
		{
		}
	}
}
