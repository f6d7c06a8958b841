using System;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Provides event data for List class events.
	/// </summary>
	internal class ListEventArgs : EventArgs
	{
		/// <summary>
		/// Both indices are stored as given; no check that they are in range or differ.
		/// </summary>
		private readonly int _from;
		private readonly int _to;

		internal ListEventArgs(int from, int to)
		{
			_from = from;
			_to = to;
		}

		/// <summary>
		/// Gets the index of an item which has been moved.
		/// </summary>
		public int From
		{
			get { return _from; } 
		}

		/// <summary>
		/// Gets the index of an item to which the source item has been moved.
		/// </summary>
		public int To
		{
			get { return _to; } 
		}
	}
}
