using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using C1.FenleVel;

namespace C1.TalleRen.Util.ScriptEngine
{
	/// <summary>
	/// User defined identifier, maybe with parentheses and parameters.
	/// </summary>
	internal class UserExpression : ParmExpression
	{
		/// <summary>
		/// The token literal is the user object itself, not its name; Evaluate delegates to the
		/// script engine, which reaches GetObjectValue.
		/// </summary>
		internal UserExpression(ScriptEngine script, Token tk, ArrayList parms) : base(script, tk, parms) { }

		/// <summary>
		/// IgnoreCase lets script names match members regardless of case, and Static plus Instance
		/// lets both kinds resolve through the same lookups.
		/// </summary>
		static BindingFlags _bindFlags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

		public override object Evaluate()
		{
			return _script.GetObjectValue(this);
		}

		public object UserObject
		{
			get { return _token._literal; }
		}

		#region ** object model navigation

		/// <summary>
		/// Returns the value of the expression: procedures are called, strings, value types and
		/// ScriptValueWrapper contents come back directly, and object paths are walked by
		/// ResolveObject.
		/// </summary>
		internal object GetObjectValue()
		{
			object v = this.UserObject;		// start with actual user object (the target of the expression)

			// eval procedure expression, return result
			if (v is ProcedureWrapper)
			{
				// The whole parameter list goes to the procedure, which takes its arguments from
				// the last ArrayList entry.
				return ((ProcedureWrapper)v).Call(this._parms);
			}

			// handle simple cases: return strings and value types as-is
			if (v is string || v.GetType().IsValueType)
				return v;

			// ScriptValueWrapper special handling
			if (v is ScriptValueWrapper)
			{
				var sv = ((ScriptValueWrapper)v);
				return sv.Value;
			}

			// resolve object / get last property in sequence
			PropertyInfo propInfo;
			// After this, v is the last object on the path and propInfo is the final unread
			// property, or null when the path ended in a method call or an index.
			ResolveObject(out propInfo, out v);

			// handle simple cases: return strings and value types as-is
			if (v != null && propInfo == null)
			{
				if (v is string || v.GetType().IsValueType)
					return v;
			}

			// The last property is read here rather than in ResolveObject, so SetObjectValue can
			// reuse the same walk to write it instead.
			if (propInfo != null)
				return propInfo.GetValue(v, null);

			// special case: we are sitting on an object with no additional parameters or properties;
			// try to find a "Value" property to give back to the user
			if (ParmCnt == 0)
			{
				// A bare object with no path yields its "Value" property when it has one, and
				// otherwise the object itself.
				propInfo = v.GetType().GetProperty("Value", _bindFlags);
				if (propInfo != null)
					return propInfo.GetValue(v, null);
			}

			return v;
		}

		/// <summary>
		/// Assigns to the lvalue; procedure targets take the value as their return value, and
		/// wrappers store it directly.
		/// </summary>
		internal void SetObjectValue(object value)
		{
			object v = UserObject;		// start with actual user object (the target of the lvalue)

			// special object support: assign to procedure return value
			if (v is ProcedureWrapper)
			{
				((ProcedureWrapper)v).ReturnValue = value;
				return;
			}

			// ScriptValueWrapper assignment
			if (v is ScriptValueWrapper)
			{
				var sv = ((ScriptValueWrapper)v);
				sv.Value = value;
				return;
			}

			// resolve object / get last property in sequence
			PropertyInfo propInfo;
			// Writing needs the property left unread by ResolveObject on the final path element.
			ResolveObject(out propInfo, out v);

			// no property, try assigning to the "Value" property (if this exists)
			if (propInfo == null)
				propInfo = v.GetType().GetProperty("Value", _bindFlags);

			// update object
			SetPropertyCoerce(propInfo, v, value);
		}

