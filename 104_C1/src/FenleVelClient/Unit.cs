using System;
using System.ComponentModel;

namespace C1.FenleVelClient
{
	/// <summary>
	/// A length of the print document's object model: a value type over one of the length classes
	/// (LengthAbs, LengthAuto, LengthRef, LengthExp), which it holds and hands out as AsUnit.
	/// Written from its callers (the list's and the grid's print builders, the object model's sizes,
	/// margins, page settings and the native serializer); no part holds it.
	/// </summary>
	[Serializable]
	[TypeConverter(typeof(LengthBase.TypeConverter))]
	internal struct Unit : NativeSerialization.IC1NativeSerializable
	{
		private LengthBase _length;

		// the native format writes a Unit as its length (C1BinaryWriter.WriteLength)
		void NativeSerialization.IC1NativeSerializable.Serialize(NativeSerialization.C1WriterBase writer)
		{
			writer.WriteLength(AsUnit);
		}

		void NativeSerialization.IC1NativeSerializable.Deserialize(NativeSerialization.C1ReaderBase reader)
		{
			_length = reader.ReadLength();
			reader.ReadEnd();
		}

		public static readonly Unit Empty = new Unit(LengthAbs.Predefined.Empty);
		public static readonly Unit LineWidth = new Unit(LengthAbs.Predefined.LineWidth);
		public static readonly Unit BoldLineWidth = new Unit(LengthAbs.Predefined.BoldLineWidth);
		public static readonly Unit Auto = new Unit(LengthBase.Auto);

		public Unit(LengthBase length)
		{
			_length = length;
		}

		public Unit(double value, UnitTypeEnum units)
		{
			_length = new LengthAbs(value, units);
		}

		/// <summary>
		/// Parses the text form ("10mm", "auto", "parent.width", "100%parent", an expression).
		/// </summary>
		public Unit(string s)
		{
			_length = LengthBase.Parse(s);
		}

		/// <summary>
		/// A percentage of a dimension of the referenced object, as the text "N%ref.dimension".
		/// </summary>
		public Unit(double percent, ReferenceEnum reference, DimensionEnum dimension)
		{
			_length = LengthExp.Create(new object[] { percent, new LengthRef(reference, dimension), LengthExp.Percent });
		}

		/// <summary>
		/// The length this unit stands for; a default (never assigned) unit is empty.
		/// </summary>
		public LengthBase AsUnit
		{
			get { return _length ?? LengthAbs.Predefined.Empty; }
		}

		public bool IsAuto
		{
			get { return _length is LengthAuto; }
		}

		public bool IsAbs
		{
			get { return AsUnit is LengthAbs; }
		}

		public bool IsEmpty
		{
			get { return AsUnit.IsEmpty; }
		}

		/// <summary>Whether the length is auto or an expression over an auto length.</summary>
		public bool DependsOnAuto
		{
			get { return IsAuto || AsUnit.DependsOnAuto; }
		}

		/// <summary>The parent's own size in the direction the unit is used in ("parent").</summary>
		public bool IsParent
		{
			get { return AsUnit.Equals(LengthRef.Predefined.Parent); }
		}

		public bool IsParentWidth
		{
			get { return AsUnit.Equals(LengthRef.Predefined.ParentWidth); }
		}

		public bool IsParentHeight
		{
			get { return AsUnit.Equals(LengthRef.Predefined.ParentHeight); }
		}

		/// <summary>The value of an absolute unit (0 for any other kind).</summary>
		public double Value
		{
			get { LengthAbs abs = AsUnit as LengthAbs; return abs == null ? 0 : abs.Value; }
		}

		/// <summary>The units of an absolute unit (Default for any other kind).</summary>
		public UnitTypeEnum Units
		{
			get { LengthAbs abs = AsUnit as LengthAbs; return abs == null ? UnitTypeEnum.Default : abs.Units; }
		}

		public static Unit Parse(string s)
		{
			return new Unit(s);
		}

		public static Unit FromLengthBase(LengthBase length)
		{
			return new Unit(length);
		}

		/// <summary>
		/// Two units are equal in a measurement in hundredths of an inch (how page sizes and margins
		/// are given by the printer) when both are absolute and round to the same number of them, or
		/// when they are equal.
		/// </summary>
		public static bool AreEqualInHMeasurement(Unit a, Unit b)
		{
			LengthAbs x = a.AsUnit as LengthAbs, y = b.AsUnit as LengthAbs;
			if (x == null || y == null)
				return a.Equals(b);
			return Math.Round(Utils.ConvertUnits(x.Value, x.Units, UnitTypeEnum.InHs, 0f, 0f))
				== Math.Round(Utils.ConvertUnits(y.Value, y.Units, UnitTypeEnum.InHs, 0f, 0f));
		}

		public static implicit operator Unit(LengthBase length)
		{
			return new Unit(length);
		}

		public static implicit operator Unit(string s)
		{
			return new Unit(s);
		}

		/// <summary>A number is a length in the document's units (its DefaultUnit); the list's print builder sets X = 0.</summary>
		public static implicit operator Unit(double value)
		{
			return new Unit(value, UnitTypeEnum.Document);
		}

		/// <summary>The length's text form (what the constructor from a string reads back).</summary>
		public static explicit operator string(Unit u)
		{
			return u.ToString();
		}

		public static bool operator ==(Unit a, Unit b)
		{
			return a.Equals(b);
		}

		public static bool operator !=(Unit a, Unit b)
		{
			return !a.Equals(b);
		}

		public override bool Equals(object obj)
		{
			if (!(obj is Unit))
				return false;
			return AsUnit.Equals(((Unit)obj).AsUnit);
		}

		public override int GetHashCode()
		{
			return AsUnit.GetHashCode();
		}

		public override string ToString()
		{
			return AsUnit.ToString();
		}
	}
}
