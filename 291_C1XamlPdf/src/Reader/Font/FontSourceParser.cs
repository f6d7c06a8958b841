namespace C1.Xaml.Pdf.Reader.Font
{
	/// <summary>
	/// Font data extarction from font program can be implemented in this class.
	/// </summary>
	internal abstract class FontSourceParser
	{
		/// <summary>
		/// OpenType and CFF-OpenType parses have internal FontSourceReader that are used during data parsing.
		/// </summary>
		protected FontSourceReader _reader;

		/// <summary>
		/// Being private, this forces every subclass to pass font data, so _reader is never left
		/// unset.
		/// </summary>
		private FontSourceParser() { }

		public FontSourceParser(byte[] data)
		{
			_reader = new FontSourceReader(data);
		}


		#region Outlines

		//It should takes just glyph index, not code, because font program is already initialized and its cmap subtable is used to get index from code.

		/// <summary>
		/// Returns Vector by ushort stored code.
		/// </summary>
		/// <param name="glyphIndex">The index of the glyph to retrieve the outline for. This is not the Unicode code, but typically comes from another table in the font format, such as the cmap table.</param>
		/// <param name="fontsize">Size of the font.</param>
		public abstract C1.Xaml.Pdf.Reader.Font.Shape.C1PathGeometry GetGlyphOutlines(ushort glyphIndex, double fontsize);
		#endregion

		#region Advanced widths

		/// <summary>
		/// Takes a glyph index such as one from TrueTypeFont.GetGlyphId, never a character code.
		/// </summary>
		internal abstract double GetAdvancedWidth(ushort glyphIndex);
		#endregion //Widths

	}
}
