/*
 * Shows a color form as a drop-down editor and paints a swatch of the current value. EditValue
 * creates an instance of FormType, passes the current value in through the form's "Color"
 * property, and shows the form through the host's editor service. The color is read back only if
 * the form ends with DialogResult.OK. Closing the form closes the drop-down through the service
 * kept in a field.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Design
{
    public class ColorPickerUITypeEditor : UITypeEditor
    {
        private IWindowsFormsEditorService _editorService;

        /// <summary>
        /// Any type can be set here; if its instance is not a Form, EditValue returns the value
        /// unchanged.
        /// </summary>
        private Type _formType = typeof(ColorPickerForm);
        public Type FormType
        {
            get
            {
                return _formType;
            }
            set
            {
                _formType = value;
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            // The value must be a System.Drawing.Color, and the swatch fills the whole bounds the
            // host supplies.
            using (var brush = new System.Drawing.SolidBrush((System.Drawing.Color)e.Value))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            if (provider == null)
            {
                return value;
            }
            // Kept in a field so form_FormClosed can close the drop-down; without this service the
            // value is returned as is.
            _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (_editorService == null)
            {
                return value;
            }
            using (var form = System.Activator.CreateInstance(_formType) as Form)
            {
                if (form == null)
                {
                    return value;
                }
                // A drop-down host needs a child control, not a top-level window.
                form.TopLevel = false;
                form.FormClosed += form_FormClosed;
                var prop = TypeDescriptor.GetProperties(form)["Color"];
                if( prop != null)
                {
                    prop.SetValue(form, value);
                }
                // Blocks until the drop-down closes, for example when the form closes and
                // form_FormClosed calls CloseDropDown.
                _editorService.DropDownControl(form);

                if (form.DialogResult == DialogResult.OK)
                {
                    if (prop != null)
                    {
                        value = prop.GetValue(form);
                    }
                    // The host is told of a change only when there is an edited instance.
                    if (context != null && context.Instance != null)
                    {
                        context.OnComponentChanged();
                    }
                }
            }
            return value;
        }
        private void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            _editorService.CloseDropDown();
        }
    }
}
