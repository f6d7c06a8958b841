using System.Drawing;

/// <summary>
/// Provides methods to get a paintable area.
/// </summary>
internal interface IRegionProvider
{
    /// <summary>
    /// Gets disposable region.
    /// </summary>
    /// <returns>Returns <see cref="Region"/>.</returns>
    Region GetDisposableRegion();

    /// <summary>
    /// Gets paintable rectangles.
    /// </summary>
    /// <returns>Returns an array of <see cref="Rectangle"/>.</returns>
    Rectangle[] GetRectangles();
}
