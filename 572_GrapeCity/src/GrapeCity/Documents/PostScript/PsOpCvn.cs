/*
 * Implements cvn: the string on top is replaced by the name that ctx.GetName returns for its
 * bytes. Non-strings report TypeCheck.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // string cvn name
  internal class PsOpCvn : PsOperator
  {
    private PsOpCvn() : base(PsOperatorType.Cvn, "cvn") { }
    public static readonly PsOpCvn Instance = new PsOpCvn();

    public override void Execute(PsContext ctx)
    {
      var str = ctx.Stack.Peek().Obj as PsString;
      if (str != null)
      {
        // The name keeps the string token's TokenType, so an executable string yields an
        // executable name.
        ctx.Stack.Set(new PsToken(ctx.GetName(str), ctx.Stack.Peek().TokenType));
        return;
      }
      Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
