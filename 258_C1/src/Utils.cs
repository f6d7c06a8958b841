/*
 * Creates an empty List<T> for a runtime element type, returned as object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

internal static class Utils
{
	internal static object CreateListOfType(this Type type)
	{
		var genericType = typeof(List<>).MakeGenericType(type);
		
		return Activator.CreateInstance(genericType);
	}
}
