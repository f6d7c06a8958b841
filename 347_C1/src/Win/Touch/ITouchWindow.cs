/*
 * Contract for windows that register and unregister touch input for a GestureInfo.
 */
namespace Win.Touch
{
	internal interface ITouchWindow
	{
		void RegisterTouch(GestureInfo gesture);

		void UnregisterTouch(GestureInfo gesture);
	}
}
