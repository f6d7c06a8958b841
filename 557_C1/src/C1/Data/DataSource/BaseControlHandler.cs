/*
 * Connects a UI control to a client data source so the control can be bound, and it can convert
 * grid columns bound to lookup properties and load rows on demand in virtual mode. Assigning
 * Control makes the outer handler walk the control's type hierarchy, create a registered typed
 * handler for it and let that handler subscribe to the control's column collection. TakeSourceFrom
 * turns a collection, view or list into an IControlHandlerSource. Setting Source then validates
 * the data source, attaches it and runs Apply. The outer and typed handlers share one `owner`
 * field told apart by a flag, and the typed handler reads Control, Source and the settings through
 * its Owner. A `lookupDepth` counter keeps column changes the handler makes itself from
 * re-triggering column handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;
using System.Windows;
using System.Collections.Specialized;
using System.Windows.Data;
using System.ComponentModel;
using C1.Data.Util;
using C1.LiveLinq;
using C1.Data.ClientDb.Metadata;
using System.Windows.Documents;
using System.Security.Cryptography;
using C1.LiveLinq.Threading;
using C1.LiveLinq.Utils;
using C1.LiveLinq.LiveViews;

namespace C1.Data.DataSource
{
    /// <summary>
    /// Represents an object capable of handling the control.
    /// </summary>
    public abstract class BaseControlHandler : DependencyObject, IDisposable, ISupportInitialize
	{
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void RegisterControlHandlerType(string controlType, Type handlerType)
        {
            // Registrations are appended and never replaced, so for a repeated name
            // FindHandlerType returns the type registered first.
            ControlHandlerTypes.Add(Tuple.Create(controlType, handlerType));
        }
        /// <summary>
        /// Static and shared by every handler, keyed by a full type name string.
        /// </summary>
        static List<Tuple<string, Type>> ControlHandlerTypes = new List<Tuple<string, Type>>();
        internal static Type FindHandlerType(string c)
        {
            // Uses an exact, ordinal, case-sensitive string match and returns null when no entry
            // matches.
            return ControlHandlerTypes.Where(x => c.Equals(x.Item1)).Select(x => x.Item2).FirstOrDefault();
        }
        

        /// <summary>
        /// Identifies the AutoLookup dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoLookupProperty =
            DependencyProperty.Register("AutoLookup", typeof(bool), typeof(BaseControlHandler), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the VirtualMode dependency property.
        /// </summary>
        public static readonly DependencyProperty VirtualModeProperty =
            DependencyProperty.Register("VirtualMode", typeof(bool), typeof(BaseControlHandler), new PropertyMetadata(false));

        /// <summary>
        /// When true, Apply and every automatic reattach do nothing.
        /// </summary>
        internal static bool IsInDesignMode {
            get {
                return C1.Data.Util.DesignTime.IsInDesignMode;
            }
        }

        /// <summary>
        /// BeginInit/EndInit nesting depth; while above zero, assigning Control does not attach.
        /// </summary>
        int initializationCount;
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never), System.CLSCompliant(false)]
        public readonly Synced _synced = new Synced();

        /// <summary>
        /// Decides how `owner` is read: true means it holds this handler's outer Owner, false means
        /// it holds this handler's TypedHandler, so at most one of the two properties is non-null.
        /// </summary>
        internal bool redirectToTypedHandler;
        BaseControlHandler owner;
        internal bool IsOwnerLink {
            get {
                return redirectToTypedHandler;
            }
            set {
                redirectToTypedHandler = value;
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public BaseControlHandler Owner {
            get {
                if (!IsOwnerLink)
                    return null;
                return owner;
            }
            set {
                // A non-null value sets the flag so the field is read as an owner; assigning null
                // clears the field and leaves the flag as it was.
                if (Owner == value)
                    return;
                owner = value;
                if (owner != null)
                    IsOwnerLink = true;
            }
        }
        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public BaseControlHandler TypedHandler {
            get {
                if (!IsOwnerLink)
                    return owner;
                return null;
            }
            set {
                if (TypedHandler == value)
                    return;
                owner = value;
                // Links both ways: after `outer.TypedHandler = t`, `outer.TypedHandler` is `t` and
                // `t.Owner` is `outer`.
                if (value != null) {
                    IsOwnerLink = false;
                    value.Owner = this;
                }
            }
        }
        /// <summary>
        /// Stored only on the outer handler; a typed handler reads the control through Owner.
        /// </summary>
        object ctrl;
        /// <summary>Provides access to the target of this instance of the <strong>ControlHandler</strong>. The target must be setup before binding to the underlying data source so that a connection between controls and data sources can be properly established.</summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public dynamic Control {
            get {
                if (Owner != null)
                    return Owner.Control;
                return ctrl;
            }
            set {
                // A typed handler cannot take a control of its own.
                if (IsOwnerLink)
                    throw new InvalidOperationException();
                if (value == ctrl)
                    return;
                // Disposes the source link, the column link and the typed handler, then clears
                // Source, so nothing stays wired to the old control before the new one is stored.
                viewMgmtLink1.Dispose();
                viewMgmtLink.Dispose();
                if (TypedHandler != null)
                    TypedHandler.Dispose();
                Source = null;
                ctrl = value;
                // While BeginInit is open, or while the reattach posted by EndInit is still
                // pending, attaching is left to that posted callback.
                if (!IsInDesignMode && !SuppressAutomaticReattaching && !DeferAutomaticReattaching)
                    ReattachToControl();
            }
        }
        /// <summary>
        /// Holds the source attachment made by CreateSourceAttachment; `viewMgmtLink` holds the
        /// control attachment.
        /// </summary>
        IDisposable viewMgmtLink1 = Disposable.Empty;
        void suppressColumnUpdate() { 
            lookupDepth++;
        } 
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IDisposable AttachToControl() {
            // On a typed handler this reads the outer handler's control.
            if (Control == null)
                return Disposable.Empty;
            // Runs before the subscription, so existing columns are converted first and later
            // events cover only new columns.
            Apply();
            var c = GetColumns(Control);
            if (c == null)
                return Disposable.Empty;
            INotifyCollectionChanged observableColumns = c as INotifyCollectionChanged;
            if (observableColumns != null)
                observableColumns.CollectionChanged += ColumnsChanged;
            // Disposing the result unsubscribes; ReattachToControl keeps it in `viewMgmtLink`.
            return AsDisposable(() => {
                if (observableColumns != null)
                    observableColumns.CollectionChanged -= ColumnsChanged;
            });
        }

        internal IDisposable AttachByTypeHierarchy() {
            // Walks from the concrete type up to Object, so a handler registered for a base class
            // also serves derived controls, and the most derived registered type wins.
            for (Type t = ctrl.GetType(); t != null; t = t.BaseType) {
                var th = FindHandlerType(t.FullName);
                if (th != null) {
                    TypedHandler = th.CreateInstance<BaseControlHandler>();
                    return TypedHandler.AttachToControl();
                }
            }
            return Disposable.Empty;
        }

        internal void ReattachToControl() {
            // Disposing the old attachment first keeps the handler from subscribing twice to the
            // same column collection.
            viewMgmtLink.Dispose();
            if (ctrl != null) {
                viewMgmtLink = AttachByTypeHierarchy();
            }
        }
        IDisposable viewMgmtLink = Disposable.Empty;
        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IC1DataSource GetDataSource() {
            // The base resolves only through the Owner chain; an outer handler needs an override
            // to supply a source.
            if(Owner!=null) return Owner.GetDataSource();
            return null;
        }
        IC1DataSource dataSource;
        internal IC1DataSource ResolvedDataSource {
            get {
                return dataSource;
            }
            private set {
                dataSource = value;
            }
        }
        /// <summary>
        /// Throws InvalidOperationException when no data source is found or its ClientScope is
        /// null; the result is stored on the outer handler only.
        /// </summary>
        void setDataSource() {
            if (Owner != null) {
                Owner.setDataSource();
                return;
            }
            IC1DataSource ids = GetDataSource();
            if (ids == null)
                throw new InvalidOperationException(EMData.ControlHandler_NoDataSource);
            if (ids.ClientScope == null)
                throw new InvalidOperationException(EMData.ControlHandler_DataSourceIsNotInitialized);
            ResolvedDataSource = ids;
        }

        IControlHandlerSource source;
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IControlHandlerSource Source {
            get {
                if (Owner != null)
                    return Owner.Source;
                return source;
            }
            private set {
                // Runs even when the new value is null, so `Source = null` in the Control setter
                // detaches the old source.
                viewMgmtLink1.Dispose();
                source = value;
                if (value != null) {
                    // Apply returns early while Source is null, so column conversion runs only
                    // once the new attachment exists.
                    viewMgmtLink1 = CreateSourceAttachment();
                    Apply();
                }
            }
        }
        internal virtual IDisposable CreateSourceAttachment() {
            // Validation comes first, so a missing or uninitialized data source throws before any
            // attachment is made.
            setDataSource();
            // Starts at null and gathers each attachment through Concat.
            IDisposable result = null;
            
            var clientView = Source as ClientViewSource;
            // Virtual mode is enabled only when all of these hold: Source is a ClientViewSource,
            // the typed handler supports it, VirtualMode is set on the outer handler and the
            // view's mode is Managed.
            if (clientView != null && SupportsVirtualMode && this.VirtualModeEffective && clientView.VirtualMode == VirtualModeKind.Managed) {
                result = result.Concat(EnableVirtualMode());
            }
            
            // The source receives the outer handler's control together with this handler.
            result = result.Concat( (IDisposable)Source.AttachControlHandler(Control, this));
            
            return result;
        }

        object sourceSource;
        /// <summary>
        /// For internal use only.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool TakeSourceFrom(object sourceSource) {
            if (Owner != null)
                return Owner.TakeSourceFrom(sourceSource);
            // Returns false for a typed handler or when the same object, compared by reference, is
            // offered again, so rebinding to one source does not rebuild the attachment.
            if (IsOwnerLink || this.sourceSource == sourceSource)
                return false;
            // A null argument skips validation, so the source can be cleared with no data source
            // configured.
            if(sourceSource != null) {
                setDataSource();
            }
            this.sourceSource = sourceSource;
            Source = createControlHandlerSource(sourceSource);
            return true;
        }

        /// <summary>
        /// Conversion order: null gives null, ClientCollectionView gives its underlying collection,
        /// IControlHandlerSource passes as is, ICollectionViewFactory is replaced by its view,
        /// IListSource by its list and IBindingList by a BindingListCollectionView; only an
        /// ICollectionView is then wrapped, and anything else gives null. For example a DataTable
        /// gives a DataView, which becomes a BindingListCollectionView.
        /// </summary>
        private IControlHandlerSource createControlHandlerSource(object a) {
            if (a == null)
                return null;
            var cv = a as ClientCollectionView;
            if (cv != null)
                return cv.UnderlyingCollection;

            var ichs = a as IControlHandlerSource;
            if (ichs != null)
                return ichs;

            var ollch = a as System.ComponentModel.ICollectionViewFactory;
            if (ollch != null)
                a = ollch.CreateView();

            System.ComponentModel.ICollectionView cvw;
            if (!(a is System.ComponentModel.ICollectionView)) {
                var le = a as System.ComponentModel.IListSource;
                if (le != null)
                    a = le.GetList();
                var bl = a as System.ComponentModel.IBindingList;
                if (bl != null)
                    a = CreateBindingListView(bl);
            }

            cvw = a as System.ComponentModel.ICollectionView;
            if (cvw != null)
                return new CollectionViewSource(cvw, ResolvedDataSource);

            return null;
        }
        // WPF's collection view of a binding list is made in a method of its own, so the handler's other work runs
        // where WPF's PresentationFramework is not (Mono): a method that names it fails to compile there
        static object CreateBindingListView(System.ComponentModel.IBindingList list) {
            return new BindingListCollectionView(list);
        }

        void IDisposable.Dispose() {
            Dispose();
        }
        /// <summary>
        /// The outer handler also disposes its typed handler and clears Control, which runs the
        /// Control setter's teardown; a typed handler disposes only its own links.
        /// </summary>
        internal virtual void Dispose() {
            if (!IsOwnerLink) {
                if (TypedHandler != null)
                    TypedHandler.Dispose();
                Control = null;
            }
            viewMgmtLink1.Dispose();
            viewMgmtLink.Dispose();
        }
        /// <summary>For internal use only.</summary>
        public virtual void Apply()
        {
            // The outer handler forwards to its typed handler and returns; only a typed handler
            // (owner link) converts columns; a handler with neither does nothing.
            if (Source == null || IsInDesignMode)
                return;
            if (TypedHandler != null) {
                TypedHandler.Apply();
                return;
            }
            if (!IsOwnerLink)
                return;
            if (AutoLookupEffective) {
                var cols = GetColumns(Control);
                if (cols != null) 
                    ApplyToLookupColumns(cols);
            }
        }
        [DefaultValue(false), NotifyParentProperty(true)]
        [Description("Gets or sets a value indicating whether data grid columns bound to navigation (foreign key, lookup) properties must be converted to combo box columns.")]
        public bool AutoLookup {
            get {
                return (bool)GetValue(AutoLookupProperty);
            }
            set {
                SetValue(AutoLookupProperty, value);
            }
        }
        /// <summary>
        /// The effective value always comes from the outer handler, so setting AutoLookup on a
        /// typed handler has no effect.
        /// </summary>
        internal bool AutoLookupEffective {
            get {
                if (Owner == null)
                    return this.AutoLookup;
                return Owner.AutoLookup;
            }
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LookupInfo GetLookupInfo(string propertyName) {
            return Source.GetLookupInfo(propertyName);
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public LookupInfo GetLookupInfo(string propertyName, Action<IDictionary> callback) {
            var r = GetLookupInfo(propertyName);
            if (r == null)
                return null;
            // If the lookup items are loaded, the callback runs synchronously before returning;
            // otherwise it is registered with Bind and Load is started.
            if (r.ItemsSource.IsLoaded) {
                callback(r.FillDataMap());
            } else {
                r.ItemsSource.Bind((e) => {
                    callback(r.FillDataMap());
                });
                r.ItemsSource.Load();
            }
            return r;
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual object GetColumns(dynamic control) {
            // The base reads `Columns` dynamically only when this handler's runtime assembly full
            // name starts with "C1"; otherwise it returns null, and column handling is skipped.
            if(this.GetType().Assembly.FullName.StartsWith("C1"))    
                return control.Columns;
            return null;
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool ApplyToLookupColumn(object columns, int index) {
            // The base converts nothing; an override returns true when it changed the column at
            // that index.
            return false;
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ApplyToLookupColumns(dynamic columns) {
            // Raising `lookupDepth` makes ColumnsChanged ignore the collection events the
            // conversions cause.
            suppressColumnUpdate();
            try {
                // A worklist of the starting indices; after each success the scan restarts, since
                // a conversion may change the collection. The loop ends after a pass with no
                // success. Example: 3 columns and index 1 converts, leaving {0, 2} to rescan; if
                // neither converts, it stops. Worst case is n passes.
                var remaining = Enumerable.Range(0, (int)columns.Count).ToList();
                bool goOn = true;
                while (goOn) {
                    goOn = false;
                    foreach (var value in remaining) {
                        if (ApplyToLookupColumn(columns, value)) {
                            goOn = true;
                            remaining.Remove(value);
                            break;
                        }
                    }
                }
            } finally {
                resumeColumnUpdate();
            }
        }
        void ColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Ignored when lookup is off, during the handler's own column changes, or while
            // unbound.
            if (!AutoLookupEffective || lookupDepth > 0 || Source == null)
                return;
            dynamic cols = sender;

            // Remove and Move do nothing here; Add and Replace handle only the single item at
            // NewStartingIndex.
            switch (e.Action) {
				case NotifyCollectionChangedAction.Add: 
				case NotifyCollectionChangedAction.Replace:
					OnColumnInserted(e.NewStartingIndex, cols);
					break;
				case NotifyCollectionChangedAction.Reset:
					ApplyToLookupColumns(cols);
					break;
			}
        }
        internal virtual void OnColumnInserted(int index, dynamic columns) {
            // The item is captured now and its index found again in the posted callback, since the
            // columns may move before it runs; if the item was removed, IndexOf returns -1 and
            // nothing is done.
            var item = columns[index];
            _synced.Post(() => {
                index = columns.IndexOf(item);
                if (index >= 0) {
                    suppressColumnUpdate();
                    try {
                        ApplyToLookupColumn(columns, index);
                    } finally {
                        resumeColumnUpdate();
                    }
                }
            }, false);
        }

        /// <summary>
        /// Gets or sets a value indicating whether virtual mode specified in a ClientViewSource is managed by this control. 
        /// </summary>
        [DefaultValue(false), NotifyParentProperty(true)]
        [Description("Gets or sets a value indicating whether virtual mode specified in a ClientViewSource is managed by this control.")]
        public bool VirtualMode {
            get {
                return (bool)GetValue(VirtualModeProperty);
            }
            set {
                SetValue(VirtualModeProperty, value);
            }
        }
        internal bool VirtualModeEffective {
            get {
                if (Owner == null)
                    return this.VirtualMode;
                return Owner.VirtualMode;
            }
        }
        /// <summary>For internal use only.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool SupportsVirtualMode {
            get {
                // True only through a typed handler whose override reports support.
                return TypedHandler != null && TypedHandler.SupportsVirtualMode;
            }
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IDisposable EnableVirtualMode() {
            return Disposable.Empty;
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool GetVisibleRows(out int first, out int count) {
            // Returning false with -1/-1 means the visible range is unknown, and LoadVisibleRows
            // then loads nothing.
            first = count = -1;
            return false;
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void LoadVisibleRows(int prefetchDirection = 0) {
            var src = Source as ClientViewSource;
            int f, n;
            // Loads only in managed virtual mode on a ClientViewSource that reports IsReset, and
            // when the visible range is known.
            if (VirtualModeEffective && src != null && src.VirtualMode == VirtualModeKind.Managed && src.IsReset && GetVisibleRows(out f, out n)) {
                // Centres a window of at least one page plus four rows. Example: PageSize 20 and
                // visible rows 100..109 (n=10) give 24 rows starting at 100-7=93. A positive
                // direction doubles this to 93..140; a negative one moves the start to max(0,
                // 93-24)=69 and loads 48 rows, up to 116. The start never goes below 0.
                var wantedCount = Math.Max(src.PageSize, n) + 4;
                f = Math.Max(0, f - (wantedCount - n) / 2);
                n = wantedCount;
                if (prefetchDirection > 0) {
                    n *= 2;
                } else if (prefetchDirection < 0) {
                    int f1 = f;
                    f = Math.Max(0, f - n);
                    n += f1 - f;
                }
                src.LoadRange(f, n);
            }
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IDisposable WireItemsReleasing() {
            // The cast throws InvalidCastException when Source is not a ClientViewSource.
            var src = (ClientViewSource)(object)Source;
            Action<RangeRequestArgs> onItemsReleasing =
            e => {
                int f, n;
                // Adds the currently visible range to each ItemsReleasing request.
                if(GetVisibleRows(out f, out n))
                    e.AddRange(f, n);
            };
            src.ItemsReleasing += onItemsReleasing;
            return AsDisposable(() => {
                src.ItemsReleasing -= onItemsReleasing;
            });
        }
        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IDisposable AsDisposable(Action dispose) {
            return Disposable.Create(dispose);
        }

        /// <summary>For internal use only.</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public class CollectionViewSource : IControlHandlerSource {
            /// <summary>
            /// Wraps a plain ICollectionView with the data source; AttachControlHandler attaches
            /// nothing.
            /// </summary>
            private IC1DataSource _dataSource;
            /// <summary>For internal use only.</summary>
            internal readonly ICollectionView _view;

            /// <summary>For internal use only.</summary>
            public CollectionViewSource(ICollectionView view, IC1DataSource dataSource) {
                _view = view;
                _dataSource = dataSource;
            }
            /// <summary>For internal use only.</summary>
            public Type GetItemType() {
                // Tries a LiveLinq View's ItemType, then the view type's sequence element type,
                // then the runtime type of the first item; an empty view with no known element
                // type gives null.
                var view = _view as C1.LiveLinq.LiveViews.View;
                if (view != null)
                    return view.ItemType;
                var r = _view.GetType().GetSequenceElementType();
                if (r == null)
                    r = _view.Cast<object>().Select(x => x.GetType()).FirstOrDefault();
                return r;
            }
            /// <summary>For internal use only.</summary>
            public LookupInfo GetLookupInfo(string propertyName) {
                // Tries the property as an entity property in the client cache metadata first;
                // otherwise it looks it up through ITypedList or TypeDescriptor on the item type
                // and builds lookup info from the property type, or returns null when the property
                // is not found.
                var s = Scope;

                var t = GetItemType();

                var type = s.ClientCache.Database.GetEntityType(t);

                if (type!=null && type.Properties[propertyName] != null) {

                    return LookupInfo.GetFrom(s, type.ClrType, propertyName);
                }
                PropertyDescriptor pd = null;
                if(_view is ITypedList)
                    pd = ((ITypedList)_view).GetItemProperties(null)[propertyName];
                if(pd == null)    
                    pd = TypeDescriptor.GetProperties(t)[propertyName];
                if(pd == null)
                    return null;
                return LookupInfo.GetFrom(s, pd.PropertyType);
            }
            /// <summary>For internal use only.</summary>
            public IDisposable AttachControlHandler(object control, BaseControlHandler handler) {
                return Disposable.Empty;
            }
            /// <summary>For internal use only.</summary>
            public ICollectionView View {
                get {
                    return _view;
                }
            }
            /// <summary>For internal use only.</summary>
            public ClientScope Scope {
                get {
                    // Read from the data source on each access rather than captured once.
                    return _dataSource.ClientScope;
                }
            }
        }

        void ISupportInitialize.BeginInit()
        {
            initializationCount++;
        }

        void ISupportInitialize.EndInit()
        {
            // An EndInit without a matching BeginInit throws.
            if (initializationCount <= 0)
                throw new InvalidOperationException();
            initializationCount--;
            // Acts only when the outermost EndInit brings the count to zero. The deferral flag
            // stops Control assignments from attaching before the posted callback, which then
            // reattaches once.
            if (!SuppressAutomaticReattaching && !IsInDesignMode) {
                DeferAutomaticReattaching = true;
                _synced.Post(() => {
                    DeferAutomaticReattaching = false;
                    ReattachToControl();
                }, false);
            }
        }
        bool SuppressAutomaticReattaching {
            get {
                return initializationCount > 0;
            }
        }

        /// <summary>
        /// Incremented by suppressColumnUpdate and decremented here, so nested pairs balance and
        /// column events are ignored until the outermost pair ends.
        /// </summary>
        internal int lookupDepth;
        void resumeColumnUpdate() {
            lookupDepth--;
        }
        /// <summary>
        /// True from EndInit until its posted reattach runs.
        /// </summary>
        bool DeferAutomaticReattaching = false;
    }
}
