/*
 * Implements product: pushes a fixed string naming this interpreter onto the operand stack, taking
 * no operands.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /product
    internal class PsOpProduct : PsOperator
    {
        private PsOpProduct() : base(PsOperatorType.Product, "product")
        {
        }
        public override void Execute(PsContext ctx)
        {
            ctx.Stack.Push(new PsToken("BriteNo PostScript"));
        }
        public static readonly PsOpProduct Instance = new PsOpProduct();
    }
}
