/*
 * Implements stopped. It pops a procedure and executes it, then uses ResetStopMode to learn
 * whether a stop happened during the run and to clear the mode. The result is pushed as a boolean.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpStopped : PsOperator
    {
        private PsOpStopped() : base(PsOperatorType.Stopped, "stopped")
        {
            
        }

        public override void Execute(PsContext ctx)
        {
            var proc = ctx.Stack.Pop().Obj as PsProcedure;
            if (proc != null)
            {
                ctx.ExecuteProcedure(proc);
                var b = ctx.ResetStopMode()? PsToken.True : PsToken.False;
                // The boolean is pushed only when CheckExit reports false.
                if (!ctx.CheckExit())
                {
                    ctx.Stack.Push(b);
                }
            }
            else
            {
                Err.PostScriptError(PsError.TypeCheck);
            }
        }

        public static readonly PsOpStopped Instance =
            new PsOpStopped();
    }
}
