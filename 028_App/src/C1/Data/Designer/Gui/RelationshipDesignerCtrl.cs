using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Data.SchemaObjects;

namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Designer page of a relation: its properties in a property grid and, for a simple
	/// relation, its joins (parent field = child field) in the joins collection editor
	/// (ConditionCollectionEditor), which follows the schema's changes, as EntityDesignerCtrl does
	/// with a table's fields. Written from its callers in SchemaDesignerPanel (OpenRelationDesigner,
	/// RefreshRelationInfo, RefreshRelationJoin) after EntityDesignerCtrl; no part declares it.
	/// </summary>
	public class RelationshipDesignerCtrl : SchemaItemDesignerBaseCtrl
	{
		private PropertyGrid propertyGrid = new PropertyGrid();
		private Splitter splitter = new Splitter();
		internal BaseCollectionEditorCtrl joinsEditor = new BaseCollectionEditorCtrl();
		private ConditionCollectionEditor joinsEditState = new ConditionCollectionEditor(typeof(JoinCondition));
		private Relation relation;

		public RelationshipDesignerCtrl()
		{
			AllowPreview = false;
			propertyGrid.Dock = DockStyle.Top;
			propertyGrid.Height = 184;
			propertyGrid.PropertySort = PropertySort.Alphabetical;
			propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(OnPropertyValueChanged);
			splitter.Dock = DockStyle.Top;
			joinsEditor.Dock = DockStyle.Fill;
			joinsEditor.ModelessEditing = true;
			panelDesign.Controls.AddRange(new Control[] { joinsEditor, splitter, propertyGrid });
		}

		public override object SchemaObject
		{
			get { return base.SchemaObject; }
			set
			{
				base.SchemaObject = value;
				relation = value as Relation;
				RefreshObjectInfo();
			}
		}

		public override void RefreshObjectInfo(bool captionOnly)
		{
			base.RefreshObjectInfo(captionOnly);
			if (!captionOnly)
			{
				bool oldInit = InitDone;
				InitDone = false;
				propertyGrid.SelectedObject = SchemaObject;
				SimpleRelation simple = relation as SimpleRelation;
				if (simple != null)
					joinsEditState.ModelessEdit(joinsEditor, simple, "Joins", simple.Joins);
				InitDone = oldInit;
			}
		}

		/// <summary>
		/// Refreshes the row of a join of the relation.
		/// </summary>
		internal void RefreshJoins(JoinCondition join)
		{
			joinsEditState.UpsertNode(join);
		}

		/// <summary>
		/// Drops the row of a join that left the relation.
		/// </summary>
		internal void RemoveJoinComplete(JoinCondition join)
		{
			joinsEditState.RemoveNode(join);
		}

		private void OnPropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			MainForm.SchemaDesigner.SetDirtyFlag(true);
			RefreshObjectInfo(true);
		}
	}
}
