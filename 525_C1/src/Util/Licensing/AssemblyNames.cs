/*
 * Holds the assembly's title and description text as compile-time constants, hidden from editors
 * and the property browser.
 */
namespace C1.Util.Licensing {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never), System.ComponentModel.Browsable(false)] 
    internal static class AssemblyNames {
		public const string Title = "C1.Win.Olap";
        public const string Desc = "Olap Data Analysis for .NET";
	}
}
