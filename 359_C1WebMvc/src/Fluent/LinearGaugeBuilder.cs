using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Concrete linear gauge builder; all setters come from LinearGaugeBaseBuilder and
    /// GaugeBuilder.
    /// </summary>
    public class LinearGaugeBuilder : LinearGaugeBaseBuilder<LinearGauge, LinearGaugeBuilder>
    {
        /// <summary>
        /// Creates one <see cref="LinearGaugeBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public LinearGaugeBuilder(LinearGauge component) : base(component)
        {
        }
    }
}
