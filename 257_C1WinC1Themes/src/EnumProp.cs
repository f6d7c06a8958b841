/*
 * Theme property for an enum type T, with an optional list of allowed values. The value is read
 * through ReadEnum with typeof(T) and cast back; the list is read through ReadEnumArray. The list
 * is written only when it is non-null and non-empty, and the value only when IsValueConst holds.
 * Copying attributes clones the source array, so the two properties never share one.
 */
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class EnumProp<T> : ThemeProp<T> where T : struct
	{
		#region ** fields

		private T[] _allowedValues;

		private const string c_propAllowedValues = "AllowedValues";
		#endregion

		#region ** Serialization

		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propValue:
					Value = (T)serializer.ReadEnum(typeof(T));
					break;
				case c_propAllowedValues:
					_allowedValues = serializer.ReadEnumArray<T>();
					break;
				default:
					base.SerializeReadProp(serializer, propName, type, objectName);
					break;
			}
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (IsValueConst)
				serializer.WriteEnumProp(c_propValue, m_Value);

			if (_allowedValues != null && _allowedValues.Length != 0)
				serializer.WriteEnumArrayProp(c_propAllowedValues, _allowedValues);

			base.SerializeWrite(serializer);
		}

		#endregion

		#region ** Attrs
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AssignAttrsFrom(ThemeItem source)
		{
			base.AssignAttrsFrom(source);

			EnumProp<T> s = source as EnumProp<T>;
			if (s != null)
			{
				// A null or empty source list becomes null here, which matches the write side
				// treating both as absent.
				if (s._allowedValues == null || s._allowedValues.Length == 0)
					_allowedValues = null;
				else
					_allowedValues = (T[])s._allowedValues.Clone();
			}
		}

		
		#endregion

		#region ** Properties

		public T[] AllowedValues { get { return _allowedValues; } set { _allowedValues = value; } }
		public override ValueConverter Converter	{ get { return new VcEnum<T>();	} }

		#endregion
	}
}
