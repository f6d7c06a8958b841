using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.Win.C1List;
using System.Drawing.Design;
using System.Drawing.Text;


namespace C1.Win.C1List.Design
{
	/// <summary>
	/// Provides the UI for editing collection of <see cref="C1.Win.C1List.C1DisplayColumn"/>.
	/// </summary>
	internal class DisplayColumnCollectionEditor : CollectionEditor
	{
		#region Fields

		/// <summary>
		/// The PropertyGrid of CollectionForm.
		/// </summary>
		protected PropertyGrid m_propGrid;

		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new instance of CollectionEditor.
		/// </summary>
		public DisplayColumnCollectionEditor(Type type): base(type)
		{
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Create an instance of the collection editor form.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm cf = base.CreateCollectionForm();
			// Items are read once at form creation; the up and down state below does not follow
			// later changes.
			object[] objs = base.GetItems(null);
			ScanControls(cf, objs);
			return cf;
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Iterates the containers of the new Form
		/// </summary>
		private void ScanControls(Control control, object[] objs)
		{
			foreach(Control c in control.Controls) 
			{
				if (c is IButtonControl)
				{
					switch(c.Name)
					{
						case "removeButton":
						case "addButton":
							// Columns cannot be added or removed here, only edited or reordered.
							c.Visible = false;
							break;
						case "okButton":
							c.Click += new EventHandler(OnOK);
							break;
						case "upButton":
						case "downButton":
							// Reordering is allowed only when the collection had at least one
							// column at open.
							c.Enabled = objs.Length > 0;
							break;
					}
					continue;
				}
				if (c.Name == "propertyBrowser")
					m_propGrid = (PropertyGrid)c;
				ScanControls(c, objs);
			}
		}

		private void OnOK(object sender, EventArgs e)
		{
			if (m_propGrid != null)
			{
				C1DisplayColumn column = m_propGrid.SelectedObject as C1DisplayColumn;
				if (column != null && column.m_owner != null)
				{
					// Recomputes sizes and repaints so column edits show in the list after OK.
					column.m_owner.OnSize();
					column.m_owner.Invalidate();
				}
			}
		}

		#endregion
	}
}
