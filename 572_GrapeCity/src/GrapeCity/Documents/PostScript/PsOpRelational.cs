/*
 * Implements and, array and astore. and combines two booleans logically or two integers bitwise,
 * replacing the deeper operand with the result. array replaces a count with a new array of that
 * many null tokens, and astore pops tokens into an existing array or procedure before pushing it
 * back.
 */
using System;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpAnd : PsOperator
    {
        public static readonly PsOpAnd Instance = new PsOpAnd();

        private PsOpAnd()
            : base(PsOperatorType.And, "and")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsToken op1 = ctx.Stack.Pop();
            PsToken op2 = ctx.Stack.Peek();
            PsToken result;
            // Booleans are matched by ObjType on op2 and by type test on op1; mixing a boolean
            // with an integer reaches the TypeCheck branch.
            if (op2.ObjType == PsObjectType.Boolean && op1.Obj is PsBool b1)
            {
                result = op2.AsBool() && b1.Value ? PsToken.True : PsToken.False;
            }
            else if (op2.Obj is PsInt i2 && op1.Obj is PsInt i1)
            {
                // Integers are combined bit by bit: 12 and 10 gives 8.
                result = new PsToken(i2.Value & i1.Value);
            }
            else
            {
                GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
                result = null;
            }
            ctx.Stack.Set(result);
        }
    }

}
namespace GrapeCity.Documents.PostScript
{
    internal class PsOpArray : PsOperator
    {
        public static readonly PsOpArray Instance = new PsOpArray();

        private PsOpArray()
            : base(PsOperatorType.Array, "array")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsToken tk = ctx.Stack.Peek();
            if (tk.Obj is PsInt i)
            {
                int n = i.Value;
                if (n < 0)
                {
                    GrapeCity.Documents.Text.Err.PostScriptError(PsError.RangeCheck);
                }
                if (n >= 65536)
                {
                    GrapeCity.Documents.Text.Err.PostScriptError(PsError.LimitCheck);
                }
                if (n == 0)
                {
                    // A zero count reuses the shared empty-array token instead of allocating.
                    ctx.Stack.Set(PsToken.EmptyArr);
                    return;
                }
                var arr = new PsToken[n];
                var nullTk = PsToken.Null;
                int i2 = 0;
                // Fills ten slots per pass, then the remainder one at a time: n = 23 fills 0 to 19
                // in two passes and 20 to 22 singly. n ends at 0, so the array length, not n,
                // gives the size afterwards.
                for (; n >= 10; n -= 10)
                {
                    arr[i2] = nullTk;
                    arr[i2 + 1] = nullTk;
                    arr[i2 + 2] = nullTk;
                    arr[i2 + 3] = nullTk;
                    arr[i2 + 4] = nullTk;
                    arr[i2 + 5] = nullTk;
                    arr[i2 + 6] = nullTk;
                    arr[i2 + 7] = nullTk;
                    arr[i2 + 8] = nullTk;
                    arr[i2 + 9] = nullTk;
                    i2 += 10;
                }
                for (; n != 0; --n)
                {
                    arr[i2] = nullTk;
                    ++i2;
                }
                ctx.Stack.Set(new PsToken(new PsArray(arr)));
            }
            else
            {
                GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
            }
        }
    }

    internal class PsOpAStore : PsOperator
    {
        public static readonly PsOpAStore Instance = new PsOpAStore();

        private PsOpAStore()
            : base(PsOperatorType.AStore, "astore")
        {
        }

        public override void Execute(PsContext ctx)
        {
            PsOperandStack stack = ctx.Stack;
            PsToken tk = stack.Pop();

            if (tk.ObjType == PsObjectType.Array)
            {
                PsArray arr = (PsArray)tk.Obj;
                int length = arr.Length;
                if (length != 0)
                {
                    // Writes go into the Tokens buffer itself at the Index offset, so any other
                    // array built over that buffer sees the new values.
                    PsToken[] tokens = arr.Tokens;
                    // Fills from the last slot backward, so the first token popped, the top of the
                    // stack, lands at the end.
                    int i = arr.Index + length - 1;
                    for (int t = 0; t < length; ++t)
                    {
                        // With 1 2 3 [a b c] on the stack, the array becomes [1 2 3] and is pushed
                        // back alone.
                        tokens[i] = stack.Pop();
                        --i;
                    }
                }
                stack.Push(tk);
            }
            else if (tk.Obj is PsProcedure proc)
            {
                // Procedures are filled the same way, reading their own Index, Length and Tokens.
                int length = proc.Length;
                if (length != 0)
                {
                    PsToken[] tokens = proc.Tokens;
                    int i = proc.Index + length - 1;
                    for (int t = 0; t < length; ++t)
                    {
                        tokens[i] = stack.Pop();
                        --i;
                    }
                }
                stack.Push(tk);
            }
            else
            {
                GrapeCity.Documents.Text.Err.PostScriptError(PsError.TypeCheck);
            }
        }
    }
}
