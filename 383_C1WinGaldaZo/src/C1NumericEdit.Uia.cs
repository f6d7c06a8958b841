// The UI Automation half of the numeric editor, as 245's version of the editor joins it: the editor's element is
// 245's NumericEditProvider (the text box's value pattern with the range-value pattern beside it).
namespace C1.Win.GaldaZo
{
	using C1.Win.GaldaZo.UIAutomation;

	public partial class C1NumericEdit
	{
		internal override TextBoxProvider CreateUiaProvider()
		{
			return new NumericEditProvider(this);
		}
	}
}
