/*
 * Extension that creates an empty List for a runtime element type and returns it as object.
 */
using System;

internal static class Utils
{
	internal static object CreateListOfType(this Type type)
	{
		return Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
	}
}
