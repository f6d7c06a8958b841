/*
 * Tracks the lookup views shared by view columns whose data columns have the same parent table,
 * with that table object as the key. A view is registered with a reference count of one, and
 * GetLookupView can add a reference. ReleaseLookupView removes a view from the view set and
 * detaches it once its count falls to zero. Separately, each table key owns a collection of lookup
 * columns whose combined auto-fetch mode is the highest mode among its members. That mode is
 * cached and pushed to the registered view whenever columns are added, removed or refreshed, and a
 * view registered after its columns takes the mode at once.
 */
#pragma warning disable 109
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using C1.C1DataExtender;

internal class LookupViewManager
{

	private readonly C1DataViewSet viewSet;

	/// <summary>
	/// Keyed by the parent column's table, so every column that looks up the same table shares one
	/// entry and one count.
	/// </summary>
	private readonly Dictionary<object, ViewReference> views = new Dictionary<object, ViewReference>();

	private readonly Dictionary<object, LookupColumnCollection> lookupColumns = new Dictionary<object, LookupColumnCollection>();

	public LookupViewManager(C1DataViewSet viewSet)
	{
		if (viewSet == null)
		{
			throw new ArgumentNullException();
		}
		this.viewSet = viewSet;
	}

	/// <summary>
	/// Returns null when no view is registered for the column's table; with addRef true a found
	/// view's count rises by one, which a later ReleaseLookupView has to balance.
	/// </summary>
	public C1DataView GetLookupView(C1ViewColumn column, bool addRef)
	{
		ViewReference lookupViewRegistryEntry = null;
		object tableObj = this.GetTableKey(column);
		if (this.views.TryGetValue(tableObj, out lookupViewRegistryEntry))
		{
			if (addRef)
			{
				lookupViewRegistryEntry.AddRef();
			}
			return lookupViewRegistryEntry.View();
		}
		return null;
	}

	public void RegisterLookupView(C1DataView view, C1ViewColumn column)
	{
		ViewReference lookupViewRegistryEntry = new ViewReference(view);
		// Dictionary.Add throws ArgumentException if a view is already registered for this table.
		this.views.Add(this.GetTableKey(column), lookupViewRegistryEntry);
		// Columns added before the view existed already hold a combined mode, and the new view
		// takes it over here.
		LookupColumnCollection columns = this.FindLookupColumns(column);
		if (columns != null)
		{
			view.AutoFetch = columns.GetAutoFetchMode();
		}
	}

	public void ReleaseLookupView(C1ViewColumn column)
	{
		ViewReference lookupViewRegistryEntry = null;
		object tableObj = this.GetTableKey(column);
		if (this.views.TryGetValue(tableObj, out lookupViewRegistryEntry))
		{
			lookupViewRegistryEntry.Release();
			// Example: registered once (count 1) and referenced once more (count 2), the second
			// release brings the count to 0, and only then is the view removed and detached.
			if (lookupViewRegistryEntry.IsUnused())
			{
				this.views.Remove(tableObj);
				lookupViewRegistryEntry.View().AssignViewSet(null);
			}
		}
	}

	public ICollection<C1DataView> GetReferencedViews()
	{
		// The dictionary collapses repeats, so a view registered under more than one table appears
		// only once in the result.
		Dictionary<C1DataView, C1DataView> result = new Dictionary<C1DataView, C1DataView>(this.views.Count);
		foreach (ViewReference registryEntry in this.views.Values)
		{
			result[registryEntry.View()] = registryEntry.View();
		}
		return result.Keys;
	}



