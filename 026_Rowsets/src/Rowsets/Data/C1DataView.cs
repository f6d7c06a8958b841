using System;
using System.Collections;
using System.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using C1.Data.RecordsetCore;
using C1.Util.Localization;
using C1.Data.SchemaObjects;

namespace C1.Data
{
  /// <summary>
  /// Represents a data view object that can be used to display either a set of rows from a single
  /// table (default view) or a set of rows related to a single row in another table (related view).
  /// It supports indexing, filtering and sorting rows retrieved by the data set.
  /// </summary>
  [ToolboxBitmap(typeof(C1DataView), "C1DataView.png")]
  public class C1DataView : BaseDataSourceComponent, ISupportInitialize, ITypedList, IBindingList, IC1GetDataSource
  {
    private InternalView view;
    private bool init;
    private ArrayList childViews;
    private bool defaultView;
    private bool allowAddNew = true;
    private bool allowDelete = true;
    private bool readOnly;
    private bool autoRefresh = true;
    private string tableViewName = "";
    private string tableName = "";
    private string rowFilter = "";
    private DataViewRowStateEnum rowStateFilter = DataViewRowStateEnum.CurrentRows;
    private string sort = "";
    private bool creating;
    private bool refreshing;
    private ListChangedEventHandler eventHandler;
    private GetListEventHandler getListEventHandler;

    /// <summary>
    /// Initializes a new instance of the C1DataView class.
    /// </summary>
    public C1DataView()
    {
    }

    private C1DataView( C1DataSet ds )
    {
      this.InternalDataSet = ds;
    }


    void ISupportInitialize.BeginInit()
    {
      BeginInitImpl();
    }

    void ISupportInitialize.EndInit()
    {
      EndInitImpl();
    }

    /// <summary>
    /// Called by the BeginInit method.
    /// </summary>
    protected void BeginInitImpl()
    {
      if (this.view != null)
        this.view.Release();
      this.view = null;
      init = true;
    }

    /// <summary>
    /// Called by the EndInit method.
    /// </summary>
    protected void EndInitImpl()
    {
      init = false;
    }

    /// <summary>
    /// Gets the data source object to which the data view is connected.
    /// </summary>
    /// <returns>The C1DataView's data source object (C1DataSet).</returns>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public IC1DataSource GetDataSource()
    {
      return null;
    }

    /// <summary>
    /// Gets the data view that is connected to the C1DataView if the IsDefault property is set to true.
    /// </summary>
    /// <returns>The C1DataView object that is connected to the C1DataView.</returns>
    [EditorBrowsable( EditorBrowsableState.Never )]
    public IC1DataView GetDataView()
    {
      if (view == null)
        return null;
      return view;
    }

    
    PropertyDescriptorCollection ITypedList.GetItemProperties( PropertyDescriptor[] listAccessors )
    {
      if (view == null)
        RefreshView( false, false );
      if (view == null)
        return new PropertyDescriptorCollection( new PropertyDescriptor[0] );
      return view.GetItemProperties( listAccessors );
    }

    string ITypedList.GetListName( PropertyDescriptor[] listAccessors )
    {
      if (view == null)
        RefreshView( false, false );
      if (view == null)
        return "";
      return view.GetListName( listAccessors );
    }

    void IBindingList.AddIndex( PropertyDescriptor property )
    {
      view.AddIndex( property );
    }

    object IBindingList.AddNew()
    {
      return view.AddNew();
    }

    void IBindingList.ApplySort( PropertyDescriptor property, ListSortDirection direction )
    {
      view.ApplySort( property, direction );
    }

    int IBindingList.Find( PropertyDescriptor property, object key )
    {
      return view.Find( property, key );
    }

    void IBindingList.RemoveIndex( PropertyDescriptor property )
    {
      view.RemoveIndex( property );
    }

    void IBindingList.RemoveSort()
    {
      view.RemoveSort();
    }

    bool IBindingList.AllowEdit
    {
      get { return (view != null) && (view.AllowEdit); }
    }

    bool IBindingList.AllowNew
    {
      get { return (view != null) && (view.AllowNew); }
    }

    bool IBindingList.AllowRemove
    {
      get { return (view != null) && (view.AllowRemove); }
    }

    bool IBindingList.IsSorted
    {
      get { return (view != null) && (view.IsSorted); }
    }

    ListSortDirection IBindingList.SortDirection
    {
      get
      {
        if (view != null)
          return view.SortDirection;
        return ListSortDirection.Ascending;
      }
    }

    PropertyDescriptor IBindingList.SortProperty
    {
      get
      {
        if (view != null)
          return view.SortProperty;
        return null;
      }
    }

    bool IBindingList.SupportsChangeNotification
    {
      get { return true; }
    }

    bool IBindingList.SupportsSearching
    {
      get { return (view != null) && (view.SupportsSearching); }
    }

