/*
 * Implements cvrs: it writes a number in the given radix into the supplied string and replaces the
 * number with the written substring. Radix 10 uses invariant-culture text for integers and reals.
 * Other radixes truncate reals and emit uppercase digits.
 */
using System;
using System.Globalization;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // num radix string cvrs substring
  internal class PsOpCvrs : PsOperator
  {
    private PsOpCvrs() : base(PsOperatorType.Cvrs, "cvrs") { }
    public static readonly PsOpCvrs Instance = new PsOpCvrs();

    public override void Execute(PsContext ctx)
    {
      ctx.Stack.Pop2(out PsToken pStr, out PsToken pRad);
      if (pStr.Obj is PsString str)
      {
        if (pRad.Obj is PsInt radIn)
        {
          // Casting to uint turns a negative radix into a huge value, so the single check accepts
          // only 2 through 36.
          var rad = (uint)radIn.Value;
          if (rad < 2 || 37 <= rad)
            Err.PostScriptError(PsError.RangeCheck);

          // The number stays on the stack, below the popped radix and string, and is replaced at
          // the end.
          var pop = ctx.Stack.Peek();
          var type = pop.ObjType;
          if (type != PsObjectType.Integer && type != PsObjectType.Real)
            Err.PostScriptError(PsError.TypeCheck);

          var bytes = str.Bytes;
          var ix = str.Index;

          int count;
          // In radix 10, the text comes from invariant-culture formatting. For example, 1.5 writes
          // "1.5" and -7 writes "-7".
          if (rad == 10)
          {
            var val = type == PsObjectType.Integer 
              ? pop.AsInt().ToString(CultureInfo.InvariantCulture)
              : pop.AsReal().ToString(CultureInfo.InvariantCulture);
            count = val.Length;
            if(str.Length < count)
              Err.PostScriptError(PsError.RangeCheck);

            PsUtil.StrToBytes(val, bytes, ix, count);
          }
          else
          {
            int dVal;
            if(type == PsObjectType.Integer)
            {
              dVal = pop.AsInt();
            }
            else
            {
              // Reals are truncated toward zero and must fit in an int, using the same 0.1 margin
              // as cvi.
              var dVal2 = Math.Truncate(pop.AsReal());
              if (dVal2 < int.MinValue - 0.1d || int.MaxValue + 0.1d < dVal2)
                Err.PostScriptError(PsError.RangeCheck);

              dVal = Convert.ToInt32(dVal2);
            }

            // Thirty-two bytes fit the longest possible output, which is 32 binary digits of a
            // 32-bit value.
            byte[] tmp = new byte[32];
            // Reinterpreting the value as uint renders negatives as their two's-complement bits.
            // For example, -1 in radix 16 gives FFFFFFFF.
            uint val = (uint)dVal;
            var tix = 0;
            if (val != 0)
            {
              do
              {
                // 0 - '0' = 0x30, A - 'A' = 0x41
                uint v2 = val % rad;
                // Digits come out least significant first. For example, 255 in radix 16 yields 'F'
                // and then 'F'.
                tmp[tix] = (byte)((v2 < 10 ? '0' : 'A' - 10) + v2);
                tix++;
                val = val / rad;
              } while (val != 0);
            }
            else
            {
              tmp[0] = (byte)'0';
              tix = 1;
            }

            if (str.Length < tix)
              Err.PostScriptError(PsError.RangeCheck);

            count = tix;
            for(int i = 0; i < count; i++)
            {
              // Reading tmp backwards stores the digits most significant first at the start of the
              // string.
              bytes[ix + i] = tmp[--tix];
            }
          }

          // The result is a view of the destination string covering only the written count. Bytes
          // beyond it are unchanged.
          ctx.Stack.Set(new PsToken(new PsString(bytes, ix, count)));
          return;
        }
      }
      Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
