/*
 * Works out where the form's icon sits in the title bar and paints it there. LayoutIcon checks the
 * form's settings to decide whether the icon shows. It stores the icon's bounds and drawing
 * position in properties that only subclasses can set, and reports whether visibility changed.
 * DrawIcon reads those stored values, so LayoutIcon must run before it. TitleText also reads
 * IconShown and IconX to place the caption after the icon.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Ribbon;

internal class IconLayout
{
	private C1.Win.Ribbon.C1RibbonForm ribbonForm;

	private nint handle;

	private Rectangle iconBounds;

	private int iconX;

	private int iconY;

	private bool iconShown;

	internal nint Handle
	{
		get
		{
			return handle;
		}
		set
		{
			handle = value;
		}
	}

	public Rectangle IconBounds
	{
		get
		{
			return iconBounds;
		}
		protected set
		{
			iconBounds = value;
		}
	}

	public int IconX
	{
		get
		{
			return iconX;
		}
		protected set
		{
			iconX = value;
		}
	}

	public int IconY
	{
		get
		{
			return iconY;
		}
		protected set
		{
			iconY = value;
		}
	}

	public bool IconShown
	{
		get
		{
			return iconShown;
		}
		protected set
		{
			iconShown = value;
		}
	}

	protected C1.Win.Ribbon.C1RibbonForm RibbonForm => ribbonForm;

	public IconLayout(C1.Win.Ribbon.C1RibbonForm ribbonForm)
	{
		this.ribbonForm = ribbonForm;
	}

	internal virtual bool LayoutIcon(Rectangle bounds)
	{
		// Keeps the previous visibility so the return value can report a change.
		bool result = IconShown;
		// Cleared first so every path that fails the test below ends hidden. IconBounds, IconX and
		// IconY then keep their old values.
		IconShown = false;
		FormBorderStyle formBorderStyle = ribbonForm.FormBorderStyle;
		if (ribbonForm.ShowsControlBox && ribbonForm.ShowIcon && ribbonForm.ShowsFullTitleBar && formBorderStyle != FormBorderStyle.FixedDialog && formBorderStyle != FormBorderStyle.FixedToolWindow && formBorderStyle != FormBorderStyle.SizableToolWindow)
		{
			IconShown = true;
			int offset = ribbonForm.GetTitleBarOffset();
			StyleConstSet constSet = ribbonForm.RibbonStyle.ConstSet;
			int offsetX = ((Control)RibbonForm).LogicalToDeviceUnits(constSet[StyleConst.FormIconOffsetX]) + offset;
			int offsetY = ((Control)RibbonForm).LogicalToDeviceUnits(constSet[StyleConst.FormIconOffsetY]) + offset;
			int titleHeight = ((Control)RibbonForm).LogicalToDeviceUnits(constSet[StyleConst.FormTitleHeight]);
			int iconSize = ((Control)RibbonForm).LogicalToDeviceUnits(26);
			if (!ribbonForm.IsRightToLeftLayout)
			{
				// Example: bounds at (0,0), offset 4, offsetX 10, iconSize 26 gives the rectangle
				// (4, 4, 32, titleHeight).
				IconBounds = new Rectangle(bounds.X + offset, bounds.Y + offset, offsetX + iconSize - offset, titleHeight);
				IconX = offsetX;
				IconY = offsetY;
			}
			else
			{
				IconBounds = new Rectangle(bounds.X + bounds.Width - offsetX - iconSize, bounds.Y + offset, offsetX + iconSize - offset, titleHeight);
				// Measured from bounds.Width alone, not bounds.X. With width 800, offsetX 10 and
				// iconSize 26, IconX is 764.
				IconX = bounds.Width - offsetX - iconSize;
				IconY = offsetY;
			}
		}
		// True only when visibility flipped. A move while the icon stays shown returns false.
		return IconShown != result;
	}

	internal virtual void DrawIcon(Graphics g)
	{
		// A shown icon with no FormIconImage draws nothing.
		if (IconShown && ribbonForm.FormIconImage != null)
		{
			int iconSize = ((Control)RibbonForm).LogicalToDeviceUnits(26);
			g.DrawImage(ribbonForm.FormIconImage, IconX, IconY, iconSize, iconSize);
		}
	}
}
