/*
 * Holds the settings of a numeric input tag (lower bound, upper bound, step and number of decimal
 * places) on top of the shared TagInputParams data. By default the range spans the whole decimal
 * range, the step is one and there are no decimal places. The values travel through native
 * serialization keyed by property id, through XML attributes on the private fields, and through
 * ShouldSerialize methods that report which values differ from their defaults. AssignFrom copies
 * them from another instance.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using SmartAssembly.Attributes;
 
namespace C1.FenleVelClient
{
	#region TagNumericInputParams
	[DoNotObfuscate]
	internal class TagNumericInputParams : TagInputParams
	{
		#region Properties

		/// <summary>
		/// Gets or sets the minimum value that the control displays.
		/// </summary>
		public decimal Minimum
		{
			get { return _min; }
			set { _min = value; }
		}

		/// <summary>
		/// Gets or sets the maximum value that the control displays.
		/// </summary>
		public decimal Maximum
		{
			get { return _max; }
			set { _max = value; }
		}

		/// <summary>
		/// Gets or sets the incremented amount.
		/// </summary>
		public decimal Increment
		{
			get { return _inc; }
			set { _inc = value; }
		}
		/// <summary>
		/// The component model finds this method by name. It returns true only when the value
		/// differs from its default, so default values are left out of serialized output.
		/// </summary>
		[DoNotObfuscate]
		private bool ShouldSerializeMinimum()
		{
			return _min != c_DefMinimum;
		}

		[DoNotObfuscate]
		private bool ShouldSerializeMaximum()
		{
			return _max != c_DefMaximum;
		}

		[DoNotObfuscate]
		private bool ShouldSerializeIncrement()
		{
			return _inc != c_DefIncrement;
		}

		#endregion

		#region Constructors

		public TagNumericInputParams()
		{
		}
		/// <summary>
		/// Stores the arguments as given, replacing the field defaults.
		/// </summary>
		public TagNumericInputParams(decimal minimum, decimal maximum, decimal increment, int decimalPlaces)
		{
			_min = minimum;
			_max = maximum;
			_inc = increment;
			_decimalPlaces = decimalPlaces;
		}

		#endregion Constructors

		#region Serialization
		/// <summary>
		/// Base properties are written first, then each of this class's properties with its id and
		/// its default.
		/// </summary>
		internal override void NS_Serialize(NativeSerialization.C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			writer.WriteDecimalProp(c_pidMin, _min, c_DefMinimum);
			writer.WriteDecimalProp(c_pidMax, _max, c_DefMaximum);
			writer.WriteDecimalProp(c_pidInc, _inc, c_DefIncrement);
			writer.WriteIntProp(c_pidDecPl, _decimalPlaces, c_DefDecimalPlaces);
		}

		/// <summary>
		/// Called once per property read. Ids owned by this class are handled here, and any other
		/// id goes to the base, so these ids must not clash with the base's.
		/// </summary>
		internal override void NS_DeserializeProp(NativeSerialization.C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidMin:
					_min = reader.ReadDecimal();
					break;
				case c_pidMax:
					_max = reader.ReadDecimal();
					break;
				case c_pidInc:
					_inc = reader.ReadDecimal();
					break;
				case c_pidDecPl:
					_decimalPlaces = reader.ReadInt();
					break;
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}
		/// <summary>
		/// Start of this class's id range. It equals c_pidMin, and any new id should continue after
		/// 1004.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int c_pidFirst = 1001;
		private const int c_pidMin = 1001;
		private const int c_pidMax = 1002;
		private const int c_pidInc = 1003;
		private const int c_pidDecPl = 1004;
		#endregion Serialization
		/// <summary>
		/// Base fields are always copied. The four numeric settings are copied only when the source
		/// is itself a TagNumericInputParams; otherwise they keep their current values.
		/// </summary>
		public override void AssignFrom(TagInputParams source)
		{
			base.AssignFrom(source);
			TagNumericInputParams s = source as TagNumericInputParams;
			if (s != null)
			{
				_min = s._min;
				_max = s._max;
				_inc = s._inc;
				_decimalPlaces = s._decimalPlaces;
			}
		}

		#region Helper members

		/// <summary>
		/// The XML attribute names differ from the property names: Minimum is stored as MinValue
		/// and Maximum as MaxValue.
		/// </summary>
		[XmlAttribute("MinValue")]
		private decimal _min = c_DefMinimum;
		[XmlAttribute("MaxValue")]
		private decimal _max = c_DefMaximum;
		[XmlAttribute("Increment")]
		private decimal _inc = c_DefIncrement;

		[XmlAttribute("DecimalPlaces"), DefaultValue(c_DefDecimalPlaces)]
		private int _decimalPlaces = c_DefDecimalPlaces;
		internal const int c_DefDecimalPlaces = 0;
		public int DecimalPlaces
		{
			get { return _decimalPlaces; }
			set { _decimalPlaces = value; }
		}

		internal static readonly decimal c_DefMinimum = Decimal.MinValue;
		internal static readonly decimal c_DefMaximum = Decimal.MaxValue;
		internal static readonly decimal c_DefIncrement = decimal.One;
		#endregion Helper members
	}
	#endregion TagNumericInputParams

}
