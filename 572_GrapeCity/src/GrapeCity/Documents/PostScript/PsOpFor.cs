/*
 * Implements for by popping a procedure and then the limit, increment and initial value, and
 * running the procedure once per control value. Each control value is pushed before its run. When
 * all three numbers are integers, the loop uses integer control values; if any is real, it counts
 * in double and pushes floats. The number of iterations is computed before the loop instead of
 * comparing against the limit on each pass. Both paths bracket the loop with PushExecStack and
 * PopExecStack, and they stop early when ExecProcInLoop returns true.
 */
using GrapeCity.Documents.Text;
using System;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpFor : PsOperator
    {
        PsOpFor() : base(PsOperatorType.For, "for") { }

        public static readonly PsOpFor Instance = new PsOpFor();

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;

            var proc = stack.Pop().Obj as PsProcedure;
            if (proc == null)
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }


            stack.Pop3(out var limit, out var step, out var init);

            if (init.ObjType == PsObjectType.Integer && step.ObjType == PsObjectType.Integer && limit.ObjType == PsObjectType.Integer)
            {
                var s = step.AsInt();
                // A zero increment is rejected with limitcheck because the count formula below
                // divides by it.
                if (s == 0)
                    Err.PostScriptError(PsError.LimitCheck);

                var i = init.AsInt();
                // count = floor((limit - init) / step) + 1, computed in double so that negative
                // steps floor correctly. For example, 1 1 10 gives 10 runs, and 10 -3 1 gives
                // floor(-9 / -3) + 1 = 4 runs (10, 7, 4, 1). Also, 5 1 1 gives floor(-4) + 1 = -3,
                // so the body never runs.
                var count = (long)Math.Floor(((double)limit.AsInt() - i) / s) + 1;

                // When count is zero or negative, the exec stack is never pushed, so no
                // PopExecStack is needed either.
                if (count > 0)
                {
                    var tokens = proc.Tokens;
                    int procIndex = proc.Index;
                    int procEnd = procIndex + proc.Length;
                    ctx.PushExecStack();
                    // The do-while with --count != 0 runs exactly count times. It relies on count
                    // being positive on entry.
                    do
                    {
                        stack.Push(new PsToken(i));
                        if (ctx.ExecProcInLoop(tokens, procIndex, procEnd))
                            break;
                        i += s;
                    } while (--count != 0);
                    ctx.PopExecStack();
            }
            }
            else
            {
                // This path is reached when any of the three operands is not an integer. Each
                // operand must still be an integer or a real, or typecheck is raised.
                double s = 0;
                if (step.ObjType == PsObjectType.Real)
                {
                    s = step.AsReal();
                }
                else if (step.Obj is PsInt si)
                {
                    s = si.Value;
                }
                else
                    Err.PostScriptError(PsError.TypeCheck);

                if (s == 0)
                    Err.PostScriptError(PsError.LimitCheck);

                double initValue = 0;
                if (init.ObjType == PsObjectType.Real)
                {
                    initValue = init.AsReal();
                }
                else if (init.Obj is PsInt ini)
                {
                    initValue = ini.Value;
                }
                else
                    Err.PostScriptError(PsError.TypeCheck);

                double limitValue = 0;
                if (limit.ObjType == PsObjectType.Real)
                {
                    limitValue = limit.AsReal();
                }
                else if (limit.Obj is PsInt limi)
                {
                    limitValue = limi.Value;
                }
                else
                    Err.PostScriptError(PsError.TypeCheck);

                // Adding 1.00001 instead of 1 absorbs floating-point rounding. If (limit - init) /
                // step comes out as 2.9999999 instead of 3, the floor is still 4, so the final
                // value at the limit is not skipped.
                long count = (long)Math.Floor((limitValue - initValue) / s + 1.00001);

                if (count > 0)
                {
                    var tokens = proc.Tokens;
                    int procIndex = proc.Index;
                    int procEnd = procIndex + proc.Length;
                    double i = initValue;
                    ctx.PushExecStack();
                    do
                    {
                        // The running value i stays in double and is narrowed to float only when
                        // pushed, so float rounding does not build up across iterations.
                        stack.Push(new PsToken((float)i));
                        if (ctx.ExecProcInLoop(tokens, procIndex, procEnd))
                            break;

                        i += s;
                    } while (--count != 0);
                    ctx.PopExecStack();
                }
            }
        }
    }
}
