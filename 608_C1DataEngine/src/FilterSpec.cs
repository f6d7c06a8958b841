namespace C1.DataEngine
{
    /// <summary>
    /// Selects a range of rows by the values of one or more columns
    /// </summary>
    internal class FilterSpec
    {
        /// <summary>
        /// The single-column form is stored as one-element arrays. In the multi-column form the
        /// three arrays are paired by position.
        /// </summary>
        public FilterSpec(string name, object value, object option)
        {
            Names = new[] { name };
            Values = new[] { value };
            Options = new[] { option };
        }
        public FilterSpec(string[] names, object[] values, object[] options)
        {
            Names = names;
            Values = values;
            Options = options;
        }

        public string[] Names { get; private set; }
        public object[] Values { get; private set; }
        public object[] Options { get; private set; }
    }
}