		/// <summary>
		/// Walks the parameter list, where strings are member names and ArrayLists are argument
		/// lists. Every element except the last is read, so on return obj holds the target and pi
		/// the final property, or null once it has been read.
		/// </summary>
		internal void ResolveObject(out PropertyInfo pi, out object obj)
		{
			// start at top of hierarchy
			obj = this.UserObject;
			pi = null;

			// resolve object model path, return last object in path and property for that object
			for (int i = 0; i < this.ParmCnt; i++)
			{
				// get metadata for current object
				MethodInfo mi = null;
				object[] parms = null;
				Type[] types = new Type[0];
				// obj must not be null here; a property on the path that returned null fails on
				// the next step.
				Type type = obj.GetType();

				// string indicates that we are dealing with a property
				if (this._parms[i] is string)
				{
					string name = (string)this._parms[i]; // no ToLower: names may be camelCase

					// try to get parameters for array properties 
					if (i < this.ParmCnt - 1 && this._parms[i + 1] is ArrayList)
					{
						// The argument list is consumed with its name, so the loop skips over it.
						i++;
						var parmList = (ArrayList)this._parms[i];
						parms = new object[parmList.Count];
						types = new Type[parmList.Count];
						for (int j = 0; j < parmList.Count; j++)
						{
							parms[j] = ((Expression)parmList[j]).Evaluate();
							// A null argument throws here, because its type is needed to choose an
							// overload.
							types[j] = parms[j].GetType();
						}
					}

					// try to find property with exact match
					pi = type.GetProperty(name, _bindFlags | BindingFlags.DeclaredOnly, null, null, types, null);
					// Members declared on the type itself are tried first, so a hiding member wins
					// over an inherited one of the same name before the general lookup.
					if (pi == null)
						pi = type.GetProperty(name, _bindFlags, null, null, types, null);

					// we found a property: get its value
					if (pi != null)
					{
						// Only properties before the last element are read; the last is left in pi
						// for the caller to read or write.
						if (pi != null && i < this.ParmCnt - 1)
						{
							obj = pi.GetValue(obj, null);
							pi = null;
						}
					}

						// else: try to call a method with matching signature
					else
					{
						mi = type.GetMethod(name, _bindFlags | BindingFlags.DeclaredOnly, null, types, null);
						if (mi == null)
							mi = type.GetMethod(name, _bindFlags, null, types, null);

						// try to coerce parameters to match method signature
						if (mi == null)
						{
							// No signature matched exactly, so any method with this name is taken
							// and its arguments are coerced when the count matches; with a
							// mismatched count, or with no arguments, the method is rejected.
							mi = type.GetMethod(name, _bindFlags);
							if (mi != null)
							{
								var method = mi.GetParameters();
								if (parms != null && method.Length == parms.Length)
								{
									for (int j = 0; j < parms.Length; j++)
									{
										parms[j] = Types.Coerce(parms[j], method[j].ParameterType);
									}
								}
								else mi = null;
							}
						}

						// if we found a method with the correct signature then call it and get its return value
						if (mi != null)
						{
							obj = mi.Invoke(obj, parms);
							pi = null;
						}

						// else: try indexed array access
						else
						{
							// we have parameters: try to find an accessor by index
							if (parms != null)
							{
								// get value
								if (string.Compare(name, "Item", true, _cinfo) != 0)
								{
									// For a name such as Cells(2), the Cells collection is fetched
									// first and then indexed through its Item property.
									pi = type.GetProperty(name, _bindFlags | BindingFlags.DeclaredOnly);
									if (pi == null)
										pi = type.GetProperty(name, _bindFlags);
									if (pi != null)
									{
										obj = pi.GetValue(obj, null);
										type = obj.GetType();
									}
								}

								// check for int arrays
								for (int j = 0; j < parms.Length; j++)
								{
									if (parms[j] is double)
									{
										// Script numbers arrive as doubles and are truncated
										// toward zero, so indexers and lists that take int can
										// match; 2.7 becomes 2.
										parms[j] = (int)((double)parms[j]);
										types[j] = typeof(int);
									}
								}

								// try to index object
								pi = type.GetProperty("Item", _bindFlags | BindingFlags.DeclaredOnly, null, null, types, null);
								if (pi == null)
									pi = type.GetProperty("Item", _bindFlags, null, null, types, null);
								if (pi != null)
								{
									obj = pi.GetValue(obj, parms);
									pi = null;
									continue;
								}

								// special case for arrays
								else if (obj is IList && types.Length == 1 && types[0] == typeof(int))
								{
									// Plain IList, such as an array, has no Item property
									// reachable by this lookup, so it is indexed directly with the
									// single int.
									obj = ((IList)obj)[(int)parms[0]];
									pi = null;
									continue;
								}
							}
							
							// not found
							throw new ApplicationException("Property/method not found: " + name);
						}
					}
				}

				else
				{
					// otherwise this should be an array index expression
					if (this._parms[i] is ArrayList)
					{
						// build arg lists using value
						var parms1 = (ArrayList)this._parms[i];
						// The first lookup uses the raw parameters, so a "Value" method taking
						// Expression objects can receive them unevaluated.
						parms = new object[parms1.Count];
						types = new Type[parms1.Count];
						for (int j = 0; j < parms1.Count; j++)
						{
							parms[j] = parms1[j];
							types[j] = parms[j].GetType();
						}

						// try method indexed by value (not expression)
						mi = type.GetMethod("Value", _bindFlags, null, types, null);
						if (mi != null)
						{
							obj = mi.Invoke(obj, parms);
							pi = null;
							// A successful call ends the walk, and later elements are ignored.
							return;
						}

						// got expression, need to evaluate
						for (int j = 0; j < parms1.Count; j++)
						{
							if (parms1[j] is Expression)
							{
								parms[j] = ((Expression)parms1[j]).Evaluate();
								types[j] = parms[j].GetType();
							}
						}

						// try method indexed by evaluation
						mi = type.GetMethod("Value", _bindFlags, null, types, null);
						if (mi != null)
						{
							obj = mi.Invoke(obj, parms);
							pi = null;
							return;
						}
					}

					// could not find object, return nothing
					pi = null;
					// Any other element stops the walk, leaving obj as resolved so far and pi
					// null.
					return;
				}
			}
		}

