/*
 * Enum converter for Keys whose standard values, offered in property editors, are limited to None,
 * Alt, Control and Shift.
 */
using System;
using System.ComponentModel;
namespace C1.Win.DorviRo
{
	internal class ModifierTypeConverter : EnumConverter
	{
		public ModifierTypeConverter() : base(typeof(System.Windows.Forms.Keys))
		{
		}
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			Array array = new object[] { System.Windows.Forms.Keys.None, System.Windows.Forms.Keys.Alt, System.Windows.Forms.Keys.Control, System.Windows.Forms.Keys.Shift };
			return new TypeConverter.StandardValuesCollection(array);
		}
	}
}
