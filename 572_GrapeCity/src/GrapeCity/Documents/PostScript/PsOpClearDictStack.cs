/*
 * Empties the context's DictStack list and makes UserDict the current dictionary again.
 */
namespace GrapeCity.Documents.PostScript
{
  // - cleardictstack -
  internal class PsOpClearDictStack : PsOperator
  {
    private PsOpClearDictStack() : base(PsOperatorType.ClearDictStack, "cleardictstack") { }
    public static readonly PsOpClearDictStack Instance = new PsOpClearDictStack();

    public override void Execute(PsContext ctx)
    {
      ctx.DictStack.Clear();
      ctx.CurrentDict = ctx.UserDict;
    }
  }
}
