namespace C1.Web.Mvc.Fluent
{
    /// <summary>Defines a builder for the <see cref="ComboBox{T}"/> component.</summary>
    /// <typeparam name="T">Type of item.</typeparam>
    public class ComboBoxBuilder<T> : ComboBoxBaseBuilder<T, ComboBox<T>, ComboBoxBuilder<T>>
    {
        /// <summary>Sets the name attribute of the input control.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public ComboBoxBuilder<T> Name(string value)
        {
            // The name is stored as given, with no check for null or empty.
            this.Object.Name = value;
            return this;
        }

        /// <summary>
        /// Set the value of ComboBox.
        /// </summary>
        /// <param name="value">The value of ComboBox.</param>
        /// <returns>Current builder</returns>
        internal ComboBoxBuilder<T> Value(object value)
        {
            // A single value is wrapped in a one-element array, which replaces any earlier Values.
            this.Object.Values = new object[] { value };
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxBuilder{T}"/> class.
        /// </summary>
        /// <param name="component">The component to build.</param>
        public ComboBoxBuilder(ComboBox<T> component)
            : base(component)
        {
        }
    }
}
