/*
 * Holds the join conditions of one relation as a typed wrapper over CollectionBase. Inserts mark
 * the relation's schema dirty, and removals are reported to SchemaManager as removed joins.
 */
namespace C1.Data.SchemaObjects
{
    using System;
    using System.Collections;
    using System.ComponentModel;

	public class JoinConditionCollection : CollectionBase
	{
		#region Fields

		private Relation owner;
		private bool clone;

		#endregion
		#region Construction and Initialization
		internal JoinConditionCollection(Relation owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Also records whether the collection is a clone, exposed through IsClone; nothing else in
		/// this class reads it.
		/// </summary>
		internal JoinConditionCollection(Relation owner, bool clone)
		{
			this.owner = owner;
			this.clone = clone;
		}

		#endregion

		#region Methods

		public void Add(JoinCondition cond)
		{
			this.List.Add(cond);
		}
		public void CopyTo(JoinCondition[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		public void Insert(int index, JoinCondition join)
		{
			this.List.Insert(index, join);
		}

		#endregion Methods
		#region Event Handlers
		/// <summary>
		/// Runs for both Add and Insert; owner must not be null, since its schema is read for the
		/// dirty mark.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			JoinCondition jn = (JoinCondition)value;
			SchemaManager.NotifyDirty(this.owner.Schema);
		}
		
		/// <summary>
		/// Fires for Remove and RemoveAt only; CollectionBase routes Clear through OnClear instead,
		/// so clearing reports no removed joins.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			JoinCondition jn = (JoinCondition)value;
			SchemaManager.NotifyJoinRemoved((JoinCondition)value);
		}

		#endregion

		#region Properties
		public int IndexOf(JoinCondition join)
		{
			return List.IndexOf((object)join);
		}

		public bool Contains(JoinCondition join)
		{
			return IndexOf(join) >= 0;
		}

		public void Remove(JoinCondition join)
		{
			List.Remove(join);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Relation Relation
		{
			get {return owner;}
		}

		public JoinCondition this[int index]{get {return (JoinCondition)List[index];}}
		internal bool IsClone{get{return this.clone;}}

		#endregion
	}
}
