/*
 * Implements cvx. Names, strings, procedures and tokens of the default object type are cloned as
 * executable. An array becomes a procedure. All other operands are left as they are.
 */
namespace GrapeCity.Documents.PostScript
{
  // any cvx any
  internal class PsOpCvx : PsOperator
  {
    private PsOpCvx() : base(PsOperatorType.Cvx, "cvx") { }
    public static readonly PsOpCvx Instance = new PsOpCvx();

    public override void Execute(PsContext ctx)
    {
      var tok = ctx.Stack.Peek();
      var type = tok.ObjType;
      if (type == PsObjectType.Name)
      {
        ctx.Stack.Set(tok.CloneAsExecutable());
      }
      else if (type == PsObjectType.Array)
      {
        // The procedure shares the array's Tokens slice, so edits through either one are visible
        // to the other. An empty array maps to the shared EmptyProc token.
        var arr = (PsArray)tok.Obj;
        if (arr.Length != 0)
          ctx.Stack.Set(new PsToken(new PsProcedure(arr.Tokens, arr.Index, arr.Length)));
        else
          ctx.Stack.Set(PsToken.EmptyProc);
      }
      else if(type == PsObjectType.String || type == PsObjectType.Procedure 
           || type == default(PsObjectType))
      {
        ctx.Stack.Set(tok.CloneAsExecutable());
      }
    }
  }
}
