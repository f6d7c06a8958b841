/// <summary>
/// Holds the constant display strings for the designer's menus; the colour-scheme menu uses
/// COLORSCHEME, DEFAULT, BLUE, SILVER and BLACK. Const values are compiled into each place that
/// uses them.
/// </summary>
static internal class StringResources
{
	public const string ABOUT = "About";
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
