using System;
using System.Collections;
using InternalImpl = C1.Data.InternalImpl;




namespace C1.Data
{
	/// <summary>
	/// Strongly typed collection of C1DataTable. Represents a collection of <see cref="C1DataTable"/> elements that are part of a <see cref="C1DataSet"/>.
    /// To retrieve a <see cref="C1DataTable"/> by its name, use the <see cref="C1DataTableCollection.this">C1DataTableCollection indexer</see>.
	/// </summary>
	/// <remarks>
	/// Based on the type of the source (<see cref="C1DataSet.TableViews"/> or <see cref="C1DataSet.Tables"/>),
	/// a <see cref="C1DataTableCollection"/> instance can operate in two modes: 
	/// <list type="bullet">
	/// <item>
	/// <description>
	/// tables and table views;
	/// </description>
	/// </item>
	/// <item>
	/// <description>
	/// diagram entities.
	/// </description>
	/// </item>
	/// </list>
	/// </remarks>
	/// <seealso cref="C1DataSet.TableViews"/>
	/// <seealso cref="C1DataSet.Tables"/>
	/// <seealso cref="C1DataTable"/>
	public class C1DataTableCollection : ICollection
	{
		/// <summary>
		/// Set only by the session constructor; when null, the session is fetched from the owning
		/// data set on every access.
		/// </summary>
		private InternalImpl.DiagramSession _diagramSession;
		private C1DataSet _ds;
		private bool _useCollection;

		internal C1DataTableCollection(C1DataSet ds, bool useTableViews)
		{
			this._ds = ds;
			// The flag is the inverse of useTableViews: true selects plain entities, false selects
			// diagram entities (table views).
			this._useCollection = !useTableViews;
		}

		internal C1DataTableCollection(InternalImpl.DiagramSession session, bool useTableViews)
		{
			this._diagramSession = session;
			this._useCollection = !useTableViews;
		}

		/// <summary>
		/// Retrieves the number of <see cref="C1DataTable"/> elements in the collection.
		/// </summary>
		public int Count
		{
			get
			{
				InternalImpl.DiagramSession diagramSession = DiagramSession;
				// A null session means the data set is still initializing or in design mode
				// without a schema, so the collection reads as empty rather than throwing.
				if (diagramSession == null)
				{
					return 0;
				}
				else if (_useCollection)
				{
					return diagramSession.EntityCount;
				}
				else
				{
					return diagramSession.DiagramEntityCount;
				}
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			// No bounds or type check is made, so the destination must have room for Count
			// elements from index onward or SetValue throws.
			IEnumerator enumerator = ((IEnumerable)this).GetEnumerator();
			while (enumerator.MoveNext())
			{
				array.SetValue(enumerator.Current, index++);
			}
		}

		/// <summary>
		/// Copies the elements of the <see cref="C1DataTable"/> collection to an array,
		/// starting at a particular index within the destination array.
		/// </summary>
		/// <param name="array">Destination array.</param>
		/// <param name="index">Index in <i>array</i> at which copying starts.</param>
		public void CopyTo(C1DataTable[] array, int index)
		{
			IEnumerator enumerator = ((IEnumerable) this).GetEnumerator();
			while (enumerator.MoveNext())
			{
				array.SetValue(enumerator.Current, index++);
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new C1DataTableCollectionEnumerator(this);
		}

		/// <summary>
		/// Gets the index of the <see cref="C1DataTable"/> with the specified name.
		/// </summary>
		/// <param name="name">The name of the <see cref="C1DataTable"/> to find.</param>
		/// <returns>The zero-based index of the <see cref="C1DataTable"/> with the specified name. If no <see cref="C1DataTable"/> with the specified name is found in the collection, the method returns -1.</returns>
		public int IndexOf(string name)
		{
			InternalImpl.DiagramSession ds = DiagramSession;
			if (ds == null)
			{
				return -1;
			}

			if (_useCollection)
			{
				return ds.FindEntityIndex(name, true);
			}
			else
			{
				return ds.FindViewIndex(name, true);
			}
		}

		/// <summary>
		/// Gets the <see cref="C1DataTable"/> at the specified index.
		/// </summary>
		public C1DataTable this[int index]
		{
			get
			{
				InternalImpl.DiagramSession diagramSession = DiagramSession;
				if (diagramSession == null)
				{
					return null;
				}
				else if (_useCollection)
				{
					return diagramSession.GetRowsetAt(index).GetExtendedTable();
				}
				else
				{
					return diagramSession.GetViewRowsetAt(index).GetExtendedTable();
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="C1DataTable"/> with the specified name.
		/// </summary>
		public C1DataTable this[string name]
		{
			get
			{
				InternalImpl.DiagramSession diagramSession = DiagramSession;
				if (diagramSession == null)
				{
					return null;
				}
				// Unlike IndexOf, which returns -1, the name indexer throws when the name is
				// missing, but still returns null when there is no session.
				int pos;
				if (_useCollection)
				{
					pos = diagramSession.FindEntityIndex(name, true);
				}
				else
				{
					pos = diagramSession.FindViewIndex(name, true);
				}
				if (pos == -1)
				{
					throw new ArgumentOutOfRangeException();
				}
				return this[pos];
			}
		}

		/// <summary>
		/// Gets the <see cref="C1DataTable"/> for the specified <see cref="C1.Data.SchemaObjects.BaseTable"/> from schema model.
		/// </summary>
		public C1DataTable this[C1.Data.SchemaObjects.BaseTable schemaTable]
		{
			get
			{
				InternalImpl.DiagramSession diagramSession = DiagramSession;
				if (diagramSession == null)
				{
					return null;
				}
				RowsetBase entity = null;
				// Each schema kind is matched only against the mode it belongs to; a table view in
				// entity mode or a simple table in view mode yields null.
				if (schemaTable is C1.Data.SchemaObjects.TableView && !_useCollection)
				{
					entity = diagramSession.FindViewRowset((C1.Data.SchemaObjects.TableView)schemaTable);
				}
				else if (schemaTable is C1.Data.SchemaObjects.SimpleTable && _useCollection)
				{
					entity = !_useCollection ? null : diagramSession.FindRowset((C1.Data.SchemaObjects.Table)(C1.Data.SchemaObjects.SimpleTable)schemaTable);
				}
				else if (schemaTable is C1.Data.SchemaObjects.CompositeTable && _useCollection)
				{
					// looking for the first compositetableview with table equals to schemaTable
					for (int i = 0; i < diagramSession.DiagramEntityCount; i++)
					{
						if (diagramSession.GetViewRowsetAt(i) is ComplexDiagramEntityRowset)
						{
							ComplexDiagramEntityRowset complexRowset = (ComplexDiagramEntityRowset)diagramSession.GetViewRowsetAt(i);
							if ((complexRowset.GetTable() as C1.Data.SchemaObjects.TableView).Table == schemaTable)
							{
								entity = complexRowset.ComplexEntity;
								break;
							}
						}
					}
				}
				if (entity != null)
				{
					return entity.GetExtendedTable();
				}
				else
				{
					return null;
				}
			}
		}

		internal InternalImpl.DiagramSession DiagramSession
		{
			get
			{
				if (_diagramSession != null)
				{
					return _diagramSession;
				}

				// Fetching the session may rebuild the data set structure as a side effect, except
				// while initializing or in design mode, where null is returned instead.
				if (!_ds.FilledWithSchema)
				{
					if (_ds.Initializing || _ds.InDesignMode)
					{
						return null;
					}
					_ds.RefreshStructure();
				}
				return _ds.DiagramSession;
			}
		}
	}
}
