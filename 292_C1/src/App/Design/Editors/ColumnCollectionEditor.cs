/*
 * Customizes the design-time collection editor for grid columns. When the editor form is built,
 * its add and help buttons are hidden by a recursive walk of the form's controls. When a column is
 * removed, its sort state is cleared on the owning frame before the grid view is refreshed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;


namespace App.Design.Editors
{
	/// <summary>
	/// Collection editor for grid columns.
	/// </summary>
	internal class ColumnCollectionEditor : GridCollectionEditor
	{
		public ColumnCollectionEditor(Type type) : base(type)
		{
		}

		/// <summary>
		/// Each control is recursed into before it is tested, so buttons nested in layout panels
		/// are found too. A button is matched only by its Name, not by its text.
		/// </summary>
		private void HideButtons(Control.ControlCollection controls)
		{
			for (int index = 0; index < controls.Count; index++) 
			{
				Control control = controls[index];
				if (control.Controls.Count > 0) 
				{
					this.HideButtons(control.Controls);
				}
				if (control is IButtonControl) 
				{
					switch (control.Name)
					{
						case "addButton":
							control.Visible = false;
							break;
						case "helpButton":
							control.Visible = false;
							break;
					}
				}
			}
		}
		protected override CollectionEditor.CollectionForm CreateCollectionForm() 
		{
			CollectionEditor.CollectionForm form = base.CreateCollectionForm();
			// Hide "addButton" and "helpButton" from CollectionEditor form
			this.HideButtons(form.Controls);
			
			return form;
		}
		protected override void DestroyInstance(object instance)
		{
			C1.Win.C1TrueDBGrid.C1DataColumn column = instance as C1.Win.C1TrueDBGrid.C1DataColumn;

			C1.Win.C1TrueDBGrid.BaseGrid.Frame frame = column.OwnerFrame;

			// Removing the column from the sorted list and resetting its direction stops a deleted
			// column from still driving the sort. The owning frame is then cast to the grid so the
			// view can be refreshed.
			frame.SortedColumns.Remove(column, false);
			column.SortDir = C1.Win.C1TrueDBGrid.SortDirEnum.None;
			((C1.Win.C1TrueDBGrid.C1TrueDBGrid)frame).RefreshView();
		}
		
	}
}
