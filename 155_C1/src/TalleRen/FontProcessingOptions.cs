using C1.FenleVel;

namespace C1.TalleRen
{
	/// <summary>
	/// Provides information about how to use fonts when producing the document.
	/// </summary>
	public class FontProcessingOptions : C1.FenleVel.FontProcessingOptions
	{
		#region Constants

		/// <summary>
		/// By default, the fonts actually used are embedded, so a generated document does not
		/// depend on which fonts are installed where it is opened.
		/// </summary>
		internal const FontHandling c_DefFontHandling = FontHandling.EmbedActualFonts;

		#endregion Constants

		#region Properties

		/// <summary>
		/// Gets or sets the default font handling for any font used.
		/// </summary>
		internal override FontHandling DefFontHandling
		{
			get { return c_DefFontHandling; }
		}

		#endregion Properties
	}
}
