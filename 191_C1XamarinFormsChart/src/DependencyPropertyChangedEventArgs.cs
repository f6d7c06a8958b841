using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
	/// <summary>
	/// Holds the new value of a changed property.
	/// </summary>
	public class DependencyPropertyChangedEventArgs
	{
		/// <summary>
		/// Internal, so only code inside the library can read the new value.
		/// </summary>
		internal object NewValue;

		/// <summary>
		/// Initializes a new instance of the <see cref="DependencyPropertyChangedEventArgs"/> class.
		/// </summary>
		/// <param name="newValue">The new value of the property.</param>
		public DependencyPropertyChangedEventArgs(object newValue)
		{
			this.NewValue = newValue;
		}
	}
}
