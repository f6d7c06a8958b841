// Written from its callers (354's cell borders: BorderInfo, CompositeBorder, PenBorder draw in colour or, for a
// grayscale image of the grid, with their brushes and pens turned gray through 087's CellPainter).
namespace C1.Win.BrateTra
{
    /// <summary>How cells are drawn: in their colours or in shades of gray.</summary>
    public enum DrawColorMode
    {
        /// <summary>In the cells' own colours.</summary>
        Color,
        /// <summary>In shades of gray.</summary>
        Grayscale,
    }
}
