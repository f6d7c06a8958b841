/*
 * Models three kinds of layout length that share LengthBase: the keyword auto, a number with a
 * unit, and a reference to a dimension of another object such as the parent, previous sibling or
 * page. LengthAbs and LengthRef can be built from text through LengthBase's parsers or from their
 * parts, and their ToString output turns the parts back into text. Each nested Predefined class
 * holds shared static instances that are created once and handed out by reference. UnitRefElem
 * describes one step of a reference chain, and its native serializer writes and reads its three
 * fields.
 */
using System;
using System.Text;
using System.Drawing;

using System.ComponentModel;
using SmartAssembly.Attributes;

namespace C1.FenleVelClient
{
	#region LengthAuto
	[DoNotObfuscateType]
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LengthAuto : LengthBase
	{
		internal LengthAuto() { }
		public override bool Equals(object obj)
		{
			// Any LengthAuto equals any other because the type carries no data; all other objects
			// fall back to the base comparison.
			return obj is LengthAuto || base.Equals(obj);
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public override string ToString()
		{
			return "auto";
		}
	}
	#endregion

	#region LengthAbs
	[DoNotObfuscateType]
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LengthAbs : LengthBase
	{
		#region Predefined
		/// <summary>
		/// The getters return the same instances on every call, so callers must not change them.
		/// Values returns the one shared array, and writing into it changes it for every caller.
		/// </summary>
		public sealed class Predefined
		{
			public static LengthAbs Empty
			{
				get { return s_Empty; }
			}

			public static LengthAbs LineWidth
			{
				get { return s_LineWidth; }
			}

			public static LengthAbs BoldLineWidth
			{
				get { return s_BoldLineWidth; }
			}

			public static LengthAbs[] Values
			{
				get { return s_Predefined; }
			}

			static LengthAbs s_Empty = new LengthAbs(0, UnitTypeEnum.Mm);
			static LengthAbs s_LineWidth = new LengthAbs(1, UnitTypeEnum.Point);
			static LengthAbs s_BoldLineWidth = new LengthAbs(2, UnitTypeEnum.Point);
			/// <summary>
			/// Static initializers run in text order, so this array must stay below the three
			/// fields it lists, or it would capture nulls.
			/// </summary>
			static LengthAbs[]
				s_Predefined = { s_Empty, s_LineWidth, s_BoldLineWidth };
		}
		#endregion

		private double _value;
		private UnitTypeEnum _units;

		internal LengthAbs()
		{ }
		/// <summary>
		/// Fills _value and _units by reference through LengthBase.ParseLengthAbs.
		/// </summary>
		public LengthAbs(string s)
		{ LengthBase.ParseLengthAbs(s, true, ref _value, ref _units); }
		public LengthAbs(double value, UnitTypeEnum units)
		{
			_value = value;
			_units = units;
		}

		public override bool Equals(object obj)
		{
			LengthAbs len = obj as LengthAbs;
			if (null == len)
				return base.Equals(obj);

			// Both the number and the unit must match exactly, so two lengths in different units
			// are never Equal here, even when they describe the same size. Only Compare converts
			// between units.
			return _value == len._value && _units == len._units;
		}
		public override int GetHashCode()
		{
			// The value is truncated to int before the unit is mixed in, so 2.1mm and 2.9mm share
			// a hash; Equals still tells them apart.
			return (int)_value ^ (int)_units;
		}
		public override string ToString()
		{
			// Writes the number with Utils.FloatFormatInfo, followed directly by the unit text
			// from LengthBase.UnitTypeToString, with no space between them.
			return _value.ToString(Utils.FloatFormatInfo) + LengthBase.UnitTypeToString(_units);
		}
		/// <summary>
		/// If either side uses Default, Em, Ex, LineSpacing or Pixel, no ordering is computed and
		/// the PossibleConversionBrokenByMargins code is returned instead of a sign. Callers must
		/// therefore check for that code before reading the result as less, equal or greater.
		/// </summary>
		public int Compare(LengthAbs other, C1PrintDocument doc, object font)
		{
			// When the units match, the raw numbers are compared with a precision chosen for that
			// unit.
			if (Units == other.Units)
				return Utils.Compare(Value, other.Value, Utils.GetComparePrecisionForUnit(Units));

			//special case of units where value is intimately bound to specific font 
			//(so there are 'font-relative absolute' units)
			if (Units == UnitTypeEnum.Default
				|| Units == UnitTypeEnum.Em
				|| Units == UnitTypeEnum.Ex
				|| Units == UnitTypeEnum.LineSpacing
				|| Units ==  UnitTypeEnum.Pixel
				|| other.Units == UnitTypeEnum.Default
				|| other.Units == UnitTypeEnum.Em
				|| other.Units == UnitTypeEnum.Ex
				|| other.Units == UnitTypeEnum.LineSpacing
				|| other.Units == UnitTypeEnum.Pixel)
				return (int)Comparison.PossibleConversionBrokenByMargins;

			// Both sides are converted to the common Document unit so that lengths in different
			// units can be compared on one scale.
			double dValue = Utils.ConvertUnits(Value, Units, UnitTypeEnum.Document, 0f, 0f);
			double dOtherValue = Utils.ConvertUnits(other.Value, other.Units, UnitTypeEnum.Document, 0f, 0f);

			// Mixed-unit comparisons use a fixed 0.02 tolerance in Document units instead of the
			// per-unit precision of the same-unit branch.
			return Utils.Compare(dValue, dOtherValue, 0.02);
		}

        public double Value
        {
            get { return _value; }
        }

		public UnitTypeEnum Units
        {
            get { return _units; }
        }

	}
	#endregion

	#region LengthRef
	/// <summary>
	/// A length taken from another object's dimension: a chain of UnitRefElem steps followed by one
	/// DimensionEnum. Unlike the other two length types, it is not marked Serializable.
	/// </summary>
	[DoNotObfuscateType]
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal class LengthRef : LengthBase
	{
		#region Predefined
		/// <summary>
		/// Shared instances, handed out by reference. Values lists them in its own order, with Self
		/// last, and s_Values must stay below these fields because static initializers run in text
		/// order.
		/// </summary>
		public sealed class Predefined
		{
			#region Instances
			static LengthRef s_ParentLeft = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Left);
			static LengthRef s_ParentTop = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Top);
			static LengthRef s_ParentRight = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Right);
			static LengthRef s_ParentBottom = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Bottom);
			static LengthRef s_ParentWidth = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Width);
			static LengthRef s_ParentHeight = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Height);
			static LengthRef s_PrevRight = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Right);
			static LengthRef s_PrevBottom = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Bottom);
			static LengthRef s_PrevHeight = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Height);
			static LengthRef s_NextHeight = new LengthRef(ReferenceEnum.Next, DimensionEnum.Height);
			static LengthRef s_Parent = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Default);
			static LengthRef s_Self = new LengthRef(ReferenceEnum.Self, DimensionEnum.Default);
			static LengthRef s_SelfWidth = new LengthRef(ReferenceEnum.Self, DimensionEnum.Width);
			static LengthRef s_SelfHeight = new LengthRef(ReferenceEnum.Self, DimensionEnum.Height);
			/// <summary>
			/// Page references use SourceNo -1, which UnitRefElem.ToString prints as plain Page,
			/// giving Page.Width. A number of 0 or more would be appended, as in Page2.
			/// </summary>
			static LengthRef s_PageWidth = new LengthRef(new LengthRef.UnitRefElem(ReferenceEnum.Page, -1), DimensionEnum.Width);
			static LengthRef s_PageHeight = new LengthRef(new LengthRef.UnitRefElem(ReferenceEnum.Page, -1), DimensionEnum.Height);
			#endregion
			#region Properties
			public static LengthRef ParentLeft
			{
				get { return s_ParentLeft; }
			}
			public static LengthRef ParentTop
			{
				get { return s_ParentTop; }
			}
			public static LengthRef ParentWidth
			{
				get { return s_ParentWidth; }
			}
			public static LengthRef ParentHeight
			{
				get { return s_ParentHeight; }
			}
			public static LengthRef PrevRight
			{
				get { return s_PrevRight; }
			}
			public static LengthRef PrevBottom
			{
				get { return s_PrevBottom; }
			}
			public static LengthRef PrevHeight
			{
				get { return s_PrevHeight; }
			}
			public static LengthRef NextHeight
			{
				get { return s_NextHeight; }
			}
			public static LengthRef Parent
			{
				get { return s_Parent; }
			}
			public static LengthRef Self
			{
				get { return s_Self; }
			}
			public static LengthRef ParentRight
			{
				get { return s_ParentRight; }
			}
			public static LengthRef ParentBottom
			{
				get { return s_ParentBottom; }
			}
			public static LengthRef SelfWidth
			{
				get { return s_SelfWidth; }
			}
			public static LengthRef SelfHeight
			{
				get { return s_SelfHeight; }
			}
			public static LengthRef PageWidth
			{
				get { return s_PageWidth; }
			}
			public static LengthRef PageHeight
			{
				get { return s_PageHeight; }
			}
			public static LengthRef[] Values
			{
				get { return s_Values; }
			}

			static LengthRef[]
				s_Values = {s_ParentLeft, s_ParentTop, s_ParentRight, s_ParentBottom,
							s_ParentWidth, s_ParentHeight, s_PrevRight, s_PrevBottom,
							s_PrevHeight, s_NextHeight, s_Parent, s_SelfWidth,
							s_SelfHeight, s_PageWidth, s_PageHeight, s_Self};
			#endregion
		}
		#endregion

		#region UnitRefElem
		/// <summary>
		/// One step of a reference: the kind of source plus, depending on that kind, a name or a
		/// number. Equality is the struct's default field-by-field comparison, which
		/// LengthRef.Equals relies on.
		/// </summary>
		public struct UnitRefElem : NativeSerialization.IC1NativeSerializable
		{
			public ReferenceEnum Source;
			public string SourceName;
			public int SourceNo;

			public UnitRefElem(ReferenceEnum source)
			{
				Source = source;
				SourceName = null;
				SourceNo = 0;
			}

			public UnitRefElem(ReferenceEnum source, string sourceName, int sourceNo)
			{
				Source = source;
				SourceName = sourceName;
				SourceNo = sourceNo;
			}

			public UnitRefElem(ReferenceEnum source, int sourceNo)
			{
				Source = source;
				SourceName = null;
				SourceNo = sourceNo;
			}

			public UnitRefElem(string sourceName)
			{
				Source = ReferenceEnum.Name;
				SourceName = sourceName;
				SourceNo = 0;
			}

			/// <summary>
			/// Name steps print the name and Id steps print the number. Page, Column and PageIndex
			/// steps print the enum name with SourceNo appended when it is not negative; all other
			/// steps print just the enum name.
			/// </summary>
			public override string ToString()
			{
				if (Source == ReferenceEnum.Name)
					return SourceName;
				if (Source == ReferenceEnum.Id)
					return SourceNo.ToString();
				if ((Source == ReferenceEnum.Page || Source == ReferenceEnum.Column || Source == ReferenceEnum.PageIndex)
						&& SourceNo >= 0)
					return Source.ToString() + SourceNo.ToString();

				return Source.ToString();
			}
			#region NativeSerialization.IC1NativeSerializable
			/// <summary>
			/// Implementation of NativeSerialization.IC1NativeSerializable.Serialize
			/// </summary>
			/// <param name="writer"></param>
			void NativeSerialization.IC1NativeSerializable.Serialize(NativeSerialization.C1WriterBase writer)
			{
				// The field order here must match Deserialize exactly, because the reader takes
				// values by position.
				writer.WriteEnum((int)Source);
				writer.WriteString(SourceName);
				writer.WriteInt(SourceNo);
			}
			/// <summary>
			/// Implementation of NativeSerialization.IC1NativeSerializable.Deserialize
			/// </summary>
			/// <param name="reader"></param>
			void NativeSerialization.IC1NativeSerializable.Deserialize(NativeSerialization.C1ReaderBase reader)
			{
				Source = (ReferenceEnum)reader.ReadEnum();
				SourceName = reader.ReadString();
				SourceNo = reader.ReadInt();
				reader.ReadEnd();
			}
			#endregion

		}
		#endregion

		private UnitRefElem[] _elements;
		private DimensionEnum _dimension;

		/// <summary>
		/// Leaves _elements null. Equals, GetHashCode and ToString all iterate it, so it must be
		/// set before they are used.
		/// </summary>
		internal LengthRef()
		{ }
		/// <summary>
		/// Fills both fields by reference through LengthBase.ParseLengthRef.
		/// </summary>
		public LengthRef(string s)
		{ LengthBase.ParseLengthRef(s, true, ref _elements, ref _dimension); }
		/// <summary>
		/// Keeps the caller's array rather than copying it, so later writes to that array change
		/// this length.
		/// </summary>
		public LengthRef(UnitRefElem[] elements, DimensionEnum dimension)
		{
			_elements = elements;
			_dimension = dimension;
		}

		public LengthRef(UnitRefElem element, DimensionEnum dimension)
		{
			_elements = new UnitRefElem[] { element };
			_dimension = dimension;
		}

		public LengthRef(ReferenceEnum source, DimensionEnum dimension)
		{
			_elements = new UnitRefElem[] { new UnitRefElem(source) };
			_dimension = dimension;
		}

		/// <summary>
		/// Changes the instance in place; on a Predefined instance this alters the shared object
		/// for every user.
		/// </summary>
		internal void SetDimension(DimensionEnum dimension)
		{
			_dimension = dimension;
		}
		/// <summary>
		/// Equal only with the same dimension, the same number of steps and each step equal in
		/// order, so Parent.Self and Self.Parent differ.
		/// </summary>
		internal bool Equals(UnitRefElem[] elements, DimensionEnum dimension)
		{
			if (_dimension != dimension)
				return false;
			if (_elements.Length != elements.Length)
				return false;
			for (int i = 0; i < _elements.Length; i++)
				if (!_elements[i].Equals(elements[i]))
					return false;

			return true;
		}
		public override bool Equals(object obj)
		{
			LengthRef len = obj as LengthRef;
			if (null == len)
				return base.Equals(obj);

			return Equals(len._elements, len._dimension);
		}
		public override int GetHashCode()
		{
			// XOR of the step hashes ignores order, so reordered chains share a hash while Equals
			// still tells them apart. The dimension is XORed in last.
			int hash = 0;
			foreach (UnitRefElem e in _elements)
				hash ^= e.GetHashCode();

			return hash ^ (int)_dimension;
		}
		public override string ToString()
		{
			// Each step is followed by a dot and then the dimension name: Predefined.ParentWidth
			// gives Parent.Width, and Predefined.Self gives Self.Default.
			StringBuilder sb = new StringBuilder();
			foreach (UnitRefElem e in _elements)
			{
				sb.Append(e.ToString());
				sb.Append('.');
			}
			sb.Append(this.Dimension.ToString());
			return sb.ToString();
		}

		public UnitRefElem[] Elements
		{
			get { return _elements; }
		}

		public DimensionEnum Dimension
		{
			get { return _dimension; }
		}
	}
	#endregion

}
