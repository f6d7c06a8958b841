/*
 * Customizes the designer's collection editor for grid data columns. Each creation or removal sets
 * m_dirty, and a removal also records the owning frame from the removed column.
 * CreateCollectionForm retitles the form, hooks the OK button and keeps the property grid. On OK,
 * a dirty edit with a known owner switches that frame's layout to user-defined, and the column
 * shown in the property grid gets OnChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.C1TrueDBGrid;
using C1.Util.Localization;

namespace C1.Win.C1TrueDBGrid.Design
{
	internal class C1DataColumnCollectionEditor : CollectionEditor
	{
		/// <summary>
		/// Set only when a column is removed, so an edit that only adds columns leaves it null and
		/// the layout unchanged.
		/// </summary>
		private C1.Win.C1TrueDBGrid.BaseGrid.Frame m_owner = null;
		private bool m_dirty;
		protected PropertyGrid m_propGrid;

		#region constructor
		public C1DataColumnCollectionEditor(Type type) : base(type)
		{
		}
		#endregion

		#region private methods
		protected override bool CanRemoveInstance(object inst)
		{			
			// Always allows removal; the call is used to flag the edit and remember the owner.
			m_dirty = true;
			C1.Win.C1TrueDBGrid.C1DataColumn dc = inst as C1.Win.C1TrueDBGrid.C1DataColumn;
			if (dc != null)
				m_owner = dc.m_owner;

			return true;
		}

		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			form.Text = C1Localizer.GetString("C1DataColumnCollection Editor");
			// The form's children are searched, including those inside nested containers.
			foreach (Control ctrl in AllControls(form))
			{
				switch (ctrl.Name)
				{
					case "okButton":
						ctrl.Click += new EventHandler(OnOK);
						break;
					case "propertyBrowser":
						m_propGrid = (PropertyGrid)ctrl;
						break;
				}
			}
			return form;
		}

		/// <summary>
		/// Depth-first: each control is listed before its own descendants.
		/// </summary>
		private static System.Collections.ArrayList AllControls(Control parent)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach (Control c in parent.Controls)
			{
				list.Add(c);
				list.AddRange(AllControls(c));
			}
			return list;
		}

		protected void OnOK(object sender, EventArgs e)
		{
			if (m_dirty && m_owner != null)
				m_owner.m_layout = LayoutEnum.UserDefined;

			object obj = m_propGrid.SelectedObject;
			if (obj is C1.Win.C1TrueDBGrid.C1DataColumn)
				((C1.Win.C1TrueDBGrid.C1DataColumn)obj).OnChanged();
		}

		protected override object CreateInstance(Type itemType)
		{
			object obj = base.CreateInstance(itemType);
			m_dirty = true;
			return obj;
		}

		protected override void DestroyInstance(object inst)
		{
			C1.Win.C1TrueDBGrid.C1DataColumn dc = inst as C1.Win.C1TrueDBGrid.C1DataColumn;
			// The owner is read before the base destroy, and an ArgumentException from that call
			// is ignored, so the display column is still taken off the owner's views.
			C1.Win.C1TrueDBGrid.BaseGrid.Frame owner = dc.m_owner;

			try
			{
				base.DestroyInstance(inst);
			}
			catch(ArgumentException){}
			owner.m_views.RemoveDisplayCol(dc);
		}
		#endregion
	}
}
