namespace C1.Web.Mvc
{
    using C1.JsonNet;
    using C1.JsonNet.Converters;
    using C1.Web.Mvc.Chart;
    using C1.Web.Mvc.Serialization;
    using System.ComponentModel;



    /// <summary>
    /// Represents the class that defines how the funnel chart rendered . 
    /// </summary>
    public class FunnelOptions
    {
        internal FunnelOptions()
        {
            Initialize();
        }

        private void Initialize()
        {
            // 0.2 means the neck is a fifth of the plot width; keep in step with
            // DefaultValue(0.2f).
            NeckWidth = 0.2f;
            NeckHeight = 0;
        }

        /// <summary>
        /// Gets or sets the ratio of plot width to calculate the funnel's neck width.
        /// </summary>
        [DefaultValue(0.2f)]
        public float NeckWidth { get; set; }

        /// <summary>
        /// Gets or sets the ratio of plot height to calculate the funnel's neck height.
        /// </summary>
        [DefaultValue(0f)]
        public float NeckHeight { get; set; }

        /// <summary>
        /// Gets or sets the type of funnel chart. Default value is : Rectangle and Trapezoid.
        /// </summary>
        [JsonConverter(typeof(EnumToStringConverter))]
        public FunnelType Type { get; set; }
    }
}
