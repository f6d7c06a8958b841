using System;
using System.Linq;

namespace C1.Xaml.ExpressionEditor
{
  /// <summary>
  /// Specifies categories of the Expression Chooser items.
  /// </summary>
  public enum CategoryType
  {
    /// <summary>
    /// Item is not from one of categories listed. 
    /// </summary>
    None = 0x00,
    /// <summary>
    /// Item is a field.
    /// </summary>
    Field = 0x02,
    /// <summary>
    /// Item is a constant.
    /// </summary>
    Constant = 0x04,
    /// <summary>
    /// Item is an operator.
    /// </summary>
    Operator = 0x08,
    /// <summary>
    /// Item is an aggregation function, names of such functions start with the "AGG" word.
    /// </summary>
    AggregateFuncs = 0x10,
    /// <summary>
    /// Item is a text function, names of such functions start with the "TEXT" word.
    /// </summary>
    TextFuncs = 0x20,
    /// <summary>
    /// Item is a date time function, names of such functions start with the "DATE" word.
    /// </summary>
    DateTimeFuncs = 0x40,
    /// <summary>
    /// Item is a logical function, names of such functions start with the "LOGIC" word.
    /// </summary>
    LogicalFuncs = 0x80,
    /// <summary>
    /// Item is a mathematical function, names of such functions start with the "MATH" word.
    /// </summary>
    MathFuncs = 0x100,
    /// <summary>
    /// Item is a convert function, names of such functions start with the "CONVERT" word.
    /// </summary>
    ConvertFuncs = 0x200,
    /// <summary>
    /// Item is a usual function.
    /// </summary>
    Functions = Field | Constant | Operator | AggregateFuncs | TextFuncs | DateTimeFuncs | LogicalFuncs | MathFuncs | ConvertFuncs,
  }

  /// <summary>
  /// Specifies categories of the syntax for a token.
  /// </summary>
  public enum SyntaxType
  {
    /// <summary>
    /// Not found.
    /// </summary>
    None,
    /// <summary>
    /// Regular expression.
    /// </summary>
    Regex,
    /// <summary>
    /// Keyword.
    /// </summary>
    Keyword,
    /// <summary>
    /// String.
    /// </summary>
    String,
    /// <summary>
    /// Number.
    /// </summary>
    Number,
    /// <summary>
    /// Field.
    /// </summary>
    Field,
    /// <summary>
    /// Function.
    /// </summary>
    Functions
  }
}
