using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides data for events that relate to the navigation bar.
	/// </summary>
	public class NavBarCancelEventArgs : System.ComponentModel.CancelEventArgs
	{
		/// <summary>
		/// Initializes a new instance of the NavBarCancelEventArgs class.
		/// </summary>
		/// <param name="newSelectedIndex">
		/// Value of the NewSelectedIndex property
		/// </param>
		/// <param name="newSelectedPanel">
		/// Value of the NewSelectedPanel property
		/// </param>
		/// <param name="cancel">
		/// Value of the Cancel property
		/// </param>
		public NavBarCancelEventArgs(int newSelectedIndex, C1NavBarPanel newSelectedPanel, bool cancel)
			: base(cancel)
		{
			// Both values describe the panel the pending change targets; the handler reads them
			// before deciding whether to set Cancel.
			NewSelectedIndex = newSelectedIndex;
			NewSelectedPanel = newSelectedPanel;
		}

		/// <summary>
		/// For ExpandingPanel and CollapsingPanel events, gets the index of panel being collapsed or expanded.
		/// </summary>
		public int NewSelectedIndex { get; private set; }

        /// <summary>
        /// For ExpandingPanel and CollapsingPanel events, gets panel being collapsed or expanded.
        /// </summary>
        public C1NavBarPanel NewSelectedPanel { get; private set; }
	}
}
