/*
 * Implements closefile: it pops a file token and marks the input as exhausted. A non-file operand
 * is still popped, but then reports TypeCheck.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // file closefile -
  internal class PsOpCloseFile : PsOperator
  {
    private PsOpCloseFile() : base(PsOperatorType.CloseFile, "closefile") { }
    public static readonly PsOpCloseFile Instance = new PsOpCloseFile();

    public override void Execute(PsContext ctx)
    {
      var file = ctx.Stack.Pop();
      var type = file.ObjType;
      if (type == PsObjectType.File)
      {
        // Zeroing the shared RemainingLength makes a later bytesavailable report 0 for any file
        // token.
        ctx.RemainingLength = 0;
        return;
      }
      Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
