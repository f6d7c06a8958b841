using System;
using System.Drawing;

namespace C1.Win.Util
{
	/// <summary>
	/// Event arguments for the bounds changed event.
	/// </summary>
	public class BoundsChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The old value for the bounds.
		/// </summary>
		public Rectangle OldValue { get; }

		/// <summary>
		/// The new value for the bounds.
		/// </summary>
		public Rectangle NewValue { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="BoundsChangedEventArgs"/> class.
		/// </summary>
		/// <param name="oldValue">The old value for the bounds.</param>
		/// <param name="newValue">The new value for the bounds.</param>
		public BoundsChangedEventArgs(Rectangle oldValue, Rectangle newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}
	}
}
