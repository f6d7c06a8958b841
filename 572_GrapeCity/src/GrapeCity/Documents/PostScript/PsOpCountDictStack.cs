/*
 * Pushes DictStack.Count plus 2, so an empty DictStack, as left by cleardictstack, reports 2.
 */
namespace GrapeCity.Documents.PostScript
{
  // - countdictstack int
  internal class PsOpCountDictStack : PsOperator
  {
    private PsOpCountDictStack() : base(PsOperatorType.CountDictStack, "countdictstack") { }
    public static readonly PsOpCountDictStack Instance = new PsOpCountDictStack();

    public override void Execute(PsContext ctx)
    {
      ctx.Stack.Push(new PsToken(ctx.DictStack.Count + 2));
    }
  }
}
