using System;
using System.Web.Mvc;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a <see cref="InputDate"/> control using a fluent interface.
    /// </summary>
    public class InputDateBuilder : InputDateBaseBuilder<InputDate, InputDateBuilder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InputDateBuilder"/> class.
        /// </summary>
        /// <param name="component">The component to be extended.</param>
        public InputDateBuilder(InputDate component) : base(component)
        {
        }

        /// <summary>
        /// Sets the <see cref="InputDate.RepeatButtons"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        /// <returns>Current builder.</returns>
        public InputDateBuilder RepeatButtons(bool value)
        {
            // RepeatButtons and ShowYearPicker are declared here, not on the shared date base
            // builder, so InputDateTimeBuilder does not offer them.
            Object.RepeatButtons = value;
            return this;
        }

        /// <summary>
        /// Sets the <see cref="InputDate.ShowYearPicker"/> property.
        /// </summary>
        /// <param name="value">The property value to set.</param>
        public InputDateBuilder ShowYearPicker(bool value)
        {
            // Returns InputDateBuilder directly, because this class closes the generic builder
            // chain.
            Object.ShowYearPicker = value;
            return this;
        }
    }
}
