/*
 * Implements loop: pops a procedure and executes its body repeatedly inside a new execution-stack
 * frame.
 */
using System.Collections.Generic;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /loop
    internal class PsOpLoop : PsOperator
    {
        private PsOpLoop() : base(PsOperatorType.Loop, "loop")
        {
        }
        public override void Execute(PsContext ctx)
        {
            if (!(ctx.Stack.Pop().Obj is PsProcedure proc))
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            var tokens = proc.Tokens;
            var index = proc.Index;
            // The body is the token range from Index up to, but not including, lim = Index +
            // Length within the procedure's Tokens array.
            var lim = index + proc.Length;
            ctx.PushExecStack();
            // The loop ends only when ExecProcInLoop returns true, so when it stops depends
            // entirely on that method.
            do
            {
            } while (!ctx.ExecProcInLoop(tokens, index, lim));
            // The frame pushed before the loop is popped after it, which keeps PushExecStack and
            // PopExecStack paired.
            ctx.PopExecStack();
        }
        public static readonly PsOpLoop Instance = new PsOpLoop();
    }
}
