/*
 * Text orientation stored as a short, numbered 0 to 3 starting at Default.
 */
namespace C1.ZenraFen
{
	internal enum XLTextOrientation : short
	{
		Default = 0,
        TopToBottom,
        RightRotation, /* +90 */
        LeftRotation /* -90 */
	}

}
