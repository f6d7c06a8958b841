/*
 * Defines one operator per PostScript error name, each a singleton whose name string is passed to
 * PsOperator. Executing any of them reads nothing from the context or its stacks and only calls
 * Err.PostScriptError with a PsError code. Every operator maps to the PsError member of the same
 * name, except unregistered, which reports DevBugError. Other operators raise the same codes
 * directly, as PsOpDictEnd does for RangeCheck, without going through these classes.
 */
namespace GrapeCity.Documents.PostScript
{
    internal class PsOpConfigurationError : PsOperator
    {
        public static readonly PsOpConfigurationError Instance = new PsOpConfigurationError();

        private PsOpConfigurationError()
            : base(PsOperatorType.ConfigurationError, "configurationerror")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports ConfigurationError; ctx goes unused, so no operand is popped or pushed
            // before the report.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.ConfigurationError);
        }
    }

    internal class PsOpDictFull : PsOperator
    {
        public static readonly PsOpDictFull Instance = new PsOpDictFull();

        private PsOpDictFull()
            : base(PsOperatorType.DictFull, "dictfull")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports DictFull through the same shared error routine as its siblings, with no
            // operands consumed.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.DictFull);
        }
    }

    internal class PsOpDictStackOverflow : PsOperator
    {
        public static readonly PsOpDictStackOverflow Instance = new PsOpDictStackOverflow();

        private PsOpDictStackOverflow()
            : base(PsOperatorType.DictStackOverflow, "dictstackoverflow")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports DictStackOverflow; the dictionary stack itself is neither checked nor
            // changed here.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.DictStackOverflow);
        }
    }

    internal class PsOpDictStackUnderflow : PsOperator
    {
        public static readonly PsOpDictStackUnderflow Instance = new PsOpDictStackUnderflow();

        private PsOpDictStackUnderflow()
            : base(PsOperatorType.DictStackUnderflow, "dictstackunderflow")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports DictStackUnderflow regardless of how many dictionaries are actually on the
            // dictionary stack.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.DictStackUnderflow);
        }
    }

    internal class PsOpExecStackOverflow : PsOperator
    {
        public static readonly PsOpExecStackOverflow Instance = new PsOpExecStackOverflow();

        private PsOpExecStackOverflow()
            : base(PsOperatorType.ExecStackOverflow, "execstackoverflow")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports ExecStackOverflow without inspecting the execution stack's depth.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.ExecStackOverflow);
        }
    }

    internal class PsOpInvalidAccess : PsOperator
    {
        public static readonly PsOpInvalidAccess Instance = new PsOpInvalidAccess();

        private PsOpInvalidAccess()
            : base(PsOperatorType.InvalidAccess, "invalidaccess")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports InvalidAccess; no access attributes of any object are examined.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.InvalidAccess);
        }
    }

    internal class PsOpInvalidExit : PsOperator
    {
        public static readonly PsOpInvalidExit Instance = new PsOpInvalidExit();

        private PsOpInvalidExit()
            : base(PsOperatorType.InvalidExit, "invalidexit")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports InvalidExit unconditionally, whatever loop the interpreter is in.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.InvalidExit);
        }
    }

    internal class PsOpInvalidFont : PsOperator
    {
        public static readonly PsOpInvalidFont Instance = new PsOpInvalidFont();

        private PsOpInvalidFont()
            : base(PsOperatorType.InvalidFont, "invalidfont")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports InvalidFont; no font object is looked up or validated.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.InvalidFont);
        }
    }

    internal class PsOpIOError : PsOperator
    {
        public static readonly PsOpIOError Instance = new PsOpIOError();

        private PsOpIOError()
            : base(PsOperatorType.IOError, "ioerror")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports IOError without touching any file, including PsFile.Current.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.IOError);
        }
    }

    internal class PsOpLimitCheck : PsOperator
    {
        public static readonly PsOpLimitCheck Instance = new PsOpLimitCheck();

        private PsOpLimitCheck()
            : base(PsOperatorType.LimitCheck, "limitcheck")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports LimitCheck, the code PsOpArray also raises directly for sizes of 65536 or
            // more.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.LimitCheck);
        }
    }

    internal class PsOpNoCurrentPoint : PsOperator
    {
        public static readonly PsOpNoCurrentPoint Instance = new PsOpNoCurrentPoint();

        private PsOpNoCurrentPoint()
            : base(PsOperatorType.NoCurrentPoint, "nocurrentpoint")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports NoCurrentPoint; no current point is consulted.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.NoCurrentPoint);
        }
    }

    internal class PsOpRangeCheck : PsOperator
    {
        public static readonly PsOpRangeCheck Instance = new PsOpRangeCheck();

        private PsOpRangeCheck()
            : base(PsOperatorType.RangeCheck, "rangecheck")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports RangeCheck, which PsOpArray also raises for a negative size and PsOpDictEnd
            // for an odd token count.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.RangeCheck);
        }
    }

    internal class PsOpStackOverflow : PsOperator
    {
        public static readonly PsOpStackOverflow Instance = new PsOpStackOverflow();

        private PsOpStackOverflow()
            : base(PsOperatorType.StackOverflow, "stackoverflow")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports StackOverflow while leaving the operand stack at its present depth.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.StackOverflow);
        }
    }

    internal class PsOpStackUnderflow : PsOperator
    {
        public static readonly PsOpStackUnderflow Instance = new PsOpStackUnderflow();

        private PsOpStackUnderflow()
            : base(PsOperatorType.StackUnderflow, "stackunderflow")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports StackUnderflow even when the operand stack holds tokens, since it pops
            // nothing.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.StackUnderflow);
        }
    }

    internal class PsOpSyntaxError : PsOperator
    {
        public static readonly PsOpSyntaxError Instance = new PsOpSyntaxError();

        private PsOpSyntaxError()
            : base(PsOperatorType.SyntaxError, "syntaxerror")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports SyntaxError; no input text is parsed by this operator.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.SyntaxError);
        }
    }

    internal class PsOpTypeCheck : PsOperator
    {
        public static readonly PsOpTypeCheck Instance = new PsOpTypeCheck();

        private PsOpTypeCheck()
            : base(PsOperatorType.TypeCheck, "typecheck")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports TypeCheck, the code abs, add, and, array, aload, astore and anchorsearch
            // raise directly for operands of the wrong type.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
        }
    }

    internal class PsOpUndefined : PsOperator
    {
        public static readonly PsOpUndefined Instance = new PsOpUndefined();

        private PsOpUndefined()
            : base(PsOperatorType.Undefined, "undefined")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports Undefined; no name lookup is performed.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.Undefined);
        }
    }

    internal class PsOpUndefinedResult : PsOperator
    {
        public static readonly PsOpUndefinedResult Instance = new PsOpUndefinedResult();

        private PsOpUndefinedResult()
            : base(PsOperatorType.UndefinedResult, "undefinedresult")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports UndefinedResult; no arithmetic is done, and PsOpAdd turns out-of-range
            // integer sums into reals rather than raising this code.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.UndefinedResult);
        }
    }

    internal class PsOpUnmatchedMark : PsOperator
    {
        public static readonly PsOpUnmatchedMark Instance = new PsOpUnmatchedMark();

        private PsOpUnmatchedMark()
            : base(PsOperatorType.UnmatchedMark, "unmatchedmark")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Reports UnmatchedMark without searching the operand stack for a mark.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.UnmatchedMark);
        }
    }

    internal class PsOpUnregistered : PsOperator
    {
        public static readonly PsOpUnregistered Instance = new PsOpUnregistered();

        private PsOpUnregistered()
            : base(PsOperatorType.Unregistered, "unregistered")
        {
        }

        public override void Execute(PsContext ctx)
        {
            // Unlike its siblings, this operator reports DevBugError rather than a code named
            // after itself.
            GrapeCity.Documents.Text.Err.PostScriptError(PsError.DevBugError);
        }
    }
}
