/*
 * Implements cleartomark by delegating entirely to the operand stack's ClearToMark. The operator
 * does no checks of its own.
 */
namespace GrapeCity.Documents.PostScript
{
  // mark obj_1... obj_n cleartomark -
  internal class PsOpClearToMark : PsOperator
  {
    private PsOpClearToMark() : base(PsOperatorType.ClearToMark, "cleartomark") { }
    public static readonly PsOpClearToMark Instance = new PsOpClearToMark();

    public override void Execute(PsContext ctx)
    {
      ctx.Stack.ClearToMark();
    }
  }
}
