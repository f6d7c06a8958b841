namespace Win.LandeRo
{
	/// <summary>
	/// Arguments for the event raised when a suggestion is added to the suggestion list.
	/// </summary>
	public class SuggestionEventArgs : System.EventArgs
	{
		#region Private Fields

		private int m_Index;
		private bool m_Cancel;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the SuggestionEventArgs class.
		/// </summary>
		public SuggestionEventArgs()
		{
			// Index starts at -1 so a default-constructed argument refers to no suggestion in the
			// list.
			m_Index = -1;
			m_Cancel = false;
		}

		/// <summary>
		/// Initializes a new instance of the SuggestionEventArgs class based on the specified index and cancel values.
		/// </summary>
		/// <param name="index">Index for the argument.</param>
		/// <param name="cancel">Cancel value for the argument.</param>
		public SuggestionEventArgs(int index , bool cancel)
		{
			// Index is the position of the newly added suggestion in the suggestion list, which is
			// the list count minus one when raised by the engine.
			m_Index = index;
			m_Cancel = cancel;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether to cancel the other execution of the suggestion event.
		/// </summary>
		public bool Cancel
		{
			get { return m_Cancel; }
			set { m_Cancel = value; }
		}

		/// <summary>
		/// Gets the current index of suggestion.
		/// </summary>
		public int Index
		{
			get { return m_Index; }
			set { m_Index = value; }
		}

		#endregion
	}
}
