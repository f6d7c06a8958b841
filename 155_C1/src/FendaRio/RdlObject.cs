/*
 * Wraps RDL property values that are either a literal or an expression; an expression is any text
 * starting with '='. RdlObject keeps an arbitrary object value, and RdlFloat keeps a double. Both
 * parse text with TryParse, format back with ToString, and keep the expression flag and text in
 * members inherited from RdlProp. Their Value getters throw for expressions, so callers must check
 * the expression flag before reading. Nested TypeConverter classes route string conversion through
 * the same parse and format paths.
 */
using System;
using System.ComponentModel;
using C1.FenleVel;
using C1.FenleVel.Localization;

namespace C1.FendaRio
{
    [TypeConverter(typeof(RdlObject.TypeConverter))]
    public class RdlObject : RdlProp
    {
        /// <summary>
        /// Used by the type converter to rebuild an instance from parts that are already parsed,
        /// without parsing again.
        /// </summary>
        internal RdlObject(bool isExpression, object value, string expression) 
        {
            this.m_IsExpression = isExpression;
            this.m_Expression = expression;
            _value = value;
        }
        public RdlObject(object value) 
        {
            this.m_IsExpression = false;
            _value = value;
        }

        /// <summary>
        /// Parsing never fails here. Null or "" gives an empty non-expression object, "=Sum(1)"
        /// gives an expression with the text "Sum(1)", and any other text becomes a string value.
        /// </summary>
        public RdlObject(string s)
        {
            TryParse(s, out m_IsExpression, out _value, out m_Expression);
        }

        public static bool IsNullOrEmpty(RdlObject v)
        {
            // An instance built from null or "" compares equal to Empty through Equals, so both
            // count as empty here.
            return v == null || v == Empty;
        }

        public static void TryParse(string s, out bool isExpression, out object value, out string expression)
        {
            isExpression = false;
            value = null;
            expression = null;
            
            if (string.IsNullOrEmpty(s))
            {
                return;
            }

            // Only the first character decides. The '=' is dropped from the stored expression, and
            // ToString adds it back.
            if (s[0] == '=')
            {
                isExpression = true;
                expression = s.Substring(1);
                return;
            }

            value = s;
        }
        /// <summary>
        /// Null maps to null, not to Empty, in both conversion directions.
        /// </summary>
        public static implicit operator string(RdlObject value)
        {
            if (value != null)
            {
                return value.ToString();
            }
            return null;
        }
        public static implicit operator RdlObject(string value)
        {
            if (value != null)
            {
                return new RdlObject(value);
            }
            return null;
        }
        public static bool operator ==(RdlObject o1, RdlObject o2)
        {
            // The casts to object force a reference comparison, so this operator does not call
            // itself. Null on only one side gives false.
            if ((object)o1 == (object)o2) return true;
            if (o1 == (object)null || ((object)o2 == null)) return false;
            return o1.Equals(o2);
        }
        public static bool operator !=(RdlObject o1, RdlObject o2)
        {
            return !(o1 == o2);
        }
        public override string ToString()
        {
            // A literal is formatted through Utils.ObjToRdlString, so a bool prints as "true" or
            // "false" and a string prints as itself. An expression prints as "=" plus its text,
            // which reproduces the parsed input.
            if (!m_IsExpression)
            {
                return Utils.ObjToRdlString(_value);
            }

            return "=" + m_Expression;
        }

        public override bool Equals(object obj)
        {
            RdlObject o2 = obj as RdlObject;
            if (o2 != null)
            {
                // Two instances are equal only when the expression flag, the expression text and
                // the value all match, so an expression and a literal never compare equal.
                return m_IsExpression == o2.m_IsExpression 
                    && m_Expression == o2.m_Expression
                    && _value == o2._value;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ (_value != null ? _value.GetHashCode() : 0);
        }

        public bool IsNull
        {
            get
            {
                // An expression never counts as null, even though its value field is null.
                return !IsExpression && _value == null;
            }
        }

        public object Value
        {
            get
            {
                if (m_IsExpression)
                {
                    // Reading the value of an expression throws, with a localized message naming
                    // the type.
                    throw new Exception(string.Format(Strings.FendaRioReportStrings.ObjectIsExpression, typeof(RdlObject).Name));
                }
                return _value;
            }
        }

        /// <summary>
        /// Assigned once, either directly or through TryParse's out parameter in the string
        /// constructor.
        /// </summary>
        private readonly object _value;

        /// <summary>
        /// Хранит пустое значение.
        /// </summary>
        public static readonly RdlObject Empty = new RdlObject((string)null);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            protected override object ObjFromString(ITypeDescriptorContext context, string str)
            {
                bool isExpression;
                string expression;
                object value;

                TryParse(str, out isExpression, out value, out expression);

                // Unlike the public string constructor, this path reuses the parse results
                // directly.
                return new RdlObject(isExpression, value, expression);
            }
            protected override string StringFromObj(ITypeDescriptorContext context, object o)
            {
                // A null object is shown as an empty string. Converting that text back yields an
                // empty RdlObject.
                if (o == null)
                {
                    return String.Empty;
                }
                return o.ToString();
            }
        }
    }

