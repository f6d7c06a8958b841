using System.Dynamic;
using Microsoft.AspNetCore.Mvc;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Concrete date-input builder; every setter comes from InputDateBaseBuilder.
    /// </summary>
    public class InputDateBuilder : InputDateBaseBuilder<InputDate, InputDateBuilder>
    {
        /// <summary>
        /// Creates one <see cref="InputDateBuilder"/> instance.
        /// </summary>
        /// <param name="component">The control to be configured.</param>
        public InputDateBuilder(InputDate component) : base(component)
        {
        }
    }
}
