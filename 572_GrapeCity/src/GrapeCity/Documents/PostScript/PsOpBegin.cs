/*
 * Implements begin: it pops a dictionary, appends it to the context's dictionary stack and makes
 * it the current dictionary. Any other operand type reports TypeCheck.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // dict begin -
  internal class PsOpBegin : PsOperator
  {
    private PsOpBegin() : base(PsOperatorType.Begin, "begin") { }
    public static readonly PsOpBegin Instance = new PsOpBegin();

    public override void Execute(PsContext ctx)
    {
      var dict = ctx.Stack.Pop().Obj as PsDictionary;
      if (dict != null)
      {

        // The dictionary stack is capped at 20 entries. Reaching the cap reports DictStackOverflow
        // before the push.
        if (ctx.DictStack.Count == 20)
          Err.PostScriptError(PsError.DictStackOverflow);

        ctx.DictStack.Add(dict);
        ctx.CurrentDict = dict;
      }
      else
        Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
