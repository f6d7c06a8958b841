/*
 * Reuses the data column collection editor for grouped columns and hides its Add and Help buttons,
 * so items can be removed but not added. Destroying an item here does not call the base destroy.
 * Instead it calls updateGroup with false on the owner's views, clears the column's sort direction
 * and regroups the grid.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.C1TrueDBGrid;

namespace C1.Win.C1TrueDBGrid.Design
{
	internal class C1GroupedColumnCollectionEditor : C1DataColumnCollectionEditor
	{
		#region constructor
		public C1GroupedColumnCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region private methods
		private void RemoveButtons(Control.ControlCollection ctrls)
		{
			for (int n = 0; n < ctrls.Count; n++)
			{
				Control ctrl = ctrls[n];
				if (ctrl.Controls.Count > 0) RemoveButtons(ctrl.Controls);
				// Only button controls are hidden; other controls with these names stay visible.
				if (ctrl is IButtonControl)
					switch (ctrl.Name)
					{
						case "addButton":
							ctrl.Visible = false;
							break;
						case "helpButton":
							ctrl.Visible = false;
							break;
					}
			}				
		}
		#endregion
		
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			RemoveButtons(form.Controls);
			return form;
		}

		protected override void DestroyInstance(object inst)
		{			
			C1.Win.C1TrueDBGrid.C1DataColumn dc = inst as C1.Win.C1TrueDBGrid.C1DataColumn;
			C1.Win.C1TrueDBGrid.BaseGrid.Frame owner = dc.m_owner;

			owner.m_views.updateGroup(dc, false);
			dc.m_sortDir = SortDirEnum.NONE;
			((C1.Win.C1TrueDBGrid.C1TrueDBGrid)owner).regroup();
		}
	}
}
