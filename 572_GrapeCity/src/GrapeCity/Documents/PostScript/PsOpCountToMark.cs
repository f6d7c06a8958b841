/*
 * Pushes the value the stack's GetCountToMark returns. The mark and the operands above it stay in
 * place, with the count on top.
 */
namespace GrapeCity.Documents.PostScript
{
  // mark obj_1...obj_n counttomark mark obj_1...obj_n int
  internal class PsOpCountToMark : PsOperator
  {
    private PsOpCountToMark() : base(PsOperatorType.CountToMark, "counttomark") { }
    public static readonly PsOpCountToMark Instance = new PsOpCountToMark();

    public override void Execute(PsContext ctx)
    {
      ctx.Stack.Push(new PsToken(ctx.Stack.GetCountToMark()));
    }
  }
}