    bool IBindingList.SupportsSorting
    {
      get { return (view != null) && (view.SupportsSorting); }
    }

    event ListChangedEventHandler IBindingList.ListChanged
    {
      add { eventHandler += value; }
      remove { eventHandler -= value; }
    }

    bool IList.IsFixedSize
    {
      get { return (view == null) || (view.IsFixedSize); }
    }

    bool IList.IsReadOnly
    {
      get { return (view == null) || (view.IsReadOnly); }
    }

    object IList.this[int index]
    {
      get {
        if (view == null)
          RefreshView( false, false );
        return view[index];
      }
      set { view[index] = value; }
    }

    int IList.Add( object value )
    {
      return view.Add( value );
    }

    void IList.Clear()
    {
      view.Clear();
    }

    bool IList.Contains( object value )
    {
      return view.Contains( value );
    }

    int IList.IndexOf( object value )
    {
      return view.IndexOf( value );
    }

    void IList.Insert( int index, object value )
    {
      view.Insert( index, value );
    }

    void IList.Remove( object value )
    {
      view.Remove( value );
    }

    void IList.RemoveAt( int index )
    {
      view.RemoveAt( index );
    }

    int ICollection.Count
    {
      get
      {
        if (view == null)
          RefreshView( false, false );
        if (view != null)
          return view.Count;
        return 0;
      }
    }

    bool ICollection.IsSynchronized
    {
      get { return (view != null) && (view.IsSynchronized); }
    }

    object ICollection.SyncRoot
    {
      get
      {
        if (view != null)
          return view.SyncRoot;
        return null;
      }
    }

    void ICollection.CopyTo( Array array, int index )
    {
      view.CopyTo( array, index );
    }

    /// <summary>
    /// Copies all the rows from the data view to an array at a specified index.
    /// </summary>
    /// <param name="array">The array to copy the rows to.</param>
    /// <param name="index">The index within the array of the first row copied.</param>
    public void CopyTo( DataItem[] array, int index )
    {
      view.CopyTo( array, index );
    }

    /// <summary>
    /// Returns the zero-based index of the specified row in the data view.
    /// </summary>
    /// <param name="row">A DataItem object.</param>
    /// <returns>The zero-based index of the row in the data view.</returns>
    public int IndexOf( DataItem row )
    {
      return view.IndexOf( row );
    }

    /// <summary>
    /// Indicates whether the data view contains the specified row.
    /// </summary>
    /// <param name="row">A DataItem object.</param>
    /// <returns>True, if the specified row is contained in the data view; otherwise, false.</returns>
    public bool Contains( DataItem row )
    {
      return (IndexOf( row ) >= 0);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      if (view == null)
        RefreshView( false, false );
      return view.GetEnumerator();
    }
    
    /// <summary>
    /// Releases the resources controlled by the component.
    /// </summary>
    /// <param name="disposing">True if the managed objects are being disposed.</param>
    protected override void Dispose( bool disposing )
    {
      if ((disposing) && (view != null))
        view.Release();
      if (InternalDataSet != null)
      {
        InternalDataSet.UnregisterDataView( this );
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Creates and returns a C1DataView object containing child rows of a parent row.
    /// </summary>
    /// <param name="dataSet">The data set containing the relation.</param>
    /// <param name="relationName">The name of the view relation.</param>
    /// <param name="parentRow">The parent row.</param>
    /// <returns>A data view with the child rows of the parent row.</returns>
    [LocDescription("C1DataView.CreateChildView", "Creates and returns a C1DataView object containing child rows of a parent row.")]
    public static C1DataView CreateChildView( C1DataSet dataSet, string relationName, C1DataRow parentRow )
    {
      C1.Data.SchemaObjects.Diagram ownerDiagram = dataSet.DiagramSession.OwnerDiagram;
      if (ownerDiagram == null)
          throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);

      // The name must be found in the diagram before the indexer below is used; a missing relation
      // throws here.
      int i = ownerDiagram.ViewRelations.IndexOf( relationName );
      if (i == -1)
        throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);

      C1.Data.SchemaObjects.ViewRelation relation = ownerDiagram.ViewRelations[relationName];
      if (relation.Child == null)
        throw new InvalidOperationException(ResourceStrings.InvalidRelationParentChildMessage + relation.Name);

      // The parent row must come from the relation's parent table; a row from any other table
      // throws ArgumentException.
      if (parentRow.DataTable.InternalRowset.Table != relation.Parent)
        throw new ArgumentException(ResourceStrings.InvalidParentRowMessage);

      // The child view is bound to the parent row and the relation, so its rows are only those
      // related to parentRow.
      InternalView intView = new InternalView( dataSet, relation.Child, null, true, parentRow.InternalRowObj, relation );
      C1DataView dview = new C1DataView( dataSet );
      intView.DataView = dview;
      // creating makes Refresh pass recreate=false, so this prebuilt view is kept instead of being
      // released and rebuilt from TableViewName or TableName, which are both empty here.
      dview.creating = true;
      dview.view = intView;
      // With AutoRefresh off, changing RowFilter or Sort on the child view does not refresh it
      // until Refresh is called.
      dview.autoRefresh = false;
      dview.RefreshView( false, true );
      return dview;
    }

