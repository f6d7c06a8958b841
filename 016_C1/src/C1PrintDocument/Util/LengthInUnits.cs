/*
 * Pairs a float length with an optional LengthUnit unit, parsing and printing both as one
 * qualified string through LengthUnit, and converts the value to document units on request.
 */
using System.ComponentModel;

namespace C1.C1PrintDocument.Util
{
	[TypeConverter(typeof(LengthInUnits.TypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public struct LengthInUnits
	{
		#region ** constructors

		public LengthInUnits(float length, LengthUnit.Units units)
		{
			this.length	= length;
			this.units	= units;
		}

		public LengthInUnits(float length)
		{
			this.length	= length;
			this.units	= LengthUnit.Units.None;
		}

		public LengthInUnits(string str)
		{
			// Both fields come back through out parameters, which also meets the struct rule that
			// a constructor assigns every field.
			LengthUnit.ParseQualifiedLength(str, out length, out units);
		}

		#endregion

		#region ** string conversion

		public static implicit operator string(LengthInUnits lv)
		{
			return(LengthUnit.MakeQualifiedLength(lv.length, lv.units));
		}

		public static implicit operator LengthInUnits(string str)
		{
			return(new LengthInUnits(str));
		}

		#endregion

		#region ** object model

		/// <summary>
		/// Units None means the caller's default applies: new LengthInUnits(2) with defaultUnits U
		/// converts as 2 in U; the target is always LengthUnit.Units.Doc.
		/// </summary>
		public float ToLpix(LengthUnit.Units defaultUnits)
		{
			return(LengthUnit.Convert(Length, Units == LengthUnit.Units.None ? defaultUnits : Units, LengthUnit.Units.Doc));
		}

		public float	Length
		{
			get
			{
				return(length);
			}
			set
			{
				length = value;
			}
		}

		public LengthUnit.Units	Units
		{
			get
			{
				return(units);
			}
			set
			{
				units = value;
			}
		}

		#endregion

		#region ** fields

		/// <summary>
		/// A default-constructed value has length 0 and the enum's zero value for units.
		/// </summary>
		float				length;
		LengthUnit.Units	units;

		#endregion

		#region ** inner types

		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(string str)
			{
				return(new LengthInUnits(str));
			}

			protected override string StringFromObj(object o)
			{
				return((string)((LengthInUnits)o));
			}
		}

		#endregion
	}
}
