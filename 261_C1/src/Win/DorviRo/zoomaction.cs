using System;
using System.Windows.Forms;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Implementation of a zooming action.
	/// </summary>
	internal class ZoomAction : Action
	{
		/// <summary>
		/// Creates a new zooming action using given input parameters.
		/// </summary>
		public ZoomAction(MouseButtons mouse,
					Keys key)
			: base("Zoom", mouse, key, ActionType.Zoom)
		{
		}
	}
}
