/*
 * Represents report lengths and report property values that hold either a constant or an
 * expression. ReportSize pairs a number with one of four units and reads and writes text such as
 * "12.5mm". It converts to library units through ConvertUnits, and between its own units through
 * inches. The RdlProp subclasses treat text starting with '=' as an expression, keep that text
 * without the '=', and otherwise parse a constant of their own kind; RdlSize reuses ReportSize
 * parsing. Each type pairs a static TryParse with a string constructor that throws on failure, a
 * TypeConverter that returns null, and implicit conversions that pass null through.
 */
using System;
using System.Drawing;
using C1.FenleVel;
using C1.FenleVel.Localization;
using FC = C1.FenleVel.Utils.FC;
using System.ComponentModel;

namespace C1.FendaRio
{
    /// <summary>
    /// The nested TypeConverter lets property grids edit a size as text, using the same TryParse
    /// and ToString as the rest of the class.
    /// </summary>
    [TypeConverter(typeof(ReportSize.TypeConverter))]
    public class ReportSize
    {
        /// <summary>
        /// These three tables are parallel and indexed by the integer value of ReportSizeType, so
        /// their order must match that enum's order. A unit value outside 0 to 3 makes every lookup
        /// throw IndexOutOfRangeException. Names are matched without regard to case when parsing,
        /// and ToString writes them exactly as stored here.
        /// </summary>
        private static readonly string[] s_ReportUnitToName = new string[] { "cm", "mm", "in", "pt" };
        private static readonly UnitTypeEnum[] s_ReportUnitToUnit = new UnitTypeEnum[] {UnitTypeEnum.Cm, UnitTypeEnum.Mm, UnitTypeEnum.Inch, UnitTypeEnum.Point };
        /// <summary>
        /// Per-unit FC helpers used for the tolerant comparisons in IsNeg, Abs and IsNullOrEmpty.
        /// Equals and Compare do not use them and compare raw doubles.
        /// </summary>
        private static readonly FC[] s_FC = new FC[4] { new FC(0.0000176), new FC(0.0001800), new FC(0.00000694), new FC(0.0005000) };
        /// <summary>
        /// A single shared zero-point size returned by Empty, so every caller gets this same
        /// instance.
        /// </summary>
        private static readonly ReportSize s_Empty = new ReportSize(ReportSizeType.Point, 0.0);

        private ReportSizeType _units;
        private double _value;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            /// <summary>
            /// Returns null instead of throwing when the text is not a valid size.
            /// </summary>
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                ReportSizeType u;
                double v;
                if (ReportSize.TryParse(str, out u, out v))
                    return new ReportSize(u, v);
                return null;
            }

