namespace GrapeCity.Documents.PostScript
{
  // - currentpacking bool
  internal class PsOpCurrentPacking : PsOperator
  {
    private PsOpCurrentPacking() : base(PsOperatorType.CurrentPacking, "currentpacking") { }
    public static readonly PsOpCurrentPacking Instance = new PsOpCurrentPacking();

    public override void Execute(PsContext ctx)
    {
      // The shared true or false token is pushed.
      ctx.Stack.Push(ctx.CurrentPacking ? PsToken.True : PsToken.False);
    }
  }
}