	public void AddLookupColumn(C1ViewColumn column)
	{
		if (column != null && column.DataColumn != null && column.CanHaveLookupView)
		{
			object tableObj = this.GetTableKey(column);
			// A null table key means there is no lookup table, so the column is not tracked.
			if (tableObj == null)
			{
				return;
			}
			C1DataView lookupView = this.GetLookupView(column, false);
			LookupColumnCollection columns;
			if (this.lookupColumns.TryGetValue(tableObj, out columns))
			{
				if (!columns.ContainsColumn(column))
				{
					// Reading the mode first fills the cache, so OnInsertComplete raises it with
					// the new column's mode instead of leaving it unset; the view is updated only
					// when the maximum actually changed.
					AutoFetchModeEnum oldAutoFetch = AutoFetchModeEnum.No;
					if (lookupView != null)
					{
						oldAutoFetch = columns.GetAutoFetchMode();
					}
					columns.AddColumn(column);
					if (lookupView != null && oldAutoFetch != columns.GetAutoFetchMode())
					{
						lookupView.AutoFetch = columns.GetAutoFetchMode();
					}
				}
			}
			else
			{
				// For the first column of a table, that column's own effective mode is the
				// collection maximum, so it goes to the view directly.
				columns = new LookupColumnCollection();
				columns.AddColumn(column);
				this.lookupColumns.Add(tableObj, columns);
				if (lookupView != null)
				{
					lookupView.AutoFetch = column.AutoFetchLookupTableEffective;
				}
			}
		}
	}

	internal void RemoveLookupColumn(C1ViewColumn column)
	{
		if (column != null && column.DataColumn != null && column.CanHaveLookupView)
		{
			object tableObj = this.GetTableKey(column);
			if (tableObj == null)
			{
				return;
			}
			LookupColumnCollection columns;
			if (this.lookupColumns.TryGetValue(tableObj, out columns))
			{
				int index = columns.IndexOfColumn(column);
				if (index != -1)
				{
					C1DataView lookupView = this.GetLookupView(column, false);
					if (lookupView != null)
					{
						// This read fills the cache before the removal; OnRemoveComplete then
						// clears it, so the later GetAutoFetchMode recomputes from the remaining
						// columns.
						columns.GetAutoFetchMode();
					}
					columns.RemoveAt(index);
					if (columns.Count == 0)
					{
						this.lookupColumns.Remove(tableObj);
					}
					// When the last column is removed, the collection leaves the map, but its now
					// empty list still yields No for the view.
					if (lookupView != null)
					{
						lookupView.AutoFetch = columns.GetAutoFetchMode();
					}
				}
			}
		}
	}

	internal void RefreshLookupColumn(C1ViewColumn column)
	{
		if (column != null && column.DataColumn != null && column.CanHaveLookupView)
		{
			LookupColumnCollection columns = this.FindLookupColumns(column);
			if (columns != null)
			{
				C1DataView lookupView = this.GetLookupView(column, false);
				if (lookupView != null)
				{
					// Called only to fill the cache, so the update below recomputes with the
					// column's new mode.
					columns.GetAutoFetchMode();
				}
				// This recomputes a cached mode. It does nothing while no mode is cached.
				columns.UpdateAutoFetchMode(column);
				if (lookupView != null)
				{
					lookupView.AutoFetch = columns.GetAutoFetchMode();
				}
			}
		}
	}


	[System.Runtime.CompilerServices.SpecialName]
	private C1DataViewSet ViewSet()
	{
		return this.viewSet;
	}

	/// <summary>
	/// The key is the Table of the parent column that DataUtils.GetParentColumn returns for the
	/// column's DataColumn.
	/// </summary>
	private object GetTableKey(C1ViewColumn column)
	{
		return DataUtils.GetParentColumn(column.DataColumn).Table;
	}

	/// <summary>
	/// Returns null when the table key is null or when no columns are tracked for that table.
	/// </summary>
	private LookupColumnCollection FindLookupColumns(C1ViewColumn column)
	{
		LookupColumnCollection collection = null;
		object tableObj = this.GetTableKey(column);
		if (tableObj != null)
		{
			this.lookupColumns.TryGetValue(tableObj, out collection);
		}
		return collection;
	}

