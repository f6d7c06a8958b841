/*
 * Adapts the shared collection editor to a constraint collection. It adds and removes
 * ConstraintInfo items directly in the edited collection, marks the schema designer dirty after a
 * removal, and reorders items by swapping two positions.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;

using C1.Data.SchemaObjects;
using C1.Data.Designer.Common;
using C1.Data.Designer.Design;
using C1.Data.Designer.Gui;

namespace C1.Data.Designer
{
	public class ConstraintCollectionEditor : BaseCollectionEditor
	{
		/// <summary>
		/// Constraints cannot be renamed here, and the editor runs in simple mode with its splitter
		/// at 30 percent of the width.
		/// </summary>
		public ConstraintCollectionEditor(Type type) : base(type)
		{
			enableRename = false;
			simpleMode = true;
			splitterPosition = 0.3;
			collectionName = Consts.res_constraints;
		}

		public override object AddItem()
		{
			ConstraintCollection col = (ConstraintCollection)collection;
			ConstraintInfo info = new ConstraintInfo();
			col.Add(info);

			return info;
		}

		public override bool RemoveItem(object obj)
		{
			ConstraintCollection col = (ConstraintCollection)collection;
			
			col.Remove((ConstraintInfo)obj);
			
			// Removal reports success in every case and flags the schema as changed.
			MainForm.SchemaDesigner.SetDirtyFlag(true);
			return true;
		}
		
		public override int GetObjectId(object obj)
		{
			return (int)Consts.RelID;
		}
		
		public override int NewObjectId
		{
			get { return (int)Consts.NewRelID; }
		}

		/// <summary>
		/// Swaps by removing and inserting at each index in turn; for [A,B,C] with indexes 0 and 2
		/// the list becomes [C,B,C] after the first pair of steps, then [C,B,A].
		/// </summary>
		public override void DoSwap(int index1, int index2)
		{
			ConstraintCollection col = (ConstraintCollection)collection;
			ConstraintInfo o1 = col[index1];
			ConstraintInfo o2 = col[index2];
			col.RemoveAt(index1);
			col.Insert(index1, o2);
			col.RemoveAt(index2);
			col.Insert(index2, o1);
		}
	}
}
