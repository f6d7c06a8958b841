using System.Collections.Generic;
using C1.C1Zip;

namespace C1.TorveRex
{
    /// <summary>
    /// Specifies how to handle the display of a field in the document.
    /// </summary>
    public enum FieldVisibility
    {
        /// <summary>
        /// Specifies that the form field can be shown and printed.
        /// </summary>
        Visible = 0,

        /// <summary>
        /// Specifies that the form field is hidden.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// Specifies that the form field can be shown but not printed.
        /// </summary>
        VisibleNotPrintable = 2,

        /// <summary>
        /// Specifies that the form field is hidden but can be printed.
        /// </summary>
        HiddenPrintable = 3,
    }

    /// <summary>
    /// Values are consecutive codes, not bit flags, and must not be combined.
    /// </summary>
    internal enum PdfFieldType
    {
        None = 0x0,
        PushButton = 0x1,
        CheckBox = 0x2,
        RadioButton = 0x3,
        Text = 0x4,
        List = 0x5,
        Combo = 0x6,
        Signature = 0x7,
    }

    /// <summary>
    /// Appearance states of a field; the push states apply to buttons, Checked and Empty to check
    /// boxes and radio buttons.
    /// </summary>
    internal enum FieldViewType
    {
        Default = 0,
        PushUp = 1,
        PushRoll = 2,
        PushDown = 3,
        Checked = 4,
        Empty = 5
    }

    /// <summary>
    /// Specifies border style for form field.
    /// </summary>
    public enum FieldBorderStyle
    {
        /// <summary>
        /// Specifies a solid border.
        /// </summary>
        Solid = 0,

        /// <summary>
        /// Specifies a dash border.
        /// </summary>
        Dashed = 1,

        /// <summary>
        /// Specifies a border with a 3D look with all four edges beveled.	
        /// </summary>
        Beveled = 2,

        /// <summary>
        /// Specifies a border with a 3D look with all four edges inset.
        /// </summary>
        Inset = 3,

        /// <summary>
        /// Specifies a border where only the bottom is painted as a line.
        /// </summary>
        Underline = 4,
    }

    /// <summary>
    /// Specifies border width for form field.
    /// </summary>
    public enum FieldBorderWidth
    {
        /// <summary>
        /// No border.
        /// </summary>
        None = 0,

        /// <summary>
        /// One pixel.
        /// </summary>
        Thin = 1,

        /// <summary>
        /// Two pixels.
        /// </summary>
        Medium = 2,

        /// <summary>
        /// Three pixels.
        /// </summary>
        Thick = 3
    }
}
