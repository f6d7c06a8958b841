namespace C1.Win.C1List.Styles {
	using System;

	// Styles - event arguments class

	internal class GridStyleEventArgs : EventArgs {
		/// <summary>
		/// Holds the flags of the style attributes that changed.
		/// </summary>
		internal AttributeFlags prop;
		internal GridStyleEventArgs(AttributeFlags e) {
			prop = e;
		}
	}

	/// <summary>
	/// Used to communicate that a particular <see cref="BaseStyle">BaseStyle</see> has changed.
	/// </summary>
	internal class StyleEventArgs : EventArgs {

		/// <summary>
		/// Gets the style that has changed.
		/// </summary>
		internal readonly BaseStyle style;
		/// <summary>
		/// Identifies which style raised the change.
		/// </summary>
		internal StyleEventArgs(BaseStyle s) {
			style = s;
		}
	}
}
