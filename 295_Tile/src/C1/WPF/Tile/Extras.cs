namespace C1.WPF.Tile
{
	/// <summary>
	/// Defines the directions a <see cref="System.Windows.Media.TranslateTransform"/> can take when a <see cref="C1Tile.BackSide"/> slides to its new position.
	/// </summary>
	/// <remarks>
	///   <para>The <see cref="SlideDirection"/> enumeration is used to indicate the desired directions a <see cref="C1Tile"/>  animation
	/// ought to use when sliding the <see cref="C1Tile.BackSide"/> into view. This value is actually used to create a <see cref="System.Windows.Media.TranslateTransform"/> on
	/// one of the axis and it's animated afterwards, giving the desired sliding effect to the <see cref="C1Tile"/>'s BackSide.</para>
	/// <para>Multiple directions can be combined using the bitwise-OR operator. By default, <see cref="C1Tile"/>s are configured so the directions
	/// are picked randomly out of the <see cref="All"/> values.</para>
	/// </remarks>
	[System.Flags]
	public enum SlideDirection
	{

		/// <summary>
		/// The <see cref="C1Tile"/> will slide from the upper edge of the tile to its final test position.
		/// </summary>
		Up = 0x01,

		/// <summary>
		/// The <see cref="C1Tile"/> will slide from the left edge of the tile to its final test position.
		/// </summary>
		Left = 0x02,

		/// <summary>
		/// The <see cref="C1Tile"/> will slide from the lower edge of the tile to its final test position.
		/// </summary>
		Down = 0x04,

		/// <summary>
		/// The <see cref="C1Tile"/> will slide from the right edge of the tile to its final test position.
		/// </summary>
		Right = 0x08,

		/// <summary>
		/// Allows the <see cref="C1Tile"/> to slide randomly through any edge of the tile to its final test position.
		/// </summary>
		All = 0x0F
	}

	/// <exclude />
	/// <summary>
	/// Indicates this element contains child elements which need to be loaded 
	/// asynchronously with a postponed binding operation
	/// </summary>
	public interface ILoadable
	{
		/// <summary>
		/// Indicate whether popup has been loaded
		/// </summary>
		/// <returns>
		/// True is element has been physically loaded
		/// </returns>
		bool IsLoaded
		{
			// Reports whether Load has already run, so callers can skip loading again.
			get;
		}
		/// <summary>
		/// Load the element if one is assigned
		/// with respect to given load mode setting
		/// </summary>
		/// <returns>
		/// True if the popup was loaded or has already been loaded, false if popup was skipped.
		/// </returns>
		bool Load();
	}
}
