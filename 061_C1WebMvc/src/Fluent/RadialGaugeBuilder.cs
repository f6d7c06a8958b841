using System;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Fluent builder for a radial gauge. The angles are doubles stored unchanged, with no
    /// normalisation or range check in this builder.
    /// </summary>
    public class RadialGaugeBuilder : GaugeBuilder<RadialGauge, RadialGaugeBuilder>
    {
        /// <summary>
        /// Sets the <see cref="RadialGauge.AutoScale" /> property of the <see cref="RadialGauge" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RadialGauge.AutoScale"/> to set.</param>
        public RadialGaugeBuilder AutoScale(bool value)
        {
            Object.AutoScale = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RadialGauge.StartAngle" /> property of the <see cref="RadialGauge" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RadialGauge.StartAngle"/> to set.</param>
        public RadialGaugeBuilder StartAngle(double value)
        {
            Object.StartAngle = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RadialGauge.SweepAngle" /> property of the <see cref="RadialGauge" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RadialGauge.SweepAngle"/> to set.</param>
        public RadialGaugeBuilder SweepAngle(double value)
        {
            Object.SweepAngle = value;
            return this;
        }

        ///<inheritdoc/>
        public override RadialGaugeBuilder ShowText(ShowText value)
        {
            Object.ShowText = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RadialGauge.NeedleShape" /> property of the <see cref="RadialGauge" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RadialGauge.NeedleShape"/> to set.</param>
        public virtual RadialGaugeBuilder NeedleShape(NeedleShape value)
        {
            Object.NeedleShape = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="RadialGauge.NeedleLength" /> property of the <see cref="RadialGauge" /> for building.
        /// </summary>
        /// <param name="value">The <see cref="RadialGauge.NeedleLength"/> to set.</param>
        public virtual RadialGaugeBuilder NeedleLength(NeedleLength value)
        {
            Object.NeedleLength = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RadialGaugeBuilder" />.
        /// </summary>
        /// <param name="component">The <see cref="RadialGauge" /> object you want to build.</param>
        public RadialGaugeBuilder(RadialGauge component)
            : base(component)
        {
        }
    }
}
