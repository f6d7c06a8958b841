/*
 * Adapts the generic collection editor to field calculation collections: it adds, removes and
 * reorders FieldCalculationInfo items in the edited collection, and it gives every item the same
 * icon.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Data;
using C1.Data.Design;
using C1.Data.SchemaObjects;
using C1.Data.Designer.Gui;

namespace C1.Data.Designer
{
	/// <summary>
	/// Implementation of collection editor for FieldCalculationCollection
	/// </summary>
	public class CalculationCollectionEditor : BaseCollectionEditor
	{
		public CalculationCollectionEditor(Type type) : base(type)
		{
			// Renaming is off, simple mode is on, and the left pane gets 30% of the width.
			enableRename = false;
			simpleMode = true;
			splitterPosition = 0.3;

			this.collectionName = Consts.CalculationCollectionEditorText;
		}

		public override object AddItem()
		{
			FieldCalculationCollection coll = (FieldCalculationCollection)collection;
			FieldCalculationInfo obj = new FieldCalculationInfo();
			coll.Add(obj);
			return obj;
		}

		public override bool RemoveItem(object obj)
		{
			FieldCalculationCollection coll = (FieldCalculationCollection)collection;
			// Removal also marks the schema designer dirty.
			coll.Remove((FieldCalculationInfo)obj);
            // Refresh schema and data
            MainForm.SchemaDesigner.SetDirtyFlag(true);
			return true;
		}
		
		public override int GetObjectId(object obj)
		{
			return Consts.iiFieldCalculation;
		}

        public override int NewObjectId
        {
            get
            {
                return Consts.iiNewFieldCalculation;
            }
        }

		public override void DoSwap(int index1, int index2)
		{
			FieldCalculationCollection coll = (FieldCalculationCollection)collection;
			FieldCalculationInfo temp = coll[index1];
			FieldCalculationInfo temp1 = coll[index2];
			// Each slot is overwritten by a remove and an insert: for indexes 2 and 3 on
			// [A,B,C,D], the list becomes [A,B,D,D], then [A,B,D,C].
			coll.RemoveAt(index1);
            coll.Insert(index1, temp1);
            coll.RemoveAt(index2);
            coll.Insert(index2, temp);
		}
	}
}
