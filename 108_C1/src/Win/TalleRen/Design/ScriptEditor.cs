using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;

using System.Drawing.Text;
using System.Drawing.Printing;

namespace C1.Win.TalleRen.Design
{
  /// <summary>
  /// Property-grid editor that edits script text in a modal ScriptEditorForm.
  /// </summary>
  internal class ScriptEditor : System.Drawing.Design.UITypeEditor
  {
    /// <summary>
    /// Gets a <see cref="UITypeEditor"/> <see cref="UITypeEditorEditStyle"/>
    /// enumeration value that indicates the style of editor used by the
    /// <see cref="EditValue"/> method.
    /// </summary>
    /// <param name="ctx">An <see cref="ITypeDescriptorContext"/> that can be used
    /// to gain additional context information.</param>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
    {
      // Without an instance and property descriptor there is nothing to edit, so the base style is
      // used instead of offering the modal button.
      if ((ctx == null) ||
        (ctx.Instance == null) ||
        (ctx.PropertyDescriptor == null))
        return base.GetEditStyle(ctx);
      return UITypeEditorEditStyle.Modal;
    }

    /// <summary>
    /// Edits the specified object's value using the editor style indicated
    /// by the <see cref="GetEditStyle"/> method.
    /// </summary>
    /// <param name="ctx">An <see cref="ITypeDescriptorContext"/> that can be used
    /// to gain additional context information.</param>
    /// <param name="provider">A service provider object through which editing
    /// services may be obtained.</param>
    /// <param name="value">An instance of the value being edited.</param>
    /// <returns>The new value of the object. For example, if the value of the
    /// object has changed, the method should return the new value; otherwise,
    /// it should return the same value or null.</returns>
    public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
    {
      // validate parameters
      if ((ctx == null) || (ctx.Instance == null))
        return value;

      // create editor with proper script
      using (ScriptEditorForm ed = new ScriptEditorForm())
      {
        // The cast throws InvalidCastException if the property holds a non-string value; a null
        // value passes through as a null script.
        ed.Script = (string)value;
        // The form is modal and disposed by the using block; only an OK result replaces the value,
        // so Cancel or closing the dialog returns the original text unchanged.
        if (ed.ShowDialog() == DialogResult.OK)
          value = ed.Script;
      }
      return value;
    }
  }
}
