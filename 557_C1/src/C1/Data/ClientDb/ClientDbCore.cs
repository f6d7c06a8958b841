// Written from their callers (557's client database, tables, cache, scopes, lookups and Entity Framework database):
// the client database's metadata (entity types and their properties), table groups, the scope's entity tracker,
// table requests and the query result adapters, which stand in no part. Only what the callers use is here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using C1.Data.ClientDb.Metadata;
using C1.LiveLinq;
using C1.LiveLinq.Listeners;
using C1.LiveLinq.Utils;

namespace C1.Data.ClientDb.Metadata
{
	/// <summary>
	/// An entity type of the client database: its CLR type and its properties.
	/// </summary>
	public abstract class ClientEntityType
	{
		ClientEntityPropertyCollection _properties;

		protected ClientEntityType(Type clrType, IClientMetadataWorkspace workspace)
		{
			ClrType = clrType;
			ClientMetadata = workspace;
		}

		public Type ClrType { get; private set; }

		/// <summary>Where the other entity types are found.</summary>
		public IClientMetadataWorkspace ClientMetadata { get; private set; }

		protected abstract IEnumerable<ClientEntityProperty> CreateProperties();

		public ClientEntityPropertyCollection Properties
		{
			get { return _properties ?? (_properties = new ClientEntityPropertyCollection(CreateProperties())); }
		}

		public IEnumerable<ClientEntityProperty> KeyProperties
		{
			get { return Properties.Where(p => p.IsKey); }
		}

		/// <summary>The entities the item refers to through its loaded navigation properties.</summary>
		public virtual IEnumerable<object> ExtractRelationships(object item)
		{
			foreach (var property in Properties.Where(p => p.IsNavigationProperty && p.IsLoaded(item)))
			{
				var value = property.GetValue(item);
				if (value == null)
					continue;
				if (property.IsCollection)
				{
					foreach (var related in (IEnumerable)value)
						yield return related;
				}
				else
					yield return value;
			}
		}

		/// <summary>The names of the item's properties changed since it was loaded; none where that is not kept.</summary>
		public virtual IEnumerable<string> GetModifiedProperties(object item)
		{
			return Enumerable.Empty<string>();
		}

		/// <summary>The scalar property that shows an entity as text (see ReflectionExtensions.TryChooseDisplayProperty).</summary>
		public bool TryChooseDisplayProperty(out ClientEntityProperty property)
		{
			PropertyInfo info;
			property = ClrType.TryChooseDisplayProperty(out info, false) ? Properties[info.Name] : null;
			return property != null && !property.IsNavigationProperty;
		}
	}

	/// <summary>The properties of an entity type, found by name (null for a name it lacks).</summary>
	public class ClientEntityPropertyCollection : ReadOnlyCollection<ClientEntityProperty>
	{
		public ClientEntityPropertyCollection(IEnumerable<ClientEntityProperty> properties)
			: base(properties.ToList())
		{
		}

		public ClientEntityProperty this[string name]
		{
			get { return this.FirstOrDefault(p => p.Name == name); }
		}
	}

	/// <summary>
	/// A property of an entity type: a scalar, or a navigation property to another entity (a reference or a
	/// collection).
	/// </summary>
	public abstract class ClientEntityProperty
	{
		readonly PropertyInfo _property;

		protected ClientEntityProperty(ClientEntityType declaringType, PropertyInfo property)
		{
			DeclaringType = declaringType;
			_property = property;
		}

		public ClientEntityType DeclaringType { get; private set; }

		public string Name
		{
			get { return _property.Name; }
		}

		public Type ClrDeclaringType
		{
			get { return DeclaringType.ClrType; }
		}

		public Type ClrPropertyType
		{
			get { return _property.PropertyType; }
		}

		public virtual bool IsKey
		{
			get { return _property.IsDefined(typeof(KeyAttribute), true); }
		}

		public virtual bool IsCollection
		{
			get { return ClrPropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(ClrPropertyType); }
		}

