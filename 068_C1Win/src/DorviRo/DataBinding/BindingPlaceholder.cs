/*
 * Empty internal class with no state; its constructor does nothing.
 */
using C1.Win.DorviRo;

namespace C1.Win.DorviRo.DataBinding
{
	#region BoundDataPoint
	internal class BindingPlaceholder
	{		
		public BindingPlaceholder()
		{
		}
	}
	#endregion
}
