/*
 * Holds the context, client cache and change-tracking scope that a data source shares with all of
 * its view sources, and runs their shared lifecycle. BeginInit/EndInit nest; the outermost EndInit
 * reads the property bag and creates the context before the view sources finish initialising. The
 * context is created lazily on first access, either from ObjectContextType or from a type name
 * looked up in the running WPF Application's assembly, and the cache comes from a per-type global
 * registry. Setting the cache resets every view source and replaces the scope, whose refresh
 * requests reload all views. Save, reject, load and refresh calls are fanned out to every view
 * source, and a timer can refresh them periodically.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;
using C1.LiveLinq;
using C1.LiveLinq.Utils;
using C1.Data.DataSource;
using C1.LiveLinq.Threading;

namespace C1.Data
{
	/// <summary>
	/// The base class for all (db technology specific) scopes that are shared by a data source and
	/// its associated ViewSources. The scope defines
	/// the ObjectContext, ClientCache and ClientScope to be used that define the cache and the
	/// change tracking scope.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class C1DataSourceScope
	{
		private IC1DataSource _dataSource;
		private Type _ctxtType;
		private object _ctxtObj;
		private ClientCacheBase _cache;
		private ClientScope _scope;
		/// <summary>
		/// Counts nested BeginInit calls. Only the call that brings it back to zero ends
		/// initialisation.
		/// </summary>
		private int _beginInitDepth;
		/// <summary>
		/// Holds the handle returned by SaveChangesCore while a save is still pending, and is null
		/// when idle. SaveChanges refuses to start while it is set.
		/// </summary>
		private IDisposable _savingChanges;

		protected abstract object GetContext(ClientCacheBase cache);
		protected abstract ClientCacheBase GetGlobalContext(Type ctxtType);
		protected virtual void InitFromPropertyBag()
		{
		}

        /// <summary>
        /// A context type name that is used only while ObjectContextType is null. An empty string
        /// means no name.
        /// </summary>
        private string _ctxtTypeName = string.Empty;

		protected C1DataSourceScope(IC1DataSource dataSource)
		{
			this._dataSource = dataSource;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int BeginInitDepth { get { return _beginInitDepth; } }
		/// <summary>
		/// Returns true only for the outermost call. For example, two calls return true and then
		/// false, leaving the depth at 2.
		/// </summary>
		public bool BeginInit()
		{
			bool isRoot = _beginInitDepth == 0;

			foreach (ISupportInitialize s in this._dataSource.ViewSources)
			{
				s.BeginInit();
			}
			_beginInitDepth++;

			return isRoot;
		}

		public bool EndInit()
		{
			// Only the outermost EndInit (depth 1) loads settings and creates the context. This
			// happens before the view sources' own EndInit, so they see the finished context.
			if (_beginInitDepth == 1)
			{
				this._dataSource.InitFromPropertyBag();

                CreateContextIfNeeded();
			}
				
			foreach (ISupportInitialize s in this._dataSource.ViewSources)
			{
				s.EndInit();
			}
			_beginInitDepth--;
			// With a depth of 2, the first EndInit returns false and the second returns true.
			return this._beginInitDepth == 0;
		}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Type ObjectContextType { get { return _ctxtType; }
			set
			{
				if (value == _ctxtType) return;
                // Drops the old context object, but _cache is kept, so CreateContextIfNeeded
                // builds nothing new while a cache is already set.
                _ctxtObj = null;
                _ctxtType = value;

				// An explicit type takes precedence, so a stored type name is cleared.
				if (value != null) _ctxtTypeName = string.Empty;
			} }
	    internal string ObjectContextTypeName
	    {
	        get { return _ctxtTypeName; } 
	        set
	        {
                if (value == null) value = string.Empty;
	            if (value == _ctxtTypeName) return;
	            _ctxtTypeName = value;

                // Null is stored as empty. A non-empty name drops the current context object so it
                // can be rebuilt from the name.
                if (value != string.Empty) _ctxtObj = null;
            }
	    }

        [Browsable(false)]
	    [EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object ObjectContext { get { CreateContextIfNeeded(); return _ctxtObj; } }

		private void CreateContextIfNeeded()
		{
			// Does nothing in design mode or once a context or cache exists, so repeated property
			// reads are cheap.
			if (_ctxtObj == null && _cache == null && !Util.DesignTime.IsInDesignMode)
			{
				// GetType is called with throwOnError true, so an unknown name throws instead of
				// leaving the type null.
				if (_ctxtType == null && !string.IsNullOrEmpty(_ctxtTypeName) && HasApplication())
					_ctxtType = ApplicationType(_ctxtTypeName);
				// Assigning ClientCache runs its setter, which derives the context object and
				// creates the scope.
				if (_ctxtType != null)
					ClientCache = GetGlobalContext(_ctxtType);
			}
		}

		// WPF's Application is read in these methods of their own, so this scope's other work runs where WPF's
		// PresentationFramework is not (Mono): a method that names it fails to compile there
		static bool HasApplication()
		{
			return Application.Current != null;
		}

		static Type ApplicationType(string name)
		{
			return Application.Current.GetType().Assembly.GetType(name, true);
		}

	    [EditorBrowsable(EditorBrowsableState.Never)]
		public ClientCacheBase ClientCache { get { CreateContextIfNeeded(); return _cache; }
			set
			{
				// Provides the sharing of ClientCache with C1DataSorce and C1ViewSource simultaneously
                if (value == _cache) return;

				this._cache = value;
				// The context object is derived from the cache by the technology-specific
				// subclass.
				this._ctxtObj = value != null ? GetContext(value) : null;

                foreach (ClientViewSource src in _dataSource.ViewSources)
				{
					// Detaches every view source from views built on the previous cache.
					if (src.BaseView != null) src.BaseView = null;
				}

				if (this._scope != null)
				{
					// Unsubscribes before disposing, so the old scope can no longer trigger
					// refreshes.
					this._scope.RefreshRequested -= this.OnRefreshNeeded;
					this._scope.Dispose();
				}

				this._scope = value != null ? value.CreateScope() : null;
				if (this._scope != null) this._scope.RefreshRequested += this.OnRefreshNeeded;

				foreach (ClientViewSource src in _dataSource.ViewSources)
				{
					// Runs after the new scope exists, so each view source re-evaluates against
					// the current cache.
					src.ComputeIsClientView(false);
				}
			}
		}

		/// <summary>
		/// Refresh requests raised by the scope count as explicit refreshes.
		/// </summary>
		private void OnRefreshNeeded()
		{
			Refresh(true);
		}

		public ClientScope ClientScope { get { CreateContextIfNeeded(); return this._scope; } }

		public void RejectChanges()
		{
			if(Util.DesignTime.IsInDesignMode)
				return;
			if (ClientCache == null) throw new InvalidOperationException(EMData.C1DataSourceBase_NoClientCache);

			// Each view's refresh is deferred while the cache rejects changes. The finally block
			// releases every deferral, even when RejectChanges throws.
			List<IDisposable> deferRs = new List<IDisposable>();
			try
			{
				foreach (ClientViewSource vs in _dataSource.ViewSources)
				{
					var view = vs.DataView;
					// Pending adds and edits are cancelled first, so the half-edited item does not
					// survive the reject.
					if(view.IsAddingNew) view.CancelNew();
					if(view.IsEditingItem) view.CancelEdit();

					deferRs.Add(view.DeferRefresh());
				}

				ClientCache.RejectChanges();
			}
			finally
			{
				foreach (var r in deferRs)
				{
					r.Dispose();
				}

			}
		}

		public bool IsSavingChanges { get { return _savingChanges != null; } }

		public void SaveChanges()
		{
			if(Util.DesignTime.IsInDesignMode) return;

			// Only one save can be pending at a time.
			if (_savingChanges != null) throw new InvalidOperationException();

			if (ClientCache == null) throw new InvalidOperationException(EMData.C1DataSourceBase_NoClientCache);

			// Commit changes associated with child-level views
			foreach (ClientViewSource vs in _dataSource.ViewSources)
			{
				var view = vs.DataView;
				// Open adds and edits are committed, so they are included in the save.
				if (view.IsAddingNew) view.CommitNew();
				if (view.IsEditingItem) view.CommitEdit();
			}

            var args = new System.ComponentModel.CancelEventArgs();
			OnSavingChanges(args);
			// A SavingChanges handler can cancel the save before anything reaches the backend.
			if (args.Cancel) return;

			bool finished = false;

			// The completion callback can run synchronously inside SaveChangesCore or later. The
			// finished flag tells the two cases apart.
			Action<Exception> onSaved = (ex) =>
			{
				finished = true;
				this._savingChanges = null;
				this.OnSavedChanges(ex);
            };

			try
			{
			    IDisposable transaction = ClientCache.SaveChangesCore(onSaved);

			    // The transaction is kept only when completion is still pending. If the callback
			    // already ran, _savingChanges stays null.
			    if (!finished)
			        this._savingChanges = transaction;
			}
			catch (Exception ex)
			{ // synchronous exception from backend together with onSaved() 
				// SaveChangesCore threw synchronously, so the callback is run here with the
				// exception to report it.
				onSaved(ex);
			}
		}

		public event EventHandler<System.ComponentModel.CancelEventArgs> SavingChanges;

		void OnSavingChanges(System.ComponentModel.CancelEventArgs e)
		{
			if (SavingChanges != null)
				SavingChanges(_dataSource, e);
		}
		public event EventHandler<SavedChangesEventArgs> SavedChanges;

		void OnSavedChanges(SavedChangesEventArgs e)
		{
			if (SavedChanges != null)
				SavedChanges(_dataSource, e);
		}

		void OnSavedChanges(Exception ex)
		{
			SavedChangesEventArgs a = new SavedChangesEventArgs(ex);
			OnSavedChanges(a);
			// If no SavedChanges handler calls MarkErrorAsHandled, the save error is rethrown
			// wrapped in TargetInvocationException.
			if (a.HasError && !a.IsErrorHandled)
				throw new TargetInvocationException(a.Error);
		}

		public void Load()
		{
			foreach (ClientViewSource s in this._dataSource.ViewSources)
			{
				s.Load();
			}
		}

		/// <summary>
		/// isExplicit is passed through to each view source's RefreshCore. Timer-driven refreshes
		/// pass false.
		/// </summary>
		public void Refresh(bool isExplicit = true)
		{
			foreach (ClientViewSource s in this._dataSource.ViewSources)
			{
				s.RefreshCore(isExplicit);
			}
		}

	    private TimeSpan _refreshInterval;
	    private IDisposable _refreshTimer;
	    [EditorBrowsable(EditorBrowsableState.Never)]
	    public TimeSpan RefreshInterval
	    {
	        get { return _refreshInterval; }
	        set
	        {
	            // Any change first disposes the running timer. TimeSpan.Zero leaves refreshing
	            // disabled.
	            if (_refreshInterval == value) return;

	            if (_refreshTimer != null)
	            {
	                _refreshTimer.Dispose();
	                _refreshTimer = null;
	            }

	            _refreshInterval = value;

	            if (value != TimeSpan.Zero)
	            {
	                var synced = new Synced();
	                // The new timer refreshes every view source with isExplicit set to false at
	                // each interval.
	                _refreshTimer = synced.StartTimer(value, () => Refresh(false), false);
	            }
	        }
	    }
    }
}
