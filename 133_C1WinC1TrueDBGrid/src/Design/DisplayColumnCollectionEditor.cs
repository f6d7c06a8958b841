/*
 * Edits a grid's display columns in the designer's collection editor with the Add and Remove
 * buttons hidden, so existing columns can only be changed. One recursive walk over the form hides
 * those buttons, hooks OK and keeps the property grid. On OK, the owner of the selected display
 * column is resized and repainted.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using C1.Win.C1TrueDBGrid;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid.Design
{
	internal class DisplayColumnCollectionEditor : CollectionEditor
	{
		protected PropertyGrid m_propGrid;

		#region constructor
		public DisplayColumnCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region private methods
		private void RemoveButtons(System.Windows.Forms.Control.ControlCollection ctrls)
		{
			for (int n = 0; n < ctrls.Count; n++)
			{
				System.Windows.Forms.Control ctrl = ctrls[n];
				if (ctrl.Controls.Count > 0) RemoveButtons(ctrl.Controls);

				switch (ctrl.Name)
				{
					case "removeButton":
					case "addButton":
						ctrl.Visible = false;
						break;
					case "okButton":
						ctrl.Click += new EventHandler(OnOK);
						break;
					case "propertyBrowser":
						m_propGrid = (PropertyGrid)ctrl;
						break;
				}
			}
		}
		#endregion
		
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			RemoveButtons(form.Controls);
			form.Text = C1Localizer.GetString("C1DisplayColumnCollection Editor");
			return form;
		}

		private void OnOK(object sender, EventArgs e)
		{
			// m_propGrid stays null if no control named propertyBrowser was found; OK then does
			// nothing extra.
			if (m_propGrid != null)
			{
				C1DisplayColumn column = m_propGrid.SelectedObject as C1DisplayColumn;
				if (column != null && column.m_owner != null)
				{
					column.m_owner.OnSize(false);
					column.m_owner.Invalidate();
				}
			}
		}
	}
}
