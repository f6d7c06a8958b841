/*
 * Holds the assembly title and description text as compile-time string constants.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
	[
	EditorBrowsable(EditorBrowsableState.Never),
	Browsable(false)
	]
	internal static class AssemblyNames
	{
		public const string Title = "C1.Win.LandeRoChecker";
		public const string Desc = "SpellChecker for .NET";
	}
}
