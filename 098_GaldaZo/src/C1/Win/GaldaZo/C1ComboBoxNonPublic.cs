using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.GaldaZo.Localization;
using System.Windows.Automation.Provider;

namespace C1.Win.GaldaZo
{
    partial class C1ComboBox
    {
        ComboBoxUiaProvider _comboBoxUiaElement;

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m">The C1ComboBox window message.</param>
        protected override void WndProc(ref Message m)
        {
            // 0x003D is WM_GETOBJECT. An LParam of -25 is the UI Automation root object id, and
            // the control answers it with its own provider.
            if (m.Msg == 0x003D && m.LParam == (IntPtr)(-25) && !DesignMode)
            {
                m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaElement);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        internal ComboBoxUiaProvider ComboBoxUia
        {
            get
            {
                if (_comboBoxUiaElement == null)
                    _comboBoxUiaElement = new ComboBoxUiaProvider(this);
                _comboBoxUiaElement.UpdateState();
                return _comboBoxUiaElement;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override IRawElementProviderSimple UiaElement
        {
            get { return ComboBoxUia; }
        }

        /// <summary>
        /// Returning null leaves accessibility to the UI Automation provider above.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return null;
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // This runs before base.Dispose, while IsDisposed is still false. The drop-down form
            // stays set (the combo refuses a null DropDownForm); base.Dispose disposes it.
            if (disposing && !IsDisposed)
            {
                _comboBoxSearchItemHelper.Dispose();
                if (DropDownForm != null)
                {
                    DropDownForm.KeyPress -= DropDownForm_KeyPress;
                    DropDownForm.KeyDown -= DropDownForm_KeyDown;
                    DropDownForm.TooltipShowing2 -= DropDownForm_TooltipShowing;
                }
                if (_bindingSource != null)
                {
                    _bindingSource.ListChanged -= _bindingSource_ListChanged;
                    _bindingSource.PositionChanged -= _bindingSource_PositionChanged;
                }
                if (_comboBoxUiaElement != null)
                {
                    _comboBoxUiaElement.Release();
                }
            }
            base.Dispose(disposing);
        }
    }
}
