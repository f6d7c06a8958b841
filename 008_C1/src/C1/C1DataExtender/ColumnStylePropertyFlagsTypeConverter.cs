/*
 * Gives the inherit-mask converter a table that describes each ColumnStylePropertyFlags value it
 * can show, and passes the table unchanged to the FlagsConverter base.
 */
using C1.Util.Design;

namespace C1.C1DataExtender
{
	internal class ColumnStylePropertyFlagsTypeConverter : FlagsConverter
	{
		public ColumnStylePropertyFlagsTypeConverter()
			: base( typeof( ColumnStylePropertyFlags ), flagsColumnStyleInherit )
		{
		}

		/// <summary>
		/// Each row holds a flag, its InheritModes, a boolean and a display text. The InheritAll
		/// and InheritNone rows are SpecialPurposeFlag with true and a label, and every property
		/// row is Free with false and an empty text. The property rows list the same fourteen flags
		/// that ColumnStyleBase's properties read and write.
		/// </summary>
		internal static readonly object[,] flagsColumnStyleInherit =
		{
			{
				ColumnStylePropertyFlags.InheritAll,
				InheritModes.SpecialPurposeFlag,
				true,
				"Inherit All"
			},
			{
				ColumnStylePropertyFlags.InheritNone,
				InheritModes.SpecialPurposeFlag,
				true,
				"Inherit None"
			},

			{
				ColumnStylePropertyFlags.Format,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.EditMask,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.NullText,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.Visible,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.ItemListType,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.ItemList,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.ItemListValidate,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.Width,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.HorizontalAlignment,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.NumericInput,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.NumericAutoMask,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.IntegralLength,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.DecimalLength,
				InheritModes.Free,
				false,
				""
			},
			{
				ColumnStylePropertyFlags.DateTimeInput,
				InheritModes.Free,
				false,
				""
			}
		};
	}
}
