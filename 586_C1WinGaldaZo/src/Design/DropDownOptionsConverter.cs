/*
 * Gives FlagsEnumConverter a table for DropDownFormOptionsFlags: each row holds an enum value, how
 * the base converter treats it, and a boolean that GetStandardValues uses to put entries first
 * when ordering.
 */
using C1.Win.GaldaZo;

namespace C1.Win.GaldaZo.Design
{
	/// <summary>
	/// Summary description for DropDownOptionsConverter.
	/// </summary>
	internal class DropDownOptionsConverter : FlagsEnumConverter
	{
		/// <summary>
		/// The two WontPersist rows are left out of the standard-value list, and since every
		/// boolean is false the list is ordered by name alone.
		/// </summary>
		public DropDownOptionsConverter() : base(typeof(DropDownFormOptionsFlags), new object[,]
											{
												{DropDownFormOptionsFlags.ResizeFromTopLeft, 				FlagsFlags.WontPersist, false},
												{DropDownFormOptionsFlags.DisplayUpDown,    				FlagsFlags.WontPersist, false},
												{DropDownFormOptionsFlags.DisplayDataBoolean, 				FlagsFlags.Value, false},
                                                {DropDownFormOptionsFlags.DisplayDataNumeric,				FlagsFlags.Value, false},
												{DropDownFormOptionsFlags.DisplayDataDateTime,				FlagsFlags.Hide, false},
                                                {(DropDownFormOptionsFlags)(0x8000000 | 0x8 | 0x10 | 0x20 | 0x40|0x80|0x100|0x200), FlagsFlags.Value, false}
											})
		{

		}
	}
}
