/*
 * Provides localized error texts under the "Errors/" key prefix, both through one property per
 * error and through a name-based lookup used for ErrorType values.
 */
using System;
using System.Reflection;

namespace C1.ExpressionEditor.Localization
{
    public partial class RuntimeStrings
    {
        public static class Errors
        {
            private static string GetString(string name)
            {
                return Common<RuntimeStrings>.ResourceManager.GetString("Errors/" + name, resourceCulture);
            }

            /// <summary>
            /// Looks for a public property of this class whose name equals the given text, so an
            /// ErrorType value gets a message only if a property with exactly its name exists.
            /// Otherwise the result is an empty string, not the key. The property only confirms the
            /// name; the text is loaded straight from "Errors/" plus that name.
            /// </summary>
            public static string GetErrorByName(string type)
            {
                var propInfo = typeof(Errors).GetRuntimeProperty(type);
                if (propInfo != null)
                {
                    return GetString(propInfo.Name);
                }
                return System.String.Empty;
            }
            /// <summary>
            /// Format template used by FullMessage, taking the error position and the error text.
            /// Because lookup is by name, passing "Message" to GetErrorByName also returns this
            /// template.
            /// </summary>
            public static string Message { get { return GetString("Message"); } }

            public static string CanNotFindFinalBracket { get { return GetString("CanNotFindFinalBracket"); } }
            public static string CanNotFindFinalDateDelimiter { get { return GetString("CanNotFindFinalDateDelimiter"); } }
            public static string IncorrectDateFormat { get { return GetString("IncorrectDateFormat"); } }
            public static string CanNotFindFinalQuote { get { return GetString("CanNotFindFinalQuote"); } }
            public static string CanNotFindFinalSquareBracket { get { return GetString("CanNotFindFinalSquareBracket"); } }
            public static string ExpressionExpected { get { return GetString("ExpressionExpected"); } }
            public static string FieldOrVariableDidNotFound { get { return GetString("FieldOrVariableDidNotFound"); } }
            public static string IdentifierExpected { get { return GetString("IdentifierExpected"); } }
            public static string SyntaxError { get { return GetString("SyntaxError"); } }
            public static string TooFewParameters { get { return GetString("TooFewParameters"); } }
            public static string TooManyParameters { get { return GetString("TooManyParameters"); } }
            public static string UnbalancedParenthesis { get { return GetString("UnbalancedParenthesis"); } }
            public static string UnexpectedError { get { return GetString("UnexpectedError"); } }
            public static string UnexpectedIdentifier { get { return GetString("UnexpectedIdentifier"); } }
            public static string ComparisonError { get { return GetString("ComparisonError"); } }
            public static string DuplicateAliasError { get { return GetString("DuplicateAliasError"); } }
            public static string IncorrectAliasError { get { return GetString("IncorrectAliasError"); } }
        }
    }
}
