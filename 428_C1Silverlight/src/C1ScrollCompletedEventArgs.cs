using System.Windows;

namespace C1.Silverlight
{
	/// <summary>
	/// Provides data for the scroll completed event.
	/// </summary>
	public class C1ScrollCompletedEventArgs : C1ScrollEventArgs
	{
		#region Constructor

		/// <summary>
		/// Creates a new instance of the
		/// <see cref="C1ScrollCompletedEventArgs"/> class.
		/// </summary>
		/// <param name="helper">ScrollHelper.</param>
		/// <param name="originalArgs">Original event args.</param>
		/// <param name="pointerType">Pointer device kind.</param>
		/// <param name="cumulativeScroll">Cumulative scroll value.</param>
		internal C1ScrollCompletedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, double cumulativeScroll)
			: base(helper, originalArgs, pointerType)
		{
			// The sum of the deltas raised in this operation. In continuous mode, or after an
			// early Complete, it can fall short of the summed wheel deltas.
			CumulativeScroll = cumulativeScroll;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The total amount of this scroll operation.
		/// </summary>
		public double CumulativeScroll { get; private set; }
		#endregion
	}
}
