using System;

namespace C1.Win.GaldaZo
{
    /// <summary>
	/// Provides data for the up/down button click event.
	/// </summary>
	public class UpDownButtonClickEventArgs : EventArgs
	{
		#region internal constructor

		internal UpDownButtonClickEventArgs(int delta, bool done)
		{
			_delta = delta;
			_done = done;
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets a delta. Positive or negative, in integer.
		/// </summary>
		public int Delta
		{
			get
			{
				return _delta;
			}
		}

		/// <summary>
		/// Set to true to indicate that user events handle the increment/decrement logic. 
		/// The default speedup logic will not kick in in this case. 
		/// </summary>
		public bool Done
		{
			get
			{
				return _done;
			}
			set
			{
				_done = value;
			}
		}

		#endregion

		#region Private members

		/// <summary>
		/// The sign gives the direction. It is fixed at construction and read-only to handlers.
		/// </summary>
		private int _delta;
		/// <summary>
		/// Starts as given at construction. A handler sets it to take over the step from the default logic.
		/// </summary>
		private bool _done;

		#endregion
	}
}
