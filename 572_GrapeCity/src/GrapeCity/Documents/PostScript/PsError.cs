using System;

namespace GrapeCity.Documents.PostScript
{
  // Written from its callers: the errors the PostScript interpreter raises through
  // Err.PostScriptError, which no part holds. The first twenty are PostScript's own errors (the
  // names of errordict); the others are the interpreter's.

  internal enum PsError
  {
    NoError,
    ConfigurationError,
    DictFull,
    DictStackOverflow,
    DictStackUnderflow,
    ExecStackOverflow,
    InvalidAccess,
    InvalidExit,
    InvalidFont,
    IOError,
    LimitCheck,
    NoCurrentPoint,
    RangeCheck,
    StackOverflow,
    StackUnderflow,
    SyntaxError,
    TypeCheck,
    Undefined,
    UndefinedResult,
    UnmatchedMark,
    Unregistered,
    // The interpreter's own errors.
    CharAbove255,
    ContextInBusyState,
    ContextInFailState,
    NameSetOverflow,
    NoPsRenderer,
    DevBugError,
  }

  /// <summary>
  /// The exception a PostScript error is thrown as; the context keeps it as its LastException.
  /// </summary>
  internal class PsException : Exception
  {
    public PsException(PsError error)
      : base("PostScript error: " + error.ToString().ToLowerInvariant())
    {
      Error = error;
    }

    public PsError Error { get; }
  }
}
