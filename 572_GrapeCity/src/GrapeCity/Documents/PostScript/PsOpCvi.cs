/*
 * Implements cvi: it replaces a number or a numeric string on top with an integer. Reals are
 * truncated toward zero and range-checked. Strings are trimmed and then parsed first as a decimal
 * integer, then as a radix number, then as a real.
 */
using System;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // num_string cvi int
  internal class PsOpCvi : PsOperator
  {
    private PsOpCvi() : base(PsOperatorType.Cvi, "cvi") { }
    public static readonly PsOpCvi Instance = new PsOpCvi();

    public unsafe override void Execute(PsContext ctx)
    {
      var pop = ctx.Stack.Peek();
      var type = pop.ObjType;
      // An integer operand already satisfies the result, so the stack is left untouched.
      if (type == PsObjectType.Integer)
      {
        return;
      }

      int result = 0;
      if (type == PsObjectType.Real)
      {
        var val = Math.Truncate(pop.AsReal());
        // The 0.1 margin lets values exactly equal to int.MinValue or int.MaxValue pass while
        // rejecting anything beyond them. For example, -3.7 truncates to -3.
        if (val < int.MinValue - 0.1d || int.MaxValue + 0.1d < val)
          Err.PostScriptError(PsError.RangeCheck);

        result = Convert.ToInt32(val);
      }
      else if (pop.Obj is PsString str)
      {
        var len = str.Length;
        var ix = str.Index;
        var bytes = str.Bytes;

        // Leading and trailing whitespace is skipped by adjusting the index and length; the
        // string's bytes are not modified. An empty or all-whitespace string reports SyntaxError.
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

        // A copy causes too much overhead.
        fixed (byte *pBytes = bytes)
        {
          // The parsers read straight from the pinned array, starting at the trimmed offset.
          byte* pb = pBytes + ix;
          // The fallback order matters: "16#FF" parses as radix 255, and "2.9" falls through to
          // the real parser and truncates to 2. Text that none of the three parsers accept reports
          // SyntaxError.
          if(!PsParser.TryParseInt(pb, len, out result))
          {
            if (PsParser.TryParseRadix(pb, len, out result))
            {
              // OK. radix
            }
            else
            {
              // Maybe, PS spec doesn't specify this case. Just in case,
              if (PsParser.TryParseReal(pb, len, out float result2))
              {
                var val = Math.Truncate(result2);
                if (val < int.MinValue - 0.1d || int.MaxValue + 0.1d < val)
                  Err.PostScriptError(PsError.RangeCheck);

                result = Convert.ToInt32(val);
              }
              else
                Err.PostScriptError(PsError.SyntaxError);
            }
          }
        }
      }
      else
      {
        Err.PostScriptError(PsError.TypeCheck);
      }

      // The result replaces the original operand in place.
      ctx.Stack.Set(new PsToken(result));
    }
  }
}
