using System;
using System.Drawing;
using System.Text;
using C1.FenleVel.NativeSerialization;
using System.ComponentModel;

namespace C1.FenleVel
{
	#region Lengths

	/// <summary>
	/// This type supports the C1.Win infrastructure and is not intended to be used directly from your code.
	/// </summary>
    [System.Serializable]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class LengthAuto : LengthBase
	{
		internal LengthAuto() { }

		public override bool Equals(object obj)
		{
			// Every LengthAuto equals every other, since an automatic length carries no value of
			// its own. Other types fall through to the base comparison.
			return obj is LengthAuto || base.Equals (obj);
		}

		/// <summary>
		/// Uses the base hash, so all LengthAuto instances must fall on one hash value to stay
		/// consistent with Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return "auto";
		}
	}

	/// <summary>
	/// This type supports the C1.Win infrastructure and is not intended to be used directly from your code.
	/// </summary>
    [System.Serializable]
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class LengthAbs : LengthBase
	{
		private double _value;
		private UnitTypeEnum _units;

		internal LengthAbs()  {}

		public LengthAbs(string s)
		{
            // The string is parsed straight into the two fields. A malformed string is handled by
            // ParseLengthAbs.
            ParseLengthAbs(s, true, ref _value, ref _units);
		}

		public LengthAbs(double value, UnitTypeEnum units)
		{
			_value = value;
			_units = units;
		}

		public override bool Equals(object obj)
		{
			LengthAbs len = obj as LengthAbs;
			if (len == null)
				return base.Equals(obj);
			// Equality needs the same unit as well as the same number, so 10 mm and 1 cm are not
			// equal here even though Compare may rank them alike.
			return _value == len._value && _units == len._units;
		}

		public override int GetHashCode()
		{
			// Truncating to int keeps equal values on equal hashes. Nearby values share a hash,
			// for example 1.2 mm and 1.7 mm.
			return (int)_value ^ (int)_units;
		}

		public override string ToString()
		{
            // The invariant culture keeps the decimal separator fixed, so 2.5 mm always prints
            // with a dot whatever the machine's locale.
            return Value.ToString(C1.Util.Localization.Invariant) + UnitTypeToString(Units);
		}
		/// <summary>
		/// Compares this instance with another instance of the <see cref="LengthAbs"/>.
		/// Result is &lt; 0 if this instance is smaller, result is &gt; 0 if this instance is greater
		/// than the other one, 0 if both instances are equal; -2 if instances
		/// cannot be compared due to different units.
		/// </summary>
		/// <param name="other"></param>
		public int Compare(LengthAbs other, C1PrintDocument doc, Font font)
		{
			// units of both instances are equal
			if (this.Units == other.Units)
				return Utils.d(this.Value, other.Value, Utils.e(this.Units));

			// With a document at hand, both lengths are resolved to absolute values for the given
			// font, so font- and device-relative units such as Em or Pixel can be compared. The
			// result is then only -1, 0 or 1.
			if (doc != null)
				return Math.Sign(doc.GetLengthAbsValue(this, font) - doc.GetLengthAbsValue(other, font));

			// unknown units
			if (Units == UnitTypeEnum.Auto || Units == UnitTypeEnum.Em || Units == UnitTypeEnum.Ex
				|| Units == UnitTypeEnum.LineSpacing || Units == UnitTypeEnum.Pixel
				|| other.Units == UnitTypeEnum.Auto || other.Units == UnitTypeEnum.Em || other.Units == UnitTypeEnum.Ex
				|| other.Units == UnitTypeEnum.LineSpacing || other.Units == UnitTypeEnum.Pixel)
				return -2;

			// Both sides are converted to document units so lengths given in different fixed units
			// can be compared. For example, 1 inch and 25.4 mm convert to the same value. The zero
			// arguments stand for the font-related inputs, which are not needed for these units.
			return (Utils.d(Utils.ConvertUnits(Value, Units, UnitTypeEnum.Document, 0f, 0f),
				Utils.ConvertUnits(other.Value, other.Units, UnitTypeEnum.Document, 0f, 0f), 0.02));
		}

		/// <summary>
		/// Gets numeric part of the instance.
		/// </summary>
		public double Value
		{
			get { return _value; }
		}
		/// <summary>
		/// Gets units of the instance.
		/// </summary>
		public UnitTypeEnum Units
		{
			get { return _units; }
		}
		/// <summary>
		// This type supports the C1.Win infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public sealed class Predefined
		{
			/// <summary>
			/// Predefined instances are single shared objects. Equality and hashing are
			/// value-based, so copies built elsewhere with the same value still compare equal to
			/// them.
			/// </summary>
			private static readonly LengthAbs _empty = new LengthAbs(0, UnitTypeEnum.Mm);
			private static readonly LengthAbs _lineWidth = new LengthAbs(1, UnitTypeEnum.Point);
			private static readonly LengthAbs _boldLineWidth = new LengthAbs(2, UnitTypeEnum.Point);
			/// <summary>
			/// The array is created once and the same array is returned on every call. Changing an
			/// entry changes it for all callers.
			/// </summary>
			private static readonly LengthAbs[] _values = new LengthAbs[]
			{
				_empty, _lineWidth, _boldLineWidth
			};
			/// <summary>
			/// Returns an empty absolute unit-specified instance of the <see cref="LengthAbs"/> class.
			/// </summary>
			public static LengthAbs Empty
			{
				get
				{
					return _empty;
				}
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthAbs"/> class representing
			/// standard line width for indentation elements.
			/// </summary>
			public static LengthAbs LineWidth
			{
				get
				{
					return _lineWidth;
				}
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthAbs"/> class representing
			/// bold line width.
			/// </summary>
			public static LengthAbs BoldLineWidth
			{
				get
				{
					return _boldLineWidth;
				}
			}
			/// <summary>
			/// Returns a list of predefined instances of the <see cref="LengthAbs"/> class.
			/// </summary>
			public static LengthAbs[] Values
			{
				get
				{
					return _values;
				}
			}
		}
	}

	#region LengthRef

	/// <summary>
	/// This type supports the C1.Win infrastructure and is not intended to be used directly from your code.
	/// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public class LengthRef : LengthBase
	{
		private UnitRefElem[] _elements;
		private DimensionEnum _dimension;

		internal LengthRef() {}

		public LengthRef(string s)
		{
            // Parses the dotted element.dimension form produced by ToString into the element list
            // and dimension.
            ParseLengthRef(s, true, ref _elements, ref _dimension);
		}
		public LengthRef(UnitRefElem[] elements, DimensionEnum dimension)
		{
			// The array is stored as given, not copied. Later changes to it by the caller show up
			// in this instance, its hash and its equality.
			_elements = elements;
			_dimension = dimension;
		}
		public LengthRef(UnitRefElem element, DimensionEnum dimension)
		{
			_elements = new UnitRefElem[]{element};
			_dimension = dimension;
		}

		/// <summary>
		/// Shorthand for a single reference element with no name and ordinal 0.
		/// </summary>
		public LengthRef(ReferenceEnum source, DimensionEnum dimension)
		{
			_elements = new UnitRefElem[]{ new UnitRefElem(source) };
			_dimension = dimension;
		}

		/// <summary>
		/// Changes the instance in place. Predefined instances are shared, so calling this on one
		/// of them would alter every user.
		/// </summary>
		internal void SetDimension(DimensionEnum dimension)
		{
			_dimension = dimension;
		}

		/// <summary>
		/// Matching is by position, so the same elements in another order do not match. The
		/// dimension must also agree.
		/// </summary>
		internal bool MatchesElements(UnitRefElem[] elements, DimensionEnum dimension)
		{
			if (_dimension != dimension || _elements.Length != elements.Length) return false;

			for (int i = 0; i < _elements.Length; ++i)
			{
				if (!_elements[i].Equals (elements[i]))
					return false;
			}

			return true;
		}

		public override bool Equals(object obj)
		{
			LengthRef rlen = obj as LengthRef;
			if (rlen == null)
				return base.Equals (obj);
			return MatchesElements (rlen._elements, rlen._dimension);
		}

		public override int GetHashCode()
		{
			// XOR of element hashes ignores order. It is still consistent with Equals, because
			// equal element lists always give equal hashes.
			int x = 0;
			foreach (UnitRefElem elem in _elements)
				x = x ^ elem.GetHashCode();
			return x ^ (int)_dimension;
		}

		/// <summary>
		/// Builds the dotted form: each element followed by a dot, then the dimension. A page
		/// reference with number 2 and Width gives "Page2.Width".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (UnitRefElem elem in _elements)
			{
				sb.Append (elem.ToString());
				sb.Append ('.');
			}
			sb.Append (Dimension.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Gets list of referencing items.
		/// </summary>
		public UnitRefElem[] Elements
		{
			get { return _elements; }
		}
		/// <summary>
		/// Gets referenced dimension.
		/// </summary>
		public DimensionEnum Dimension
		{
			get { return _dimension; }
		}

		/// <summary>
		/// Represents filtered reference consisting of <see cref="ReferenceEnum"/> and name or ordinal number.
		/// </summary>
		public struct UnitRefElem : IC1NativeSerializable
		{
			/// <summary>
			/// Gets an entity that is being referenced.
			/// </summary>
			public ReferenceEnum Source;
			/// <summary>
			/// Gets a name of entity that is being referenced.
			/// </summary>
			public string SourceName;
			/// <summary>
			/// Gets an ordinal number of entity that is being referenced.
			/// </summary>
			public int SourceNo;

			/// <summary>
			/// Constructs an instance of the <see cref="UnitRefElem"/> structure with parameters specified.
			/// </summary>
			/// <param name="source">An entity that should be referenced.</param>
			public UnitRefElem(ReferenceEnum source)
			{
				Source = source;
				SourceName = null;
				SourceNo = 0;
			}
			/// <summary>
			/// Constructs an instance of the <see cref="UnitRefElem"/> structure with parameters specified.
			/// </summary>
			/// <param name="source">An entity that should be referenced.</param>
			/// <param name="sourceName">A name of an entity that should be referenced.</param>
			/// <param name="sourceNo">An ordinal number of an entity that should be referenced.</param>
			public UnitRefElem(ReferenceEnum source, string sourceName, int sourceNo)
			{
				this.Source = source;
				this.SourceName = sourceName;
				this.SourceNo = sourceNo;
			}
			/// <summary>
			/// Constructs an instance of the <see cref="UnitRefElem"/> structure with parameters specified.
			/// </summary>
			/// <param name="source">An entity that should be referenced.</param>
			/// <param name="sourceNo">An ordinal number of an entity that should be referenced.</param>
			public UnitRefElem(ReferenceEnum source, int sourceNo)
			{
				Source = source;
				SourceName = null;
				SourceNo = sourceNo;
			}
			/// <summary>
			/// Constructs an instance of the <see cref="UnitRefElem"/> structure with parameters specified.
			/// </summary>
			/// <param name="sourceName">A name of an entity that should be referenced.</param>
			public UnitRefElem(string sourceName)
			{
				// A name alone always implies a Name reference, with ordinal 0.
				Source = ReferenceEnum.Name;
				SourceName = sourceName;
				SourceNo = 0;
			}

			/// <summary>
			/// Returns a stringified representation of this instance.
			/// </summary>
			public override string ToString()
			{
				switch (Source)
				{
					// Name references print only the name and Id references only the number, so
					// these two forms lose their Source in the text.
					case ReferenceEnum.Name: return SourceName;
					case ReferenceEnum.Id: return SourceNo.ToString();
					case ReferenceEnum.Page:
					case ReferenceEnum.Column:
					case ReferenceEnum.PageIndex:
						// A negative number omits the ordinal, so the predefined page references
						// built with -1 print as plain "Page", giving "Page.Width".
						if (SourceNo >= 0)
							return Source.ToString() + SourceNo.ToString();
						break;
				}
				return Source.ToString();
			}

			/// <summary>
			/// The field order here must stay identical to Deserialize. Source is written through
			/// its int value.
			/// </summary>
			void IC1NativeSerializable.Serialize (NativeWriter writer)
			{
				writer.WriteLongValue ((int)Source);
				writer.WriteString (SourceName);
				writer.WriteInt32 (SourceNo);
			}

			void IC1NativeSerializable.Deserialize (NativeReader reader)
			{
				// Reads fields in the order Serialize wrote them, then consumes the terminator
				// that closes the record. Skipping that read would leave the stream out of
				// position for the next item.
				Source = (ReferenceEnum)(int)reader.ReadLongValue();
				SourceName = reader.ReadString();
				SourceNo = reader.ReadInt32();
			    reader.ReadTerminator() ;
			}
		}
		/// <summary>
		// This type supports the C1.Win infrastructure and is not intended to be used directly from your code.
		/// </summary>
		public sealed class Predefined
		{
			private static readonly LengthRef _parentLeft = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Left);
			private static readonly LengthRef _parentTop = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Top);
			private static readonly LengthRef _parentRight = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Right);
			private static readonly LengthRef _parentBottom = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Bottom);
			private static readonly LengthRef _parentWidth = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Width);
			private static readonly LengthRef _parentHeight = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Height);
			private static readonly LengthRef _prevRight = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Right);
			private static readonly LengthRef _prevBottom = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Bottom);
			private static readonly LengthRef _prevHeight = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Height);
			private static readonly LengthRef _nextHeight = new LengthRef(ReferenceEnum.Next, DimensionEnum.Height);
			/// <summary>
			/// DimensionEnum.Default refers to the element itself rather than to one of its edges
			/// or sizes.
			/// </summary>
			private static readonly LengthRef _parent = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Default);
			private static readonly LengthRef _self = new LengthRef(ReferenceEnum.Self, DimensionEnum.Default);
			private static readonly LengthRef _selfWidth = new LengthRef(ReferenceEnum.Self, DimensionEnum.Width);
			private static readonly LengthRef _selfHeight = new LengthRef(ReferenceEnum.Self, DimensionEnum.Height);
			/// <summary>
			/// Page references use ordinal -1 so that no page number is attached; see
			/// UnitRefElem.ToString.
			/// </summary>
			private static readonly LengthRef _pageWidth = new LengthRef(new UnitRefElem(ReferenceEnum.Page, -1), DimensionEnum.Width);
			private static readonly LengthRef _pageHeight = new LengthRef(new UnitRefElem(ReferenceEnum.Page, -1), DimensionEnum.Height);
			/// <summary>
			/// The order here is the order callers see through Values. Self comes last, not in
			/// field order.
			/// </summary>
			private static readonly LengthRef[] _values = new LengthRef[]{
				_parentLeft,
				_parentTop,
				_parentRight,
				_parentBottom,
				_parentWidth,
				_parentHeight,
				_prevRight,
				_prevBottom,
				_prevHeight,
				_nextHeight,
				_parent,
				_selfWidth,
				_selfHeight,
				_pageWidth,
				_pageHeight,
				_self,
			};
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// the left coordinate of the parent.
			/// </summary>
			public static LengthRef ParentLeft
			{
				get { return _parentLeft; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// the top coordinate of the parent.
			/// </summary>
			public static LengthRef ParentTop
			{
				get { return _parentTop; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// the width of the parent.
			/// </summary>
			public static LengthRef ParentWidth
			{
				get { return _parentWidth; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// the height of the parent.
			/// </summary>
			public static LengthRef ParentHeight
			{
				get { return _parentHeight; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// the right coordinate of a previous element.
			/// </summary>
			public static LengthRef PrevRight
			{
				get { return _prevRight; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// the bottom coordinate of a previous element.
			/// </summary>
			public static LengthRef PrevBottom
			{
				get { return _prevBottom; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// the height of a previous element.
			/// </summary>
			public static LengthRef PrevHeight
			{
				get { return _prevHeight; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// the height of a next element.
			/// </summary>
			public static LengthRef NextHeight
			{
				get { return _nextHeight; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// a parent.
			/// </summary>
			public static LengthRef Parent
			{
				get { return _parent; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// a containing element itself.
			/// </summary>
			public static LengthRef Self
			{
				get { return _self; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// an element corresponding to the right side of the parent.
			/// </summary>
			public static LengthRef ParentRight
			{
				get { return _parentRight; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// an element corresponding to the bottom side of the parent.
			/// </summary>
			public static LengthRef ParentBottom
			{
				get { return _parentBottom; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// an element corresponding to the width of a containing element.
			/// </summary>
			public static LengthRef SelfWidth
			{
				get { return _selfWidth; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// an element corresponding to the height of a containing element.
			/// </summary>
			public static LengthRef SelfHeight
			{
				get { return _selfHeight; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// width of a page.
			/// </summary>
			public static LengthRef PageWidth
			{
				get { return _pageWidth; }
			}
			/// <summary>
			/// Returns an instance of the <see cref="LengthRef"/> class representing
			/// height of a page.
			/// </summary>
			public static LengthRef PageHeight
			{
				get { return _pageHeight; }
			}
			/// <summary>
			/// Returns a list of predefined instances of the <see cref="LengthRef"/> class.
			/// </summary>
			public static LengthRef[] Values
			{
				get { return _values; }
			}
		}
	}
	#endregion
	#endregion
}
