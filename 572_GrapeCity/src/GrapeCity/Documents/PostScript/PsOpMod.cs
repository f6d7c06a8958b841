/*
 * Implements mod: replaces two integers with the remainder of the lower one divided by the top
 * one. Reals report typecheck.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /mod
    internal class PsOpMod : PsOperator
    {
        private PsOpMod() : base(PsOperatorType.Mod, "mod")
        {
        }
        public override void Execute(PsContext ctx)
        {
            var tk1 = ctx.Stack.Pop();
            if (!(ctx.Stack.Peek().Obj is PsInt intA) || !(tk1.Obj is PsInt intB))
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            if(intB.Value == 0) 
                Err.PostScriptError(PsError.UndefinedResult);
            // C# % keeps the dividend's sign, so -7 3 mod yields -1 and 7 -3 mod yields 1.
            ctx.Stack.Set(new PsToken( intA.Value % intB.Value));
        }
        public static readonly PsOpMod Instance = new PsOpMod();
    }
}
