using C1.JsonNet;

namespace C1.Web.Mvc.Chart
{
    /// <summary>
    /// Represents generic series for FlexChart control.
    /// </summary>
    /// <typeparam name="T">Type of the items in the ItemsSource list.</typeparam>
    /// <remarks>
    /// <para>The <c>ChartSeries</c> type represents a more specialized version of the
    /// <see cref="ChartSeriesBase{T}"/> class. Instead of representing a single series,
    /// of type inferred by the associated <see cref="ChartType"/>, it represents multiple
    /// series, all of possibly varying types.  This is convenient for FlexChart, since FlexChart
    /// allows for multiple different types of series, including ranges, floating bars and lines
    /// types, which don't otherwise fit nicely in DorviRo.</para>
    /// </remarks>
    public class ChartSeries<T> : ChartSeriesBase<T>
    {
        #region ** Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSeries{T}"/> class attached to the specified owner.
        /// </summary>
        /// <param name="owner">The owner.</param>
        public ChartSeries(FlexChart<T> owner)
            : base(owner)
        {
        }
       
        #endregion

        #region ** Ctors
        /// <summary>
        /// This constructor leaves the owner unset. The public constructor does not call
        /// Initialize.
        /// </summary>
        internal ChartSeries()
        {
            Initialize();
        }
        #endregion

        #region ** Object model

        void Initialize()
        {
        }
        #endregion ** Object model

        /// <summary>
        /// Specifies the type of series to draw.
        /// </summary>
        public ChartType? ChartType { get; set; }
    }
}
