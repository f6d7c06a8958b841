namespace C1.BarCode
{
	/// <summary>
	/// Size of TwoDimension code
	/// </summary>
	public class WholeSize
	{
		/// <summary>
		/// constructor
		/// </summary>
		public WholeSize( )
		{
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="wholeWidth">whole width will be </param>
		/// <param name="wholeHeight">whole height will be</param>
		public WholeSize( float wholeWidth, float wholeHeight )
		{
			// Pixel values stored as given; no range check.
			_wholeWidth = wholeWidth;
			_wholeHeight = wholeHeight;
		}

		private float _wholeWidth;
		/// <summary>
		/// 2D Code whole Width(pixel)
		/// </summary>
		public float WholeWidth
		{
			get
			{
				return _wholeWidth;
			}
			set
			{
				_wholeWidth = value;
			}
		}

		private float _wholeHeight;
		/// <summary>
		/// 2D Code whole Height(pixel)
		/// </summary>
		public float WholeHeight
		{
			get
			{
				return _wholeHeight;
			}
			set
			{
				_wholeHeight = value;
			}
		}
	}//class
}//namespace
