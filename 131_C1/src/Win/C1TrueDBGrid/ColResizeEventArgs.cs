using System;

namespace C1.Win.C1TrueDBGrid
{
	/// <summary>
	/// Contains data that provides the ColResize event.
	/// </summary>
	public class ColResizeEventArgs : EventArgs
	{
		private int _colIndex;
		private bool _cancel;

		private C1DisplayColumn	_dc;

		/// <summary>
		/// Cancel starts false, so a resize goes ahead unless a handler sets it to true.
		/// </summary>
		internal ColResizeEventArgs (int colindex, C1DisplayColumn dc)
		{
			_colIndex = colindex;
			_dc = dc;
		}

		/// <summary>
		/// Gets the index of the column being resized.
		/// </summary>
		public int ColIndex
		{
			get
			{
				return _colIndex;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the resize operation should be aborted.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}

		/// <summary>
		/// Gets the display column being resized.
		/// </summary>
		public C1DisplayColumn Column 
		{
			get
			{
				return _dc;
			}
		}
	}
}
