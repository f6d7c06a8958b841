using System;

namespace C1.Xaml.Word
{
    /// <summary>
    /// Written from its callers (StringFormat and the document's text drawing): the layout options a
    /// <see cref="StringFormat"/> carries, combined as bits.
    /// </summary>
    [Flags]
    public enum StringFormatFlags
    {
        /// <summary>Text runs right to left.</summary>
        DirectionRightToLeft = 1,
        /// <summary>Text runs vertically.</summary>
        DirectionVertical = 2,
        /// <summary>Text may draw outside its layout rectangle.</summary>
        NoClip = 0x4000,
        /// <summary>Text is not wrapped to the layout rectangle.</summary>
        NoWrap = 0x1000,
    }
}
