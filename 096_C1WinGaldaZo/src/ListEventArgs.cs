using System;
namespace C1.Win.GaldaZo
{
	/// <summary>
	///		Provides arguments for the list events.
	/// </summary>
	internal class ListEventArgs : EventArgs
	{
		private readonly int _from;
		private readonly int _to;

		/// <summary>
		/// Carries the old and new position of a list item.
		/// </summary>
		internal ListEventArgs( int from, int to )
		{
			_from = from;
			_to = to;
		}

		/// <summary>
		///		Original state of the list item.
		/// </summary>
		public int From
		{
			get 
            { 
                return _from; 
            }
		}

		/// <summary>
		///		New state of the list item.
		/// </summary>
		public int To
		{
			get 
            { 
                return _to; 
            }
		}
    }
}
