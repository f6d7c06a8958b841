/*
 * Implements known: pops a key and replaces the dictionary beneath it with true or false,
 * depending on whether the key is present.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /known
    internal class PsOpKnown : PsOperator
    {
        private PsOpKnown() : base(PsOperatorType.Known, "known")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var tk1 = ctx.Stack.Pop();
            // Null keys are rejected with typecheck, as are non-dictionary containers.
            if (!(ctx.Stack.Peek().Obj is PsDictionary dict) || tk1.ObjType == PsObjectType.Null)
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            var key = tk1.Obj;
            // String keys are converted to names via GetName, so a string and the name with the
            // same text find the same entry.
            if (tk1.ObjType == PsObjectType.String)
            {
                key = ctx.GetName((PsString)key);
            }
            ctx.Stack.Set(dict.Dict.ContainsKey(key) ? PsToken.True : PsToken.False);
        }
        public static readonly PsOpKnown Instance = new PsOpKnown();
    }
}
