using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Builder for combined date and time input; adds time-of-day settings.
    /// </summary>
    public class InputDateTimeBuilder : InputDateBaseBuilder<InputDateTime, InputDateTimeBuilder>
    {
        /// <summary>
        /// Creates one <see cref="InputDateTimeBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public InputDateTimeBuilder(InputDateTime component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="InputDateTime.TimeFormat" /> property value.
        /// </summary>
        public InputDateTimeBuilder TimeFormat(string value)
        {
            Object.TimeFormat = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputDateTime.TimeMax"/> property value.
        /// </summary>
        public InputDateTimeBuilder TimeMax(DateTime value)
        {
            // TimeMin and TimeMax are stored independently; their order is not checked here.
            Object.TimeMax = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputDateTime.TimeMin"/> property value.
        /// </summary>
        public InputDateTimeBuilder TimeMin(DateTime value)
        {
            Object.TimeMin = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputDateTime.TimeStep"/> property value.
        /// </summary>
        public InputDateTimeBuilder TimeStep(int value)
        {
            // Stored as an int without validation; zero or negative steps pass through.
            Object.TimeStep = value;
            return this;
        }
    }
}
