// Written from their callers (FlexChartBuilder.Series and FlexRadarBuilder.Series hand one to the page's lambda; 305's
// FinanceSeriesListFactory derives from SeriesListFactory and adds its series through the protected Add): the lists of
// a chart's series, made as MapLayerListBaseFactory makes a map's layers (the item is made for the owner, added, then
// wrapped in its builder).
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Adds series to a chart.
    /// </summary>
    /// <typeparam name="T">The type of the items.</typeparam>
    /// <typeparam name="TOwner">The type of the chart.</typeparam>
    /// <typeparam name="TSeries">The type of the series that <see cref="Add()"/> makes.</typeparam>
    /// <typeparam name="TSeriesBuilder">The type of the builder of such a series.</typeparam>
    /// <typeparam name="TChartType">The type of the chart types of the series.</typeparam>
    public class SeriesListBaseFactory<T, TOwner, TSeries, TSeriesBuilder, TChartType>
        : BaseBuilder<IList<ChartSeriesBase<T>>, SeriesListBaseFactory<T, TOwner, TSeries, TSeriesBuilder, TChartType>>
        where TOwner : FlexChartCore<T>
        where TSeries : ChartSeriesBase<T>
        where TSeriesBuilder : ChartSeriesBaseBuilder<T, TSeries, TSeriesBuilder>
    {
        private readonly TOwner _owner;

        /// <summary>
        /// Creates a factory that adds to the specified list of the specified chart.
        /// </summary>
        public SeriesListBaseFactory(IList<ChartSeriesBase<T>> list, TOwner owner) : base(list)
        {
            _owner = owner;
        }

        /// <summary>
        /// Adds a series of the chart's kind and returns its builder.
        /// </summary>
        public TSeriesBuilder Add()
        {
            // the series take their chart in their constructor (ChartSeries a FlexChart, FlexRadarSeries a FlexRadar)
            return Add(owner => (TSeries)Activator.CreateInstance(typeof(TSeries), owner),
                item => (TSeriesBuilder)Activator.CreateInstance(typeof(TSeriesBuilder), item));
        }

        /// <summary>
        /// Makes a series for the chart, adds it and returns its builder.
        /// </summary>
        protected TBuilder Add<TControl, TBuilder>(Func<TOwner, TControl> createSeries, Func<TControl, TBuilder> createBuilder)
            where TControl : ChartSeriesBase<T>
        {
            var series = createSeries(_owner);
            Object.Add(series);
            return createBuilder(series);
        }
    }

    /// <summary>
    /// Adds series to a FlexChart.
    /// </summary>
    public class SeriesListFactory<T, TOwner, TSeries, TSeriesBuilder, TChartType>
        : SeriesListBaseFactory<T, TOwner, TSeries, TSeriesBuilder, TChartType>
        where TOwner : FlexChartCore<T>
        where TSeries : ChartSeriesBase<T>
        where TSeriesBuilder : ChartSeriesBaseBuilder<T, TSeries, TSeriesBuilder>
    {
        /// <summary>
        /// Creates a factory that adds to the specified list of the specified chart.
        /// </summary>
        public SeriesListFactory(IList<ChartSeriesBase<T>> list, TOwner owner) : base(list, owner)
        {
        }
    }

    /// <summary>
    /// Adds plot areas to a chart.
    /// </summary>
    public class PlotAreaListFactory<T, TOwner, TPlotArea, TBuilder>
        : BaseBuilder<IList<PlotArea>, PlotAreaListFactory<T, TOwner, TPlotArea, TBuilder>>
        where TOwner : FlexChartCore<T>
        where TPlotArea : PlotArea, new()
        where TBuilder : PlotAreaBuilder
    {
        private readonly TOwner _owner;

        /// <summary>
        /// Creates a factory that adds to the specified list of the specified chart.
        /// </summary>
        public PlotAreaListFactory(IList<PlotArea> list, TOwner owner) : base(list)
        {
            _owner = owner;
        }

        /// <summary>
        /// Adds a plot area and returns its builder.
        /// </summary>
        public PlotAreaBuilder Add()
        {
            var area = new TPlotArea();
            Object.Add(area);
            return new PlotAreaBuilder(area);
        }
    }
}
