// the object helpers (property paths and values) of C1.WPF.Core, joined from the older C1.WPF assembly's copy (152_C1/src/WPF/ObjectEx.cs): no C1.WPF.Core
// part holds it.
namespace C1.WPF.Core
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Globalization;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Reflection;
	using System.Text.RegularExpressions;
	using System.Windows.Data;

	internal static class ObjectEx
	{
		/// <summary>
		/// Matches one path segment: a name with an optional bracketed index, a bare bracketed
		/// index, or a plain name. For "Items[2].Name" it yields "Items[2]" and "Name".
		/// </summary>
		private static readonly Regex PropertyPathRegEx = new Regex(@"(?:\w*\[[\w.\s]+\]|\[[\w.\s]+\]|\w+)", RegexOptions.Compiled);

		internal static T GetPropertyValue<T>(this object target, string path)
		{
			return target.GetPropertyValue<T>(path, null, null, null);
		}

		/// <summary>
		/// Null target gives default(T). An empty path returns the target itself when it is a T,
		/// otherwise default(T).
		/// </summary>
		internal static T GetPropertyValue<T>(this object target, string path, IValueConverter converter, object converterParameter, CultureInfo culture)
		{
			if (target == null)
			{
				return default(T);
			}

			if (string.IsNullOrEmpty(path))
			{
				if (target is T)
				{
					return (T)target;
				}
				else
				{
					return default(T);
				}
			}

			var provider = target as ICustomTypeDescriptor;
			if (provider != null)
			{
				// Descriptor names are compared unescaped, so "[a^.b]" looks up the property named
				// "a.b".
				var name = UnescapeName(path);
				foreach (PropertyDescriptor pd in provider.GetProperties())
				{
					if (pd.Name == name)
					{
						try
						{
							var value = pd.GetValue(target);
							if (converter != null)
							{
								value = converter.Convert(value, typeof(T), converterParameter, culture);
							}

							// DBNull is checked after the converter runs, so a converter sees
							// DBNull and may replace it.
							if (value == DBNull.Value)
							{
								return default(T);
							}

							return value == null ? default(T) : (T)value;
						}
						catch (RowNotInTableException)
						{
							return default(T);
						}
					}
				}
			}

			// Reached when the target has no descriptor or no descriptor name matched; the path is
			// then walked by reflection.
			object rst = target.GetPropertyValue(path);
			if (converter != null)
			{
				rst = converter.Convert(rst, typeof(T), converterParameter, culture);
			}

			// A null result maps to default(T), so a value type never gets a null unbox; any other
			// mismatched value throws InvalidCastException.
			return rst == null ? default(T) : (T)rst;
		}

		internal static object GetPropertyValue(this object target, string path)
		{
			if (target == null)
			{
				return null;
			}

			if (string.IsNullOrEmpty(path))
			{
				return target;
			}

			Type type = target.GetType();
			var match = PropertyPathRegEx.Matches(path);
			// Several segments: resolve the first, then recurse on the rest. The "+ 1" skips the
			// separator, so "A.B.C" recurses with "B.C".
			if (match.Count > 1)
			{
				var firstMatch = match[0];
				string first = firstMatch.Value;
				object firstResult = target.GetPropertyValue(first);
				string last = path.Substring(firstMatch.Index + firstMatch.Length + 1);
				return firstResult.GetPropertyValue(last);
			}

			// A single segment with brackets: "[key]" indexes the target itself, "Name[key]" reads
			// Name and then indexes the result.
			if (path.Contains("["))
			{
				// Parse indexer.
				string propertyPath = path.Substring(0, path.IndexOf('['));

				// ReSharper disable once AssignNullToNotNullAttribute
				object index = path.Substring(path.IndexOf('[') + 1, path.IndexOf(']') - path.IndexOf('[') - 1);
				PropertyInfo indexedProperty = null;
				// Keyed indexer
				if (string.IsNullOrEmpty(propertyPath))
				{
					int intKey;
					// A numeric key prefers an int indexer; without one the key stays a string and
					// the string and object indexers are tried in that order.
					if (int.TryParse(index as string, out intKey))
					{
						indexedProperty = type.GetDefaultProperty(typeof(int));
						if (indexedProperty != null)
						{
							index = intKey;
						}
					}

					if (indexedProperty == null)
					{
						indexedProperty = type.GetDefaultProperty(typeof(string));
					}
					if (indexedProperty == null)
					{
						indexedProperty = type.GetDefaultProperty(typeof(object));
					}

					return indexedProperty.GetValue(target, new[] { index });
				}

				// Named property indexer
				object targetObject = target.GetPropertyValue(propertyPath);
				return targetObject.GetPropertyValue(path.Substring(path.IndexOf('['), path.IndexOf(']') - path.IndexOf('[') + 1));
			}

			// Plain property name: reflection first, then descriptor properties, so dynamic
			// columns resolve too. An unknown name yields null.
			PropertyInfo pi = type.GetProperty(path);
			if (pi == null && target is ICustomTypeDescriptor)
			{
				pi = (from pd in (target as ICustomTypeDescriptor).GetProperties().Cast<PropertyDescriptor>()
							where pd.Name == path
							select new CustomPropertyInfo(target.GetType(), pd)).FirstOrDefault();
			}

			if (pi == null)
			{
				return null;
			}

			return pi.GetValue(target, null);
		}

		/// <summary>
		/// Mirrors GetPropertyValue path walking; every segment except the last is read, and only
		/// the last one is written.
		/// </summary>
		internal static void SetPropertyValue<T>(this object target, string path, T value, IValueConverter converter, object converterParameter, CultureInfo culture)
		{
			if (target == null || string.IsNullOrEmpty(path))
			{
				return;
			}

			Type type = target.GetType();
			var match = PropertyPathRegEx.Matches(path);
			if (match.Count > 1)
			{
				var firstMatch = match[0];
				string first = firstMatch.Value;
				object firstResult = target.GetPropertyValue(first);
				string last = path.Substring(firstMatch.Index + firstMatch.Length + 1);
				firstResult.SetPropertyValue(last, value, converter, converterParameter, culture);
				return;
			}

			if (path.Contains("["))
			{
				// Parse indexer.
				string propertyPath = path.Substring(0, path.IndexOf('['));

				// ReSharper disable once AssignNullToNotNullAttribute
				object index = path.Substring(path.IndexOf('[') + 1, path.IndexOf(']') - path.IndexOf('[') - 1);
				PropertyInfo indexedProperty = null;

				// Keyed indexer
				if (string.IsNullOrEmpty(propertyPath))
				{
					int intKey;
					if (int.TryParse(index as string, out intKey))
					{
						indexedProperty = type.GetDefaultProperty(typeof(int));
						if (indexedProperty != null)
						{
							index = intKey;
						}
					}

					if (indexedProperty == null)
					{
						indexedProperty = type.GetDefaultProperty(typeof(string));
					}

					if (indexedProperty == null)
					{
						indexedProperty = type.GetDefaultProperty(typeof(object));
					}

					indexedProperty.SetValue(target, value, new[] { index }, converter, converterParameter, culture);
					return;
				}

				// Named property indexer
				object targetObject = target.GetPropertyValue(propertyPath);
				targetObject.SetPropertyValue(path.Substring(path.IndexOf('['), path.IndexOf(']') - path.IndexOf('[') + 1), value, converter, converterParameter, culture);
				return;
			}

			PropertyInfo pi = type.GetProperty(path);
			if (pi == null && target is ICustomTypeDescriptor)
			{
				pi = (from pd in (target as ICustomTypeDescriptor).GetProperties().Cast<PropertyDescriptor>()
							where pd.Name == path
							select new CustomPropertyInfo(target.GetType(), pd)).FirstOrDefault();
			}

			if (pi != null)
				pi.SetValue(target, value, null, converter, converterParameter, culture);
		}

		/// <summary>
		/// Conversion steps run in order: converter, enum name parse, ChangeType, empty string to
		/// null, then null to DBNull for data rows. Failed parses and conversions are swallowed and
		/// the original value is passed on.
		/// </summary>
		internal static void SetValue(this PropertyInfo propertyInfo, object target, object value, object[] index, IValueConverter converter, object converterParameter, CultureInfo culture)
		{
			if (converter != null)
			{
				// The converter is skipped when the value already has the exact property type.
				if (value == null || propertyInfo.PropertyType != value.GetType())
				{
					value = converter.Convert(value, propertyInfo.PropertyType, converterParameter, culture);
				}
			}

			if (propertyInfo.PropertyType.GetTypeInfo().IsEnum && value is string)
			{
				// Convert to enum.
				try
				{
					// Case-insensitive, so "left" sets an enum member named Left.
					value = Enum.Parse(propertyInfo.PropertyType, (string)value, true);
				}
				catch
				{
				}
			}

			if (value != null && propertyInfo.PropertyType != value.GetType())
			{
				try
				{
					// Nullable targets convert to their underlying type, e.g. "3" into int?
					// becomes 3; culture defaults to invariant.
					value = System.Convert.ChangeType(value, propertyInfo.PropertyType.GetNonNullableType(), culture ?? CultureInfo.InvariantCulture);
				}
				catch
				{
				}
			}

			// FormattedText could be "" but the Type is Nullable<double>
			// so we have to check if it is Nullable and if the Value (to set) is a string
			if (propertyInfo.PropertyType.IsNullableType() && propertyInfo.PropertyType.GetNonNullableType() != typeof(string) && value == (object)"")
			{
				value = null;
			}

			// Data row views store missing values as DBNull rather than null.
			if (target is DataRowView && value == null)
			{
				value = DBNull.Value;
			}

			propertyInfo.SetValue(target, value, index);
		}

		/// <summary>
		/// For x =&gt; x.A.B the walk collects "B", then "A", and the reversed join gives "A.B".
		/// Convert nodes from boxing value members are unwrapped first.
		/// </summary>
		internal static string GetPropertyPath<T>(this Expression<Func<T, object>> expression)
		{
			IList<string> path = new List<string>();
			Expression exp = expression.Body;
			while (exp.NodeType != ExpressionType.Parameter)
			{
				switch (exp.NodeType)
				{
					case ExpressionType.Convert:
					case ExpressionType.MemberAccess:
						MemberExpression memberExpr = exp.NodeType == ExpressionType.MemberAccess
							? (MemberExpression)exp
							: (MemberExpression)((UnaryExpression)exp).Operand;
						if (memberExpr.Member.MemberType != MemberTypes.Property && memberExpr.Member.MemberType != MemberTypes.Field)
						{
							throw new InvalidOperationException("The member '" + memberExpr.Member.Name + "' is a " + memberExpr.Member.MemberType
							                                    + " but a Property or Field is expected.");
						}

						path.Add(memberExpr.Member.Name);
						exp = memberExpr.Expression;
						break;
					case ExpressionType.Call:
						MethodCallExpression methodCallExpr = (MethodCallExpression)exp;
						throw new InvalidOperationException("The member '" + methodCallExpr.Method.Name + "' is a method call but a Property or Field was expected.");
					default:
						throw new InvalidOperationException("The expression NodeType '" + exp.NodeType + "' is not supported, expected MemberAccess, Convert, or Call.");
				}
			}

			return string.Join(".", path.Reverse().ToArray());
		}

		internal static string EscapeName(string name)
		{
			// Dots and commas are prefixed with "^" so they are not read as separators; "a.b"
			// becomes "[a^.b]".
			return "[" + name.Replace(".", "^.").Replace(",", "^,") + "]";
		}

		internal static string UnescapeName(string path)
		{
			if (path.StartsWith("[") && path.EndsWith("]"))
			{
				path = path.Substring(1, path.Length - 2);
				// Removes every "^", including ones that were in the original name.
				path = path.Replace("^", "");
			}

			return path;
		}

		/// <summary>
		/// Converts a value to the target type (its non-nullable form): an instance of it is kept, an enum is
		/// parsed from its name or made from its number, else the type's converter or IConvertible converts it.
		/// Written from its callers (DefaultValueConverter); no copy holds it.
		/// </summary>
		internal static object Convert(this object value, Type targetType)
		{
			var type = targetType.GetNonNullableType();
			if (value == null)
				return type.IsValueType && type == targetType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return value is string name ? Enum.Parse(type, name, true) : Enum.ToObject(type, value);
			var converter = TypeDescriptor.GetConverter(type);
			if (converter.CanConvertFrom(value.GetType()))
				return converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
