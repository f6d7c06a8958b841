/*
 * Implements bitshift: it shifts the integer below the top by the count on top. Positive counts
 * shift left and negative counts shift right.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // int shift bitshift int2
  internal class PsOpBitShift : PsOperator
  {
    private PsOpBitShift() : base(PsOperatorType.BitShift, "bitshift") { }
    public static readonly PsOpBitShift Instance = new PsOpBitShift();

    public override void Execute(PsContext ctx)
    {
      // The shift count is popped, and the integer is peeked so the result replaces it in place.
      PsToken shift = ctx.Stack.Pop(), p2 = ctx.Stack.Peek();
      var i2 = p2.Obj as PsInt;
      if (i2 != null)
      {
        var count = shift.Obj as PsInt;
        if (count != null)
        {
          // A zero shift leaves the original integer on the stack untouched.
          if (count.Value == 0)
            return;

          // This shifting is drived from 
          // https://www.adobe.com/jp/print/postscript/pdfs/PLRM.pdf (Page 470)
          // int2 = int1 x 2^shift
          // see operator bitshift.
          uint n = count.Value > 0
            ? (uint)(i2.Value << count.Value)
            : (uint)i2.Value >> -count.Value;
          // The right shift operates on the unsigned value, so high bits fill with zero. For
          // example, 20 with shift -2 gives 5, and 5 with shift 2 gives 20.
          ctx.Stack.Set(new PsToken((int)n));
          return;
        }
      }

      Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