	internal class ViewReference
	{
		private readonly C1DataView view;
		/// <summary>
		/// Starts at 1 for the registering caller; IsUnused treats zero or below as unused.
		/// </summary>
		private int refCount;

		public ViewReference(C1DataView view)
		{
			if (view == null)
			{
				throw new ArgumentNullException();
			}
			this.view = view;
			refCount = 1;
		}
		[System.Runtime.CompilerServices.SpecialName]
		public C1DataView View()
		{
			return view;
		}

		public void AddRef()
		{
			refCount++;
		}


		public void Release()
		{
			refCount--;
		}

		[System.Runtime.CompilerServices.SpecialName]
		public bool IsUnused()
		{
			return refCount <= 0;
		}
	}

	[System.Reflection.DefaultMember("Item")]
	internal class LookupColumnCollection : CollectionBase
	{
		[System.Runtime.CompilerServices.SpecialName]
		public C1ViewColumn ColumnAt(int index)
		{
			return (C1ViewColumn)InnerList[index];
		}

		/// <summary>
		/// Null means not yet computed; inserts keep a cached value current, while removals and
		/// clears discard it.
		/// </summary>
		private AutoFetchModeEnum? autoFetchMode = null;

		[System.Runtime.CompilerServices.SpecialName]
		public AutoFetchModeEnum GetAutoFetchMode()
		{
			if (!this.autoFetchMode.HasValue)
			{
				this.autoFetchMode = new AutoFetchModeEnum?(this.ComputeAutoFetchMode());
			}
			return this.autoFetchMode.Value;
		}

		public void AddColumn(C1ViewColumn column)
		{
			List.Add(column);
		}


		public void RemoveColumn(C1ViewColumn column)
		{
			List.Remove(column);
		}

		public bool ContainsColumn(C1ViewColumn column)
		{
			return List.Contains(column);
		}

		public int IndexOfColumn(C1ViewColumn column)
		{
			return List.IndexOf(column);
		}



		public void UpdateAutoFetchMode(C1ViewColumn column)
		{
			if (this.autoFetchMode.HasValue)
			{
				this.autoFetchMode = new AutoFetchModeEnum?(this.ComputeAutoFetchMode());
			}
		}


		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			this.autoFetchMode = (AutoFetchModeEnum?)null;
		}


		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			if (this.autoFetchMode.HasValue)
			{
				// Example: a cached YesIfNoData plus a column whose effective mode is Yes gives
				// Yes, without rescanning every column.
				this.autoFetchMode = new AutoFetchModeEnum?(MaxAutoFetchMode(this.autoFetchMode.Value, ((C1ViewColumn)value).AutoFetchLookupTableEffective));
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			this.autoFetchMode = (AutoFetchModeEnum?)null;
		}

		private AutoFetchModeEnum ComputeAutoFetchMode()
		{
			// An empty collection yields No; the loop stops early at Yes because no mode ranks
			// higher.
			AutoFetchModeEnum autoFetchMode = AutoFetchModeEnum.No;
			foreach (C1ViewColumn lookupViewColumn in this.InnerList)
			{
				autoFetchMode = MaxAutoFetchMode(autoFetchMode, lookupViewColumn.AutoFetchLookupTableEffective);
				if (autoFetchMode == AutoFetchModeEnum.Yes)
				{
					break;
				}
			}
			return autoFetchMode;
		}

		private static AutoFetchModeEnum MaxAutoFetchMode(AutoFetchModeEnum first, AutoFetchModeEnum second)
		{
			// The ranking follows position in this array, from No lowest to Yes highest, and the
			// larger index wins; for example, No and YesIfNoData give YesIfNoData.
			IList<AutoFetchModeEnum> values = new[] { AutoFetchModeEnum.No, default(AutoFetchModeEnum), AutoFetchModeEnum.YesIfNoData, AutoFetchModeEnum.Yes };
			return values[Math.Max(values.IndexOf(first), values.IndexOf(second))];
		}
	}
}
