/*
 * Provides a drop-down property editor for nullable date and date-time values. EditValue loads the
 * current value into a reused NullableDateEditUI, shows it through the host's
 * IWindowsFormsEditorService, and returns the value read back from it unless SetCancel was called
 * meanwhile. The date-only subclass only overrides DateOnly, which is passed to the UI.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SmartAssembly.Attributes;

namespace C1.Win.RenvaLin.Design
{
    [DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class NullableDateEditor : NullableDateTimeEditor
    {
        protected override bool DateOnly
        {
            get
            {
                return true;
            }
        }
    }

    [DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class NullableDateTimeEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Created once per editor instance and reused for every edit.
        /// </summary>
        private NullableDateEditUI _ui;
        private IWindowsFormsEditorService _edSvc;
        private bool _cancel;

        public NullableDateTimeEditor()
        {
            _ui = new NullableDateEditUI();
        }

        protected virtual bool DateOnly
        {
            get { return false; }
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
            // Without a context, a provider or an editor service, the value comes back unchanged.
            if (context != null && provider != null)
            {
                _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }
            if (_edSvc != null)
            {
                // _cancel is reset before the drop-down is shown. DropDownControl returns once the
                // drop-down closes, and only then does _cancel decide whether the edited value is
                // kept.
                _cancel = false;
                _ui.SetValue(this, value, DateOnly);
                _edSvc.DropDownControl(_ui);
                {
                    if (!_cancel)
                    {
                        value = _ui.GetValue();
                    }
                }
                _edSvc = null;
            }
            return value;
        }
    }
}
