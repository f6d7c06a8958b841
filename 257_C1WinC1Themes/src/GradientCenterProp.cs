/*
 * Point-valued theme property for a gradient center. The value is read and written with the
 * Serializer's point calls under the shared value name, and written only when IsValueConst holds.
 * All other names go to the ThemeProp base.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class GradientCenterProp : ThemeProp<Point>
	{
		#region ** Serialization
		
		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propValue)
				Value = serializer.ReadPoint();
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (IsValueConst)
				serializer.WritePointProp(c_propValue, m_Value);

			base.SerializeWrite(serializer);
		}

		#endregion
		
		#region ** Attrs

		public override ValueConverter Converter { get { return ValueConverter.GradientCenter; } }
		
		#endregion
	}
}
