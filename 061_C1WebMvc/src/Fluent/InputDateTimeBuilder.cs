using System;
using System.Web.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a <see cref="InputDateTime"/> control using a fluent interface.
    /// </summary>
    public class InputDateTimeBuilder : InputDateBaseBuilder<InputDateTime, InputDateTimeBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDateTimeBuilder"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        public InputDateTimeBuilder(InputDateTime component) : base(component)
        {
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateTime.TimeFormat"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A value that specifies the format in which the time is displayed in the input box.</para>
        /// </param>
        public InputDateTimeBuilder TimeFormat(string value) {
            // TimeFormat, TimeMin, TimeMax and TimeStep are separate properties from the date Min,
            // Max and Format set through the base builder.
            Object.TimeFormat = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateTime.TimeMax"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A Date object that specifies the maximum time that can be selected.</para>
        /// </param>
        public InputDateTimeBuilder TimeMax(DateTime value) {
            // TimeMax and TimeMin are not compared with each other here; the full DateTime value
            // is stored as given.
            Object.TimeMax = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateTime.TimeMin"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para> A Date object that specifies the minimum time that can be selected.</para>
        /// </param>
        public InputDateTimeBuilder TimeMin(DateTime value) {
            Object.TimeMin = value;
            return this;
        }

        /// <summary>
        /// <para>Sets the <see cref="InputDateTime.TimeStep"/> property.</para>
        /// </summary>
        /// <param name="value">
        /// <para>A value specifying the interval, in minutes, between time entries.</para>
        /// </param>
        public InputDateTimeBuilder TimeStep(int value) {
            // TimeStep is stored as given, so zero or negative minute counts pass through.
            Object.TimeStep = value;
            return this;
        }
    }
}
