/*
 * Implements cvr: it replaces an integer or a numeric string on top with a real. A real is left as
 * it is. Strings are trimmed and parsed as an integer, a radix number or a real, in that order.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // num_or_string cvr real
  internal class PsOpCvr : PsOperator
  {
    private PsOpCvr() : base(PsOperatorType.Cvr, "cvr") { }
    public static readonly PsOpCvr Instance = new PsOpCvr();

    public unsafe override void Execute(PsContext ctx)
    {
      var pop = ctx.Stack.Peek();
      float result = 0;
      if (pop.ObjType == PsObjectType.Integer)
      {
        // The conversion to float loses precision above 2^24. For example, 16777217 becomes
        // 16777216.
        result = (float)pop.AsInt();
      }
      else if (pop.ObjType == PsObjectType.Real)
      {
        return;
      }
      else if (pop.Obj is PsString str)
      {
        var len = str.Length;
        var ix = str.Index;
        var bytes = str.Bytes;

        // This is the same whitespace trimming cvi uses. An empty result reports SyntaxError.
        while (len > 0 && PsParser.IsWhitespace(bytes[ix]))
        {
          ix++;
          len--;
        }
        while (len > 0 && PsParser.IsWhitespace(bytes[ix + len - 1]))
        {
          len--;
        }
        if (len == 0)
          Err.PostScriptError(PsError.SyntaxError);

        fixed (byte* pBytes = bytes)
        {
          byte* pb = pBytes + ix;
          // Integer and radix forms are tried first, so "8#17" gives 15.0. Only when both fail is
          // the real parser tried, and if it also fails, SyntaxError is reported.
          if(PsParser.TryParseInt(pb, len, out int iresult)
            || PsParser.TryParseRadix(pb, len, out iresult))
          {
            result = iresult;
            // OK.
          }
          else
          {
            if (!PsParser.TryParseReal(pb, len, out result))
              Err.PostScriptError(PsError.SyntaxError);
          }
        }
      }
      else
      {
        Err.PostScriptError(PsError.TypeCheck);
      }

      ctx.Stack.Set(new PsToken(result));
    }
  }
}
