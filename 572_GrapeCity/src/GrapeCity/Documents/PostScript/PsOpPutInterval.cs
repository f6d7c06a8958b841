/*
 * Implements putinterval: copies every element of a source array or string into a destination of
 * the same kind, starting at a given index. All three operands are consumed. Both sequences are
 * windows over backing storage, so the copy writes into the destination's Tokens or Bytes at its
 * Index plus the offset.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /putinterval
    internal class PsOpPutInterval : PsOperator
    {
        private PsOpPutInterval() : base(PsOperatorType.PutInterval, "putinterval")
        {
        }
        public override void Execute(PsContext ctx)
        {
            // Operands come off top first: seq1 is the source, index2 the start offset, and seq2
            // the destination.
            ctx.Stack.Pop3(out var seq1, out var index2, out var seq2);
            if (!(index2.Obj is PsInt intIndex))
            {
                Err.PostScriptError(PsError.TypeCheck);
                return;
            }
            var i2 = intIndex.Value;
            if(i2 < 0) Err.PostScriptError(PsError.RangeCheck);
            // When one token is both source and destination, only offset 0 is valid, and the copy
            // would change nothing, so it returns at once.
            if (seq1 == seq2)
            {
                if(i2 != 0) Err.PostScriptError(PsError.RangeCheck);
                return;
            }
            if (seq1.ObjType == PsObjectType.Array && seq2.ObjType == PsObjectType.Array)
            {
                var arr1 = (PsArray)seq1.Obj;
                var len = arr1.Length;
                if (len != 0)
                {
                    var arr2 = (PsArray)seq2.Obj;
                    // The source must fit. With a destination of length 5 and a 3-element source,
                    // index 2 fits, but index 3 needs 6 and reports rangecheck.
                    if (arr2.Length < len + i2) Err.PostScriptError(PsError.RangeCheck);
                    var ii = arr1.Index;
                    var ii2 = arr2.Index + i2;
                    var tokens1 = arr1.Tokens;
                    var tokens2 = arr2.Tokens;
                    // Copying is skipped when both windows start at the same position in the same
                    // storage, since each element would land on itself.
                    if (tokens1 != tokens2 || ii != ii2)
                    {
                        for (var i = 0; i < len; i++)
                            tokens2[ii2 + i] = tokens1[ii + i];
                    }
                }
                return;
            }
            if (seq1.ObjType == PsObjectType.String && seq2.ObjType == PsObjectType.String)
            {
                var str1 = (PsString)seq1.Obj;
                var len = str1.Length;
                if (len != 0)
                {
                    var str2 = (PsString)seq2.Obj;
                    if (str2.Length < len + i2) Err.PostScriptError(PsError.RangeCheck);
                    var ii = str1.Index;
                    var ii2 = str2.Index + i2;
                    var bytes1 = str1.Bytes;
                    var bytes2 = str2.Bytes;
                    // The same same-storage, same-start test applies to strings before the bytes
                    // are copied through CopyBytes.
                    if (bytes1 != bytes2 || ii != ii2)
                    {
                        PsUtil.CopyBytes(bytes1, ii, bytes2, ii2, len);
                    }
                }
                return;
            }
            // Mixing an array with a string, or passing other types, reports typecheck.
            Err.PostScriptError(PsError.TypeCheck);
        }
        public static readonly PsOpPutInterval Instance = new PsOpPutInterval();
    }
}
