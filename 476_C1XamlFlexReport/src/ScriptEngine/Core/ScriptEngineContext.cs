// Written from its callers: the context a script is evaluated in (the report's script context derives from it). It
// resolves the names that the script does not declare, gives the culture values are converted with, and holds the
// conversions of values to text and dates that the engine, the expressions and the report use.
using System;
using System.Globalization;

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal abstract class ScriptEngineContext
    {
        /// <summary>Returns the object a script name stands for, or null when the context does not know it.</summary>
        public virtual object GetObjectByName(string name)
        {
            return null;
        }

        /// <summary>The culture values are converted with.</summary>
        public virtual CultureInfo Culture
        {
            get { return CultureInfo.CurrentCulture; }
        }

        public static string ValueToString(object value, CultureInfo culture)
        {
            return ValueToString(value, culture, null);
        }

        /// <summary>A missing value gives an empty text; formattable values use the format and culture.</summary>
        public static string ValueToString(object value, CultureInfo culture, string format)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }
            IFormattable formattable = value as IFormattable;
            if (formattable != null)
            {
                return formattable.ToString(format, culture);
            }
            return value.ToString();
        }

        /// <summary>Dates, date-time offsets and text that parses as a date in the given culture convert.</summary>
        public static bool TryToDateTime(object value, CultureInfo culture, out DateTime result)
        {
            result = DateTime.MinValue;
            if (value is DateTime)
            {
                result = (DateTime)value;
                return true;
            }
            if (value is DateTimeOffset)
            {
                result = ((DateTimeOffset)value).DateTime;
                return true;
            }
            string text = value as string;
            return text != null && DateTime.TryParse(text, culture, DateTimeStyles.None, out result);
        }

        /// <summary>Whether + joins a string with anything as text (the report's AddOperatorAsInTalleRen option).</summary>
        public virtual bool AddOperatorAsInTalleRen
        {
            get { return false; }
        }

        /// <summary>Converts a script value to a number with the context's culture (null counts as 0 when asked).</summary>
        public bool TryToDbl(object value, bool nullAsZero, out double result)
        {
            return ScriptEngine.TryToDbl(value, Culture, nullAsZero, out result);
        }

        /// <summary>Converts a script value to a boolean: booleans, numbers (not 0 is true) and "True"/"False".</summary>
        public bool TryAsBool(object value, out bool result)
        {
            result = false;
            if (value is bool b)
            {
                result = b;
                return true;
            }
            if (value is string s)
            {
                if (bool.TryParse(s.Trim(), out result))
                    return true;
            }
            double d;
            if (value != null && ScriptEngine.TryToDbl(value, Culture, false, out d))
            {
                result = d != 0;
                return true;
            }
            return false;
        }

        /// <summary>The text of a value with the context's culture.</summary>
        public string ValueToString(object value)
        {
            return ValueToString(value, Culture);
        }

        /// <summary>The text of a value, or the word for null when it is null.</summary>
        public string ValueToStringCheckNull(object value)
        {
            return Utils.IsNull(value) ? Strings.Null : ValueToString(value, Culture);
        }

        /// <summary>
        /// Converts a script value to the type a called method's parameter has (numbers, text, dates, booleans and
        /// enums); false when it does not convert.
        /// </summary>
        public virtual bool TryAsType(object value, Type type, out object result)
        {
            result = null;
            if (value == null)
            {
                return !type.IsValueType || Nullable.GetUnderlyingType(type) != null;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
            {
                result = value;
                return true;
            }
            try
            {
                if (target.IsEnum)
                {
                    result = value is string ? Enum.Parse(target, (string)value, true) : Enum.ToObject(target, Convert.ToInt64(value, Culture));
                    return true;
                }
                if (target == typeof(string))
                {
                    result = ValueToString(value, Culture);
                    return true;
                }
                if (target == typeof(DateTime))
                {
                    DateTime dt;
                    bool ok = TryToDateTime(value, Culture, out dt);
                    result = dt;
                    return ok;
                }
                if (target == typeof(bool) && !(value is string))
                {
                    result = Convert.ToDouble(value, Culture) != 0;
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    result = Convert.ChangeType(value, target, Culture);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            result = null;
            return false;
        }
    }

    /// <summary>How a procedure's parameter is passed (the parser stores 0, 1 or 2).</summary>
    internal static class ArgPassTypeEnum
    {
        public const int NotSpecified = 0;
        public const int ByRef = 1;
        public const int ByVal = 2;
    }
}
