/*
 * Base for a table that belongs to one table group and serves one base query, and it exposes its
 * entities only through non-generic enumeration. The database, the entity type and the disposal
 * state all come from the group, so a table counts as disposed as soon as its group is.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using C1.LiveLinq;
using C1.LiveLinq.Utils;
using C1.Data.ClientDb.Metadata;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace C1.Data.ClientDb
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ClientTable : IEnumerable
	{
		internal abstract void InvalidateQueriesFor(IEnumerable<object> updatedEntities);
		internal abstract void InvalidateAllQueries();
		public abstract void Repair();
		public abstract void AddEntity(object entity);

		public ClientTableGroup Group { get; private set; }
		protected ClientDatabase Database { get { return Group.Database; } }
		public ClientEntityType EntityType { get { return Group.EntityType; } }
		public BaseQuery BaseQuery { get; private set; }

		public ClientTable(ClientTableGroup group, BaseQuery baseQuery)
		{
			this.Group = group;
			this.BaseQuery = baseQuery;
		}

		internal bool IsDisposed { get { return Group.Disposed; } }

		protected void CheckDisposed()
		{
			// Throws with the base type's name, not the name of the concrete subclass.
			if (IsDisposed)
				throw new ObjectDisposedException(typeof(ClientTable).Name);
		}

		protected abstract IEnumerator GetEnumeratorCore();
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumeratorCore();
		}
	}
}
