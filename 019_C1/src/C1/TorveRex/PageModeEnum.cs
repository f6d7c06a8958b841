/*
 * Viewer page modes such as outlines, thumbnails or full screen, with Automatic as zero.
 */
namespace C1.TorveRex
{
	internal enum PageModeEnum
	{
		Automatic,
		UseNone, 		
		UseOutlines, 	
		UseThumbs, 
		FullScreen,
		UseOC,
		UseAttachments
	}
}
