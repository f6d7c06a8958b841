/*
 * Implements put: stores a value into an array, procedure, dictionary or string at a given index
 * or key. All three operands are consumed and nothing is pushed. Arrays, procedures and strings
 * are written in place in their backing storage, offset by the object's Index.
 */
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.PostScript
{
    // /put
    internal class PsOpPut : PsOperator
    {
        private PsOpPut() : base(PsOperatorType.Put, "put")
        {
        }
        public override void Execute(PsContext ctx)
        {
            // Operands come off top first: any is the value, index the position or key, and arr
            // the container.
            ctx.Stack.Pop3(out var any, out var index, out var arr);
            switch (arr.ObjType)
            {
                case PsObjectType.Array:
                    if (index.Obj is PsInt intIndex)
                    {
                        var b = (PsArray)arr.Obj;
                        var i = intIndex.Value;
                        if (i < 0 || i >= b.Length) Err.PostScriptError(PsError.RangeCheck);
                        // The index is relative to the array's window, so b.Index + i addresses
                        // the backing Tokens. Other arrays over the same storage see the change.
                        b.Tokens[b.Index + i] = any;
                        return;
                    }
                    break;
                case PsObjectType.Procedure:
                    if (index.Obj is PsInt procIndex)
                    {
                        var p = (PsProcedure)arr.Obj;
                        var q = procIndex.Value;
                        if (q < 0 || q >= p.Length) Err.PostScriptError(PsError.RangeCheck);
                        p.Tokens[p.Index + q] = any;
                        return;
                    }
                    break;
                case PsObjectType.Dictionary:
                    if (index.ObjType != PsObjectType.Null)
                    {
                        var key = index.Obj;
                        if (index.ObjType == PsObjectType.String)
                            key = ctx.GetName((PsString)key);
                        var dict = (PsDictionary)arr.Obj;
                        // SystemDict, ErrorDict and SysError are write-protected here and report
                        // invalidaccess.
                        if (dict == PsContext.SystemDict || dict == PsContext.ErrorDict || dict == PsContext.SysError) 
                            Err.PostScriptError(PsError.InvalidAccess);
                        dict.Dict[key] = any;
                        return;
                    }
                    break;
                case PsObjectType.String:
                    if (index.Obj is PsInt strIndex && any.Obj is PsInt intAny)
                    {
                        var str = (PsString)arr.Obj;
                        var n = strIndex.Value;
                        if (n < 0 || n >= str.Length) Err.PostScriptError(PsError.RangeCheck);
                        var m = intAny.Value;
                        // A string element must be an integer byte value from 0 to 255. For
                        // example, storing 256 reports CharAbove255.
                        if (m < 0 || m >= 256) Err.PostScriptError(PsError.CharAbove255);
                        str.Bytes[str.Index + n] = (byte)m;
                        return;
                    }
                    break;
            }
            // This is reached when the container type is unsupported, or the index or value has
            // the wrong type for that container.
            Err.PostScriptError(PsError.TypeCheck);
        }
        public static readonly PsOpPut Instance = new PsOpPut();
    }
}
