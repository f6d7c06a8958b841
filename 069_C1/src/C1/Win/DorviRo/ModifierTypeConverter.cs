/*
 * Shows an action's Keys modifier in property grids, converting by Keys names but offering only
 * None, Alt, Control and Shift as drop-down choices, with no combinations listed.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.DorviRo
{
	internal class ModifierTypeConverter : System.ComponentModel.EnumConverter
	{
		public ModifierTypeConverter() : base(typeof(Keys))
		{}
		
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			object[] objs = new object[]{Keys.None, Keys.Alt, Keys.Control, Keys.Shift};
			return new System.ComponentModel.TypeConverter.StandardValuesCollection(objs);
		}		
	}
}
