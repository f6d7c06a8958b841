/*
 * Designer hook that receives the C1OutPage for a left-button mouse-up on a bar.
 */
namespace C1.Win.CalviNix.Design
{
	internal interface IC1OutBarDesigner
	{
		void OnBarMouseUpLeft(C1OutPage page);
	}
}
