/*
 * Places and draws the title text in the form's title bar. Layout builds a rectangle between the
 * icon and the first visible caption button, mirrored for right-to-left layouts. It reads IconArea
 * and the button bounds, so those must already be laid out. Draw uses the stored rectangle and
 * renders the document title on one line with an ellipsis, optionally prefixed by the app title.
 */
using System.Drawing;
using System.Windows.Forms;

internal class TitleText
{
	private C1.Win.Ribbon.C1RibbonForm ribbonForm;

	private Rectangle bounds;

	private string documentTitle = string.Empty;

	private string appTitle;

	private bool includeAppTitle;

	internal int Bottom => bounds.Bottom;

	internal Rectangle Bounds => bounds;

	internal string DocumentTitle
	{
		get
		{
			return documentTitle;
		}
		set
		{
			documentTitle = value;
		}
	}

	internal string AppTitle
	{
		get
		{
			return appTitle;
		}
		set
		{
			appTitle = value;
		}
	}

	internal bool IncludeAppTitle
	{
		get
		{
			return includeAppTitle;
		}
		set
		{
			includeAppTitle = value;
		}
	}

	public TitleText(C1.Win.Ribbon.C1RibbonForm ribbonForm)
	{
		this.ribbonForm = ribbonForm;
	}

	internal void Layout(Rectangle area)
	{
		// Without a full title bar, bounds keeps whatever the last layout stored.
		if (!ribbonForm.ShowsFullTitleBar)
		{
			return;
		}
		int offset = ribbonForm.GetTitleBarOffset();
		C1.Win.Ribbon.StyleConstSet constSet = ribbonForm.RibbonStyle.ConstSet;
		int textOffsetX = ((Control)ribbonForm).LogicalToDeviceUnits(constSet[C1.Win.Ribbon.StyleConst.FormTextOffsetX]);
		int titleHeight = ((Control)ribbonForm).LogicalToDeviceUnits(constSet[C1.Win.Ribbon.StyleConst.FormTitleHeight]);
		int top = 0;
		int buttonWidth = ((Control)ribbonForm).LogicalToDeviceUnits(constSet[C1.Win.Ribbon.StyleConst.FormButtonWidth]);
		top += offset;
		int left;
		int right;
		if (!ribbonForm.IsRightToLeftLayout)
		{
			// The first visible button in the order help, minimize, maximize, close sets the
			// text's right edge from its X.
			if (ribbonForm.HelpButton.Visible)
			{
				right = ribbonForm.HelpButton.Bounds.X;
			}
			else if (ribbonForm.MinimizeButton.Visible)
			{
				right = ribbonForm.MinimizeButton.Bounds.X;
			}
			else if (ribbonForm.MaximizeButton.Visible)
			{
				right = ribbonForm.MaximizeButton.Bounds.X;
			}
			else if (ribbonForm.CloseButton.Visible)
			{
				right = ribbonForm.CloseButton.Bounds.X;
			}
			else
			{
				// With no visible button, the text runs to the area width less the offset.
				right = area.Width - offset;
			}
			left = textOffsetX;
			if (ribbonForm.IconArea.IconShown)
			{
				// Example: textOffsetX 6, IconX 10 and a scaled 26 give left = 42.
				left += ribbonForm.IconArea.IconX + ((Control)ribbonForm).LogicalToDeviceUnits(26);
			}
			else
			{
				left += offset;
			}
		}
		else
		{
			if (ribbonForm.HelpButton.Visible)
			{
				// For right-to-left, the button's X plus the scaled FormButtonWidth gives the
				// text's left edge.
				left = ribbonForm.HelpButton.Bounds.X + buttonWidth;
			}
			else if (ribbonForm.MinimizeButton.Visible)
			{
				left = ribbonForm.MinimizeButton.Bounds.X + buttonWidth;
			}
			else if (ribbonForm.MaximizeButton.Visible)
			{
				left = ribbonForm.MaximizeButton.Bounds.X + buttonWidth;
			}
			else if (ribbonForm.CloseButton.Visible)
			{
				left = ribbonForm.CloseButton.Bounds.X + buttonWidth;
			}
			else
			{
				left = offset;
			}
			if (ribbonForm.IconArea.IconShown)
			{
				// Stops textOffsetX short of the icon's X.
				right = ribbonForm.IconArea.IconX - textOffsetX;
			}
			else
			{
				right = area.Width - textOffsetX - offset;
			}
		}
		// Only area.Width is used, not area.X or area.Y. The width can be zero or negative when
		// space runs out, and Draw then skips.
		bounds = new Rectangle(left, top, right - left, titleHeight);
	}

	internal void Draw(Graphics g)
	{
		Rectangle rectangle = bounds;
		// Nothing is drawn if the rectangle is at most the scaled 18 wide, or if there is no
		// document title and no app title is wanted.
		if (rectangle.Width <= ((Control)ribbonForm).LogicalToDeviceUnits(18) || (documentTitle.Length == 0 && !includeAppTitle))
		{
			return;
		}
		Font font = ribbonForm.EffectiveCaptionFont;
		// Example: "Editor" and "Notes" give "Editor - Notes". An empty document title still
		// yields "Editor - ".
		string text = (includeAppTitle ? (appTitle + " - " + documentTitle) : documentTitle);
		bool isActive = ribbonForm.IsActive;
		// The text color follows IsActive, while the background brush below follows
		// IsActiveOrDesign.
		Color color = ribbonForm.RibbonStyle.ColorSet[isActive ? C1.Win.Ribbon.StyleColor.FormTextActiveColor : C1.Win.Ribbon.StyleColor.FormTextInactiveColor];
		Color brushColor = ribbonForm.RibbonStyle.BrushSet.GetBrushProvider(ribbonForm.IsActiveOrDesign ? C1.Win.Ribbon.StyleBrush.FormTextActiveBrush : C1.Win.Ribbon.StyleBrush.FormTextInactiveBrush).GetBrushColor();
		// NoPrefix shows '&' literally. EndEllipsis trims long titles to fit the rectangle.
		TextFormatFlags textFormatFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis;
		if (ribbonForm.IsRightToLeftLayout)
		{
			textFormatFlags |= TextFormatFlags.RightToLeft | TextFormatFlags.Right;
		}
		// An empty brush color uses the overload without a background color.
		if (!brushColor.IsEmpty)
		{
			TextRenderer.DrawText(g, text, font, rectangle, color, brushColor, textFormatFlags);
		}
		else
		{
			TextRenderer.DrawText(g, text, font, rectangle, color, textFormatFlags);
		}
	}
}
