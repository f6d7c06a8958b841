/*
 * Theme property holding a ThemeBlend. When serializing it reads and writes the blend under the
 * c_propValue name, and it reports a value only when the stored blend exists and passes
 * ThemeBlend.Valid.
 */
using System;
using System.ComponentModel;

using C1.Win.C1Themes.Serialization;
namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class BlendProp : ThemeProp<ThemeBlend>
	{
		protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propValue)
				Value = (ThemeBlend)serializer.ReadObject(typeof(ThemeBlend));
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}
		protected override void SerializeWrite(Serializer serializer)
		{
			if (IsValueConst)
				serializer.WriteObjectProp(c_propValue, m_Value, false);
			base.SerializeWrite(serializer);
		}

		public override ValueConverter Converter { get { return ValueConverter.ThemeBlend; } }
		/// <summary>
		/// False for a null blend and for one that fails Valid, such as a blend with fewer than two
		/// points or with a position or factor outside 0..1.
		/// </summary>
		public override bool HasValue
		{
			get
			{
				ThemeBlend v;
				if (!TryGetValue(out v))
					return false;
				return v != null && v.Valid;
			}
		}
	}
}
