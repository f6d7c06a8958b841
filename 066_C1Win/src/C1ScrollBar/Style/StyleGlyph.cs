using System;

namespace C1.Win.C1ScrollBar.Style
{
    /// <summary>
    /// Allows to set the glyph of the applicable character that follows the naming rule: (Arrow|Thumb)(Orientation)(GlyphType). 
    /// Orientation include: Up, Down, Left, Right, HThumbGrip and VThumbGrip.
    /// GlyphType include: Normal, Hot, Pressed, Disabled, and Hover. 
    /// </summary>
    [Serializable]
    public enum StyleGlyph
    {
        /// <summary>
        /// The glyph is not set.
        /// </summary>
        
        None,

        /// <summary>
        /// Sets the horizontal scroll bar left arrow glyph.
        /// </summary>
        ArrowLeft,

        /// <summary>
        /// Sets the horizontal scroll bar right arrow glyph.
        /// </summary>
        ArrowRight,

        /// <summary>
        /// Sets the vertical scroll bar up arrow glyph.
        /// </summary>
        ArrowUp,

        /// <summary>
        /// Sets the vertical scroll bar down arrow glyph.
        /// </summary>
        ArrowDown,

        /// <summary>
        /// Sets the horizontal scroll bar thumb grip glyph.
        /// </summary>
        HThumbGrip,

        /// <summary>
        /// Sets the vertical scroll bar thumb grip glyph.
        /// </summary>
        VThumbGrip
    }
}
