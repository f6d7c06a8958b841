using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Designer page of a relation: its properties in a property grid and, for a simple
	/// relation, its joins (parent field = child field) in a list that follows the schema's
	/// changes. Written from its callers in SchemaDesignerPanel (OpenRelationDesigner,
	/// RefreshRelationInfo, RefreshRelationJoin) after ConnectionDesignerCtrl; no part declares it.
	/// </summary>
	public class RelationshipDesignerCtrl : SchemaItemDesignerBaseCtrl
	{
		private PropertyGrid propertyGrid = new PropertyGrid();
		private ListView joinList = new ListView();
		private Splitter splitter = new Splitter();
		private Relation relation;

		public RelationshipDesignerCtrl()
		{
			AllowPreview = false;
			joinList.View = View.Details;
			joinList.FullRowSelect = true;
			joinList.HideSelection = false;
			joinList.Columns.Add("Parent field", 200, HorizontalAlignment.Left);
			joinList.Columns.Add("Child field", 200, HorizontalAlignment.Left);
			joinList.Dock = DockStyle.Bottom;
			joinList.Height = 120;
			joinList.SelectedIndexChanged += new EventHandler(OnJoinSelected);
			splitter.Dock = DockStyle.Bottom;
			propertyGrid.Dock = DockStyle.Fill;
			propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(OnPropertyValueChanged);
			panelDesign.Controls.AddRange(new Control[] { propertyGrid, splitter, joinList });
		}

		public override object SchemaObject
		{
			get { return base.SchemaObject; }
			set
			{
				base.SchemaObject = value;
				relation = value as Relation;
				propertyGrid.SelectedObject = value;
				RefreshJoins(null);
				RefreshObjectInfo();
			}
		}

		public override void RefreshObjectInfo(bool captionOnly)
		{
			base.RefreshObjectInfo(captionOnly);
			if (!captionOnly)
			{
				propertyGrid.Refresh();
				RefreshJoins(null);
			}
		}

		/// <summary>
		/// Rebuilds the join list; a given join is selected afterwards.
		/// </summary>
		internal void RefreshJoins(JoinCondition join)
		{
			joinList.BeginUpdate();
			joinList.Items.Clear();
			SimpleRelation simple = relation as SimpleRelation;
			if (simple != null)
			{
				foreach (JoinCondition condition in simple.Joins)
				{
					ListViewItem item = new ListViewItem(new string[] {
						condition.ParentField == null ? "" : condition.ParentField.Name,
						condition.ChildField == null ? "" : condition.ChildField.Name });
					item.Tag = condition;
					joinList.Items.Add(item);
					if (condition == join)
						item.Selected = true;
				}
			}
			joinList.EndUpdate();
		}

		/// <summary>
		/// Drops the row of a join that left the relation.
		/// </summary>
		internal void RemoveJoinComplete(JoinCondition join)
		{
			foreach (ListViewItem item in joinList.Items)
			{
				if (item.Tag == join)
				{
					item.Remove();
					break;
				}
			}
			if (propertyGrid.SelectedObject == join)
				propertyGrid.SelectedObject = relation;
		}

		private void OnJoinSelected(object sender, EventArgs e)
		{
			propertyGrid.SelectedObject = joinList.SelectedItems.Count == 0 ? (object)relation : joinList.SelectedItems[0].Tag;
		}

		private void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			MainForm.SchemaDesigner.SetDirtyFlag(true);
			RefreshObjectInfo(true);
			RefreshJoins(propertyGrid.SelectedObject as JoinCondition);
		}
	}
}
