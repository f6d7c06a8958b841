/*
 * Finds a named public property on a value's runtime type; a null value gives null.
 */
using System.Reflection;

namespace C1.Web.Api.DataEngine.Utils
{
	internal static class ReflectionHelper
	{
		public static PropertyInfo GetPropertyInfo(string proName, object parentValue)
		{
			return parentValue?.GetType().GetProperty(proName);
		}

	}
}
