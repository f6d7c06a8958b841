/*
 * Three internal contracts for elements: hosting a WinForms control, searching for mnemonics, and
 * supplying tooltip text.
 */
using System.Windows.Forms;

namespace C1.Framework
{
	internal interface IControlHostElement
	{
		Control Control
		{
			get;
		}

		void UpdateVisibility();
	}

	internal interface IMnemonicElement
	{
		bool SearchForMnemonic();
	}

	internal interface IToolTipElement
	{
		string ToolTipText
		{
			get;
		}
	}
}
