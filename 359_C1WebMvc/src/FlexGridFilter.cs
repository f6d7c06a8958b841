using C1.Web.Mvc.Grid;
#region NamespaceImports
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Mvc.Rendering;
#endregion

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents the extender for BrateTra to filter its columns.
	/// </summary>
	[Scripts(typeof(GridExDefinitions.Filter))]
	public class FlexGridFilter<T> : Extender
	{
		private readonly ICollectionView<T> _collectionView;
		private IList<ColumnFilter> _columnFilters;
		internal override string ClientSubModule
		{
			get
			{
				return "grid.filter.";
			}
		}

		private void Initialize()
		{
			// These match the DefaultValue attributes. Keep both in step.
			ShowFilterIcons = true;
			DefaultFilterType = FilterType.Both;
			ShowSortButtons = true;
			ExclusiveValueSearch = true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to allow filtering on an individual column basis. If set to False, 
		/// filters still work but are applied to all columns in the grid. The default value for this property is True.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowFilterIcons { get; set; }

		/// <summary>
		/// Gets or sets the default filter type, used for columns that have no explicit setting.
		/// The default value for this property is <see cref="FilterType.Both"/>.
		/// </summary>
		[DefaultValue(FilterType.Both)]
		public FilterType DefaultFilterType { get; set; }

		/// <summary>
		/// Gets or sets the filter type for each column in the grid. The default value for this property is an empty Dictionary.
		/// For columns without an explicit filter type, <see cref="DefaultFilterType"/> is used.
		/// </summary>
		[C1Ignore]
		[Obsolete("Use ColumnFilters instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public IDictionary<string, FilterType> ColumnFilterTypes { get => _GetColumnFilterTypes(); internal set => _SetColumnFilterTypes(value); }

		/// <summary>
		/// Gets or sets an array containing the names of the columns to be filtered.
		/// </summary>
		/// <remarks>
		/// The default value for this property is null (all columns are filtered, using the filter type specified in the <see cref="DefaultFilterType"/> property).
		/// To define a filter for a specific column, set the <see cref="ColumnFilters"/> property.
		/// </remarks>
		[C1Ignore]
		[Obsolete("Use ColumnFilters instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] FilterColumns { get => _GetFilterColumns(); set => _SetFilterColumns(value); }

		private string[] _GetFilterColumns()
		{
			// Derived from ColumnFilters on each read, so it reflects later edits and is never
			// stored.
			return ColumnFilters.Select(cf => cf.Column).ToArray();
		}
		private void _SetFilterColumns(string[] value)
		{
			SetColumnFilters(value);
		}

		/// <summary>
		/// Gets or sets a value indicating whether to display sort buttons in the column filter dialogs.
		/// The default value for this property is True.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowSortButtons { get; set; }

		/// <summary>
		/// Occurs before the filter is applied and allows canceling the operation.
		/// </summary>
		public string OnClientFilterChanging { get; set; }

		/// <summary>
		/// Occurs after the filter has been applied to the collection view.
		/// This event is triggered when the user clicks the "Apply" button in the
		/// filter editor or the filter is refreshed manually on the client.
		/// </summary>
		public string OnClientFilterChanged { get; set; }

		/// <summary>
		/// Occurs after <see cref="FlexGridFilter{T}.OnClientFilterChanged"/>.
		/// </summary>
		public string OnClientFilterApplied { get; set; }

		/// <summary>
		/// Gets the <see cref="ColumnFilter"/> per column.
		/// </summary>
		[C1.JsonNet.Json("filterColumns")]
		public IList<ColumnFilter> ColumnFilters { get => _GetColumnFilters(); }

		private IList<ColumnFilter> _GetColumnFilters()
		{
			return _columnFilters ?? (_columnFilters = new List<ColumnFilter>());
		}

		internal void SetColumnFilters(IDictionary<string, FilterType> value)
		{
			// Replaces everything. Settings on filters already added are lost.
			ColumnFilters.Clear();
			foreach (var kv in value)
			{
				var filter = new ColumnFilter() { Column = kv.Key, FilterType = kv.Value };
				ColumnFilters.Add(filter);
			}
		}

		internal void SetColumnFilters(string[] columns)
		{
			ColumnFilters.Clear();
			foreach (var column in columns)
			{
				// Columns given by name get Condition filters, not DefaultFilterType.
				var filter = new ColumnFilter() { Column = column, FilterType = FilterType.Condition };
				ColumnFilters.Add(filter);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to only show values that match what has been typed (false) or show all values 
		/// and select the closest match (true).
		/// </summary>
		/// <remarks>
		/// The default value for this property is True.
		/// </remarks>
		[DefaultValue(true)]
		public bool ExclusiveValueSearch { get; set; }

		private IDictionary<string, FilterType> _GetColumnFilterTypes()
		{
			// A column with no FilterType maps to the enum's default. A duplicate column name
			// makes ToDictionary throw.
			return ColumnFilters.Select(cf => new KeyValuePair<string, FilterType>(cf.Column, cf.FilterType.GetValueOrDefault()))
				.ToDictionary(x => x.Key, x => x.Value);
		}
		private void _SetColumnFilterTypes(IDictionary<string, FilterType> value)
		{
			SetColumnFilters(value);
		}

		/// <summary>
		/// Initializes a new instance of the FlexGridFilter class.
		/// </summary>
		/// <param name="grid">
		/// The grid to be extended.
		/// </param>
		public FlexGridFilter(FlexGridBase<T> grid) : base(grid)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}
			// Only a CollectionViewService source gets the collection view here. For any other
			// source, _collectionView stays null.
			var cvService = grid.ItemsSource as CollectionViewService<T>;
			if (cvService != null)
			{
				_collectionView = cvService.CollectionView;
				if (_collectionView.SourceCollection == null)
				{
					// Gives the view an empty source so that a later filter request has something
					// to run against.
					_collectionView.SourceCollection = new List<T>();
				}
#if MVC5
				// The MVC 5 service raises BeginningQuery when the grid's callback queries it.
				cvService.BeginningQuery += cvService_BeginningQuery;
#endif
			}
			Initialize();
		}

		private void cvService_BeginningQuery(CollectionViewRequest<T> requestData)
		{
			// A missing request leaves the view unchanged.
			if (requestData == null)
				return;

			C1.Web.Mvc.GridFilter.FlexGridFilterHelper.ExecuteWithRequest(_collectionView, requestData.ExtraRequestData);
		}
	}
}
