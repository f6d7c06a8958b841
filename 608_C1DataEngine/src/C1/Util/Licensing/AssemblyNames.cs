/*
 * Constant title and description strings for the assembly, hidden from editor IntelliSense by
 * EditorBrowsable(Never).
 */
using C1.Util.Licensing;
using GrapeCity.Common;
using System.ComponentModel;
using System.Configuration.Assemblies;
using System.Runtime.CompilerServices;

namespace C1.Util.Licensing
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal static class AssemblyNames
	{
		public const string Title = "C1.DataEngine";
		public const string Desc = "Analytical Data Engine for .NET";
	}
}
