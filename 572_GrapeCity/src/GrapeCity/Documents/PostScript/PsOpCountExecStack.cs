/*
 * Pushes the context's ExecStackDepth as an integer. The operator reads the depth the context
 * tracks rather than inspecting the execution stack itself.
 */
namespace GrapeCity.Documents.PostScript
{
  // - countexecstack int
  internal class PsOpCountExecStack : PsOperator
  {
    private PsOpCountExecStack() : base(PsOperatorType.CountExecStack, "countexecstack") { }
    public static readonly PsOpCountExecStack Instance = new PsOpCountExecStack();

    public override void Execute(PsContext ctx)
    {
      ctx.Stack.Push(new PsToken(ctx.ExecStackDepth));
    }
  }
}
