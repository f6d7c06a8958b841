/*
 * Extension helper that builds an empty List<T> for a Type known only at runtime, returned as
 * object.
 */
using System;
using System.Collections.Generic;

internal static class Utils
{
	internal static object CreateListOfType(this Type type)
	{
		return Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
	}
}
