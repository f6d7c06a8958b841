namespace C1.Win.GaldaZo
{
	using System;
	using System.ComponentModel;
	using System.Windows.Automation.Provider;
	using System.Windows.Forms;

	// The UI Automation half of the calculator, joined from 245's copy of NumericEditCalculator (which this version
	// lacks): the calculator answers UI Automation through 245's NumericEditCalculatorProvider.
	public partial class NumericEditCalculator
	{
		private NumericEditCalculatorProvider uiaElement;

		internal NumericEditCalculatorProvider AccessibilityProvider
		{
			get
			{
				if (this.uiaElement == null)
					this.uiaElement = new NumericEditCalculatorProvider(this);
				this.uiaElement.Attach();
				return this.uiaElement;
			}
		}

		/// <summary>
		/// The IRawElementProviderSimple interface for UIA.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderSimple UiaElement
		{
			get { return AccessibilityProvider; }
		}

		/// <summary>
		/// WM_GETOBJECT asking for the UI Automation root object is answered with the calculator's provider.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x3D && m.LParam == (IntPtr)(-25) && !this.DesignMode)
			{
				m.Result = AutomationInteropProvider.ReturnRawElementProvider(this.Handle, m.WParam, m.LParam, UiaElement);
				return;
			}
			base.WndProc(ref m);
		}
	}
}
