using System;

namespace C1.Framework
{
    // Written from their caller (DropDownFormBase.CreateParams): the Win32 window, extended and class styles it sets.

    [Flags]
    internal enum WindowStyle
    {
        MaximizeBox = 0x00010000,
        MinimizeBox = 0x00020000,
        ThickFrame = 0x00040000,
        ClipChildren = 0x02000000,
        ClipSiblings = 0x04000000,
        Child = 0x40000000
    }

    [Flags]
    internal enum WindowExtendedStyle
    {
        TopMost = 0x00000008,
        ToolWindow = 0x00000080,
        NoActivate = 0x08000000
    }

    [Flags]
    internal enum WindowClassStyle
    {
        SaveBits = 0x00000800,
        DropShadow = 0x00020000
    }
}
