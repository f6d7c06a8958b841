namespace C1.Win.GaldaZo
{
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Automation.Provider;

	// The UI Automation half of the split button, joined from 098's copy of C1SplitButton (which this version
	// lacks): the button answers UI Automation through 098's SplitButtonProvider (098's C1SplitButtonUia.cs), whose
	// children are the drop-down button's provider and, while the list is open, the popup form. C1Button's window
	// procedure answers the UIA root object request with this UiaElement.
	public partial class C1SplitButton
	{
		private SplitButtonProvider _splitButtonUiaElement;

		// the drop-down part of the button, in client coordinates (laid out in OnLayout)
		internal Rectangle DropDownButtonBounds
		{
			get { return _dropDownButtonBounds; }
		}

		// the open menu, when the drop-down is a menu popup
		internal MenuPopupForm PopupForm
		{
			get { return _popupForm as MenuPopupForm; }
		}

		internal SplitButtonProvider SplitButtonUia
		{
			get
			{
				if (_splitButtonUiaElement == null)
					_splitButtonUiaElement = new SplitButtonProvider(this);
				// Attach is idempotent: the handlers are subscribed once
				_splitButtonUiaElement.Attach();
				return _splitButtonUiaElement;
			}
		}

		/// <summary>
		/// The UIA IRawElementProviderSimple interface for the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override IRawElementProviderSimple UiaElement
		{
			get { return SplitButtonUia; }
		}
	}

	// The popup menu in the split button's UI Automation tree: 098's menu pane provider stands on 098's older menu
	// elements (DropDownMenuItem, MenuContentView), so the open popup is given by the provider UI Automation
	// keeps for its window.
	internal partial class MenuPopupForm
	{
		internal IRawElementProviderSimple UiaElement
		{
			get { return IsHandleCreated ? AutomationInteropProvider.HostProviderFromHandle(Handle) : null; }
		}
	}
}
