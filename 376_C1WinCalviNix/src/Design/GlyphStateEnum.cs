/*
 * Bit flags for a glyph's state. All (0x07) combines UnderMouse, Active and Visible.
 */
using System;

using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
    [Flags]
    internal enum GlyphStateEnum
    {
        None = 0x00,
        UnderMouse = 0x01,
        Active = 0x02,
        Visible = 0x04,
        All = 0x07
    }
}
