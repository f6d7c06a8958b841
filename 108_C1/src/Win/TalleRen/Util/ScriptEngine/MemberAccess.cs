using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
    
    internal class MemberAccess : FunctionExpression
    {
        private ExpressionEvaluator _evaluator;

        internal MemberAccess(ExpressionEvaluator evaluator, Token token, ArrayList arguments)
        {
            _evaluator = evaluator;
            this.token = token;
            Arguments = arguments;
        }

        public override object CallFunction()
        {
            object result = _evaluator.ReadVariable(this);
            return result;
        }

        public object GetRawValue()
        {
            return token.Value;
        }

        /// <summary>
        /// Public static and instance members are matched without regard to case, so the script
        /// name "caption" finds a property named Caption.
        /// </summary>
        private static BindingFlags _fieldFlags = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase;

        /// <summary>
        /// A string or value-type root is returned before ResolveTarget runs, so members listed
        /// after it are not applied here; a ScriptValueWrapper root yields its wrapped Value.
        /// </summary>
        internal object ReadValue()
        {
            object target = GetRawValue();

            if (target is string || target.GetType().IsValueType)
                return target;

            if (target is ScriptValueWrapper)
                return ((ScriptValueWrapper)target).Value;

            PropertyInfo pi;
            ResolveTarget(out pi, out target);
            // pi is set only when the chain ended on a property; with none pending, a primitive
            // result is already the answer.
            if (pi == null && target != null && (target is string || target.GetType().IsValueType))
                return target;

            if (pi != null)
                return pi.GetValue(target, null);

            // With no members at all, an object root that has a Value property is read through it;
            // e.g. an object whose Value is 5 yields 5, and one without such a property is
            // returned itself.
            if (ArgumentCount() == 0)
            {
                pi = target.GetType().GetProperty("Value", _fieldFlags);
                if (pi != null)
                    return pi.GetValue(target, null);
            }

            return target;
        }

        /// <summary>
        /// Stores assignee at the end of the chain; Assignment and ForLoop write through this. A
        /// wrapper root takes the value directly; otherwise the final property left by
        /// ResolveTarget receives it, falling back to the target's Value property.
        /// </summary>
        internal new void ToDouble(object assignee)
        {
            object target = GetRawValue();
            if (target is ScriptValueWrapper)
            {
                ((ScriptValueWrapper)target).Value = assignee;
                return;
            }

            PropertyInfo pi;
            ResolveTarget(out pi, out target);
            if (pi == null)
                pi = target.GetType().GetProperty("Value", _fieldFlags);

            SetProperty(pi, target, assignee);
        }

        /// <summary>
        /// Each name is tried as a property, then as a method, then as a property whose result is
        /// indexed; every intermediate result becomes the next target. On exit, pi is non-null only
        /// if the last name was a property, with target as its owner; otherwise target holds the
        /// result.
        /// </summary>
        internal void ResolveTarget(out PropertyInfo pi, out object target)
        {
            target = GetRawValue();
            pi = null;
            for (int i = 0; i < ArgumentCount(); i++)
            {
                object[] args = null;
                Type[] argTypes = new Type[0];
                Type tp = target.GetType();

                if (Arguments[i] is string)
                {
                    string propName = (string)Arguments[i];
                    // A following ArrayList belongs to this name: its expressions are evaluated,
                    // and the runtime types of the results select the overload.
                    if (i < ArgumentCount() - 1 && Arguments[i + 1] is ArrayList)
                    {
                        i++;
                        ArrayList arguments = (ArrayList)Arguments[i];
                        args = new object[arguments.Count]; // evaluated args
                        argTypes = new Type[arguments.Count];
                        for (int j = 0; j < arguments.Count; j++)
                        {
                            args[j] = ((ScriptExpression)arguments[j]).Evaluate();
                            argTypes[j] = args[j].GetType();
                        }
                    }

                    // try to locate, using arguments if any
                    pi = tp.GetProperty(propName, _fieldFlags | BindingFlags.DeclaredOnly, null, null, argTypes, null);
                    // Members declared on the runtime type win over inherited ones of the same
                    // name; the full hierarchy is searched only when none is declared.
                    if (pi == null)
                        pi = tp.GetProperty(propName, _fieldFlags, null, null, argTypes, null);
                    if (pi != null)
                    {
                        // A property in mid-chain is read now and becomes the next target; the
                        // last one stays in pi for the caller.
                        if (pi != null && i < ArgumentCount() - 1)
                        {
                            target = pi.GetValue(target, null);
                            pi = null;
                        }
                        continue;
                    }
                    MethodInfo method = tp.GetMethod(propName, _fieldFlags | BindingFlags.DeclaredOnly, null, argTypes, null);
                    if (method == null) 
                        method = tp.GetMethod(propName, _fieldFlags, null, argTypes, null);
                    if (method == null)
                    {
                        // Last resort: a method found by name alone, with each argument passed
                        // through ValueConverter to its parameter type, e.g. a script 3.0 for an
                        // int parameter. A different parameter count drops the candidate.
                        method = tp.GetMethod(propName, _fieldFlags); // modified arguments
                        if (method != null)
                        {
                            ParameterInfo[] pis = method.GetParameters();
                            if (pis.Length == args.Length)
                            {
                                for (int j = 0; j < args.Length; j++)
                                    args[j] = C1.Win.TalleRen.Util.ValueConverter.ConvertValue(args[j], pis[j].ParameterType);
                            }
                            else
                                method = null;
                        }
                    }

                    if (method != null)
                    {
                        target = method.Invoke(target, args);
                        pi = null;
                        continue;
                    }

                    // A name with arguments that matched no member is read as a plain property and
                    // then indexed, e.g. Rows(2) reads Rows and applies its Item indexer to 2.
                    if (args != null)
                    {

                        if (String.Compare(propName, "Item", true, ScriptExpression.Culture) != 0)
                        {
                            pi = tp.GetProperty(propName, _fieldFlags | BindingFlags.DeclaredOnly);
                            if (pi == null) 
                                pi = tp.GetProperty(propName, _fieldFlags);
                            if (pi != null)
                            {
                                target = pi.GetValue(target, null);
                                tp = target.GetType();
                            }
                        }

                        // use indexer
                        for (int j = 0; j < args.Length; j++)
                            if (args[j] is double)
                            {
                                // Doubles are truncated to int for the indexer lookup, so 2.7
                                // becomes 2.
                                args[j] = (int)(double)args[j];
                                argTypes[j] = typeof(int);
                            }


                        pi = tp.GetProperty("Item", _fieldFlags | BindingFlags.DeclaredOnly, null, null, argTypes, null);
                        if (pi == null)
                            pi = tp.GetProperty("Item", _fieldFlags, null, null, argTypes, null);
                        if (pi != null)
                        {
                            target = pi.GetValue(target, args);
                            pi = null;
                            continue;
                        }

                        // up conversions for double to int
                        if (target is IList && argTypes.Length == 1 && argTypes[0] == typeof(int))
                        {
                            // When reflection finds no Item indexer, an IList target with one int
                            // index is indexed through the interface.
                            target = ((IList)target)[(int)args[0]];
                            pi = null;
                            continue;
                        }
                    }

                    throw new ApplicationException("Property/method not found: " + propName);
                }
                // array indexer
                else if (Arguments[i] is ArrayList)
                {
                    // A standalone ArrayList indexes the current target through a method named
                    // Value, first with the raw elements and then, if that fails, with its
                    // ScriptExpression elements evaluated.
                    ArrayList arguments = (ArrayList)Arguments[i];
                    object[] indices = new object[arguments.Count];
                    Type[] indicyTypes = new Type[arguments.Count];
                    for (int j = 0; j < arguments.Count; j++)
                    {
                        indices[j] = arguments[j];
                        indicyTypes[j] = indices[j].GetType();
                    }

                    MethodInfo method = tp.GetMethod("Value", _fieldFlags, null, indicyTypes, null);
                    if (method != null)
                    {
                        target = method.Invoke(target, indices);
                        pi = null;
                        return;
                    }
                    else
                    {
                        for (int j = 0; j < arguments.Count; j++)
                        {
                            if (arguments[j] is ScriptExpression)
                            {
                                indices[j] = ((ScriptExpression)arguments[j]).Evaluate();
                                indicyTypes[j] = indices[j].GetType();
                            }
                        }
                        method = tp.GetMethod("Value", _fieldFlags, null, indicyTypes, null);
                        if (method != null)
                        {
                            target = method.Invoke(target, indices);
                            pi = null;
                            return;
                        }
                    }
                    // This branch returns in every case, so elements after a standalone indexer
                    // are not visited, and target is unchanged when no Value method matched.
                    pi = null;
                    return;
                }
                else
                {
                    // Any other element type ends the walk at the target reached so far.
                    pi = null;
                    break;
                }
            }
        }

        void SetProperty(PropertyInfo pi, object target, object val)
        {
            TypeConverter tcr = System.ComponentModel.TypeDescriptor.GetConverter(pi.PropertyType);
            if (tcr != null)
            {
                if (val != null && tcr.CanConvertFrom(val.GetType()))
                {
                    val = tcr.ConvertFrom(val);
                    pi.SetValue(target, val, null);
                }
                else
                {
                    if (pi.PropertyType == typeof(bool))
                        pi.SetValue(target, ScriptExpression.ToDouble(val) != 0, null);
                    else if (pi.PropertyType == typeof(float))
                        pi.SetValue(target, (float)ScriptExpression.ToDouble(val), null);
                    else if (pi.PropertyType == typeof(Color))
                        pi.SetValue(target, ColorTranslator.FromOle((int)ScriptExpression.ToDouble(val)), null);
                    else
                    {
                        // Other types try parsing val's text with the script culture; a failed or
                        // null parse is ignored and val is assigned unchanged. Properties typed
                        // object take val as is.
                        if (val != null && pi.PropertyType != typeof(object))
                        {
                            try
                            {
                                object newval = tcr.ConvertFromString(null, ScriptExpression.Culture, val.ToString());
                                if (newval != null) val = newval;
                            }
                            catch
                            {
                            }
                        }

                        pi.SetValue(target, val, null);
                    }
                }
            }
            else
            {
                pi.SetValue(target, val, null);
            }
        }

    }
}
