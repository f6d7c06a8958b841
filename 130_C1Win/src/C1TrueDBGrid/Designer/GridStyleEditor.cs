/*
 * Lets the property grid edit a GridStyleCollection in a modal dialog. GetEditStyle offers the
 * modal button only when there is a context with an instance. EditValue shows a
 * GridStyleEditorForm through the Windows Forms editor service and reports a component change on
 * OK.
 */
namespace C1.Win.C1TrueDBGrid.Designer
{
	using System;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	internal class GridStyleEditor : UITypeEditor
	{
		public GridStyleEditor ()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			if ( context == null || context.Instance == null )
				return base.GetEditStyle (context);

			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue( ITypeDescriptorContext context
			                               , IServiceProvider provider
										   , Object value )
		{
			if ( context == null || context.Instance == null || provider == null )
				return value;

			IWindowsFormsEditorService svc =
				(IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if ( svc == null )
				return value;

			GridStyleCollection styles = value as GridStyleCollection;
			if ( styles == null )
				return value;

			GridStyleEditorForm frm = new GridStyleEditorForm (styles);

			DialogResult res = svc.ShowDialog(frm);
			// The same collection object is returned whether or not the dialog is accepted, so on
			// cancel only the change notification is skipped.
			if ( res == DialogResult.OK)
			{
				context.OnComponentChanged();
			}
			return styles;
		}
	}
}
