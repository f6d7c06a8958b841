using System;
using System.ComponentModel;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Converts brushes to strings and back.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IBrushConverter
	{
		/// <summary>
		/// The brush is typed as object, so implementations must check its runtime type.
		/// </summary>
		string Convert(object brush);

		object ConvertBack(string s);
	}
}
