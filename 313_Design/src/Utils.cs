/*
 * Extension helper that creates an empty generic list for a runtime type.
 */
using System;

static class Utils
{
	internal static object CreateListOfType(this Type type)
	{
		// For typeof(string) this yields a new List<string>, typed as object.
		return Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
	}
}
