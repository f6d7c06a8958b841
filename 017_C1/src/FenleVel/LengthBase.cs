/*
 * Represents a length in one of four forms: the shared auto value, an absolute number with a unit,
 * a reference to a dimension of another element, or an expression. It also turns text into one of
 * these forms. Parse first tries the absolute form when the text starts with a digit, '.' or '-'.
 * If that fails, it sends the text to the expression compiler when operator characters or
 * parentheses appear, and otherwise reads it as the dotted reference syntax. The Create factory
 * methods return an instance from the subclass's Predefined table when one equals the parsed
 * result, so common lengths are shared rather than allocated. The type converter sends designer
 * text through Parse with exceptions enabled and turns values back into text with ToString.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.ComponentModel;

namespace C1.FenleVel
{
	using Strings = C1.FenleVel.Localization.Strings;

	/// <summary>
	/// Base for all length kinds. The converter attribute lets property grids edit a length as text
	/// through Parse and ToString.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(LengthBase.TypeConverter))]
	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class LengthBase
	{
		#region Construction/destruction
        /// <summary>
        /// The one auto instance. IsAuto compares by reference against it, so any other LengthAuto
        /// object would not count as auto.
        /// </summary>
        static LengthAuto s_auto = new LengthAuto();

		/// <summary>
		/// Short unit suffixes indexed by the numeric value of UnitTypeEnum. StringToUnitType scans
		/// them from Default to LineSpacing, so the entries must stay in enum order.
		/// </summary>
		static string[] s_unitsNames = new string[]
            {
                "def",      //0 UnitTypeEnum.Default
                "doc",      //1 UnitTypeEnum.Document
				"in",       //2 UnitTypeEnum.Inch
				"mm",		//3 UnitTypeEnum.Mm
			    "pc",		//4 UnitTypeEnum.Pica
			    "pix",		//5 UnitTypeEnum.Pixel
			    "pt",		//6 UnitTypeEnum.Point
			    "tw",		//7 UnitTypeEnum.Twips
			    "inhs",		//8 UnitTypeEnum.InchHS
			    "dsp",		//9 UnitTypeEnum.Display
			    "cm",		//10 UnitTypeEnum.Cm
			    "em",		//11 UnitTypeEnum.Em
 			    "ex",		//12 UnitTypeEnum.Ex
 			    "ls",		//13 UnitTypeEnum.LineSpacing
            };
		#endregion
        #region Implementation

        /// <summary>
        /// The base answers false; a subclass overrides it to report otherwise.
        /// </summary>
        virtual internal bool DependsOnAuto
        {
            get { return false; }
        }
        
		/// <summary>
		/// Maps a unit suffix to UnitTypeEnum, ignoring case. Null or empty gives Default and true,
		/// so a bare '12' gets default units. An unmatched suffix returns false and leaves units
		/// untouched. For example, 'MM' lowercases to 'mm', matches index 3 and sets Mm.
		/// </summary>
		public static bool StringToUnitType(string s, ref UnitTypeEnum units)
		{
			if (s == null || s.Length == 0)
			{
				units = UnitTypeEnum.Default;
				return true;
			}

			s = s.ToLower();

			for (int i = (int)UnitTypeEnum.Default; i <= (int)UnitTypeEnum.LineSpacing; i++)
				if (s_unitsNames[i] == s)
				{
					units = (UnitTypeEnum)i;
					return true;
				}

			return false;
		}
		
		/// <summary>
		/// Reverses StringToUnitType, except that Default maps to the empty string rather than
		/// 'def'. A default-unit LengthAbs therefore prints as a bare number.
		/// </summary>
		public static string UnitTypeToString(UnitTypeEnum units)
		{
			return units == UnitTypeEnum.Default
				? string.Empty
				: s_unitsNames[(int)units];
		}

		/// <summary>
		/// Maps the last section of a reference such as 'parent.width' to a dimension, ignoring
		/// surrounding whitespace and case. 'x' and 'y' stand for left and top, and null or empty
		/// means Default. Anything else returns false, which ParseLengthRef takes to mean the
		/// section is a source rather than a dimension.
		/// </summary>
		public static bool StringToDimension(string s, ref DimensionEnum dimension)
		{
			if (s == null)
			{
				dimension = DimensionEnum.Default;
				return true;
			}

			s = s.Trim().ToLower();

			if (s.Length == 0 || s == "default")
				dimension = DimensionEnum.Default;
			else if (s == "left")
				dimension = DimensionEnum.Left;
			else if (s == "x")
				dimension = DimensionEnum.Left;
			else if (s == "top")
				dimension = DimensionEnum.Top;
			else if (s == "y")
				dimension = DimensionEnum.Top;
			else if (s == "right")
				dimension = DimensionEnum.Right;
			else if (s == "bottom")
				dimension = DimensionEnum.Bottom;
			else if (s == "width")
				dimension = DimensionEnum.Width;
			else if (s == "height")
				dimension = DimensionEnum.Height;
			else
				return false;
			
			return true;
		}
		#endregion
		#region Public parsing function
		/// <summary>
		/// Null, empty or 'auto' in any case give the shared Auto. The absolute attempt does not
		/// throw, so '10mm+2' fails there and falls through to the expression check while '10mm'
		/// returns a LengthAbs. When throwException is false, a failed parse returns null.
		/// </summary>
		public static LengthBase Parse(string s, bool throwException)
		{
			if (0 == string.Compare(s, "auto", true) || s == null || s.Length == 0)
				return Auto;

			if (s[0] >= '0' && s[0] <= '9' || s[0] == '.' || s[0] == '-')
			{
				double value = 0;
				UnitTypeEnum units = UnitTypeEnum.Default;

				if (ParseLengthAbs(s, false, ref value, ref units))
					return CreateLengthAbs(value, units);
			}

			// Any operator character or parenthesis sends the text to the expression compiler;
			// otherwise it must be a dotted reference such as 'prev.bottom'.
			if (s.IndexOfAny(LengthExp.Compiler.OperatorChars.ToCharArray()) != -1
				|| s.IndexOf('(') != -1
				|| s.IndexOf(')') != -1)
			{
				object[] elements = null;

				return ParseLengthExp(s, throwException, ref elements)
					? CreateLengthExp(elements)
					: null;
			}
			else
			{
				LengthRef.UnitRefElem[] elements = null;
				DimensionEnum dimension = DimensionEnum.Default;

				return ParseLengthRef(s, throwException, ref elements, ref dimension)
					? CreateLengthRef(elements, dimension)
					: null;
			}
		}
		#endregion
		#region Public members

		#region Type properties
		public bool IsAuto  { get { return this == s_auto; } }
		/// <summary>
		/// Only an absolute length with value zero counts as empty, whatever its units. Auto and
		/// references are never empty.
		/// </summary>
		public bool IsEmpty { get { LengthAbs t = this as LengthAbs; return t != null && t.Value == 0; } }

		public bool IsAbs { get { return this is LengthAbs; } }
		#endregion
		#region Factory methods
		/// <summary>
		/// Returns the predefined instance when value and units match exactly; for example, (1,
		/// Point) yields Predefined.LineWidth. Callers may therefore get a shared object rather
		/// than a fresh one.
		/// </summary>
		internal static LengthAbs CreateLengthAbs(double value, UnitTypeEnum units)
		{
			foreach (LengthAbs l in LengthAbs.Predefined.Values)
				if (l.Value == value && l.Units == units)
					return l;
			
			return new LengthAbs(value, units);
		}

		/// <summary>
		/// Matches predefined expressions through LengthExp's Equals against the element array
		/// before allocating a new one.
		/// </summary>
		internal static LengthExp CreateLengthExp(object[] elements)
		{
			foreach (LengthExp e in LengthExp.Predefined.Values)
				if (e.Equals(elements))
					return e;

			return new LengthExp(elements);
		}

		/// <summary>
		/// Matches by elements and dimension, so parsing 'parent.width' returns
		/// Predefined.ParentWidth.
		/// </summary>
		internal static LengthRef CreateLengthRef(LengthRef.UnitRefElem[] elements, DimensionEnum dimension)
		{
			foreach (LengthRef r in LengthRef.Predefined.Values)
				if (r.Equals(elements, dimension))
					return r;

			return new LengthRef(elements, dimension);
		}

		public static LengthAuto Auto
		{
			get
            {
                return s_auto;
            }
		}
		#endregion
		#endregion
		#region Internal helper parsing functions
		/// <summary>
		/// Splits s into a numeric prefix and a unit suffix. The scan accepts one leading '-', then
		/// digits and '.'. An 'e' or 'E' counts only when a digit or '-' follows it, and both
		/// characters are taken together. For '1.5e-3in', the prefix '1.5e-3' parses to 0.0015 and
		/// 'in' gives Inch. Empty text, an unparsable prefix or an unknown suffix returns false, or
		/// throws when asked; value is already set when only the suffix fails.
		/// </summary>
		internal static bool ParseLengthAbs(
			string s,
			bool throwException,
			ref double value,
			ref UnitTypeEnum units
			)
		{
			if (s == null || s.Length == 0)
			{
				if (throwException)
					throw new ArgumentException(Strings.LengthBase.Errors.EmptyString);

				return false;
			}

			int	posUnitsString = 0;
			if (posUnitsString < s.Length && s[posUnitsString] == '-')
				posUnitsString++;

			while (posUnitsString < s.Length)
			{
				if (s[posUnitsString] >= '0' && s[posUnitsString] <= '9' || s[posUnitsString] == '.')
					posUnitsString++;
				else if (posUnitsString < s.Length - 1
					&& (s[posUnitsString] == 'e' || s[posUnitsString] == 'E')
					&& (s[posUnitsString + 1] == '-' || s[posUnitsString + 1] >= '0' && s[posUnitsString + 1] <= '9'))
					posUnitsString += 2;
				else
					break;
			}

			// Zero means no numeric character was found at the start. The invariant culture makes '.'
			// the decimal separator whatever the current culture is.
			if (posUnitsString <= 0 || !double.TryParse(
				s.Substring(0, posUnitsString),
				NumberStyles.Float | NumberStyles.AllowThousands,
				NumberFormatInfo.InvariantInfo,
				out value
				))
			{
				if (throwException)
					throw new ArgumentException(string.Format(Strings.LengthBase.Errors.ParseLengthAbsInvalidString, s));

				return false;
			}

			// Everything after the number is the suffix and is not trimmed. In '5 mm' the suffix
			// is ' mm', which matches no unit and fails.
			string unitsString = s.Substring(posUnitsString);
			
			if (!StringToUnitType(unitsString, ref units))
			{
				if (throwException)
					throw new ArgumentException(
						string.Format(Strings.LengthBase.Errors.ParseLengthAbsUnsupportedUnits, s, unitsString)
						);

				return false;
			}

			return true;
		}

		/// <summary>
		/// Parses dot-separated references such as 'parent.width' or 'page2.column1.height'. A
		/// final section that is a dimension is removed from the element list, so a lone 'width'
		/// refers to Self. Every other section becomes one element. Keywords map to sources.
		/// 'page', 'pageindex' or 'column' followed by text that Utils.TryParseInt accepts store
		/// that number in SourceNo. Anything else becomes a Name.
		/// </summary>
		internal static bool ParseLengthRef(
			string s,
			bool throwException,
			ref LengthRef.UnitRefElem[] elements,
			ref DimensionEnum dimension
			)
		{
			s = s.Trim();

			if (s.Length == 0)
			{
				if (throwException)
					throw new ArgumentException(string.Format(Strings.LengthBase.Errors.ParseLengthRefInvalidString, s));
				
				return false;
			}

			string[] secs = s.Split('.');
			int e = secs.Length;

			dimension = DimensionEnum.Default;

			// A trailing dot, as in 'parent.', leaves an empty last section; that section also
			// counts as a Default dimension and is dropped.
			if (StringToDimension(secs[secs.Length - 1], ref dimension))
				e = secs.Length - 1;

			if (e == 0)
				elements = new LengthRef.UnitRefElem[]
					{
						new LengthRef.UnitRefElem(ReferenceEnum.Self)
					};
			else
			{
				elements = new LengthRef.UnitRefElem[e];
				
				for (int i = 0; i < e; i++)
				{
					string seci = secs[i];
					string secil = seci.ToLower();

					switch (secil)
					{
						case "parent": elements[i].Source = ReferenceEnum.Parent; continue;
						case "self": elements[i].Source = ReferenceEnum.Self; continue;
						case "next": elements[i].Source = ReferenceEnum.Next; continue;
						case "prev": elements[i].Source = ReferenceEnum.Prev; continue;
						case "page": elements[i].Source = ReferenceEnum.Page; continue;
                        case "pageindex": elements[i].Source = ReferenceEnum.PageIndex; continue;
						case "column": elements[i].Source = ReferenceEnum.Column; continue;
						default:
							// This check runs before the 'page' prefix test below, because
							// 'pageindex3' also starts with 'page'. Here the '3' after the
							// nine-letter prefix goes to SourceNo.
							if (secil.StartsWith("pageindex") && Utils.TryParseInt(secil.Substring(9), out elements[i].SourceNo))
							{
								elements[i].Source = ReferenceEnum.PageIndex;
								continue;
							}
							break;
					}

					if (secil.StartsWith("page") && Utils.TryParseInt(secil.Substring(4), out elements[i].SourceNo))
					{
						elements[i].Source = ReferenceEnum.Page;
						continue;
					}
					if (secil.StartsWith("column") && Utils.TryParseInt(secil.Substring(6), out elements[i].SourceNo))
					{
						elements[i].Source = ReferenceEnum.Column;
						continue;
					}
					
					// name or id ?
					elements[i].Source = ReferenceEnum.Name;
					// Names keep their original casing; the keyword matching above used the
					// lowercased copy.
					elements[i].SourceName = seci;
				}
			}

            // A column reference must stand alone, so 'column2.parent' is rejected.
            if (elements[0].Source == ReferenceEnum.Column && elements.Length > 1)
            {
				if (throwException)
					throw new ArgumentException(string.Format(Strings.LengthBase.Errors.ParseLengthRefInvalidString, s));
				
                return false;
            }

            // A page may be followed only by a column. When the page number is positive, the
            // column needs a positive number too. 'page2.column' is rejected, while 'page.column'
            // (both zero) passes.
            if (elements[0].Source == ReferenceEnum.Page)
            {
                if (elements.Length > 2 || elements.Length == 2 && elements[1].Source != ReferenceEnum.Column
                    || elements.Length == 2 && elements[0].SourceNo > 0 && elements[1].SourceNo <= 0)
                {
				    if (throwException)
					    throw new ArgumentException(string.Format(Strings.LengthBase.Errors.ParseLengthRefInvalidString, s));
                    return false;
                }
            }

            // Same shape as for page, but the column number is required whenever the pageindex
            // number is zero or more. So 'pageindex.column' is rejected and 'pageindex.column1'
            // passes.
            if (elements[0].Source == ReferenceEnum.PageIndex)
            {
                if (elements.Length > 2 || elements.Length == 2 && elements[1].Source != ReferenceEnum.Column
                    || elements.Length == 2 && elements[0].SourceNo >= 0 && elements[1].SourceNo <= 0)
                {
				    if (throwException)
					    throw new ArgumentException(string.Format(Strings.LengthBase.Errors.ParseLengthRefInvalidString, s));
                    return false;
                }
            }
			return true;
		}

		/// <summary>
		/// Hands the text to the expression compiler, which fills elements and reports an error
		/// text that goes into the thrown message. Unlike the other parsers, this one throws
		/// Exception rather than ArgumentException.
		/// </summary>
		internal static bool ParseLengthExp(
			string s,
			bool throwException,
			ref object[] elements
			)
		{
			string error; // it is used because we wish to get location of the problem

            if (LengthExp.Compiler.Compile(s, out elements, out error))
				return true;
			
			if (throwException)
				throw new Exception(string.Format(Strings.LengthBase.Errors.ParseLengthExpInvalidString, s, error));
			
			return false;
		}
		#endregion
		#region Public inner types

		#region TypeConverter class
		/// <summary>
		/// Designer text goes through Parse with throwing enabled, so invalid input raises an
		/// exception instead of yielding null.
		/// </summary>
		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(ITypeDescriptorContext context, string str)
			{
				return Parse(str, true);
			}

			protected override string StringFromObj(ITypeDescriptorContext context, object o)
			{
				return o.ToString();
			}
		}
		#endregion
		#endregion
	}
	#region LengthAuto class
	/// <summary>
	/// Holds no state. The internal constructor keeps outside code from creating more instances,
	/// and the 'auto' text maps back to Auto in Parse.
	/// </summary>
	[Serializable()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LengthAuto : LengthBase
	{
        internal LengthAuto()
		{
		}

		public override string ToString() { return "auto"; }
	}
	#endregion
	#region LengthAbs class - absolute length
	[Serializable()]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LengthAbs : LengthBase
	{
		#region Construction/destruction
		/// <summary>
		/// Parses with throwing enabled, so bad text raises ArgumentException instead of producing
		/// a zero length.
		/// </summary>
		public LengthAbs(string s)
		{
			ParseLengthAbs(s, true, ref _value, ref _units);
		}

		public LengthAbs(double value, UnitTypeEnum units)
		{
			_value = value;
			_units = units;
		}
		#endregion
		#region Overriden object methods
		/// <summary>
		/// Equal only when value and unit both match exactly, so 1in and 25.4mm differ; Compare
		/// handles differing units.
		/// </summary>
		public override bool Equals(object obj) // override object.Equals
		{
			LengthAbs a = obj as LengthAbs; 
			return a != null
				? this._value == a._value && this._units == a._units
				: base.Equals(obj);
		}

		/// <summary>
		/// Truncates the value, so 1.2 and 1.7 in the same unit share a hash. Equal lengths still
		/// always hash alike.
		/// </summary>
		public override int GetHashCode()   // override object.GetHashCode() 
		{
			return (int)_value ^ (int)_units;
		}

		/// <summary>
		/// Writes the number through Utils.FloatFormatInfo followed by the unit suffix; for
		/// example, 2 in Point ends in 'pt', and default units add nothing.
		/// </summary>
		public override string ToString()
		{
			return _value.ToString(Utils.FloatFormatInfo) + UnitTypeToString(_units);
		}
		#endregion
		#region Public/internal functions

		/// <summary>
		/// Orders two absolute lengths. Matching units compare directly with a precision chosen for
		/// that unit. With a document, both lengths are converted through GetLengthAbsValue using
		/// the font, and the sign of the difference is returned. Without a document, default, em,
		/// ex, line spacing or pixel units on either side return -2. Other units are converted to
		/// document units and compared with a tolerance of 0.02.
		/// </summary>
		public int Compare(LengthAbs other, C1PrintDocument doc, Font font)
		{
			if (Units == other.Units)
				return Utils.Compare(Value, other.Value, Utils.GetComparePrecisionForUnit(Units));

			if (doc != null)
				return Math.Sign(doc.GetLengthAbsValue(this, font) - doc.GetLengthAbsValue(other, font));
			
			if (Units == UnitTypeEnum.Default || Units == UnitTypeEnum.Em || Units == UnitTypeEnum.Ex
				|| Units == UnitTypeEnum.LineSpacing ||  Units == UnitTypeEnum.Pixel
				|| other.Units == UnitTypeEnum.Default || other.Units == UnitTypeEnum.Em || other.Units == UnitTypeEnum.Ex
				|| other.Units == UnitTypeEnum.LineSpacing ||  other.Units == UnitTypeEnum.Pixel)
				return -2;

			return Utils.Compare(
				Utils.ConvertUnits(Value, Units, UnitTypeEnum.Document, 0, 0),
				Utils.ConvertUnits(other.Value, other.Units, UnitTypeEnum.Document, 0, 0),
				0.02
				);
		}
		#endregion
		#region Public properties and fields
		public double Value
		{
			get { return _value; }
		}
		public UnitTypeEnum Units
		{
			get { return _units; }
		}
		#endregion
		#region Implementation variables
		/// <summary>
		/// Set only by the constructors and exposed without setters, which is what allows
		/// Predefined instances to be shared.
		/// </summary>
		private double	_value;
		private UnitTypeEnum _units;
		#endregion
		#region Public inner types

		#region Predefined class
		/// <summary>
		/// Common lengths that CreateLengthAbs looks up, so parsing '1pt' returns LineWidth. Empty
		/// is zero millimetres, though IsEmpty accepts zero in any unit.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class Predefined
		{
            private static LengthAbs s_Empty = new LengthAbs(0, UnitTypeEnum.Mm);

            private static LengthAbs s_LineWidth = new LengthAbs(1, UnitTypeEnum.Point);
            private static LengthAbs s_BoldLineWidth = new LengthAbs(2, UnitTypeEnum.Point);

            private static LengthAbs[] s_Predefined = new LengthAbs[]
			{
				s_Empty, s_LineWidth, s_BoldLineWidth,
			};

            public static LengthAbs Empty { get { return s_Empty; } }

			public static LengthAbs LineWidth { get { return s_LineWidth; } }

			public static LengthAbs BoldLineWidth { get { return s_BoldLineWidth; } }

            public static LengthAbs[] Values { get { return s_Predefined; } }
        }
		#endregion
		#endregion
	}
	#endregion
	#region LengthRef class - length reference to another element
	/// <summary>
	/// A length given by a chain of source elements and a dimension of the element they lead to.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class LengthRef : LengthBase
	{
		#region Construction/destruction
		public LengthRef(string s)
		{
			// Throws ArgumentException on invalid text because throwException is true.
			ParseLengthRef(s, true, ref _elements, ref _dimension);
		}

		/// <summary>
		/// Stores the caller's array itself, so later changes to that array show through this
		/// instance.
		/// </summary>
		public LengthRef(
			UnitRefElem[] elements,
			DimensionEnum dimension
			)
		{
			_elements = elements;
			_dimension = dimension;
		}

		public LengthRef(
			UnitRefElem element,
			DimensionEnum dimension
			)
		{
			_elements = new UnitRefElem[] { element };
			_dimension = dimension;
		}

		public LengthRef(
			ReferenceEnum source,
			DimensionEnum dimension
			)
		{
			_elements = new UnitRefElem[] { new UnitRefElem(source) };
			_dimension = dimension;
		}
		#endregion
		#region Implementation

        /// <summary>
        /// Changes the dimension in place. Instances from Predefined or CreateLengthRef may be
        /// shared, so changing one affects every holder.
        /// </summary>
        internal void SetDimension(DimensionEnum dimension)
        {
            _dimension = dimension;
        }

        /// <summary>
        /// Compares element by element; the struct's default Equals compares Source, SourceName and
        /// SourceNo field by field, so names are case-sensitive.
        /// </summary>
        internal bool Equals(LengthRef.UnitRefElem[] elements, DimensionEnum dimension)
		{
			if (_dimension != dimension || _elements.Length != elements.Length)
				return false;

			for (int i = 0; i < _elements.Length; i++)
				if (!_elements[i].Equals(elements[i]))
					return false;

			return true;
		}
		#endregion
		#region Overriden object methods
		public override bool Equals(object obj) // override object.Equals
		{
			LengthRef r = obj as LengthRef;
			return r != null ? Equals(r._elements, r._dimension) : base.Equals(obj);
		}

		/// <summary>
		/// XOR ignores element order, so 'parent.self' and 'self.parent' hash alike while Equals
		/// still tells them apart.
		/// </summary>
		public override int GetHashCode()   // override object.GetHashCode() 
		{
			int hash = 0;

			foreach (UnitRefElem e in _elements)
				hash ^= e.GetHashCode();

			return hash ^ (int)_dimension;
		}

		/// <summary>
		/// Writes each element followed by a dot, then the dimension name. For example, Parent with
		/// Width gives 'Parent.Width', and Self with Default gives 'Self.Default', which
		/// StringToDimension reads back as Default.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			foreach (UnitRefElem e in _elements)
			{
				sb.Append(e.ToString());
				sb.Append('.');
			}

			sb.Append(Dimension.ToString());

			return sb.ToString();
		}
		#endregion
		#region Public members

		public UnitRefElem[] Elements
		{
			get { return _elements; }
		}

		public DimensionEnum Dimension
		{
			get { return _dimension; }
		}
		#endregion
		#region Implementation fields
		private UnitRefElem[] _elements;
		private DimensionEnum _dimension;
		#endregion
		#region Public inner types

		#region UnitRefElem struct
		/// <summary>
		/// One step of a reference chain. Source says how to find the element, SourceName holds the
		/// text for Name sources, and SourceNo holds the number for Page, PageIndex, Column and Id.
		/// </summary>
		public struct UnitRefElem
		{
			#region Construction/destruction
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
			#endregion
			#region Implementation

			/// <summary>
			/// Page, Column and PageIndex append SourceNo only when it is zero or more. A value of
			/// -1, as used by the predefined page lengths, prints the bare keyword 'Page', while 0
			/// prints 'Page0'.
			/// </summary>
			public override string ToString()
			{
				if (Source == ReferenceEnum.Name)
					return SourceName;
				if (Source == ReferenceEnum.Id)
					return SourceNo.ToString();
				if (Source == ReferenceEnum.Page || Source == ReferenceEnum.Column || Source == ReferenceEnum.PageIndex)
				{
					if (SourceNo >= 0)
						return Source.ToString() + SourceNo.ToString(); 
				}
				return Source.ToString();
			}
			#endregion
			#region Implementation fields

			public ReferenceEnum Source;
			public string SourceName;
			public int SourceNo;
			#endregion
		}
		#endregion
		#region Predefined class
		/// <summary>
		/// Shared references returned by CreateLengthRef when parsed text matches. The page entries
		/// use SourceNo -1, while parsing 'page.width' leaves SourceNo at 0, so that text gets a
		/// new instance rather than PageWidth.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public sealed class Predefined
		{
			private static LengthRef s_ParentLeft   = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Left);
			private static LengthRef s_ParentTop    = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Top);
			private static LengthRef s_ParentRight  = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Right);
			private static LengthRef s_ParentBottom = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Bottom);
			private static LengthRef s_ParentWidth  = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Width);
			private static LengthRef s_ParentHeight = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Height);
			private static LengthRef s_PrevRight    = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Right);
			private static LengthRef s_PrevBottom   = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Bottom);
			private static LengthRef s_PrevHeight   = new LengthRef(ReferenceEnum.Prev, DimensionEnum.Height);
            private static LengthRef s_NextHeight   = new LengthRef(ReferenceEnum.Next, DimensionEnum.Height);
            private static LengthRef s_Parent       = new LengthRef(ReferenceEnum.Parent, DimensionEnum.Default);
			private static LengthRef s_Self         = new LengthRef(ReferenceEnum.Self, DimensionEnum.Default);
			private static LengthRef s_SelfWidth    = new LengthRef(ReferenceEnum.Self, DimensionEnum.Width);
			private static LengthRef s_SelfHeight   = new LengthRef(ReferenceEnum.Self, DimensionEnum.Height);

			private static LengthRef s_PageWidth    = new LengthRef(new UnitRefElem(ReferenceEnum.Page, -1), DimensionEnum.Width);
            private static LengthRef s_PageHeight   = new LengthRef(new UnitRefElem(ReferenceEnum.Page, -1), DimensionEnum.Height);

			private static LengthRef[] s_Values = new LengthRef[]
			{
				s_ParentLeft, s_ParentTop, s_ParentRight, s_ParentBottom, s_ParentWidth, s_PrevHeight,
                s_PrevRight, s_PrevBottom, s_PrevHeight, s_NextHeight, s_Parent, s_SelfWidth, s_SelfHeight,
                s_PageWidth,s_PageHeight, s_Self
			};

			public static LengthRef ParentLeft   { get { return s_ParentLeft; } }
			public static LengthRef ParentTop    { get { return s_ParentTop; } }
			public static LengthRef ParentWidth  { get { return s_ParentWidth; } }
			public static LengthRef ParentHeight { get { return s_ParentHeight; } }

			public static LengthRef PrevRight    { get { return s_PrevRight; } }
			public static LengthRef PrevBottom   { get { return s_PrevBottom; } }
			public static LengthRef PrevHeight   { get { return s_PrevHeight; } }
			public static LengthRef NextHeight   { get { return s_NextHeight; } }

			public static LengthRef Parent       { get { return s_Parent; } }
			public static LengthRef Self         { get { return s_Self; } }
			
			public static LengthRef ParentRight  { get { return s_ParentRight; } }
			public static LengthRef ParentBottom { get { return s_ParentBottom; } }

			public static LengthRef SelfWidth    { get { return s_SelfWidth; } }
			public static LengthRef SelfHeight   { get { return s_SelfHeight; } }

			public static LengthRef PageWidth    { get { return s_PageWidth; } }
			public static LengthRef PageHeight   { get { return s_PageHeight; } }
			
			public static LengthRef[] Values { get { return s_Values; } }
		}
		#endregion
		#endregion

	}
	#endregion
}
