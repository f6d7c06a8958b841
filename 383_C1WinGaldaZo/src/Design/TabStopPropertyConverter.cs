/*
 * Names PositionVisible as the boolean property that decides whether standard values are offered.
 */
namespace C1.Win.GaldaZo.Design
{
	internal class TabStopPropertyConverter : CustomizedBooleanConverter
	{
		#region "Overrider methods"
		public override string GetPropertyName()
		{
			return "PositionVisible";
		}
		#endregion
	}
}