            /// <summary>
            /// Null becomes an empty string. Any other object is written by its ToString, which for
            /// a size is the number followed by the unit name.
            /// </summary>
            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                if (o == null)
                    return string.Empty;
                return o.ToString();
            }
        }

        /// <summary>
        /// Parses text such as "2.5cm" through TryParse and throws when the text has no number or
        /// no recognized unit suffix. Use Parse or TryParse when invalid input must not throw.
        /// </summary>
        public ReportSize(string s)
        {
            if (!ReportSize.TryParse(s, out _units, out _value))
            {
                throw new Exception(string.Format(Strings.InvalidString, s, typeof(ReportSize).Name));
            }
        }

        public ReportSize(ReportSizeType reportSizeType, double value)
        {
            _units = reportSizeType;
            _value = value;
        }

        internal FC FC
        {
            // Selects the tolerance helper for this size's own unit, so checks against zero are
            // made in the units the value is stored in.
            get { return s_FC[(int)_units]; }
        }

        public ReportSizeType Units
        {
            get { return _units; }
        }

        public double Value
        {
            get { return _value; }
        }

        /// <summary>
        /// Uses this unit's FC helper rather than a plain less-than, so the result follows that
        /// helper's tolerance and not an exact comparison with zero.
        /// </summary>
        public bool IsNeg { get { return FC.L(_value, 0); } }

        public override int GetHashCode()
        {
            // Combines the unit index with the value truncated toward zero, so 2.1mm and 2.9mm
            // share a hash. This still matches Equals, because equal sizes have the same unit and
            // exactly the same value.
            return ((int)_units) ^ ((int)_value);
        }

        /// <summary>
        /// Two sizes are equal only when both unit and value match exactly: 1in and 2.54cm describe
        /// the same length but are not equal. Any argument that is not a ReportSize falls back to
        /// reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            var d = obj as ReportSize;
            if (d == null)
            {
                return base.Equals(obj);
            }

            return (_value == d._value && _units == d._units);
        }

        public override string ToString()
        {
            // Writes the number text followed directly by the unit name with no space between
            // them, which is the form TryParse reads back.
            return _value.ToString(C1.FenleVel.Utils.FloatFormatInfo) + ReportSizeTypeToString(_units);
        }

        public double ToCentimeters()
        {
            return C1.FenleVel.Utils.ConvertUnits(_value, ReportSizeTypeToUnit(_units), UnitTypeEnum.Cm);
        }

        public double ToInches()
        {
            return C1.FenleVel.Utils.ConvertUnits(_value, ReportSizeTypeToUnit(_units), UnitTypeEnum.Inch);
        }

        public double ToMillimeters()
        {
            return C1.FenleVel.Utils.ConvertUnits(_value, ReportSizeTypeToUnit(_units), UnitTypeEnum.Mm);
        }

        public double ToPoints()
        {
            return C1.FenleVel.Utils.ConvertUnits(_value, ReportSizeTypeToUnit(_units), UnitTypeEnum.Point);
        }

        public double ToDoc()
        {
            return C1.FenleVel.Utils.ConvertUnits(_value, ReportSizeTypeToUnit(_units), UnitTypeEnum.Document);
        }

        /// <summary>
        /// ToUnit and ToLength keep the number unchanged and only map the unit to the library's
        /// unit type; no conversion takes place.
        /// </summary>
        public Unit ToUnit()
        {
            return new Unit(_value, ReportSizeTypeToUnit(_units));
        }

        public int ToPixels(float dpi)
        {
            // Converts to pixels at the given dpi and then rounds the fractional result to an
            // integer with the library's Round.
            return C1.FenleVel.Utils.Round(C1.FenleVel.Utils.ConvertUnits(_value, ReportSizeTypeToUnit(_units), UnitTypeEnum.Pixel, 0f, dpi));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public LengthAbs ToLength()
        {
            return new LengthAbs(_value, ReportSizeTypeToUnit(_units));
        }

        /// <summary>
        /// This overload accepts any library unit, including pixels or Document, and leaves the
        /// conversion to ConvertUnits.
        /// </summary>
        public double Convert(UnitTypeEnum toUnits)
        {
            return C1.FenleVel.Utils.ConvertUnits(_value, ReportSizeTypeToUnit(_units), toUnits);
        }

        /// <summary>
        /// Converts between this class's own units by going through inches with fixed factors: 2.54
        /// cm, 25.4 mm and 72 points per inch. For example, 10mm gives about 0.3937 from ToInches,
        /// which becomes about 28.35 for Point. When the unit is already the same, the stored value
        /// is returned untouched.
        /// </summary>
        public double Convert(ReportSizeType toUnits)
        {
            if (_units == toUnits)
                return _value;
            double v = ToInches();
            switch (toUnits)
            {
                case ReportSizeType.Cm: return v * 2.54;
                case ReportSizeType.Inch: return v * 1.0;
                case ReportSizeType.Mm: return v * 25.4;
                case ReportSizeType.Point: return v * 72;
            }
            // Reached only for a ReportSizeType outside the four cases handled above.
            throw new ArgumentException();
        }

        /// <summary>
        /// Returns this same instance when the value is not negative under the FC check. Otherwise
        /// it returns a new size with the same unit and the negated value, so callers must not
        /// assume they get a new object.
        /// </summary>
        public ReportSize Abs
        {
            get
            {
                if (!FC.L(_value, 0))
                    return this;
                return new ReportSize(Units, -_value);
            }
        }

        /// <summary>
        /// Both null and a value equal to zero under the unit's FC tolerance count as empty, so
        /// Empty and 0cm both qualify.
        /// </summary>
        public static bool IsNullOrEmpty(ReportSize size)
        {
            return size == null || (size.FC.EQ(size._value, 0));
        }

        /// <summary>
        /// Neither argument may be null. s2 is converted into s1's units and the sign of the
        /// difference is returned. For example, comparing 1in with 2cm turns 2cm into about 0.787in
        /// and gives 1. The comparison is exact, so tiny conversion differences give -1 or 1, not
        /// 0.
        /// </summary>
        public static int Compare(ReportSize s1, ReportSize s2)
        {
            if (s1.Units == s2.Units)
                return Math.Sign(s1.Value - s2.Value);
            return Math.Sign(s1.Value - s2.Convert(s1.Units));
        }

        /// <summary>
        /// Indexes the name table directly, so the enum-order rule on the tables applies here.
        /// </summary>
        public static string ReportSizeTypeToString(ReportSizeType units)
        {
            return s_ReportUnitToName[(int)units];
        }

        /// <summary>
        /// Matching ignores case, so "MM", "Mm" and "mm" all match. When no name matches, it
        /// returns false and leaves units as the caller set it, which is why the parameter is ref
        /// and not out.
        /// </summary>
        public static bool StringToReportSizeType(string s, ref ReportSizeType units)
        {
            for (int i = 0; i < s_ReportUnitToName.Length; i++)
            {
                if (string.Compare(s_ReportUnitToName[i], s, true) == 0)
                {
                    units = (ReportSizeType)i;
                    return true;
                }
            }
            return false;
        }

        public static UnitTypeEnum ReportSizeTypeToUnit(ReportSizeType reportSizeType)
        {
            return s_ReportUnitToUnit[(int)reportSizeType];
        }

        /// <summary>
        /// Splits the text into a leading number and a trailing unit name, and both parts are
        /// required. The outputs start as Mm and 0 and are not reset if a later step fails.
        /// </summary>
        public static bool TryParse(string s, out ReportSizeType reportSizeType, out double value)
        {
            reportSizeType = ReportSizeType.Mm;
            value = 0;
            if (string.IsNullOrEmpty(s))
                return false;
            // Walks back from the end past every character whose code is above '9' and stops at
            // the last character that is '9' or lower. For "12.5mm" it stops at '5' (i = 3); for
            // "12.5 mm" it stops at the space. Text made only of letters leaves i at -1, and the
            // parse fails.
            int i = s.Length - 1;
            for (; i >= 0 && ((s[i] < '\0' || s[i] > '9')); i--) ;
            if (i < 0 || i >= s.Length)
                return false;
            // The number part is parsed with NumberStyles.Any and the invariant culture, so '.' is
            // the decimal separator and white space, signs and thousands separators are accepted.
            // This is why the space left in "12.5 " still parses.
            if (!double.TryParse(s.Substring(0, i + 1), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out value))
                return false;
            // A bare number such as "5" leaves an empty suffix, which matches no unit name, so the
            // parse fails.
            if (!StringToReportSizeType(s.Substring(i + 1), ref reportSizeType))
                return false;
            return true;
        }

        /// <summary>
        /// Returns null instead of throwing when the text is invalid.
        /// </summary>
        public static ReportSize Parse(string s)
        {
            ReportSizeType s1;
            double v;
            if (!TryParse(s, out s1, out v)) return null;
            return new ReportSize(s1, v);
        }

        /// <summary>
        /// Checks reference identity and null first so Equals is never called on null. Two nulls
        /// are equal; a single null is not equal to anything.
        /// </summary>
        public static bool operator ==(ReportSize s1, ReportSize s2)
        {
            if ((object)s1 == (object)s2) return true;
            if ((object)s1 == null || (object)s2 == null) return false;
            return s1.Equals(s2);
        }
        
        public static bool operator !=(ReportSize s1, ReportSize s2)
        {
            return !(s1 == s2);
        }

        /// <summary>
        /// Converting from a string throws on invalid text through the string constructor, while
        /// null maps to null in both directions.
        /// </summary>
        public static implicit operator string(ReportSize value)
        {
            if (value == null)
                return null;
            return value.ToString();
        }

        public static implicit operator ReportSize(string value)
        {
            if (value == null)
                return null;
            return new ReportSize(value);
        }

        /// <summary>
        /// Any library Unit is stored in points, whatever unit it was given in.
        /// </summary>
        public static implicit operator ReportSize(Unit value)
        {
            return new ReportSize(ReportSizeType.Point, value.ConvertUnit(UnitTypeEnum.Point));
        }

        /// <summary>
        /// A null size becomes Unit.Empty rather than throwing.
        /// </summary>
        public static implicit operator Unit(ReportSize value)
        {
            if (value == null)
                return Unit.Empty;
            return value.ToUnit();
        }

        /// <summary>
        /// A null size becomes the library's predefined empty length.
        /// </summary>
        public static implicit operator LengthAbs(ReportSize value)
        {
            if (value == null)
                return LengthAbs.Predefined.Empty;
            return value.ToLength();
        }

        /// <summary>
        /// The result takes s1's unit, and s2 is converted into it. For example, 1in + 2.54cm turns
        /// 2.54cm into 1in and gives 2in. A null operand is treated as absent, and the other
        /// operand instance itself is returned.
        /// </summary>
        public static ReportSize operator +(ReportSize s1, ReportSize s2)
        {
            if (s1 == null && s2 == null)
                return null;
            if (s1 == null)
                return s2;
            if (s2 == null)
                return s1;
            return new ReportSize(s1.Units, s1.Value + s2.Convert(s1.Units));
        }

        /// <summary>
        /// With s1 null, the result is s2 negated in s2's unit; with s2 null, s1 itself is
        /// returned. Otherwise the result is in s1's unit, as in addition: 1in - 36pt turns 36pt
        /// into 0.5in and gives 0.5in.
        /// </summary>
        public static ReportSize operator -(ReportSize s1, ReportSize s2)
        {
            if (s1 == null && s2 == null)
                return null;
            if (s1 == null)
                return new ReportSize(s2.Units, -s2.Value);
            if (s2 == null)
                return s1;
            return new ReportSize(s1.Units, s1.Value - s2.Convert(s1.Units));
        }

        /// <summary>
        /// Gets Empty ReportSize that equal 0.
        /// </summary>
        public static ReportSize Empty
        {
            get
            {
                return s_Empty;
            }
        }
    }

    /// <summary>
    /// Base for property values that are either a constant stored by the subclass or an expression.
    /// m_IsExpression selects the mode, and m_Expression holds the expression text without its
    /// leading '='. In RdlString, m_Expression also holds the constant text.
    /// </summary>
    public abstract class RdlProp
    {
        protected bool m_IsExpression;
        protected string m_Expression;

        public override bool Equals(object obj)
        {
            // Compares only the flag and the text; subclasses override this to compare their own
            // value as well.
            var c = obj as RdlProp;
            if (c != null)
            {
                return (m_IsExpression == c.m_IsExpression && m_Expression == c.m_Expression);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return (m_IsExpression.GetHashCode() ^
                    (m_Expression == null ? 0 : m_Expression.GetHashCode()));
        }

        public bool IsExpression { get { return m_IsExpression; } }
        /// <summary>
        /// Throws for constants, so read IsExpression first.
        /// </summary>
        public string Expression
        {
            get
            {
                if (!m_IsExpression)
                    throw new Exception(string.Format(Strings.FendaRioReportStrings.ObjectIsConstant, typeof(RdlColor).Name));
                return m_Expression;
            }
        }
    }

    /// <summary>
    /// Constant colors are parsed and written with the GraphicsUtils color routines, while
    /// expressions are kept as text.
    /// </summary>
    [TypeConverter(typeof(RdlColor.TypeConverter))]
    public class RdlColor : RdlProp
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            /// <summary>
            /// Returns null instead of throwing when the text is neither an expression nor a
            /// readable color.
            /// </summary>
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                bool isExpression;
                string expression;
                Color value;
                if (RdlColor.TryParse(str, out isExpression, out value, out expression))
                    return new RdlColor(isExpression, value, expression);
                return null;
            }

            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                if (o == null)
                    return string.Empty;
                return o.ToString();
            }
        }

        private Color _value;

        /// <summary>
        /// Shared instances reused by every caller; each one is a constant, not an expression.
        /// </summary>
        public static class Predefined
        {
            public static readonly RdlColor Empty = new RdlColor(Color.Empty);
            public static readonly RdlColor Transparent = new RdlColor(Color.Transparent);
            public static readonly RdlColor Black = new RdlColor(Color.Black);
            public static readonly RdlColor White = new RdlColor(Color.White);
        }

        /// <summary>
        /// Used by the converter to rebuild a parsed value without parsing it again. For
        /// expressions the color is Color.Empty.
        /// </summary>
        internal RdlColor(bool isExpression, Color value, string expression)
        {
            m_IsExpression = isExpression;
            _value = value;
            m_Expression = expression;
        }

        public RdlColor(Color value)
        {
            m_IsExpression = false; _value = value;
        }

        /// <summary>
        /// Throws when the text is neither an expression nor a color that GraphicsUtils can parse.
        /// </summary>
        public RdlColor(string s)
        {
            if (!RdlColor.TryParse(s, out m_IsExpression, out _value, out m_Expression))
            {
                throw new Exception(string.Format(Strings.InvalidString, s, typeof(RdlColor).Name));
            }
        }

        /// <summary>
        /// A leading '=' marks an expression, and the rest of the text becomes its body, so "="
        /// alone gives an empty expression and succeeds. Otherwise the whole text must parse as a
        /// color. The outputs start as constant, Color.Empty and null.
        /// </summary>
        public static bool TryParse(string s, out bool isExpression, out Color value, out string expression)
        {
            isExpression = false;
            value = Color.Empty;
            expression = null;
            if (string.IsNullOrEmpty(s))
                return false;
            if (s[0] == '=')
            {
                isExpression = true;
                expression = s.Substring(1);
                return true;
            }
            if (!GraphicsUtils.TryParseRdlColor(s, out value))
                return false;
            return true;
        }

        public static implicit operator string(RdlColor value)
        {
            if (value != null)
                return value.ToString();
            return null;
        }

        public static implicit operator RdlColor(string value)
        {
            if (value != null)
                return new RdlColor(value);
            return null;
        }

        /// <summary>
        /// Goes through Value, so converting an expression throws. Null gives Color.Empty.
        /// </summary>
        public static implicit operator Color(RdlColor value)
        {
            if (value != null)
                return value.Value;
            return Color.Empty;
        }

        public static implicit operator RdlColor(Color value)
        {
            return new RdlColor(value);
        }

        public static bool operator ==(RdlColor o1, RdlColor o2)
        {
            if ((object)o1 == (object)o2) return true;
            if ((object)o1 == null || (object)o2 == null) return false;
            return o1.Equals(o2);
        }

        public static bool operator !=(RdlColor o1, RdlColor o2)
        {
            return !(o1 == o2);
        }

        /// <summary>
        /// Writes "=" plus the expression text, so TryParse reads it back as the same expression.
        /// </summary>
        public override string ToString()
        {
            if (!m_IsExpression)
                return GraphicsUtils.ColorToRdlString(_value);
            else
                return "=" + m_Expression;
        }

        /// <summary>
        /// A constant and an expression are never equal, because their flags differ, even if other
        /// fields match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var c = obj as RdlColor;
            if (c != null)
            {
                return (m_IsExpression == c.m_IsExpression && 
                        m_Expression == c.m_Expression && 
                        _value == c._value);
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Combines RdlProp's hash of the flag and text with the color's hash, covering the same
        /// fields Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _value.GetHashCode();
        }

        /// <summary>
        /// Throws for expressions, so read IsExpression first.
        /// </summary>
        public Color Value
        {
            get
            {
                if (m_IsExpression)
                    throw new Exception(string.Format(Strings.FendaRioReportStrings.ObjectIsExpression, typeof(RdlColor).Name));
                return _value;
            }
        }
    }

    /// <summary>
    /// Values are parsed by Enum.Parse on typeof(T), so T must be an enum type at run time even
    /// though the constraint only requires a struct. Otherwise every non-expression parse fails.
    /// </summary>
    public class RdlEnum<T> : RdlProp
        where T : struct
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                bool isExpression;
                string expression;
                T value;
                if (RdlEnum<T>.TryParse(str, out isExpression, out value, out expression))
                    return new RdlEnum<T>(isExpression, value, expression);
                return null;
            }

            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                if (o == null)
                    return string.Empty;
                return o.ToString();
            }
        }

        private T _value;

        internal RdlEnum(bool isExpression, T value, string expression)
        {
            m_IsExpression = isExpression;
            _value = value;
            m_Expression = expression;
        }

        public RdlEnum(T value)
        {
            m_IsExpression = false;
            _value = value;
        }

        public RdlEnum(string s)
        {
            if (!RdlEnum<T>.TryParse(s, out m_IsExpression, out _value, out m_Expression))
            {
                throw new Exception(string.Format(Strings.InvalidString, s, typeof(RdlEnum<T>).Name));
            }
        }

        public static bool TryParse(string s, out bool isExpression, out T value, out string expression)
        {
            isExpression = false;
            value = default(T);
            expression = null;
            if (string.IsNullOrEmpty(s))
                return false;
            if (s[0] == '=')
            {
                isExpression = true;
                expression = s.Substring(1);
                return true;
            }
            try
            {
                // value.GetType() is typeof(T) here because value was just set to default(T).
                // Enum.Parse ignores case and also accepts numeric text and comma-separated names,
                // so "2" succeeds even when 2 is not a named member. Any exception is swallowed
                // and reported as false.
                value = (T)Enum.Parse(value.GetType(), s, true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static implicit operator string(RdlEnum<T> value)
        {
            if (value != null)
                return value.ToString();
            return null;
        }

        public static implicit operator RdlEnum<T>(string value)
        {
            if (value != null)
                return new RdlEnum<T>(value);
            return null;
        }

        /// <summary>
        /// Null gives default(T); an expression throws through Value.
        /// </summary>
        public static implicit operator T(RdlEnum<T> value)
        {
            if (value != null)
                return value.Value;
            return default(T);
        }

        public static implicit operator RdlEnum<T>(T value)
        {
            return new RdlEnum<T>(value);
        }

        public static bool operator ==(RdlEnum<T> o1, RdlEnum<T> o2)
        {
            if ((object)o1 == (object)o2) return true;
            if ((object)o1 == null || (object)o2 == null) return false;
            return o1.Equals((object)o2);
        }

        public static bool operator !=(RdlEnum<T> o1, RdlEnum<T> o2)
        {
            return !(o1 == o2);
        }

        /// <summary>
        /// Constants are written with the enum's own ToString, which gives member names that
        /// TryParse accepts again.
        /// </summary>
        public override string ToString()
        {
            if (m_IsExpression)
                return "=" + m_Expression;
            return _value.ToString();
        }

        public override bool Equals(object obj)
        {
            var c = obj as RdlEnum<T>;
            if (c != null)
            {
                return (m_IsExpression == c.m_IsExpression && m_Expression == c.m_Expression && _value.Equals(c._value));
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _value.GetHashCode();
        }

        /// <summary>
        /// Throws for expressions, so read IsExpression first.
        /// </summary>
        public T Value
        {
            get
            {
                if (m_IsExpression)
                    throw new Exception(string.Format(Strings.FendaRioReportStrings.ObjectIsExpression, typeof(RdlEnum<T>).Name));
                return _value;
            }
        }
    }

    /// <summary>
    /// Constants are ReportSize objects parsed by ReportSize.TryParse, so both "2.5cm" and text
    /// starting with '=' are accepted.
    /// </summary>
    [TypeConverter(typeof(RdlSize.TypeConverter))]
    public class RdlSize : RdlProp
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                bool isExpression;
                string expression;
                ReportSize value;
                if (RdlSize.TryParse(str, out isExpression, out value, out expression))
                    return new RdlSize(isExpression, value, expression);
                return null;
            }

            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                if (o == null)
                    return string.Empty;
                return o.ToString();
            }
        }

        private ReportSize _value;

        /// <summary>
        /// Used by the converter to rebuild a parsed value without parsing it again. For
        /// expressions the size is null.
        /// </summary>
        internal RdlSize(bool isExpression, ReportSize value, string expression)
        {
            m_IsExpression = isExpression;
            _value = value;
            m_Expression = expression;
        }

        public RdlSize(ReportSizeType unit, double value)
        {
            m_IsExpression = false;
            _value = new ReportSize(unit, value);
        }

        /// <summary>
        /// Keeps a reference to the given ReportSize rather than creating a new one.
        /// </summary>
        public RdlSize(ReportSize value)
        {
            m_IsExpression = false;
            _value = value;
        }

        public RdlSize(string s)
        {
            if (!RdlSize.TryParse(s, out m_IsExpression, out _value, out m_Expression))
            {
                throw new Exception(string.Format(Strings.InvalidString, s, typeof(RdlColor).Name));
            }
        }

        /// <summary>
        /// Uses the same '=' rule as the other property types; otherwise it delegates to
        /// ReportSize.TryParse. The size is null for expressions and on failure.
        /// </summary>
        public static bool TryParse(string s, out bool isExpression, out ReportSize value, out string expression)
        {
            isExpression = false;
            value = null;
            expression = null;
            if (string.IsNullOrEmpty(s))
                return false;
            if (s[0] == '=')
            {
                isExpression = true;
                expression = s.Substring(1);
                return true;
            }
            ReportSizeType reportSizeType;
            double v;
            if (!ReportSize.TryParse(s, out reportSizeType, out v))
                return false;
            value = new ReportSize(reportSizeType, v);
            return true;
        }

        public static implicit operator string(RdlSize value)
        {
            if (value != null)
                return value.ToString();
            return null;
        }

        public static implicit operator RdlSize(string value)
        {
            if (value != null)
                return new RdlSize(value);
            return null;
        }

        /// <summary>
        /// Null maps to null; an expression throws through Value.
        /// </summary>
        public static implicit operator ReportSize(RdlSize value)
        {
            if (value != null)
                return value.Value;
            return null;
        }

        public static implicit operator RdlSize(ReportSize value)
        {
            if (value != null)
                return new RdlSize(value);
            return null;
        }

        public static bool operator ==(RdlSize o1, RdlSize o2)
        {
            if ((object)o1 == (object)o2) return true;
            if ((object)o1 == null || (object)o2 == null) return false;
            return o1.Equals((object)o2);
        }

        public static bool operator !=(RdlSize o1, RdlSize o2)
        {
            return !(o1 == o2);
        }

        public override string ToString()
        {
            // For constants, writes the ReportSize text, for example the number followed by "mm".
            if (!m_IsExpression)
                return _value.ToString();
            else
                return "=" + m_Expression;
        }

        public override bool Equals(object obj)
        {
            var c = obj as RdlSize;
            if (c != null)
            {
                // Compares sizes with ReportSize's == operator, so two constants are equal only
                // with the same unit and exactly the same value.
                return (m_IsExpression == c.m_IsExpression &&
                        m_Expression == c.m_Expression &&
                        _value == c._value);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _value.GetHashCode();
        }

        /// <summary>
        /// Throws for expressions; for constants it returns the stored ReportSize instance.
        /// </summary>
        public ReportSize Value
        {
            get
            {
                if (m_IsExpression)
                    throw new Exception(string.Format(Strings.FendaRioReportStrings.ObjectIsExpression, typeof(RdlColor).Name));
                return _value;
            }
        }
    }

    /// <summary>
    /// The text itself is the constant, so any string is valid, and m_Expression holds the text in
    /// both modes.
    /// </summary>
    [TypeConverter(typeof(RdlString.TypeConverter))]
    public class RdlString : RdlProp
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            /// <summary>
            /// Never fails: every string, including null, becomes an RdlString.
            /// </summary>
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                return new RdlString(str);
            }

            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                if (o == null)
                    return string.Empty;
                return o.ToString();
            }
        }

        /// <summary>
        /// A constant with empty text; IsNullOrEmpty compares against this instance's contents.
        /// </summary>
        public static readonly RdlString Empty = new RdlString(string.Empty);

        /// <summary>
        /// Stores the text as given without removing any '=', so the flag alone decides the mode.
        /// </summary>
        public RdlString(string value, bool isExpression)
        {
            m_Expression = value;
            m_IsExpression = isExpression;
        }

        /// <summary>
        /// Never throws; null gives a constant with null text.
        /// </summary>
        public RdlString(string s)
        {
            RdlString.TryParse(s, out m_IsExpression, out m_Expression);
        }

        /// <summary>
        /// True for null or for a constant with empty text. "=" gives an expression with empty
        /// text, which is not empty here, and neither is a constant with null text.
        /// </summary>
        public static bool IsNullOrEmpty(RdlString s)
        {
            return s == null || s == Empty;
        }

        /// <summary>
        /// Returns nothing because every input is valid. A leading '=' makes an expression with the
        /// rest as its text; anything else, including null and "", is constant text.
        /// </summary>
        public static void TryParse(string s, out bool isExpression, out string value)
        {
            isExpression = !string.IsNullOrEmpty(s) && s[0] == '=';
            if (isExpression)
                value = s.Substring(1);
            else
                value = s;
        }

        public static implicit operator string(RdlString value)
        {
            if (value != null)
                return value.ToString();
            return null;
        }

        public static implicit operator RdlString(string value)
        {
            if (value != null)
                return new RdlString(value);
            return null;
        }

        public static bool operator ==(RdlString o1, RdlString o2)
        {
            if ((object)o1 == (object)o2) return true;
            if ((object)o1 == null || (object)o2 == null) return false;
            return o1.Equals(o2);
        }

        public static bool operator !=(RdlString o1, RdlString o2)
        {
            return !(o1 == o2);
        }

        /// <summary>
        /// Constant text is written unchanged, so constant text that begins with '=' would be read
        /// back by TryParse as an expression.
        /// </summary>
        public override string ToString()
        {
            if (!m_IsExpression)
                return m_Expression;
            else
                return "=" + m_Expression;
        }

        public override bool Equals(object obj)
        {
            var c = obj as RdlString;
            if (c != null)
            {
                return (m_IsExpression == c.m_IsExpression && m_Expression == c.m_Expression);
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Uses RdlProp's hash of the flag and text, which are exactly the fields Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Throws for expressions; for constants it returns the stored text, which may be null.
        /// </summary>
        public string Value
        {
            get
            {
                if (m_IsExpression)
                    throw new Exception(string.Format(Strings.FendaRioReportStrings.ObjectIsExpression, typeof(RdlColor).Name));
                return m_Expression;
            }
        }
    }

    [TypeConverter(typeof(RdlInt.TypeConverter))]
    public class RdlInt : RdlProp
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                bool isExpression;
                string expression;
                int value;
                if (RdlInt.TryParse(str, out isExpression, out value, out expression))
                    return new RdlInt(isExpression, value, expression);
                return null;
            }

            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                if (o == null)
                    return string.Empty;
                return o.ToString();
            }
        }

        private int _value;

        internal RdlInt(bool isExpression, int v, string expression)
        {
            m_IsExpression = isExpression;
            _value = v;
            m_Expression = expression;
        }

        public RdlInt(int value)
        {
            m_IsExpression = false;
            _value = value;
        }

        /// <summary>
        /// Throws when the text is neither an expression nor an integer.
        /// </summary>
        public RdlInt(string s)
        {
            if (!RdlInt.TryParse(s, out m_IsExpression, out _value, out m_Expression))
            {
                throw new Exception(string.Format(Strings.InvalidString, s, typeof(int).Name));
            }
        }

        /// <summary>
        /// int.TryParse without a provider uses the current culture and integer style. As a result,
        /// "1.5" and values outside the Int32 range fail, while a sign and surrounding white space
        /// are accepted.
        /// </summary>
        public static bool TryParse(string s, out bool isExpression, out int value, out string expression)
        {
            isExpression = false;
            value = 0;
            expression = null;
            if (string.IsNullOrEmpty(s))
                return false;
            if (s[0] == '=')
            {
                isExpression = true;
                expression = s.Substring(1);
                return true;
            }
            if (!int.TryParse(s, out value))
                return false;
            return true;
        }

        public static implicit operator string(RdlInt value)
        {
            if (value != null)
                return value.ToString();
            return null;
        }

        public static implicit operator RdlInt(string value)
        {
            if (value != null)
                return new RdlInt(value);
            return null;
        }

        /// <summary>
        /// Null gives 0; an expression throws through Value.
        /// </summary>
        public static implicit operator int(RdlInt value)
        {
            if (value != null)
                return value.Value;
            return 0;
        }

        public static implicit operator RdlInt(int value)
        {
            return new RdlInt(value);
        }

        public static bool operator ==(RdlInt o1, RdlInt o2)
        {
            if ((object)o1 == (object)o2) return true;
            if ((object)o1 == null || (object)o2 == null) return false;
            return o1.Equals((object)o2);
        }

        public static bool operator !=(RdlInt o1, RdlInt o2)
        {
            return !(o1 == o2);
        }

        public override string ToString()
        {
            // Constants are written with the current culture, the same culture TryParse reads them
            // with.
            if (!m_IsExpression)
                return _value.ToString();
            else
                return "=" + m_Expression;
        }

        public override bool Equals(object obj)
        {
            var c = obj as RdlInt;
            if (c != null)
            {
                return (m_IsExpression == c.m_IsExpression &&
                        m_Expression == c.m_Expression &&
                        _value == c._value);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _value.GetHashCode();
        }

        /// <summary>
        /// Throws for expressions, so read IsExpression first.
        /// </summary>
        public int Value
        {
            get
            {
                if (m_IsExpression)
                    throw new Exception(string.Format(Strings.FendaRioReportStrings.ObjectIsExpression, typeof(RdlInt).Name));
                return _value;
            }
        }

        /// <summary>
        /// Shared constant zero returned by Zero.
        /// </summary>
        private static readonly RdlInt s_Zero = new RdlInt(0);

        public static RdlInt Zero
        {
            get { return s_Zero; }
        }
    }

    [TypeConverter(typeof(RdlBool.TypeConverter))]
    public class RdlBool : RdlProp
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            protected override object ObjFromString(System.ComponentModel.ITypeDescriptorContext context, string str)
            {
                bool isExpression;
                string expression;
                bool value;
                if (RdlBool.TryParse(str, out isExpression, out value, out expression))
                    return new RdlBool(isExpression, value, expression);
                return null;
            }

            protected override string StringFromObj(System.ComponentModel.ITypeDescriptorContext context, object o)
            {
                if (o == null)
                    return string.Empty;
                return o.ToString();
            }
        }

        private bool _value;

        public RdlBool(bool value)
        {
            m_IsExpression = false;
            _value = value;
        }

        public RdlBool(string s)
        {
            // Throws when the text is neither an expression nor true or false.
            if (!RdlBool.TryParse(s, out m_IsExpression, out _value, out m_Expression))
            {
                throw new Exception(string.Format(Strings.InvalidString, s, typeof(int).Name));
            }
        }

        /// <summary>
        /// Used by the converter to rebuild a parsed value without parsing it again.
        /// </summary>
        internal RdlBool(bool isExpression, bool value, string expression)
        {
            m_IsExpression = isExpression;
            m_Expression = expression;
            _value = value;
        }

        public static bool TryParse(string s, out bool isExpression, out bool value, out string expression)
        {
            isExpression = false;
            value = false;
            expression = null;
            if (string.IsNullOrEmpty(s))
                return false;
            if (s[0] == '=')
            {
                isExpression = true;
                expression = s.Substring(1);
                return true;
            }
            // The text is lower-cased before comparing, so "True" and "FALSE" parse. Text such as
            // "1", "yes" or " true" with padding fails.
            s = s.ToLower();
            if (s == "true")
                value = true;
            else if (s == "false")
                value = false;
            else
                return false;
            return true;
        }

        public static implicit operator string(RdlBool value)
        {
            if (value != null)
                return value.ToString();
            return null;
        }

        public static implicit operator RdlBool(string value)
        {
            if (value != null)
                return new RdlBool(value);
            return null;
        }

        /// <summary>
        /// Null gives false; an expression throws through Value.
        /// </summary>
        public static implicit operator bool(RdlBool value)
        {
            return (value != null && value.Value);
        }

        public static implicit operator RdlBool(bool value)
        {
            return new RdlBool(value);
        }

        public static bool operator ==(RdlBool o1, RdlBool o2)
        {
            if ((object)o1 == (object)o2) return true;
            if ((object)o1 == null || (object)o2 == null) return false;
            return o1.Equals(o2);
        }

        public static bool operator !=(RdlBool o1, RdlBool o2)
        {
            return !(o1 == o2);
        }

        public override string ToString()
        {
            // Writes lower-case "true" or "false", which TryParse reads back.
            if (!m_IsExpression)
                return _value ? "true" : "false";
            else
                return "=" + m_Expression;
        }

        public override bool Equals(object obj)
        {
            var c = obj as RdlBool;
            if (c != null)
            {
                return (m_IsExpression == c.m_IsExpression &&
                        m_Expression == c.m_Expression &&
                        _value == c._value);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _value.GetHashCode();
        }

        /// <summary>
        /// Throws for expressions, so read IsExpression first.
        /// </summary>
        public bool Value
        {
            get
            {
                if (m_IsExpression)
                    throw new Exception(string.Format(Strings.FendaRioReportStrings.ObjectIsExpression, typeof(RdlBool).Name));
                return _value;
            }
        }

        /// <summary>
        /// Shared constants returned by False and True.
        /// </summary>
        private static readonly RdlBool s_False = new RdlBool(false);
        private static readonly RdlBool s_True = new RdlBool(true);

        public static RdlBool False
        {
            get { return s_False; }
        }

        public static RdlBool True
        {
            get { return s_True; }
        }
    }
}
