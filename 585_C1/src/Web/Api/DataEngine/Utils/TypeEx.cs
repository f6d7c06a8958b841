/*
 * Maps CLR types to the engine's DataType categories, unwrapping Nullable first, and wraps a few
 * TypeInfo checks as Type extensions.
 */
using System;
using System.Collections;
using System.Reflection;
using C1.Web.Api.DataEngine.Models;

namespace C1.Web.Api.DataEngine.Utils
{
	internal static class TypeEx
	{
		internal static void ValidNullParameter(object para, string paraName,string msg=null)
		{
			if (para == null)
				throw new ArgumentNullException(paraName, msg);
		}

		public static DataType ConvertToDataType(this Type type)
		{
			Type djt = GetUnderlyingType(type);
			if (djt == typeof(bool))
			{
				return DataType.Boolean;
			}
			if (djt == typeof(DateTime) || djt == typeof(DateTimeOffset))
			{
				return DataType.Date;
			}
			if (djt == typeof(string) || djt == typeof(Guid) || djt == typeof(char))
			{
				return DataType.String;
			}
			// This check must come after the string check, because string implements IEnumerable
			// and typeof(string) would otherwise map to Array.
			if (typeof(IEnumerable).IsAssignableFrom(djt))
			{
				return DataType.Array;
			}
			// bool and char are primitive but were caught earlier; decimal is not primitive, so it
			// is tested here. Any other class or struct is Object.
			if (IsPrimitive(djt) || typeof(decimal) == djt)
			{
				return DataType.Number;
			}
			return DataType.Object;
		}

		private static Type GetUnderlyingType(Type type)
		{
			Type djt = type;
			// int? unwraps to int and so maps to Number; a null type throws ArgumentNullException
			// inside IsNullableType.
			if (IsNullableType(type))
			{
				djt = Nullable.GetUnderlyingType(type);
			}
			return djt;
		}
		public static bool IsPrimitive(this Type type)
		{
			return type.GetTypeInfo().IsPrimitive;
		}
		public static bool IsValueType(this Type type)
		{
			return type.GetTypeInfo().IsValueType;
		}

		public static bool IsGenericType(this Type type)
		{
			return type.GetTypeInfo().IsGenericType;
		}

		public static bool IsNullableType(this Type t)
		{
			ValidNullParameter(t, nameof(t), null);
			return IsValueType(t) && (IsGenericType(t) && t.GetGenericTypeDefinition() == typeof(Nullable<>));
		}
	}
}