    [TypeConverter(typeof(RdlFloat.TypeConverter))]
    public class RdlFloat : RdlProp
    {
        private readonly double _value;

        /// <summary>
        /// Хранит RdlFloat равный 0.
        /// </summary>
        static readonly RdlFloat s_Zero = new RdlFloat(0);
        /// <summary>
        /// Shared instances returned by Zero and NaN. A comparison against NaN succeeds only for
        /// this same instance, because NaN never equals NaN when Equals compares the doubles.
        /// </summary>
        static readonly RdlFloat s_Nan = new RdlFloat(double.NaN);

        internal RdlFloat(bool isExpression, double v, string expression) 
        {
            this.m_IsExpression = isExpression;
            _value = v;
            this.m_Expression = expression;
        }
        public RdlFloat(double value) 
        {
            this.m_IsExpression = false;
            _value = value;
        }

        public RdlFloat(string s)
        {
            // Unlike RdlObject, this constructor rejects null, "" or unparsable text with an
            // exception, so "" cannot produce an empty RdlFloat.
            if (!TryParse(s, out m_IsExpression, out _value, out m_Expression))
            {
                throw new Exception(string.Format(Strings.InvalidString, s, typeof(double).Name));
            }
        }

        public static bool TryParse(string s, out bool isExpression, out double value, out string expression)
        {
            isExpression = false;
            value = 0;
            expression = null;
            
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            if (s[0] == '=')
            {
                isExpression = true;
                expression = s.Substring(1);
                return true;
            }

            // NumberStyles.Any accepts signs, thousands separators, exponents and currency
            // symbols, read with the shared FloatFormatInfo. For example, "1e3" gives 1000.
            if (!double.TryParse(s, System.Globalization.NumberStyles.Any, C1.FenleVel.Utils.FloatFormatInfo, out value))
            {
                return false;
            }

            return true;
        }

        public static implicit operator string(RdlFloat value)
        {
            if (value != null)
            {
                return value.ToString();
            }
            return null;
        }
        public static implicit operator RdlFloat(string value)
        {
            if (value != null)
            {
                return new RdlFloat(value);
            }
            return null;
        }
        public static implicit operator double(RdlFloat value)
        {
            if (value != null)
            {
                // Null converts to 0, while an expression throws from Value.
                return value.Value;
            }
            return 0;
        }
        public static implicit operator RdlFloat(int value)
        {
            // Lets integer literals be assigned directly; for example, 5 becomes the literal 5.0.
            return new RdlFloat(value);
        }

        public static bool operator ==(RdlFloat o1, RdlFloat o2)
        {
            if ((object)o1 == (object)o2) return true;
            if (o1 == (object)null || ((object)o2 == null)) return false;
            return o1.Equals(o2);
        }
        public static bool operator !=(RdlFloat o1, RdlFloat o2)
        {
            return !(o1 == o2);
        }

        public override string ToString()
        {
            if (!m_IsExpression)
            {
                // Formatting uses the same FloatFormatInfo as parsing, so both directions share
                // one number format.
                return _value.ToString(C1.FenleVel.Utils.FloatFormatInfo);
            }

            return "=" + m_Expression;
        }

        public override bool Equals(object obj)
        {
            RdlFloat o2 = obj as RdlFloat;
            if (o2 != null)
            {
                return m_IsExpression == o2.m_IsExpression
                    && m_Expression == o2.m_Expression
                    && _value == o2._value;
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ _value.GetHashCode();
        }

        public double Value
        {
            get
            {
                if (m_IsExpression)
                {
                    throw new Exception(string.Format(Strings.FendaRioReportStrings.ObjectIsExpression, typeof(RdlFloat).Name));
                }
                return _value;
            }
        }

        public static RdlFloat Zero
        {
            get
            {
                return s_Zero;
            }
        }

        public static RdlFloat NaN
        {
            get
            {
                return s_Nan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public class TypeConverter : TypeConverterBase
        {
            protected override object ObjFromString(ITypeDescriptorContext context, string str)
            {
                bool isExpression;
                string expression;
                double value;

                if (TryParse(str, out isExpression, out value, out expression))
                {
                    return new RdlFloat(isExpression, value, expression);
                }

                // Text that fails to parse yields null instead of an exception.
                return null;
            }
            protected override string StringFromObj(ITypeDescriptorContext context, object o)
            {
                if (o == null)
                {
                    return String.Empty;
                }
                return o.ToString();
            }
        }
    }
}
