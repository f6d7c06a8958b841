/*
 * Converts numeric pattern codes to pattern strings and back for the property grid. A code is an
 * index into a list of pattern strings, which each subclass picks from the StandardFormat of the
 * InputNumericBox being edited; -1 is the code for no pattern. Strings become codes by a
 * case-insensitive match, and codes become strings by index. The grid is offered only the codes -1
 * up to the list's last index.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Globalization;
using System.Drawing.Design;

namespace C1.Win.GaldaZoPanel
{
    internal abstract class NumericPatternConverter : TypeConverter
    {
        /// <summary>
        /// Returns the pattern list for the edited instance. Its order defines the meaning of each
        /// code.
        /// </summary>
        internal abstract string[] GetPatterns(ITypeDescriptorContext context);

        /// <summary>
        /// Returns the index of the first pattern equal to the text, ignoring case, or -1 when none
        /// matches. For example, "N$" against the positive currency list gives 1.
        /// </summary>
        static int StringToCode(string patternText, string[] patterns)
        {
            int pattern_code = -1;
            for (int i = 0; i < patterns.Length; i++)
            {
                if (string.Compare(patterns[i], patternText, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    pattern_code = i;
                    break;
                }
            }
            return pattern_code;
        }

        /// <summary>
        /// Any code outside the list, including -1, shows as InputStrings.EmptyPattern.
        /// </summary>
        static string CodeToString(int patternCode, string[] patterns)
        {
            if (patternCode < 0 || patternCode >= patterns.Length)
            {
                return InputStrings.EmptyPattern;
            }
            return patterns[patternCode];
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            if (type.Equals(typeof(string)))
            {
                return true;
            }
            return base.CanConvertFrom(context, type);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Conversion needs the context to pick the pattern list, so without one it falls back
            // to the base converter.
            if (context != null && value is string)
            {
                return StringToCode((string)value, GetPatterns(context));
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            // Only int codes are turned into strings here. Other values and target types go to the
            // base converter.
            if (destinationType == typeof(string) && context != null && value is int)
            {
                return CodeToString((int)value, GetPatterns(context));
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Exclusive, so the grid offers only the listed codes and free text is not accepted.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                string[] patterns = GetPatterns(context);
                // One extra slot holds -1 at the front. For example, four patterns give the values
                // -1, 0, 1, 2, 3, and -1 is shown as the empty pattern.
                int[] values = new int[patterns.Length + 1];
                values[0] = -1;
                for (int i = 0; i < patterns.Length; i++)
                {
                    values[i + 1] = i;
                }
                return new StandardValuesCollection(values);
            }
            return base.GetStandardValues(context);
        }
    }

    /// <summary>
    /// The Number format has no positive patterns, so for it, and for any other format without a
    /// list, only -1 is offered.
    /// </summary>
    internal class PositivePatternConverter : NumericPatternConverter
    {
        static string[] _emptyPatterns = new string[] { };
        static string[] _currencyPatterns = new string[] { "$n", "n$", "$ n", "n $" };
        static string[] _percentPatterns = new string[] { "n %", "n%", "%n", "% n" };

        internal override string[] GetPatterns(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Assumes the instance being edited is an InputNumericBox; the cast fails for any
            // other instance.
            InputNumericBox itb = (InputNumericBox)context.Instance;
            InputNumberFormat format = itb.StandardFormat;
            if (format == InputNumberFormat.Currency)
            {
                return _currencyPatterns;
            }
            else if (format == InputNumberFormat.Percent)
            {
                return _percentPatterns;
            }
            return _emptyPatterns;
        }
    }

    /// <summary>
    /// Each negative list belongs to one format, and a code chosen under one format names a
    /// different pattern once StandardFormat changes.
    /// </summary>
    internal class NegativePatternConverter : NumericPatternConverter
    {
        static string[] _emptyPatterns = new string[] { };
        static string[] _currencyPatterns = new string[] { "($n)", "-$n", "$-n", "$n-", "(n$)", "-n$", "n-$", "n$-", "-n $", "-$ n", "n $-", "$ n-", "$ -n", "n- $", "($ n)", "(n $)" };
        static string[] _numberPatterns = new string[] { "(n)", "-n", "- n", "n-", "n -" };
        static string[] _percentPatterns = new string[] { "-n %", "-n%", "-%n", "%-n", "%n-", "n-%", "n%-", "-% n", "n %-", "% n-", "% -n", "n- %" };

        internal override string[] GetPatterns(System.ComponentModel.ITypeDescriptorContext context)
        {
            InputNumericBox itb = (InputNumericBox)context.Instance;
            InputNumberFormat format = itb.StandardFormat;
            if (format == InputNumberFormat.Currency)
            {
                return _currencyPatterns;
            }
            else if (format == InputNumberFormat.Number)
            {
                return _numberPatterns;
            }
            else if (format == InputNumberFormat.Percent)
            {
                return _percentPatterns;
            }
            return _emptyPatterns;
        }
    }
}
