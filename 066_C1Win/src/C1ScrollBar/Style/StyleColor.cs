using System;

namespace C1.Win.C1ScrollBar.Style
{
    /// <summary>
    /// Allows to set the color properties of the applicable characters that follow the same naming rule: (Button|Thumb)(ButtonType)(StateType). 
    /// ButtonType include: ArrowGlyph, ButtonBorder, ButtonCorner, ThumbBorder, ThumbCorner, and ThumbGrip.
    /// StateType include: Normal, Hot, Pressed, Disabled, and Hover. 
    /// </summary>
    [Serializable]
    public enum StyleColor
    {
        /// <summary>
        /// The color is not set.
        /// </summary>
        None,

        /// <summary>
        /// Sets the normal arrow glyph color.
        /// </summary>
        ArrowGlyphNormal,

        /// <summary>
        /// Sets the hot arrow glyph color.
        /// </summary>
        ArrowGlyphHot,

        /// <summary>
        /// Sets the pressed arrow glyph color.
        /// </summary>
        ArrowGlyphPressed,

        /// <summary>
        /// Sets the disabled arrow glyph color.
        /// </summary>
        ArrowGlyphDisabled,

        /// <summary>
        /// Sets the hover (mouse hover on it) arrow glyph color.
        /// </summary>
        ArrowGlyphHover,

        /// <summary>
        /// Sets the normal button border color.
        /// </summary>
        ButtonBorderNormal,

        /// <summary>
        /// Sets the hot button border color.
        /// </summary>
        ButtonBorderHot,

        /// <summary>
        /// Sets the pressed button border color.
        /// </summary>
        ButtonBorderPressed,

        /// <summary>
        /// Sets the disabled button border color.
        /// </summary>
        ButtonBorderDisabled,

        /// <summary>
        /// Sets the hover (mouse hover on it) button border color.
        /// </summary>
        ButtonBorderHover,

        /// <summary>
        /// Sets the normal button corner color. This attribute works only if the ButtonCorners is greater than (0,0).
        /// </summary>
        ButtonCornerNormal,

        /// <summary>
        /// Sets the hot button corner color. This attribute works only if the ButtonCorners is greater than (0,0).
        /// </summary>
        ButtonCornerHot,

        /// <summary>
        /// Sets the pressed button corner color. This attribute works only if the ButtonCorners is greater than (0,0).
        /// </summary>
        ButtonCornerPressed,

        /// <summary>
        /// Sets the disabled button corner color. This attribute works only if the ButtonCorners is greater than (0,0).
        /// </summary>
        ButtonCornerDisabled,

        /// <summary>
        /// Sets the hover (mouse hover on it) button corner color. This attribute works only if the ButtonCorners is greater than (0,0).
        /// </summary>
        ButtonCornerHover,

        /// <summary>
        /// Sets the normal thumb border color.
        /// </summary>
        ThumbBorderNormal,

        /// <summary>
        /// Sets the hot thumb border color.
        /// </summary>
        ThumbBorderHot,

        /// <summary>
        /// Sets the pressed thumb border color.
        /// </summary>
        ThumbBorderPressed,

        /// <summary>
        /// Sets the hover (mouse hover on it) thumb border color.
        /// </summary>
        ThumbBorderHover,

        /// <summary>
        /// Sets the normal thumb corner color. This attribute works only if the ThumbCorners is greater than (0,0).
        /// </summary>
        ThumbCornerNormal,

        /// <summary>
        /// Sets the hot thumb corner color. This attribute works only if the ThumbCorners is greater than (0,0).
        /// </summary>
        ThumbCornerHot,

        /// <summary>
        /// Sets the pressed thumb corner color. This attribute works only if the ThumbCorners is greater than (0,0).
        /// </summary>
        ThumbCornerPressed,

        /// <summary>
        /// Sets the hover (mouse hover on it) thumb corner color. This attribute works only if the ThumbCorners is greater than (0,0).
        /// </summary>
        ThumbCornerHover,

        /// <summary>
        /// Sets the normal thumb grip color.
        /// </summary>
        ThumbGripNormal,

        /// <summary>
        /// Sets the hot thumb grip color.
        /// </summary>
        ThumbGripHot,

        /// <summary>
        /// Sets the pressed thumb grip color.
        /// </summary>
        ThumbGripPressed,

        /// <summary>
        /// Sets the hover (mouse hover on it) thumb grip color.
        /// </summary>
        ThumbGripHover
    }
}
