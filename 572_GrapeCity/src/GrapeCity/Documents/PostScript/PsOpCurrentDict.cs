/*
 * Pushes a token for the context's CurrentDict, which begin and cleardictstack set, without
 * changing the dictionary stack.
 */
namespace GrapeCity.Documents.PostScript
{
  // - currentdict dict
  internal class PsOpCurrentDict : PsOperator
  {
    private PsOpCurrentDict() : base(PsOperatorType.CurrentDict, "currentdict") { }
    public static readonly PsOpCurrentDict Instance = new PsOpCurrentDict();

    public override void Execute(PsContext ctx)
    {
      ctx.Stack.Push(new PsToken(ctx.CurrentDict));
    }
  }
}
