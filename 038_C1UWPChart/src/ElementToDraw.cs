/*
 * Empty common base for chart drawing elements; holds no state.
 */
using Windows.UI;
using Windows.UI.Xaml;
using C1.UWP.Core;

namespace C1.UWP.Chart
{
	internal class ElementToDraw
	{
		#region Draw

		public ElementToDraw()
		{

		}
		#endregion
	}
}
