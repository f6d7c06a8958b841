/*
 * Defines the identity of a base query. Subclasses supply equality and hashing so a query can key
 * the table dictionary in ClientDatabase. The generic form reports T as its entity type and
 * exposes a remote query.
 */
using System;
using System.ComponentModel;

namespace C1.Data.ClientDb
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BaseQuery : IEquatable<BaseQuery>
	{
		public abstract Type EntityType { get; }
		public abstract bool Equals(BaseQuery other);
		public abstract override int GetHashCode();

		public ClientDatabase Database { get; private set; }

		public BaseQuery(ClientDatabase db)
		{
			Database = db;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as BaseQuery);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BaseQuery<T> : BaseQuery
	{
		public abstract IRemoteQuery<T> Query { get; }

		public override Type EntityType
		{
			get { return typeof(T); }
		}

		public BaseQuery(ClientDatabase db)
			: base(db)
		{
		}
	}
}
