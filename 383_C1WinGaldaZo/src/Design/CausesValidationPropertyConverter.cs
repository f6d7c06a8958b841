/*
 * Names TextDetached as the boolean property whose value decides whether standard values are
 * offered.
 */
namespace C1.Win.GaldaZo.Design
{
	internal class CausesValidationPropertyConverter : CustomizedBooleanConverter
	{
		#region "Overrider methods"
		public override string GetPropertyName()
		{
			return "TextDetached";
		}
		#endregion
	}
}
