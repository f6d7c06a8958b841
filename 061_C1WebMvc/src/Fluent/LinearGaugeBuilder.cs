using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a <see cref="LinearGauge"/> control using a fluent interface.
    /// </summary>
    public class LinearGaugeBuilder : LinearGaugeBaseBuilder<LinearGauge, LinearGaugeBuilder> 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGaugeBuilder"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        public LinearGaugeBuilder(LinearGauge component) : base(component)
        {
        }
    }
}
