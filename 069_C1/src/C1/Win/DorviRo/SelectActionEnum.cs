using System;

namespace C1.Win.DorviRo
{
	/// <summary>
	/// Controls the action that selects and highlights data points in the plot area.
	/// </summary>
	public enum SelectActionEnum
	{
		/// <summary>
		/// Single point selection occurs when the mouse is moved over a data point.
		/// </summary>
		MouseOver,
		/// <summary>
		/// Single point selection occurs when the left button on the mouse is clicked.
		/// </summary>
		Click
	}
}
