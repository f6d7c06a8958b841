using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.Interop;
using Point = C1.Win.Interop.Point;
using Size = C1.Win.Interop.Size;
using Rect = C1.Win.Interop.Rect;
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
#else
using C1.Xaml.Document;
using Windows.Foundation;
using Windows.UI;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    /// <summary>
    /// Expression whose token literal holds a host object; the parameter list is a chain of member
    /// names, each optionally followed by an ArrayList of argument expressions.
    /// </summary>
    internal class UserExpression : ParmExpression
    {
        private const BindingFlags c_BindFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.IgnoreCase;

        internal UserExpression(ScriptEngine script, Token tk, ArrayList parms)
	        : base(script, tk, parms)
        {
        }    

        /// <summary>
        /// Walks the member chain from UserObject. On return obj is the object owning the last
        /// member and pi is that member when it is a property to read or write; pi is null when the
        /// chain ended in a method call, indexer or non-name element.
        /// </summary>
        private void ResolveObject(out PropertyInfo pi, out object obj)
        {
            obj = this.UserObject;
            pi = null;
            for (int parmX = 0; parmX < ParmCnt; parmX++)
            {
                object[] args = null;
                Type[] parmTypes = new Type[0];
                Type objType = obj.GetType();

                // A string names a property or method; when the next element is an ArrayList it
                // holds that member's arguments and is consumed here too.
                if (_parms[parmX] is string) //named property or method
                {
                    string itemName = (string)_parms[parmX];
                    if (parmX < ParmCnt - 1 && _parms[parmX + 1] is ArrayList) //actual parameters
                    {
                        parmX++;
                        ArrayList al = (ArrayList)_parms[parmX];
                        args = new object[al.Count];
                        parmTypes = new Type[al.Count];
                        for (int i = 0; i < al.Count; i++)
                        {
                            args[i] = ((Expression)al[i]).Evaluate();
                            // A null argument throws here, since its type is needed to pick an
                            // overload.
                            parmTypes[i] = args[i].GetType();
                        }
                    }
                    // Members declared on the runtime type are tried first so a hiding member in a
                    // derived class wins over the base one.
#if WINFORMS
                    pi = C1.Win.FlexReport.Utils.GetProperty(objType, itemName, c_BindFlags | BindingFlags.DeclaredOnly, null, parmTypes);
#else
                    pi = C1.Xaml.FlexReport.Utils.GetProperty(objType, itemName, c_BindFlags | BindingFlags.DeclaredOnly, null, parmTypes);
#endif
                    if (pi == null)
                    {
#if WINFORMS
                        pi = C1.Win.FlexReport.Utils.GetProperty(objType, itemName, c_BindFlags, null, parmTypes);
#else
                        pi = C1.Xaml.FlexReport.Utils.GetProperty(objType, itemName, c_BindFlags, null, parmTypes);
#endif
                    }
                    if (pi != null)
                    {
                        // Intermediate properties are read and the walk moves on; the last one is
                        // left unread so the caller can either get or set it.
                        if (pi != null && parmX < ParmCnt - 1)
                        {
                            // not the last one, so we want to evaluate it
                            obj = pi.GetValue(obj, null);
                            pi = null;
                        }
                    }
                    else
                    {
                        MethodInfo mi;
#if WINFORMS
                        mi = C1.Win.FlexReport.Utils.GetMethod(objType, itemName, c_BindFlags | BindingFlags.DeclaredOnly, parmTypes);
#else
                        mi = C1.Xaml.FlexReport.Utils.GetMethod(objType, itemName, c_BindFlags | BindingFlags.DeclaredOnly, parmTypes);
#endif
                        if (mi == null)
                        {
#if WINFORMS
                            mi = C1.Win.FlexReport.Utils.GetMethod(objType, itemName, c_BindFlags, parmTypes);
#else
                            mi = C1.Xaml.FlexReport.Utils.GetMethod(objType, itemName, c_BindFlags, parmTypes);
#endif
                        }
                        // No exact signature match: fall back to the single method by name and
                        // convert each argument to its parameter type. This throws when args is
                        // null and the name is ambiguous or args is null with a match.
                        if (mi == null)
                        {
                            mi = objType.GetMethod(itemName, c_BindFlags);
                            if (mi != null)
                            {
                                ParameterInfo[] paramInfos = mi.GetParameters();
                                if (paramInfos.Length == args.Length)
                                {
                                    for (int i = 0; i < args.Length; i++)
                                    {
                                        // An argument that cannot be converted is passed as null
                                        // rather than failing the lookup.
                                        if (!m_Script.Context.TryAsType(args[i], paramInfos[i].ParameterType, out args[i]))
                                            args[i] = null;
                                    }
                                }
                                else
                                    mi = null;
                            }
                        }
                        if (mi != null)
                        {
                            obj = mi.Invoke(obj, args);
                            pi = null;
                        }
                        else
                        {
                            // Arguments on something that is neither property nor method are
                            // treated as an indexer, e.g. "Fields(2)" reads property Fields and
                            // then indexes it.
                            if (args != null)
                            {
                                // "Item(...)" indexes the current object itself, so no property is
                                // read first.
                                if (string.Compare(itemName, "Item", StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    pi = objType.GetProperty(itemName, c_BindFlags | BindingFlags.DeclaredOnly);
                                    if (pi == null)
                                    {
                                        pi = objType.GetProperty(itemName, c_BindFlags);
                                    }
                                    if (pi != null)
                                    {
                                        obj = pi.GetValue(obj, null);
                                        objType = obj.GetType();
                                    }
                                }

                                // Script numbers are doubles; indexers usually take int, so 2.0
                                // becomes 2 and 2.7 becomes 2 (truncated).
                                for (int i = 0; i < args.Length; i++)
                                {
                                    if (args[i] is double)
                                    {
                                        args[i] = (int)(double)args[i];
                                        parmTypes[i] = typeof(int);
                                    }
                                }
#if WINFORMS
                                pi = C1.Win.FlexReport.Utils.GetProperty(objType, "Item", c_BindFlags | BindingFlags.DeclaredOnly, null, parmTypes);
#else
                                pi = C1.Xaml.FlexReport.Utils.GetProperty(objType, "Item", c_BindFlags | BindingFlags.DeclaredOnly, null, parmTypes);
#endif
                                if (pi == null)
                                {
#if WINFORMS
                                    pi = C1.Win.FlexReport.Utils.GetProperty(objType, "Item", c_BindFlags, null, parmTypes);
#else
                                    pi = C1.Xaml.FlexReport.Utils.GetProperty(objType, "Item", c_BindFlags, null, parmTypes);
#endif
                                }
                                if (pi != null)
                                {
                                    obj = pi.GetValue(obj, args);
                                    pi = null;
                                    continue;
                                }
                                else
                                {
                                    // Plain lists have no reflected Item match through this
                                    // lookup, so a single int index is applied through IList.
                                    if ((obj is IList) && parmTypes.Length == 1 && parmTypes[0] == typeof(int))
                                    {
                                        obj = ((IList)obj)[(int)args[0]];
                                        pi = null;
                                        continue; // continue outer for loop
                                    }
                                }
                            }
                            throw new Exception(string.Format(Strings.ScriptEngineExceptionPropertyMethodNotFound, itemName));
                        }
                    }
                }
                else
                {
                    // A bare argument list is passed to a "Value" method; first with the raw
                    // elements, then with any expressions evaluated.
                    if (_parms[parmX] is ArrayList) //array property
                    {
                        ArrayList al = (ArrayList)_parms[parmX];
                        args = new object[al.Count];
                        parmTypes = new Type[al.Count];
                        for (int i = 0; i < al.Count; i++)
                        {
                            args[i] = al[i];
                            parmTypes[i] = args[i].GetType();
                        }
                        MethodInfo mi;
#if WINFORMS
                        mi = C1.Win.FlexReport.Utils.GetMethod(objType, "Value", c_BindFlags, parmTypes);
#else
                        mi = C1.Xaml.FlexReport.Utils.GetMethod(objType, "Value", c_BindFlags, parmTypes);
#endif
                        if (mi != null)
                        {
                            obj = mi.Invoke(obj, args);
                            pi = null;
                            // Returning here ends the walk; later chain elements are not visited.
                            return;
                        }
                        for (int i = 0; i < al.Count; i++)
                        {
                            if (al[i] is Expression)
                            {
                                args[i] = ((Expression)al[i]).Evaluate();
                                parmTypes[i] = args[i].GetType();
                            }
                        }
#if WINFORMS
                        mi = C1.Win.FlexReport.Utils.GetMethod(objType, "Value", c_BindFlags, parmTypes);
#else
                        mi = C1.Xaml.FlexReport.Utils.GetMethod(objType, "Value", c_BindFlags, parmTypes);
#endif
                        if (mi != null)
                        {
                            obj = mi.Invoke(obj, args);
                            pi = null;
                            return;
                        }
                    }
                    // Any other element stops the walk with no property selected.
                    pi = null;
                    break;
                }
            }
        }        

        /// <summary>
        /// Assigns value to pi on obj, converting script values (doubles, strings, colours, enums)
        /// to the property type. Numeric casts truncate toward zero.
        /// </summary>
        private void SetPropertyCoerce(PropertyInfo pi, object obj, object value)
        {
            if (pi.PropertyType == typeof(byte))
            {
                pi.SetValue(obj, ((byte)m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(sbyte))
            {
                pi.SetValue(obj, ((sbyte)m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(Int16))
            {
                pi.SetValue(obj, ((Int16)m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(UInt16))
            {
                pi.SetValue(obj, ((UInt16)m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(Int32))
            {
                pi.SetValue(obj, ((Int32)m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(UInt32))
            {
                pi.SetValue(obj, ((UInt32)m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(Int64))
            {
                pi.SetValue(obj, ((Int64)m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(UInt64))
            {
                pi.SetValue(obj, ((UInt64)m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(float))
            {
                pi.SetValue(obj, ((float)m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(double))
            {
                pi.SetValue(obj, (m_Script.ToDbl(value)), null);
            }
            else if (pi.PropertyType == typeof(decimal))
            {
                pi.SetValue(obj, ((decimal)(m_Script.ToDbl(value))), null);
            }
            else if (pi.PropertyType == typeof(bool))
            {
                // Any nonzero number is true, as in the if and while tests.
                pi.SetValue(obj, (m_Script.ToDbl(value) != 0), null);
            }
            else if (pi.PropertyType == typeof(DateTime))
            {
                pi.SetValue(obj, (m_Script.ToDateTime(value)), null);
            }
            else if (pi.PropertyType == typeof(string))
            {
                pi.SetValue(obj, (m_Script.ValueToString(value)), null);
            }
            else if (pi.PropertyType == typeof(Color))
            {
                if (value is Color)
                {
                    pi.SetValue(obj, value, null);
                }
                else
                {
                    string strVal = value as string;
                    if (strVal != null)
                    {
                        Color c;
                        if (Utils.TryColorFromString(strVal, m_Script.Culture, out c))
                        {
                            pi.SetValue(obj, c, null);
                        }
                        else
                        {
                            throw new ScriptException(Strings.ScriptEngineInvalidValueNotColor, strVal);
                        }
                    }
                    else
                    {
                        // Numbers are read as colour integers; a zero top byte means no alpha, so
                        // 0x0000FF goes through FromOle while 0x800000FF keeps its alpha byte.
                        double dbl;
                        if (m_Script.TryToDbl(value, true, out dbl))
                        {
                            int i = (int)m_Script.ToDbl(value);
                            Color c;
                            if ((i & unchecked((int)0xff000000)) == 0)
                            {
                                // support for OLE color values (which have no alpha channel)
                                c = C1Colors.FromOle(i);
                            }
                            else
                            {
                                c = C1Colors.FromOleAlpha(i);
                            }
                            pi.SetValue(obj, c, null);
                        }
                        else
                        {
                            // strVal is always null in this branch, so the message carries no
                            // value text.
                            throw new ScriptException(Strings.ScriptEngineInvalidValueNotColor, strVal);
                        }
                    }
                }
            }
            else
            {
#if WINFORMS
                if (C1.Win.BeldaTor.Utils.IsNull(value))
#else
                if (C1.Xaml.Document.Utils.IsNull(value))
#endif
                {
                    pi.SetValue(obj, value, null);
                    return;
                }
                else if (pi.PropertyType == value.GetType())
                {
                    pi.SetValue(obj, value, null);
                    return;
                }
#if WINFORMS
                else if (C1.Win.BeldaTor.Utils.IsEnum(pi.PropertyType))
#else
                else if (C1.Xaml.Document.Utils.IsEnum(pi.PropertyType))
#endif
                {
                    double val;
                    string name;
                    // Numeric values are parsed by their integer text so Enum.Parse maps them to
                    // the underlying value; e.g. 2.9 parses as "2".
#if WINFORMS
                    if (C1.Win.BeldaTor.Utils.TryAsNumber(value, out val))
#else
                    if (C1.Xaml.Document.Utils.TryAsNumber(value, out val))
#endif
                    {
                        name = ((int)val).ToString();
                    }
                    else
                    {
                        name = m_Script.ValueToString(value);
                    }
                    object enumVal;
                    try
                    {
                        enumVal = Enum.Parse(pi.PropertyType, name, true);
                    }
                    catch
                    {
                        enumVal = null;
                    }
                    // On a failed enum parse the code falls through to the generic path below.
                    if (enumVal != null)
                    {
                        pi.SetValue(obj, enumVal, null); // do it right now and return
                        return;
                    }
                }

                //default op is to just try it
#if WINFORMS
                Type iScriptValue = C1.Win.BeldaTor.Utils.GetInterface(pi.PropertyType, typeof(IScriptValue).Name, false);
#else
                Type iScriptValue = C1.Xaml.Document.Utils.GetInterface(pi.PropertyType, typeof(IScriptValue).Name, false);
#endif
                // Properties holding an IScriptValue are updated in place through that value,
                // never replaced.
                if (iScriptValue == typeof(IScriptValue))
                {
                    IScriptValue val = pi.GetValue(obj, null) as IScriptValue;
                    if (val == null)
                    {
                        throw new Exception(string.Format(Strings.ScriptEngineCannotAssignValueViaIScriptValue, obj.GetType().FullName, pi.Name));
                    }
                    else
                        val.SetValue(value, m_Script);
                }
                else
                {
                    pi.SetValue(obj, value, null);
                }
            }
        }

        /// <summary>
        /// Replaces this identifier with its first-pass value as a literal before the second pass
        /// runs.
        /// </summary>
        public override void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
        {
            ITwoPassIdentifier tp2 = UserObject as ITwoPassIdentifier;
            // Convert tokens from Id to literal.  Note that we need to strip off the function parentheses
            // if present, and only pass in what is really supposed to be parameters.
            object firstVal;
            if (tp2 == null)
                firstVal = Evaluate();
            else if (ParmCnt <= 0)
                firstVal = tp2.GetFirstPassValue(m_Script, firstPassData, null);
            else
            {
                object[] parameters;
                // When the first parameter is an argument list only those arguments go to
                // GetFirstPassValue, not the member chain.
                ArrayList parmList = _parms[0] as ArrayList;
                if (parmList != null)
                {
                    parameters = new object[parmList.Count];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        parameters[i] = ((Expression)parmList[i]).Evaluate();
                    }
                }
                else
                {
                    parameters = new object[ParmCnt];
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        parameters[i] = Parm(i);
                    }
                }
                firstVal = tp2.GetFirstPassValue(m_Script, firstPassData, parameters);
            }
                m_Token._literal = firstVal;
                base.PrepareForSecondPass(firstPassData, secondPassEngine);
        }
        public override object Evaluate()
        {
            return m_Script.GetObjectValue(this);
        }

        /// <summary>
        /// Unwraps read-only script values; anything else is returned unchanged.
        /// </summary>
        private object GetObjectValue(object obj)
        {
            IReadonlyScriptValue rosv = obj as IReadonlyScriptValue;

            if (rosv != null)
            {
                return rosv.GetValue();
            }

            return obj;
        }

        /// <summary>
        /// Resolves the current value of the identifier: primitives and strings as they are,
        /// wrappers unwrapped, otherwise the end of the member chain.
        /// </summary>
        public object GetObjectValue()
        {
            object obj = this.UserObject;

#if WINFORMS
            if (C1.Win.BeldaTor.Utils.IsNull(obj))
#else
            if (C1.Xaml.Document.Utils.IsNull(obj))
#endif
                return null;

            Type objType = obj.GetType();

#if WINFORMS
            if (obj is string || C1.Win.BeldaTor.Utils.IsValueType(objType))
#else
            if (obj is string || C1.Xaml.Document.Utils.IsValueType(objType))
#endif
            {
                return obj;
            }
            if (m_Script.EvaluateTags && obj is ITwoPassIdentifier)
            {
                return ((ITwoPassIdentifier)obj).GetTag();
            }
            if (obj is ScriptValueWrapper)
            {
                return ((ScriptValueWrapper)obj).Value;
            }
            if (obj is IReadonlyScriptValue)
            {
                return ((IReadonlyScriptValue)obj).GetValue();
            }

            // ProcedureWrapper objects don't support members, so we give them special treatment here to avoid
            // needing to use reflection to determine there's no member on an object
            if (obj is ProcedureWrapper)
            {
                return ((ProcedureWrapper)obj).Call(m_Script, _parms);
            }
            else
            {
                PropertyInfo pi;
                ResolveObject(out pi, out obj);

                // A null owner with a property left means a static property, read with no
                // instance.
                if (obj == null)
                {
                    if (pi != null)
                        return pi.GetValue(null, null);
                    else
                        return null;
                }

                objType = obj.GetType();

#if WINFORMS
                if (pi == null && (obj is string || C1.Win.BeldaTor.Utils.IsValueType(objType)))
#else
                if (pi == null && (obj is string || C1.Xaml.Document.Utils.IsValueType(objType)))
#endif
                {
                    return obj;
                }
                if (pi != null)
                {
                    return GetObjectValue(pi.GetValue(obj, null));
                }

                // A plain object with no chain yields its "Value" property or parameterless
                // "Value" method when it has one.
                if (ParmCnt == 0)
                {
                    pi = objType.GetProperty("Value", c_BindFlags);
                    if (pi != null)
                    {
                        return GetObjectValue(pi.GetValue(obj, null));
                    }

#if WINFORMS
                    MethodInfo mi = C1.Win.FlexReport.Utils.GetMethod(objType, "Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, new Type[0]);
#else
                    MethodInfo mi = C1.Xaml.FlexReport.Utils.GetMethod(objType, "Value", BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic, new Type[0]);
#endif
                    if (mi != null)
                    {
                        return GetObjectValue(mi.Invoke(obj, null));
                    }
                }
                return obj;
            }
        }

        /// <summary>
        /// Assigns to the identifier: wrappers and script values take it directly, otherwise the
        /// resolved member, or the object's "Value" property when the chain ends without one.
        /// </summary>
        public void SetObjectValue(object value)
        {
            object obj = this.UserObject;

            if (obj is ProcedureWrapper)
            {
                (obj as ProcedureWrapper).ReturnValue = value;
            }
            else if (obj is ScriptValueWrapper)
            {
                ((ScriptValueWrapper)obj).Value = value;
            }
            else if (obj is IScriptValue)
            {
                ((IScriptValue)obj).SetValue(value, m_Script);
            }
            else
            {
                PropertyInfo pi;
                ResolveObject(out pi, out obj);
                if (pi == null)
                {
                    pi = obj.GetType().GetProperty("Value", c_BindFlags);
                }
                SetPropertyCoerce(pi, obj, value);
            }
        }

        public object UserObject
        {
            get { return m_Token._literal; }
        }
    }
}
