/*
 * Replaces the standard collection dialog for a template column's update bindings with a bindings
 * editor form. The form is given the bound field names from the grid designer's current schema and
 * the column's edit template.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using System.Collections.Specialized;


namespace C1.Web.C1WebGrid.Design
{
	using C1.Web.Data.WebControls;
	using C1.Web.Data.WebControls.Design;

	/// <summary>
	/// CollectionEditor that shows our form for UpdateBindingCollection
	/// </summary>
	internal class UpdateBindingsEditor : CollectionEditor
	{
		public UpdateBindingsEditor() : base(typeof(UpdateBindingCollection))
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// get the grid
			C1WebGrid grid = null;
			C1TemplateColumn col = context.Instance as C1TemplateColumn;
			if (col != null) grid = col.Grid;
			// Editing is refused with an exception unless the instance is a template column that
			// belongs to a grid and has an EditItemTemplate.
			if (grid == null || col == null || col.EditItemTemplate == null) 
				throw new Exception(C1.Util.Localization.Localizer.GetString("You must define an EditItemTemplate first"));

			// get the column's designer
			IDesignerHost host = 
				(IDesignerHost)((IServiceProvider)grid.Site).GetService(typeof(IDesignerHost));
			C1WebGridDesigner d = (C1WebGridDesigner)host.GetDesigner(grid);
			C1ColumnCollection coll = d.GetCurrentSchema();

			StringCollection columns = new StringCollection();
            if (coll != null) foreach (C1BoundColumn c in coll) columns.Add(c.DataField);

			// show our BindingsEditorForm
			if (BindingsEditorForm.ShowEditor(
				typeof(GridUpdateBindingCollection),
				col.UpdateBindings,
				columns,
				col.EditItemTemplate))
			{
				// After an accepted edit, the designer's dirty flag is tried first; the change is
				// raised through the context only when BuilderDialogSetDirty returns false.
				if (!d.BuilderDialogSetDirty())
					context.OnComponentChanged();
			}

			return col.UpdateBindings;
		}
	}
}
