#pragma warning disable 1591

namespace C1.Framework
{
	internal interface IToolTipElement
	{
		string ToolTipText { get; }
	}

	internal interface IControlHostElement
	{
		/// <summary>
		/// Returns the hosted control whose position UpdateControlBounds sets.
		/// </summary>
		System.Windows.Forms.Control Control { get; }

		/// <summary>
		/// Called when C1SuperLabel is positioned. Implementors should set physical location of control.
		/// </summary>
		void UpdateControlBounds();
	}

	internal interface IMnemonicElement
	{
		/// <summary>
		/// C1SuperLabel calls this method when a mnimonic is pressed.
		/// </summary>
		bool HandleMnemonic();
	}
}
