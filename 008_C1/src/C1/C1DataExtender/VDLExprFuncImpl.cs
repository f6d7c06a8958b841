namespace C1.C1DataExtender
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Contains utility methods which are used in expression evaluation.
    /// </summary>
    /// <remarks>
    /// It shouldn't be used directly.
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class VDLExprFuncImpl
    {
        /// <summary>
        /// Determines whether object is DBNull or null.
        /// </summary>
        /// <param name="obj">Object to check for null.</param>
        /// <returns>Returns true when object is DBNull or null otherwise return false.</returns>
        public static bool IsNull(object obj)
        {
            // DBNull.Value is a single shared instance, so reference comparison is enough.
            return obj == DBNull.Value || obj == null;
        }

        /// <summary>
        /// Determines whether object is not DBNull and not null.
        /// </summary>
        /// <param name="obj">Object to check for not null.</param>
        /// <returns>Returns true when object is not DBNull and not null otherwise return false.</returns>
        public static bool IsNotNull(object obj)
        {
            return obj != DBNull.Value && obj != null; 
        }


        /// <summary>
        /// Returns non null Nullable{T} object.
        /// </summary>
        /// <param name="value">It could be object of any class derived from Nullable{T} or any object convertible to T type.
        /// It should be not DBNull or null value otherwise function returns null value.</param>
        /// <typeparam name="T">Value type constraint.</typeparam>
        /// <returns>Non null Nullable{T} object or null.</returns>
        public static Nullable<T> GetNullableFromObject<T>(object value)
            where T : struct
        {
            // Only a null reference or DBNull gives a null result. Any other value goes through
            // Convert.ChangeType, which throws when it cannot convert, for example a non-numeric
            // string to int. The string "12" with T int gives 12.
            Nullable<T> toReturn = null;

            if (IsNotNull(value))
            {
                value = Convert.ChangeType(value, typeof(T));
                toReturn = new Nullable<T>((T)value);
            } 

            return toReturn;
        }

        /// <summary>
        /// Converts single floating point number to double floating point number.
        /// </summary>
        /// <param name="value">Single floating point number.</param>
        /// <returns>Double floating point number.</returns>
        /// <remarks>Source value is rounded to 7 digits after decimal point.</remarks>
        public static Nullable<double> GetSingleRoundedToDouble(Nullable<float> value)
        {
            // Rounds to 7 decimal places, not 7 significant digits. 0.1f widens to
            // 0.100000001490116 and comes back as 0.1, but 123456.7f widens to 123456.703125 and
            // keeps those digits.
            if (value != null)
                return Math.Round(value.Value, 7);
            else
                return null;
        }

        /// <summary>
        /// Determines whether a specified string matches a specified pattern. Uses '[]' as a escape character in pattern string
        /// constants and '%' and '_' for open ended and single character match.
        /// </summary>
        /// <param name="input">Input string to check for.</param>
        /// <param name="pattern">Pattern string that uses '[]' as a escape character in pattern string
        /// constants and '%' and '_' for open ended and single character match.</param>
        /// <returns>Returns true if the specified string matches a specified pattern otherwise false.</returns>
        public static bool VDLLike(object input, string pattern)
        {
            // An empty escape means no escape character is passed to the matcher.
            return VDLLike(input, pattern, "", false);
        }

        /// <summary>
        /// Determines whether a specified string matches a specified pattern and if escape sequence is specified
        /// uses it as a escape character in pattern string constants. If escape sequence is not specified used '[]' as 
        /// a escape character in pattern string constants and '%' and '_' for open ended and single character match.
        /// </summary>
        /// <param name="input">Input string to check for.</param>
        /// <param name="pattern">Pattern string that uses specified escape sequence as a escape character in pattern string 
        /// constants and '%' and '_' for open ended and single character match.</param>
        /// <param name="escape">The escape character.</param>
        /// <returns>Returns true if the specified string matches a specified pattern otherwise false.</returns>
        public static bool VDLLike(object input, string pattern, string escape)
        {
            return VDLLike(input, pattern, escape, false);
        }

        /// <summary>
        /// Determines whether a specified string not matches a specified pattern. Uses '[]' as a escape character in pattern string
        /// constants and '%' and '_' for open ended and single character match.
        /// </summary>
        /// <param name="input">Input string to check for.</param>
        /// <param name="pattern">Pattern string that uses '[]' as a escape character in pattern string
        /// constants and '%' and '_' for open ended and single character match.</param>
        /// <returns>Returns true if the specified string not matches a specified pattern otherwise false.</returns>
        public static bool VDLNotLike(object input, string pattern)
        {
            // The negation also turns the false returned for null input, pattern or escape into
            // true, so NOT LIKE matches null values.
            return !VDLLike(input, pattern);
        }

        /// <summary>
        /// Determines whether a specified string not matches a specified pattern and if escape sequence is specified
        /// uses it as a escape character in pattern string constants. If escape sequence is not specified used '[]' as 
        /// a escape character in pattern string constants and '%' and '_' for open ended and single character match.
        /// </summary>
        /// <param name="input">Input string to check for.</param>
        /// <param name="pattern">Pattern string that uses specified escape sequence as a escape character in pattern string 
        /// constants and '%' and '_' for open ended and single character match.</param>
        /// <param name="escape">The escape character.</param>
        /// <returns>Returns true if the specified string not matches a specified pattern otherwise false.</returns>
        public static bool VDLNotLike(object input, string pattern, string escape)
        {
            return !VDLLike(input, pattern, escape);
        }

        /// <summary>
        /// Determines whether a specified string matches a specified pattern. Uses '*' as a escape character in pattern string
        /// constants and '%' for open ended match.
        /// </summary>
        /// <param name="input">Input string to check for.</param>
        /// <param name="pattern">Pattern string that uses '*' as a escape character in pattern string
        /// constants and '%' for open ended match.</param>
        /// <returns>Returns true if the specified string matches a specified pattern otherwise false.</returns>
        public static bool ADOExprLike(object input, string pattern)
        {
           return VDLLike(input, pattern, "", true);
        }

        /// <summary>
        /// Determines whether a specified string matches a specified pattern and if escape sequence is specified
        /// uses it as a escape character in pattern string constants. If escape sequence is not specified used '*' as 
        /// a escape character in pattern string constants and '%' for open ended match.
        /// </summary>
        /// <param name="input">Input string to check for.</param>
        /// <param name="pattern">Pattern string that uses specified escape sequence as a escape character in pattern string 
        /// constants and '%' for open ended match.</param>
        /// <param name="escape">The escape character.</param>
        /// <returns>Returns true if the specified string matches a specified pattern otherwise false.</returns>
        public static bool ADOExprLike(object input, string pattern, string escape)
        {
            return VDLLike(input, pattern, escape, true);
        }

        /// <summary>
        /// Determines whether a specified string dose not match a specified pattern. Uses '*' as a escape character in pattern string
        /// constants and '%' for open ended match.
        /// </summary>
        /// <param name="input">Input string to check for.</param>
        /// <param name="pattern">Pattern string that uses '*' as a escape character in pattern string
        /// constants and '%' for open ended match.</param>
        /// <returns>Returns true if the specified string dose not match a specified pattern otherwise false.</returns>
        public static bool ADOExprNotLike(object input, string pattern)
        {
            return !ADOExprLike(input, pattern);
        }

        /// <summary>
        /// Determines whether a specified string dose not match a specified pattern and if escape sequence is specified
        /// uses it as a escape character in pattern string constants. If escape sequence is not specified used '*' as 
        /// a escape character in pattern string constants and '%' for open ended match.
        /// </summary>
        /// <param name="input">Input string to check for.</param>
        /// <param name="pattern">Pattern string that uses specified escape sequence as a escape character in pattern string 
        /// constants and '%' for open ended match.</param>
        /// <param name="escape">The escape character.</param>
        /// <returns>Returns true if the specified string dose not match a specified pattern otherwise false.</returns>
        public static bool ADOExprNotLike(object input, string pattern, string escape)
        {
            return !ADOExprLike(input, pattern, escape);
        }

        /// <summary>
        /// Shared worker. With asADOExpr set, '*' and '%' are both open-ended wildcards and there
        /// is no single-character wildcard. Otherwise '%' and '_' are used.
        /// </summary>
        private static bool VDLLike(object input, string pattern, string escape, bool asADOExpr)
        {
            // The context is read before the null checks, so one must be available even when the
            // input is null.
            LocaleContext context = ExpressionCodeGenerator.GetContextStack().Peek();

            if (input == DBNull.Value)
                input = null;

            // A DBNull or null input, pattern or escape never matches.
            if (input == null || pattern == null || escape == null)
                return false;

            string inputString = input as string;

            // Non-string inputs are converted with the invariant culture rather than the context
            // culture, so the text being matched does not depend on the evaluation locale.
            if (inputString == null && input != null)
            {
                Object instr = input;
                NullHelper.ChangeType(ref instr, typeof(string), CultureInfo.InvariantCulture);
                inputString = (string)instr;
            }

            string[] charValues = null;
            bool isEc = (escape != null && escape.Length > 0);
            string percent = "";
            string underscore = "";

            if (asADOExpr)
            {
                // Only the first character of the escape string is used: "ab" behaves like "a". In
                // ADO mode "[]" is always passed, with or without an escape.
                if (isEc)
                    charValues = new string[] { "[]", escape[0].ToString() };
                else
                    charValues = new string[] { "[]" };
                percent = "*%";
                underscore = "";                
            }
            else
            {
                // Without an escape, charValues stays null in this mode.
                if (isEc)
                    charValues = new string[] { escape[0].ToString() };
                percent = "%";
                underscore = "_";
            }

            // Culture and case sensitivity come from the current context. Matching is
            // case-insensitive unless the context says otherwise.
            LikeTestOption likeTestOption = new LikeTestOption(
                pattern,
                charValues,
                percent,
                underscore,
                context.GetCulture(),
                !context.IsCaseSensitive(),
                true);

            return likeTestOption.IsLikable(inputString);
        }
    }
}