		/// <summary>Whether the property leads to an entity (or entities) of the client database.</summary>
		public bool IsNavigationProperty
		{
			get
			{
				var type = IsCollection ? ClrPropertyType.GetSequenceElementType() : ClrPropertyType;
				return type != null && DeclaringType.ClientMetadata.GetEntityType(type) != null;
			}
		}

		/// <summary>For a reference navigation property, the property that holds the referenced entity's key.</summary>
		public ClientEntityProperty NavigationPropertyKey
		{
			get { return GetNavigationPropertyKey(); }
		}

		protected virtual ClientEntityProperty GetNavigationPropertyKey()
		{
			return null;
		}

		/// <summary>Whether the item's value of the property is there to read (a navigation property may not be loaded).</summary>
		public virtual bool IsLoaded(object item)
		{
			return true;
		}

		public object GetValue(object item)
		{
			return _property.GetValue(item, null);
		}

		/// <summary>The ascending sort key of the property, as a remote query order key of its entity type.</summary>
		public object RemoteQueryOrderKey
		{
			get
			{
				var parameter = System.Linq.Expressions.Expression.Parameter(ClrDeclaringType, "x");
				var selector = System.Linq.Expressions.Expression.Lambda(System.Linq.Expressions.Expression.Property(parameter, _property), parameter);
				var function = Activator.CreateInstance(typeof(C1.LiveLinq.Expressions.Function<,>).MakeGenericType(ClrDeclaringType, ClrPropertyType), selector);
				return Activator.CreateInstance(typeof(RemoteOrderKey<,>).MakeGenericType(ClrDeclaringType, ClrPropertyType), function, true);
			}
		}
	}
}

namespace C1.Data.ClientDb
{
	/// <summary>
	/// The tables of one entity type in a client database. It follows its entities' property changes, and tells
	/// the tables and the dependencies registered on a property of them.
	/// </summary>
	public abstract class ClientTableGroup : IEnumerable, IDisposable
	{
		readonly List<ClientTable> _tables = new List<ClientTable>();
		readonly Dictionary<string, Action<object>> _dependencies = new Dictionary<string, Action<object>>();

		protected ClientTableGroup(ClientDatabase database, ClientEntityType entityType)
		{
			Database = database;
			EntityType = entityType;
		}

		public ClientDatabase Database { get; private set; }

		public ClientEntityType EntityType { get; private set; }

		public IEnumerable<ClientTable> Tables
		{
			get { return _tables; }
		}

		/// <summary>Adds the table to the group and to the database's tables by query.</summary>
		internal void AddTableCore(ClientTable table)
		{
			_tables.Add(table);
			Database.TablesByQuery[table.BaseQuery] = table;
		}

		/// <summary>The table the group's entities are shown from by default.</summary>
		public abstract ClientTable DefaultTableCore { get; }

		public ClientTable DefaultTable
		{
			get { return DefaultTableCore; }
		}

		public bool Disposed { get; private set; }

		public virtual void Dispose()
		{
			Disposed = true;
			ClearListener();
		}

		/// <summary>Calls onChanged with an entity of the group whenever its named property changes, until disposed.</summary>
		public IDisposable AddDependency(string propertyName, Action<object> onChanged)
		{
			Action<object> handlers;
			_dependencies.TryGetValue(propertyName, out handlers);
			_dependencies[propertyName] = handlers + onChanged;
			return Disposable.Create(() =>
			{
				Action<object> current;
				if (_dependencies.TryGetValue(propertyName, out current))
					_dependencies[propertyName] = current - onChanged;
			});
		}

		protected void OnEntityPropertyChanged(object entity, string propertyName)
		{
			Action<object> handlers;
			if (propertyName != null && _dependencies.TryGetValue(propertyName, out handlers) && handlers != null)
				handlers(entity);
		}

		public abstract void StartListening(object entity);
		public abstract void StopListening(object entity);
		public abstract void ClearListener();

