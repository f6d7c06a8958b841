namespace C1.Web.Mvc
{
    using C1.JsonNet;
    using C1.Web.Mvc.Chart;
    using C1.Web.Mvc.Serialization;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Represents the extra series which display computed statistics for data.
    /// </summary>
    /// <typeparam name="T">The type of the data source.</typeparam>
    public abstract class ExtraSeries<T>:ChartSeriesBase<T>
    {
        internal ExtraSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the name of the series type in client.
        /// </summary>
        [Json(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string ExtraSeriesTypeName
        {
            // The base returns an empty string; each concrete extra series overrides this with its
            // own client type name.
            get { return _GetExtraSeriesTypeName(); }
        }

        /// <summary>
        /// Initializes a new instance of the ExtraSeries class. 
        /// </summary>
        /// <param name="owner">The owner.</param>
        protected ExtraSeries(FlexChartCore<T> owner) : base(owner)
        {
            Initialize();
        }

        private string _GetExtraSeriesTypeName()
        {
            return "";
        }
    }

    /// <summary>
    /// Obsolete
    /// </summary>
    [Obsolete("It is obsoleted now. Please use ColumnFilter instead. ")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Filter : ColumnFilter
    {
        private void Initialize()
        {
        }

        /// <summary>
        /// Obsolete
        /// </summary>
        [C1Ignore]
        [Obsolete("It extends ColumnFilter now. Use this instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ColumnFilter ColumnFilter
        {
            get { return _GetColumnFilter(); }
        }

        private ColumnFilter _GetColumnFilter()
        {
            // The filter is itself a ColumnFilter, so the obsolete property just hands back this
            // instance.
            return this;
        }
    }
}
