/*
 * Implements cvlit. Names, strings and tokens of the default object type are cloned as literals. A
 * procedure becomes an array. All other operands are left as they are.
 */
namespace GrapeCity.Documents.PostScript
{
  // any cvlit any
  // change type of any to literal.
  internal class PsOpCvlit : PsOperator
  {
    private PsOpCvlit() : base(PsOperatorType.Cvlit, "cvlit") { }
    public static readonly PsOpCvlit Instance = new PsOpCvlit();

    public override void Execute(PsContext ctx)
    {
      var tok = ctx.Stack.Peek();
      var type = tok.ObjType;
      if(type == PsObjectType.Name)
      {
        ctx.Stack.Set(tok.CloneAsLiteral());
      }
      else if(type == PsObjectType.Procedure)
      {
        // The new array shares the procedure's Tokens slice, so changes made through the array are
        // visible to the procedure. An empty procedure maps to the shared EmptyArr token.
        var proc = (PsProcedure)tok.Obj;
        if(proc.Length != 0)
          ctx.Stack.Set(new PsToken(new PsArray(proc.Tokens, proc.Index, proc.Length)));
        else
          ctx.Stack.Set(PsToken.EmptyArr);
      }
      else if(type == PsObjectType.String || type == default(PsObjectType))
      {
        ctx.Stack.Set(tok.CloneAsLiteral());
      }
    }
  }
}
