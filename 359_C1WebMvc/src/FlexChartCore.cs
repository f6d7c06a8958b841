using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.AspNetCore.Mvc.Rendering;

using C1.JsonNet;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Localization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// This class should not be used directly. It is the base class for strong typed charts like <see cref="FlexChart{T}"/> and C1Radar.
	/// <para>Contains methods and properties common to C1RadarBase and FlexCharBase and is a common base class for them.</para>
	/// </summary>
	/// <typeparam name="T">
	/// Specifies type of mapping object.
	/// </typeparam>
    public abstract class FlexChartCore<T> : FlexChartBase<T>, IAnimatable
	{
		#region Fields
		/// <summary>
		/// The axes are created lazily with their orientation, which fixes the defaults each one is
		/// compared against.
		/// </summary>
		private ChartAxis<T> _axisX;
		private ChartAxis<T> _axisY;
		private DataLabel _dataLabel;
		private List<ChartSeriesBase<T>> _series;
		private List<PlotArea> _plotareas;
		#endregion

		#region Startup Script
		/// <summary>
		/// Send script or style section to client.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void RegisterStartupScript(TextWriter writer)
		{
			// Data-source scripts are written before the chart's own script so the client
			// variables exist when the chart options refer to them.
			BaseCollectionViewService<T> ds;
			for (int i = 0; i < Series.Count; i++)
			{
				// Only sources that ShouldSerializeItemsSource reports as set are rendered;
				// sources of other types are skipped by the as-cast.
				if (Series[i].ShouldSerializeItemsSource())
				{
					ds = Series[i].ItemsSource as BaseCollectionViewService<T>;
					if (ds != null)
						ds.RenderScripts(writer, false);
				}
				if (Series[i].AxisX != null && Series[i].AxisX.ShouldSerializeItemsSource())
				{
					ds = Series[i].AxisX.ItemsSource as BaseCollectionViewService<T>;
					if (ds != null)
						ds.RenderScripts(writer, false);
				}

				if (Series[i].AxisY != null && Series[i].AxisY.ShouldSerializeItemsSource())
				{
					ds = Series[i].AxisY.ItemsSource as BaseCollectionViewService<T>;
					if (ds != null)
						ds.RenderScripts(writer, false);
				}
			}

			// The fields are read rather than the properties so that an axis nobody touched is not
			// created here.
			if (this._axisX != null && this._axisX.ShouldSerializeItemsSource())
			{
				ds = this._axisX.ItemsSource as BaseCollectionViewService<T>;
				if (ds != null)
					ds.RenderScripts(writer, false);
			}
			if (this._axisY != null && this._axisY.ShouldSerializeItemsSource())
			{
				ds = this._axisY.ItemsSource as BaseCollectionViewService<T>;
				if (ds != null)
					ds.RenderScripts(writer, false);
			}	
            
			// Written last, after every data source it may depend on.
			base.RegisterStartupScript(writer);
		}

		#endregion

		#region Serialization

		private ChartAxis<T> _GetAxisX()
		{
			return this._axisX ?? (this._axisX = new ChartAxis<T>(this, true));
		}


		/// <summary>
		/// Reading AxisX creates the axis if needed; it is sent only when it differs from the
		/// X-axis defaults.
		/// </summary>
		private bool _ShouldSerializeAxisX()
		{
			return !AxisX.IsDefault(true);
		}

		private ChartAxis<T> _GetAxisY()
		{
			return this._axisY ?? (this._axisY = new ChartAxis<T>(this, false));
		}

		/// <summary>
		/// Judged against the Y-axis defaults, which differ from the X-axis ones.
		/// </summary>
		private bool _ShouldSerializeAxisY()
		{
			return !AxisY.IsDefault(false);
		}

		private DataLabel _GetDataLabel()
		{
			return this._dataLabel ?? (this._dataLabel = new DataLabel());
		}

		private IList<ChartSeriesBase<T>> _GetSeries()
		{
			return this._series ?? (this._series = new List<ChartSeriesBase<T>>());
		}

		private IList<PlotArea> _GetPlotAreas()
		{
			return _plotareas ?? (_plotareas = new List<PlotArea>());
		}

		#endregion

		#region Ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexChartCore{T}"/> class, which wraps the MVC extension method.
		/// </summary>
		/// <param name="helper">The <see cref="IHtmlHelper"/> object.</param>
		/// <param name="selector">The jQuery selector string.</param>
		protected FlexChartCore(IHtmlHelper helper, string selector = null)
			: base(helper, selector)
		{
			Initialize();
		}

		private void Initialize()
		{
			// Sets the value to match the DefaultValue attribute on RenderEngine, which assigns
			// nothing on its own.
			this.RenderEngine = Chart.RenderEngine.Svg;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the <see cref="ChartAxis{T}"/> object that represents the X axis options and styles.
		/// </summary>
		public ChartAxis<T> AxisX
		{
			get
			{
				return this._GetAxisX();
			}
		}

		/// <summary>
		/// This method is intended for internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAxisX()
		{
			return this._ShouldSerializeAxisX();
		}

		/// <summary>
		/// Gets the <see cref="ChartAxis{T}"/> object that represents the Y axis options and styles.
		/// </summary>
		public ChartAxis<T> AxisY
		{
			get
			{
				return this._GetAxisY();
			}
		}

		/// <summary>
		/// This method is intended for internal use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeAxisY()
		{
			return this._ShouldSerializeAxisY();
		}

		/// <summary>
		/// Gets or sets the name of the property that contains values for the X series.
		/// </summary>
		public string BindingX
		{
			get; set;
		}



		/// <summary>
		/// Gets or sets the size of the chart symbol in pixels.
		/// </summary>
		public float SymbolSize
		{
			get;
			set;
		}



		/// <summary>
		/// Gets or sets the value that determines whether to interpolate Nulls.
		/// </summary>
		public bool InterpolateNulls
		{
			get; set;
		}


		/// <summary>
		/// Gets or sets a value that signals whether to allow hide and show chart series by clicking on the legend.
		/// </summary>
		public bool LegendToggle
		{
			get; set;
		}

		/// <summary>
		/// Gets the list of <see cref="ChartSeries{T}"/> objects used to create the chart.
		/// </summary>
		public IList<ChartSeriesBase<T>> Series
		{
			get
			{
				return this._GetSeries();
			}
		}

		/// <summary>
		/// Gets or sets the client event handler called after a series visibility has changed. 
		/// The actual event handler JavaScript function must take two parameters: the sender and event arguments. 
		/// <code>function onSeriesVisibilityChanged(sender, e){ }</code>
		/// </summary>
		public string OnClientSeriesVisibilityChanged
		{
			get; set;
		}


		/// <summary>
		/// Gets the <see cref="DataLabel"/> object that represents the chart data labels.
		/// </summary>
		public DataLabel DataLabel
		{
			get
			{
				return this._GetDataLabel();
			}
		}

		/// <summary>
		/// Gets or sets the value that contains selection index.
		/// </summary>
		public int? SelectionIndex
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the plot areas.
		/// </summary>
		[Json("_plotAreas")]
		public IList<PlotArea> PlotAreas
		{
			get { return _GetPlotAreas(); }
		}

		/// <summary>
		/// Gets or sets the binding.
		/// </summary>
		public string Binding
		{
			get; set;
		}

		/// <summary>
		/// Gets or sets the chart render engine.
		/// </summary>
		[DefaultValue(RenderEngine.Svg)]
		public virtual RenderEngine RenderEngine
		{
			get; set;
		}
        #endregion
	}
}
