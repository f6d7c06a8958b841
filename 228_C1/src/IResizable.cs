/*
 * Declares enable and font-resizing switches plus events for font and control resizing.
 */
using C1.Win.C1Sizer;

internal interface IResizable
{
	event C1SizerLightEventHandler ResizingFont;

	event C1SizerLightEventHandler ResizingControl;


	bool Enabled
	{
		get;
		set;
	}

	bool ResizeFonts
	{
		get;
		set;
	}
}
