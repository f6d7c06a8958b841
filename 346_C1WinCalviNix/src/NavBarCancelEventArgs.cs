using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.CalviNix
{
	#region NavBarCancelEventArgs and delegate

	/// <summary>
	/// Supplies information about a selected panel in a C1NavBar control.
	/// </summary>
	public class NavBarCancelEventArgs : CancelEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the NavBarCancelEventArgs class.
		/// </summary>
		/// <param name="newSelectedIndex">The index in the Panels collection of the new selected panel.</param>
		/// <param name="newSelectedPanel">The reference of the selected panel.</param>
		/// <param name="cancel">Value indicating if this selection should be cancel.</param>
		public NavBarCancelEventArgs(int newSelectedIndex, C1NavBarPanel newSelectedPanel, bool cancel)
			: base(cancel)
		{
			// The index and panel come from the caller as given; no check is made that the panel
			// sits at that index. Setting Cancel to true from a handler is how a subscriber vetoes
			// the selection.
			NewSelectedIndex = newSelectedIndex;
			NewSelectedPanel = newSelectedPanel;
		}

		/// <summary>
		/// Gets the index in the Panels collection of the new selected panel.
		/// </summary>
		public int NewSelectedIndex
		{
			// Read-only to handlers, so every subscriber sees the same proposed selection.
			get;
			private set;
		}
		
		/// <summary>
		/// Gets the new selected panel.
		/// </summary>
		public C1NavBarPanel NewSelectedPanel
		{
			get;
			private set;
		}
	}

	#endregion
}
