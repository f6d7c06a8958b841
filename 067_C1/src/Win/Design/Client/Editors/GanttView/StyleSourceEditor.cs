/*
 * Modal editor that picks a file path for a string property with an OpenFileDialog. The dialog is
 * created on first use and then reused. It starts from the current string value, and the value is
 * replaced only when the user confirms with OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.Design.Client.Editors.GanttView
{
    class StyleSourceEditor : UITypeEditor
    {
        private OpenFileDialog _openFileDialog;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without an editor service, the dialog is not shown and the value is returned
            // unchanged.
            if(provider != null && provider.GetService(typeof(IWindowsFormsEditorService)) is IWindowsFormsEditorService edSvc)
            {
                if (_openFileDialog == null)
                {
                    _openFileDialog = new OpenFileDialog();
                    InitializeDialog(_openFileDialog);
                }
                if (value is string)
                {
                    _openFileDialog.FileName = (string)value;
                }
                if (_openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    value = _openFileDialog.FileName;
                }
            }

            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// This method is virtual, so a derived editor can set another filter. The default filter
        /// offers the two listed extensions and all files.
        /// </summary>
        protected virtual void InitializeDialog(OpenFileDialog openFileDialog)
        {
            openFileDialog.Filter = "C1D files (*.c1d;*.c1dx)|*.c1d;*.c1dx|All files (*.*)|*.*";
        }
    }
}
