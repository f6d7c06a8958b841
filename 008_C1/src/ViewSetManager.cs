/*
 * Connects one view-set consumer and any number of ViewController adapters to a shared dataset
 * coordinator for the current DataSet. Setting a connection builds a schema DataSet and its
 * adapters through ConnectionSchemaLoader and passes them to SetDataSet. SetDataSet swaps
 * listeners, carries the schema extender over, and tells the controllers before and after the
 * swap. Coordinators are shared across all managers through a static list of weak references keyed
 * by DataSet. Begin and end auto-fetch calls made while no set exists are counted and replayed on
 * the next set. Catalog changes and schema-extender events trigger a schema reload or a
 * column-state reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Collections;
using C1.C1DataExtender;
using C1.C1DataExtender.SchemaExtender;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

internal class ViewSetManager : IViewSetHost, ICollectionChangeListener, ConnectionSettings
{
	private bool showErrors;
	private IViewSetConsumer consumer;
	private IDataSetExtender currentSet;
	private DataSetExtender schemaExtender;
	private DataSetExtender defaultSchemaExtender;
	private DbConnection connection;
	private AutoFetchParentsModeEnum autoFetchParentsMode;
	private readonly CatalogCollection catalogs;
	private Collection<ViewController> controllers = new Collection<ViewController>();
	/// <summary>
	/// Counts BeginAutoFetch calls made while no set exists. SetDataSet replays them as Close calls
	/// and then clears the count.
	/// </summary>
	private int? fetchDepth = null;
	private bool autoLoadSchema = true;

	#region Constructors

	public ViewSetManager()
	{
		catalogs = new CatalogCollection();
		// Any change to the catalog collection reloads the schema, but only while a connection is
		// set.
		catalogs.CollectionChanged += new CollectionChangeEventHandler(ColumnSetsChanged);
	}
	#endregion

	#region IViewSetHost

	DataSet IViewSetHost.DataSet
	{
		get
		{
			if (CurrentSet == null)
				return null;
			return CurrentSet.DataSet;
		}
		set
		{
			// Assigning a DataSet directly drops the connection, so catalog changes no longer
			// trigger a schema reload.
			connection = null;
			SetDataSet(value, null);
		}
	}

	DbConnection IViewSetHost.Connection
	{
		get { return connection; }
		set
		{
			// Setting null when already null is a no-op, while any other assignment, including the
			// same connection again, rebuilds the schema.
			if (connection == null && value == null)
				return;
			connection = value;
			LoadSchema();
		}
	}

	CatalogCollection IViewSetHost.Catalogs
	{
		get { return catalogs; }
	}

	bool IViewSetHost.AutoLoadSchema
	{
		get { return autoLoadSchema; }
		set
		{
			if (autoLoadSchema != value)
			{
				autoLoadSchema = value;
				// Any change of value reloads the schema.
				LoadSchema();
			}
		}
	}

	DataSetExtender IViewSetHost.SchemaExtender
	{
		get
		{
			if (CurrentSet == null)
				return schemaExtender;
			return CurrentSet.Extender;
		}
		set
		{
			// With a current set, the extender is stored on that set and only the event
			// subscription moves. Without one, the default and previous extenders are detached
			// from the DataSet before the new one is attached.
			if (CurrentSet != null)
			{
				UnsubscribeSchemaChanged(CurrentSet.Extender);
				CurrentSet.Extender = value;
				SubscribeSchemaChanged(value);
			}
			else if (schemaExtender != value)
			{
				if (defaultSchemaExtender != null)
				{
					UnsubscribeSchemaChanged(defaultSchemaExtender);
					defaultSchemaExtender.ApplyDataSet(null, null);
					defaultSchemaExtender = null;
				}
				if (schemaExtender != null)
				{
					UnsubscribeSchemaChanged(schemaExtender);
					schemaExtender.ApplyDataSet(null, null);
				}
				schemaExtender = value;
				if (schemaExtender != null)
				{
					schemaExtender.ApplyDataSet(CurrentDataSet, null);
					SubscribeSchemaChanged(schemaExtender);
				}
			}
			// Each assignment resets the controllers' column states, even when nothing was
			// replaced.
			OnSchemaChanged();
		}
	}

	DataSetExtender IViewSetHost.DefaultSchemaExtender
	{
		get
		{
			if (CurrentSet != null)
				return CurrentSet.DefaultExtender;
			if (schemaExtender != null)
				return schemaExtender;
			// Created once, on first request, and only when neither a current set nor an explicit
			// extender exists; an explicit assignment later detaches it.
			if (defaultSchemaExtender == null)
			{
				defaultSchemaExtender = new DataSetExtender();
				defaultSchemaExtender.ApplyDataSet(CurrentDataSet, null);
				SubscribeSchemaChanged(defaultSchemaExtender);
			}
			return defaultSchemaExtender;
		}
	}

	bool IViewSetHost.ShowErrors
	{
		get { return ShowErrors; }
		set { SetShowErrors(value); }
	}

	void IViewSetHost.AddConsumer(IViewSetConsumer viewSetConsumer)
	{
		// Only one consumer is supported, and RemoveConsumer clears it whatever argument is
		// passed.
		if (consumer != null)
			throw new NotSupportedException("ViewSetManager doesn't support multiple consumers.");
		consumer = viewSetConsumer;
	}

	void IViewSetHost.RemoveConsumer(IViewSetConsumer viewSetConsumer)
	{
		consumer = null;
	}

	CompositeViewAdapter IViewSetHost.CreateViewAdapter()
	{
		ViewController controller = new ViewController(this);
		Controllers.Add(controller);
		return controller;
	}

	void IViewSetHost.RemoveViewAdapter(CompositeViewAdapter adapter)
	{
		ViewController controller = adapter as ViewController;
		if (controller != null)
			Controllers.Remove(controller);
	}

	void IViewSetHost.Initialize()
	{
		if (CurrentSet != null)
			CurrentSet.Initialize();
	}

	CultureInfo IViewSetHost.Locale
	{
		get { return Culture; }
		set { SetCulture(value); }
	}

	/// <summary>
	/// This pair reads and writes the current set's case-sensitivity flag through IsAutoFetchActive
	/// and ApplyAutoFetchEnabled.
	/// </summary>
	bool IViewSetHost.CaseSensitive
	{
		get { return IsAutoFetchActive; }
		set { ApplyAutoFetchEnabled(value); }
	}

	AutoFetchParentsModeEnum IViewSetHost.AutoFetchParentsMode
	{
		get { return autoFetchParentsMode; }
		set { autoFetchParentsMode = value; }
	}

	void IViewSetHost.BeginAutoFetch()
	{
		IncrementFetchDepth();
	}

	void IViewSetHost.EndAutoFetch()
	{
		DecrementFetchDepth();
	}

	bool IViewSetHost.ContainsRow(DataRow row)
	{
		return CurrentSet != null && CurrentSet.HasRow(row);
	}
	#endregion

	#region ICollectionChangeListener

	void ICollectionChangeListener.OnTablesChanged(CollectionChangeEventArgs e)
	{
		NotifyTablesChanged(e);
	}

	void ICollectionChangeListener.OnTablesChanging(CollectionChangeEventArgs e)
	{
		NotifyTablesChanging(e);
	}

	void ICollectionChangeListener.SetConnection(DbConnection dbConnection)
	{
		SetConsumerConnection(dbConnection);
	}

	AutoFetchParentsModeEnum ICollectionChangeListener.AutoFetchMode
	{
		get { return ((IViewSetHost)this).AutoFetchParentsMode; }
	}

	void ICollectionChangeListener.ApplyColumnMapping(ViewModelBinding binding)
	{
		if (binding != null)
		{
			ViewController controller = binding.GetViewModelOwner as ViewController;
			if (controller != null)
				controller.OnRefreshRequested(binding);
		}
	}

	/// <summary>
	/// Gathers the filter columns of every controller and removes duplicates, returning null rather
	/// than an empty list when none exist.
	/// </summary>
	IList<DataColumn> ICollectionChangeListener.KeyColumns()
	{
		List<DataColumn> columns = new List<DataColumn>();
		foreach (ViewController controller in Controllers)
		{
			IList<DataColumn> filterColumns = controller.GetFilterColumns();
			if (filterColumns != null)
				columns.AddRange(filterColumns);
		}
		if (columns.Count == 0)
			return null;
		return StringHelper.Distinct<DataColumn>(columns);
	}

	void ICollectionChangeListener.Commit()
	{
	}

	void ICollectionChangeListener.Rollback()
	{
		if (consumer != null)
			consumer.ResetRowIndexes();
	}
	#endregion

	#region ConnectionSettings

	void ConnectionSettings.SetConnection(DbConnection dbConnection)
	{
		SetConsumerConnection(dbConnection);
	}

	/// <summary>
	/// Reports the same flag as ShowErrors.
	/// </summary>
	bool ConnectionSettings.IsReadOnly
	{
		get { return ShowErrors; }
	}
	#endregion

	private void NotifyTablesChanged(CollectionChangeEventArgs e)
	{
		foreach (ViewController controller in Controllers)
			controller.OnTableCollectionChanged(e);
	}

	private void NotifyTablesChanging(CollectionChangeEventArgs e)
	{
		foreach (ViewController controller in Controllers)
			controller.ForwardCollectionChange(e);
	}

	private void ApplyFilters()
	{
		foreach (ViewController controller in Controllers)
			controller.ApplyFilter();
	}

	private void ResetColumnStates()
	{
		foreach (ViewController controller in Controllers)
			controller.ResetColumnStates();
	}

	private void SetConsumerConnection(DbConnection dbConnection)
	{
		if (consumer != null)
			consumer.OnConnectionOpening(dbConnection);
	}

	private void NotifyDataSetChanging()
	{
		// Iterates a copy so controllers can add or remove themselves during the callback without
		// breaking the loop.
		List<ViewController> list = new List<ViewController>(Controllers);
		foreach (ViewController controller in list)
			controller.OnInitialized();
	}

	private void NotifyDataSetChanged()
	{
		List<ViewController> list = new List<ViewController>(Controllers);
		foreach (ViewController controller in list)
			controller.RefreshView();
	}

	private void OnSchemaChanged()
	{
		ResetColumnStates();
	}

	private void SchemaExtenderSchemaChanged(object sender, EventArgs e)
	{
		OnSchemaChanged();
	}

	/// <summary>
	/// With a set, this closes it at once. Without one, the call is only counted, so two calls
	/// before any set exists later become two Close calls in SetDataSet.
	/// </summary>
	internal void IncrementFetchDepth()
	{
		if (CurrentSet != null)
		{
			CurrentSet.Close();
			return;
		}
		if (fetchDepth.HasValue)
		{
			fetchDepth = fetchDepth + 1;
			return;
		}
		fetchDepth = 1;
	}

	/// <summary>
	/// With a set, this reloads it. Otherwise it lowers the pending count, never below zero; a null
	/// count stays null.
	/// </summary>
	internal void DecrementFetchDepth()
	{
		if (CurrentSet != null)
		{
			CurrentSet.Reload();
			return;
		}
		if (fetchDepth > 0)
			fetchDepth = fetchDepth - 1;
	}

	internal void ApplyColumnMapping(ViewModelBinding binding)
	{
		if (binding != null && CurrentSet != null)
			CurrentSet.ApplyMapping(binding);
	}

	internal DataSet CurrentDataSet
	{
		get { return ((IViewSetHost)this).DataSet; }
	}

	public DataSetExtender GetSchemaExtender()
	{
		return ((IViewSetHost)this).SchemaExtender;
	}

	internal DataSetExtender GetDefaultSchemaExtender()
	{
		return ((IViewSetHost)this).DefaultSchemaExtender;
	}

	internal IDataSetExtender CurrentSet
	{
		get { return currentSet; }
	}

	internal bool ShowErrors
	{
		get { return showErrors; }
	}

	internal void SetShowErrors(bool value)
	{
		showErrors = value;
	}

	internal CultureInfo Culture
	{
		get
		{
			if (CurrentSet != null)
				return CurrentSet.Locale;
			return CultureInfo.CurrentCulture;
		}
	}

	internal void SetCulture(CultureInfo culture)
	{
		// Filters are reapplied only when the locale actually changes and a set exists; without a
		// set the value is dropped.
		if (CurrentSet != null && !CurrentSet.Locale.Equals(culture))
		{
			CurrentSet.Locale = culture;
			ApplyFilters();
		}
	}

	internal bool IsAutoFetchActive
	{
		get { return CurrentSet != null && CurrentSet.IsCaseSensitive; }
	}

	internal void ApplyAutoFetchEnabled(bool value)
	{
		if (CurrentSet != null && CurrentSet.IsCaseSensitive != value)
		{
			CurrentSet.SetCaseSensitive(value);
			ApplyFilters();
		}
	}

	public static bool IsSupportedTable(DataTable table)
	{
		return DataSetCoordinator.IsTracked(table);
	}

	private Collection<ViewController> Controllers
	{
		get { return controllers; }
	}

	private void SetDataSet(DataSet dataSet, Dictionary<DataTable, DbDataAdapter> adapters)
	{
		DataSet current = ((IViewSetHost)this).DataSet;
		if (current != dataSet)
		{
			NotifyDataSetChanging();
			if (CurrentSet != null)
			{
				// The outgoing set's extender is kept so that the incoming set starts with the
				// same extender.
				schemaExtender = CurrentSet.Extender;
				CurrentSet.RemoveListener(this);
			}
			if (dataSet != null)
				currentSet = FindOrCreateSet(dataSet, adapters);
			else
				currentSet = null;
			if (CurrentSet != null)
			{
				CurrentSet.AddListener(this);
				CurrentSet.Extender = schemaExtender;
				if (fetchDepth.HasValue && fetchDepth.Value > 0)
				{
					for (int i = 1; i <= fetchDepth.Value; i++)
						CurrentSet.Close();
					fetchDepth = null;
				}
			}
			NotifyDataSetChanged();
		}
	}

	private IDataSetExtender FindOrCreateSet(DataSet dataSet, Dictionary<DataTable, DbDataAdapter> adapters)
	{
		IDataSetExtender result = null;
		List<WeakReference> deadReferences = new List<WeakReference>();
		// Returns the coordinator already shared for this DataSet, or registers a new one. Dead
		// references met before a match are pruned.
		foreach (WeakReference reference in sharedSets)
		{
			if (reference.IsAlive)
			{
				IDataSetExtender set = (IDataSetExtender)reference.Target;
				if (set.DataSet != dataSet)
					continue;
				result = set;
				break;
			}
			deadReferences.Add(reference);
		}
		foreach (WeakReference reference in deadReferences)
			sharedSets.Remove(reference);
		if (result == null)
		{
			result = new DataSetCoordinator(dataSet, adapters, ShowErrors);
			sharedSets.Add(new WeakReference(result));
		}
		return result;
	}

	private void SubscribeSchemaChanged(DataSetExtender extender)
	{
		if (extender != null)
			extender.SchemaChanged += new EventHandler(SchemaExtenderSchemaChanged);
	}

	private void UnsubscribeSchemaChanged(DataSetExtender extender)
	{
		if (extender != null)
			extender.SchemaChanged -= new EventHandler(SchemaExtenderSchemaChanged);
	}

	/// <summary>
	/// A loader failure clears the DataSet; the exception then appears as a message box when
	/// ShowErrors is set and is rethrown otherwise.
	/// </summary>
	private void LoadSchema()
	{
		IViewSetHost host = this;
		DbConnection hostConnection = host.Connection;
		if (hostConnection != null)
		{
			try
			{
				ConnectionSchemaLoader loader = new ConnectionSchemaLoader(hostConnection, host.Catalogs);
				loader.Settings = this;
				loader.Refresh();
				SetDataSet(loader.SchemaDataSet, loader.Adapters);
			}
			catch (Exception ex)
			{
				SetDataSet(null, null);
				if (ShowErrors)
					MessageBox.Show(string.Format("Can't import database schema.\nException message: \"{0}\".", ex.Message), "VelteNor DataExtender", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				else
					throw;
			}
		}
		else
		{
			SetDataSet(null, null);
		}
	}

	private void ColumnSetsChanged(object sender, CollectionChangeEventArgs e)
	{
		IViewSetHost host = this;
		if (host.Connection != null)
			LoadSchema();
	}

	#region Static fields
	static List<WeakReference> sharedSets = new List<WeakReference>();
	#endregion
}
