/*
 * String theme property, read and written under the shared value name, with the value written only
 * when IsValueConst holds. Also defines FontNameProp, which differs only by using the FontName
 * converter and is FontProp's Name child.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Win.C1Themes;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class StringProp : ThemeProp<string>
	{
		#region ** Serialization
		
		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propValue)
				Value = serializer.ReadString();
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (IsValueConst)
				serializer.WriteStringProp(c_propValue, m_Value);

			base.SerializeWrite(serializer);
		}

		#endregion
		
		#region ** Attrs

		public override ValueConverter Converter { get { return ValueConverter.String; } }
				
		#endregion
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FontNameProp : StringProp
	{
		#region ** Attrs

		public override ValueConverter Converter { get { return ValueConverter.FontName; } }
	
		#endregion
	}
}
