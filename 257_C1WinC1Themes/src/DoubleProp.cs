/*
 * Double-valued numeric theme property with a DecimalPlaces attribute that defaults to 2. Also
 * defines FontSizeProp, an empty subtype. NumericProp handles the min, max and value, calling
 * ReadValue and WriteValue here for the double encoding. This class adds DecimalPlaces to reset,
 * read, write and attribute copy, and writes it only when it is not 2.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class DoubleProp : NumericProp<double>
	{
		#region ** fields

		private const int c_defDecimalPlaces = 2;
		private const string c_propDecimalPlaces = "DecimalPlaces";
		private int _decimalPlaces = c_defDecimalPlaces;

		#endregion

		#region ** Serialization

		protected override double ReadValue(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			return serializer.ReadDouble();
		}

		protected override void WriteValue(C1.Win.C1Themes.Serialization.Serializer serializer, string valueName, double value)
		{
			serializer.WriteDoubleProp(valueName, value);
		}

		/// <summary>
		/// Restores DecimalPlaces to 2 before the base reset, so input that lacks the name does not
		/// keep an earlier value.
		/// </summary>
		protected override void SerializeReset()
		{
			_decimalPlaces = c_defDecimalPlaces;
			base.SerializeReset();
		}

		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_propDecimalPlaces)
				_decimalPlaces = serializer.ReadInt();
			else
				base.SerializeReadProp(serializer, propName, type, objectName);
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (_decimalPlaces != c_defDecimalPlaces)
				serializer.WriteIntProp(c_propDecimalPlaces, _decimalPlaces);

			base.SerializeWrite(serializer);
		}

		#endregion

		#region ** Attrs
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void AssignAttrsFrom(ThemeItem source)
		{
			base.AssignAttrsFrom(source);

			DoubleProp s = source as DoubleProp;
			if (s != null)
			{
				_decimalPlaces = s._decimalPlaces;
			}
		}

		
		#endregion

		#region ** Properties

		public override ValueConverter Converter { get { return ValueConverter.Double; } }

		public int DecimalPlaces { get { return _decimalPlaces; } set { _decimalPlaces = value; } }

		#endregion
	}

	/// <summary>
	/// Adds no members of its own. FontProp creates its Size child as this type, and its Size
	/// accessor casts to it.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class FontSizeProp : DoubleProp
	{
		
	}
}
