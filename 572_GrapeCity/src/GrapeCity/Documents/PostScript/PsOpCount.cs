/*
 * Pushes the operand count measured before the push, so an empty stack yields 0.
 */
namespace GrapeCity.Documents.PostScript
{
  // any1 ... any_n count any1 ... any_n int
  internal class PsOpCount : PsOperator
  {
    private PsOpCount() : base(PsOperatorType.Count, "count") { }
    public static readonly PsOpCount Instance = new PsOpCount();
    public override void Execute(PsContext ctx)
    {
      ctx.Stack.Push(new PsToken(ctx.Stack.Count));
    }
  }
}
