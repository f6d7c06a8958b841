/*
 * Implements getinterval by popping a count and a start index, both of which must be integers. The
 * array, procedure or string beneath them is replaced with a value covering count elements
 * beginning at the start index. That value is built from the source's own Tokens or Bytes buffer
 * with its Index shifted by the start. A zero count yields a shared empty constant of the matching
 * kind.
 */
using GrapeCity.Documents.Text;
using System;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpGetInterval : PsOperator
    {
        PsOpGetInterval() : base(PsOperatorType.GetInterval, "getinterval") { }

        public static readonly PsOpGetInterval Instance = new PsOpGetInterval();

        public override void Execute(PsContext ctx)
        {
            // The operand read into interval is used as the start index and the one read into
            // count as the length.
            ctx.Stack.Pop2(out var count, out var interval);

            if (interval.Obj is PsInt ind)
            {
                if (count.Obj is PsInt cnt)
                {
                    int i = ind.Value;
                    int count_int = cnt.Value;
                    // A negative start or a negative count raises rangecheck before the container
                    // is examined.
                    if (i < 0 || count_int < 0) Err.PostScriptError(PsError.RangeCheck);

                    var stackTop = ctx.Stack.Peek();
                    switch (stackTop.ObjType)
                    {
                        case PsObjectType.Array:
                            {
                                // A zero count returns before the range test. For example, a start
                                // of 10 on a 3-element array still gives the empty array.
                                if (count_int == 0)
                                {
                                    ctx.Stack.Set(PsToken.EmptyArr);
                                    break;
                                }
                                var array = (PsArray)(stackTop.Obj);
                                // With Length 5, start 3 and count 2 pass (3 + 2 = 5), but start 3
                                // and count 3 raise rangecheck.
                                if (array.Length < i + count_int) Err.PostScriptError(PsError.RangeCheck);
                                // The new Index is the source Index plus the start, so nested
                                // intervals compose: a view at Index 4 taken from start 1 begins
                                // at buffer position 5.
                                ctx.Stack.Set(new PsToken(new PsArray(array.Tokens, array.Index + i, count_int)));
                                break;
                            }
                        case PsObjectType.Procedure:
                            {
                                if (count_int == 0)
                                {
                                    ctx.Stack.Set(PsToken.EmptyProc);
                                    break;
                                }
                                var array = (PsProcedure)(stackTop.Obj);
                                // Procedures use the same range rule as arrays and yield a
                                // procedure view rather than an array.
                                if (array.Length < i + count_int) Err.PostScriptError(PsError.RangeCheck);
                                ctx.Stack.Set(new PsToken(new PsProcedure(array.Tokens, array.Index + i, count_int)));
                                break;
                            }
                        case PsObjectType.String:
                            {
                                if (count_int == 0)
                                {
                                    ctx.Stack.Set(PsToken.EmptyStr);
                                    break;
                                }
                                var str = (PsString)(stackTop.Obj);
                                // Strings follow the same range rule, counting bytes within the
                                // source's window.
                                if (str.Length < i + count_int) Err.PostScriptError(PsError.RangeCheck);
                                ctx.Stack.Set(new PsToken(new PsString(str.Bytes, str.Index + i, count_int)));
                                break;
                            }

                        default:
                            // Any other container type raises typecheck.
                            Err.PostScriptError(PsError.TypeCheck);
                            break;
                    }
                }
                else
                    Err.PostScriptError(PsError.TypeCheck);
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }
    }
}
