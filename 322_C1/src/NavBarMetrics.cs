/*
 * Computes a navigation bar's layout sizes, scaled for its DPI, and exposes them as read-only
 * properties whose setters are private, so values change only through the three loaders. The
 * constructor stores the bar and runs the loaders in turn: fixed base sizes, sizes read from the
 * bar's image settings, and sizes read from its style. Each loader is public and reads the bar's
 * current values again, so one group can be recomputed without touching the others.
 */
using System.Windows.Forms;
using System.Drawing;
using C1.Win.CalviNix;

internal class NavBarMetrics
{
	/// <summary>
	/// The bar whose DPI, image settings and style every loader reads; it is set only in the
	/// constructor.
	/// </summary>
	private C1NavBar navBar;

	public NavBarMetrics(C1NavBar nav)
	{
		navBar = nav;

		// navBar must be assigned before this point, because each loader passes it to the scaling
		// helpers and reads its properties.
		LoadBaseMetrics();

		LoadImageMetrics();

		LoadStyleMetrics();
	}

	#region Base metrics

	private int headerHeight;
	public int HeaderHeight
	{
		get { return headerHeight; }
		private set { headerHeight = value; }
	}

	private int headerTextHeight;
	public int HeaderTextHeight
	{
		get { return headerTextHeight; }
		private set { headerTextHeight = value; }
	}

	private int itemHeight;
	public int ItemHeight
	{
		get { return itemHeight; }
		private set { itemHeight = value; }
	}

	private int panelSpacing;
	public int PanelSpacing
	{
		get { return panelSpacing; }
		private set { panelSpacing = value; }
	}

	private int sectionPadding;
	public int SectionPadding
	{
		get { return sectionPadding; }
		private set { sectionPadding = value; }
	}

	private int borderWidth;
	public int BorderWidth
	{
		get { return borderWidth; }
		private set { borderWidth = value; }
	}

	private int doubleBorderWidth;
	public int DoubleBorderWidth
	{
		get { return doubleBorderWidth; }
		private set { doubleBorderWidth = value; }
	}

	private int separatorWidth;
	public int SeparatorWidth
	{
		get { return separatorWidth; }
		private set { separatorWidth = value; }
	}

	public void LoadBaseMetrics()
	{
		// The literals are fixed sizes, each passed through ScaleIntToCurrentDpi with the bar, so
		// they follow the bar's DPI and not any setting.
		HeaderHeight = DpiScaling.ScaleIntToCurrentDpi(navBar, 16);
		HeaderTextHeight = DpiScaling.ScaleIntToCurrentDpi(navBar, 16);
		ItemHeight = DpiScaling.ScaleIntToCurrentDpi(navBar, 22);
		PanelSpacing = DpiScaling.ScaleIntToCurrentDpi(navBar, 18);
		SectionPadding = DpiScaling.ScaleIntToCurrentDpi(navBar, 12);
		BorderWidth = DpiScaling.ScaleIntToCurrentDpi(navBar, 1);
		// Derived from the already scaled BorderWidth rather than scaled on its own, so it stays
		// exactly twice that value; for example, a scaled BorderWidth of 2 gives 4.
		DoubleBorderWidth = BorderWidth * 2;
		SeparatorWidth = DpiScaling.ScaleIntToCurrentDpi(navBar, 3);
	}
	#endregion

	#region Images

	// Image size to use.
	private Size imageSize;
	public Size ImageSize
	{
		get { return imageSize; }
		private set { imageSize = value; }
	}

	// Indent for a button's image.
	private int imageIndent;
	public int ImageIndent
	{
		get { return imageIndent; }
		private set { imageIndent = value; }
	}

	// Gap between a button's Text and Image.
	private int textImageGap;
	public int TextImageGap
	{
		get { return textImageGap; }
		private set { textImageGap = value; }
	}

	// Height of the button strip.
	private int stripHeight;
	public int StripHeight
	{
		get { return stripHeight; }
		private set { stripHeight = value; }
	}

	public void LoadImageMetrics()
	{
		// Unlike the integer metrics, the image size goes through ScaleSizeToBaseDpi, as the
		// paddings in LoadStyleMetrics go through ScalePaddingToBaseDpi.
		ImageSize = DpiScaling.ScaleSizeToBaseDpi(navBar, navBar.ImageScalingSize);
		ImageIndent = DpiScaling.ScaleIntToCurrentDpi(navBar, navBar.ImageIndent);
		TextImageGap = DpiScaling.ScaleIntToCurrentDpi(navBar, navBar.TextImageGap);
		StripHeight = DpiScaling.ScaleIntToCurrentDpi(navBar, navBar.StripHeight);
	}
	#endregion

	#region Custom UI Styles Metrics

	// The height of the expandable grip.
	private int gripHeight;
	public int GripHeight
	{
		get { return gripHeight; }
		private set { gripHeight = value; }
	}

	// The height of a button.
	private int buttonHeight;
	public int ButtonHeight
	{
		get { return buttonHeight; }
		private set { buttonHeight = value; }
	}

	// Margins of a button.
	private Padding buttonMargins;
	public Padding ButtonMargins
	{
		get { return buttonMargins; }
		private set { buttonMargins = value; }
	}

	// Margins of the grip.
	private Padding gripMargins;
	public Padding GripMargins
	{
		get { return gripMargins; }
		private set { gripMargins = value; }
	}

	// Height of a panel header.
	private int panelHeaderHeight;
	public int PanelHeaderHeight
	{
		get { return panelHeaderHeight; }
		private set { panelHeaderHeight = value; }
	}

	// Indent of a section header.
	private int sectionHeaderIndent;
	public int SectionHeaderIndent
	{
		get { return sectionHeaderIndent; }
		private set { sectionHeaderIndent = value; }
	}

	// Height of a section header.
	private int sectionHeaderHeight;
	public int SectionHeaderHeight
	{
		get { return sectionHeaderHeight; }
		private set { sectionHeaderHeight = value; }
	}

	public void LoadStyleMetrics()
	{
		// Reads nested style objects (Grip, Button, Panel.Header, Section.Header), which must all
		// be non-null here, since the constructor calls this loader directly.
		GripHeight = DpiScaling.ScaleIntToCurrentDpi(navBar, navBar.Style.Grip.Height);
		ButtonHeight = DpiScaling.ScaleIntToCurrentDpi(navBar, navBar.Style.Button.Height);
		// Padding values are passed whole to the helper, so all four sides are converted in one
		// call.
		ButtonMargins = DpiScaling.ScalePaddingToBaseDpi(navBar, navBar.Style.Button.Margins);
		GripMargins = DpiScaling.ScalePaddingToBaseDpi(navBar, navBar.Style.Grip.Margins);
		PanelHeaderHeight = DpiScaling.ScaleIntToCurrentDpi(navBar, navBar.Style.Panel.Header.Height);
		SectionHeaderIndent = DpiScaling.ScaleIntToCurrentDpi(navBar, navBar.Style.Section.Header.Indent);
		SectionHeaderHeight = DpiScaling.ScaleIntToCurrentDpi(navBar, navBar.Style.Section.Header.Height);
	}
	#endregion
}
