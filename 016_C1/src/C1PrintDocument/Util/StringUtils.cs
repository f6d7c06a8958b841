// Written from its callers (the text forms of Widths, C1DColors and Stacking), which no part declares: the separator
// their comma-separated values are split on.
namespace C1.C1PrintDocument.Util
{
	internal static class StringUtils
	{
		internal static readonly char[] CommaSep = new char[] { ',' };
	}
}