    /// <summary>
    /// Rebuilds the underlying view of the data view.
    /// </summary>
    /// <param name="recreate">True to release and recreate the underlying view.</param>
    /// <param name="fromMethodCall">True if the refresh is requested by a method call.</param>
    protected internal virtual void RefreshView( bool recreate, bool fromMethodCall )
    {
      // Without a data set there is nothing to build from, and the current view is left as it is.
      if (InternalDataSet == null)
        return;
      if (recreate)
      {
        if (this.view != null)
          this.view.Release();
        this.view = null;
      }
      // Outside design mode the data set is filled first; if it still has no schema, no view is
      // built or activated.
      if (!InternalDataSet.InDesignMode)
      {
        InternalDataSet.RefreshStructure();
        InternalDataSet.AutoFill( fromMethodCall );
        if (!InternalDataSet.FilledWithSchema)
          return;
      }

      // TableViewName takes priority over TableName; if neither names an existing entity, view
      // stays null and callers get empty results.
      if (view == null)
      {
        InternalDataSet.EnsureSchema();
        if (tableViewName.Length != 0 && InternalDataSet.Diagram != null &&
          InternalDataSet.Diagram.TableViews.IndexOf( tableViewName ) != -1)
        {
          C1.Data.SchemaObjects.TableView tableView = InternalDataSet.Diagram.TableViews[tableViewName];
          this.view = new InternalView( InternalDataSet, tableView, null, false, null, null );
          this.view.DataView = this;
        }
        else if (tableName.Length != 0 && InternalDataSet.Schema != null && InternalDataSet.Schema.Tables.IndexOf( tableName ) != -1)
        {
          C1.Data.SchemaObjects.Table table = InternalDataSet.Schema.Tables[tableName];
          this.view = new InternalView( InternalDataSet, null, table, false, null, null );
          this.view.DataView = this;
        }
      }

      if ((view != null) && (!InDesignMode))
      {
        // Virtual and unlimited virtual access modes cannot back a data view and always throw
        // here.
        if (view != null && view.TableView != null)
          if (view.TableView.DataAccessMode == DataAccessModeEnum.Virtual || view.TableView.DataAccessMode == DataAccessModeEnum.VirtualUnlimited)
            throw new InvalidDataOperationException( ResourceStrings.VirtualViewsMessage, view.DataTable );

        // Filter, sort and permission settings are applied while the view is deactivated, then it
        // is activated once with all of them in place.
        if (view.Activated)
          view.Deactivate();
        view.RowFilter = this.RowFilter;
        view.RowStateFilter = this.RowStateFilter;
        view.Sort = sort;
        view.AllowAddNew = allowAddNew;
        view.AllowDelete = allowDelete;
        view.ReadOnly = readOnly;
        view.Activate();
      }
    }

    /// <summary>
    /// Refreshes data view data.
    /// </summary>
    [LocDescription("C1DataView.Refresh", "Refreshes view data.")]
    public void Refresh()
    {
      Refresh( false );
    }

    /// <summary>
    /// Refreshes data view data.
    /// </summary>
    [LocDescription("C1DataView.Refresh", "Refreshes view data.")]
    public void Refresh( bool thisViewOnly )
    {
      // refreshing suppresses RefreshActivatedChildViews while the view is rebuilt; finally clears
      // it even if RefreshView throws.
      refreshing = true;
      try
      {
        RefreshView( !creating, true );
      }
      finally
      {
        refreshing = false;
      }
      if (childViews != null)
      {
        // The child view list is copied because deactivating a child view may add to or remove
        // from childViews during the loop.
        ArrayList views = new ArrayList( childViews );
        foreach (InternalView intView in views)
        {
          intView.Deactivate();
        }
      }
      if (view != null)
      {
        // thisViewOnly refreshes just this view; otherwise the whole rowset is refreshed, which
        // also affects other views over it.
        if (thisViewOnly)
          view.Refresh( false );
        else if (view.Rowset != null)
          view.Rowset.RefreshRowset();
      }
      {
        ArrayList views;
        if (childViews != null)
        {
          views = new ArrayList( childViews );
          foreach (InternalView intView in views)
          {
            // Child views whose parent row has been detached are dropped; the others are told to
            // reset so bound controls reload.
            if ((intView.ParentRow != null) && (intView.ParentRow.Detached))
            {
              int i = childViews.IndexOf( intView );
              if (i != -1)
                childViews.RemoveAt( i );
            }
            else
              intView.FireChangeNotification( ListChangedType.Reset, -1 );
          }
        }
      }
    }

