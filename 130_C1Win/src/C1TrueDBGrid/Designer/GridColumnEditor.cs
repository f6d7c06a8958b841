using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1TrueDBGrid.Designer
{
	internal class GridColumnEditor : System.Drawing.Design.UITypeEditor
	{
		#region Methods

		public GridColumnEditor()
		{
		}

		/// <summary>
		/// Gets the editor style of the UITypeEditor
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain 
		/// additional context information</param>
		/// <returns>A UITypeEditorEditStyle value that indicates what
		/// style of editor this UITypeEditor uses</returns>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without an instance there is no grid to edit, so the base style is used and no
			// button is shown.
			if ((context == null) || (context.Instance == null))
				return base.GetEditStyle(context);

			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}
        
		/// <summary>
		/// Edits the specified value using the editor style indicated by
		/// GetEditStyle
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain 
		/// additional context information</param>
		/// <param name="provider">An IServiceProvider that this editor can query for 
		/// services</param>
		/// <param name="value">The object to edit.</param>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context == null) || (context.Instance == null) || (provider == null))
				return value;

			C1TrueDBGrid grid = context.Instance as C1TrueDBGrid;
			if (grid == null)
				return value;

			IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return value;
                
			// The form receives the grid itself and works on it in place.
			GridColumnEditorForm form = new GridColumnEditorForm(grid, DesignAction.Fields, true);

			DialogResult result = edSvc.ShowDialog(form);
			if (result == DialogResult.OK)
			{
				// The dialog edits the grid directly rather than replacing the value, so the
				// designer must be told the component changed or the edits are not serialized.
				context.OnComponentChanged();
			}
            
			// The same collection object is returned; a changed reference is not what signals the
			// edit.
			return value;
		}
		#endregion Methods
	}
}
