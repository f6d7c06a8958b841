/*
 * Implements rand: pushes the next value from the context's NextRandom method onto the operand
 * stack as a new token.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /rand
    internal class PsOpRand : PsOperator
    {
        private PsOpRand() : base(PsOperatorType.Rand, "rand")
        {
        }
        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Push(new PsToken(ctx.NextRandom()));
        }
        public static readonly PsOpRand Instance = new PsOpRand();
    }
}
