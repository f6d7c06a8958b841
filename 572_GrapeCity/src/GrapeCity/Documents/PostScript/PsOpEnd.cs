/*
 * Implements end by removing the top dictionary from the dictionary stack and making the one below
 * current. When the stack becomes empty, the user dictionary becomes current. An already empty
 * stack raises dictstackunderflow.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpEnd : PsOperator
    {
        PsOpEnd() : base(PsOperatorType.End, "end") { }

        public static readonly PsOpEnd Instance = new PsOpEnd();

        public override void Execute(PsContext ctx)
        {
            var i = ctx.DictStack.Count - 1;
            if (i >= 0)
            {
                ctx.DictStack.RemoveAt(i);
                ctx.CurrentDict = (i == 0) ? ctx.UserDict : ctx.DictStack[i - 1];
            }
            else
                Err.PostScriptError(PsError.DictStackUnderflow);
        }
    }
}
