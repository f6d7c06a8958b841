using System;

namespace C1.Win.C1List
{
	/// <summary>
	/// Provides data for the C1Combo.NotInList event.
	/// </summary>
	public class NotInListEventArgs : EventArgs
	{
		private string _newEntry;
		private bool _retry;

		/// <summary>
		/// Instances are built only inside the library; handlers change the outcome through the
		/// setters.
		/// </summary>
		internal NotInListEventArgs( string newEntry, bool retry )
		{
			_newEntry = newEntry;
			_retry = retry;
		}

		/// <summary>
		///		Gets or sets the entered text.
		/// </summary>
		public string NewEntry
		{
			get { return _newEntry; }
			set { _newEntry = value; }
		}
    
		/// <summary>
		///		Gets or sets a boolean value specifying whether the user is
		///		permitted to correct input before closing the combo.
		/// </summary>
		public bool Retry
		{
			// The raising code reads this back after the handlers run.
			get { return _retry; }
			set { _retry = value; }
		}
	}

	/// <summary>
	/// Provides data for the C1Combo.Mismatch event.
	/// </summary>
	public class MismatchEventArgs : EventArgs
	{
		private string _newEntry;
		private bool _reposition;

		/// <summary>
		/// Instances are built only inside the library; handlers may change NewEntry and Reposition
		/// before the combo reads them.
		/// </summary>
		internal MismatchEventArgs( string newEntry, bool reposition )
		{
			_newEntry = newEntry;
			_reposition = reposition;
		}
    
		/// <summary>
		///		Gets or sets the entered text.
		/// </summary>
		public string NewEntry
		{
			get { return _newEntry; }
			set { _newEntry = value; }
		}
    
		/// <summary>
		///		Gets or sets a boolean value specifying whether the
		///		C1Combo should reposition its dropdown based on the new
		///		text.
		/// </summary>
		public bool Reposition
		{
			get { return _reposition; }
			set { _reposition = value; }
		}
	}
}
