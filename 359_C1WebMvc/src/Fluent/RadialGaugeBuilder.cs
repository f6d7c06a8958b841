using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for radial gauges; adds angle, scaling and needle settings to GaugeBuilder.
    /// </summary>
    public class RadialGaugeBuilder : GaugeBuilder<RadialGauge, RadialGaugeBuilder>
    {
        /// <summary>
        /// Creates one <see cref="RadialGaugeBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public RadialGaugeBuilder(RadialGauge component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="RadialGauge.AutoScale"/> property value.
        /// </summary>
        public RadialGaugeBuilder AutoScale(bool value)
        {
            Object.AutoScale = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RadialGauge.StartAngle"/> property value.
        /// </summary>
        public RadialGaugeBuilder StartAngle(double value)
        {
            // StartAngle and SweepAngle are stored as given; nothing here normalizes or bounds
            // them.
            Object.StartAngle = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RadialGauge.SweepAngle"/> property value.
        /// </summary>
        public RadialGaugeBuilder SweepAngle(double value)
        {
            Object.SweepAngle = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RadialGauge.ShowText"/> property value.
        /// </summary>
        public override RadialGaugeBuilder ShowText(ShowText value)
        {
            // Overrides the GaugeBuilder setter so the call returns RadialGaugeBuilder and
            // chaining keeps the radial-only methods.
            Object.ShowText = value;
            return this;
        }


        /// <summary>
        /// Sets the <see cref="RadialGauge.NeedleShape"/> property value.
        /// </summary>
        public virtual RadialGaugeBuilder NeedleShape(NeedleShape value)
        {
            // Virtual so derived builders can adapt how the needle is configured.
            Object.NeedleShape = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RadialGauge.NeedleLength"/> property value.
        /// </summary>
        public virtual RadialGaugeBuilder NeedleLength(NeedleLength value)
        {
            Object.NeedleLength = value;
            return this;
        }
    }
}