    /// <summary>
    /// Adds a new row to the data view.
    /// </summary>
    [LocDescription("C1DataView.AddNew", "Adds a new row to the data view.")]
    public C1DataRow AddNew()
    {
      // AllowAddNew also reflects the inner view's setting, so the check can fail even when the
      // local flag is true.
      if (!AllowAddNew)
        throw new DisabledOperationException( this.DataTable, OperationEnum.AddNew );
      if (view == null)
        throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
      DataItem dr = (DataItem)view.AddNew();
      return dr.UserRowObj;
    }

    /// <summary>
    /// Deletes a row from the source table view or table.
    /// </summary>
    [LocDescription("C1DataView.Delete", "Deletes a row from the source table view or table.")]
    public void Delete( int index )
    {
      if (!AllowDelete)
        throw new DisabledOperationException( this.DataTable, OperationEnum.Delete ) ;
      if (view == null)
        throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
      view.RemoveAt( index );          
    }

    /// <summary>
    /// Finds a row in the data view by the specified sort key value.
    /// </summary>
    /// <param name="key">The sort key value of the row to find.</param>
    /// <returns>The zero-based index of the row that has the specified sort key; otherwise, -1 if no search results are found.</returns>
    [LocDescription("C1DataView.Find", "Finds a row in the data view by the specified sort key value.")]
    public int Find( object key )
    {
      if (view == null)
        throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
      return view.FindSortedIndex( key );
    }

    /// <summary>
    /// Finds a row in the data view by the specified sort key values.
    /// </summary>
    /// <param name="key">An array of sort key values of the columns in the index (the Sort property), each matching the order of the columns in the index.</param>
    /// <returns>The zero-based index of the row that has the specified sort key; otherwise, -1 if no search results are found.</returns>
    [LocDescription("C1DataView.Find", "Finds a row in the data view by the specified sort key value.")]
    public int Find( object[] key )
    {
      if (view == null)
        throw new InvalidOperationException(ResourceStrings.ObjectClosedMessage);
      return view.FindSortedIndexMulti( key );
    }

    internal void AddChildView( InternalView intView )
    {
      if (childViews == null)
        childViews = new ArrayList();
      if (!childViews.Contains( intView ))
        childViews.Add( intView );
    }

    internal void RemoveChildView( InternalView intView )
    {
      if (childViews == null)
        return;
      int i = childViews.IndexOf( intView );
      if (i != -1)
        childViews.RemoveAt( i );
    }

    internal static void ValidateUniqueName( C1DataSet ds, string newName )
    {
      if (ds == null || newName == null)
        return;
      if (ds.FindDefaultViewByName( newName ) != null)
        throw new ArgumentException(ResourceStrings.DuplicateDefaultViewMessage);
    }

    internal static void ValidateUniqueTableView( C1DataSet ds, TableView newTableView )
    {
      if (ds == null || newTableView == null)
        return;
      ValidateUniqueName( ds, newTableView.Name );
    }

    /// <summary>
    /// Creates the event arguments describing a change of the current row
    /// in the source table view or table of this data view.
    /// </summary>
    protected override CurrentRowChangedEventArgs GetCurrentRowChangedEventArgs( bool forPosChanged, ListChangedType changeType, int changeRowNo, string dataMember )
    {
      string tableName = "";
      string tableViewName = "";
      TableView tview = TableView;
      Table table = Table;
      if (tview != null)
      {
        tableViewName = tview.Name;
        tableName = tview.TableName;
      }
      else if (table != null)
        tableName = table.Name;
      return GetCurrentRowChangedEventArgs( forPosChanged, changeType, changeRowNo, CurrencyManager, tableName, tableViewName, dataMember );
    }

    internal void RaiseListChanged( ListChangedType changeType, int changeRowNo )
    {
      if ((view == null) || (view.Rowset == null))
        return;
      if (eventHandler != null)
      {
        // An item change without a row index (-1) cannot name a row, so it is reported as a full
        // Reset.
        if (changeType == ListChangedType.ItemChanged && changeRowNo == -1)
          changeType = ListChangedType.Reset;
        ListChangedEventArgs args = new ListChangedEventArgs( changeType, changeRowNo );
        // Cleared here so the code after the handler can tell whether a position change was raised
        // while it ran.
        this.PositionChangedRaised = false;
        bool success;
        try
        {
          // Listeners are notified only when the rowset accepts the connection change.
          success = view.Rowset.ConnectionChanged( args );
          if (success)
            eventHandler( this, args );
        }
        finally
        {
          // Pending change-notification actions run even if a listener throws.
          view.Rowset.RaiseChangeNotification_Actions();
        }
        // A current-row change is raised only if the notification went through and no position
        // change was raised during it, so it is not reported twice.
        if ( success && !PositionChangedRaised )
        {
          CurrentRowChangedEventArgs cargs = GetCurrentRowChangedEventArgs( false, changeType, changeRowNo, "" );
          if ( cargs != null )
            this.OnCurrentRowChanged( cargs );
        }
      }
    }

