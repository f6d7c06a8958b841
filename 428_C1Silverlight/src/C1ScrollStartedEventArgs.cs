using System.Windows;

namespace C1.Silverlight
{
	/// <summary>
	/// Provides data for the scroll started event.
	/// </summary>
	public class C1ScrollStartedEventArgs : C1ScrollEventArgs
	{
		#region Constructor

		/// <summary>
		/// Creates a new instance of the
		/// <see cref="C1ScrollStartedEventArgs"/> class.
		/// </summary>
		/// <param name="helper">ScrollHelper.</param>
		/// <param name="originalArgs">Original event args.</param>
		/// <param name="pointerType">Pointer device kind.</param>
		internal C1ScrollStartedEventArgs(C1ScrollHelper helper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
			: base(helper, originalArgs, pointerType)
		{
		}
		#endregion
	}
}
