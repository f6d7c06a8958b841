/*
 * Three presentation styles as ints: Normal 0, RadioButton 1, CheckBox 2.
 */
namespace C1.Win.C1List
{
	public enum PresentationEnum
	{
		Normal = 0,
		RadioButton = 1,
		CheckBox = 2,
	};
}
