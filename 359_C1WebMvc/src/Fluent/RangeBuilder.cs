using System;
using C1.Util.Licensing;
using C1.Web.Mvc.WebResources;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a builder class for <see cref="Range"/>.
    /// </summary>
    /// <remarks>
    /// <para>The <see cref="RangeBuilder" /> supplies a series of methods for building
    /// a <see cref="Range" />.</para>
    /// <para>Unlike other builder classes in this package, the <see cref="RangeBuilder" />
    /// builds a <see cref="Range">range</see> (instead of <see cref="Gauge">Gauge</see>),
    /// so the return type of the builder methods (such as <see cref="Max" />)
    /// is <see cref="RangeBuilder" /> (instead of the builder type of <see cref="Gauge">Gauge</see>) to
    /// support the method chaining.</para>
    /// </remarks>
    public class RangeBuilder : BaseBuilder<Range, RangeBuilder>
    {

        /// <summary>
        /// Sets the <see cref="Range.Color"/> property ">
        /// that gets or sets the color of the range.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public RangeBuilder Color(string value)
        {
            // The color string is stored as given; no parsing or validation happens here.
            this.Object.Color = value;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RangeBuilder"/> class.
        /// </summary>
        /// <param name="obj">The object to be configured.</param>
        public RangeBuilder(Range obj) : 
            base(obj)
        {
 
        }

        /// <summary>
        /// Sets the <see cref="Range.Max"/> property ">
        /// that gets or sets the range's maximum value.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public RangeBuilder Max(double value)
        {
            // Max and Min are set independently, so nothing here keeps Min at or below Max.
            this.Object.Max = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Range.Min"/> property ">
        /// that gets or sets the range's minimum value.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public RangeBuilder Min(double value)
        {
            this.Object.Min = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Range.Name"/> property ">
        /// that gets the range's name.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public RangeBuilder Name(string value)
        {
            // The name is stored as given; duplicate names across ranges are not checked here.
            this.Object.Name = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Range.Thickness"/> property ">
        /// that gets or sets the thickness of the range, expressed as a value between 0 and 1 where the
        /// value 1 represents 100 percent.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public RangeBuilder Thickness(double value)
        {
            // The summary's 0 to 1 range is not enforced here, so values such as 1.5 or -1 are
            // stored as given.
            this.Object.Thickness = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="Range.OnClientPropertyChanged"/> property ">
        /// that gets or sets the client-side function called when a property of the range changes.
        /// </summary>
        /// <param name="value">The property value.</param>
        /// <returns>The current builder.</returns>
        public RangeBuilder OnClientPropertyChanged(string value)
        {
            // Only the client function name is stored, as a string.
            this.Object.OnClientPropertyChanged = value;
            return this;
        }
    }
}
