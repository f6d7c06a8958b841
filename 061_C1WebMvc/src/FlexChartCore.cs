using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Web.Mvc;
using System.Web.UI;
using C1.JsonNet;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Define the Core FlexChart class to extend from..
    /// </summary>
    public abstract class FlexChartCore<T> : FlexChartBase<T>, IAnimatable
    {
        /// <summary>
        /// The axes, data label, series list and plot-area list are created lazily and stay null
        /// until first access.
        /// </summary>
        private ChartAxis<T> _axisX;
        private ChartAxis<T> _axisY;
        private DataLabel _dataLabel;
        private List<ChartSeriesBase<T>> _series;
        private List<PlotArea> _plotareas;

        private ChartAxis<T> _GetAxisX()
        {
            // The second argument marks the axis as X (true) or Y (false). IsDefault receives the
            // same flag, so each axis is compared with its own defaults.
            return _axisX ?? (_axisX = new ChartAxis<T>(this, true));
        }

        private bool _ShouldSerializeAxisX()
        {
            // The X axis is serialized only when it differs from the X-axis defaults.
            return !AxisX.IsDefault(true);
        }

        private ChartAxis<T> _GetAxisY()
        {
            return _axisY ?? (_axisY = new ChartAxis<T>(this, false));
        }

        private bool _ShouldSerializeAxisY()
        {
            // The Y axis is checked against the Y-axis defaults (false), not the X-axis defaults.
            return !AxisY.IsDefault(false);
        }

        private DataLabel _GetDataLabel()
        {
            return _dataLabel ?? (_dataLabel = new DataLabel());
        }

        private IList<ChartSeriesBase<T>> _GetSeries()
        {
            return _series ?? (_series = new List<ChartSeriesBase<T>>());
        }

        private IList<PlotArea> _GetPlotAreas()
        {
            return _plotareas ?? (_plotareas = new List<PlotArea>());
        }

        /// <summary>
        /// Creates one <see cref="FlexChartCore{T}"/> instance.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The CSS selector.</param>
        protected FlexChartCore(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }
        
        private void Initialize()
        {
            // Svg is set here so that the runtime value agrees with the DefaultValue attribute on
            // RenderEngine; if the two diverge, the default would be serialized or omitted
            // wrongly.
            RenderEngine = RenderEngine.Svg;
        }
        
        /// <summary>
        /// Gets the <see cref="ChartAxis{T}"/> object of the X axis.
        /// </summary>
        public ChartAxis<T> AxisX
        {
            get
            {
                return _GetAxisX();
            }
        }

        /// <summary>
        /// Determines whether to serialize the <see cref="AxisX"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAxisX()
        {
            return _ShouldSerializeAxisX();
        }

        /// <summary>
        /// Gets the <see cref="ChartAxis{T}"/> object of the Y axis.
        /// </summary>
        public ChartAxis<T> AxisY
        {
            get
            {
                return _GetAxisY();
            }
        }

        /// <summary>
        /// Determines whether to serialize the <see cref="AxisY"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeAxisY()
        {
            return _ShouldSerializeAxisY();
        }

        /// <summary>
        /// Gets or sets the base (X) property of the data item.
        /// </summary>
        public string BindingX { get; set; }

        /// <summary>
        /// Gets or sets the size of the symbols used for the series.
        /// </summary>
        public float SymbolSize { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether interpolate Nulls when line charts is rendered.
        /// </summary>
        public bool InterpolateNulls { get; set; }

        /// <summary>
        /// A value indicating whether the user can hide or show series by clicking legend items.
        /// </summary>
        public bool LegendToggle { get; set; }

        /// <summary>
        /// Gets the <see cref="IList{T}"/> object.
        /// </summary>
        public IList<ChartSeriesBase<T>> Series
        {
            get { return _GetSeries(); }
        }

        /// <summary>
        /// Gets or sets a client-side statement to be evaluated when the series visibility  has been changed.
        /// </summary>
        public string OnClientSeriesVisibilityChanged { get; set; }

        /// <summary>
        /// Gets the <see cref="DataLabel"/> object.
        /// </summary>
        public DataLabel DataLabel
        {
            get
            {
                return _GetDataLabel();
            }
        }

        /// <summary>
        /// Gets or sets the index of the selected item for PieChart, if the SelectionMode property value is 'Point'
        /// </summary>
        public int? SelectionIndex { get; set; }

        /// <summary>
        /// Gets an <see cref="IList{T}"/> object of the plot panels co the chart.
        /// </summary>
        [Json("_plotAreas")]
        public IList<PlotArea> PlotAreas
        {
            get { return _GetPlotAreas(); }
        }

        /// <summary>
        /// Gets or sets a string that specifies how to retrieve the value from each item in the <see cref="ControlBase.ItemsSource"/>
        /// property to display (or to use as a value, in the case of pie charts).
        /// </summary>
        /// <remarks>For example: If the items source is <c>List{Tuple{int, string}}</c>, set <c>Binding</c> to <c>Item1</c>; or
        /// if the <c>ItemsSource</c> is a entities, you can set <c>Binding</c> to <c>Locations.Address.City</c>.</remarks>
        public string Binding { get; set; }

        /// <summary>
        /// Gets or sets the display rendering mode of the chart.
        /// </summary>
        [DefaultValue(RenderEngine.Svg)]
        public virtual RenderEngine RenderEngine { get; set; }

        /// <summary>
        /// Write then startup script into the <see cref="HtmlTextWriter" />.
        /// </summary>
        /// <param name="writer">The <see cref="HtmlTextWriter" />.</param>
        protected override void RegisterStartupScript(HtmlTextWriter writer)
        {
            // Collection-view scripts for the series and axes are written before the base chart
            // script, so the client data sources exist when the chart references them.
            for (var i = 0; i < Series.Count; i++)
            {
                // A service script is emitted only for sources that will be serialized and that
                // are collection-view services; any other source kind is skipped.
                if (Series[i].ShouldSerializeItemsSource())
                {
                    var service = Series[i].ItemsSource as BaseCollectionViewService<T>;
                    if (service != null)
                    {
                        service.RenderScripts(writer, false);
                    }
                }

                // A series may have no axis of its own, so a null axis is skipped.
                if (Series[i].AxisX != null && Series[i].AxisX.ShouldSerializeItemsSource())
                {
                    var service = Series[i].AxisX.ItemsSource as BaseCollectionViewService<T>;
                    if (service != null)
                    {
                        service.RenderScripts(writer, false);
                    }
                }

                if (Series[i].AxisY != null && Series[i].AxisY.ShouldSerializeItemsSource())
                {
                    var service = Series[i].AxisY.ItemsSource as BaseCollectionViewService<T>;
                    if (service != null)
                    {
                        service.RenderScripts(writer, false);
                    }
                }
            }

            // The fields are read directly instead of the properties, so axes that were never
            // accessed are not created merely to be checked.
            if (_axisX != null && _axisX.ShouldSerializeItemsSource())
            {
                var service = _axisX.ItemsSource as BaseCollectionViewService<T>;
                if (service != null)
                {
                    service.RenderScripts(writer, false);
                }
            }

            if (_axisY != null && _axisY.ShouldSerializeItemsSource())
            {
                var service = _axisY.ItemsSource as BaseCollectionViewService<T>;
                if (service != null)
                {
                    service.RenderScripts(writer, false);
                }
            }

            // The base call comes last because it writes the chart and then the extenders, both of
            // which depend on the services written above.
            base.RegisterStartupScript(writer);
        }
    }
}
