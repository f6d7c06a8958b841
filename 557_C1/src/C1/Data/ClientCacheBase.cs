/*
 * Provides the base for a client-side entity cache. Subclasses supply the database, entity pruner,
 * transaction source and save/reject logic through the abstract members, and this class wraps them
 * with disposal checks. Scopes are held through weak references. When that reference list loses
 * entries, a cleanup is posted to the current synchronization context. The cleanup forces a
 * garbage collection, compacts the scope list and prunes entities that are no longer used. The
 * database is created lazily on first access, and both disposal and the disposed check go through
 * it.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.Data.ClientDb;
using C1.Data.Transactions;
using C1.LiveLinq.DataStructures;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;

namespace C1.Data
{
	public abstract class ClientCacheBase : IDisposable, INotifyPropertyChanged
	{
		private WeakCollection<ClientScope> _scopes;
		private ClientDatabase _database;
		private CacheEntityPruner _sweeper;
		private bool _collecting;
		private IObservableList _transactionSource;

		internal abstract object InternalContext { get; }

		internal abstract ClientDatabase CreateClientDatabase();

		internal abstract CacheEntityPruner CreateCacheSweeper();

		internal abstract IObservableList CreateTransactionSource();

		internal abstract IDisposable SaveChangesCore(Action<Exception> onError = null);

		internal abstract void RejectChangesCore();

		internal ClientCacheBase()
		{
			var references = new ObservableCollection<WeakReference>();
			// Removals and resets of the weak-reference list mean scopes have died, so a cleanup
			// is scheduled to prune their entities.
			references.CollectionChanged += (s, e) =>
			{
				if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Reset)
				{
					// Scopes.Collect inside CleanupCache itself removes references; without this
					// guard each cleanup would post another one.
					if (!_collecting)
						Synced.PostToCurrentSyncContextIfAny(new Action(CleanupCache));
				}
			};
			Scopes = new WeakCollection<ClientScope>(false, references);
			Sweeper = CreateCacheSweeper();
		}

		void IDisposable.Dispose()
		{
			Database.Dispose();
		}

		private void ThrowIfDisposed()
		{
			// Reading Database here creates the database if it does not exist yet, so a never-used
			// cache counts as not disposed.
			if (Database.IsDisposed)
				throw new ObjectDisposedException(GetType().Name);
		}

		internal WeakCollection<ClientScope> Scopes
		{
			get { return _scopes; }
			private set { _scopes = value; }
		}

		internal void AddScope(ClientScope scope)
		{
			Scopes.Add(scope);
		}

		internal void RemoveScope(ClientScope scope)
		{
			Scopes.Remove(scope);
		}

		public ClientScope CreateScope()
		{
			ThrowIfDisposed();
			return CreateScopeCore();
		}

		internal virtual ClientScope CreateScopeCore()
		{
			return new ClientScope(this);
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ClientDatabase Database
		{
			get
			{
				if (_database == null)
					_database = CreateClientDatabase();
				return _database;
			}
		}

		public void Clear()
		{
			ThrowIfDisposed();
			Database.RefreshTables();
		}

		public void Refresh()
		{
			foreach (ClientScope scope in Scopes)
				scope.RaiseRefreshNeeded();
		}

		internal CacheEntityPruner Sweeper
		{
			get { return _sweeper; }
			private set { _sweeper = value; }
		}

		public void CleanupCache()
		{
			ThrowIfDisposed();
			if (_collecting)
				return;

			_collecting = true;
			try
			{
				// Collecting and waiting for finalizers first clears the weak references of
				// unreachable scopes, so Scopes.Collect can drop them.
				GC.Collect();
				GC.WaitForPendingFinalizers();
				Scopes.Collect();
			}
			finally
			{
				_collecting = false;
			}
			// Pruning runs after the flag is reset, so any removal events it triggers can schedule
			// a later cleanup again.
			Sweeper.PruneUnusedEntities();
		}

		public ClientTransaction CreateTransaction()
		{
			ThrowIfDisposed();
			if (_transactionSource == null)
				_transactionSource = CreateTransactionSource();
			return new ClientTransaction(_transactionSource);
		}

		public void BulkChanges(Action makeChanges)
		{
			ThrowIfDisposed();
			// Changes run inside a repair scope so the database can treat the batch as one unit
			// when the scope is disposed.
			Trampoline.Current.EnsureRunning(() =>
			{
				using (Database.BeginRepairScope())
				{
					makeChanges();
				}
			});
		}

		internal IDisposable BeginBulkChanges()
		{
			IDisposable bulkChanges = Database.BeginRepairScope();
			return Disposable.Create(() =>
			{
				bulkChanges.Dispose();
				// The transaction source is refreshed only after the repair scope closes, and only
				// if CreateTransaction has already built one.
				if (_transactionSource != null)
					_transactionSource.Refresh();
			});
		}

		public void SaveChanges()
		{
			ThrowIfDisposed();
			Trampoline.Current.EnsureRunning<IDisposable>(() => SaveChangesCore(null));
		}

		public void RejectChanges()
		{
			ThrowIfDisposed();
			RejectChangesCore();
		}

		private event PropertyChangedEventHandler PropertyChanged;

		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { PropertyChanged += value; }
			remove { PropertyChanged -= value; }
		}

		internal void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, e);
		}
	}
}