    private void RefreshDefChildViews()
    {
      // defaultView is set to false for the duration so the child views rebuild as non-default,
      // and is restored by finally even on failure.
      bool oldValue = defaultView;
      try
      {
        defaultView = false;
        if ((view != null) && (view.Rowset != null) && (view.Rowset.DefaultView != null))
          view.Rowset.DefaultView.EnsureNoChildViews();
        if (childViews != null)
        {
          // Iterates over a copy because RemoveChildView changes childViews inside the loop.
          object[] views = childViews.ToArray();
          foreach (InternalView intView in views)
          {
            if (intView != null)
            {
              intView.Deactivate();
              intView.Activate();
              RemoveChildView( intView );
              intView.FireChangeNotification( ListChangedType.Reset, -1 );
            }
          }
        }
      }
      finally
      {
        defaultView = oldValue;
      }
    }

    private void RefreshDefChildView()
    {
      bool oldValue = defaultView;
      try
      {
        // defaultView is set to true while the linked views of the rowset are rebuilt, so they
        // pick up this component as the default view.
        defaultView = true;
        if ((view != null) && (view.Rowset != null))
        {
          if (view.Rowset.DefaultView != null)
            view.Rowset.DefaultView.EnsureNoChildViews();
          if (view.Rowset.LinkedViews != null)
          {
            object[] intViews = view.Rowset.LinkedViews.ToArray();
            foreach (InternalView intView in intViews)
            {
              if (intView != null)
              {
                intView.Deactivate();
                intView.Activate();
                intView.FireChangeNotification( ListChangedType.Reset, -1 );
              }
            }
          }
        }
      }
      finally
      {
        defaultView = oldValue;
      }
    }

    internal void RefreshActivatedChildViews()
    {
      // Skipped during Refresh, which handles child views itself once the view is rebuilt.
      if (refreshing) return;
      // Only a default view keeps child views that follow its filter and sort.
      if (defaultView && childViews != null )
      {
        ArrayList views = new ArrayList( childViews );
        foreach (InternalView intView in views)
        {
          if (intView.Activated)
          {
            intView.Deactivate();
            intView.Activate();
            intView.FireChangeNotification( ListChangedType.Reset, -1 );
          }
        }
      }
    }

    /// <summary>
    /// Occurs when the list of rows of the data view is requested, allowing it to be specified programmatically.
    /// </summary>
    [LocDescription("C1DataView.GetRows", "Used to programmatically specify the list of rows in a data view.")]
    [LocalizedCategory("Misc")]
    public event GetListEventHandler GetRows
    {
      add
      {
        GetListEventHandler handler = getListEventHandler;
        GetListEventHandler newHandler;
        // Lock-free subscription: the combined delegate is stored only if the field still holds
        // the value it was built from, otherwise the loop retries with the newer value.
        do
        {
          newHandler = handler;
          GetListEventHandler temp = (GetListEventHandler)Delegate.Combine( newHandler, value );
          handler = Interlocked.CompareExchange<GetListEventHandler>( ref getListEventHandler, temp, newHandler );
        }
        while (handler != newHandler);
      }
      remove
      {
        GetListEventHandler handler = getListEventHandler;
        GetListEventHandler newHandler;
        do
        {
          newHandler = handler;
          GetListEventHandler temp = (GetListEventHandler)Delegate.Remove( newHandler, value );
          handler = Interlocked.CompareExchange<GetListEventHandler>( ref getListEventHandler, temp, newHandler );
        }
        while (handler != newHandler);
      }
    }

    /// <summary>
    /// When no handler is attached, al is returned unchanged; otherwise the handler's List replaces
    /// it and may be a different instance.
    /// </summary>
    internal void RaiseGetRows( ref ArrayList al, C1DataRow parentRow, string relationName )
    {
      if (getListEventHandler != null)
      {
        GetListEventArgs args = new GetListEventArgs( al, parentRow, relationName );
        getListEventHandler( this, args );
        al = args.List;
      }
    }

    /// <summary>
    /// Gets or sets the data set object to which the data view belongs.
    /// </summary>
    [LocDescription("C1DataView.DataSet", "Gets the data set object to which the data view belongs.")]
    [LocalizedCategory("Schema")]
    public virtual C1DataSet DataSet
    {
      get { return InternalDataSet; }
      set
      {
        if (value == InternalDataSet)
          return;
        // The new data set must not already have a default view with this name, and the check runs
        // before anything is detached.
        if (IsDefault)
          ValidateUniqueName( value, tableViewName );
        if (InternalDataSet != null)
        {
          // Child views are released from the old data set before unregistering, then relinked
          // after registering with the new one.
          if (IsDefault)
            RefreshDefChildViews();
          InternalDataSet.UnregisterDataView( this );
        }
        InternalDataSet = value;
        if (InternalDataSet != null)
        {
          InternalDataSet.RegisterDataView( this );
          if ( IsDefault )
            RefreshDefChildView();
        }
      }
    }

