/*
 * Implements forall by popping a procedure and a container and running the procedure once per
 * element. Array elements are pushed as they are. Each dictionary entry is pushed as a key token
 * followed by its value. Each string byte is pushed as an integer from 0 to 255. An empty
 * container returns at once, before the exec stack is touched. Otherwise the loop is bracketed by
 * PushExecStack and PopExecStack and ends early when ExecProcInLoop returns true. Any other
 * container type raises typecheck.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpForAll : PsOperator
    {
        PsOpForAll() : base(PsOperatorType.ForAll, "forall") { }

        public static readonly PsOpForAll Instance = new PsOpForAll();

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;

            var proc = stack.Pop().Obj as PsProcedure;
            // A top operand that is not a procedure raises typecheck.
            if (proc == null) Err.PostScriptError(PsError.TypeCheck);

            var arg2 = stack.Pop();
            if (arg2.ObjType == PsObjectType.Array)
            {
                var array = (PsArray)arg2.Obj;
                if (array.Length == 0) return;
                int i = array.Index;
                // Arrays are windows into a token buffer, so iteration runs from Index to Index +
                // Length. With Index 4 and Length 3, Tokens[4] to Tokens[6] are visited.
                int end = array.Length + i;
                var tokens = proc.Tokens;
                int procIndex = proc.Index;
                int procEnd = procIndex + proc.Length;
                ctx.PushExecStack();
                for (; i < end; i++)
                {
                    stack.Push(array.Tokens[i]);
                    if (ctx.ExecProcInLoop(tokens, procIndex, procEnd))
                        break;
                }
                ctx.PopExecStack();
            }
            else if (arg2.Obj is PsDictionary dict)
            {
                var hash = dict.Dict;
                if (hash.Count == 0) return;

                var tokens = proc.Tokens;
                int procIndex = proc.Index;
                int procEnd = procIndex + proc.Length;
                ctx.PushExecStack();
                foreach(var pair in hash)
                {
                    // The key is pushed first and the value second, so the procedure finds the
                    // value on top with the key under it.
                    stack.Push(new PsToken(pair.Key));
                    stack.Push(pair.Value);
                    if (ctx.ExecProcInLoop(tokens, procIndex, procEnd))
                        break;
                }
                ctx.PopExecStack();
            }
            else if (arg2.Obj is PsString str)
            {
                // Empty strings return before PushExecStack, which matches the array and
                // dictionary branches.
                if (str.Length == 0) return;
                int i = str.Index;
                int end = str.Length + i;
                var bytes = str.Bytes;
                var tokens = proc.Tokens;
                int procIndex = proc.Index;
                int procEnd = procIndex + proc.Length;
                ctx.PushExecStack();
                for (; i < end; i++)
                {
                    // Each byte is widened to an int, so a byte of 200 is pushed as the integer
                    // 200 rather than as a character.
                    stack.Push(new PsToken((int)bytes[i]));
                    if (ctx.ExecProcInLoop(tokens, procIndex, procEnd))
                        break;
                }
                ctx.PopExecStack();
            }
            else
                Err.PostScriptError(PsError.TypeCheck);
        }
    }
}