		// coerce-assign value to property
		void SetPropertyCoerce(PropertyInfo pi, object obj, object value)
		{
			// try converters
			TypeConverter cvt = TypeDescriptor.GetConverter(pi.PropertyType);
			// GetConverter always returns at least a plain TypeConverter, so the steps below take
			// the value through conversion.
			if (cvt == null)
			{
				pi.SetValue(obj, value, null);
				return;
			}

			// if possible, convert value to property type
			if (value != null)
			{ 
				if (cvt.CanConvertFrom(value.GetType()))
				{
					// A null value skips the converter and falls through to the script coercions
					// below.
					value = cvt.ConvertFrom(value);
					pi.SetValue(obj, value, null);
					return;
				}
			}

			// use Script coercions
			if (pi.PropertyType == typeof(bool))
			{
				// Script truth is numeric: any non-zero value, True being -1, sets true.
				pi.SetValue(obj, CDbl(value) != 0.0, null);
				return;
			}
			if (pi.PropertyType == typeof(float))
			{
				pi.SetValue(obj, (float) CDbl(value), null);
				return;
			}
			if (pi.PropertyType == typeof(double))
			{
				pi.SetValue(obj, (double)CDbl(value), null);
				return;
			}
			if (pi.PropertyType == typeof(Color))
			{
				if (value is Color)
				{
					pi.SetValue(obj, value, null);
					return;
				}
				
				// convert Excel Ole colors
				pi.SetValue(obj, ColorTranslator.FromOle((int)CDbl(value)), null);
				return;
			}
			if (pi.PropertyType == typeof(System.Windows.Media.Color))
			{
				if (value is System.Windows.Media.Color)
				{
					pi.SetValue(obj, value, null);
					return;
				}

				// convert Excel Ole colors
				pi.SetValue(obj, ColorTranslator.FromOle((int)CDbl(value)).ToWpfColor(), null);
				return;
			}

			// try converting from string (e.g. unit values)
			if (value != null && pi.PropertyType != typeof(object))
			{
				// A failed string conversion is ignored, and the unconverted value is assigned
				// instead.
				try
				{
					var v = cvt.ConvertFromString(null, _cinfo, value.ToString());
					if (v != null)
						value = v;
				}
				catch { };
			}

			// set: give up and hope for the best...
			pi.SetValue(obj, value, null);
		}
		#endregion
	}
}
