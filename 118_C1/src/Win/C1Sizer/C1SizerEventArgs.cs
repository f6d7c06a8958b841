using System;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Provides data for the events that refer to a band at a given position.
	/// </summary>
	public class C1SizerEventArgs : EventArgs
	{
		/// <summary>
		/// There are only getters and the constructor is internal, so the band and coordinates keep
		/// the values this assembly gave them.
		/// </summary>
		private Band band;
		private int x;
		private int y;

		/// <summary>
		/// Initializes a new instance of a <see cref="C1SizerEventArgs"/> class.
		/// </summary>
		/// <param name="x">Horizontal coordinate.</param>
		/// <param name="y">Vertical coordinate.</param>
		/// <param name="band">Band at the given position.</param>
		internal C1SizerEventArgs(int x, int y, Band band)
		{
			this.x = x;
			this.y = y;
			this.band = band;
		}

		/// <summary>
		/// Gets the horizontal coordinate.
		/// </summary>
		public int X
		{
			get
			{
				return x;
			}
		}

		/// <summary>
		/// Gets the vertical coordinate.
		/// </summary>
		public int Y
		{
			get
			{
				return y;
			}
		}

		/// <summary>
		/// Gets the band at the given position.
		/// </summary>
		public Band Band
		{
			get
			{
				return band;
			}
		}
	}
}
