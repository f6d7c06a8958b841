namespace C1.Xaml.Ssrs
{
    /// <summary>
    /// Model for parameter validation error
    /// </summary>
    public class ParameterValueError
    {
        /// <summary>
        /// Name of wrong parameter
        /// </summary>
        public string ParameterName { get; set; }

        /// <summary>
        /// Value of wrong parameter
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Validation error message
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
