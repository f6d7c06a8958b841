/*
 * Removes every operand from the operand stack. The dictionary stack and the other context state
 * are left unchanged.
 */
namespace GrapeCity.Documents.PostScript
{
  // any_1...any_n clear -
  internal class PsOpClear : PsOperator
  {
    private PsOpClear() : base(PsOperatorType.Clear, "clear") { }
    public static readonly PsOpClear Instance = new PsOpClear();

    public override void Execute(PsContext ctx)
    {
      ctx.Stack.Clear();
    }
  }
}
