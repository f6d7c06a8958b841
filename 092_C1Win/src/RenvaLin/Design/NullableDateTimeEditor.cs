/*
 * Edits date-time values that may be null in a drop-down, using one reused
 * NullableDateEditControl. EditValue binds the current value to the control and waits while the
 * editor service shows it. The control calls back SetCancel or CloseDropDown, and unless the edit
 * was cancelled, its value replaces the original. NullableDateEditor is the same editor restricted
 * to dates.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.RenvaLin.Design
{
    // NullableDateTimeEditor editor
    internal class NullableDateTimeEditor : UITypeEditor
    {
        /// <summary>
        /// A single NullableDateEditControl is created per editor instance and reused for every edit.
        /// </summary>
        private NullableDateEditControl _ui;
        /// <summary>
        /// Holds a value only while EditValue is running; it is cleared before EditValue returns.
        /// </summary>
        private IWindowsFormsEditorService _edSvc;
        protected virtual bool DateOnly { get { return false; } }

        public NullableDateTimeEditor()
        {
            _ui = new NullableDateEditControl();
        }

        /// <summary>
        /// Reset at the start of every edit. When the control sets it, the edit ends and EditValue
        /// returns the incoming value unchanged.
        /// </summary>
        private bool _cancel;

        internal void SetCancel() { _cancel = true; }
        internal void CloseDropDown() { _edSvc.CloseDropDown(); }

        // define editor style
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        // edit value
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, a provider or an editor service, the value is returned unchanged
            // and no UI is shown.
            _edSvc = null;
            if (context != null && provider != null)
            {
                _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }

            if (_edSvc != null)
            {
                _cancel = false;

                _ui.BindValue(this, value, DateOnly);
                // Blocks until the drop-down closes, through CloseDropDown or the service's own
                // handling.
                _edSvc.DropDownControl(_ui);

                if (!_cancel)
                {
                    value = _ui.GetValue();
                }

                _edSvc = null;
            }

            return value;
        }
    }

    // NullableDateEditor editor
    internal class NullableDateEditor : NullableDateTimeEditor
    {
        /// <summary>
        /// Passed to BindValue so the shared control edits only the date part.
        /// </summary>
        protected override bool DateOnly { get { return true; } }
    }
}
