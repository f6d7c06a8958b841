/*
 * Implements repeat. It pops a procedure and a count, then runs the procedure's token range that
 * many times inside one pushed execution-stack frame. The loop stops early when the procedure
 * signals an exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpRepeat : PsOperator
    {
        private PsOpRepeat() : base(PsOperatorType.Repeat, "repeat")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsToken token1, token2;
            // token1 is the procedure from the top of the stack and token2 is the count below it;
            // anything else ends in a type check.
            ctx.Stack.Pop2(out token1, out token2);

            var counter = token2.Obj as PsInt;
            if (counter != null)
            {
                var proc = token1.Obj as PsProcedure;
                if (proc != null)
                {
                    var count = counter.Value;
                    // A negative count is a range check. A zero count returns at once, so no
                    // execution frame is pushed.
                    if (count < 0)
                        Err.PostScriptError(PsError.RangeCheck);

                    if (count == 0)
                        return;

                    var tokens = proc.Tokens;
                    var idx = proc.Index;
                    // The procedure is a window over a token array, so the loop runs the range
                    // from Index to Index + Length.
                    var endIdx = idx + proc.Length;

                    // The frame is pushed once for the whole loop and popped after it. A count of
                    // 3 runs the body exactly three times unless ExecProcInLoop returns true,
                    // which breaks out early.
                    ctx.PushExecStack();
                    do
                    {
                        if (ctx.ExecProcInLoop(tokens, idx, endIdx))
                            break;
                    } while (--count > 0);
                    ctx.PopExecStack();
                    return;
                }
            }

            Err.PostScriptError(PsError.TypeCheck);
        }

        public static readonly PsOpRepeat Instance =
            new PsOpRepeat();
    }
}
