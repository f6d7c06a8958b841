// Written from their implementers and callers: the view engine's seven interfaces stand in no part.
// Each member takes the name that its implementer gives it; callers that used another form are mended in place.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using C1.C1DataExtender;
using C1.C1DataExtender.SchemaExtender;

/// <summary>
/// The host of a view set (ViewSetManager): the current data set, its connection and schema extender,
/// and the view adapters made over it.
/// </summary>
internal interface IViewSetHost
{
	DataSet DataSet { get; set; }
	DbConnection Connection { get; set; }
	CatalogCollection Catalogs { get; }
	bool AutoLoadSchema { get; set; }
	DataSetExtender SchemaExtender { get; set; }
	DataSetExtender DefaultSchemaExtender { get; }
	bool ShowErrors { get; set; }
	void AddConsumer(IViewSetConsumer viewSetConsumer);
	void RemoveConsumer(IViewSetConsumer viewSetConsumer);
	CompositeViewAdapter CreateViewAdapter();
	void RemoveViewAdapter(CompositeViewAdapter adapter);
	void Initialize();
	CultureInfo Locale { get; set; }
	bool CaseSensitive { get; set; }
	AutoFetchParentsModeEnum AutoFetchParentsMode { get; set; }
	void BeginAutoFetch();
	void EndAutoFetch();
	bool ContainsRow(DataRow row);
}

/// <summary>
/// The consumer of a view set host (C1DataViewSet), told of connections being opened and of rollbacks.
/// </summary>
internal interface IViewSetConsumer
{
	void OnConnectionOpening(DbConnection connection);
	void ResetRowIndexes();
}

/// <summary>
/// What opens connections for the view engine: told of each connection before it opens.
/// </summary>
internal interface ConnectionSettings
{
	void SetConnection(DbConnection connection);
	bool IsReadOnly { get; }
}

/// <summary>
/// The owner of a view model: the data set its nodes bind to, told when the model's structure or bindings change.
/// </summary>
internal interface DataSetOwner
{
	DataSet DataSet { get; }
	void OnStructureChanged();
	void OnBindingsChanged();
}

/// <summary>
/// A view over the data set's tables (ViewController): its rows, columns, key and fetch state.
/// </summary>
internal interface CompositeViewAdapter
{
	void AddListener(IViewListener listener);
	void RemoveListener(IViewListener listener);
	int Count { get; }
	CompositeRow this[int index] { get; }
	FetchMode FetchMode { get; set; }
	bool IsAttached { get; }
	BaseTableCollection BaseTables { get; }
	C1ViewModel ViewModel { get; }
	ColumnBinding[] PrimaryKey { get; }
	CultureInfo Culture { get; }
	bool CaseSensitive { get; }
	void Fetch();
	ColumnBinding[] GetColumns();
	CompositeRow AddNew();
	ICollection<CompositeRow> GetRelatedRows(DataRow dataRow, DataRelation relation, string tableAlias, bool children);
	int Find(object[] key);
	void LoadColumns(IList<DataColumn> dataColumns);
	bool AutoRefresh { get; set; }
}

/// <summary>
/// One row of a composite view (ViewRowSet): a data row for each of the view's tables.
/// </summary>
internal interface CompositeRow
{
	DataRow GetRow(int viewNodeIndex);
	int GetRowCount();
	object this[ColumnBinding column, IViewListener listener, object state] { get; set; }
	bool HasChanges { get; }
	FetchMode2 EditMode { get; }
	void BeginEdit(IViewListener listener, object state);
	void EndEdit();
	void CancelEdit();
	void Remove();
}

/// <summary>
/// A listener of a composite view (C1DataView), told of resets, refreshes and row changes.
/// </summary>
internal interface IViewListener
{
	void SchemaChanged();
	void ViewChanged();
	void RowSourceChanged(CompositeRow row, DataRowAction action, int oldIndex, int newIndex);
	IList<DataColumn> GetRequiredBaseColumns();
	IList<object> GetBaseRow(object consumerCookie, DataTable table);
	VirtualModeEnum VirtualMode { get; }
	void RowIdentityChanged(CompositeRow row, bool editingStarted);
}
