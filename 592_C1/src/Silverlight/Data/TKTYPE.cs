using System;

namespace C1.Silverlight.Data
{
  /// <summary>Kinds of tokens</summary>
  internal enum TKTYPE
  {
    /// <summary>Logical operator lightest precedence</summary>
    LOGICAL = 0,

    /// <summary>Comparison operator</summary>
    COMPARE = 1,

    /// <summary>Addition operator</summary>
    ADDSUB = 2,

    /// <summary>Multiplication operator</summary>
    MULDIV = 3,

    /// <summary>Group (i.e. exponentiation operator) highest precedence</summary>
    GROUP = 4,

    /// <summary>Literal value</summary>
    LIT = 5,

    /// <summary>Builtin function name</summary>
    BUILTIN = 6,

    /// <summary>User defined function name</summary>
    USER = 7,
  }
}
