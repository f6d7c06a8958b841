/// <summary>
/// Fixed display text kept as constants so every use shares the same wording.
/// </summary>
internal static class StringResources
{
	public const string ABOUT = "About";
	/// <summary>
	/// A format string with one placeholder, filled with a name as in "About BrateTra...".
	/// </summary>
	public const string ABOUTCONTROL = "About {0}...";
	public const string BASICCONTROLS = "Basic Controls";
	public const string CONTROLPARTS = "Control Parts";
	public const string BRUSHES = "Brushes";
	public const string COLORSCHEME = "BrateTra Color Scheme";
	public const string DEFAULT = "Default";
	public const string BLUE = "Blue";
	public const string SILVER = "Silver";
	public const string BLACK = "Black";
}
