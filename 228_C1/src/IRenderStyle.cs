/*
 * Declares a rendering style's brushes, background image with alignment and scaling, padding,
 * border thickness and color, corners, back colors and gradient settings. It carries two image
 * alignment and scaling pairs, one prefixed Back and one not. Clone returns a Style, and Render
 * draws into given bounds on a Graphics.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.C1Sizer;

internal interface IRenderStyle
{
	Brush BackBrush
	{
		get;
		set;
	}

	Image BackImage
	{
		get;
		set;
	}

	ImageAlignment BackImageAlignment
	{
		get;
		set;
	}

	ImageScaling BackImageScaling
	{
		get;
		set;
	}

	Brush BorderBrush
	{
		get;
		set;
	}

	Padding Padding
	{
		get;
		set;
	}

	Padding Border
	{
		get;
		set;
	}

	Color BorderColor
	{
		get;
		set;
	}

	Corners Corners
	{
		get;
		set;
	}

	ImageAlignment ImageAlignment
	{
		get;
		set;
	}

	ImageScaling ImageScaling
	{
		get;
		set;
	}

	Color BackColor
	{
		get;
		set;
	}

	GradientMode GradientMode
	{
		get;
		set;
	}

	Blend GradientBlend
	{
		get;
		set;
	}

	Point GradientCenter
	{
		get;
		set;
	}

	Color BackColor2
	{
		get;
		set;
	}

	bool GammaCorrection
	{
		get;
		set;
	}


	Style Clone();

	void Render(Graphics g, Rectangle bounds);
}
