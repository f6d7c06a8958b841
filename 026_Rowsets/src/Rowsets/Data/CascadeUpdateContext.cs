/*
 * Finds the rows of a relation set to cascade updates whose key values changed together on both
 * sides. Create filters the relation, and the private constructor maps each join field to rowset
 * columns, marks the context resolved, then scans the child rows for matching pairs. Create
 * returns null unless that mapping succeeds. For a many-to-one relation, the rows stored in each
 * pair and the parent and child tables, fields and keys are swapped, so ChildView, ChildKeys and
 * CascadePairs all describe the same side.
 */
using C1.Data.InternalImpl;
using C1.Data.SchemaObjects;
using System;
using System.Collections;
using System.Data;

namespace C1.Data;

internal class CascadeUpdateContext
{
	private DiagramSession session;

	private System.Collections.ArrayList parentFields;

	private System.Collections.ArrayList childFields;

	/// <summary>
	/// parentKeys and childKeys hold the rowset columns bound to each join's fields in join order,
	/// so index i in both refers to the same join.
	/// </summary>
	private System.Collections.ArrayList parentKeys;

	private System.Collections.ArrayList childKeys;

	private System.Collections.ArrayList pairs;

	private SimpleRelation relation;

	private RowsetBase parentRowset;

	private RowsetBase childRowset;

	private DbTable parentTable;

	private DbTable childTable;

	private bool resolved;

	internal static CascadeUpdateContext Create(DiagramSession diagramSession, Relation sourceRelation)
	{
		// Only a SimpleRelation whose UpdateCascadeRule is Cascade gets past this check. Any other
		// relation, or any other rule, yields null before the constructor runs.
		if (!(sourceRelation is SimpleRelation { UpdateCascadeRule: var updateCascadeRule }) || updateCascadeRule != ReferentialIntegrityRuleEnum.Cascade)
		{
			return null;
		}
		CascadeUpdateContext result = new CascadeUpdateContext(diagramSession, sourceRelation);
		if (!result.IsResolved)
		{
			return null;
		}
		return result;
	}

