/*
 * Holds the lower and upper bound, step and decimal digits for a numeric tag input, and carries
 * them through the native property-id serializer and AssignFrom copying. NS_Serialize writes the
 * base properties first, then four ids from 1001 up. NS_DeserializeProp reads those ids back and
 * hands any other id to the base type. The defaults span the whole decimal range with a step of 1
 * and no decimal digits.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVelClient.Serialization;
using C1.FenleVelClient.NativeSerialization;

namespace C1.FenleVelClient
{
	[SmartAssembly.Attributes.DoNotObfuscate]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class TagNumericInputParams : TagInputParams
	{
		/// <summary>
		/// Defaults span the full decimal range, so a fresh instance puts no bound on input.
		/// </summary>
		internal static readonly decimal c_DefMinimum = Decimal.MinValue;
		internal static readonly decimal c_DefMaximum = Decimal.MaxValue;
		internal static readonly decimal c_DefIncrement = 1m;
		internal const int c_DefDecimalPlaces = 0;

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal new const int c_pidFirst = 1001;

		private const int c_pidMinimum = c_pidFirst;
		private const int c_pidMaximum = c_pidFirst + 1;
		private const int c_pidIncrement = c_pidFirst + 2;
		private const int c_pidDecimalPlaces = c_pidFirst + 3;

		/// <summary>
		/// Minimum
		/// </summary>
		[XmlAttribute("MinValue")]
		private decimal _minimum;

		/// <summary>
		/// Maximum
		/// </summary>
		[XmlAttribute("MaxValue")]
		private decimal _maximum;

		/// <summary>
		/// Increment
		/// </summary>
		[XmlAttribute("Increment")]
		private decimal _increment;

		/// <summary>
		/// Decimal digits after decimal point
		/// </summary>
		[DefaultValue(0)]
		[XmlAttribute("DecimalPlaces")]
		private int _decimalPlaces;

		/// <summary>
		/// DecimalPlaces is not set here and stays at the int default 0, which equals
		/// c_DefDecimalPlaces.
		/// </summary>
		public TagNumericInputParams()
		{
			_minimum = c_DefMinimum;
			_maximum = c_DefMaximum;
			_increment = c_DefIncrement;
		}

		/// <summary>
		/// Values are stored as given; nothing checks that minimum is below maximum or that
		/// increment and decimalPlaces are positive.
		/// </summary>
		public TagNumericInputParams(decimal minimum, decimal maximum, decimal increment, int decimalPlaces)
		{
			_minimum = c_DefMinimum;
			_maximum = c_DefMaximum;
			_increment = c_DefIncrement;
			_minimum = minimum;
			_maximum = maximum;
			_increment = increment;
			_decimalPlaces = decimalPlaces;
		}

		internal override void NS_Serialize(C1WriterBase writer)
		{
			base.NS_Serialize(writer);
			// Each value is passed together with the same default that the ShouldSerialize methods
			// compare against.
			writer.WriteDecimalProp(c_pidMinimum, this._minimum, c_DefMinimum);
			writer.WriteDecimalProp(c_pidMaximum, this._maximum, c_DefMaximum);
			writer.WriteDecimalProp(c_pidIncrement, this._increment, c_DefIncrement);
			writer.WriteIntProp(c_pidDecimalPlaces, this._decimalPlaces, c_DefDecimalPlaces);
		}

		internal override void NS_DeserializeProp(C1ReaderBase reader)
		{
			switch (reader.PropId)
			{
				case c_pidMinimum:
					this._minimum = reader.ReadDecimal();
					break;
				case c_pidMaximum:
					this._maximum = reader.ReadDecimal();
					break;
				case c_pidIncrement:
					this._increment = reader.ReadDecimal();
					break;
				case c_pidDecimalPlaces:
					this._decimalPlaces = reader.ReadInt();
					break;
				// Ids this class does not own belong to the base type, so each property is routed
				// by its id alone.
				default:
					base.NS_DeserializeProp(reader);
					break;
			}
		}

		#region should serialization
		/// <summary>
		/// Returns true only when the field differs from its default; for example, a Minimum of 0
		/// differs from Decimal.MinValue and gives true.
		/// </summary>
		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeMinimum()
		{
			return _minimum != c_DefMinimum;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeMaximum()
		{
			return _maximum != c_DefMaximum;
		}

		[SmartAssembly.Attributes.DoNotObfuscate]
		[System.Reflection.Obfuscation(Exclude = true)]
		private bool ShouldSerializeIncrement()
		{
			return _increment != c_DefIncrement;
		}

		#endregion

		public override void AssignFrom(TagInputParams source)
		{
			// Base fields are copied from any source, but the four numeric fields only when the
			// source is also a TagNumericInputParams; otherwise they keep their current values.
			base.AssignFrom(source);
			TagNumericInputParams numericSource = source as TagNumericInputParams;
			if (numericSource != null)
			{
				_minimum = numericSource._minimum;
				_maximum = numericSource._maximum;
				_increment = numericSource._increment;
				_decimalPlaces = numericSource._decimalPlaces;
			}
		}

		/// <summary>
		/// Minimum for numeric input.
		/// </summary>
		public decimal Minimum
		{
			get
			{
				return this._minimum;
			}
			// Stored unchanged, with no clamping against Maximum.
			set
			{
				this._minimum = value;
			}
		}

		/// <summary>
		/// Maximum for numeric input.
		/// </summary>
		public decimal Maximum
		{
			get
			{
				return this._maximum;
			}
			set
			{
				this._maximum = value;
			}
		}

		/// <summary>
		/// Increment for numeric input.
		/// </summary>
		public decimal Increment
		{
			get
			{
				return this._increment;
			}
			set
			{
				this._increment = value;
			}
		}

		/// <summary>
		/// DecimalPlaces for numeric input.
		/// </summary>
		public int DecimalPlaces
		{
			get
			{
				return this._decimalPlaces;
			}
			set
			{
				this._decimalPlaces = value;
			}
		}
	}
}
