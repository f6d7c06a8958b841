/*
 * Declares settable gradient options: a second back color, mode, gamma correction, a Blend and a
 * center point.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Sizer;

internal interface IGradientSettings
{
	Color BackColor2
	{
		get;
		set;
	}

	GradientMode Mode
	{
		get;
		set;
	}

	bool GammaCorrection
	{
		get;
		set;
	}

	Blend Blend
	{
		get;
		set;
	}

	Point Center
	{
		get;
		set;
	}
}
