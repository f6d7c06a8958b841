/*
 * Modal type editor for C1.Framework.IconSet values on components. It needs the context, instance,
 * provider and Windows Forms editor service. With those present, it opens an
 * IPropertyDescriptorHolder dialog over the icon set inside a designer transaction, committing it
 * on OK and cancelling it otherwise. Every path returns the value it was given.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;


#pragma warning disable 1591

namespace C1.Win.Ribbon.Design
{
	#region RibbonIconSetEditor
	internal class RibbonIconSetEditor : UITypeEditor
	{

        #region ** ctor
        public RibbonIconSetEditor()
			: base()
		{
		}
        #endregion

        #region ** overrides
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext ctx)
		{
			// Without a context instance the base style applies; otherwise the property shows a
			// dialog button.
			return (ctx == null || ctx.Instance == null) ? base.GetEditStyle(ctx)
				: UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext ctx, IServiceProvider provider, object value)
		{
			// make sure you have the context, service, and instance.
			if (ctx == null || ctx.Instance == null || provider == null)
				return value;

			// we use Component as a base instead of Control.
			Component component = ctx.Instance as Component;
			// Instances that are not Components are left unedited.
			if (component == null)
				return value;

			// Try to get the edit service.          
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)
				provider.GetService(typeof(IWindowsFormsEditorService));
			if (editorService == null)
				return value;

			IDesignerHost host = (IDesignerHost)ctx.GetService(typeof(IDesignerHost));
			C1.Framework.IconSet iconSet = value as C1.Framework.IconSet;

			// Without a designer host, or when the value is not an IconSet, no dialog opens and
			// the value is returned as is.
			if (host != null && iconSet != null)
			{
				IComponentChangeService changeService = (IComponentChangeService)host.GetService(typeof(IComponentChangeService));
				// use transaction to make sure the undo may get reset correctly.
				using (DesignerTransaction transaction = host.CreateTransaction("Edit RibbonIconSetEditor"))
				{
					// The dialog is given the IconSet itself together with the component, change
					// service and descriptor. The same reference is returned afterwards, and
					// Cancel rolls back the changes recorded in the transaction.
					using (IPropertyDescriptorHolder dlg = new IPropertyDescriptorHolder(component, changeService, iconSet, ctx.PropertyDescriptor, provider))
					{
						if (editorService.ShowDialog(dlg) == DialogResult.OK)
							transaction.Commit();
						else
							transaction.Cancel();
					}
				}
			}

			return value;
		}
        #endregion
    }
    #endregion
}
