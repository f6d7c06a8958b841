using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines the extra series.
    /// </summary>
    /// <typeparam name="T">The type of the wrapped object.</typeparam>
    public abstract class ExtraSeries<T> : ChartSeriesBase<T>
    {
        /// <summary>
        /// Create new ExtraSeries instance.
        /// </summary>
        protected ExtraSeries(FlexChartCore<T> owner)
            : base(owner)
        {
            // Each class in this hierarchy has its own private Initialize, so the base constructor
            // runs the base defaults first and each derived constructor then applies its own.
            Initialize();
        }

        private string _GetExtraSeriesTypeName()
        {
            // Returns an empty name; every concrete series in this set overrides
            // ExtraSeriesTypeName with its own constant.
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
        /// Get the extra series type name.
        /// </summary>
        [C1.JsonNet.Json(false), EditorBrowsable(EditorBrowsableState.Never)]
        public virtual string ExtraSeriesTypeName => _GetExtraSeriesTypeName();
    }
}
