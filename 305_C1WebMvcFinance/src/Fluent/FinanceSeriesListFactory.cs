using System;
using System.Collections.Generic;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a series of Finance.
	/// </summary>
	/// <typeparam name="T">Type of items in <see cref="SeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}.Items"/>.</typeparam>
	/// <typeparam name="TOwner">Type of the owner control.</typeparam>
	/// <typeparam name="TSeries">Type of series we can create using this wrapper.</typeparam>
	/// <typeparam name="TSeriesBuilder">Type of the wrapper for series.</typeparam>
	/// <typeparam name="TChartType">Type of <see cref="SeriesBase{T,TSeries,TSeriesBuilder}.ChartType"/>.</typeparam>
	public class FinanceSeriesListFactory<T, TOwner, TSeries, TSeriesBuilder, TChartType>
		: SeriesListFactory<T, TOwner, TSeries, TSeriesBuilder, TChartType>
		where TOwner : FlexChartCore<T>
		where TSeries : ChartSeriesBase<T>
		where TSeriesBuilder : ChartSeriesBaseBuilder<T, TSeries, TSeriesBuilder>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}" /> class.
		/// </summary>
		/// <param name="list">The series list to fill.</param>
		/// <param name="owner">The owner control.</param>
		public FinanceSeriesListFactory(IList<ChartSeriesBase<T>> list, TOwner owner)
			: base(list, owner)
		{
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.FibonacciBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public FibonacciBuilder<T> AddFibonacci()
		{
			// The first lambda gets the owner chart and builds the series bound to it; the second
			// wraps that series so the caller keeps configuring the same instance that was added
			// to the list.
			return this.Add(_owner => new Fibonacci<T>(_owner), item => new FibonacciBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.FibonacciBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public FibonacciBuilder<T> AddFibonacci(string name)
		{
			// Delegates to the parameterless overload so the series is already in the list before
			// its name is set.
			var builder = AddFibonacci();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.FibonacciArcsBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public FibonacciArcsBuilder<T> AddFibonacciArcs()
		{
			// Same pattern as AddFibonacci: the series is created for the owner, added, and
			// returned wrapped in its builder.
			return this.Add(_owner => new FibonacciArcs<T>(_owner), item => new FibonacciArcsBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.FibonacciArcsBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public FibonacciArcsBuilder<T> AddFibonacciArcs(string name)
		{
			// The name is applied after the series has been added, so the list and the builder
			// share the one named object.
			var builder = AddFibonacciArcs();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.FibonacciFansBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public FibonacciFansBuilder<T> AddFibonacciFans()
		{
			// Each call adds a new series; calling it twice gives two independent fans on the
			// chart, not one updated fan.
			return this.Add(_owner => new FibonacciFans<T>(_owner), item => new FibonacciFansBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.FibonacciFansBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public FibonacciFansBuilder<T> AddFibonacciFans(string name)
		{
			// Naming goes through the builder, so any rules Name applies hold here as they do for
			// a direct call.
			var builder = AddFibonacciFans();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.FibonacciTimeZonesBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public FibonacciTimeZonesBuilder<T> AddFibonacciTimeZones()
		{
			// The time zones series takes the owner chart as its only constructor argument, like
			// the other studies here.
			return this.Add(_owner => new FibonacciTimeZones<T>(_owner), item => new FibonacciTimeZonesBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.FibonacciTimeZonesBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public FibonacciTimeZonesBuilder<T> AddFibonacciTimeZones(string name)
		{
			// Thin wrapper: create and add first, then name, then hand back the same builder for
			// chaining.
			var builder = AddFibonacciTimeZones();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.BollingerBandsBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public BollingerBandsBuilder<T> AddBollingerBands()
		{
			// Bollinger bands are added as their own series; period and multiplier are left at the
			// series defaults until set on the builder.
			return this.Add(_owner => new BollingerBands<T>(_owner), item => new BollingerBandsBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.BollingerBandsBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public BollingerBandsBuilder<T> AddBollingerBands(string name)
		{
			// Passing a null or empty name is forwarded unchanged to Name; nothing here checks it.
			var builder = AddBollingerBands();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.EnvelopesBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public EnvelopesBuilder<T> AddEnvelopes()
		{
			// Envelopes are created with default period, type and size; the builder returned is
			// where those are changed.
			return this.Add(_owner => new Envelopes<T>(_owner), item => new EnvelopesBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.EnvelopesBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public EnvelopesBuilder<T> AddEnvelopes(string name)
		{
			// Same create-then-name order as the other named overloads.
			var builder = AddEnvelopes();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.RSIBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public RSIBuilder<T> AddRSI()
		{
			// RSI uses the single-overlay builder base, so only Period is offered beyond the
			// common series options.
			return this.Add(_owner => new RSI<T>(_owner), item => new RSIBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.RSIBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public RSIBuilder<T> AddRSI(string name)
		{
			// Calls the parameterless overload, so there is exactly one RSI series added per call.
			var builder = AddRSI();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.WilliamsRBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public WilliamsRBuilder<T> AddWilliamsR()
		{
			// Williams %R is built like RSI: one series, one period setting through the shared
			// base builder.
			return this.Add(_owner => new WilliamsR<T>(_owner), item => new WilliamsRBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.WilliamsRBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public WilliamsRBuilder<T> AddWilliamsR(string name)
		{
			// The builder returned is the one created by AddWilliamsR, after its name has been
			// set.
			var builder = AddWilliamsR();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.ATRBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public ATRBuilder<T> AddATR()
		{
			// ATR is added as a single-overlay indicator; its period is set through the base
			// builder.
			return this.Add(_owner => new ATR<T>(_owner), item => new ATRBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.ATRBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public ATRBuilder<T> AddATR(string name)
		{
			// Name is set on the series already in the list, so later fluent calls still act on
			// that series.
			var builder = AddATR();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.CCIBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public CCIBuilder<T> AddCCI()
		{
			// CCI adds a Constant setting on top of the single-overlay Period.
			return this.Add(_owner => new CCI<T>(_owner), item => new CCIBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.CCIBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public CCIBuilder<T> AddCCI(string name)
		{
			// Same create, name and return sequence as the other named overloads.
			var builder = AddCCI();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.StochasticBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public StochasticBuilder<T> AddStochastic()
		{
			// Stochastic has two lines, K and D, whose styles are set separately on its builder.
			return this.Add(_owner => new Stochastic<T>(_owner), item => new StochasticBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.StochasticBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public StochasticBuilder<T> AddStochastic(string name)
		{
			// The name is set once here; the K and D lines share this one series entry.
			var builder = AddStochastic();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.MacdBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public MacdBuilder<T> AddMacd()
		{
			// The MACD series gets its own builder with separate styles for the MACD and signal
			// lines.
			return this.Add(_owner => new Macd<T>(_owner), item => new MacdBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.MacdBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public MacdBuilder<T> AddMacd(string name)
		{
			// Create-then-name, so the named MACD is the same instance that sits in the list.
			var builder = AddMacd();
			builder.Name(name);
			return builder;
		}


		/// <summary>
		/// Creates one new <see cref="Fluent.MacdHistogramBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		public MacdHistogramBuilder<T> AddMacdHistogram()
		{
			// The histogram shares fast, slow and smoothing periods with MACD through
			// MacdBaseBuilder, but has no line-style methods.
			return this.Add(_owner => new MacdHistogram<T>(_owner), item => new MacdHistogramBuilder<T>(item));
		}

		/// <summary>
		/// Creates one new <see cref="Fluent.MacdHistogramBuilder{T}"/> and add it to this <see cref="FinanceSeriesListFactory{T,TOwner,TSeries,TSeriesBuilder,TChartType}"/>.
		/// </summary>
		/// <param name="name">String with series name.</param>
		public MacdHistogramBuilder<T> AddMacdHistogram(string name)
		{
			// Delegates to AddMacdHistogram and names the result before returning it.
			var builder = AddMacdHistogram();
			builder.Name(name);
			return builder;
		}

	}
}
