/*
 * Defines the shared loading contract: LoadParameters snapshots what to load, LoadCore does the
 * typed work, and LoadContextBase is the bound view passed back once data arrives. Load is the
 * non-generic entry point, which uses reflection to call LoadCore for the view's runtime item type
 * and unpacks its out results.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;
using C1.LiveLinq.LiveViews;
using C1.Data;
using C1.Data.ClientDb;
using C1.Data.DataSource;

internal abstract class ViewLoaderBase
{
    public abstract IDisposable LoadCore<T>(ClientView<T> view, LoadParameters parameters, Action<IBoundView> onLoaded, Action<ClientViewLoadedEventArgs> onLoadedCompletely, out ClientView<T> clientView, out ClientViewSourceException error);

    public IDisposable Load(LoadParameters parameters, Action<IBoundView> onLoaded, Action<ClientViewLoadedEventArgs> onLoadedCompletely, out View view, out ClientViewSourceException error)
    {
        // Looked up by name alone, so a second method named LoadCore would make this lookup
        // ambiguous and throw.
        var loadCore = GetType().GetMethod("LoadCore").MakeGenericMethod(parameters.View.ItemType);
        // Six slots match LoadCore's six parameters; slots 4 and 5 are the out arguments, which
        // Invoke fills in after the call.
        var args = new object[6];
        // Must hold a ClientView of the same item type used to close LoadCore, or the reflective
        // call fails on argument conversion.
        args[0] = parameters.View;
        args[1] = parameters;
        args[2] = onLoaded;
        args[3] = onLoadedCompletely;
        var result = (IDisposable)loadCore.Invoke(this, args);
        view = (View)args[4];
        error = (ClientViewSourceException)args[5];
        return result;
    }

    /// <summary>
    /// Holds one load request; list inputs are copied at construction so later changes to the
    /// caller's collections do not affect it.
    /// </summary>
    internal class LoadParameters
    {
        /// <summary>
        /// AdvanceLoad and MoveToFirstOnReset stay writable after construction; the other settings
        /// are read-only.
        /// </summary>
        public bool AdvanceLoad;
        public readonly View View;
        public readonly int PageSize;
        public readonly int PageIndex;
        public readonly int Offset;
        public readonly int LoadSize;
        public bool MoveToFirstOnReset;
        public readonly ReadOnlyCollection<string> Includes;
        public readonly ReadOnlyCollection<FilterDescriptor> Filters;
        public readonly FilterDescriptorLogicalOperator FilterOperator;
        public readonly ReadOnlyCollection<SortDescription> Sorts;
        private CultureInfo _cultureInfo;

        public ClientTable Table
        {
            // Null when the view is not an IClientView.
            get { return (View as IClientView)?.Table; }
        }

        /// <summary>
        /// Copies each filter so the snapshot is not shared with the caller's filter objects.
        /// </summary>
        internal static FilterDescriptor CloneFilter(FilterDescriptor d)
        {
            return new FilterDescriptor()
            {
                PropertyPath = d.PropertyPath,
                Operator = d.Operator,
                IsCaseSensitive = d.IsCaseSensitive,
                Value = d.Value,
                IgnoredValue = d.IgnoredValue,
            };
        }

        public LoadParameters(View view, int pageSize, int pageIndex, int loadSize, int offset, IEnumerable<string> includes, IEnumerable<FilterDescriptor> filters, FilterDescriptorLogicalOperator filterOperator, IEnumerable<SortDescription> sorts, bool moveToFirstOnReset, CultureInfo culture)
        {
            View = view;
            PageIndex = pageIndex;
            PageSize = pageSize;
            LoadSize = loadSize;
            Offset = offset;
            Culture = culture;
            Includes = includes.ToList().AsReadOnly();
            // Passing null for includes, filters or sorts throws here, since each is enumerated at
            // once.
            Filters = filters.Select(CloneFilter).ToList().AsReadOnly();
            FilterOperator = filterOperator;
            Sorts = sorts.ToList().AsReadOnly();
            MoveToFirstOnReset = moveToFirstOnReset;
        }

        public CultureInfo Culture { get { return _cultureInfo; } private set { _cultureInfo = value; } }
    }

    /// <summary>
    /// Pairs the loaded collection view with the request that produced it; subclasses decide how
    /// SetPosition and SetReadOnly act on their view.
    /// </summary>
    protected abstract class LoadContextBase : IBoundView
    {
        private readonly ICollectionView _view;
        private LoadParameters _loadParameters;

        public LoadContextBase(LoadParameters parameters, ICollectionView view)
        {
            _loadParameters = parameters;
            _view = view;
        }

        public abstract void SetPosition(int value);

        /// <summary>
        /// Does nothing by default, so subclasses override it only when their view has a matching
        /// setting.
        /// </summary>
        public virtual void SetReadOnly(bool value)
        {
        }

        public ICollectionView View
        {
            get { return _view; }
        }

        public LoadParameters Schema
        {
            get { return _loadParameters; }
        }
    }
}
