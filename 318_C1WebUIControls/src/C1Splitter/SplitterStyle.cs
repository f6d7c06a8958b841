// SplitterStyle stands in no part; written here from its callers (the splitter's bar).
namespace C1.Web.UI.Controls.C1Splitter
{
	/// <summary>How the splitter's bar looks.</summary>
	public enum SplitterStyle
	{
		None,
		Thin,
		Thick,
		Arrow
	}
}
