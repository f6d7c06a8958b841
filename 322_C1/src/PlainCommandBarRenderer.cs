using C1.Win.CalviNix;

/// <summary>
/// Adds nothing of its own; all drawing comes from Office2007BarRenderer for the given style.
/// </summary>
internal class PlainCommandBarRenderer : Office2007BarRenderer {
		/// <summary>
		/// Initializes a new instance of the <see cref="PlainCommandBarRenderer"/> class.
		/// </summary>
		/// <param name="style">Visual style for the <see cref="PlainCommandBarRenderer"/>.</param>
		public PlainCommandBarRenderer(VisualStyle style) : base(style) {
		}
}
