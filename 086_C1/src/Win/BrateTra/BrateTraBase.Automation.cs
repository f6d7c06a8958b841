// Written from its callers: the grid's UI Automation element (296's GridUiaElement, built here, with its row and cell
// elements) is made on first use (the column picker's provider takes it as its parent), handed to UI Automation when
// the window asks for it (WM_GETOBJECT with the UI Automation root id) and told, while clients listen, when the
// current cell and the selection change.
using System;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.BrateTra
{
    public abstract partial class BrateTraBase
    {
        const int WM_GETOBJECT = 0x003D;
        const int UiaRootObjectId = -25;

        GridUiaElement _gridUiaElement;

        /// <summary>The grid as UI Automation sees it: a table of rows and cells.</summary>
        internal GridUiaElement GridUiaElement => _gridUiaElement ?? (_gridUiaElement = new GridUiaElement(this));

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_GETOBJECT && m.LParam == (IntPtr)UiaRootObjectId && !DesignMode)
            {
                m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, GridUiaElement);
                return;
            }
            base.WndProc(ref m);
        }

        // called after the SelChange handlers: the focused cell (while the grid has the focus) and the selection
        void NotifyAutomationOfSelection()
        {
            if (_gridUiaElement == null || !AutomationInteropProvider.ClientsAreListening)
                return;
            if (ContainsFocus)
                _gridUiaElement.OnFocusChanged(Row, Col);
            _gridUiaElement.OnSelectionChanged();
        }
    }
}
