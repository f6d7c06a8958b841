namespace C1.Web.Mvc
{
    using C1.JsonNet.Converters;
    using C1.Web.Mvc.Chart;
    using C1.Web.Mvc.Serialization;
    using C1.JsonNet;

    /// <summary>
    /// Represents the class that defines how the step chart rendered.
    /// </summary>
    public class StepOptions
    {
        internal StepOptions()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets the position of step chart.
        /// </summary>
        [JsonConverter(typeof(EnumToStringConverter))]
        public StepPosition Position { get; set; }
    }
}
