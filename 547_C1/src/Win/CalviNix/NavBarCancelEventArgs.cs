using System;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides data for the stack panel selected event such as selected index, selected panel, and Cancel property.
	/// </summary>	
	public class NavBarCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NavBarCancelEventArgs"/> class.
		/// </summary>
		/// <param name="newSelectedIndex">Index of the new selected panel.</param>
		/// <param name="newSelectedPanel">Reference to the new selected panel.</param>
		/// <param name="cancel">A value indicating whether the event should be canceled.</param>
		public NavBarCancelEventArgs(int newSelectedIndex, C1NavBarPanel newSelectedPanel, bool cancel) : base(cancel)
		{
			// The base constructor receives the initial Cancel value; handlers set Cancel to true
			// to veto the selection of NewSelectedPanel at NewSelectedIndex.
			NewSelectedIndex = newSelectedIndex;
			NewSelectedPanel = newSelectedPanel;
		}

		/// <summary>
		/// Index of the new selected panel.
		/// </summary>
		public int NewSelectedIndex { get; private set; }

		/// <summary>
		/// Reference to the new selected panel.
		/// </summary>
		public C1NavBarPanel NewSelectedPanel { get; private set; }
	}
}
