/*
 * Abstract base for a relation between two rowsets. It holds the parent rowset, child rowset and
 * name that subclasses use to map row numbers, copy key values and list link fields.
 */
using System.Collections;

namespace C1.Data
{
	internal abstract class RelationBase
	{
		protected RowsetBase ParentRowset;
		protected RowsetBase ChildRowset;
		protected string RelationName = "";

		[System.Runtime.CompilerServices.SpecialName]
		internal RowsetBase Parent()
		{
			return ParentRowset;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal RowsetBase Child()
		{
			return ChildRowset;
		}

		[System.Runtime.CompilerServices.SpecialName]
		internal string Name()
		{
			return RelationName;
		}

		internal abstract void Prepare();

		internal abstract int GetParentIndex(int rowNo);

		internal abstract int[] GetChildIndexes(int rowNo);

		internal abstract int[] GetParentIndexes(int rowNo);

		/// <summary>
		/// Writes the relation's key values from the source item into the target item. Each
		/// subclass picks the column direction from its inverted flag.
		/// </summary>
		internal abstract void CopyKeys(DataItem source, DataItem target);

		internal abstract ICollection GetChildLinks();

		internal abstract ICollection GetParentLinks();

		internal RelationBase(RowsetBase parent, RowsetBase child, string name)
		{
			ParentRowset = parent;
			ChildRowset = child;
			RelationName = name;
		}
	}
}