		protected abstract IEnumerator GetEnumeratorCore();

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumeratorCore();
		}
	}

	public abstract class ClientTableGroup<T> : ClientTableGroup
	{
		readonly PropertyChangeListener<T> _listener = PropertyChangeListener<T>.CreateDefault();
		readonly HashSet<object> _listened = new HashSet<object>();
		ClientTable<T> _defaultTable;

		protected ClientTableGroup(ClientDatabase database, ClientEntityType entityType)
			: base(database, entityType)
		{
			_listener.PropertyChanged += OnPropertyChanged;
		}

		void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var entity = (T)sender;
			var names = e.PropertyName == null ? new string[0] : new[] { e.PropertyName };
			foreach (ClientTable<T> table in Tables)
				table.NotifyEntityModified(entity, names);
			OnEntityPropertyChanged(sender, e.PropertyName);
		}

		public virtual void AddTable(ClientTable<T> table)
		{
			AddTableCore(table);
		}

		internal void AddTable(ClientTable table)
		{
			AddTable((ClientTable<T>)table);
		}

		/// <summary>Whether the table may be the group's default table.</summary>
		internal abstract bool b(ClientTable<T> table);

		/// <summary>The default table: the one set, else the first that may be it.</summary>
		public new ClientTable<T> DefaultTable
		{
			get { return _defaultTable ?? Tables.Cast<ClientTable<T>>().FirstOrDefault(b); }
			protected set { _defaultTable = value; }
		}

		public override ClientTable DefaultTableCore
		{
			get { return DefaultTable; }
		}

		public override void StartListening(object entity)
		{
			if (entity is T && _listened.Add(entity))
				_listener.StartListening((T)entity);
		}

		public override void StopListening(object entity)
		{
			if (entity is T && _listened.Remove(entity))
				_listener.StopListening((T)entity);
		}

		public override void ClearListener()
		{
			_listened.Clear();
			_listener.Clear();
		}

		/// <summary>All the entities of the group's tables.</summary>
		protected abstract IEnumerable<T> EnumerateAll();

		protected override IEnumerator GetEnumeratorCore()
		{
			return EnumerateAll().GetEnumerator();
		}
	}

	/// <summary>
	/// What a scope keeps alive in the cache: the entities (or collections of them) and the entity types it holds
	/// references to, each counted.
	/// </summary>
	internal class EntityTracker
	{
		readonly Dictionary<object, int> _entities = new Dictionary<object, int>();
		readonly Dictionary<Type, int> _types = new Dictionary<Type, int>();

		static void Add<TKey>(Dictionary<TKey, int> counts, TKey key)
		{
			int count;
			counts.TryGetValue(key, out count);
			counts[key] = count + 1;
		}

		static bool Release<TKey>(Dictionary<TKey, int> counts, TKey key)
		{
			int count;
			if (!counts.TryGetValue(key, out count))
				return false;
			if (count > 1)
				counts[key] = count - 1;
			else
				counts.Remove(key);
			return true;
		}

		public void AddRef(object entity)
		{
			Argument.NotNull(entity, "entity");
			Add(_entities, entity);
		}

		public bool Release(object entity)
		{
			return entity != null && Release(_entities, entity);
		}

		public void AddRefByType(Type entityType)
		{
			Argument.NotNull(entityType, "entityType");
			Add(_types, entityType);
		}

		public bool ReleaseByType(Type entityType)
		{
			return entityType != null && Release(_types, entityType);
		}

		public IEnumerable<object> TrackedEntities
		{
			get { return _entities.Keys; }
		}

		public IEnumerable<Type> TrackedTypes
		{
			get { return _types.Keys; }
		}
	}

	/// <summary>A request to a client table: a query, and whether rows already in the cache may serve it.</summary>
	public class ClientTableRequest<T>
	{
		public ClientTableRequest(ClientQuery<T> query, bool ignoreCache = false)
		{
			Query = query;
			IgnoreCache = ignoreCache;
		}

		public ClientQuery<T> Query { get; private set; }

		/// <summary>True: the query goes to the server even where cached rows would serve it.</summary>
		public bool IgnoreCache { get; private set; }

		public ClientTableRequest<T> WithQuery(ClientQuery<T> query)
		{
			return new ClientTableRequest<T>(query, IgnoreCache);
		}

		public static implicit operator ClientTableRequest<T>(ClientQuery<T> query)
		{
			return new ClientTableRequest<T>(query);
		}
	}

	/// <summary>
	/// Client query results made from others: a wrapper over one that may be replaced (kx), the results shared from
	/// one cached result (ky), a cancelled result (c), a result's items as an observable collection (d) and a plain
	/// result given a query (a). The names are the callers'.
	/// </summary>
	internal static class QueryResultAdapter
	{
		/// <summary>A result that stands for another (Inner), which may be replaced.</summary>
		internal abstract class kx<T> : IClientQueryResult<T>
		{
			IClientQueryResult<T> _inner;
			Action _finishedHandlers;
			bool _finished;

			protected kx(IClientQueryResult<T> inner)
			{
				Inner = inner;
			}

			protected IClientQueryResult<T> Inner
			{
				get { return _inner; }
				set
				{
					if (_inner == value)
						return;
					if (_inner != null)
					{
						_inner.Finished -= OnInnerFinishedHandler;
						_inner.Invalidated -= OnInnerInvalidated;
						_inner.TotalItemCountChanged -= OnInnerTotalItemCountChanged;
					}
					_inner = value;
					_inner.Invalidated += OnInnerInvalidated;
					_inner.TotalItemCountChanged += OnInnerTotalItemCountChanged;
					_inner.Finished += OnInnerFinishedHandler;
				}
			}

			void OnInnerFinishedHandler()
			{
				// a result made over an already finished one calls this in its constructor, before it is ready
				if (_inner != null)
					OnInnerFinished();
			}

			void OnInnerInvalidated()
			{
				var handler = Invalidated;
				if (handler != null)
					handler();
			}

			void OnInnerTotalItemCountChanged()
			{
				var handler = TotalItemCountChanged;
				if (handler != null)
					handler();
			}

			/// <summary>Runs when the inner result finishes: this one finishes too.</summary>
			protected virtual void OnInnerFinished()
			{
				if (_finished)
					return;
				_finished = true;
				var handlers = _finishedHandlers;
				_finishedHandlers = null;
				if (handlers != null)
					handlers();
			}

			public virtual QueryResultState State { get { return _inner.State; } }
			public virtual ReadOnlyCollection<T> Items { get { return _inner.Items; } }
			public virtual int TotalItemCount { get { return _inner.TotalItemCount; } }
			public virtual Exception Error { get { return _inner.Error; } }
			public virtual IEnumerable<ValidationResult> ValidationErrors { get { return _inner.ValidationErrors; } }
			public virtual ClientQuery<T> Query { get { return _inner.Query; } }
			public virtual bool IsValid { get { return _inner.IsValid; } }

			public virtual event NotifyCollectionChangedEventHandler ItemsChanged
			{
				add { _inner.ItemsChanged += value; }
				remove { _inner.ItemsChanged -= value; }
			}

			public event Action TotalItemCountChanged;
			public event Action Invalidated;

			public event Action Finished
			{
				add
				{
					if (_finished)
						value();
					else
						_finishedHandlers += value;
				}
				remove { _finishedHandlers -= value; }
			}

			public virtual void Cancel()
			{
				_inner.Cancel();
			}
		}

		/// <summary>
		/// Hands out results that share one result (a()); each may be cancelled alone. When every one handed out
		/// is cancelled before the shared result finishes, the shared result is cancelled and Released raised.
		/// </summary>
		internal class ky<T>
		{
			readonly IClientQueryResult<T> _shared;
			int _live;

			public ky(IClientQueryResult<T> shared)
			{
				_shared = shared;
			}

			public event Action Released;

			public IClientQueryResult<T> a()
			{
				_live++;
				return new Shared(this);
			}

			void OnCancelled()
			{
				if (--_live > 0 || _shared.State != QueryResultState.Pending)
					return;
				_shared.Cancel();
				var released = Released;
				if (released != null)
					released();
			}

			class Shared : kx<T>
			{
				readonly ky<T> _owner;
				bool _cancelled;

				public Shared(ky<T> owner)
					: base(owner._shared)
				{
					_owner = owner;
				}

				public override void Cancel()
				{
					if (_cancelled || State != QueryResultState.Pending)
						return;
					_cancelled = true;
					_owner.OnCancelled();
				}
			}
		}

		/// <summary>A finished, cancelled result of the query.</summary>
		internal static IClientQueryResult<T> c<T>(ClientQuery<T> query)
		{
			return new Plain<T>(QueryResults.ErrorResult<T>(null, null, true), query);
		}

		/// <summary>The result's items as a collection that follows them.</summary>
		internal static INotifyCollectionChanged d<T>(IClientQueryResult<T> result)
		{
			var items = new ObservableCollection<T>();
			Action sync = () =>
			{
				if (result.State == QueryResultState.Success)
					items.SyncOnce(result.Items);
			};
			result.ItemsChanged += (s, e) => sync();
			result.Finished += sync;
			return new ReadOnlyObservableCollection<T>(items);
		}

		/// <summary>A plain result given its query; invalidate marks it no longer valid.</summary>
		internal static IClientQueryResult<T> a<T>(IQueryResult<T> result, ClientQuery<T> query, out Action invalidate)
		{
			var plain = new Plain<T>(result, query);
			invalidate = plain.Invalidate;
			return plain;
		}

		class Plain<T> : QueryResults.DelegatingQueryResult<T>, IClientQueryResult<T>
		{
			public Plain(IQueryResult<T> inner, ClientQuery<T> query)
				: base(inner)
			{
				Query = query;
				IsValid = true;
			}

			public ClientQuery<T> Query { get; private set; }
			public bool IsValid { get; private set; }
			public event NotifyCollectionChangedEventHandler ItemsChanged { add { } remove { } }
			public event Action TotalItemCountChanged { add { } remove { } }
			public event Action Invalidated;

			public void Invalidate()
			{
				if (!IsValid)
					return;
				IsValid = false;
				var handler = Invalidated;
				if (handler != null)
					handler();
			}
		}
	}
}

