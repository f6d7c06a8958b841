namespace C1.Win.GaldaZo
{
	using System.Windows.Automation.Provider;

	// The open list in the combo box's UI Automation tree (245's ComboBoxDropDownProvider lists it while the combo is
	// dropped down): 245's provider of the items form stands on the form's private views under other names, so the
	// form is given by the provider UI Automation keeps for its window, as the split button's popup menu is.
	internal partial class C1ComboBoxItemsForm
	{
		internal IRawElementProviderSimple UiaElement
		{
			get { return IsHandleCreated ? AutomationInteropProvider.HostProviderFromHandle(Handle) : null; }
		}
	}
}
