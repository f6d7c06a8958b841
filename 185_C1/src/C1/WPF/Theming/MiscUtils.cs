// Written from its callers (C1Theme): finding resources and assemblies of the running application.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace C1.WPF.Theming
{
	internal static class MiscUtils
	{
		///<summary>Opens a resource of the application or of a referenced assembly; null when it cannot be found.</summary>
		internal static Stream GetApplicationResourceStream(Uri uri)
		{
			try
			{
				var info = Application.GetResourceStream(uri);
				return info == null ? null : info.Stream;
			}
			catch (IOException)
			{
				// the resource, or the assembly that should hold it, is missing
				return null;
			}
		}

		///<summary>Finds a loaded assembly by its full or its simple name; null when none is loaded.</summary>
		internal static Assembly FindLoadedAssembly(string assemblyName)
		{
			return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(
				a => a.FullName == assemblyName || a.GetName().Name == assemblyName);
		}
	}
}