namespace C1.Data.Transactions
{
	/// <summary>Changes made inside a scope of the transaction belong to it.</summary>
	public interface ITransaction
	{
		IDisposable Scope();
	}

	/// <summary>
	/// A transaction over the cache's changed entities: the values each item of the change list had before its
	/// first change inside a scope are kept; Rollback puts them back, Commit forgets them.
	/// </summary>
	public class ClientTransaction : ITransaction
	{
		readonly IObservableList _source;
		readonly Dictionary<object, object> _originalValues = new Dictionary<object, object>();
		int _scopes;
		Dictionary<object, object> _snapshot;

		internal ClientTransaction(IObservableList source)
		{
			_source = source;
		}

		public IDisposable Scope()
		{
			if (_scopes++ == 0)
				_snapshot = _source.ToDictionary(item => item, item => _source.Resolve(item));
			return Disposable.Create(() =>
			{
				if (--_scopes > 0)
					return;
				// the items whose values differ from the snapshot were changed inside the scope
				foreach (var pair in _snapshot)
					if (!_originalValues.ContainsKey(pair.Key) && !ValuesEqual(pair.Value, _source.Resolve(pair.Key)))
						_originalValues[pair.Key] = pair.Value;
				_snapshot = null;
			});
		}

		static bool ValuesEqual(object a, object b)
		{
			var x = a as object[];
			var y = b as object[];
			return x != null && y != null ? x.SequenceEqual(y) : Equals(a, b);
		}

		public void Rollback()
		{
			foreach (var pair in _originalValues)
				_source.Replace(pair.Key, pair.Value);
			_originalValues.Clear();
		}

		public void Commit()
		{
			_originalValues.Clear();
		}
	}
}
