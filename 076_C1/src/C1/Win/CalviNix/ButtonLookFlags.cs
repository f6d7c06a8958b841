/*
 * Bit flags in which TextAndImage equals Text | Image, and Control is a separate bit, 4.
 */
namespace C1.Win.CalviNix
{
    using System;

    [Flags]
    public enum ButtonLookFlags
    {
        Default = 0,
        Text = 1,
        Image = 2,
        TextAndImage = 3,
        Control = 4,
    }
}