    /// <summary>
    /// Gets or sets the name of the source table view for this data view.
    /// </summary>
    [LocalizedCategory("Schema")]
    [LocDescription("C1DataView.TableViewName", "Gets or sets the name of the source table view for this data view.")]
    [Editor("C1.Data.Design.ViewDiagramEntityNameEditor, C1.Data.Design.2", typeof(UITypeEditor))]
    public virtual string TableViewName
    {
      get { return tableViewName; }
      set 
      {
        // Checked before the assignment, since the assignment below removes the difference.
        bool changed = ( tableViewName != value );
        if (IsDefault)
        {
          if (changed)
          {
            ValidateUniqueName( InternalDataSet, value );
            RefreshDefChildViews();
          }
        }
        tableViewName = value;
        // TableViewName and TableName are mutually exclusive: setting a non-empty one clears the
        // other.
        if (tableViewName.Length != 0)
          tableName = "";
        if (changed)
        {
          // A default view always refreshes; any other view does so only outside initialization,
          // and only with AutoRefresh on or in design mode.
          if (IsDefault || (!init && (autoRefresh || InDesignMode)))
            Refresh();
        }
        if (changed && IsDefault)
          RefreshDefChildView();       
      }
    }

    /// <summary>
    /// Gets or sets the name of the source table for this data view.
    /// </summary>
    [LocDescription("C1DataView.TableName", "Gets or sets the name of the source table for this data view.")]
    [LocalizedCategory("Schema")]
    [Editor("C1.Data.Design.ViewEntityNameEditor, C1.Data.Design.2", typeof(UITypeEditor))]
    public virtual string TableName
    {
      get { return tableName; }
      set 
      {
        bool changed = ( tableName != value );
        tableName = value;
        if (tableName.Length != 0)
          tableViewName = "";
        if (changed && !init)
        {
          if (autoRefresh || InDesignMode)
            Refresh();
        }
      }
    }

    /// <summary>
    /// Gets the schema TableView used in the data view, if the TableViewName property is set.
    /// </summary>
    [Browsable( false )]
    [LocDescription("C1DataView.TableView", "Gets the schema TableView used in the data view, if the TableViewName property is set.")]
    [LocalizedCategory("Schema")]
    public virtual TableView TableView
    {
      get {
        if (tableViewName.Length == 0 || InternalDataSet == null || InternalDataSet.Diagram == null)
          return null;
        int i = InternalDataSet.Diagram.TableViews.IndexOf( tableViewName );
        if (i == -1)
          return null;
        return InternalDataSet.Diagram.TableViews[i];
      }
    }

