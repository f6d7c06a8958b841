/*
 * Toggle button whose OnClick flips the detail row for Range.Row through Provider, hiding a
 * visible detail and otherwise showing it. Provider and Range must be set before OnClick runs.
 */
using Android.Content;
using C1.Android.Core;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace C1.Android.Grid
{
	class DetailProviderButton : C1ToggleButton
	{
		public DetailProviderButton(Context context) : base(context) { }

		internal FlexGridDetailProvider Provider { get; set; }

		internal GridCellRange Range { get; set; }

		internal void OnClick()
		{
			if (Provider.IsDetailVisible(Range.Row))
				Provider.HideDetail(Range.Row);
			else
				Provider.ShowDetail(Range.Row);
		}
	}
}
