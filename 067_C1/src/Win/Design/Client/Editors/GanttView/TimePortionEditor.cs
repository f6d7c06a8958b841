/*
 * Drop-down property editor that reuses one TimePortionEditUI instance for every edit. During an
 * edit the UI can call SetCancel to keep the old value and CloseDropDown to close, and otherwise
 * EditValue returns the UI's value.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.Design.Client.Editors.GanttView
{
    internal class TimePortionEditor : UITypeEditor
    {
        private TimePortionEditUI _ui;
        private IWindowsFormsEditorService _edSvc = null;
        private bool _cancel = false;

        public TimePortionEditor()
        {
            _ui = new TimePortionEditUI();
        }

        internal void SetCancel()
        {
            _cancel = true;
        }

        internal void CloseDropDown()
        {
            _edSvc.CloseDropDown();
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _edSvc = null;
            // Without both a context and a provider, no service is fetched and the value comes
            // back unchanged.
            if (context != null && provider != null)
            {
                _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }

            if (_edSvc != null)
            {
                _cancel = false;
                _ui.SetValue(this, value);
                // Blocks until the drop-down closes; _cancel, reset just above, shows whether the
                // UI cancelled in the meantime.
                _edSvc.DropDownControl(_ui);
                if (!_cancel)
                    value = _ui.GetValue();
                _edSvc = null;
            }

            return value;
        }
    }
}
