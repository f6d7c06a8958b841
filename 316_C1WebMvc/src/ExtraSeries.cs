using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using ClientChartType = C1.Web.Mvc.Chart.ChartType;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Abstract base class which other extra series must inherit.
    /// </summary>
    public abstract class ExtraSeries<T> : ChartSeriesBase<T>
    {
        /// <summary>
        /// Create a new instance of <see cref="ExtraSeries{T}"/>.
        /// </summary>
        /// <param name="owner">The owner.</param>
        protected ExtraSeries(FlexChartCore<T> owner) : base(owner)
        {
            // ExtraSeries calls its own private Initialize. ChartSeriesBase already ran its own
            // during the base constructor call.
            Initialize();
        }

        private string _GetExtraSeriesTypeName()
        {
            // The base class returns an empty name. Concrete extra series override
            // ExtraSeriesTypeName with their own type name.
            return "";
        }
        internal ExtraSeries()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets the new series' type name(camelized).
        /// </summary>
        [C1Ignore, Json(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public virtual string ExtraSeriesTypeName
        {
            // Json(false) and C1Ignore keep this name out of the emitted options. Generators read
            // it separately to choose the series kind.
            get { return _GetExtraSeriesTypeName(); }
        }
    }

}
