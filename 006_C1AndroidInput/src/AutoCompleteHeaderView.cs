/*
 * Header view for an autocomplete combo box; clearing its text also tells the owning autocomplete
 * control that the text is now empty.
 */
using Android.Content;
using C1.Android.Core;
namespace C1.Android.Input
{
	internal class AutoCompleteHeaderView : ComboBoxHeaderView, IDependencyObject
	{
		private C1AutoComplete _autoComplete;
		internal AutoCompleteHeaderView(Context context, C1ComboBox comboBox)
			: base(context, comboBox)
		{
			// Throws InvalidCastException at construction if the combo box is not a
			// C1AutoComplete.
			_autoComplete = (C1AutoComplete)comboBox;
		}
		internal override void ClearText()
		{
			base.ClearText();
			_autoComplete.HandleTextChanged(this, string.Empty);
		}
	}
}
