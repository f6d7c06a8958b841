/*
 * Carries an entry text and a Retry flag as event data. Both are settable, so a handler can change
 * the entry or the retry choice. Only this assembly can construct it.
 */
using System;

namespace C1.Win.C1List
{
	public class NotInListEventArgs : System.EventArgs
	{
		#region Fields
		private string _newEntry;
		private bool _retry;
		#endregion

		#region Constructor
		internal NotInListEventArgs(string newEntry, bool retry)
		{
			_newEntry = newEntry;
			_retry = retry;
		}
		#endregion

		#region Properties
		public string NewEntry
		{
			get{return _newEntry;}
			set{_newEntry = value;}
		}

		public bool Retry
		{
			get{return _retry;}
			set{_retry = value;}
		}
		#endregion
	}
}
