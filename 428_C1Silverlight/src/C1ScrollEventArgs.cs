using System.Windows;

namespace C1.Silverlight
{
	/// <summary>
	/// The base event that is raised for scroll events.
	/// </summary>
	public abstract class C1ScrollEventArgs : GaldaZoEventArgs
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="C1ScrollEventArgs"/> class.
		/// </summary>
		/// <param name="scrollHelper">ScrollHelper.</param>
		/// <param name="originalArgs">Original event args.</param>
		/// <param name="pointerType">Pointer device kind.</param>
		internal C1ScrollEventArgs(C1ScrollHelper scrollHelper, RoutedEventArgs originalArgs, C1PointerDeviceType pointerType)
			: base(originalArgs, pointerType)
		{
			// Lets derived args call back into the helper that raised them, as
			// C1ScrollDeltaEventArgs.Complete does.
			ScrollHelper = scrollHelper;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the C1ScrollHelper that manipulation is using.
		/// </summary>
		internal C1ScrollHelper ScrollHelper { get; private set; }
		#endregion
	}
}
