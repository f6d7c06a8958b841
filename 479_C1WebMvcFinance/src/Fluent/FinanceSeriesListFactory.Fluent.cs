using C1.Web.Mvc.Fluent;
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc.Finance.Fluent
{
    /// <summary>
    /// Provides series within <see cref="FinancialChart{T}"/> and applies custom options
    /// to individual <see cref="ChartSeries{T}"/>.
    /// </summary>
    /// <typeparam name="T">The type of object.</typeparam>
    /// <typeparam name="TOwner">The type of the owner object.</typeparam>
    public class FinanceSeriesListFactory<T, TOwner, TSeries, TSeriesBuilder, TChartType> : SeriesListFactory<T, TOwner, TSeries, TSeriesBuilder, TChartType>
        where TOwner : FlexChartCore<T>
        where TSeries : ChartSeriesBase<T>
        where TSeriesBuilder : ChartSeriesBaseBuilder<T, TSeries, TSeriesBuilder>
    {
        /// <summary>
        /// Creates a <see cref="FinanceSeriesListFactory{T, TOwner, TSeries, TSeriesBuilder, TChartType}" /> instance.
        /// </summary>
        public FinanceSeriesListFactory(IList<ChartSeriesBase<T>> list, TOwner owner) : base(list, owner)
        {
        }

        #region Fibonacci Indicator
        /// <summary>
        /// Creates one <see cref="FibonacciBuilder{T}" /> instance to configurate <see cref="Fibonacci{T}" />.
        /// The instance added characterizes the Fibonacci indicator.
        /// </summary>
        /// <returns>The <see cref="FibonacciBuilder{T}" /> object.</returns>
        public FibonacciBuilder<T> AddFibonacci()
        {
            // The first lambda receives the owning chart and builds the series; the second wraps
            // that same series in its builder, so settings made through the builder change the
            // item already placed in the list.
            return Add(_owner => new Fibonacci<T>(_owner), item => new FibonacciBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="FibonacciBuilder{T}" /> instance to configurate <see cref="Fibonacci{T}" />.
        /// The instance added characterizes the Fibonacci indicator.
        /// </summary>
        /// <param name="name">The name of the Fibonacci Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="FibonacciBuilder{T}" /> object.</returns>
        public FibonacciBuilder<T> AddFibonacci(string name)
        {
            // The unnamed overload runs first, so the series is already in the list before the
            // name is set; the name only changes what the chart's legend shows.
            var builder = AddFibonacci();
            builder.Name(name);
            return builder;
        }
        #endregion Fibonacci Indicator

        #region Fibonacci Arcs
        /// <summary>
        /// Creates one <see cref="FibonacciArcsBuilder{T}" /> instance to configurate <see cref="FibonacciArcs{T}" />.
        /// The instance added characterizes the Fibonacci Arcs indicator.
        /// </summary>
        /// <returns>The <see cref="FibonacciArcsBuilder{T}" /> object.</returns>
        public FibonacciArcsBuilder<T> AddFibonacciArcs()
        {
            // Same pattern as the Fibonacci overload: the series is created for the owner and
            // added, then handed back wrapped in its builder.
            return Add(_owner => new FibonacciArcs<T>(_owner), item => new FibonacciArcsBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="FibonacciArcsBuilder{T}" /> instance to configurate <see cref="FibonacciArcs{T}" />.
        /// The instance added characterizes the Fibonacci Arcs indicator.
        /// </summary>
        /// <param name="name">The name of the FibonacciArcs Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="FibonacciArcsBuilder{T}" /> object.</returns>
        public FibonacciArcsBuilder<T> AddFibonacciArcs(string name)
        {
            // Naming happens after the add, so the arcs appear in the list whether or not a name
            // is given.
            var builder = AddFibonacciArcs();
            builder.Name(name);
            return builder;
        }
        #endregion Fibonacci Arcs

        #region Fibonacci Fans
        /// <summary>
        /// Creates one <see cref="FibonacciFansBuilder{T}" /> instance to configurate <see cref="FibonacciFans{T}" />.
        /// The instance added characterizes the Fibonacci Fans indicator.
        /// </summary>
        /// <returns>The <see cref="FibonacciFansBuilder{T}" /> object.</returns>
        public FibonacciFansBuilder<T> AddFibonacciFans()
        {
            // The fans series is created with the owning chart and added before its builder is
            // returned for further settings.
            return Add(_owner => new FibonacciFans<T>(_owner), item => new FibonacciFansBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="FibonacciFansBuilder{T}" /> instance to configurate <see cref="FibonacciFans{T}" />.
        /// The instance added characterizes the Fibonacci Fans indicator.
        /// </summary>
        /// <param name="name">The name of the Fibonacci Fans Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="FibonacciFansBuilder{T}" /> object.</returns>
        public FibonacciFansBuilder<T> AddFibonacciFans(string name)
        {
            // Reuses the unnamed overload, so both overloads add exactly one fans series per call.
            var builder = AddFibonacciFans();
            builder.Name(name);
            return builder;
        }
        #endregion Fibonacci Fans

        #region Fibonacci Time Zones
        /// <summary>
        /// Creates one <see cref="FibonacciTimeZonesBuilder{T}" /> instance to configurate <see cref="FibonacciTimeZones{T}" />.
        /// The instance added characterizes the Fibonacci Time Zones indicator.
        /// </summary>
        /// <returns>The <see cref="FibonacciTimeZonesBuilder{T}" /> object.</returns>
        public FibonacciTimeZonesBuilder<T> AddFibonacciTimeZones()
        {
            // Creates the time zones series for the owner and adds it; the returned builder
            // configures that same instance.
            return Add(_owner => new FibonacciTimeZones<T>(_owner), item => new FibonacciTimeZonesBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="FibonacciTimeZonesBuilder{T}" /> instance to configurate <see cref="FibonacciTimeZones{T}" />.
        /// The instance added characterizes the Fibonacci TimeZones indicator.
        /// </summary>
        /// <param name="name">The name of the Fibonacci TimeZones Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="FibonacciTimeZonesBuilder{T}" /> object.</returns>
        public FibonacciTimeZonesBuilder<T> AddFibonacciTimeZones(string name)
        {
            // Delegates to the unnamed overload so creation and adding stay in one place; only the
            // legend name is extra.
            var builder = AddFibonacciTimeZones();
            builder.Name(name);
            return builder;
        }
        #endregion Fibonacci Time Zones

        #region Bollinger Bands
        /// <summary>
        /// Creates one <see cref="BollingerBandsBuilder{T}" /> instance to configurate <see cref="BollingerBands{T}" />.
        /// The instance added characterizes the Bollinger Bands indicator.
        /// </summary>
        /// <returns>The <see cref="BollingerBandsBuilder{T}" /> object.</returns>
        public BollingerBandsBuilder<T> AddBollingerBands()
        {
            // Each call adds a new Bollinger Bands series; repeated calls give several independent
            // band sets on the chart.
            return Add(_owner => new BollingerBands<T>(_owner), item => new BollingerBandsBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="BollingerBandsBuilder{T}" /> instance to configurate <see cref="BollingerBands{T}" />.
        /// The instance added characterizes the Bollinger Bands indicator.
        /// </summary>
        /// <param name="name">The name of the Bollinger Bands Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="BollingerBandsBuilder{T}" /> object.</returns>
        public BollingerBandsBuilder<T> AddBollingerBands(string name)
        {
            // The name is set on the builder after the series is already added, so the legend
            // shows this name for that series.
            var builder = AddBollingerBands();
            builder.Name(name);
            return builder;
        }
        #endregion Bollinger Bands

        #region Envelopes
        /// <summary>
        /// Creates one <see cref="EnvelopesBuilder{T}" /> instance to configurate <see cref="Envelopes{T}" />.
        /// The instance added characterizes the Envelopes indicator.
        /// </summary>
        /// <returns>The <see cref="EnvelopesBuilder{T}" /> object.</returns>
        public EnvelopesBuilder<T> AddEnvelopes()
        {
            // Builds an Envelopes series bound to the owning chart and adds it before returning
            // its builder.
            return Add(_owner => new Envelopes<T>(_owner), item => new EnvelopesBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="EnvelopesBuilder{T}" /> instance to configurate <see cref="Envelopes{T}" />.
        /// The instance added characterizes the Envelopes indicator.
        /// </summary>
        /// <param name="name">The name of the Envelopes Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="EnvelopesBuilder{T}" /> object.</returns>
        public EnvelopesBuilder<T> AddEnvelopes(string name)
        {
            // Same as the unnamed overload plus a legend name; the series is added even if the
            // name is null or empty.
            var builder = AddEnvelopes();
            builder.Name(name);
            return builder;
        }
        #endregion Envelopes

        #region RSI (Relative Strength)
        /// <summary>
        /// Creates one <see cref="RSIBuilder{T}" /> instance to configurate <see cref="RSI{T}" />.
        /// The instance added characterizes the RSI indicator.
        /// </summary>
        /// <returns>The <see cref="RSIBuilder{T}" /> object.</returns>
        public RSIBuilder<T> AddRSI()
        {
            // Adds a new RSI series for the owner; the builder returned refers to the item now in
            // the list.
            return Add(_owner => new RSI<T>(_owner), item => new RSIBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="RSIBuilder{T}" /> instance to configurate <see cref="RSI{T}" />.
        /// The instance added characterizes the RSI indicator.
        /// </summary>
        /// <param name="name">The name of the RSI Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="RSIBuilder{T}" /> object.</returns>
        public RSIBuilder<T> AddRSI(string name)
        {
            // Delegates to the unnamed overload and then sets the legend name on the added series.
            var builder = AddRSI();
            builder.Name(name);
            return builder;
        }
        #endregion RSI (Relative Strength) Indicator

        #region Williams %R
        /// <summary>
        /// Creates one <see cref="WilliamsRBuilder{T}" /> instance to configurate <see cref="WilliamsR{T}" />.
        /// The instance added characterizes the Williams %R indicator.
        /// </summary>
        /// <returns>The <see cref="WilliamsRBuilder{T}" /> object.</returns>
        public WilliamsRBuilder<T> AddWilliamsR()
        {
            // Adds a Williams %R series for the owner and returns its builder for further
            // configuration.
            return Add(_owner => new WilliamsR<T>(_owner), item => new WilliamsRBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="WilliamsRBuilder{T}" /> instance to configurate <see cref="WilliamsR{T}" />.
        /// The instance added characterizes the Williams %R indicator.
        /// </summary>
        /// <param name="name">The name of the Williams%R Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="WilliamsRBuilder{T}" /> object.</returns>
        public WilliamsRBuilder<T> AddWilliamsR(string name)
        {
            // The name is applied after the add, through the builder wrapping the series already
            // in the list.
            var builder = AddWilliamsR();
            builder.Name(name);
            return builder;
        }
        #endregion Williams %R Indicator

        #region ATR (Average True Range)
        /// <summary>
        /// Creates one <see cref="ATRBuilder{T}" /> instance to configurate <see cref="ATR{T}" />.
        /// The instance added characterizes the ATR indicator.
        /// </summary>
        /// <returns>The <see cref="ATRBuilder{T}" /> object.</returns>
        public ATRBuilder<T> AddATR()
        {
            // Adds an ATR series bound to the owning chart; every call appends another one.
            return Add(_owner => new ATR<T>(_owner), item => new ATRBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="ATRBuilder{T}" /> instance to configurate <see cref="ATR{T}" />.
        /// The instance added characterizes the ATR indicator.
        /// </summary>
        /// <param name="name">The name of the ATR Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="ATRBuilder{T}" /> object.</returns>
        public ATRBuilder<T> AddATR(string name)
        {
            // Reuses the unnamed overload, so naming never changes whether or how the series is
            // added.
            var builder = AddATR();
            builder.Name(name);
            return builder;
        }
        #endregion ATR (Average True Range)

        #region CCI (Commodity Channel Index)
        /// <summary>
        /// Creates one <see cref="CCIBuilder{T}" /> instance to configurate <see cref="CCI{T}" />.
        /// The instance added characterizes the CCI indicator.
        /// </summary>
        /// <returns>The <see cref="CCIBuilder{T}" /> object.</returns>
        public CCIBuilder<T> AddCCI()
        {
            // Adds a CCI series for the owner and returns the builder that configures it.
            return Add(_owner => new CCI<T>(_owner), item => new CCIBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="CCIBuilder{T}" /> instance to configurate <see cref="CCI{T}" />.
        /// The instance added characterizes the CCI indicator.
        /// </summary>
        /// <param name="name">The name of the CCI Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="CCIBuilder{T}" /> object.</returns>
        public CCIBuilder<T> AddCCI(string name)
        {
            // Delegates to the unnamed overload, then sets the name used in the chart's legend.
            var builder = AddCCI();
            builder.Name(name);
            return builder;
        }
        #endregion CCI (Commodity Channel Index) Indicator

        #region Stochastic
        /// <summary>
        /// Creates one <see cref="StochasticBuilder{T}" /> instance to configurate <see cref="Stochastic{T}" />.
        /// The instance added characterizes the Stochastic indicator.
        /// </summary>
        /// <returns>The <see cref="StochasticBuilder{T}" /> object.</returns>
        public StochasticBuilder<T> AddStochastic()
        {
            // Adds a Stochastic series bound to the owning chart; the builder edits that same
            // instance.
            return Add(_owner => new Stochastic<T>(_owner), item => new StochasticBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="StochasticBuilder{T}" /> instance to configurate <see cref="Stochastic{T}" />.
        /// The instance added characterizes the Stochastic indicator.
        /// </summary>
        /// <param name="name">The name of the Stochastic Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="StochasticBuilder{T}" /> object.</returns>
        public StochasticBuilder<T> AddStochastic(string name)
        {
            // The series is added first, then named; both overloads add exactly one Stochastic
            // series per call.
            var builder = AddStochastic();
            builder.Name(name);
            return builder;
        }
        #endregion Stochastic Indicator

        #region MACD
        /// <summary>
        /// Creates one <see cref="MacdBuilder{T}" /> instance to configurate <see cref="Macd{T}" />.
        /// The instance added characterizes the MACD indicator.
        /// </summary>
        /// <returns>The <see cref="MacdBuilder{T}" /> object.</returns>
        public MacdBuilder<T> AddMacd()
        {
            // Adds a MACD series for the owner; this is a separate series from the MACD histogram
            // added below.
            return Add(_owner => new Macd<T>(_owner), item => new MacdBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="MacdBuilder{T}" /> instance to configurate <see cref="Macd{T}" />.
        /// The instance added characterizes the MACD indicator.
        /// </summary>
        /// <param name="name">The name of the MACD Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="MacdBuilder{T}" /> object.</returns>
        public MacdBuilder<T> AddMacd(string name)
        {
            // Delegates to the unnamed overload and sets the legend name on the added MACD series.
            var builder = AddMacd();
            builder.Name(name);
            return builder;
        }
        #endregion MACD

        #region MACD Histogram
        /// <summary>
        /// Creates one <see cref="MacdHistogramBuilder{T}" /> instance to configurate <see cref="MacdHistogram{T}" />.
        /// The instance added characterizes the MACD Histogram indicator.
        /// </summary>
        /// <returns>The <see cref="MacdHistogramBuilder{T}" /> object.</returns>
        public MacdHistogramBuilder<T> AddMacdHistogram()
        {
            // Adds a MACD histogram series for the owner; it is independent of any MACD line
            // series added through the method above.
            return Add(_owner => new MacdHistogram<T>(_owner), item => new MacdHistogramBuilder<T>(item));
        }

        /// <summary>
        /// Creates one <see cref="MacdHistogramBuilder{T}" /> instance to configurate <see cref="MacdHistogram{T}" />.
        /// The instance added characterizes the MACD Histogram indicator.
        /// </summary>
        /// <param name="name">The name of the MACD Histogram Objects displayed in chart's legend.</param>
        /// <returns>The <see cref="MacdHistogramBuilder{T}" /> object.</returns>
        public MacdHistogramBuilder<T> AddMacdHistogram(string name)
        {
            // Reuses the unnamed overload so the histogram is added before its legend name is set.
            var builder = AddMacdHistogram();
            builder.Name(name);
            return builder;
        }
        #endregion MACD Histogram
    }
}
