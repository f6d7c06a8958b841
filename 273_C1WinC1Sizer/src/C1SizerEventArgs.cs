using System;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Provides information for the <see cref="C1Sizer.SplitterMoved"/>
	/// and <see cref="C1Sizer.SplitterMoving"/> events.
	/// </summary>
	public class C1SizerEventArgs : EventArgs
	{
		private Band _band;
		private int _x, _y;

		/// <summary>
		/// Created by the sizer while a splitter is dragged; the band is the row or column whose
		/// size the splitter changes.
		/// </summary>
		internal C1SizerEventArgs(int x, int y, Band band)
		{
			_x = x;
			_y = y;
			_band = band;
		}

		/// <summary>
		/// Gets the X coordinate of the splitter location.
		/// </summary>
		public int X { get { return _x; } }
		/// <summary>
		/// Gets the Y coordinate of the splitter location.
		/// </summary>
		public int Y { get { return _y; } }
		/// <summary>
		/// Gets the band that is about to be resized.
		/// </summary>
		public Band Band { get { return _band; } }
	}
}
