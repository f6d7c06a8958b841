using System.ComponentModel;
using UIKit;
using Foundation;
using CoreGraphics;


namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents an object that supports custom style.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IStyleProvider
	{
		/// <summary>
		/// A null name asks for the main style. Shape also answers "Content" with the style for its
		/// text.
		/// </summary>
		_Style GetStyle(string name = null);

		void SetStyle(_Style style, string name);
	}
}
