using Windows.UI.Xaml.Controls;

namespace C1.Xaml.DateTimeEditors
{
	public partial class C1DatePicker : Control
	{
		/// <summary>
		/// Changes the visual states of this control taking into account the parameter 'useTransitions'.
		/// </summary>
		/// <param name="useTransitions">A value indicating whether transitions should be used when going to the new states.</param>
		protected void ChangeVisualStateCommon(bool useTransitions)
		{
			// With the pointer not over the control, PointerOver is applied first and then
			// overridden by Normal, so both conditions must stay in this order.
			if (IsEnabled)
			{
				VisualStateHelper.GoToState(this, "PointerOver", useTransitions);
			}

			if (!IsEnabled)
			{
				VisualStateHelper.GoToState(this, "Disabled", useTransitions);
			}

			// ForcePointerOver keeps the PointerOver state even after the pointer has left.
			if (IsEnabled && !IsPointerOver && !ForcePointerOver)
			{
				VisualStateHelper.GoToState(this, "Normal", useTransitions);
			}
		}
	}
}
