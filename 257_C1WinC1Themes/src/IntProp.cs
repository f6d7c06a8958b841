/*
 * Integer numeric theme property. It supplies the int read and write calls that NumericProp uses
 * for the value and its bounds, plus the Int converter.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
 
namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class IntProp : NumericProp<int>
	{
		#region ** Serialization
		
		protected override int ReadValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			return serializer.ReadInt();
		}

		protected override void WriteValue(C1.Win.C1Themes.Serialization.Serializer serializer, string valueName, int value)
		{
			serializer.WriteIntProp(valueName, value);
		}

		#endregion

		#region ** Attrs

		public override ValueConverter Converter { get { return ValueConverter.Int; } }

		#endregion
	}
}
