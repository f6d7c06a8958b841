using System.Windows.Forms;



/// <summary>
/// Glyph store that keeps glyph rectangles in step with the designed control.
/// </summary>
internal interface IEnableUIProvider
{
    /// <summary>
    /// Refreshes the rectangles of all glyphs.
    /// </summary>
    void RefreshGlyphList();

    /// <summary>
    /// Updates the rectangles of all glyphs.
    /// </summary>
    void UpdateGlyphsPositions();

    /// <summary>
    /// Processing mouse up.
    /// </summary>
    void OnMouseUp(MouseEventArgs e);

    /// <summary>
    /// Tells whether the design-time UI is currently turned on.
    /// </summary>
    bool GetEnableUI();
}
