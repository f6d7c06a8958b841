/*
 * NoCheckBox is zero and so the default; CheckBox, CrossBox and RadioButton are 1 to 3.
 */
namespace C1.TalleRen
{
	public enum CheckBoxEnum
	{
		NoCheckBox,
		CheckBox,
		CrossBox,
		RadioButton
	}
}
