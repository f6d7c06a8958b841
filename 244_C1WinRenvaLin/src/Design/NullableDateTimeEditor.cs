/*
 * Drop-down property editor for nullable date-time values. EditValue obtains the editor service,
 * loads the value into a NullableDateEditUI created once per editor, shows it as a drop-down, and
 * reads the result back unless SetCancel was called meanwhile. The UI receives this editor in
 * SetValue, and CloseDropDown relies on _edSvc, which is set only while the drop-down is open.
 */
namespace C1.Win.RenvaLin.Design
{
    using System;
    using System.Windows.Forms.Design;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Windows.Forms;

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class NullableDateTimeEditor : UITypeEditor
    {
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
            // Without a context, a provider or the editor service, the value is returned
            // unchanged.
            if (context != null && provider != null)
            {
                _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            }

            if (_edSvc != null)
            {
                _cancel = false;
                _ui.SetValue(this, value, DateOnly);
                _edSvc.DropDownControl(_ui);
                if (_cancel == false)
                    value = _ui.GetValue();
                _edSvc = null;
            }
            return value;
        }

    }
}
