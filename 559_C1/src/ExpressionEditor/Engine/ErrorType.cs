using System;

namespace C1.ExpressionEditor.Engine
{
   ///<summary>
   /// Enum represents types of errors in expression
   ///</summary>
	public enum ErrorType
	{
    ///<summary>
    /// The final date delimiter is not found.
    ///</summary>
    CanNotFindFinalDateDelimiter = 1,
    ///<summary>
    /// The final quotation mark is not found.
    ///</summary>
    CanNotFindFinalQuote,
    ///<summary>
    /// The final square bracket is not found.
    ///</summary>
    CanNotFindFinalSquareBracket,
    ///<summary>
    /// Some part of the expression missing.
    ///</summary>
    ExpressionExpected,
    ///<summary>
    /// The expression can not find field with specified name in the column collection.
    ///</summary>
    FieldOrVariableDidNotFound,
    ///<summary>
    /// Place where an identifier is expected was found.
    ///</summary>
    IdentifierExpected,
    ///<summary>
    /// A syntax error was detected at a specific character position.
    ///</summary>
    SyntaxError,
    ///<summary>
    /// The expression does not have enough parameters.
    ///</summary>
    TooFewParameters,
    ///<summary>
    /// The expression has too many parameters.
    ///</summary>
    TooManyParameters,
    ///<summary>
    /// Unbalanced parenthesis was found in expression.
    ///</summary>
    UnbalancedParenthesis,
    ///<summary>
    /// An unexpected error occurs during expression processing.
    ///</summary>
    UnexpectedError,
    ///<summary>
    /// The specified function is not allowed  in the expression.
    ///</summary>
    UnexpectedIdentifier,
    ///<summary>
    /// Some "(" is missing.
    ///</summary>
    CanNotFindFinalBracket,
    ///<summary>
    /// Comparison error.
    ///</summary>
    ComparisonError,
    ///<summary>
    /// Incorrect date format.
    ///</summary>
    IncorrectDateFormat,
  }
}
