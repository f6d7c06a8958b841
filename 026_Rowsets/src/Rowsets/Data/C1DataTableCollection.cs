/*
 * Read-only collection of C1DataTable objects taken from a DiagramSession in one of two modes: by
 * entity, using entity rowsets, or by rowset, using view rowsets. The session is either given
 * directly or taken lazily from a C1DataSet. On first access the data set refreshes its structure
 * if it has no schema yet, except while initializing or in design mode. In those two cases there
 * is no session and the collection acts as empty: Count is 0, IndexOf is -1, and the indexers
 * return null. Lookups by index, name or schema object each resolve a rowset and return its client
 * table.
 */
using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;



using C1.Data;
using C1.Data.SchemaObjects;
using C1.Data.InternalImpl;

namespace C1.Data
{
	public class C1DataTableCollection : ICollection
	{
		private C1DataSet _dataSet;
		private DiagramSession _diagramSession;
		/// <summary>
		/// Always the negation of _byRowset, and the only one of the two flags the code consults.
		/// </summary>
		private bool _byEntity;
		private bool _byRowset;

		internal C1DataTableCollection(C1DataSet dataSet, bool byRowset)
		{
			this._dataSet = dataSet;
			this._byRowset = byRowset;
			this._byEntity = !byRowset;
		}

		internal C1DataTableCollection(DiagramSession diagramSession, bool byRowset)
		{
			this._diagramSession = diagramSession;
			this._byRowset = byRowset;
			this._byEntity = !byRowset;
		}

		/// <summary>
		/// Entity mode counts EntityCount. Rowset mode counts DiagramEntityCount, which is also the
		/// range the view-rowset accessors use.
		/// </summary>
		public int Count => DiagramSession != null ? (_byEntity ? DiagramSession.EntityCount : DiagramSession.DiagramEntityCount) : 0;
	    #region ICollection Members
		bool ICollection.IsSynchronized => false;
	    object ICollection.SyncRoot => this;

	    /// <summary>
	    /// Items are copied in enumeration order starting at index. Array.SetValue throws if the
	    /// array is too short.
	    /// </summary>
	    void ICollection.CopyTo(Array array, Int32 index)
		{
			IEnumerator enumerator = ((IEnumerable)this).GetEnumerator();
			while (enumerator.MoveNext())
			{
				array.SetValue(enumerator.Current, index++);
			}
		}
		#endregion
		public void CopyTo(C1DataTable[] array, Int32 index)
		{
			IEnumerator enumerator = ((IEnumerable)this).GetEnumerator();
			while (enumerator.MoveNext())
			{
				array.SetValue(enumerator.Current, index++);
			}
		}

		#region IEnumerable Members

		#region TableEnumerator
		IEnumerator IEnumerable.GetEnumerator()
		{
			return new TableEnumerator(this);
		}
		#endregion
		#endregion

		public int IndexOf(String name)
		{
			if (DiagramSession == null)
				return -1;
			int res = _byEntity ? DiagramSession.FindEntityIndex(name, true) : DiagramSession.FindViewIndex(name, true);
			return res;
		}
		/// <summary>
		/// The index is passed to the session without a range check.
		/// </summary>
		public C1DataTable this[int index] => (DiagramSession != null) ? (_byEntity ? DiagramSession.GetRowsetAt(index).GetClientTable() : DiagramSession.GetViewRowsetAt(index).GetClientTable()) : null;

	    public C1DataTable this[String name]
		{
			get
			{
				if (DiagramSession == null)
					return null;
				int index = _byEntity ? DiagramSession.FindEntityIndex(name, true) : DiagramSession.FindViewIndex(name, true);
				// An unknown name throws, unlike a missing session, which yields null.
				if (index == -1)
					throw new ArgumentOutOfRangeException();
				return this[index];
			}
		}
		public C1DataTable this[BaseTable schemaTable] {
			get
			{
				if (DiagramSession == null)
					return null;
				RowsetBase de = null;
				// A TableView matches only in rowset mode, while SimpleTable and CompositeTable
				// match only in entity mode. Any other combination returns null.
				if (schemaTable is TableView && !_byEntity)
					de = DiagramSession.FindViewRowset((TableView)schemaTable);
				else if (schemaTable is SimpleTable && _byEntity)
					de = !_byEntity ? null : DiagramSession.FindRowset((Table)(SimpleTable)schemaTable);
				else if (schemaTable is CompositeTable && _byEntity)
				{
					// A composite table has no direct lookup. The view rowsets are scanned for a
					// ComplexDiagramEntityRowset whose schema TableView wraps this table, and that
					// rowset's complex entity is used.
					for(Int32 i = 0; i < DiagramSession.DiagramEntityCount; i++)
					{
						ComplexDiagramEntityRowset complRS = DiagramSession.GetViewRowsetAt(i) as ComplexDiagramEntityRowset;
						if (complRS != null)
						{
							TableView d = complRS.SchemaObject() as TableView;
							if (d.Table == schemaTable)
							{
								de = complRS.ComplexEntity;
								break;
							}
						}
					}
				}
				return de != null ? de.GetClientTable() : null;
			}
		}

		internal DiagramSession DiagramSession 
		{
			get 
			{ 
				if (_diagramSession != null)
					return _diagramSession; 
				// This lazy path can trigger RefreshStructure from an ordinary property read.
				if (_dataSet.FilledWithSchema == false)
				{
				 if (_dataSet.Initializing || _dataSet.InDesignMode)
					 return null;
				 _dataSet.RefreshStructure();
				}
				return _dataSet.DiagramSession;
			}
		}
	}
}
