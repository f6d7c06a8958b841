/*
 * Provides a modal design-time editor for SellaRex values. EditValue requires a context with an
 * instance, an editor service and a SellaRex value, and then shows StyleEditorForm for that value.
 * On OK it merges the form's Style into the existing object and asks the designer action list to
 * refresh.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.BrateTra;
using C1.Win.BrateTra.Design;

/// <summary>
/// Design-time editor that opens a modal style dialog on a SellaRex and merges the edited result
/// back into the same instance.
/// </summary>
internal class SellaRexEditor : UITypeEditor
{
    public SellaRexEditor()
    {
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        return UITypeEditorEditStyle.Modal;
    }

    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
        return false;
    }

    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
        // If any of these is missing, the value is returned untouched and no dialog is shown.
        if (context == null || context.Instance == null || provider == null)
        {
            return value;
        }

        IWindowsFormsEditorService iwes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
        if (iwes == null)
        {
            return value;
        }

        SellaRex ma = value as SellaRex;
        if (ma == null)
        {
            return value;
        }

        StyleEditorForm sef = new StyleEditorForm(ma);
        if (DialogResult.OK == sef.ShowDialog())
        {
            // The edit is merged into the existing instance, so the same object is returned
            // whether the dialog was accepted or cancelled.
            ma.MergeWith(sef.Style);

            // workaround to refresh smart panel
            GridDesignerActionList dal = context.Instance as GridDesignerActionList;
            if (dal != null)
            {
                dal._owner.OnChanged();
            }
        }

        return value;
    }
}
