using System.Web.Mvc;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The <see cref="BulletGraph"/> control is a linear gauge that shows a value against good, bad and target thresholds.
    /// </summary>
    public class BulletGraph : LinearGaugeBase
    {
        /// <summary>
        /// Creates a new instance of the BulletGraph class.
        /// </summary>
        /// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
        /// <param name="selector">The html selector.</param>
        public BulletGraph(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            // No fields are initialized, so Bad, Good and Target start at 0.0 unless the caller
            // sets them.
            Initialize();
        }

        private void Initialize()
        {
            // Intentionally left blank.
        }

        /// <summary>
        /// Gets or sets the threshold value that defines the bad range on the graph.
        /// </summary>
        public double Bad { get; set; }

        /// <summary>
        /// Gets or sets the threshold value that defines the good range on the graph.
        /// </summary>
        public double Good { get; set; }

        /// <summary>
        /// Gets or sets the target value on the graph.
        /// </summary>
        public double Target { get; set; }
    }
}
