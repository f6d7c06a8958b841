/*
 * Implements get by popping the index or key, reading the container beneath it, and replacing the
 * container with the selected element. Arrays and procedures take a zero-based integer index,
 * checked against Length and offset by Index into their token buffer. Strings return the selected
 * byte as an integer. Dictionaries accept any key that is not a procedure, with strings converted
 * to names first. The system dictionary is not searched as a table: its negative name IDs are
 * mapped arithmetically to either an operator or a system value.
 */
using GrapeCity.Documents.Text;
using System;

namespace GrapeCity.Documents.PostScript
{
    internal class PsOpGet : PsOperator
    {
        PsOpGet() : base(PsOperatorType.Get, "get") { }

        public static readonly PsOpGet Instance = new PsOpGet();

        public override void Execute(PsContext ctx)
        {
            var stack = ctx.Stack;
            var arg2 = stack.Pop();
            var stackTop = stack.Peek();

            switch (stackTop.ObjType)
            {
                case PsObjectType.Array:
                    {
                        if (arg2.Obj is PsInt index)
                        {
                            PsArray array = (PsArray)stackTop.Obj;
                            int indexInt = index.Value;
                            // With Index 10 and Length 3, index 2 reads Tokens[12], while index 3
                            // or -1 raises rangecheck.
                            if (indexInt < 0 || indexInt >= array.Length) Err.PostScriptError(PsError.RangeCheck);

                            stack.Set(array.Tokens[array.Index + indexInt]);
                            break;
                        }
                        else
                            Err.PostScriptError(PsError.TypeCheck);

                        break;
                    }
                case PsObjectType.Procedure:
                    {
                        if (arg2.Obj is PsInt index)
                        {
                            PsProcedure proc = (PsProcedure)stackTop.Obj;
                            int indexInt = index.Value;
                            // Procedures are indexed exactly like arrays, within their own Index
                            // and Length window.
                            if (indexInt < 0 || indexInt >= proc.Length) Err.PostScriptError(PsError.RangeCheck);

                            stack.Set(proc.Tokens[proc.Index + indexInt]);
                            break;
                        }
                        else
                            Err.PostScriptError(PsError.TypeCheck);

                        break;
                    }
                case PsObjectType.Dictionary:
                    {
                        // Only procedure keys are refused here. Names, strings, numbers and other
                        // objects are all accepted as dictionary keys.
                        if (arg2.ObjType != PsObjectType.Procedure) //Name, String, etc
                        {
                            var obj = arg2.Obj;
                            if (arg2.ObjType == PsObjectType.String)
                            {
                                //dictionaries use canonical strings as keys
                                obj = ctx.GetName((PsString)obj);
                            }

                            // The system dictionary is recognized by reference identity with the
                            // shared instance, not by its contents.
                            if (object.ReferenceEquals(stackTop.Obj, PsContext.SystemDict))
                            {
                                if (obj is PsName name)
                                {
                                    int nameID = name.NameID;
                                    // IDs below the system values map to operators. For example, ID -9
                                    // gives Operators[0] and ID -10 gives Operators[1].
                                    if (nameID < PsContext.LastSysValueID) //valid operator
                                    {
                                        stack.Set(PsContext.Operators[-(nameID + PsContext.SysValueCount + 1)]);
                                        break;
                                    }
                                    // IDs from -1 to -8 map to system values. For example, ID -1
                                    // gives SysValueTokens[0].
                                    if (nameID < 0) //sysvalue
                                    {
                                        stack.Set(ctx.SysValueTokens[-(nameID + 1)]);
                                        break;
                                    }
                                }
                            }
                            else if (((PsDictionary)stackTop.Obj).Dict.TryGetValue(obj, out PsToken value))
                            {
                                stack.Set(value);
                                break;
                            }

                            // This is reached whenever no branch above broke out. That covers a
                            // non-name key or a non-negative name ID on the system dictionary, and
                            // a key missing from any other dictionary.
                            Err.PostScriptError(PsError.Undefined);
                            break;
                        }
                        else
                            Err.PostScriptError(PsError.TypeCheck);

                        break;
                    }
                case PsObjectType.String:
                    {
                        if (arg2.Obj is PsInt index)
                        {
                            PsString str = (PsString)stackTop.Obj;
                            int indexInt = index.Value;
                            if (indexInt < 0 || indexInt >= str.Length) Err.PostScriptError(PsError.RangeCheck);

                            // C# bytes are unsigned, so a byte of 255 yields the integer 255.
                            stack.Set(new PsToken((int)str.Bytes[str.Index + indexInt]));
                            break;
                        }
                        else
                            Err.PostScriptError(PsError.TypeCheck);

                        break;
                    }
                default:
                    // Containers of any other type, such as numbers or names, raise typecheck.
                    Err.PostScriptError(PsError.TypeCheck);
                    break;
            }
        }
    }
}
