/*
 * Implements bytesavailable: if the top operand is a file token, it is replaced with the context's
 * RemainingLength. Any other type reports TypeCheck.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // file bytesavailable int
  internal class PsOpBytesAvailable : PsOperator
  {
    private PsOpBytesAvailable() : base(PsOperatorType.BytesAvailable, "bytesavailable") { }
    public static readonly PsOpBytesAvailable Instance = new PsOpBytesAvailable();

    public override void Execute(PsContext ctx)
    {
      var tok = ctx.Stack.Peek();
      var type = tok.ObjType;
      if (type == PsObjectType.File)
      {
        // The count comes from the context, not from the file object, so every file token reports
        // the same value.
        ctx.Stack.Set(new PsToken(ctx.RemainingLength));
        return;
      }
      Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
