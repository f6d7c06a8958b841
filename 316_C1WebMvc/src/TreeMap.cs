using C1.JsonNet;
using C1.Web.Mvc.Chart;
#if !ASPNETCORE
using System.Web.UI;
using System.ComponentModel;
#else
using Microsoft.AspNetCore.Html;
using System.ComponentModel;
#endif
using C1.Web.Mvc.Serialization;
using System.Collections.Generic;
using System;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Json;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a tree map chart control.
	/// </summary>
	public partial class TreeMap<T> : FlexChartBase<T>, ISupportUpdater
	{
		#region Fields
		private DataLabel _dataLabel;
		private ChartLegend _legend;
		private List<object> _palette;

		private DataLabel _GetDataLabel()
		{
			return this._dataLabel ?? (this._dataLabel = new DataLabel());
		}

		private ChartLegend _GetLegend()
		{
			return (this._legend = this._legend ?? new TreeMapLegend());
		}

		/// <summary>
		/// Gets an array of color values that can be used by TreeMapType.Flat to color cells based on their value. 
		/// </summary>
		public List<object> Palette
		{
			get
			{
				return _palette ?? (_palette = new List<object>());
			}
		}

		/// <summary>
		/// Not used by the tree map.
		/// </summary>
		[C1Ignore]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string OnClientSelectionChanged { get; set; }

		/// <summary>
		/// Not used by the tree map.
		/// </summary>
		[C1Ignore]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string ItemFormatter { get; set; }
		#endregion
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="TreeMap{T}"/> class.
		/// </summary>
		public TreeMap()
		{
			this.Initialize();
		}

		private void Initialize()
		{
			MaxDepth = -1;
		}
		#endregion
		#region Options

		/// <summary>
		/// Gets or sets the name of the property that contains the chart values.
		/// </summary>
		[C1Ignore]
		public string Binding { get; set; }

		/// <summary>
		/// Gets or sets the names of the properties that contain the item names.
		/// </summary>
		[C1Ignore]
		public string[] BindingName { get; set; }

		/// <summary>
		/// Gets or sets the names of the properties that contain the child items.
		/// </summary>
		[C1Ignore]
		public string[] ChildItemsPath { get; set; }

		/// <summary>
		/// Gets the data label settings.
		/// </summary>
		[C1Ignore]
		public DataLabel DataLabel
		{
			get
			{
				return _GetDataLabel();
			}
		}

		/// <summary>
		/// Gets the chart legend.
		/// </summary>
		[C1Ignore]
		public override ChartLegend Legend
		{
			get
			{
				return _GetLegend();
			}
		}

		/// <summary>
		/// Gets or sets the maximum number of displayed levels.
		/// </summary>
		[C1Ignore]
		[DefaultValue(-1)]
		public int MaxDepth { get; set; }

		/// <summary>
		/// Gets or sets the tree map type.
		/// </summary>
		[C1Ignore]
		public TreeMapType Type { get; set; }

		/// <summary>
		/// Gets an object containing setting for the tree map to render in webpage.
		/// </summary>
		[C1Ignore]
		[Browsable(false)]
		public MVCControl ParsedSetting { get; set; }
		#endregion
	}

	class TreeMapLegend : ChartLegend
	{
		public TreeMapLegend()
		{
			Position = Chart.Position.None;
		}

		[DefaultValue(Chart.Position.None)]
		public override Chart.Position Position
		{
			get
			{
				return base.Position;
			}
			set
			{
				base.Position = value;
			}
		}

		internal override bool IsDefault
		{
			get
			{
				return Position == Chart.Position.None 
					&& Title == "" 
					&& TitleAlign == DEFAULT_TITLE_ALIGN 
					&& Orientation == Chart.LegendOrientation.Auto;
			}
		}
	}
}
