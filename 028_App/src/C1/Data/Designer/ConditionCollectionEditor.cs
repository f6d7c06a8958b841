/*
 * Adapts the generic collection editor to join condition collections, with renaming off, simple
 * mode on and one icon for every condition.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Data.Design;
using C1.Data.SchemaObjects;
using C1.Data.Designer.Design;

namespace C1.Data.Designer
{
	/// <summary>
	/// Implementation of collection editor for JoinConditionCollection
	/// </summary>
	public class ConditionCollectionEditor : BaseCollectionEditor
	{
		public ConditionCollectionEditor(Type type) : base(type)
		{
			enableRename = false;
			simpleMode = true;

			this.collectionName = Consts.ConditionCollectionEditorText;
		}

		public override object AddItem()
		{
			JoinConditionCollection coll = (JoinConditionCollection)collection;
			// The new condition is constructed with its owning collection.
			JoinCondition obj = new JoinCondition(coll);
			return obj;
		}

		public override bool RemoveItem(object obj)
		{
			JoinConditionCollection coll = (JoinConditionCollection)collection;
			coll.Remove((JoinCondition)obj);
			return true;
		}
		
		
		
		public override int GetObjectId(object obj)
		{
			return Consts.iiCondition;
		}

        public override int NewObjectId
        {
            get
            {
                return Consts.iiNewCondition;
            }
        }


		public override void DoSwap(int index1, int index2)
		{
			JoinConditionCollection coll = (JoinConditionCollection)collection;
			JoinCondition temp = coll[index1];
			JoinCondition temp1 = coll[index2];
			// Same remove-and-insert swap: for indexes 0 and 1 on [A,B], the list becomes [B,B],
			// then [B,A].
			coll.RemoveAt(index1);
            coll.Insert(index1, temp1);
            coll.RemoveAt(index2);
            coll.Insert(index2, temp);
		}
	}
}
