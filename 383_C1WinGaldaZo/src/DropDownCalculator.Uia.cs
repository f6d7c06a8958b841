namespace C1.Win.GaldaZo
{
	using System.ComponentModel;
	using System.Windows.Automation.Provider;

	// The UI Automation half of the drop-down calculator, joined from 098's copy of DropDownCalculator (which this
	// version lacks): the form answers UI Automation through 245's DropDownCalculatorProvider, whose only child is
	// the calculator's own provider.
	public partial class DropDownCalculator
	{
		private DropDownCalculatorProvider _uiaProvider;

		/// <summary>
		/// The IRawElementProviderSimple interface for UIA.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IRawElementProviderSimple UiaElement
		{
			get
			{
				// created once and attached on each read (attaching is idempotent)
				if (_uiaProvider == null)
					_uiaProvider = new DropDownCalculatorProvider(this);
				_uiaProvider.Attach();
				return _uiaProvider;
			}
		}
	}
}
