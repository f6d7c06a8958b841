/*
 * Property editor that opens the grid's column design form as a modal dialog when the edited
 * object is a grid. After the user presses OK it tells the designer the grid has changed. It
 * returns the value it was given whatever the dialog result.
 */
namespace C1.Win.C1TrueDBGrid.Designer
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    internal class GridColumnEditor : UITypeEditor
    {
        public GridColumnEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a context or instance the base style applies, which offers no editor button.
            if (context == null || context.Instance == null)
                return base.GetEditStyle (context);

            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || context.Instance == null || provider == null)
                return value;

            C1TrueDBGrid treeView = context.Instance as C1TrueDBGrid;
            if (treeView == null) return value;

            // With no editor service the dialog can't be shown, so the value is left as is.
            IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null)
                return value;

            GridColumnEditorForm2 form = GridColumnEditorForm2.GetEditorForm(treeView);
            System.Windows.Forms.DialogResult result = service.ShowDialog(form);
            // StartPosition is set only after ShowDialog returns, so it applies to later showings
            // of this form object, not the one just closed.
            form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;

            if (result == DialogResult.OK)
            {
                // Reporting the change marks the grid as modified, so the designer saves what the
                // form did.
                context.OnComponentChanged();
            }
            return value;
        }
    }
}
