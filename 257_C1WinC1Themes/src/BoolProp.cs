/*
 * Boolean theme property. It reads and writes its value under the shared value name with the
 * Serializer's bool calls, writes it only when IsValueConst holds, and leaves every other property
 * name to the ThemeProp base.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BoolProp : ThemeProp<bool>
	{
		#region ** Serialization
		
		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propValue)
				Value =  serializer.ReadBool();
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (IsValueConst)
				serializer.WriteBoolProp(c_propValue,m_Value);

			base.SerializeWrite(serializer);
		}

		#endregion
		
		#region ** Attrs

		public override ValueConverter Converter { get { return ValueConverter.Bool; } }
		
		#endregion
	}
}
