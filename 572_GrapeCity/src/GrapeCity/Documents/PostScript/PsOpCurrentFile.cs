/*
 * Pushes the shared PsToken.CurrentFile token. The file operators shown only check that an operand
 * is of the File type and then work with context fields.
 */
namespace GrapeCity.Documents.PostScript
{
  // - currentfile file
  internal class PsOpCurrentFile : PsOperator
  {
    private PsOpCurrentFile() : base(PsOperatorType.CurrentFile, "currentfile") { }
    public static readonly PsOpCurrentFile Instance = new PsOpCurrentFile();

    public override void Execute(PsContext ctx)
    {
      ctx.Stack.Push(PsToken.CurrentFile);
    }
  }
}
