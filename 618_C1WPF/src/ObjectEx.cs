/*
 * Reads and writes values on arbitrary objects through a dotted property-path string, using
 * reflection, ICustomTypeDescriptor, ExpandoObject and indexers. PropertyPathRegEx splits the
 * path: the first segment is resolved and the rest is applied recursively to its value, so a null
 * along the way yields null or no write. Indexed segments go through GetIndexerProperty, which may
 * turn the index text into an int or Guid. Writes end in the SetValue extension, which coerces the
 * value to the property type. GetPropertyPath builds such paths from lambdas, and EscapeName and
 * UnescapeName bracket names that contain dots or commas.
 */
namespace C1.WPF
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Dynamic;
	using System.Globalization;
	using System.Linq;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Text.RegularExpressions;
	using System.Windows.Data;
	using System.Linq.Expressions;
	using SmartAssembly.Attributes;

	[DoNotObfuscateType]
	static class ObjectEx
	{
		internal static T GetPropertyValue<T>(this object target, string path)
		{
			return target.GetPropertyValue<T>(path, null, null, null);
		}

		internal static T GetPropertyValue<T>(this object target, string path, IValueConverter converter, object converterParameter, CultureInfo culture)
		{
			if (target == null)
				return default(T);

			// With no path, the target is returned only if it is already a T. The untyped overload
			// instead returns the value of a default property.
			if (string.IsNullOrEmpty(path))
				return target is T ? (T)target : default(T);

			// Custom descriptors such as DataRowView are matched by exact name after unescaping,
			// e.g. "[a^.b]" becomes "a.b".
			var customTypeDescProvider = target as ICustomTypeDescriptor;
			if (customTypeDescProvider != null)
			{
				var name = UnescapeName(path);
				foreach (PropertyDescriptor pd in customTypeDescProvider.GetProperties())
				{
					if (pd.Name == name)
					{
						try
						{
							object val = pd.GetValue(target);
							// The converter runs before the DBNull check, so it receives DBNull
							// values unchanged.
							if (converter != null)
							{
								val = converter.Convert(val, typeof(T), converterParameter, culture);
							}
							if (val == DBNull.Value)
								return default(T);
							// The cast throws InvalidCastException if the value, after any
							// conversion, is not a T.
							return val == null ? default(T) : (T)val;
						}
						catch (RowNotInTableException)
						{
							// A row no longer in its table reads as default instead of throwing.
							return default(T);
						}
					}
				}
			}

			// Reached when the target has no custom descriptors or none matches the unescaped name
			// exactly.
			object result = target.GetPropertyValue(path);

			if (converter != null)
			{
				result = converter.Convert(result, typeof(T), converterParameter, culture);
			}

			if (result == null)
				return default(T);
			return (T)result;
		}

		internal static object GetPropertyValue(this object target, string path)
		{
			if (target == null)
				return null;

			var genericType = target.GetType();
			if (string.IsNullOrEmpty(path))
			{
				var prop = genericType.GetDefaultProperties().FirstOrDefault();    // doesn't support multiple default properties
				if (prop != null)
				{
					return prop.GetValue(target, null);
				}
				else
					return target;
			}

			// Example: "Customer.Orders[0].Total" gives three matches. "Customer" is resolved
			// first, and Substring(0 + 8 + 1) leaves "Orders[0].Total" for the recursion; the +1
			// skips the single separator after the first segment.
			var matches = PropertyPathRegEx.Matches(path);
			if (matches.Count > 1)
			{
				var path0 = matches[0];
				string firstPart = path0.Value;
				object val = target.GetPropertyValue(firstPart);
				string restOfPath = path.Substring(path0.Index + path0.Length + 1);
				// When val is null, the recursive call returns null, so a missing intermediate
				// object yields null rather than throwing.
				return val.GetPropertyValue(restOfPath);
			}
			else if (path.Contains('['))  // Dictionary indexer property
			{
				// Example: "Items[2]" gives propName "Items" and index text "2". A bare "[Key]"
				// gives an empty propName, which lets any indexer match.
				var propName = path.Substring(0, path.IndexOf('['));
				object indexValue = path.Substring(path.IndexOf('[') + 1, path.IndexOf(']') - path.IndexOf('[') - 1);

				var indexerProp = GetIndexerProperty(genericType, propName, ref indexValue);
				if (indexerProp != null)
					return indexerProp.GetValue(target, new object[] { indexValue });
				// for reflection fallback
				var val = target.GetPropertyValue(propName);
				// Fallback: read the named property, then apply only the bracket part, such as
				// "[2]", to its value. Its empty name lets any indexer on that value match.
				return val.GetPropertyValue(path.Substring(path.IndexOf('['), path.IndexOf(']') - path.IndexOf('[') + 1));
			}
			else
			{
				var propInfo = genericType.GetProperty(path);

				if (propInfo == null && target is ICustomTypeDescriptor)
				{
					// Descriptor properties are wrapped in CustomPropertyInfo so the same GetValue
					// call below works for them.
					propInfo = (target as ICustomTypeDescriptor).GetProperties().Cast<PropertyDescriptor>().Where(pd => pd.Name == path).Select(pd => new CustomPropertyInfo(target.GetType(), pd)).FirstOrDefault();
				}
				if (propInfo == null && target is ExpandoObject)
				{
					// ExpandoObject throws exception if not present, so wrap it.
					try
					{
						// A missing key throws KeyNotFoundException, which is caught here so the
						// read returns null.
						return (target as IDictionary<string, object>)[path];
					}
					catch
					{
						return null;
					}
				}
				if (propInfo == null)
					return null;
				return propInfo.GetValue(target, null);
			}
		}

		/// <summary>
		/// Uses the same path resolution as GetPropertyValue. Intermediate segments are read, and
		/// only the last segment is written. A null target anywhere along the path makes the whole
		/// call do nothing.
		/// </summary>
		internal static void SetPropertyValue<T>(this object target, string path, T value, IValueConverter converter, object converterParameter, CultureInfo culture)
		{
			if (target == null)
				return;

			var genericType = target.GetType();
			if (string.IsNullOrEmpty(path))
			{
				var prop = genericType.GetDefaultProperties().FirstOrDefault();    // doesn't support multiple default properties
				if (prop != null)
				{
					prop.SetValue(target, value, null, converter, converterParameter, culture);
				}
				return;
			}

			var matches = PropertyPathRegEx.Matches(path);
			if (matches.Count > 1)
			{
				var path0 = matches[0];
				string firstPart = path0.Value;
				object val = target.GetPropertyValue(firstPart);
				string restOfPath = path.Substring(path0.Index + path0.Length + 1);
				val.SetPropertyValue(restOfPath, value, converter, converterParameter, culture);
			}
			else if (path.Contains('['))  // Dictionary indexer property
			{
				var propName = path.Substring(0, path.IndexOf('['));
				object indexValue = path.Substring(path.IndexOf('[') + 1, path.IndexOf(']') - path.IndexOf('[') - 1);

				var indexerProp = GetIndexerProperty(genericType, propName, ref indexValue);
				if (indexerProp != null)
					indexerProp.SetValue(target, value, new object[] { indexValue }, converter, converterParameter, culture);
				else
				{
					var val = target.GetPropertyValue(propName);
					val.SetPropertyValue(path.Substring(path.IndexOf('['), path.IndexOf(']') - path.IndexOf('[') + 1), value, converter, converterParameter, culture);
				}
			}
			else
			{
				var propInfo = genericType.GetProperty(path);

				if (propInfo == null && target is ICustomTypeDescriptor)
				{
					propInfo = (target as ICustomTypeDescriptor).GetProperties().Cast<PropertyDescriptor>().Where(pd => pd.Name == path).Select(pd => new CustomPropertyInfo( target.GetType(), pd)).FirstOrDefault();
				}

				// A name that resolves to nothing is ignored without error; unlike the getter,
				// there is no ExpandoObject branch.
				if (propInfo != null)
					propInfo.SetValue(target, value, null, converter, converterParameter, culture);
			}
		}

		/// <summary>
		/// Three alternatives: a name followed by a bracketed index, a bare bracketed index, or a
		/// plain word. Bracket contents may include dots, so "[a.b]" stays one match instead of
		/// being split.
		/// </summary>
		public static readonly string PropertyPathRegExPattern = @"\w*\[[-{}.\w\s]+\]|\[[-{}.\w\s]+\]|\w+";

		public static readonly Regex PropertyPathRegEx = new Regex(PropertyPathRegExPattern, RegexOptions.Compiled);

		/// <summary>
		/// Returns the first single-parameter indexer whose name fits, or any indexer when the name
		/// is blank. An int or Guid indexer is taken only if the text parses, and then indexValue
		/// is replaced with the parsed value (for example "5" becomes 5). A string or object
		/// indexer takes the text as it is. If parsing fails the search moves on to the next
		/// indexer.
		/// </summary>
		public static PropertyInfo GetIndexerProperty(Type targetType, string propertyName, ref object indexValue)
		{
			var indexers = targetType.GetIndexerProperties();
			foreach (var idxer in indexers)
			{
				if (!string.IsNullOrWhiteSpace(propertyName) && idxer.Name != propertyName)
					continue;

				var index = idxer.GetIndexParameters();
				if (index.Length > 1)
					continue;
				
				var pt = index[0].ParameterType;
				if (pt == typeof(int))
				{
					int i;
					if (int.TryParse(indexValue as string, out i))
					{
						indexValue = i;
						return idxer;
					}
				}	

				if (pt == typeof(Guid))
				{
					Guid guid;
					if (Guid.TryParse(indexValue as string, out guid))
					{
						indexValue = guid;
						return idxer;
					}
				}

				if (pt == typeof(string) || pt == typeof(object))
				{
					return idxer;
				}
			}
				
			return null;
		}

		/// <summary>
		/// Coerces in a fixed order: the converter when the value is null or of another type, then
		/// a case-insensitive enum parse, then Convert.ChangeType. A failed enum parse or
		/// ChangeType leaves the value as it was. Example: the string "3" written to an int?
		/// property is changed to the boxed int 3 by ChangeType to the non-nullable type.
		/// </summary>
		internal static void SetValue(this PropertyInfo propertyInfo, object target, object value, object[] index, IValueConverter converter, object converterParameter, CultureInfo culture)
		{
			if (converter != null && (value == null || propertyInfo.PropertyType != value.GetType())) 
			{
				value = converter.Convert(value, propertyInfo.PropertyType, converterParameter, culture);
			}

			if (propertyInfo.PropertyType.GetTypeInfo().IsEnum && value is string)
			{
				try
				{
					value = Enum.Parse(propertyInfo.PropertyType, (string)value, true);
				}
				catch { }
			}

			if (value != null && propertyInfo.PropertyType != value.GetType())
			{
				try
				{
					// Without a culture, the invariant culture is used, so "1.5" parses the same
					// on every machine.
					value = Convert.ChangeType(value, propertyInfo.PropertyType.GetNonNullableType(), culture ?? CultureInfo.InvariantCulture);
				}
				catch { }
			}

			if (propertyInfo.PropertyType.IsNullableType() && propertyInfo.PropertyType.GetNonNullableType() != typeof(string) && value == (object)"")
			{
				value = null;
			}

			// DataRowView columns take DBNull rather than null.
			if (target is DataRowView && value == null)
			{
				value = DBNull.Value;
			}

			propertyInfo.SetValue(target, value, index);
		}

		/// <summary>
		/// Walks from the lambda body back to its parameter, so names are collected innermost-last.
		/// Example: x =&gt; x.Address.City collects "City", then "Address", and the reversal yields
		/// "Address.City". Convert nodes cover value-type members boxed to object. A chain that
		/// does not end at the parameter, such as one on a captured variable, reaches the default
		/// case and throws.
		/// </summary>
		internal static string GetPropertyPath<T>(Expression<Func<T, object>> expression)
		{
			IList<string> memberInfoChain = new List<string>();
			// Remember sub-expressions and constant values, we don't need them, we are interested in raw member-names only!
			Expression exp = expression.Body;
			while (exp.NodeType != ExpressionType.Parameter)
			{
				switch (exp.NodeType)
				{
					case ExpressionType.Convert:
					case ExpressionType.MemberAccess:
						MemberExpression memberExp = exp.NodeType == ExpressionType.MemberAccess
							? (MemberExpression)exp
							: (MemberExpression)((UnaryExpression)exp).Operand;
						if (memberExp.Member.MemberType != MemberTypes.Property && memberExp.Member.MemberType != MemberTypes.Field)
						{
							throw new InvalidOperationException("The member '" + memberExp.Member.Name + "' is a " + memberExp.Member.MemberType.ToString() + " but a Property or Field is expected.");
						}
						memberInfoChain.Add(memberExp.Member.Name);
						exp = memberExp.Expression;
						break;
					case ExpressionType.Call:
						MethodCallExpression methodCallExp = (MethodCallExpression)exp;
						throw new InvalidOperationException("The member '" + methodCallExp.Method.Name + "' is a method call but a Property or Field was expected.");
					default:
						throw new InvalidOperationException("The expression NodeType '" + exp.NodeType.ToString() + "' is not supported, expected MemberAccess, Convert, or Call.");
				}
			}

			// reverse order is of importance!
			return string.Join(".", ((IEnumerable<string>)memberInfoChain).Reverse());
		}

		/// <summary>
		/// Example: "a.b" becomes "[a^.b]", so the dot is not read as a path separator.
		/// </summary>
		internal static string EscapeName(string name)
		{
			return "[" + name.Replace(".", "^.").Replace(",", "^,") + "]";
		}

		/// <summary>
		/// Only bracketed input is changed, and every caret is removed, including any that were
		/// part of the name itself.
		/// </summary>
		internal static string UnescapeName(string path)
		{
			if (path.StartsWith("[") && path.EndsWith("]"))
			{
				path = path.Substring(1, path.Length - 2);
				path = path.Replace("^", "");
			}
			return path;
		}
	}
}
