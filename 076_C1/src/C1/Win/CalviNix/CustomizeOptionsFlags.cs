/*
 * Bit flags shown through ToolBarCustomizeOptionsConverter; AllowAll is 15, the OR of the four
 * lowest Allow bits, so it does not include the bits 16 and 32.
 */
namespace C1.Win.CalviNix
{
    using System;
    using System.ComponentModel;

    [Flags]
    [TypeConverter(typeof(ToolBarCustomizeOptionsConverter))]
    public enum CustomizeOptionsFlags
    {
        AllowNone = 0,
        AllowDelete = 1,
        AllowAddItem = 2,
        AllowRemoveItem = 4,
        AllowToggleCustomizeButton = 8,
        AllowAll = 15,
        AllowToolbarItemsCustomization = 16,
        HideCustomizeOption = 32,
    }
}
