/*
 * Holds one table group per entity CLR type and one table per base query, and creates both lazily
 * when a table is asked for. GetTable checks the type, then finds or creates the group through a
 * reflected generic call. It then builds the table for the query and adds it to that group. Repair
 * scopes nest by a counter, so Repair runs once when the outermost scope ends. RegisterDependent
 * links change notifications along a property path across table groups.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using System.Reflection;
using C1.LiveLinq.Utils;
using C1.Data.ClientDb.Metadata;

namespace C1.Data.ClientDb
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public abstract class ClientDatabase : IDisposable, IRepairable, IClientMetadataWorkspace
	{
		Dictionary<Type, ClientTableGroup> tableGroups = new Dictionary<Type, ClientTableGroup>();
		protected IEnumerable<ClientTableGroup> TableGroups { get { return tableGroups.Values; } }

		/// <summary>
		/// Keyed by the subclasses' BaseQuery equality and hash, so two equal query objects share
		/// one table.
		/// </summary>
		internal Dictionary<BaseQuery, ClientTable> TablesByQuery = new Dictionary<BaseQuery, ClientTable>();
		public IEnumerable<ClientTable> Tables { get { return TablesByQuery.Values; } }

		protected ClientDatabase()
		{
		}

		protected abstract ClientTableGroup<T> CreateTableGroupCore<T>();
		protected abstract ClientTable<T> CreateTable<T>(ClientTableGroup<T> tableGroup, BaseQuery<T> baseQuery);

		public bool IsDisposed { get; private set; }

		public virtual void Dispose()
		{
			IsDisposed = true;

			foreach (var tg in TableGroups)
				tg.Dispose();
		}

		internal void ThrowIfDisposed()
		{
			if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
		}

		/// <summary>
		/// Resolved once by name. MakeGenericMethod closes it over a runtime Type, which lets
		/// GetOrCreateTableGroup call the generic factory without a compile-time T.
		/// </summary>
		static MethodInfo CreateTableGroupM = typeof(ClientDatabase).GetMethod("CreateTableGroup", BindingFlags.Instance | BindingFlags.NonPublic);

		internal ClientTableGroup<T> CreateTableGroup<T>()
		{
			return CreateTableGroupCore<T>();
		}

		/// <summary>
		/// Proxy types are first mapped to their entity type. An invalid type yields null, and with
		/// create false a group that does not exist yet also yields null instead of being created.
		/// </summary>
		internal ClientTableGroup GetOrCreateTableGroup(Type type, bool create = true)
		{
			type = StripProxyType(type);
			if (!IsValidEntityType(type))
				return null;

			ClientTableGroup tableGroup;
			if (!tableGroups.TryGetValue(type, out tableGroup) && create)
			{
				tableGroup = (ClientTableGroup)CreateTableGroupM.MakeGenericMethod(type).Invoke(this, null);
				tableGroups[type] = tableGroup;
			}
			return tableGroup;
		}


		public virtual bool IsValidEntityType(Type clrType)
		{
			// Rejects primitives, every value type and any type declared in this library's own
			// assembly.
			return !clrType.IsPrimitive && !clrType.IsValueType && clrType.Assembly != typeof(ClientDatabase).Assembly;
		}

		protected virtual Type StripProxyType(Type type)
		{
			return type;
		}

		public ClientEntityType GetEntityType(Type clrType)
		{
			clrType = StripProxyType(clrType);
			if (!IsValidEntityType(clrType))
				return null;

			return this.GetOrCreateTableGroup(clrType).EntityType;
		}

		public ClientTable<T> GetTable<T>(BaseQuery<T> baseQuery)
		{
			ThrowIfDisposed();

			if (!IsValidEntityType(typeof(T)))
				throw new InvalidOperationException(StringExtensions.InvariantFormat(EMData.ClientDb_InvalidEntityType, typeof(T)));

			ClientTable table;
			if (!TablesByQuery.TryGetValue(baseQuery, out table))
			{
				var tableGroup = (ClientTableGroup<T>)GetOrCreateTableGroup(typeof(T));
				if (!TablesByQuery.TryGetValue(baseQuery, out table))
				{
					table = CreateTable(tableGroup, baseQuery);
					tableGroup.AddTable(table);
				}
			}
			return (ClientTable<T>)table;
		}


		public IEnumerable<ClientTable> FindTables(Type entityType)
		{
			entityType = StripProxyType(entityType);
			ClientTableGroup tg;
			if (tableGroups.TryGetValue(entityType, out tg))
				return tg.Tables;
			return Enumerable.Empty<ClientTable>();
		}

		public abstract void InvalidateQueriesFor(IList<object> entities);

		internal bool IsRepairing
		{
			get { return repairDepth > 0; }
		}

		/// <summary>
		/// Each call raises the depth by one. Disposing a scope runs Repair only when it is the
		/// outermost one (depth 1), so nested scopes defer the work to the end. The finally lowers
		/// the depth even when Repair throws.
		/// </summary>
		internal IDisposable BeginRepairScope()
		{
			repairDepth++;
			return Disposable.Create(() =>
			{
				try
				{
					if (repairDepth == 1)
						Repair();
				}
				finally
				{
					repairDepth--;
				}
			});
		}

		int repairDepth;

		#region AD-HOC
		public virtual void Repair()
		{
			ThrowIfDisposed();

			foreach (var t in Tables)
			{
				t.Repair();
			}
		}
		#endregion

		internal void RefreshTables()
		{
			if (IsDisposed)
				return;

			foreach (var t in Tables)
			{
				t.InvalidateAllQueries();
			}
		}

		/// <summary>
		/// For a path [A.b, B.c, C.d], this watches c on B entities and calls onChanged for every
		/// loaded A whose b equals the changed B or, for a collection, contains it. The recursion
		/// at startAt 1 watches d on C and feeds the matching B entities into the level-0 handler.
		/// The path needs at least startAt + 2 entries, and the returned disposable covers every
		/// dependency registered.
		/// </summary>
		public IDisposable RegisterDependent(ClientEntityProperty[] propertyPath, Action<object> onChanged, int startAt = 0)
		{
			var prop = propertyPath[startAt];

			var tableGroup = this.GetOrCreateTableGroup(prop.ClrDeclaringType);
			Action<object> ignoreEntityContextUpdate = (x =>
			{
				foreach (var o in (System.Collections.IEnumerable)tableGroup)
				{
					if (!prop.IsLoaded(o))
						continue;

					var propValue = prop.GetValue(o);
					var collection = propValue as System.Collections.IEnumerable;
					if (prop.IsCollection && collection != null)
					{
						if (!collection.Cast<object>().Contains(x))
							continue;
					}
					else if (!Object.Equals(x, propValue))
						continue;

					onChanged(o);
				}
			});

			var nextProp = propertyPath[startAt + 1];

			var res = this.GetOrCreateTableGroup(nextProp.ClrDeclaringType).AddDependency(nextProp.Name, ignoreEntityContextUpdate);

			if (startAt + 2 < propertyPath.Length)
				res = Disposable.Concat(res, RegisterDependent(propertyPath, ignoreEntityContextUpdate, startAt + 1));

			return res;
		}
	}
}
