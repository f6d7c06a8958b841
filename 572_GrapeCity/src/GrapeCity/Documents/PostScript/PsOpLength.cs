/*
 * Implements length: replaces an array, procedure, dictionary, string or name on top of the stack
 * with its size as an integer token. Arrays, procedures, strings and names report their Length.
 * Dictionaries report their current entry count.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /length
    internal class PsOpLength : PsOperator
    {
        private PsOpLength() : base(PsOperatorType.Length, "length")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var tk = ctx.Stack.Peek();
            switch (tk.ObjType)
            {
                case PsObjectType.Array:
                    // This is the Length of the array's own window, not the size of the backing
                    // Tokens storage it shares.
                    tk = new PsToken(((PsArray)tk.Obj).Length);
                    break;
                case PsObjectType.Procedure:
                    tk = new PsToken(((PsProcedure)tk.Obj).Length);
                    break;
                case PsObjectType.Dictionary:
                    // A dictionary reports how many entries it holds right now.
                    tk = new PsToken(tk.AsDict().Count);
                    break;
                case PsObjectType.String:
                    tk = new PsToken(((PsString)tk.Obj).Length);
                    break;
                case PsObjectType.Name:
                    tk = new PsToken(((PsName)tk.Obj).Length);
                    break;
                // Booleans, numbers, marks and other types report typecheck.
                default:
                    Err.PostScriptError(PsError.TypeCheck);
                    break;
            }
            ctx.Stack.Set(tk);
        }
        public static readonly PsOpLength Instance = new PsOpLength();
    }
}
