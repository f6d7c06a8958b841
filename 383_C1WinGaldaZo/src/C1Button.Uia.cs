namespace C1.Win.GaldaZo
{
	using System;
	using System.ComponentModel;
	using System.Windows.Automation.Provider;
	using System.Windows.Forms;
	using C1.Win.GaldaZo.UIAutomation;

	// The UI Automation half of the button, joined from 098's copy of C1Button (which this version lacks): the
	// button answers UI Automation through 098's ButtonProvider.
	public partial class C1Button
	{
		private const int WM_GETOBJECT = 0x003D;
		private const int UiaRootObjectId = -25;
		private ButtonProvider _buttonUiaElement;

		internal ButtonProvider ButtonUia
		{
			get
			{
				// created once and reused; Attach is idempotent
				if (_buttonUiaElement == null)
					_buttonUiaElement = new ButtonProvider(this);
				_buttonUiaElement.Attach();
				return _buttonUiaElement;
			}
		}

		/// <summary>
		/// The UIA IRawElementProviderSimple interface for the control.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IRawElementProviderSimple UiaElement
		{
			get { return ButtonUia; }
		}

		/// <summary>
		/// Answers the UIA root object request with the button's provider at run time; every other message goes to
		/// the base window procedure.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if ((m.Msg == WM_GETOBJECT) && (m.LParam == (IntPtr)UiaRootObjectId) && (!DesignMode))
			{
				m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, UiaElement);
				return;
			}
			base.WndProc(ref m);
		}
	}
}
