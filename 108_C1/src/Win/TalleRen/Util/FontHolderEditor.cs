using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;

namespace C1.Win.TalleRen.Util
{
    /// <summary>
    /// Design-time editor for FontHolder values that opens the standard font dialog as a modal
    /// editor.
    /// </summary>
    internal class FontHolderEditor : UITypeEditor
    {
        ///<summary>
        /// Gets the editing style of the Edit method.
        ///</summary>
        ///<param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/>
        /// that can be used to gain additional context information.</param>
        ///<returns>An <see cref="System.Drawing.Design.UITypeEditorEditStyle"/>
        /// value that indicates the style of editor used by the EditValue method.</returns>
        public override UITypeEditorEditStyle  GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a context or an instance there is nothing to edit, so the base style is used
            // and no dialog button appears.
            if (context == null || context.Instance == null)
                return base.GetEditStyle (context);
            return UITypeEditorEditStyle.Modal;
        }

        ///<summary>
        /// Edits the specified object's value using the editor style indicated
        /// by the GetEditStyle method.
        ///</summary>
        ///<param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/>
        /// that can be used to gain additional context information.</param>
        ///<param name="provider">An <see cref="System.IServiceProvider"/>
        /// that this editor can use to obtain services.</param>
        ///<param name="value">The object to edit.</param>
        ///<returns>The new value of the object. If the value of the object has not changed,
        /// this should return the same object it was passed.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
        {
            if (context == null || context.Instance == null)
                return value;

            // A value that is not a FontHolder starts the dialog at the default control font.
            FontHolder fh = value as FontHolder;
            using (FontDialog dlg = new FontDialog()) {
                dlg.AllowVerticalFonts=false;
                dlg.Font = fh == null ? Control.DefaultFont : fh.Font;
                if (dlg.ShowDialog() == DialogResult.OK) {
                     // The new holder is built with a null first argument and the chosen font. If
                     // the dialog is cancelled, the incoming holder is returned unchanged.
                     fh = new FontHolder(null, dlg.Font);
                }
            }
            return fh;
        }
    }
}
