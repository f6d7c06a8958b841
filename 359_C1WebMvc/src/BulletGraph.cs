using System;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the <see cref="C1.Web.Mvc.LinearGaugeBase"/>, 
    /// which is used to compare different types of measurements, 
    /// such as profit, earnings per share, actual vs. targeted sales.
    /// </summary>
    /// <remarks>
    /// <para>The BulletGraph wrapper generates the client-side LinearGauge object  
    /// and binds it to the server object which properties are used to initialize the LinearGauge. 
    /// </para>
    /// </remarks>
    public class BulletGraph : LinearGaugeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BulletGraph"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> instance.</param>
        /// <param name="selector">Single CSS selector of a script element where the control will be instantiated.</param>
        public BulletGraph(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Initialize sets nothing, so Bad, Good and Target all start at 0.
            Initialize();
        }

        private void Initialize()
        {

        }

        /// <summary>
        /// Gets or sets the limit for a "Bad" value.
        /// </summary>
        public double Bad { get; set; }

        /// <summary>
        /// A limit for a "Good" value.
        /// </summary>
        public double Good { get; set; }

        /// <summary>
        /// Gets or sets the "Target" value of the BulletGraph.
        /// </summary>
        public double Target { get; set; }
    }
}
