/*
 * Carries an entry text and a Reposition flag as event data. Both are settable, so handlers can
 * change the values the raising code passes in. The constructor is internal, so only this assembly
 * creates instances.
 */
using System;

namespace C1.Win.C1List
{
	public class MismatchEventArgs : System.EventArgs
	{
		#region Fields
		private string _newEntry;
		private bool _reposition;
		#endregion

		#region Constructor
		internal MismatchEventArgs(string newEntry, bool reposition)
		{
			_newEntry = newEntry;
			_reposition = reposition;
		}
		#endregion

		#region Properties
		public string NewEntry
		{
			get{return _newEntry;}
			set{_newEntry = value;}
		}

		public bool Reposition
		{
			get{return _reposition;}
			set{_reposition = value;}
		}
		#endregion
	}
}
