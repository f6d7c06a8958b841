using System.Windows;

namespace C1.Silverlight
{
	/// <summary>
	/// Provides data for the scroll delta event.
	/// </summary>
	public class C1ScrollDeltaEventArgs : C1ScrollEventArgs
	{
		#region Constructor

		/// <summary>
		/// Creates a new instance of the
		/// <see cref="C1ScrollDeltaEventArgs"/> class.
		/// </summary>
		/// <param name="helper">ScrollHelper.</param>
		/// <param name="originalArgs">Original event args.</param>
		/// <param name="pointerType">Pointer device kind.</param>
		/// <param name="deltaScroll">Delta scroll value.</param>
		/// <param name="cumulativeScroll">Cumulative scroll value.</param>
		internal C1ScrollDeltaEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType, double deltaScroll, double cumulativeScroll)
			: base(helper, originalArgs, pointerType)
		{
			// In continuous mode deltaScroll is one frame's catch-up step; otherwise it is the raw
			// wheel delta.
			DeltaScroll = deltaScroll;
			CumulativeScroll = cumulativeScroll;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Represents a change in the scrolled amount.
		/// </summary>
		public double DeltaScroll { get; private set; }

		/// <summary>
		/// The total amount of this scroll operation.
		/// </summary>
		public double CumulativeScroll { get; private set; }
		#endregion

		#region Public Methods
		/// <summary>
		/// Completes scroll operation.
		/// </summary>
		public void Complete()
		{
			// Lets a ScrollDelta handler end the operation early. Completed is raised with null
			// original args and the total so far; after the operation has ended this does nothing.
			ScrollHelper.Complete(null);
		}
		#endregion
	}
}
