/*
 * Button events: press, release, mouse enter or leave, and focus gained or lost.
 */
namespace C1.TorveRex
{
	internal enum ButtonStateChange
	{
		Released,
		Pressed,
		MouseEnter,
		MouseLeave,
		GotFocus,
		LostFocus
	}
}
