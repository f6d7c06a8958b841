/*
 * Maps schema fields to rowset fields and schema relations to DataRelation objects by reference
 * identity. FieldMapBase keeps a list of field pairs searched linearly, and each entry answers
 * only for the exact instance it was built with.
 */
using System.Collections;
using System.Data;

namespace C1.Data
{
	internal abstract class FieldMapBase
	{
		/// <summary>
		/// Returns the first entry mapping this exact field instance, or null when none does.
		/// </summary>
		internal RowsetField FindMapping(C1.Data.SchemaObjects.Field field)
		{
			foreach (FieldMapping mappingEntry in mappings)
			{
				RowsetField found = mappingEntry.GetMapping(field);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
		/// <summary>
		/// A field already mapped keeps its first rowset field; later additions for it are ignored.
		/// </summary>
		internal void AddMapping(C1.Data.SchemaObjects.Field field,RowsetField rowsetField)
		{
			if (FindMapping(field) == null)
			{
				mappings.Add(new FieldMapping(field,rowsetField));
			}
		}
		#region References
		/// <summary><see cref="C1.Data.SchemaObjects.Field">フィールドレイアウト</see>
		/// と<see cref="RowsetField">フィールド</see>の参照が保管されている。</summary>
		protected ArrayList mappings = new ArrayList();
		#endregion
	}
	internal class FieldMapping
	{
		protected C1.Data.SchemaObjects.Field field;
		protected RowsetField mapping;
		internal FieldMapping(C1.Data.SchemaObjects.Field field,RowsetField mapping)
		{
			this.field = field;
			this.mapping = mapping;
		}
		internal RowsetField GetMapping(C1.Data.SchemaObjects.Field field)
		{
			if (this.field != field)
			{
				return null;
			}
			return mapping;
		}
	}
	internal class RelationMapping
	{
		protected C1.Data.SchemaObjects.Relation relation;
		protected System.Data.DataRelation dataRelation;
		protected bool isParentSide;
		internal RelationMapping(C1.Data.SchemaObjects.Relation relation,System.Data.DataRelation dataRelation,bool isParentSide)
		{
			this.relation = relation;
			this.dataRelation = dataRelation;
			this.isParentSide = isParentSide;
		}
		/// <summary>
		/// A different relation instance yields null and isParentSide false.
		/// </summary>
		internal System.Data.DataRelation GetDataRelation(C1.Data.SchemaObjects.Relation relation,out bool isParentSide)
		{
			if (this.relation == relation)
			{
				isParentSide = this.isParentSide;
				return dataRelation;
			}
			isParentSide = false;
			return null;
		}
	}
}
