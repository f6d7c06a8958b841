/*
 * Implements bind: it rewrites the executable names inside the procedure on top of the stack, and
 * inside its nested procedures, into the operator tokens they resolve to. The procedure stays on
 * the stack as the result. The top-level loop and UpdateProc apply the same rule, so lookups
 * happen once at bind time instead of at each execution.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // proc bind proc
  internal class PsOpBind : PsOperator
  {
    private PsOpBind() : base(PsOperatorType.Bind, "bind") { }
    public static readonly PsOpBind Instance = new PsOpBind();

    public override void Execute(PsContext ctx)
    {
      var pp = ctx.Stack.Peek().Obj as PsProcedure;
      if (pp != null)
      {
        var toks = pp.Tokens;
        // Only the slice from Index to Index + Length is walked. Replacements are written into the
        // shared Tokens array, so every view of that array sees the bound operators.
        for (int ix = pp.Index + pp.Length, i = pp.Index; i < ix; i++)
        {
          PsToken tok = toks[i];
          if (tok.ObjType == PsObjectType.Procedure)
          {
            UpdateProc((PsProcedure)tok.Obj, ctx);
          }
          else if (tok.TokenType == PsTokenType.Executable)
          {
            var name = tok.Obj as PsName;
            if (name != null)
            {
              tok = ctx.ResolveName(name);
              // Only names whose current resolution is an operator are replaced. Names bound to
              // procedures or other values, and names that do not resolve, stay as names.
              if (tok != null && tok.ObjType == PsObjectType.Operator)
              {
                toks[i] = tok;
              }
            }
          }
        }
      }
      else
        Err.PostScriptError(PsError.TypeCheck);
    }

    /// <summary>
    /// Repeats the outer loop for a nested procedure without a type check. The recursion depth
    /// equals the nesting depth of the procedures.
    /// </summary>
    static void UpdateProc(PsProcedure pp, PsContext ctx)
    {
      var toks = pp.Tokens;
      for (int ix = pp.Index + pp.Length, i = pp.Index; i < ix; i++)
      {
        PsToken tok = toks[i];
        if(tok.ObjType == PsObjectType.Procedure)
        {
          UpdateProc((PsProcedure)tok.Obj, ctx);
        }
        else if (tok.TokenType == PsTokenType.Executable)
        {
          var name = tok.Obj as PsName;
          if (name != null)
          {
            tok = ctx.ResolveName(name);
            if (tok != null && tok.ObjType == PsObjectType.Operator)
            {
              toks[i] = tok;
            }
          }
        }
      }
    }
  }
}
