/*
 * Implements maxlength: replaces a dictionary on top of the stack with an integer capacity derived
 * from its current entry count.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /maxlength
    internal class PsOpMaxLength : PsOperator
    {
        private PsOpMaxLength() : base(PsOperatorType.MaxLength, "maxlength")
        {           
        }
        public override void Execute(PsContext ctx)
        {
            if (!(ctx.Stack.Peek().Obj is PsDictionary dict))
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            // The reported capacity is the entry count plus 1000, so a dictionary with 5 entries
            // reports 1005.
            ctx.Stack.Set(new PsToken(dict.Dict.Count + 1000));
        }
        public static readonly PsOpMaxLength Instance = new PsOpMaxLength();
    }
}
