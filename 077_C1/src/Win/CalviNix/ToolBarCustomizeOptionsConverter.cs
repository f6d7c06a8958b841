/*
 * Binds FlagsConverter to CustomizeOptionsFlags through a fixed table, so the designer shows each
 * customize option as an expandable child property. Because every row is of kind Property, the
 * table offers no drop-down standard values.
 */
namespace C1.Win.CalviNix
{
    /// <summary>
    /// Represents a type converter for the CustomizeOptions property.
    /// </summary>
    internal class ToolBarCustomizeOptionsConverter : FlagsConverter
    {
        public ToolBarCustomizeOptionsConverter()
            : base(typeof(CustomizeOptionsFlags), s_flagsCustomize)
        {
        }

        /// <summary>
        /// Columns are: flag, support kind, a boolean, display string, and icon. GetProperties
        /// passes the whole table to the update validator as PropertyData. Only the first and last
        /// rows carry true and an icon.
        /// </summary>
        internal static readonly object[,] s_flagsCustomize = new object[,]
        {
			{CustomizeOptionsFlags.AllowNone, ConverterSupportKind.Property,
				true, CommandStrings.Strings.CustOptionsFlagsNone, CustomizeOptionIcons.Top},
			{CustomizeOptionsFlags.AllowDelete, ConverterSupportKind.Property,
				false, CommandStrings.Strings.CustOptionsFlagsDelete, null},
			{CustomizeOptionsFlags.AllowAddItem, ConverterSupportKind.Property,
				false, CommandStrings.Strings.CustOptionsFlagsAddItem, null},
			{CustomizeOptionsFlags.AllowRemoveItem, ConverterSupportKind.Property,
				false, CommandStrings.Strings.CustOptionsFlagsRemoveItem, null},
			{CustomizeOptionsFlags.AllowToggleCustomizeButton, ConverterSupportKind.Property,
				false, CommandStrings.Strings.CustOptionsFlagsCustomize, null},
			{CustomizeOptionsFlags.HideCustomizeOption, ConverterSupportKind.Property,
				false, CommandStrings.Strings.CustOptionsHideCustomizeOption, null},
			{CustomizeOptionsFlags.AllowAll, ConverterSupportKind.Property, 
				true, CommandStrings.Strings.CustOptionsFlagsAll, CustomizeOptionIcons.Bottom}
        };
    }
}