    /// <summary>
    /// Gets the schema Table used in the data view, if the TableName property is set.
    /// </summary>
    [Browsable( false )]
    [LocDescription("C1DataView.Table", "Gets the schema Table used in the data view, if the TableName property is set.")]
    [LocalizedCategory("Schema")]
    public virtual Table Table
    {
      get {
        if (tableName.Length == 0 || InternalDataSet == null || InternalDataSet.Schema == null)
          return null;
        int i = InternalDataSet.Schema.Tables.IndexOf( tableName );
        if (i == -1)
          return null;
        return InternalDataSet.Schema.Tables[i];
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this component's RowFilter and Sort settings
    /// are applied to any binding to the table view in the data set.
    /// </summary>
    /// <value>True, if the object is the default view; otherwise false.</value>
    [LocDescription("C1DataView.IsDefault", "Gets or sets a value indicating whether this component's RowFilter and Sort settings are applied to any binding to the table view in the data set.")]
    [DefaultValue( false )]
    [LocalizedCategory("Schema")]
    public bool IsDefault
    {
      get { return defaultView; }
      set
      {
        if (defaultView != value)
        {
          if (value)
          {
            // Throws if the data set already has a default view with this name, so defaultView
            // stays false.
            ValidateUniqueName( InternalDataSet, TableViewName );
            defaultView = true;
            RefreshDefChildView();
          }
          else
          {
            defaultView = false;
            RefreshDefChildViews();
          }
        }
      }
    }

    /// <summary>
    /// Returns the C1DataView component with IsDefault=True, if one is connected to this data view.
    /// </summary>
    /// <value>The default data view associated with the source table view.</value>
    [LocalizedCategory("Data")]
    [Browsable( false )]
    [LocDescription("C1DataView.DefaultDataView", "Returns the C1DataView component with IsDefault=True, if one is connected to this data view.")]
    [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    public C1DataView DefaultDataView
    {
      get {
        if (view == null)
          return null;
        return view.DefaultDataView;
      }
    }

    /// <summary>
    /// Gets or sets the expression used to filter rows in the data view.
    /// </summary>
    /// <value>A string that identifies the property name or expression to use
    /// to filter the rows in the data view.</value>
    [LocDescription("C1DataView.RowFilter", "Gets or sets the expression used to filter rows in the data view.")]
    [DefaultValue( "" )]
    [LocalizedCategory("Data")]
    public string RowFilter
    {
      get { return rowFilter; }
      set 
      {
        if (rowFilter != value)
        {
          rowFilter = value;
          // Refreshes only if a view or child views already exist; otherwise the filter takes
          // effect when the view is first built.
          if (autoRefresh) 
            if (view != null || childViews != null)
              Refresh();
        }
      }
    }

    /// <summary>
    /// Gets or sets the row state filter used in the data view.
    /// </summary>
    [LocDescription("C1DataView.RowStateFilter", "Gets or sets the row state filter used in the data view.")]
    [DefaultValue( DataViewRowStateEnum.CurrentRows )]
    [LocalizedCategory("Data")]
    public DataViewRowStateEnum RowStateFilter
    {
      get { return rowStateFilter; }
      set 
      {
        if (rowStateFilter != value)
        {
          rowStateFilter = value;
          if (autoRefresh && view != null && view.Rowset != null)
            Refresh();
        }
      }
    }

    /// <summary>
    /// Gets or sets the sort field or fields, and sort order for the data view.
    /// </summary>
    /// <value>A string that identifies the columns or expression used to sort the rows in the data view.</value>
    [LocDescription("C1DataView.Sort", "Gets or sets the sort field or fields, and sort order for the data view.")]
    [DefaultValue( "" )]
    [LocalizedCategory("Data")]
    public string Sort
    {
      get {
        string value = sort;        
        // While AutoRefresh is on at run time, the sort in effect on the view is returned when it
        // is not the default one, so the getter may differ from the value set.
        if ((autoRefresh) && (!InDesignMode) && (view != null) && (!view.SortIsDefault))
          value = view.Sort;
        return value;
      }
      set 
      {
        // Compared with the Sort getter, not the field, so setting the value the view already uses
        // causes no refresh.
        if (Sort != value)
        {
          sort = value;
          if (autoRefresh) 
            if (view != null || childViews != null)
              Refresh();
        }
      }
    }

    /// <summary>
    /// Gets the data table object which is the source of this data view.
    /// </summary>
    [LocalizedCategory("Data")]
    [Browsable( false )]
    [LocDescription("C1DataView.DataTable", "Gets the data table object which is the source of this data view.")]
    public override C1DataTable DataTable
    {
      get {
        if ( view == null || view.Rowset == null )
          return null;
        return view.Rowset.GetRowsetDataTable();
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the data view is automatically refreshed
    /// when one of the following properties changes: TableViewName, TableName, RowFilter,
    /// RowStateFilter, Sort.
    /// </summary>
    [LocDescription("C1DataView.AutoRefresh", "Gets or sets a value indicating whether the data view is automatically refreshed when one of the following properties changes: TableViewName, TableName, RowFilter, RowStateFilter, Sort.")]
    [LocalizedCategory("Data")]
    [DefaultValue( true )]
    public bool AutoRefresh
    {
      get { return autoRefresh; }
      set { autoRefresh = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether changes to the rows of this data view are allowed.
    /// </summary>
    [LocDescription("C1DataView.ReadOnly", "Gets or sets a value indicating whether changes to the rows of this data view are allowed.")]
    [DefaultValue( false )]
    [LocalizedCategory("Data")]
    public bool ReadOnly 
    { 
      get {
        // In design mode or without a data set only the local flag counts; at run time either flag
        // being true makes the view read-only.
        if ((InternalDataSet == null) || (InternalDataSet.InDesignMode))
          return readOnly;
        if (readOnly)
          return true;
        if ((view != null) && (view.ReadOnly))
          return true;
      return false;
      }
      set 
      { 
         readOnly = value;
         if (view != null)
           view.ReadOnly = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether adding new rows to this data view is allowed.
    /// </summary>
    [LocDescription("C1DataView.AllowAddNew", "Gets or sets a value indicating whether adding new rows to this data view is allowed.")]
    [DefaultValue( true )]
    [LocalizedCategory("Data")]
    public bool AllowAddNew 
    { 
      get {
        // In design mode only the local flag counts; at run time both the local flag and the
        // view's must allow adding.
        if ((InternalDataSet == null) || (InternalDataSet.InDesignMode))
        return allowAddNew;
        if (!allowAddNew)
          return false;
        if ((view != null) && (!view.AllowAddNew))
          return false;
      return true;
      }
      set 
      { 
         allowAddNew = value;
         if (view != null)
           view.AllowAddNew = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether deleting rows from this data view is allowed.
    /// </summary>
    [LocDescription("C1DataView.AllowDelete", "Gets or sets a value indicating whether deleting rows from this data view is allowed.")]
    [DefaultValue( true )]
    [LocalizedCategory("Data")]
    public bool AllowDelete 
    { 
      get {
        // In design mode only the local flag counts; at run time both the local flag and the
        // view's must allow deleting.
        if ((InternalDataSet == null) || (InternalDataSet.InDesignMode))
        return allowDelete;
        if (!allowDelete)
          return false;
        if ((view != null) && (!view.AllowDelete))
          return false;
      return true;
      }
      set 
      { 
         allowDelete = value;
         if (view != null)
           view.AllowDelete = value;
      }
    }

    /// <summary>
    /// Gets the total number of rows in the data view.
    /// </summary>
    [LocDescription("C1DataView.Count", "Gets the total number of rows in the data view.")]
    [LocalizedCategory("Data")]
    [Browsable( false )]
    public int Count
    {
        get {
          // A view that is missing or deactivated is rebuilt first, so reading Count can trigger
          // filling the data set.
          if ((view == null) || (!view.Activated))
            RefreshView( false, true );
          if (view != null)
            return view.Count;
          return 0;
        }
      }
    
    /// <summary>
    /// Gets the row at the specified index in the data view.
    /// </summary>
    /// <param name="index">The zero-based index of the row to get.</param>
    /// <returns>A C1DataRow that is located at the specified index in the DataRowCollection.</returns>
    [LocalizedCategory("Data")]
    [LocDescription("C1DataView.Item", "Gets the row at the specified index in the data view.")]
    public C1DataRow this[int index]
    {
      get {
        if ((view == null) || (!view.Activated))
          RefreshView( false, true );
        // If the view still cannot be built, view is null here and this throws.
        DataItem dr = (DataItem)view[index];
        return dr.UserRowObj;
      }
    }

    internal InternalView IntView
    {
      get { return view; }
    }

    internal bool InDesignMode
    {
      get { return DesignMode; }
    }

    internal bool AssignedGetRows
    {
      get { return getListEventHandler != null; }
    }
  }

  /// <summary>
  /// When applied to a C1DataSet assembly, the SchemaClass property of the attribute specifies
  /// the type containing schema metadata for the data set.
  /// </summary>
  /// <remarks>
  /// <para>When applied to a remote service assembly, the SchemaClass property of the attribute
  /// specifies the type containing schema metadata to be used by the service.</para>
  /// </remarks>
  [EditorBrowsable( EditorBrowsableState.Never )]
  [AttributeUsage( AttributeTargets.Assembly )]
  [ComVisible( false )]
  public sealed class SchemaClassAttribute : Attribute
  {
    private Type schemaClass;

    /// <summary>
    /// Initializes a new instance of the SchemaClassAttribute applied to a C1DataSet.
    /// </summary>
    /// <param name="schemaClass">Type of the C1Schema containing schema metadata.</param>
    public SchemaClassAttribute( Type schemaClass )
    {
      this.schemaClass = schemaClass;
    }

    /// <summary>
    /// Gets the type of the C1Schema containing schema metadata for an assembly.
    /// </summary>
    public Type SchemaClass
    {
      get { return schemaClass; }
    }
  }

  /// <summary>
  /// When applied to a remote service assembly, the RemoteServiceClass property of the attribute
  /// specifies the service class to be used by data sets defined in the assembly.
  /// </summary>
  [EditorBrowsable( EditorBrowsableState.Never )]
  [ComVisible( false )]
  [AttributeUsage( AttributeTargets.Assembly )]
  public sealed class RemoteServiceClassAttribute : Attribute
  {
    private Type serviceClass;

    /// <summary>
    /// Initializes a new instance of the RemoteServiceClassAttribute.
    /// </summary>
    /// <param name="serviceClass">Type of the C1DataService class for which the assembly is generated.</param>
    public RemoteServiceClassAttribute( Type serviceClass )
    {
      this.serviceClass = serviceClass;
    }

    /// <summary>
    /// Gets the type of the remote data service for an assembly.
    /// </summary>
    public Type RemoteServiceClass
    {
      get { return serviceClass; }
    }
  }

  /// <summary>
  /// When applied to a remote service assembly, the DataClass property of the attribute
  /// specifies the client data set class of which partial class instances will be added
  /// to the remote service assembly that can replace the client data set class at run time.
  /// </summary>
  [EditorBrowsable( EditorBrowsableState.Never )]
  [ComVisible( false )]
  [AttributeUsage( AttributeTargets.Assembly, Inherited = false, AllowMultiple = true )]
  public sealed class DataClassAttribute : Attribute
  {
    private Type dataClass;

    /// <summary>
    /// Initializes a new instance of the DataClassAttribute for a remote service assembly.
    /// </summary>
    /// <param name="dataClass">Type of the application-defined C1DataSet class.</param>
    public DataClassAttribute( Type dataClass )
    {
      this.dataClass = dataClass;
    }

    /// <summary>
    /// Gets the type of the application-defined C1DataSet class.
    /// </summary>
    public Type DataClass
    {
      get { return dataClass; }
    }
  }
}
