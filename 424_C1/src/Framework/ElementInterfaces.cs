/*
 * Optional element capabilities: hosting a WinForms control and updating its bounds, handling a
 * mnemonic, and supplying tooltip text.
 */
using System.Windows.Forms;

namespace C1.Framework
{
    internal interface IControlHostElement
    {
        Control Control { get; }
        void UpdateControlBounds();
    }

    internal interface IMnemonicElement
    {
        bool HandleMnemonic();
    }

    internal interface IToolTipElement
    {
        string ToolTipText { get; }
    }
}