	private CascadeUpdateContext(DiagramSession diagramSession, Relation sourceRelation)
	{
		parentFields = new System.Collections.ArrayList();
		childFields = new System.Collections.ArrayList();
		parentKeys = new System.Collections.ArrayList();
		childKeys = new System.Collections.ArrayList();
		pairs = new System.Collections.ArrayList();
		session = diagramSession;
		relation = sourceRelation as SimpleRelation;
		// Returning here leaves resolved false, which makes Create return null; this happens when
		// the relation is not cascaded on the server or either side is not a database table.
		if (relation == null || !relation.UpdateCascadeServer)
		{
			return;
		}
		parentTable = relation.Parent as DbTable;
		childTable = relation.Child as DbTable;
		if (parentTable == null || childTable == null)
		{
			return;
		}
		parentRowset = session.FindRowset(parentTable);
		childRowset = session.FindRowset(childTable);
		// Both rowsets must be found and must hold rows; if either side is empty, the context
		// stays unresolved.
		if (parentRowset == null || childRowset == null || parentRowset.GetItems().Count == 0 || childRowset.GetItems().Count == 0)
		{
			return;
		}
		// A join whose fields are not table fields, or have no column binding, stops resolution
		// part way and leaves the lists partly filled.
		foreach (JoinCondition join in relation.Joins)
		{
			if (!(join.ParentField is DbTableField parentField))
			{
				return;
			}
			parentFields.Add(parentField);
			EntityItem rowsetField = session.FindColumnBinding(parentTable, parentField);
			if (rowsetField == null)
			{
				return;
			}
			parentKeys.Add(rowsetField);
			if (!(join.ChildField is DbTableField childField))
			{
				return;
			}
			childFields.Add(childField);
			rowsetField = session.FindColumnBinding(childTable, childField);
			if (rowsetField == null)
			{
				return;
			}
			childKeys.Add(rowsetField);
		}
		// Resolution counts as successful here even if the scan below finds no pairs.
		resolved = true;
		foreach (DataItem childItem in childRowset.GetItems())
		{
			if (childItem.Detached || childItem.RowState == DataRowStateEnum.Deleted)
			{
				continue;
			}
			TableRow childStorageRow = childItem.StorageRow;
			int parentIndex = childRowset.FindRelatedRow(relation.Name, childItem.RowNo);
			if (parentIndex == -1)
			{
				continue;
			}
			DataItem parentItem = (DataItem)parentRowset.GetItems()[parentIndex];
			TableRow parentStorageRow = parentItem.StorageRow;
			// A pair needs both rows Modified with original versions, and key values that matched
			// before and still match. For example, a parent key that goes from 5 to 7 pairs with a
			// child whose foreign key also went from 5 to 7.
			if (parentStorageRow.RowState == childStorageRow.RowState && parentStorageRow.RowState == DataRowState.Modified && parentStorageRow.HasVersion(DataRowVersion.Original) && childStorageRow.HasVersion(DataRowVersion.Original) && KeysEqual(GetParentKeyValues(parentItem, DataRowVersionEnum.Original), GetChildKeyValues(childItem, DataRowVersionEnum.Original)) && KeysEqual(GetParentKeyValues(parentItem, DataRowVersionEnum.Current), GetChildKeyValues(childItem, DataRowVersionEnum.Current)))
			{
				// For many-to-one, the child item goes in the parent slot and the parent item
				// becomes the pair's ChildRow, which matches the swap below.
				if (relation.Cardinality == RelationCardinalityEnum.ManyToOne)
				{
					pairs.Add(new CascadeRowPair(this, childItem, parentItem));
				}
				else
				{
					pairs.Add(new CascadeRowPair(this, parentItem, childItem));
				}
			}
		}
		if (relation.Cardinality != RelationCardinalityEnum.ManyToOne)
		{
			return;
		}
		// Swaps every side-specific field, so the child members name the side whose rows are
		// stored as ChildRow in each pair.
		RowsetBase swapRowset = parentRowset;
		parentRowset = childRowset;
		childRowset = swapRowset;
		DbTable swapTable = parentTable;
		parentTable = childTable;
		childTable = swapTable;
		ArrayList swapList = parentFields;
		parentFields = childFields;
		childFields = swapList;
		swapList = parentKeys;
		parentKeys = childKeys;
		childKeys = swapList;
	}

	internal CascadeRowPair FindPair(DataItem row)
	{
		// Linear scan that compares rows by reference; returns null when the row is in no pair.
		foreach (CascadeRowPair pair in pairs)
		{
			if (pair.ChildRow == row)
			{
				return pair;
			}
		}
		return null;
	}

	internal object[] GetParentKeyValues(DataItem row, DataRowVersionEnum version)
	{
		// One value per join, in join order, read from the requested row version.
		object[] array = new object[parentKeys.Count];
		int index = 0;
		foreach (EntityItem key in parentKeys)
		{
			array[index++] = row.GetValueInternal(key.Ordinal, true, version, false);
		}
		return array;
	}

	internal object[] GetChildKeyValues(DataItem row, DataRowVersionEnum version)
	{
		object[] array = new object[childKeys.Count];
		int index = 0;
		foreach (EntityItem key in childKeys)
		{
			array[index++] = row.GetValueInternal(key.Ordinal, true, version, false);
		}
		return array;
	}

	/// <summary>
	/// The arrays are equal only when they have the same length and every position is equal by
	/// Equals.
	/// </summary>
	private static bool KeysEqual(object[] first, object[] second)
	{
		if (first.Length != second.Length)
		{
			return false;
		}
		for (int i = 0; i < first.Length; i++)
		{
			if (!first[i].Equals(second[i]))
			{
				return false;
			}
		}
		return true;
	}

	internal bool IsResolved
	{
		get
		{
			return resolved;
		}
	}

	internal RowsetBase ChildView
	{
		get
		{
			return childRowset;
		}
	}

	internal DbTable ChildTable
	{
		get
		{
			return childTable;
		}
	}

	internal System.Collections.ArrayList ChildFields
	{
		get
		{
			return childFields;
		}
	}

	internal System.Collections.ArrayList ChildKeys
	{
		get
		{
			return childKeys;
		}
	}

	internal System.Collections.ArrayList CascadePairs
	{
		get
		{
			return pairs;
		}
	}
}
