/*
 * Holds the constant strings Title and Desc, hidden from editor browsing by its attributes.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	static class AssemblyNames
	{
		public const string Title = "C1.Win.C1DynamicHelp";
		public const string Desc = "DynamicHelp for .NET";
	}

}
