/*
 * Declares a callback taking a paragraph fragment with its X and Y offsets and returning bool.
 */
namespace C1.Xaml.Document
{
	internal delegate bool EnumerateParagraphCallback(RenderParagraphFragment fragment, double offsX, double offsY);
}
