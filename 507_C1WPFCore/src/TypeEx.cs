// the type helpers of C1.WPF.Core, joined from the older C1.WPF assembly's copy (152_C1/src/WPF/TypeEx.cs): no C1.WPF.Core
// part holds it.
namespace C1.WPF.Core
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;

	public static class TypeEx
	{
		public static Type GetTypeInfo(this Type type)
		{
			return type;
		}

		/// <summary>
		/// Finds a one-argument indexer whose key is exactly memberType; declared default members
		/// come first, then a property named "Item" on the type or its interfaces.
		/// </summary>
		public static PropertyInfo GetDefaultProperty(this Type targetType, Type memberType)
		{
			foreach (var member in targetType.GetDefaultMembers())
			{
				var pi = member as PropertyInfo;
				if (pi != null)
				{
					var indexParameters = pi.GetIndexParameters();
					if (indexParameters.Length == 1 && indexParameters[0].ParameterType == memberType)
					{
						return pi;
					}
				}
			}

			// Try explicit "Item".
			return targetType.GetIndexedProperty("Item", memberType);
		}

		public static PropertyInfo GetIndexedProperty(this Type type, string name, Type indexedType)
		{
			foreach (PropertyInfo pi in type.GetProperties())
			{
				if (pi.Name == name)
				{
					ParameterInfo[] indexParameters = pi.GetIndexParameters();
					// The key type must match exactly, so an object indexer is not returned for an
					// int key.
					if (indexParameters.Length == 1 && indexParameters[0].ParameterType == indexedType)
					{
						return pi;
					}
				}
			}

			foreach (Type interfaceType in type.GetInterfaces())
			{
				PropertyInfo propertyInfo = interfaceType.GetIndexedProperty(name, indexedType);
				if (propertyInfo != null)
				{
					return propertyInfo;
				}
			}

			return null;
		}

		public static T New<T>(this Type type)
		{
			ConstructorInfo ctor = type.GetDefaultPublicCtor();
			if (ctor == null)
			{
				throw new InvalidOperationException(string.Format("Cannot find a default constructor for type {0}", type.FullName));
			}

			var result = (T)ctor.Invoke(new object[0]);
			return result;
		}

		public static object New(this Type type)
		{
			ConstructorInfo ctor = type.GetDefaultPublicCtor();
			return ctor == null ? null : ctor.Invoke(new object[0]);
		}

		/// <summary>
		/// Null when the type has no public parameterless constructor.
		/// </summary>
		public static ConstructorInfo GetDefaultPublicCtor(this Type type)
		{
			var result = type.GetConstructor(new Type[0]);
			return result;
		}

		public static T New<T>(this Type type, Action<T> initializers)
		{
			var result = type.New<T>();
			if (initializers != null)
			{
				initializers(result);
			}

			return result;
		}

		#region Number Type Identification
		/// <summary>
		/// Returns true if the specified type is the Nullable type.
		/// </summary>
		public static bool IsNullableType(this Type type)
		{
			// Only Nullable<T> counts; reference types return false even though they accept null.
			return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
		}

		/// <summary>
		/// Returns the underlying type if the specified type is Nullable.
		/// </summary>
		public static Type GetNonNullableType(this Type type)
		{
			return type.IsNullableType() ? Nullable.GetUnderlyingType(type) : type;
		}

		/// <summary>
		/// char, bool and BigInteger are not counted as numeric.
		/// </summary>
		public static bool IsNumeric(this Type type)
		{
			return type == typeof(double)
							|| type == typeof(float)
							|| type == typeof(int)
							|| type == typeof(uint)
							|| type == typeof(long)
							|| type == typeof(ulong)
							|| type == typeof(short)
							|| type == typeof(ushort)
							|| type == typeof(sbyte)
							|| type == typeof(byte)
							|| type == typeof(decimal);
		}

		public static bool IsNumericIntegral(this Type type)
		{
			return type == typeof(int)
							|| type == typeof(uint)
							|| type == typeof(long)
							|| type == typeof(ulong)
							|| type == typeof(short)
							|| type == typeof(ushort)
							|| type == typeof(sbyte)
							|| type == typeof(byte);
		}

		public static bool IsNumericIntegralSigned(this Type type)
		{
			return type == typeof(int)
							|| type == typeof(long)
							|| type == typeof(short)
							|| type == typeof(sbyte);
		}

		public static bool IsNumericIntegralUnsigned(this Type type)
		{
			return type == typeof(uint)
							|| type == typeof(ulong)
							|| type == typeof(ushort)
							|| type == typeof(byte);
		}

		public static bool IsNumericNonIntegral(this Type type)
		{
			return type == typeof(double)
							|| type == typeof(float)
							|| type == typeof(decimal);
		}
		#endregion

		// the date and time kinds the property grid's date, date-time and time editors take (written from those callers)
		public static bool IsDate(this Type type)
		{
			return type == typeof(DateTime);
		}

		public static bool IsDateAndTime(this Type type)
		{
			return type == typeof(DateTime);
		}

		public static bool IsTime(this Type type)
		{
			return type == typeof(TimeSpan);
		}

		public static IList<T> GetEnumValues<T>(this Type enumType)
		{
			if (enumType == null)
			{
				throw new ArgumentNullException("enumType");
			}

			if (!enumType.IsEnum)
			{
				throw new InvalidOperationException(string.Format("{0} should be a an EnumType", enumType.Name));
			}

			var foundValues = new List<T>();
			foreach (FieldInfo fieldInfo in enumType.GetFields())
			{
				// Skips the special-name value__ field, leaving only declared members. Aliases
				// with equal values appear once.
				if (!fieldInfo.IsSpecialName)
				{
					var enumValue = (T)fieldInfo.GetValue(enumType);
					if (!foundValues.Contains(enumValue))
					{
						foundValues.Add(enumValue);
					}
				}
			}

			return foundValues;
		}

		internal static Type GetEnumerableGenericType(IEnumerable enumerable)
		{
			if (enumerable == null)
			{
				return null;
			}

			// Try FCL type signature.
			Type enumerableType = enumerable.GetType();
			Type itemType = null;
			if (enumerableType.IsEnumerableType())
			{
				itemType = enumerableType.GetItemType().GetNonNullableType();
			}

			// Falls back to the first element's runtime type when the static item type is missing
			// or object; an empty sequence then gives the static type, possibly null.
			if (itemType != null && itemType != typeof(object))
			{
				return itemType;
			}

			// Try run-time item type.
			Type t = enumerable.Cast<object>().Select(x => x != null ? x.GetType() : null).FirstOrDefault();
			// A null first element gives no run-time type, so the static type is used.
			return t ?? itemType;
		}

		internal static bool IsEnumerableType(this Type enumerableType)
		{
			return FindGenericType(typeof(IEnumerable<>), enumerableType) != null;
		}

		internal static bool IsReadOnlyCollection(object instance)
		{
			// Only generic ICollection<T> is consulted; non-generic collections report false.
			Type t = FindGenericType(typeof(ICollection<>), instance.GetType());
			return t != null && (bool)t.GetProperty("IsReadOnly").GetValue(instance, null);
		}

		internal static Type GetItemType(this Type enumerableType)
		{
			Type ienumerable = FindGenericType(typeof(IEnumerable<>), enumerableType);
			if (ienumerable != null)
			{
				return ienumerable.GetGenericArguments()[0];
			}

			// If not found, we could have IEnumerable or IEnumerable<object>, 
			// so we will return the type or object.
			return enumerableType;
		}

		private static Type FindGenericType(Type definition, Type type)
		{
			// Walks base classes and, for interface definitions, every implemented interface
			// recursively.
			while (type != null && type != typeof(object))
			{
				if (type.IsGenericType && type.GetGenericTypeDefinition() == definition)
				{
					return type;
				}
				if (definition.IsInterface)
				{
					foreach (Type itype in type.GetInterfaces())
					{
						Type found = FindGenericType(definition, itype);
						if (found != null)
						{
							return found;
						}
					}
				}
				type = type.BaseType;
			}

			return null;
		}
	}
}
