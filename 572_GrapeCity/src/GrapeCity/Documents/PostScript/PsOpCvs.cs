/*
 * Implements cvs: it writes a text form of the operand below the popped string into that string.
 * The operand is then replaced by the written substring. If the text does not fit, RangeCheck is
 * reported, and a non-string destination reports TypeCheck.
 */
using System;
using System.Globalization;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
  // any string cvs substring
  internal class PsOpCvs : PsOperator
  {
    private PsOpCvs() : base(PsOperatorType.Cvs, "cvs") { }
    public static readonly PsOpCvs Instance = new PsOpCvs();

    public override void Execute(PsContext ctx)
    {
      // The destination string is popped, and the value is peeked so the result can replace it.
      var str = ctx.Stack.Pop().Obj as PsString;
      if (str != null)
      {
        var bytes = str.Bytes;
        var ix = str.Index;

        string text;
        var pop = ctx.Stack.Peek();
        int len;
        var type = pop.ObjType;
        switch (type)
        {
          case PsObjectType.String:
            {
              var str2 = (PsString)pop.Obj;
              var count = str2.Length;
              if (str.Length < count)
                Err.PostScriptError(PsError.RangeCheck);

              // String operands are copied byte for byte, without conversion to text.
              PsUtil.CopyBytes(str2.Bytes, str2.Index, bytes, ix, count);
              ctx.Stack.Set(new PsToken(new PsString(bytes, ix, count)));
              return;
            }

          case PsObjectType.Name:
            {
              var name2 = (PsName)pop.Obj;
              var count = name2.Length;
              if (str.Length < count)
                Err.PostScriptError(PsError.RangeCheck);

              var bytes2 = name2.Bytes;
              // Name bytes are copied from offset 0 for the name's full Length.
              PsUtil.CopyBytes(bytes2, 0, bytes, ix, count);
              ctx.Stack.Set(new PsToken(new PsString(bytes, ix, count)));
              return;
            }

          case PsObjectType.Operator:
            text = ((PsOperator)pop.Obj).OperName;
            break;

          case PsObjectType.Integer:
            text = pop.AsInt().ToString(CultureInfo.InvariantCulture);
            break;

          case PsObjectType.Real:
            text = pop.AsReal().ToString(CultureInfo.InvariantCulture);
            break;

          case PsObjectType.Boolean:
            text = pop.AsBool() ? "true" : "false";
            break;

          // Types without a text form, such as arrays and dictionaries, are written as
          // "--nostringval--".
          default:
            text = "--nostringval--";
            break;
        }

        len = text.Length;
        // For example, 42 written into a 10-byte string leaves a 2-byte substring "42" on the
        // stack.
        if (str.Length < len)
          Err.PostScriptError(PsError.RangeCheck);

        PsUtil.StrToBytes(text, bytes, ix, len);
        ctx.Stack.Set(new PsToken(new PsString(bytes, ix, len)));
        return;
      }
      Err.PostScriptError(PsError.TypeCheck);
    }
  }
}
